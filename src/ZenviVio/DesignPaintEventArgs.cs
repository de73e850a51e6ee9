using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenviVio
{
	/// <summary>
	/// Paint data passed down the element tree. DrawRects are the parts of the view an element
	/// may paint (its area minus what later siblings cover); they start as the clip rectangle.
	/// </summary>
	public class DesignPaintEventArgs : ICloneable
	{
		protected Graphics myGraphics = null;
		protected Rectangle myClipRect = Rectangle.Empty;
		protected Rectangle myViewBounds = Rectangle.Empty;
		protected float fScaleRate = 1;
		protected Rectangle[] myDrawRects = null;

		public DesignPaintEventArgs(Graphics g, Rectangle clip)
		{
			myGraphics = g;
			myClipRect = clip;
			myDrawRects = new Rectangle[]{ clip };
		}

		public Graphics Graphics
		{
			get{ return myGraphics; }
		}

		public Rectangle ClipRect
		{
			get{ return myClipRect; }
		}

		/// <summary>
		/// The absolute view rectangle of the element being painted.
		/// </summary>
		public Rectangle ViewBounds
		{
			get{ return myViewBounds; }
			set{ myViewBounds = value; }
		}

		public RectangleF ViewBoundsF
		{
			get{ return new RectangleF(myViewBounds.X, myViewBounds.Y, myViewBounds.Width, myViewBounds.Height); }
		}

		public float ScaleRate
		{
			get{ return fScaleRate; }
			set{ fScaleRate = value; }
		}

		/// <summary>
		/// The rectangles that may be painted; null paints nothing.
		/// </summary>
		public Rectangle[] DrawRects
		{
			get{ return myDrawRects; }
			set{ myDrawRects = value; }
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}

		public void FillDrawRects(Brush b)
		{
			if (myDrawRects == null) return;
			foreach (Rectangle r in myDrawRects)
				if (!r.IsEmpty)
					myGraphics.FillRectangle(b, r);
		}

		/// <summary>
		/// Fills the part of rect that lies in the DrawRects.
		/// </summary>
		public void FillDrawRects(Brush b, Rectangle rect)
		{
			if (myDrawRects == null) return;
			foreach (Rectangle r in myDrawRects)
			{
				Rectangle r2 = Rectangle.Intersect(r, rect);
				if (!r2.IsEmpty)
					myGraphics.FillRectangle(b, r2);
			}
		}

		/// <summary>
		/// Draws the chosen sides of rect, clipped to the DrawRects widened by the pen width.
		/// </summary>
		public void DrawDrawRects(Pen p, Rectangle rect, bool left, bool top, bool right, bool bottom)
		{
			if (myDrawRects == null) return;
			int w = (int)Math.Ceiling(p.Width) + 1;
			Rectangle r3 = rect;
			r3.Inflate(w, w);
			foreach (Rectangle r in myDrawRects)
			{
				Rectangle r2 = r;
				r2.Inflate(w, w);
				if (!r2.IntersectsWith(r3)) continue;
				GraphicsState state = myGraphics.Save();
				myGraphics.SetClip(r2, CombineMode.Intersect);
				if (left) myGraphics.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Bottom);
				if (top) myGraphics.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
				if (right) myGraphics.DrawLine(p, rect.Right, rect.Top, rect.Right, rect.Bottom);
				if (bottom) myGraphics.DrawLine(p, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
				myGraphics.Restore(state);
			}
		}

		public bool IntersectsWithDrawRects(Rectangle rect)
		{
			if (myDrawRects == null) return false;
			foreach (Rectangle r in myDrawRects)
				if (r.IntersectsWith(rect)) return true;
			return false;
		}
	}
}
