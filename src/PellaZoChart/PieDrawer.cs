using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PellaZoChart
{
	/// <summary>
	/// Draws PieItem slices in the largest square centred in Bounds. RefreshItems gives each item
	/// its share of 360 degrees by value and the current pie rectangle.
	/// </summary>
	public class PieDrawer
	{
		public PieDrawer()
		{
		}

		protected ArrayList myItems = new ArrayList();
		protected Rectangle myBounds = Rectangle.Empty;
		protected Color intItemBorderColor = Color.Black;
		protected int intItemBorderWidth = 1;
		protected DashStyle intItemBorderDashStyle = DashStyle.Solid;

		/// <summary>
		/// The PieItem list (the legend drawer shares it)
		/// </summary>
		public ArrayList Items
		{
			get{ return myItems; }
		}

		public void AddItem(PieItem item)
		{
			myItems.Add(item);
		}

		public void ClearItem()
		{
			myItems.Clear();
		}

		public Rectangle Bounds
		{
			set{ myBounds = value; }
		}

		public int Left
		{
			set{ myBounds.X = value; }
		}

		public int Top
		{
			set{ myBounds.Y = value; }
		}

		/// <summary>
		/// The largest square centred in Bounds, one pixel smaller so its outline stays inside
		/// </summary>
		public Rectangle PieRectangle
		{
			get
			{
				int size = Math.Max(Math.Min(myBounds.Width, myBounds.Height) - 1, 0);
				return new Rectangle(
					myBounds.Left + (myBounds.Width - size) / 2,
					myBounds.Top + (myBounds.Height - size) / 2,
					size,
					size);
			}
		}

		public Color ItemBorderColor
		{
			get{ return intItemBorderColor; }
			set{ intItemBorderColor = value; }
		}

		public int ItemBorderWidth
		{
			get{ return intItemBorderWidth; }
			set{ intItemBorderWidth = value; }
		}

		public DashStyle ItemBorderDashStyle
		{
			get{ return intItemBorderDashStyle; }
			set{ intItemBorderDashStyle = value; }
		}

		/// <summary>
		/// Sets the angles of the items in order from 0 degrees, each sweep proportional to its
		/// value; with no positive value every sweep is 0.
		/// </summary>
		public void RefreshItems()
		{
			double total = 0;
			foreach(PieItem item in myItems)
				if(item.Value > 0)
					total += item.Value;
			Rectangle rect = PieRectangle;
			float angle = 0;
			foreach(PieItem item in myItems)
			{
				float sweep = 0;
				if(total > 0 && item.Value > 0)
					sweep = (float)(item.Value * 360 / total);
				item.fStartAngle = angle;
				item.fEndAngle = angle + sweep;
				item.myPieRect = rect;
				angle += sweep;
			}
		}

		/// <summary>
		/// Moves the bounds and the items' pie rectangles
		/// </summary>
		public void Offset(int dx, int dy)
		{
			myBounds.Offset(dx, dy);
			foreach(PieItem item in myItems)
				item.myPieRect.Offset(dx, dy);
		}

		public void Draw(Graphics g, Rectangle clip)
		{
			using(Pen pen = new Pen(intItemBorderColor, intItemBorderWidth))
			{
				pen.DashStyle = intItemBorderDashStyle;
				foreach(PieItem item in myItems)
				{
					Rectangle rect = item.myPieRect;
					float sweep = item.EndAngle - item.StartAngle;
					if(sweep <= 0 || rect.Width <= 0 || !clip.IntersectsWith(rect))
						continue;
					using(SolidBrush brush = new SolidBrush(item.FillColor))
						g.FillPie(brush, rect, item.StartAngle, sweep);
					if(intItemBorderWidth > 0)
						g.DrawPie(pen, rect, item.StartAngle, sweep);
				}
			}
		}
	}
}
