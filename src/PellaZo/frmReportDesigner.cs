using System;
using System.Drawing;
using TalvaRia;
using ZenviVio;
using PellaZo.ReportDesigner;

namespace PellaZo
{
	/// <summary>
	/// The report designer window: the designer base with a report document, its images, the
	/// code templates and the font, border and colour commands.
	/// </summary>
	public class frmReportDesigner : frmDesignerBase
	{
		/// <summary>
		/// Names the resource pack (appname) and the script file ReportDesigner.vbs.
		/// </summary>
		protected override string ResAppName
		{
			get{ return "ReportDesigner"; }
		}

		protected override void InitDesignDocument()
		{
			myDesignDocument = new PellaZo.Report.DesignReportDocument();
			myDesignDocument.Grid = new JalroRia.DesignGrid();
		}

		/// <summary>
		/// Images of the create tools, in the order of the toolbar's imageindex values.
		/// </summary>
		protected override void GetToolImageListLoadInfo(ImageListLoadInfo info)
		{
			info.RootPath = "PellaZo.image.";
			info.FileNames = new string[]{"point.bmp","move.bmp","label.bmp","text.bmp","barcode.bmp","image.bmp","line.bmp","checkbox.bmp",
				"panel.bmp","flowlayout.bmp","docklayout.bmp","table.bmp","subreport.bmp","pie.bmp","pieitem.bmp","pietext.bmp"};
			info.UseResource = true;
		}

		/// <summary>
		/// Element icons in the order of DesignReportDocument.GetImageIndex.
		/// </summary>
		protected override void GetAppImageListLoadInfo(ImageListLoadInfo info)
		{
			info.RootPath = "PellaZo.image.";
			info.FileNames = new string[]{"document.bmp","text.bmp","barcode.bmp","image.bmp","line.bmp","flowlayout.bmp","docklayout.bmp",
				"panel.bmp","checkbox.bmp","label.bmp","pie.bmp","pieitem.bmp","pietext.bmp","table.bmp","tablerow.bmp","tablecolumn.bmp",
				"tablecell.bmp","subreport.bmp"};
			info.UseResource = true;
		}

		public override void InitForm()
		{
			// White is the background of the image art.
			imgToolbar.TransparentColor = Color.White;
			imgApp.TransparentColor = Color.White;
			base.InitForm();
			// The base measures the toolbar before it loads the tool images.
			myToolbar.RefreshSize();
			myControl.FillTemplateList(cboTemplate,"*.xsl");
		}

		protected override void RegisteActions()
		{
			base.RegisteActions();
			myActions.Add(new DesignerFontAction("font"));
			myActions.Add(new DesignerBorderAction("borderleft",0));
			myActions.Add(new DesignerBorderAction("bordertop",1));
			myActions.Add(new DesignerBorderAction("borderright",2));
			myActions.Add(new DesignerBorderAction("borderbottom",3));
			myActions.Add(new DesignerBorderAction("borderall",4));
			myActions.Add(new DesignerBorderAction("bordernone",5));
			myActions.Add(new DesignerBorderColorAction("bordercolor",0));
			myActions.Add(new DesignerBorderColorAction("backcolor",1));
		}

		/// <summary>
		/// The data source rows get the data source picker as their "..." editor; an inner data
		/// source is picked inside the element's own one.
		/// </summary>
		protected override void myPropertyList_AfterSetOject(object sender,EventArgs e)
		{
			PropertyListItem item = myPropertyList.Items["datasource"];
			if(item!=null)
				item.Editor = new DataSourcePropertyEditor();
			PropertyListItem inner = myPropertyList.Items["innerdatasource"];
			if(inner!=null)
			{
				DataSourcePropertyEditor editor = new DataSourcePropertyEditor();
				editor.RootPath = DesignerUtil.GetDataSourcePath((DesignElement)myPropertyList.BindObject,item==null ? null : item.DisplayValue);
				inner.Editor = editor;
			}
		}
	}
}
