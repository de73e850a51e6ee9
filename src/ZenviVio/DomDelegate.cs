/*
 * Declares callbacks that create a design element by tag name, report document changes and set the
 * cursor.
 */
using System.Windows.Forms;

namespace ZenviVio
{
	public delegate DesignElement CreateElementDelegate(string TagName);
	public delegate void OnChangeDelegate(DesignDocument document, DesignElement element, int ChangeMode);
	public delegate void SetMouseCursorHandler(Cursor c);
}
