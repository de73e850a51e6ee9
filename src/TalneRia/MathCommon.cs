using System;
using System.Drawing;

namespace TalneRia
{
	/// <summary>
	/// Plane geometry and clamping.
	/// </summary>
	public sealed class MathCommon
	{
		private MathCommon()
		{
		}

		/// <summary>
		/// The distance between two points, cut to an integer.
		/// </summary>
		public static int Distance(int x1, int y1, int x2, int y2)
		{
			double dx = x2 - x1;
			double dy = y2 - y1;
			return (int)Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// The distance from (x, y) to the line through (x1, y1) and (x2, y2). With Segment the
		/// line ends at the two points: when the foot of the perpendicular falls outside them
		/// the result is -1. A line of zero length gives the distance to its point.
		/// </summary>
		public static double DistanceToLine(double x1, double y1, double x2, double y2, double x, double y, bool Segment)
		{
			double dx = x2 - x1;
			double dy = y2 - y1;
			double len2 = dx * dx + dy * dy;
			if(len2 == 0)
				return Math.Sqrt((x - x1) * (x - x1) + (y - y1) * (y - y1));
			if(Segment)
			{
				double t = ((x - x1) * dx + (y - y1) * dy) / len2;
				if(t < 0 || t > 1) return -1;
			}
			return Math.Abs((x - x1) * dy - (y - y1) * dx) / Math.Sqrt(len2);
		}

		/// <summary>
		/// Whether the segment from (x1, y1) to (x2, y2) touches the rectangle (edges
		/// included), clipped as Liang-Barsky does.
		/// </summary>
		public static bool LineIntersectsWith(Rectangle rect, int x1, int y1, int x2, int y2)
		{
			double t0 = 0;
			double t1 = 1;
			double dx = x2 - x1;
			double dy = y2 - y1;
			double[] p = new double[]{-dx, dx, -dy, dy};
			double[] q = new double[]{x1 - rect.Left, rect.Right - x1, y1 - rect.Top, rect.Bottom - y1};
			for(int i = 0; i < 4; i++)
			{
				if(p[i] == 0)
				{
					if(q[i] < 0) return false;
				}
				else
				{
					double r = q[i] / p[i];
					if(p[i] < 0)
					{
						if(r > t1) return false;
						if(r > t0) t0 = r;
					}
					else
					{
						if(r < t0) return false;
						if(r < t1) t1 = r;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The value held between MinValue and MaxValue.
		/// </summary>
		public static int FixValue(int Value, int MaxValue, int MinValue)
		{
			if(Value > MaxValue) Value = MaxValue;
			if(Value < MinValue) Value = MinValue;
			return Value;
		}
	}
}
