using System;
using System.Drawing;

namespace Windows32
{
	/// <summary>
	/// Drawing surfaces of the screen. Every Graphics and Bitmap it returns belongs to the caller.
	/// </summary>
	public class DeviceContexts : IDisposable
	{
		private DeviceContexts()
		{
		}

		public static DeviceContexts CreateDisplayDC()
		{
			return new DeviceContexts();
		}

		/// <summary>
		/// A Graphics of the whole screen, at the screen resolution, for measuring.
		/// </summary>
		public Graphics CreateGraphics()
		{
			return Graphics.FromHwnd(IntPtr.Zero);
		}

		/// <summary>
		/// A copy of the screen area given in screen coordinates.
		/// </summary>
		public Bitmap GetBMP(Rectangle screenRect)
		{
			Bitmap bmp = new Bitmap(screenRect.Width, screenRect.Height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.CopyFromScreen(screenRect.Location, Point.Empty, screenRect.Size);
			}
			return bmp;
		}

		public void Dispose()
		{
			// Nothing is held: each Graphics and Bitmap is disposed by the caller.
		}
	}
}
