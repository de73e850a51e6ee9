/*
 * Lists toolbar button styles; CustomDraw is fixed at 10 instead of following PushButton's 2.
 */
using System.Windows.Forms;

namespace JalroRia
{
	public enum XToolButtonStyle
	{
		Button,
		Spliter,//分割条
		PushButton,
		CustomDraw=10//定制绘制
	}

}
