/*
 * Contract for a popup that shows, holds and closes a declaration description.
 */
namespace ICSharpCode.TextEditor.Gui.CompletionWindow
{
	public interface IDeclarationViewWindow
	{
		string Description
		{
			get;
			set;
		}

		void ShowDeclarationViewWindow();

		void CloseDeclarationViewWindow();
	}
}
