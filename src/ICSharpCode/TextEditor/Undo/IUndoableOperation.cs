/*
 * Contract for one edit step that can be undone and redone.
 */
namespace ICSharpCode.TextEditor.Undo
{
	public interface IUndoableOperation
	{
		void Undo();

		void Redo();
	}
}
