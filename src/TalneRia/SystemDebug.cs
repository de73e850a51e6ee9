using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace TalneRia
{
	/// <summary>
	/// The program's one place for error reports and debug output. Callers fill in the
	/// properties of Instance, then call ShowErrorDialog.
	/// </summary>
	public sealed class SystemDebug
	{
		private static SystemDebug myInstance = new SystemDebug();

		private SystemDebug()
		{
		}

		public static SystemDebug Instance
		{
			get { return myInstance; }
		}

		private string strSystemName = null;
		/// <summary>
		/// The program name, used as the caption of the error dialog.
		/// </summary>
		public string SystemName
		{
			get { return strSystemName; }
			set { strSystemName = value; }
		}

		private string strUserMessage = null;
		/// <summary>
		/// What the user was doing when the error happened.
		/// </summary>
		public string UserMessage
		{
			get { return strUserMessage; }
			set { strUserMessage = value; }
		}

		private string strExceptionMemberName = null;
		/// <summary>
		/// The member in which the exception was caught.
		/// </summary>
		public string ExceptionMemberName
		{
			get { return strExceptionMemberName; }
			set { strExceptionMemberName = value; }
		}

		private Exception mySourceException = null;
		public Exception SourceException
		{
			get { return mySourceException; }
			set { mySourceException = value; }
		}

		/// <summary>
		/// Shows UserMessage and the exception (member, type and message) in an error message
		/// box captioned SystemName, and writes the full exception to the debug output.
		/// </summary>
		public void ShowErrorDialog()
		{
			StringBuilder sb = new StringBuilder();
			if(strUserMessage != null) sb.Append(strUserMessage);
			if(mySourceException != null)
			{
				if(sb.Length > 0) sb.Append(Environment.NewLine);
				if(StringFormatHelper.HasContent(strExceptionMemberName))
					sb.Append(strExceptionMemberName + ": ");
				sb.Append(mySourceException.GetType().Name + ": " + mySourceException.Message);
				DebugPrintLine(mySourceException.ToString());
			}
			MessageBox.Show(sb.ToString(), strSystemName == null ? "" : strSystemName,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Writes one line to the trace output.
		/// </summary>
		public void DebugPrintLine(string strText)
		{
			Trace.WriteLine(strText);
		}
	}
}
