// Stand-in for the ICSharpCode.TextEditor library (its editor control is served by no package
// here): a multiline TextBox with only the members the designer window uses, and the empty types
// that the fragment files under src/ICSharpCode name. No syntax colouring.
using System;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor
{
	public class TextEditorControl : UserControl
	{
		private TextBox myTextBox = new TextBox();
		// Highlighting mode last asked for ("VBNET", "XML", "C#" or ""); the stand-in does not colour.
		private string strHighlighting = "";

		// Stored only.
		public System.Text.Encoding Encoding = null;
		public Document.IndentStyle IndentStyle = Document.IndentStyle.Auto;
		public Document.LineViewerStyle LineViewerStyle = Document.LineViewerStyle.None;
		public bool ShowEOLMarkers = false;
		public bool ShowInvalidLines = false;
		public bool ShowSpaces = false;
		public bool ShowTabs = false;
		public bool ShowVRuler = false;

		public TextEditorControl()
		{
			myTextBox.Multiline = true;
			myTextBox.AcceptsReturn = true;
			myTextBox.AcceptsTab = true;
			myTextBox.WordWrap = false;
			myTextBox.ScrollBars = ScrollBars.Both;
			myTextBox.MaxLength = int.MaxValue;
			myTextBox.Dock = DockStyle.Fill;
			this.Controls.Add(myTextBox);
		}

		public override string Text
		{
			get{ return myTextBox.Text; }
			set{ myTextBox.Text = value == null ? "" : value; }
		}

		public void SetHighlighting(string name)
		{
			strHighlighting = name;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			myTextBox.Focus();
		}
	}

	public class AbstractMargin
	{
	}

	public class CopyTextEventArgs : EventArgs
	{
	}

	public class TextArea
	{
	}
}

namespace ICSharpCode.TextEditor.Document
{
	public interface IDocument
	{
	}

	public class SyntaxMode
	{
	}

	public class DocumentEventArgs : EventArgs
	{
	}

	public class LineLengthEventArgs : EventArgs
	{
	}

	public class LineManagerEventArgs : EventArgs
	{
	}
}
