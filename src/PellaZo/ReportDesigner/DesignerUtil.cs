/*
 * Walks a design element's ancestors up to the report document, collecting the data sources of
 * panels, tables, rows, cells and pie charts. The list is reversed so the outermost comes first,
 * and GetDataSourcePath appends the given name before the document combines the pieces into one
 * path.
 */
using System;
using System.Collections ;
using System.Windows.Forms;

using PellaZo.Report;
using ZenviVio;
using TalneRia;

namespace PellaZo.ReportDesigner
{
	/// <summary>
	/// DesignerUtil 的摘要说明。
	/// </summary>
	internal sealed  class DesignerUtil
	{
		public static ArrayList GetDataSources(DesignElement element)
		{
			ArrayList list = new ArrayList();
			element = element.Parent ;
			DesignReportTableRow row = null;
			while (element != null)
			{
				if (element is DesignReportDocument)
				{
					break;
				}
				if(element is DesignReportPanel)
				{
					DesignReportPanel panel = (DesignReportPanel)element;
					list.Add(panel.InnerDataSource);
					list.Add(panel.DataSource);
				}
				if (element is DesignReportTable)
				{
					// row holds the previously visited row only if it was a table head row, so a
					// table reached through its head row adds no inner data source.
					if (row == null) 
						list.Add(((DesignReportTable)element).InnerDataSource);
				}
				if (element is DesignReportTableRow)
				{
					DesignReportTableRow row1 = (DesignReportTableRow)element;
					list.Add(row1.DataSource);
					if (row1.TableHead)
						row = row1;
					else
						row = null;
				}
				if (element is DesignReportTableCell)
					list.Add(((DesignReportTableCell)element).DataSource);
				if (element is DesignReportPie)
					list.Add(((DesignReportPie)element).DataSource);
				element = element.Parent;
			}
			// After reversal a panel's DataSource precedes its InnerDataSource.
			list.Reverse();
			return list;
		}

		public static string GetDataSourcePath(DesignElement element,string strDataSource)
		{
			ArrayList list = GetDataSources(element);
			
			list.Add(strDataSource);
			string strPath = ((DesignReportDocument)element.OwnerDocument).DataSourceDocument.CombinePath(list);
			return strPath;
		}
	

		
		private DesignerUtil()
		{
		}
	}
}
