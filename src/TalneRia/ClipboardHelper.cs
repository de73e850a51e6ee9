using System;
using System.Windows.Forms;

namespace TalneRia
{
	/// <summary>
	/// Text on the system clipboard.
	/// </summary>
	public sealed class ClipboardHelper
	{
		private ClipboardHelper()
		{
		}

		/// <summary>
		/// The clipboard's text, or null when it holds none.
		/// </summary>
		public static string GetText()
		{
			if(!Clipboard.ContainsText()) return null;
			return Clipboard.GetText();
		}

		/// <summary>
		/// Puts the text on the clipboard; null or "" empties it.
		/// </summary>
		public static void SetText(string strText)
		{
			if(strText == null || strText.Length == 0)
				Clipboard.Clear();
			else
				Clipboard.SetText(strText);
		}
	}
}
