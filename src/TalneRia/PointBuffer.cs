using System;
using System.Drawing;

namespace TalneRia
{
	/// <summary>
	/// A list of points, 8 bytes each: X then Y.
	/// </summary>
	public class PointBuffer : ByteBufferBase
	{
		public PointBuffer()
		{
		}

		public override int Count
		{
			get{ return intCount >> 3; }
		}

		public Point this[int index]
		{
			get{ return new Point(BitConverter.ToInt32(bsBuffer, index << 3), BitConverter.ToInt32(bsBuffer, (index << 3) + 4)); }
		}

		public void Add(Point p)
		{
			InnerAdd(BitConverter.GetBytes(p.X));
			InnerAdd(BitConverter.GetBytes(p.Y));
		}

		/// <summary>
		/// The smallest rectangle holding every point; Empty when there is none.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				if (Count == 0)
					return Rectangle.Empty;
				int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
				for (int i = 0; i < Count; i++)
				{
					Point p = this[i];
					left = Math.Min(left, p.X);
					top = Math.Min(top, p.Y);
					right = Math.Max(right, p.X);
					bottom = Math.Max(bottom, p.Y);
				}
				return Rectangle.FromLTRB(left, top, right, bottom);
			}
		}

		public int MinX
		{
			get{ return Bounds.Left; }
		}

		public int MinY
		{
			get{ return Bounds.Top; }
		}

		/// <summary>
		/// Moves every point.
		/// </summary>
		public void Offset(int dx, int dy)
		{
			for (int i = 0; i < Count; i++)
				Offset(i, dx, dy);
		}

		/// <summary>
		/// Moves the point at index.
		/// </summary>
		public void Offset(int index, int dx, int dy)
		{
			Point p = this[index];
			p.Offset(dx, dy);
			SetPoint(index, p);
		}

		public Point[] ToPointArray()
		{
			Point[] ps = new Point[Count];
			for (int i = 0; i < ps.Length; i++)
				ps[i] = this[i];
			return ps;
		}

		private void SetPoint(int index, Point p)
		{
			Array.Copy(BitConverter.GetBytes(p.X), 0, bsBuffer, index << 3, 4);
			Array.Copy(BitConverter.GetBytes(p.Y), 0, bsBuffer, (index << 3) + 4, 4);
		}
	}
}
