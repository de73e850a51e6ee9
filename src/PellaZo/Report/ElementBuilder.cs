/*
 * A static factory for report elements. Each typed Create method returns a new instance of its
 * report element type, and CreateTable also sets up the requested grid. CreateElement maps an XML
 * tag name to a new element of the matching type. The private constructor prevents instances of
 * the factory.
 */
using ZenviVio;

namespace PellaZo.Report
{
	/// <summary>
	/// 可以建立报表对象的类
	/// </summary>
	public sealed class ElementBuilder
	{
		/// <summary>
		/// 创建条码对象
		/// </summary>
		/// <returns>条码对象</returns>
		static public DesignReportBarcode CreateBarcode()
		{
			return new DesignReportBarcode();
		}

		/// <summary>
		/// 创建复选框对象
		/// </summary>
		/// <returns>复选框对象</returns>
		static public DesignReportCheckBox CreateCheckBox()
		{
			return new DesignReportCheckBox();
		}

		/// <summary>
		/// 创建流布局对象
		/// </summary>
		/// <returns>流布局对象</returns>
		static public DesignReportFlowLayout CreateFlowLayout()
		{
			return new DesignReportFlowLayout();
		}

		/// <summary>
		/// 创建图片对象
		/// </summary>
		/// <returns>图片对象</returns>
		static public DesignReportImage CreateImage()
		{
			return new DesignReportImage();
		}

		/// <summary>
		/// 创建标签对象
		/// </summary>
		/// <returns>标签对象</returns>
		static public DesignReportLabel CreateLabel()
		{
			return new DesignReportLabel();
		}


		/// <summary>
		/// 创建线段对象
		/// </summary>
		/// <returns>线段对象</returns>
		static public DesignReportLine CreateLine()
		{
			return new DesignReportLine();
		}
		

		/// <summary>
		/// 创建面板对象
		/// </summary>
		/// <returns>面板对象</returns>
		static public DesignReportPanel CreatePanel()
		{
			return new DesignReportPanel();
		}

		/// <summary>
		/// 创建饼对象
		/// </summary>
		/// <returns>饼对象</returns>
		static public DesignReportPie CreatePie()
		{
			return new DesignReportPie();
		}

		/// <summary>
		/// 创建饼的区域对象
		/// </summary>
		/// <returns>饼的区域对象</returns>
		static public DesignReportPieItem CreatePieItem()
		{
			return new DesignReportPieItem();
		}

		/// <summary>
		/// 创建饼的文字对象
		/// </summary>
		/// <returns>饼的文字对象</returns>
		static public DesignReportPieText CreatePieText()
		{
			return new DesignReportPieText();
		}


		/// <summary>
		/// 创建表格对象
		/// </summary>
		/// <param name="Rows">行数</param>
		/// <param name="Cols">列数</param>
		/// <param name="RowHeight">行的高度</param>
		/// <param name="ColWidth">列的宽度</param>
		/// <returns>表格对象</returns>
		static public DesignReportTable CreateTable(int Rows,int Cols,int RowHeight,int ColWidth)
		{
			DesignReportTable obj=new DesignReportTable();
			// InitTable takes the column width before the row height, so the last two arguments
			// are passed in the reverse of this method's order.
			obj.InitTable(Rows,Cols,ColWidth,RowHeight);
			return obj;
		}

		/// <summary>
		/// 创建文本框对象
		/// </summary>
		/// <returns>文本框对象</returns>
		static public DesignReportText CreateText()
		{
			return new DesignReportText();
		}


		/// <summary>
		/// 创建子报表
		/// </summary>
		/// <returns>子报表</returns>
		static public DesignSubReport CreateSubReport()
		{
			return new DesignSubReport();
		}



		/// <summary>
		/// Each tag matches the TagName returned by the element class, as the shown classes confirm
		/// (reporttablecell, reporttablecolumn, reporttablerow, reporttext, subreport). Reading
		/// saved XML back therefore recreates the same type. An unrecognized tag returns null.
		/// </summary>
		static public DesignElement CreateElement(string vTagName)
		{
			DesignElement elt=null;
			switch (vTagName)
			{
				// String switch matching is exact and case-sensitive, so "ReportText" returns
				// null.
				case "reportbarcode":elt=new DesignReportBarcode();break;
				case "reportimage":elt=new DesignReportImage();break;
				case "reportlabel":elt=new DesignReportLabel();break;
				case "reportpanel":elt=new DesignReportPanel();break;
				case "reporttext":elt=new DesignReportText();break;
				case "reportline":elt=new DesignReportLine();break;
				// The dock layout can be created from its tag, although no typed Create method
				// exists for it.
				case "reportdocklayout":elt=new DesignReportDockLayout();break;
				case "reportflowlayout":elt=new DesignReportFlowLayout();break;
				case "reportcheckbox":elt=new DesignReportCheckBox();break;
				case "reportpie":elt=new DesignReportPie();break;
				case "reportpieitem":elt=new DesignReportPieItem();break;
				case "reportpietext":elt=new DesignReportPieText();break;
				case "reporttable":elt=new DesignReportTable();break;
				case "reporttablecell":elt=new DesignReportTableCell();break;
				case "reporttablecolumn":elt=new DesignReportTableColumn();break;
				case "reporttablerow":elt=new DesignReportTableRow();break;
				case "subreport":elt=new DesignSubReport();break;
				default:break;
			}

			return elt;
		}
	
		#region 私有、保护和内部方法
		/// <summary>
		/// Private, so the class is used only through its static methods.
		/// </summary>
		private ElementBuilder() 
		{
		}
		#endregion
	}
}
