using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows32
{
	/// <summary>
	/// A blinking text caret painted on a host control, for controls that draw their own text.
	/// The host passes its handle, its focus changes and every caret move.
	/// </summary>
	public class Caret
	{
		private IntPtr myHandle = IntPtr.Zero;
		private Rectangle myBounds = Rectangle.Empty;
		private bool bolFocused = false;
		private bool bolShown = false;
		private Timer myTimer = null;

		/// <summary>
		/// Handle of the host control.
		/// </summary>
		public IntPtr WinHandle
		{
			set{ myHandle = value; }
		}

		/// <summary>
		/// The caret rectangle of the last move, in client coordinates; Empty before the first.
		/// </summary>
		public Rectangle LastCaretBounds
		{
			get{ return myBounds; }
		}

		public void HandleGotFocus(EventArgs e)
		{
			bolFocused = true;
			if (myTimer == null)
			{
				myTimer = new Timer();
				myTimer.Interval = SystemInformation.CaretBlinkTime;
				myTimer.Tick += new EventHandler(myTimer_Tick);
			}
			Show(true);
			myTimer.Start();
		}

		public void HandleLostFocus(EventArgs e)
		{
			bolFocused = false;
			if (myTimer != null)
				myTimer.Stop();
			Show(false);
		}

		/// <summary>
		/// Moves the caret to the client position x, y with the height h.
		/// </summary>
		public void MoveTextCaretTo(int x, int y, int h)
		{
			Show(false);
			myBounds = new Rectangle(x, y, 1, h);
			if (bolFocused)
				Show(true);
		}

		private void myTimer_Tick(object sender, EventArgs e)
		{
			Show(!bolShown);
		}

		/// <summary>
		/// Draws the caret in the host's text colour, or has the host repaint the area under it.
		/// </summary>
		private void Show(bool visible)
		{
			Control host = Control.FromHandle(myHandle);
			if (host == null || myBounds.IsEmpty)
				return;
			if (visible)
			{
				using (Graphics g = host.CreateGraphics())
				using (SolidBrush br = new SolidBrush(host.ForeColor))
				{
					g.FillRectangle(br, myBounds);
				}
			}
			else if (bolShown)
			{
				host.Invalidate(myBounds);
				host.Update();
			}
			bolShown = visible;
		}
	}
}
