using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows32
{
	/// <summary>
	/// Follows the mouse from a button press until every button is released, drawing XOR
	/// feedback on the screen on the way. All positions are screen coordinates.
	/// </summary>
	public class MouseCapturer
	{
		/// <summary>
		/// Free for the caller, typically read back in ReversibleDrawCallback.
		/// </summary>
		public object Tag = null;

		/// <summary>
		/// The area the positions are kept in; Empty means no limit.
		/// </summary>
		public Rectangle ClipRectangle = Rectangle.Empty;

		public ReversibleShapeStyle ReversibleShape = ReversibleShapeStyle.Rectangle;

		/// <summary>
		/// When subscribed, it draws the feedback instead of ReversibleShape. It is raised once to
		/// draw at CurrentPosition and once more at the same position to erase, so it must draw
		/// with XOR.
		/// </summary>
		public event EventHandler ReversibleDrawCallback = null;

		private Point myStartPosition = Point.Empty;
		private Point myCurrentPosition = Point.Empty;
		private Point myEndPosition = Point.Empty;

		public Point StartPosition
		{
			get{ return myStartPosition; }
		}

		public Point CurrentPosition
		{
			get{ return myCurrentPosition; }
		}

		public Point EndPosition
		{
			get{ return myEndPosition; }
		}

		/// <summary>
		/// From StartPosition to EndPosition.
		/// </summary>
		public Size MoveSize
		{
			get{ return new Size(myEndPosition.X - myStartPosition.X, myEndPosition.Y - myStartPosition.Y); }
		}

		/// <summary>
		/// The normalised rectangle between StartPosition and EndPosition.
		/// </summary>
		public Rectangle CaptureRectagle
		{
			get{ return GetRectangle(myStartPosition, myEndPosition); }
		}

		/// <summary>
		/// Runs a modal loop while a mouse button is down. Returns true only if the mouse ended
		/// somewhere other than where it started, so a plain click gives false.
		/// </summary>
		public bool CaptureMouseMove()
		{
			myStartPosition = Clip(Control.MousePosition);
			myCurrentPosition = myStartPosition;
			bool bolDrawn = false;
			while (Control.MouseButtons != MouseButtons.None)
			{
				Application.DoEvents();
				Point p = Clip(Control.MousePosition);
				if (p != myCurrentPosition)
				{
					if (bolDrawn)
						DrawReversible();
					myCurrentPosition = p;
					DrawReversible();
					bolDrawn = true;
				}
				System.Threading.Thread.Sleep(10);
			}
			if (bolDrawn)
				DrawReversible();
			myEndPosition = myCurrentPosition;
			return myEndPosition != myStartPosition;
		}

		private Point Clip(Point p)
		{
			if (ClipRectangle.IsEmpty)
				return p;
			p.X = Math.Max(ClipRectangle.Left, Math.Min(ClipRectangle.Right, p.X));
			p.Y = Math.Max(ClipRectangle.Top, Math.Min(ClipRectangle.Bottom, p.Y));
			return p;
		}

		private void DrawReversible()
		{
			if (ReversibleDrawCallback != null)
				ReversibleDrawCallback(this, EventArgs.Empty);
			else if (ReversibleShape == ReversibleShapeStyle.Line)
				ControlPaint.DrawReversibleLine(myStartPosition, myCurrentPosition, Color.SkyBlue);
			else
				ControlPaint.DrawReversibleFrame(GetRectangle(myStartPosition, myCurrentPosition), Color.SkyBlue, FrameStyle.Dashed);
		}

		private static Rectangle GetRectangle(Point p1, Point p2)
		{
			return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
		}
	}
}
