using System.Collections;
using System.Drawing;

namespace JalroRia
{
	/// <summary>
	/// The part of a rectangle not covered by other rectangles, kept as a list of disjoint
	/// rectangles; used to paint only what lies uncovered.
	/// </summary>
	public class RectOverride
	{
		private ArrayList myRects = new ArrayList();
		private double dblOverrideRate = 0;

		public RectOverride(Rectangle rect)
		{
			if(rect.Width>0 && rect.Height>0) myRects.Add(rect);
		}

		/// <summary>
		/// A covering rectangle is cut out of a piece only when it covers at least this share of
		/// the piece's area; smaller overlaps leave the piece whole (painted a little more, in
		/// fewer pieces).
		/// </summary>
		public double OverrideRate
		{
			get { return dblOverrideRate; }
			set { dblOverrideRate = value; }
		}

		public void OverrideRect(Rectangle[] rects)
		{
			if(rects!=null) OverrideRect(rects,0,rects.Length);
		}

		/// <summary>
		/// Removes rects[start] to rects[start+count-1] from the area.
		/// </summary>
		public void OverrideRect(Rectangle[] rects,int start,int count)
		{
			for(int i=start;i<start+count;i++) Override(rects[i]);
		}

		private void Override(Rectangle cover)
		{
			ArrayList result = new ArrayList();
			foreach(Rectangle r in myRects)
			{
				Rectangle c = Rectangle.Intersect(r,cover);
				if(c.Width<=0 || c.Height<=0 || (double)c.Width*c.Height<dblOverrideRate*r.Width*r.Height)
				{
					result.Add(r);
					continue;
				}
				// What is left of r: the bands above and below the cover, then the parts
				// beside it.
				if(c.Top>r.Top) result.Add(new Rectangle(r.Left,r.Top,r.Width,c.Top-r.Top));
				if(c.Bottom<r.Bottom) result.Add(new Rectangle(r.Left,c.Bottom,r.Width,r.Bottom-c.Bottom));
				if(c.Left>r.Left) result.Add(new Rectangle(r.Left,c.Top,c.Left-r.Left,c.Height));
				if(c.Right<r.Right) result.Add(new Rectangle(c.Right,c.Top,r.Right-c.Right,c.Height));
			}
			myRects = result;
		}

		/// <summary>
		/// Keeps only what lies inside the given rectangles; null keeps nothing.
		/// </summary>
		public void Intersect(Rectangle[] rects)
		{
			ArrayList result = new ArrayList();
			if(rects!=null)
			{
				foreach(Rectangle r in myRects)
				{
					foreach(Rectangle clip in rects)
					{
						Rectangle c = Rectangle.Intersect(r,clip);
						if(c.Width>0 && c.Height>0) result.Add(c);
					}
				}
			}
			myRects = result;
		}

		/// <summary>
		/// The remaining rectangles; null when nothing remains.
		/// </summary>
		public Rectangle[] ToArray()
		{
			if(myRects.Count==0) return null;
			return (Rectangle[])myRects.ToArray(typeof(Rectangle));
		}
	}
}
