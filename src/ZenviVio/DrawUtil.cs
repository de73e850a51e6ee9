using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviVio
{
	/// <summary>
	/// Small drawing helpers shared by the elements.
	/// </summary>
	public sealed class DrawUtil
	{
		private DrawUtil()
		{
		}

		/// <summary>
		/// Pixel distance between tab stops.
		/// </summary>
		private const int TabStop = 32;

		public static HorizontalAlignment ToHAlign(StringAlignment align)
		{
			if (align == StringAlignment.Center) return HorizontalAlignment.Center;
			if (align == StringAlignment.Far) return HorizontalAlignment.Right;
			return HorizontalAlignment.Left;
		}

		/// <summary>
		/// The width of a tab at x: the distance to the next tab stop.
		/// </summary>
		public static int GetTabWidth(int x)
		{
			return TabStop - x % TabStop;
		}

		/// <summary>
		/// A tree-style expand box: "-" when expanded, "+" when collapsed.
		/// </summary>
		public static void StaticDrawExpendHandle(Graphics g, Rectangle rect, bool Expended)
		{
			g.FillRectangle(Brushes.White, rect);
			g.DrawRectangle(Pens.Gray, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
			int cx = rect.Left + (rect.Width - 1) / 2;
			int cy = rect.Top + (rect.Height - 1) / 2;
			g.DrawLine(Pens.Black, rect.Left + 2, cy, rect.Right - 3, cy);
			if (!Expended)
				g.DrawLine(Pens.Black, cx, rect.Top + 2, cx, rect.Bottom - 3);
		}

		/// <summary>
		/// A 3D border 2 pixels wide.
		/// </summary>
		public static void DrawBorder3D(Graphics g, Rectangle rect, bool Raised)
		{
			DrawBorder3D(g, rect, Raised, 2);
		}

		/// <summary>
		/// A raised or sunken 3D border, 1 or 2 pixels wide.
		/// </summary>
		public static void DrawBorder3D(Graphics g, Rectangle rect, bool Raised, int Width)
		{
			Border3DStyle style;
			if (Width <= 1)
				style = Raised ? Border3DStyle.RaisedInner : Border3DStyle.SunkenOuter;
			else
				style = Raised ? Border3DStyle.Raised : Border3DStyle.Sunken;
			ControlPaint.DrawBorder3D(g, rect, style);
		}
	}
}
