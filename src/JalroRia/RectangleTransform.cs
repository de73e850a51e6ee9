using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// A set of mappings from view rectangles (pages on screen or on paper) to document
	/// rectangles (the bands of the document each page shows). Painting raises Paint once per
	/// visible mapping with the Graphics set up to draw in document coordinates.
	/// </summary>
	public class RectangleTransform : IEnumerable
	{
		private ArrayList myItems = new ArrayList();
		private RectangleTransformItem myCurrentItem = null;
		private int intDX = 0;
		private int intDY = 0;

		/// <summary>
		/// Raised per mapping; ClipRectangle is in document coordinates and CurrentItem is the
		/// mapping being drawn.
		/// </summary>
		public event PaintEventHandler Paint;

		/// <summary>
		/// Horizontal scroll offset subtracted from every view rectangle.
		/// </summary>
		public int DX
		{
			get { return intDX; }
			set { intDX = value; }
		}

		/// <summary>
		/// Vertical scroll offset subtracted from every view rectangle.
		/// </summary>
		public int DY
		{
			get { return intDY; }
			set { intDY = value; }
		}

		/// <summary>
		/// The mapping being painted; null outside Paint.
		/// </summary>
		public RectangleTransformItem CurrentItem
		{
			get { return myCurrentItem; }
		}

		public void Clear()
		{
			myItems.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return myItems.GetEnumerator();
		}

		/// <summary>
		/// Maps the view rectangle SourceRect to the document rectangle DescRect.
		/// </summary>
		public RectangleTransformItem Add(Rectangle SourceRect,Rectangle DescRect,object Tag)
		{
			RectangleTransformItem item = new RectangleTransformItem(SourceRect,DescRect);
			item.Tag = Tag;
			myItems.Add(item);
			return item;
		}

		/// <summary>
		/// Paints the mappings that meet the clip rectangle of a control's paint event.
		/// </summary>
		public void OnPaint(object sender,PaintEventArgs e)
		{
			DrawItems(e.Graphics,e.ClipRectangle);
		}

		/// <summary>
		/// Paints every mapping.
		/// </summary>
		public void RefreshView(Graphics g)
		{
			DrawItems(g,Rectangle.Empty);
		}

		private void DrawItems(Graphics g,Rectangle ClipRect)
		{
			foreach(RectangleTransformItem item in myItems)
			{
				Rectangle view = item.SourceRect;
				view.Offset(-intDX,-intDY);
				Rectangle clip = view;
				if(!ClipRect.IsEmpty) clip.Intersect(ClipRect);
				if(clip.Width<=0 || clip.Height<=0 || item.DescRect.Width<=0 || item.DescRect.Height<=0) continue;
				float sx = (float)item.SourceRect.Width/item.DescRect.Width;
				float sy = (float)item.SourceRect.Height/item.DescRect.Height;
				// The visible part of the view rectangle, back in document coordinates.
				Rectangle descClip = Rectangle.FromLTRB(
					item.DescRect.Left+(int)Math.Floor((clip.Left-view.Left)/sx),
					item.DescRect.Top+(int)Math.Floor((clip.Top-view.Top)/sy),
					item.DescRect.Left+(int)Math.Ceiling((clip.Right-view.Left)/sx),
					item.DescRect.Top+(int)Math.Ceiling((clip.Bottom-view.Top)/sy));
				GraphicsState state = g.Save();
				g.SetClip(clip,CombineMode.Intersect);
				g.TranslateTransform(view.Left,view.Top);
				g.ScaleTransform(sx,sy);
				g.TranslateTransform(-item.DescRect.Left,-item.DescRect.Top);
				myCurrentItem = item;
				if(Paint!=null) Paint(this,new PaintEventArgs(g,descClip));
				myCurrentItem = null;
				g.Restore(state);
			}
		}
	}

	/// <summary>
	/// One mapping of a RectangleTransform.
	/// </summary>
	public class RectangleTransformItem
	{
		public object Tag = null;
		/// <summary>
		/// Rectangle in the view (page on screen or on paper).
		/// </summary>
		public Rectangle SourceRect;
		/// <summary>
		/// Rectangle in the document that SourceRect shows.
		/// </summary>
		public Rectangle DescRect;

		public RectangleTransformItem(Rectangle SourceRect,Rectangle DescRect)
		{
			this.SourceRect = SourceRect;
			this.DescRect = DescRect;
		}

		/// <summary>
		/// Document point to view point.
		/// </summary>
		public Point UnTransform(Point p)
		{
			if(DescRect.Width==0 || DescRect.Height==0) return SourceRect.Location;
			return new Point(
				SourceRect.Left+(int)Math.Round((double)(p.X-DescRect.Left)*SourceRect.Width/DescRect.Width),
				SourceRect.Top+(int)Math.Round((double)(p.Y-DescRect.Top)*SourceRect.Height/DescRect.Height));
		}
	}
}
