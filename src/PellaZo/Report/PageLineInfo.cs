using System.Drawing;

namespace PellaZo.Report
{
	/// <summary>
	/// One page break while a report is paged: the elements move Pos up so that it does not cut
	/// through them.
	/// </summary>
	public class PageLineInfo
	{
		protected int intTop = 0;
		protected int intLastPos = 0;
		protected int intPos = 0;
		protected int intPageIndex = 0;
		protected bool bolModified = false;
		protected int intMinPageHeight = 0;

		/// <param name="top">top of the paged area</param>
		/// <param name="lastPos">position of the previous page break</param>
		/// <param name="pos">proposed position of this page break</param>
		/// <param name="pageIndex">index of the page that ends at this break</param>
		public PageLineInfo(int top, int lastPos, int pos, int pageIndex)
		{
			intTop = top;
			intLastPos = lastPos;
			intPos = pos;
			intPageIndex = pageIndex;
		}

		/// <summary>
		/// Position of the page break; setting it marks the info as modified.
		/// </summary>
		public int Pos
		{
			get
			{
				return intPos;
			}
			set
			{
				intPos = value;
				bolModified = true;
			}
		}

		/// <summary>
		/// Position of the previous page break.
		/// </summary>
		public int LastPos
		{
			get
			{
				return intLastPos;
			}
		}

		public bool Modified
		{
			get
			{
				return bolModified;
			}
			set
			{
				bolModified = value;
			}
		}

		/// <summary>
		/// Smallest height a page may keep when its break moves up.
		/// </summary>
		public int MinPageHeight
		{
			get
			{
				return intMinPageHeight;
			}
			set
			{
				intMinPageHeight = value;
			}
		}

		/// <summary>
		/// True when the page break cuts through the rectangle.
		/// </summary>
		public bool Match(Rectangle r)
		{
			return r.Top < intPos && r.Bottom > intPos;
		}

		/// <summary>
		/// True when the break may move to newPos and still leave at least MinPageHeight on the
		/// page above it.
		/// </summary>
		public bool CanSet(int newPos)
		{
			return newPos - intLastPos >= intMinPageHeight;
		}
	}
}
