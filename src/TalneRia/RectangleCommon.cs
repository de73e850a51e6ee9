using System;
using System.Drawing;

namespace TalneRia
{
	/// <summary>
	/// Rectangle and point geometry.
	/// </summary>
	public sealed class RectangleCommon
	{
		private RectangleCommon()
		{
		}

		/// <summary>
		/// The rectangle with the two points as opposite corners, whatever their order.
		/// </summary>
		public static Rectangle GetRectangle(Point p1, Point p2)
		{
			return new Rectangle(
				Math.Min(p1.X, p2.X),
				Math.Min(p1.Y, p2.Y),
				Math.Abs(p1.X - p2.X),
				Math.Abs(p1.Y - p2.Y));
		}

		/// <summary>
		/// The point moved to the nearest place inside the rectangle (right and bottom edges
		/// included).
		/// </summary>
		public static Point MoveInto(Point p, Rectangle rect)
		{
			if(p.X < rect.Left) p.X = rect.Left;
			if(p.X > rect.Right) p.X = rect.Right;
			if(p.Y < rect.Top) p.Y = rect.Top;
			if(p.Y > rect.Bottom) p.Y = rect.Bottom;
			return p;
		}

		public static PointF Center(RectangleF rect)
		{
			return new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
		}

		public static RectangleF ToRectangleF(Rectangle rect)
		{
			return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// The corners clockwise from the top left: left-top, right-top, right-bottom,
		/// left-bottom.
		/// </summary>
		public static Point[] To4Points(Rectangle rect)
		{
			return new Point[]{
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom)};
		}

		/// <summary>
		/// The bounding box of the rectangle turned by Angle radians (clockwise on screen) about
		/// Origin.
		/// </summary>
		public static Rectangle RotateRectangle(Point Origin, Rectangle rect, double Angle)
		{
			double cos = Math.Cos(Angle);
			double sin = Math.Sin(Angle);
			double left = double.MaxValue, top = double.MaxValue;
			double right = double.MinValue, bottom = double.MinValue;
			foreach(Point p in To4Points(rect))
			{
				double dx = p.X - Origin.X;
				double dy = p.Y - Origin.Y;
				double x = Origin.X + dx * cos - dy * sin;
				double y = Origin.Y + dx * sin + dy * cos;
				left = Math.Min(left, x);
				top = Math.Min(top, y);
				right = Math.Max(right, x);
				bottom = Math.Max(bottom, y);
			}
			// Rounded first so that a right angle gives exact edges, then widened outwards.
			int l = (int)Math.Floor(Math.Round(left, 6));
			int t = (int)Math.Floor(Math.Round(top, 6));
			int r = (int)Math.Ceiling(Math.Round(right, 6));
			int b = (int)Math.Ceiling(Math.Round(bottom, 6));
			return new Rectangle(l, t, r - l, b - t);
		}

		/// <summary>
		/// Whether an area of this size is worth painting: one side positive and the other not
		/// negative (5x0 yes, 0x0 and negative sizes no).
		/// </summary>
		public static bool PaintInvalidSize(int Width, int Height)
		{
			if(Width > 0 && Height >= 0) return true;
			if(Height > 0 && Width >= 0) return true;
			return false;
		}

		/// <summary>
		/// A rectangle of the given size placed inside rect: Near at the left or top, Center in
		/// the middle, Far at the right or bottom.
		/// </summary>
		public static Rectangle GetInnerRectangle(Rectangle rect, StringAlignment HAlign, StringAlignment VAlign, Size InnerSize)
		{
			return new Rectangle(
				AlignPos(rect.Left, rect.Width, InnerSize.Width, HAlign),
				AlignPos(rect.Top, rect.Height, InnerSize.Height, VAlign),
				InnerSize.Width,
				InnerSize.Height);
		}

		/// <summary>
		/// A Width x Height rectangle placed inside rect. Alignment codes as for VB labels:
		/// 0 left/top, 1 right/bottom, 2 centre.
		/// </summary>
		public static Rectangle AlignRect(Rectangle rect, int Width, int Height, int HAlign, int VAlign)
		{
			return GetInnerRectangle(rect, ToStringAlignment(HAlign), ToStringAlignment(VAlign), new Size(Width, Height));
		}

		private static StringAlignment ToStringAlignment(int Align)
		{
			if(Align == 0) return StringAlignment.Near;
			if(Align == 1) return StringAlignment.Far;
			return StringAlignment.Center;
		}

		private static int AlignPos(int Start, int Length, int InnerLength, StringAlignment Align)
		{
			if(Align == StringAlignment.Center) return Start + (Length - InnerLength) / 2;
			if(Align == StringAlignment.Far) return Start + Length - InnerLength;
			return Start;
		}
	}
}
