/*
 * Draws a legend for a list of PieItem rows. RefreshSize works out the height of the stacked rows
 * from the font height, bar size and spacing; Draw calls it first, so changes to Items, Font or
 * spacing show on the next draw without a separate refresh. Draw then places the block inside
 * Bounds by LineAlign and paints each row that meets the clip rectangle, still stepping past the
 * rows it skips.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace PellaZoChart
{
	/// <summary>
	/// Legend: one row per PieItem, a colour bar of BarSize pixels square followed by the item's
	/// text. The rows are stacked ItemSpacing apart and the block is placed vertically in Bounds
	/// by LineAlign.
	/// </summary>
	public class LabelTextGroupDrawer
	{
		public LabelTextGroupDrawer()
		{
		}

		protected ArrayList myItems = new ArrayList();
		protected int intBarSize = 10;
		protected int intItemSpacing = 4;
		protected Color intTextColor = Color.Black;
		protected Font myFont = Control.DefaultFont;
		protected StringAlignment intLineAlign = StringAlignment.Center;
		protected Rectangle myBounds = Rectangle.Empty;
		protected int intContentHeight = 0;

		/// <summary>
		/// The PieItem list
		/// </summary>
		public ArrayList Items
		{
			get{ return myItems; }
			set{ myItems = value; }
		}

		public int BarSize
		{
			get{ return intBarSize; }
			set{ intBarSize = value; }
		}

		public int ItemSpacing
		{
			get{ return intItemSpacing; }
			set{ intItemSpacing = value; }
		}

		public Color TextColor
		{
			get{ return intTextColor; }
			set{ intTextColor = value; }
		}

		public Font Font
		{
			get{ return myFont; }
			set{ myFont = value; }
		}

		public StringAlignment LineAlign
		{
			get{ return intLineAlign; }
			set{ intLineAlign = value; }
		}

		public Rectangle Bounds
		{
			set{ myBounds = value; }
		}

		/// <summary>
		/// Height of all rows, set by RefreshSize
		/// </summary>
		public int ContentHeight
		{
			get{ return intContentHeight; }
		}

		protected int RowHeight
		{
			// The larger of font height and bar size: a font 13 high with a bar of 10 gives rows
			// 13 high.
			get{ return Math.Max(myFont.Height, intBarSize); }
		}

		public void RefreshSize()
		{
			if(myItems == null || myItems.Count == 0)
				intContentHeight = 0;
			else
				intContentHeight = myItems.Count * RowHeight + (myItems.Count - 1) * intItemSpacing;
		}

		public void Draw(Graphics g, Rectangle clip)
		{
			RefreshSize();
			if(intContentHeight == 0)
				return;
			int rowHeight = RowHeight;
			int top = myBounds.Top;
			// With Bounds 60 high and content 47, Center moves the block down 6 (integer
			// division); content taller than Bounds gives a negative offset, so it overflows both
			// edges evenly.
			if(intLineAlign == StringAlignment.Center)
				top += (myBounds.Height - intContentHeight) / 2;
			else if(intLineAlign == StringAlignment.Far)
				top += myBounds.Height - intContentHeight;
			int textLeft = myBounds.Left + intBarSize + intItemSpacing;
			using(SolidBrush textBrush = new SolidBrush(intTextColor))
			{
				foreach(PieItem item in myItems)
				{
					Rectangle row = new Rectangle(myBounds.Left, top, myBounds.Width, rowHeight);
					if(clip.IntersectsWith(row))
					{
						// The bar is centred in its row: a row of 13 and a bar of 10 put it 1
						// pixel down.
						Rectangle bar = new Rectangle(myBounds.Left, top + (rowHeight - intBarSize) / 2, intBarSize, intBarSize);
						using(SolidBrush barBrush = new SolidBrush(item.FillColor))
							g.FillRectangle(barBrush, bar);
						g.DrawRectangle(Pens.Black, bar);
						if(item.Text != null)
							g.DrawString(item.Text, myFont, textBrush,
								new RectangleF(textLeft, top + (rowHeight - myFont.Height) / 2, myBounds.Right - textLeft, myFont.Height));
					}
					top += rowHeight + intItemSpacing;
				}
			}
		}
	}
}
