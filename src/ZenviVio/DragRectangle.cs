using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenviVio
{
	/// <summary>
	/// The selection frame of an element with its 8 size handles. Hit codes: -2 none, -1 move
	/// (inside the frame), 0..7 the handles clockwise from the top-left corner (0 top-left,
	/// 1 top, 2 top-right, 3 right, 4 bottom-right, 5 bottom, 6 bottom-left, 7 left).
	/// </summary>
	public class DragRectangle
	{
		/// <summary>
		/// Side of a handle square.
		/// </summary>
		public static int DragRectSize = 6;

		protected Rectangle myBounds = Rectangle.Empty;
		protected bool bolInnerHandle = true;
		protected bool bolFocus = false;
		protected bool bolCanMove = true;
		protected bool bolCanResize = true;

		/// <summary>
		/// InnerHandle true puts the handles inside the frame, false centres them on its edges.
		/// </summary>
		public DragRectangle(Rectangle bounds, bool InnerHandle)
		{
			myBounds = bounds;
			bolInnerHandle = InnerHandle;
		}

		/// <summary>
		/// Draws the handles filled, as for the current element.
		/// </summary>
		public bool Focus
		{
			get{ return bolFocus; }
			set{ bolFocus = value; }
		}

		public bool CanMove
		{
			get{ return bolCanMove; }
			set{ bolCanMove = value; }
		}

		public bool CanResize
		{
			get{ return bolCanResize; }
			set{ bolCanResize = value; }
		}

		/// <summary>
		/// The rectangle of handle index (0..7).
		/// </summary>
		protected Rectangle GetHandleRect(int index)
		{
			int s = DragRectSize;
			int left, center, right, top, middle, bottom;
			if (bolInnerHandle)
			{
				left = myBounds.Left;
				right = myBounds.Right - s;
				top = myBounds.Top;
				bottom = myBounds.Bottom - s;
			}
			else
			{
				left = myBounds.Left - s / 2;
				right = myBounds.Right - s / 2;
				top = myBounds.Top - s / 2;
				bottom = myBounds.Bottom - s / 2;
			}
			center = myBounds.Left + (myBounds.Width - s) / 2;
			middle = myBounds.Top + (myBounds.Height - s) / 2;
			switch (index)
			{
				case 0: return new Rectangle(left, top, s, s);
				case 1: return new Rectangle(center, top, s, s);
				case 2: return new Rectangle(right, top, s, s);
				case 3: return new Rectangle(right, middle, s, s);
				case 4: return new Rectangle(right, bottom, s, s);
				case 5: return new Rectangle(center, bottom, s, s);
				case 6: return new Rectangle(left, bottom, s, s);
				default: return new Rectangle(left, middle, s, s);
			}
		}

		/// <summary>
		/// -2 none, -1 move, 0..7 a size handle.
		/// </summary>
		public int DragHit(int x, int y)
		{
			if (bolCanResize)
				for (int i = 0; i < 8; i++)
				{
					Rectangle r = GetHandleRect(i);
					// One pixel of slack around each handle makes them easier to grab.
					r.Inflate(1, 1);
					if (r.Contains(x, y)) return i;
				}
			if (bolCanMove && myBounds.Contains(x, y))
				return -1;
			return -2;
		}

		/// <summary>
		/// Draws the dotted frame and, when resizing is allowed, the handles.
		/// </summary>
		public void RefreshView(Graphics g)
		{
			using (Pen p = new Pen(Color.Black))
			{
				p.DashStyle = DashStyle.Dot;
				g.DrawRectangle(p, myBounds.Left, myBounds.Top, myBounds.Width - 1, myBounds.Height - 1);
			}
			if (bolCanResize)
				for (int i = 0; i < 8; i++)
					DrawDragRect(g, GetHandleRect(i), bolFocus);
		}

		/// <summary>
		/// Draws one handle: filled black for the current element, white otherwise.
		/// </summary>
		public static void DrawDragRect(Graphics g, Rectangle rect, bool focus)
		{
			g.FillRectangle(focus ? Brushes.Black : Brushes.White, rect);
			g.DrawRectangle(focus ? Pens.White : Pens.Black, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
		}

		public static Cursor GetMouseCursor(int hit)
		{
			switch (hit)
			{
				case -1: return Cursors.SizeAll;
				case 0:
				case 4: return Cursors.SizeNWSE;
				case 2:
				case 6: return Cursors.SizeNESW;
				case 1:
				case 5: return Cursors.SizeNS;
				case 3:
				case 7: return Cursors.SizeWE;
			}
			return Cursors.Default;
		}

		/// <summary>
		/// The rectangle after a drag of (dx,dy): hit -1 moves it, a handle moves the edges it
		/// sits on.
		/// </summary>
		public static Rectangle CalcuteDragRectangle(int dx, int dy, int hit, Rectangle rect)
		{
			if (hit == -1)
			{
				rect.Offset(dx, dy);
				return rect;
			}
			if (hit == 0 || hit == 6 || hit == 7)
			{
				rect.X += dx;
				rect.Width -= dx;
			}
			if (hit == 2 || hit == 3 || hit == 4)
				rect.Width += dx;
			if (hit == 0 || hit == 1 || hit == 2)
			{
				rect.Y += dy;
				rect.Height -= dy;
			}
			if (hit == 4 || hit == 5 || hit == 6)
				rect.Height += dy;
			return rect;
		}
	}
}
