/*
 * Represents a report table cell. It loads and saves its span, alignment, text and data-source
 * settings through a property package. When the owner document emits runtime XSL, it nests itself
 * inside an XSL for-each over its data source, and it writes itself to HTML as a td. A cell with
 * child items hands sizing, HTML content and page-break fixing to those items; a cell without them
 * shows its own text and alignment. The text goes through the document's variable expansion only
 * while printing.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using ZenviVio;
using JalroRia;
using TalvaRia;
using TalneRia;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using PellaZo.Report;

namespace PellaZo.Report 
{
	/// <summary>
	/// 报表表格行单元
	/// </summary>
	public class DesignReportTableCell : DesignTableCellElement
	{
		#region ===成员变量===
		/// <summary>
		/// Optional data-source path. When it has content and the document emits runtime XSL,
		/// SupToXML turns it into a long XPath and puts the cell's XML inside a for-each over that
		/// path.
		/// </summary>
		protected string strDataSource=null;
		#endregion

		#region ===构造函数===
		public DesignReportTableCell()
		{	
		}
		public override string TagName
		{
			get {return "reporttablecell";}
		}
		
		#endregion

		#region ===设计数据源===

		public string DataSource
		{
			get {return strDataSource;}
			set {strDataSource=value;}
		}

		#endregion
		
		#region ===属性存取===
		/// <summary>
		/// Defaults when a key is absent: rowspan and colspan are 1, coverpageline is true, align
		/// is Near, linealign is Center and multiline is false. SaveProperties passes the same
		/// defaults.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			PellaZo.Report.ReportUtil.LoadCommonProperties(Loader,this);
			this.RowSpan=Loader.GetInteger("rowspan",1);
			this.ColSpan=Loader.GetInteger("colspan",1);
			
			bolCoverPageLine=Loader.GetBoolean("coverpageline",true);
			strText=Loader.GetLongString("text");
			
			intAlign=(StringAlignment)Loader.GetEnum("align",StringAlignment.Near);
			intLineAlign=(StringAlignment)Loader.GetEnum("linealign",StringAlignment.Center);
			
			bolMultiline=Loader.GetBoolean("multiline",false);

			strDataSource=Loader.GetString("datasource");

			// Only a load that comes from the UI relays out the owning table, so OwnerTable must
			// be set whenever FromUI is true.
			if (Loader.FromUI)
				this.OwnerTable.ExecuteLayout();
			return true;
		}

		/// <summary>
		/// Writes the same keys that LoadProperties reads. The third argument of each setter is the
		/// default that the loader uses.
		/// </summary>
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			PellaZo.Report.ReportUtil.SaveCommonProperties(Saver,this);
			DesignReportTableColumn col=(DesignReportTableColumn)OwnerColumn;	
					
			Saver.SetInteger("rowspan",intRowSpan,1);
			Saver.SetInteger("colspan",intColSpan,1);

			Saver.SetBoolean("coverpageline",bolCoverPageLine,true);

			Saver.SetLongString("text",strText);

			Saver.SetEnum("align",intAlign,StringAlignment.Near);
			
			Saver.SetEnum("linealign",intLineAlign,StringAlignment.Center);
			
			Saver.SetBoolean("multiline",bolMultiline,false);

			Saver.SetString("datasource",strDataSource);

			return true;
		}
		#endregion

		#region ===转换为运行时XML===
		public override bool SupToXML(XmlElement RootElement)
		{
			DesignReportDocument doc=(DesignReportDocument)myOwnerDocument;
			// In runtime XSL mode with a data source, the cell's element goes under a new for-each
			// child of RootElement, so the cell repeats once for each node the XPath selects.
			// Otherwise it is written directly under RootElement.
			if (doc.ToRuntimeXSL && StringFormatHelper.HasContent(strDataSource))
			{
				string ds=doc.DataSourceDocument.TranslateToLongXPath(strDataSource);
				XmlElement childeltr=XMLHelper.CreateXSLForeachChildElement(RootElement,ds);
				return base.SupToXML(childeltr);
			}
			else
				return base.SupToXML(RootElement);
		}
		#endregion

		#region ===HTML显示===
		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			myBuilder.WriteStartElement("td");
			myBuilder.BeginWriteStyle();	
			myBuilder.WritePaddingStyle(this);
			myBuilder.WriteBorderStyle(this);
			// Only a text cell writes horizontal and vertical alignment styles. A cell with items
			// instead gets valign="top" and renders its items rather than its text.
			if (myItems.Count==0)
			{
				myBuilder.WriteAlignStyle(intAlign);	
				myBuilder.WriteVAlignStyle(intLineAlign);
			}
			myBuilder.EndWriteStyle();
			
			// A span of 1 is left out, since HTML treats a missing span as 1.
			if (intRowSpan>1)
				myBuilder.WriteAttributeString("rowspan",intRowSpan.ToString());
			if (intColSpan>1)
				myBuilder.WriteAttributeString("colspan",intColSpan.ToString());
			if (myItems.Count>0)
			{
				myBuilder.WriteAttributeString("valign","top");
				myBuilder.WriteReportItems(myItems);
			}
			else
				myBuilder.WriteText(this.Text,myFont,intTextColor);

			myBuilder.WriteEndElement();
		}
		#endregion
		
		#region ===大小设定===
		public override bool RefreshSize()
		{
			// A cell without child items returns true without remeasuring, so it keeps the size
			// that the table layout gave it.
			if (myItems.Count==0)
				return true;
			else
				return base.RefreshSize ();
		}

		public override bool RefreshSize(Graphics g)
		{
			if (myItems.Count==0)
				return true;
			else
				return base.RefreshSize (g);
		}
		#endregion

		#region ===文字===
		public override string Text
		{
			get 
			{
				DesignReportDocument doc=(DesignReportDocument)myOwnerDocument;
				// While printing, the document expands variables in the stored text. In design,
				// the raw text comes back, and the setter always stores it raw.
				if (doc.Printing)
					return doc.ExecuteVariableString(strText);
				else
					return strText;
			}
			set {strText=value;}
		}
		#endregion

		#region ===对齐方式===

		/// <summary>
		/// Layout for the cell's child items: the width is not sized from the content (None), and
		/// the height uses AutoExtern.
		/// </summary>
		protected override DesignLayoutManager DefaultLayoutManager
		{
			get 
			{
				DesignReportDockLayout layout=new DesignReportDockLayout();
				layout.WidthMode=ContainerSizeMode.None;
				layout.HeightMode=ContainerSizeMode.AutoExtern;
				return layout;
			}
		}

		#endregion

		#region ===修正换页===
		/// <summary>
		/// 修正换页
		/// </summary>
		/// <param name="info">换页信息</param>
		internal override void FixPageLine(PageLineInfo info)
		{
			// If the new-page helper handles the page line, it returns true and nothing else is
			// adjusted.
			if (this.FixPageLineForNewPage_ConvertPageLine(info))
				return;
			Rectangle mbrct=AbsBounds;
			if (info.Match(mbrct)) 
			{
				int cliTop=mbrct.Top+ClientTop;
				// A break at or above the client area's top moves to the cell's top, so the whole
				// cell goes to the next page.
				if (info.Pos<=cliTop)
					info.Pos=mbrct.Top;
				else
				{
					// Otherwise each visible child that is not hidden at runtime may adjust the
					// line in turn. The loop stops at the first child that sets Modified.
					info.Modified=false;

					foreach (DesignElement elt in myItems)
					{
						if (elt.Visible&&(!elt.InvisibleAtRuntime))
							elt.FixPageLine(info);
						if (info.Modified){break;}
					}
				}
				// A break less than 40 units below the cell's top is pulled up to the top. For
				// example, with the top at 100 and Pos at 130, Pos becomes 100.
				if (info.Pos<mbrct.Top+40)
					info.Pos=mbrct.Top;
			}
		}
		#endregion
	}
}
