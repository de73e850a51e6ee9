using System;
using System.Windows.Forms;

namespace PellaZo
{
	/// <summary>
	/// Starts the report designer behind the splash window; with the argument dbstruct, the
	/// database structure designer.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// Must precede the first AppResource.Instance.
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			dlgFlash flash = new dlgFlash();
			flash.Show();
			// Under Mono a window shown before the message loop paints only once its events run.
			Application.DoEvents();
			flash.Refresh();
			frmDesignerBase frm = args.Length>0 && args[0]=="dbstruct" ? (frmDesignerBase)new frmDBStructDesigner() : new frmReportDesigner();
			// Show runs Form_Load, and so InitForm.
			frm.Show();
			frm.AfterLoad();
			flash.Close();
			Application.Run(frm);
		}
	}
}
