using System;
using System.Drawing;

namespace PellaZoChart
{
	/// <summary>
	/// One slice of a pie. PieDrawer.RefreshItems sets its angles and its pie rectangle. Angles
	/// are in degrees, clockwise from the 3 o'clock direction (as Graphics.FillPie takes them); the
	/// first slice starts at 0 and EndAngle - StartAngle is the sweep.
	/// </summary>
	public class PieItem
	{
		public PieItem()
		{
		}

		protected string strText = null;
		protected Color intFillColor = Color.Green;
		protected double dblValue = 0;
		internal float fStartAngle = 0;
		internal float fEndAngle = 0;
		internal Rectangle myPieRect = Rectangle.Empty;

		public string Text
		{
			get{ return strText; }
			set{ strText = value; }
		}

		public Color FillColor
		{
			get{ return intFillColor; }
			set{ intFillColor = value; }
		}

		/// <summary>
		/// Size of the slice relative to the others; negative counts as 0
		/// </summary>
		public double Value
		{
			get{ return dblValue; }
			set{ dblValue = value; }
		}

		public float StartAngle
		{
			get{ return fStartAngle; }
		}

		public float EndAngle
		{
			get{ return fEndAngle; }
		}

		/// <summary>
		/// Whether the point lies inside the slice: inside the ellipse of the pie rectangle and
		/// between the two angles. Coordinates are those of the drawer's Left and Top.
		/// </summary>
		public bool TestPoint(int x, int y)
		{
			float sweep = fEndAngle - fStartAngle;
			if(sweep <= 0 || myPieRect.Width <= 0 || myPieRect.Height <= 0)
				return false;
			double rx = myPieRect.Width / 2.0;
			double ry = myPieRect.Height / 2.0;
			double dx = x - (myPieRect.Left + rx);
			double dy = y - (myPieRect.Top + ry);
			if((dx * dx) / (rx * rx) + (dy * dy) / (ry * ry) > 1)
				return false;
			if(sweep >= 360)
				return true;
			// y grows downwards, so Atan2 gives the clockwise angle that FillPie uses.
			double angle = Math.Atan2(dy, dx) * 180 / Math.PI - fStartAngle;
			angle = angle % 360;
			if(angle < 0)
				angle += 360;
			return angle <= sweep;
		}
	}
}
