using System;
using System.Windows.Forms;

namespace Windows32
{
	/// <summary>
	/// Managed stand-ins for the few window calls the designer makes.
	/// </summary>
	public sealed class User32
	{
		private User32()
		{
		}

		/// <summary>
		/// The handle 0, which Graphics.FromHwnd takes as the whole screen.
		/// </summary>
		public static int GetDesktopWindow()
		{
			return 0;
		}

		/// <summary>
		/// Repaints the whole control of the handle, as its pixels cannot be moved here; the
		/// offsets and the last two arguments (scroll and clip rectangles) are not used.
		/// </summary>
		public static void ScrollWindow(int hWnd, int XAmount, int YAmount, int lpRect, int lpClipRect)
		{
			Control ctl = Control.FromHandle(new IntPtr(hWnd));
			if (ctl != null)
				ctl.Invalidate();
		}
	}
}
