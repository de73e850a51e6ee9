/*
 * Defines two small page-setup value holders: a paper kind paired with a display name, and a
 * settable paper size.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

namespace PellaZo.Report
{
	public class PaperForm
	{
		public System.Drawing.Printing.PaperKind Kind;
		public string Name;

		public PaperForm(System.Drawing.Printing.PaperKind pk, string strName)
		{
			Kind = pk;
			Name = strName;
		}
	}

	public class PageSetting
	{
		/// <summary>
		/// PaperSize measures in hundredths of an inch, so this default labelled A4 is 6 by 7
		/// inches rather than true A4.
		/// </summary>
		protected System.Drawing.Printing.PaperSize myPaperSize = new System.Drawing.Printing.PaperSize("A4", 600, 700);
		public System.Drawing.Printing.PaperSize PaperSize
		{
			set { myPaperSize = value; }
			get { return myPaperSize; }
		}
	}


}
