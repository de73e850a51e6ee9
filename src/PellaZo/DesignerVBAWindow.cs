using ZenviVio;

namespace PellaZo
{
	/// <summary>
	/// The object scripts see as the global "window": gives them the designed document, the
	/// status text and the toolbar commands of the designer window.
	/// </summary>
	public class DesignerVBAWindow
	{
		private frmDesignerBase myForm = null;

		public DesignerVBAWindow(frmDesignerBase form)
		{
			myForm = form;
		}

		/// <summary>
		/// Read on every call: the window object exists before the form binds its document.
		/// </summary>
		public DesignDocument Document
		{
			get{ return myForm.Control.Document; }
		}

		public string Status
		{
			get{ return myForm.Status; }
			set{ myForm.Status = value; }
		}

		/// <summary>
		/// Runs a command by its toolbar name (e.g. "save", "zoomin") or "vbs:" plus a script method.
		/// </summary>
		public bool HandleCommand(string command)
		{
			return myForm.HandleCommand(command);
		}
	}
}
