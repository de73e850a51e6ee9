using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// Passes both the owning group and the clicked button, so one handler can serve several
	/// groups.
	/// </summary>
	public delegate void XButtonClickHandler(XButtonGroup ButtonGroup,XButtonGroup.XButton Button);		

	/// <summary>
	/// Group of buttons named by XButtonClickHandler.
	/// </summary>
	public class XButtonGroup
	{
		public class XButton
		{
		}
	}
}
