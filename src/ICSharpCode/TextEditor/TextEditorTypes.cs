/*
 * Declares editor-wide enums for caret mode and redraw scope, plus callback delegates for copying,
 * keys and margins.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor
{
	public enum CaretMode
	{
		InsertMode = 0,
		OverwriteMode = 1
	}

	public delegate void CopyTextEventHandler(object sender, CopyTextEventArgs e);

	public delegate bool DialogKeyProcessor(Keys keyData);

	/// <summary>
	/// This type takes a char and returns bool. Inside this namespace it hides
	/// System.Windows.Forms.KeyEventHandler, because enclosing namespace types win over using
	/// imports.
	/// </summary>
	public delegate bool KeyEventHandler(char ch);

	public delegate void MarginMouseEventHandler(AbstractMargin sender, Point mousepos, MouseButtons mouseButtons);

	public delegate void MarginPaintEventHandler(AbstractMargin sender, Graphics g, Rectangle rect);

	public enum TextAreaUpdateType
	{
		WholeTextArea = 0,
		SingleLine = 1,
		SinglePosition = 2,
		PositionToLineEnd = 3,
		PositionToEnd = 4,
		LinesBetween = 5
	}
}
