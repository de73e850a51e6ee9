using System;
using System.Windows.Forms;

namespace PellaZo
{
	/// <summary>
	/// Starts the report designer behind the splash window.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			// Must precede the first AppResource.Instance.
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			dlgFlash flash = new dlgFlash();
			flash.Show();
			// Under Mono a window shown before the message loop paints only once its events run.
			Application.DoEvents();
			flash.Refresh();
			frmReportDesigner frm = new frmReportDesigner();
			// Show runs Form_Load, and so InitForm.
			frm.Show();
			frm.AfterLoad();
			flash.Close();
			Application.Run(frm);
		}
	}
}
