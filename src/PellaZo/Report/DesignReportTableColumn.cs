/*
 * A report table column whose saved state is only its id and its width. The DataSource value is
 * kept in a field but is not loaded or saved here.
 */
using System.Windows.Forms;
using System.Data;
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
	/// 报表表格列
	/// </summary>
	public class DesignReportTableColumn : DesignTableColumnElement
	{
		#region ===成员变量===
		protected string strDataSource=null;
		#endregion

		#region ===构造函数===
		public DesignReportTableColumn()
		{	
		}
		public override string TagName
		{
			get {return "reporttablecolumn";}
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
		/// A missing width falls back to 40. SaveProperties uses the same 40 as its default, so an
		/// unchanged width round-trips consistently.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			this.strID=Loader.GetString("id");
			this.Width=Loader.GetInteger("width",40);
			return true;
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{			
			Saver.SetString("id",strID);
			Saver.SetInteger("width",this.Width,40);
			return true;
		}
		#endregion
	}
}
