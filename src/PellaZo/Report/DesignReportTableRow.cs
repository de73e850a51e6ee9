/*
 * A report table row. It saves its id, data source, height (default 30) and table-head flag. In
 * runtime XSL mode it builds its own XML: an optional for-each over its data source, the row
 * element with its saved properties inside that, and an items child holding its cells. Outside
 * that mode, the base class writes it.
 */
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
	/// 报表表格行
	/// </summary>
	public class DesignReportTableRow : DesignTableRowElement
	{
		#region ===成员变量===
		/// <summary>
		/// Table-head flag, saved under "tablehead" with a default of false.
		/// </summary>
		protected bool bolTableHead=false;
		protected string strDataSource=null;
		#endregion

		#region ===构造函数===
		public DesignReportTableRow()
		{	
		}
		public override string TagName
		{
			get {return "reporttablerow";}
		}
		
		#endregion
		#region ===设计属性===
		public bool TableHead
		{
			get {return bolTableHead;}
			set {bolTableHead=value;}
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
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			this.strID=Loader.GetString("id");
			this.strDataSource=Loader.GetString("datasource");
			this.Height=Loader.GetInteger("height",30);
			this.bolTableHead=Loader.GetBoolean("tablehead",false);
			return true;
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{			
			Saver.SetString("id",strID);
			Saver.SetString("datasource",strDataSource);
			Saver.SetInteger("height",this.Height,30);
			Saver.SetBoolean("tablehead",this.bolTableHead,false);
			return true;
		}
		#endregion

		#region ===转换为运行时XML===
		public override bool SupToXML(XmlElement RootElement)
		{
			DesignReportDocument doc=(DesignReportDocument)myOwnerDocument;
			if (doc.ToRuntimeXSL)
			{
				XmlElement ptr=null;
				string ds;
				// The nesting order is for-each, then row, then items. Each node the data source
				// selects therefore produces one row element with all its cells.
				if (StringFormatHelper.HasContent(strDataSource))
				{
					//建立for标记;
					ds=doc.DataSourceDocument.TranslateToLongXPath(strDataSource);
					ptr=XMLHelper.CreateXSLForeach(RootElement.OwnerDocument,ds);
					RootElement.AppendChild(ptr);
					// RootElement is rebound here so that the row element is appended inside the
					// for-each rather than beside it.
					RootElement=ptr;
				}
				
				//建立行标记;
				ptr=RootElement.OwnerDocument.CreateElement(TagName);			
				XMLPropertyPackage saver=myOwnerDocument.CreateXMLPropertyPackage(ptr);
				this.SaveProperties(saver);
				// Called after SaveProperties has filled the element and before the element is
				// attached to its parent.
				myOwnerDocument.AfterWriteXMLProperty(ptr,this);
				RootElement.AppendChild(ptr);
				RootElement=ptr;

				//建立子项标记; 增加表格单元;
				ptr=XMLHelper.CreateChildElement(RootElement,myOwnerDocument.ItemsXMLName,true);				
				ChildToXML(ptr,myItems);
				// Returns true without calling the base method, because the row and its cells have
				// already been written.
				return true;
			}
			else
				return base.SupToXML(RootElement);
		}
		#endregion
	}
}
