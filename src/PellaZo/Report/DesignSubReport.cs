/*
 * A placeholder that names another report file. In design mode it measures and draws itself as a
 * labeled box with an icon. Otherwise AfterLoad loads the named report and gives it the owner's
 * database connection and variables. It then builds that report's runtime document, moves its
 * top-level items into this element's parent offset by this element's position, and removes
 * itself. Only position, id and name are saved.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using ZenviVio;
using JalroRia;
using TalvaRia;
using TalneRia;
using PellaZo.Report;

namespace PellaZo.Report 
{
	/// <summary>
	/// 子报表
	/// </summary>
	public class DesignSubReport:ZenviVio.DesignRectangleElement
	{
		#region ===成员变量===
		protected string strSubReportName=null;
		/// <summary>
		/// Icon shared by all instances. ResetIcon loads it from an embedded resource the first
		/// time it is needed.
		/// </summary>
		private static Bitmap myIcon=null;
		#endregion
		public DesignSubReport()
		{		
		}

		#region ===属性===
		public string SubReportName
		{
			get {return strSubReportName;}
			set {strSubReportName=value;}
		}
		#endregion

		#region ===运行时装载===
		public override void AfterLoad()
		{
			// The sub-report is expanded only when the owner document is not in design mode.
			if(!myOwnerDocument.DesignMode)
			{
				DesignReportDocument subdoc=new DesignReportDocument();
				DesignReportDocumentReader reader=(DesignReportDocumentReader)subdoc.CreateReader();
				reader.Load(strSubReportName); //装载文件;
				
				DesignReportDocument doc=(DesignReportDocument)myOwnerDocument;
				subdoc.DBConnection=doc.DBConnection;
				// The connection and variables are copied before CreateRuntimeDocument, so the
				// runtime document is built with them.
				subdoc.DataSourceDocument.Variables.Union(doc.DataSourceDocument.Variables);
				
				DesignReportDocument newdoc=(DesignReportDocument)subdoc.CreateRuntimeDocument();

				foreach (DesignElement elt in newdoc.Items)
				{
					myParent.Add(elt);
					// Each item is added to this element's parent and offset by this element's
					// Left and Top.
					elt.Offset(this.Left,this.Top);
				}
				// The placeholder is removed only after its content has been inserted.
				myParent.Remove(this);
				subdoc.Dispose();
			}
		}

		#endregion
		
		#region ===SubReport属性图标===
		/// <summary>
		/// Loads the icon only once. White is made transparent. If the resource stream is not
		/// found, the icon stays null.
		/// </summary>
		private void ResetIcon()
		{
			if (myIcon==null)
			{
				System.IO.Stream mystream=this.GetType().Assembly.GetManifestResourceStream("PellaZo.image.subreport.bmp");			
				if (mystream!=null)
				{
					myIcon =(Bitmap) Image.FromStream(mystream);
					myIcon.MakeTransparent (Color.White);
					mystream.Close();
				}
			}
		}
		#endregion
		
		#region ===设计时绘图===	
		public override bool RefreshSize(Graphics g)
		{
			// The label is the single-line sub-report name, or the id when the name is empty.
			string str=StringFormatHelper.ToSingleLine(strSubReportName);
			if (str==null||str.Length==0)
				str=this.strID;
			SizeF sz=g.MeasureString(str,Control.DefaultFont,10000,StringFormat.GenericDefault);
			// Width is the measured text width, at least 30, plus 25. Height is fixed at 20. For
			// example, text 12 wide gives 55 by 20.
			if (sz.Width<30)
				sz.Width=30;
			sz.Width+=25;
			sz.Height=20;
			myBounds.Size=new Size((int)sz.Width,(int)sz.Height);
			return true;
		}

		protected override void CustomDraw (DesignPaintEventArgs e)
		{
			ResetIcon();

			LabelDrawer mylbldr=new LabelDrawer();
			mylbldr.Bounds=e.ViewBounds;
			mylbldr.BorderColor=Color.Black;
			mylbldr.BackColor=SystemColors.Control;
			mylbldr.IconImage=myIcon;
			mylbldr.IconSize=myIcon.Size;
			mylbldr.LeftMargin=3;
			string str=StringFormatHelper.ToSingleLine(strSubReportName);
			if (str==null||str.Length==0)
				str=this.strID;
			mylbldr.Text=str;
			mylbldr.Align=StringAlignment.Near;
			mylbldr.StringFormatFlags=StringFormatFlags.NoWrap;
			mylbldr.Draw(e.Graphics);
		}
		#endregion
		
		#region ===TagName===
		public override string TagName
		{get {return "subreport";}}
		#endregion
		#region ===存取===
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			// Left and top default to 0.
			myBounds.X=Loader.GetInteger("left",0);
			myBounds.Y=Loader.GetInteger("top",0);
			this.strID=Loader.GetString("id");
			this.strSubReportName=Loader.GetString("subreportname");
			return true;
		}

		public override bool SaveProperties(IPropertyPackage Saver)
		{
			Saver.SetInteger("left",myBounds.Left,0);
			Saver.SetInteger("top",myBounds.Top,0);
			Saver.SetString("id",this.strID);
			Saver.SetString("subreportname",strSubReportName);
			return true;
		}
		#endregion
	}
}
