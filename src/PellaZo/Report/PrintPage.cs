using System.Drawing;
using JalroRia;

namespace PellaZo.Report
{
	/// <summary>
	/// One printed page: the band Top..Bottom of the report document, shown on a sheet of paper
	/// together with the document's head and tail.
	/// </summary>
	public class PrintPage
	{
		protected PrintPageCollection myOwner = null;
		protected int intTop = 0;
		protected int intHeight = 0;
		protected int intIndex = 0;
		protected int intViewLeft = 0;
		protected int intViewTop = 0;

		internal PrintPage(PrintPageCollection owner, int top, int height, int index)
		{
			myOwner = owner;
			intTop = top;
			intHeight = height;
			intIndex = index;
		}

		/// <summary>
		/// Top of the band in document coordinates.
		/// </summary>
		public int Top
		{
			get
			{
				return intTop;
			}
		}

		/// <summary>
		/// Height of the band in the document.
		/// </summary>
		public int Height
		{
			get
			{
				return intHeight;
			}
			set
			{
				intHeight = value;
			}
		}

		public int Bottom
		{
			get
			{
				return intTop + intHeight;
			}
		}

		/// <summary>
		/// Zero-based page number.
		/// </summary>
		public int Index
		{
			get
			{
				return intIndex;
			}
		}

		/// <summary>
		/// Left of the sheet in the page view.
		/// </summary>
		public int ViewLeft
		{
			get
			{
				return intViewLeft;
			}
			set
			{
				intViewLeft = value;
			}
		}

		/// <summary>
		/// Top of the sheet in the page view.
		/// </summary>
		public int ViewTop
		{
			get
			{
				return intViewTop;
			}
			set
			{
				intViewTop = value;
			}
		}

		/// <summary>
		/// The whole sheet in the page view.
		/// </summary>
		public Rectangle ViewBounds
		{
			get
			{
				return new Rectangle(intViewLeft, intViewTop, myOwner.PaperWidth, myOwner.PaperHeight);
			}
		}

		/// <summary>
		/// Adds the mappings of this page to the transform: the document's head at the top of the
		/// printable area, the band below it and the document's tail at the bottom of the printable
		/// area. The sheet starts at ViewLeft, ViewTop in the page view, or at 0,0 when forPrint.
		/// Every item has this page as its Tag.
		/// </summary>
		public void FillTransform(RectangleTransform transform, bool forPrint)
		{
			int left = myOwner.LeftMargin;
			int top = myOwner.TopMargin;
			if (!forPrint)
			{
				left += intViewLeft;
				top += intViewTop;
			}
			int width = myOwner.StandardWidth;
			int head = myOwner.HeadHeight;
			int tail = myOwner.TailHeight;
			// The paged band starts below the head, so the document itself starts head higher.
			int docTop = myOwner.Top - head;
			if (head > 0)
				transform.Add(new Rectangle(left, top, width, head), new Rectangle(0, docTop, width, head), this);
			transform.Add(new Rectangle(left, top + head, width, intHeight), new Rectangle(0, intTop, width, intHeight), this);
			if (tail > 0)
			{
				int tailTop = top + myOwner.PaperHeight - myOwner.TopMargin - myOwner.BottomMargin - tail;
				transform.Add(new Rectangle(left, tailTop, width, tail), new Rectangle(0, docTop + myOwner.DocumentHeight - tail, width, tail), this);
			}
		}
	}
}
