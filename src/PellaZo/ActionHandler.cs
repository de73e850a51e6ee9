using System.Windows.Forms;
using ZenviVio;

namespace PellaZo
{
	/// <summary>
	/// Body of a plain designer command (DesignerAction.Handler).
	/// </summary>
	public delegate void ActionHandler();

	/// <summary>
	/// Sets the text and icon of the tree node that shows the element; false leaves the element
	/// out of the tree.
	/// </summary>
	public delegate bool RefreshTreeNodeHandler(TreeNode node,DesignElement element);
}
