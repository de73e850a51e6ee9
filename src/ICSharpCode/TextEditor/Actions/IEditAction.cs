/*
 * Editor command contract: its bound key combinations and its execution.
 */
namespace ICSharpCode.TextEditor.Actions
{
	public interface IEditAction
	{
		System.Windows.Forms.Keys[] Keys
		{
			get;
			set;
		}

		void Execute(TextArea textArea);
	}
}
