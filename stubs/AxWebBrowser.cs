// Stand-in for Internet Explorer's ActiveX browser control (AxSHDocVw.AxWebBrowser), which cannot
// run here: Navigate shows the text of the file in a read-only TextBox, with no HTML rendering.
// Also the empty event classes that src/AxSHDocVw/DWebBrowserEvents2Handlers.cs names.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private TextBox myTextBox = new TextBox();

		// Stored only.
		public ContainerControl ContainingControl = null;
		public AxHost.State OcxState = null;

		public AxWebBrowser()
		{
			myTextBox.Multiline = true;
			myTextBox.ReadOnly = true;
			myTextBox.WordWrap = false;
			myTextBox.ScrollBars = ScrollBars.Both;
			myTextBox.MaxLength = int.MaxValue;
			myTextBox.Dock = DockStyle.Fill;
			this.Controls.Add(myTextBox);
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout(false);
		}

		public void Navigate(string URL,ref object Flags,ref object TargetFrameName,ref object PostData,ref object Headers)
		{
			myTextBox.Text = File.ReadAllText(URL);
			// Mono skips the dock layout of this control while it was hidden; shown now, lay it out.
			PerformLayout();
		}
	}

	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
	}

	public class DWebBrowserEvents2_ClientToHostWindowEvent
	{
	}

	public class DWebBrowserEvents2_CommandStateChangeEvent
	{
	}

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
	}

	public class DWebBrowserEvents2_NavigateComplete2Event
	{
	}

	public class DWebBrowserEvents2_NavigateErrorEvent
	{
	}

	public class DWebBrowserEvents2_NewWindow2Event
	{
	}

	public class DWebBrowserEvents2_ProgressChangeEvent
	{
	}

	public class DWebBrowserEvents2_UpdatePageStatusEvent
	{
	}

	public class DWebBrowserEvents2_WindowClosingEvent
	{
	}
}
