/*
 * Contract for label editing: a read-only enable flag plus begin and end calls.
 */
namespace ZenviVio
{
	public interface ILabelEditable
	{
		bool EnableLabelEdit
		{
			get;
		}
		void BeginLabelEdit(LabelEditArgs e);
		void EndLabelEdit(LabelEditArgs e);
	}

}
