/*
 * A barcode element for reports. It starts with a 1-pixel black border, the Code128C style and
 * bolCoverPageLine off. When it is placed in design it gets an id numbered from the parent's
 * barcode count and sample digits as its text. It reads and writes its text, style and auto-width
 * through a property package, and in HTML it is written as an image.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using ZenviVio;
using TalvaRia;
using PeltaRio;
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
namespace PellaZo.Report
{
	/// <summary>
	/// bar code
	/// </summary>
	public class DesignReportBarcode:DesignBarcodeElement
	{
		internal DesignReportBarcode()
		{
			myBorder=new ElementBorder();
			myBorder.BorderWidth=1;
			myBorder.BorderColor=Color.Black;
			intBarCodeStyle=BarCodeStyleConst.Code128C;
			bolCoverPageLine=false;
		}


		#region	property

		/// <summary>
		/// Get report label type
		/// </summary>
		public override string TagName
		{
			get{return "reportbarcode";}
		}

		#endregion

		#region	Method

		public override bool InitDesignProperty()
		{
			// The suffix is whatever GetElementsCount returns for this type, so a count of 2 gives
			// the id "barcode2".
			strID="barcode"+myParent.GetElementsCount(typeof(DesignReportBarcode));
			Text="0123456789";
			return true;
		}

		public override bool LoadProperties(IPropertyPackage Loader)
		{
			ReportUtil.LoadCommonProperties(Loader,this);
			this.strText=Loader.GetString("text");
			// These defaults (Code128C, autowidth true) match the ones passed in SaveProperties,
			// so loading and saving agree on what an unset value means.
			this.intBarCodeStyle=(BarCodeStyleConst)Loader.GetEnum("barcodestyle",BarCodeStyleConst.Code128C);
			this.bolAutoWidth=Loader.GetBoolean("autowidth",true);
			
			return true;
		}



		public override bool SaveProperties(IPropertyPackage Saver)
		{
			ReportUtil.SaveCommonProperties(Saver,this);
			Saver.SetString("text",this.strText);
			Saver.SetEnum("barcodestyle",intBarCodeStyle,BarCodeStyleConst.Code128C);
			Saver.SetBoolean("autowidth",bolAutoWidth,true);
			return true;
		}
		#endregion

		internal override void WriteHTML(ReportHtmlBuilder myBuilder)
		{
			// The barcode goes to HTML through the image writer, not as text.
			myBuilder.WriteImageElement(this);
		}
	}
}
