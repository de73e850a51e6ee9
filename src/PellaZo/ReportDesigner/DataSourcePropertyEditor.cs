/*
 * Edits a design element's data source path with dlgDataSource. The dialog gets the report's data
 * source document, a root taken from RootPath or, if that is null, built from the element's
 * ancestors, and the current value; OK writes the chosen path back and marks the item modified.
 */
using System.Windows.Forms;
using TalvaRia;
using PellaZo.Report;
using DataSourceDom;

namespace PellaZo.ReportDesigner
{	
	/// <summary>
	/// DataSourcePropertyEditor 
	/// </summary>
	public class DataSourcePropertyEditor :TalvaRia.PropertyEditor
	{
		public DataSourcePropertyEditor()
		{
		}

		public string RootPath = null;
		public override bool EditProperty(  )
		{
            using (dlgDataSource dlg = new dlgDataSource())
			{
                ZenviVio.DesignElement element = (ZenviVio.DesignElement) Item.OwnerObject;
                PellaZo.Report.DesignReportDocument doc = (PellaZo.Report.DesignReportDocument) element.OwnerDocument;
                dlg.Document = doc.DataSourceDocument;
				if (RootPath == null)
					dlg.RootPath = DesignerUtil.GetDataSourcePath( element ,null);
				else
					dlg.RootPath = RootPath;
				dlg.DataSourcePath = Item.DisplayValue;
				if (dlg.ShowDialog()==DialogResult.OK)
				{
					Item.DisplayValue = dlg.DataSourcePath;
					Item.Modified = true;
				}
			}
			// Returns true even when the dialog was cancelled.
			return true;
		}

	}
}
