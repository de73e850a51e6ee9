using System.Windows.Forms;
namespace JalroRia
{
	/// <summary>
	/// Keyboard 的 Hepler 类
	/// </summary>
	public sealed class KeyHelper
	{
		/// <summary>
		/// 是否有按下Shift键
		/// </summary>
		/// <returns>按下返回真，否则为假</returns>
		public static bool HasShiftPressing()
		{
			// ModifierKeys reads the keyboard state at the moment of the call, not the state
			// recorded with any particular key event.
			return (Control.ModifierKeys & Keys.Shift) != 0 ;
		}

		/// <summary>
		/// 是否有按下Ctrl键
		/// </summary>
		/// <returns>按下返回真，否则为假</returns>
		public static bool HasControlPressing()
		{
			return (Control.ModifierKeys & Keys.Control) != 0;
		}
		/// <summary>
		/// 是否有按下Alt键
		/// </summary>
		/// <returns>按下返回真，否则为假</returns>
		public static bool HasAltPressing()
		{
			return (Control.ModifierKeys & Keys.Alt) != 0;
		}
		private KeyHelper(){}
	}
}
