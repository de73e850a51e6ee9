using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

namespace PellaZo.Report
{
	/// <summary>
	/// The pages of a report and the paper they are printed on. All sizes are in hundredths of an
	/// inch, the unit of PageSettings, which the page view shows one to one as pixels.
	/// </summary>
	public class PrintPageCollection : IEnumerable
	{
		protected ArrayList myItems = new ArrayList();
		protected int intTop = 0;
		protected int intDocumentHeight = 0;
		protected int intHeadHeight = 0;
		protected int intTailHeight = 0;
		protected int intMinPageHeight = 15;
		protected int intLeftMargin = 0;
		protected int intTopMargin = 0;
		protected int intRightMargin = 0;
		protected int intBottomMargin = 0;
		protected int intPaperWidth = 827;
		protected int intPaperHeight = 1169;
		protected bool bolLandscape = false;
		protected PaperKind intPaperKind = PaperKind.A4;

		public PrintPageCollection()
		{
		}

		#region Pages

		public int Count
		{
			get
			{
				return myItems.Count;
			}
		}

		public PrintPage this[int index]
		{
			get
			{
				return (PrintPage)myItems[index];
			}
		}

		public void Add(PrintPage page)
		{
			myItems.Add(page);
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
		/// The last page, or null when there is none.
		/// </summary>
		public PrintPage LastPage
		{
			get
			{
				if (myItems.Count == 0)
					return null;
				return (PrintPage)myItems[myItems.Count - 1];
			}
		}

		/// <summary>
		/// Creates the page that follows the last one (or starts at Top), StandardHeight high. It
		/// is not added: the caller fixes its height first and then adds it.
		/// </summary>
		public PrintPage NewPage()
		{
			PrintPage last = LastPage;
			int top = last == null ? intTop : last.Bottom;
			return new PrintPage(this, top, StandardHeight, myItems.Count);
		}

		/// <summary>
		/// Returns to the unpaged state: no pages, paging from 0, no head and no tail. Paper and
		/// margins are kept.
		/// </summary>
		public void Reset()
		{
			Reset(null);
		}

		/// <summary>
		/// Like Reset(). The sizes are device independent, so g does not change them.
		/// </summary>
		public void Reset(Graphics g)
		{
			myItems.Clear();
			intTop = 0;
			intHeadHeight = 0;
			intTailHeight = 0;
		}

		#endregion

		#region Layout

		/// <summary>
		/// Document position where the first page's band starts.
		/// </summary>
		public int Top
		{
			get
			{
				return intTop;
			}
			set
			{
				intTop = value;
			}
		}

		/// <summary>
		/// Total height of all page bands.
		/// </summary>
		public int Height
		{
			get
			{
				int h = 0;
				foreach (PrintPage page in myItems)
					h += page.Height;
				return h;
			}
		}

		/// <summary>
		/// Height of the whole document, head and tail included.
		/// </summary>
		public int DocumentHeight
		{
			get
			{
				return intDocumentHeight;
			}
			set
			{
				intDocumentHeight = value;
			}
		}

		/// <summary>
		/// Height of the document's head, printed at the top of every page.
		/// </summary>
		public int HeadHeight
		{
			get
			{
				return intHeadHeight;
			}
			set
			{
				intHeadHeight = value;
			}
		}

		/// <summary>
		/// Height of the document's tail, printed at the bottom of every page.
		/// </summary>
		public int TailHeight
		{
			get
			{
				return intTailHeight;
			}
			set
			{
				intTailHeight = value;
			}
		}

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
		/// Printable width: the paper less the left and right margins.
		/// </summary>
		public int StandardWidth
		{
			get
			{
				return intPaperWidth - intLeftMargin - intRightMargin;
			}
		}

		/// <summary>
		/// Height of a full page band: the paper less the margins, the head and the tail (at least
		/// 1, so paging always advances).
		/// </summary>
		public int StandardHeight
		{
			get
			{
				return Math.Max(1, intPaperHeight - intTopMargin - intBottomMargin - intHeadHeight - intTailHeight);
			}
		}

		#endregion

		#region Paper

		public int LeftMargin
		{
			get
			{
				return intLeftMargin;
			}
			set
			{
				intLeftMargin = value;
			}
		}

		public int TopMargin
		{
			get
			{
				return intTopMargin;
			}
			set
			{
				intTopMargin = value;
			}
		}

		public int RightMargin
		{
			get
			{
				return intRightMargin;
			}
			set
			{
				intRightMargin = value;
			}
		}

		public int BottomMargin
		{
			get
			{
				return intBottomMargin;
			}
			set
			{
				intBottomMargin = value;
			}
		}

		/// <summary>
		/// Width of the sheet as it is laid out (already turned when landscape).
		/// </summary>
		public int PaperWidth
		{
			get
			{
				return intPaperWidth;
			}
			set
			{
				intPaperWidth = value;
			}
		}

		/// <summary>
		/// Height of the sheet as it is laid out (already turned when landscape).
		/// </summary>
		public int PaperHeight
		{
			get
			{
				return intPaperHeight;
			}
			set
			{
				intPaperHeight = value;
			}
		}

		/// <summary>
		/// Whether the sheet is printed turned; PaperWidth and PaperHeight are not changed by it.
		/// </summary>
		public bool Landscape
		{
			get
			{
				return bolLandscape;
			}
			set
			{
				bolLandscape = value;
			}
		}

		public PaperKind PaperKind
		{
			get
			{
				return intPaperKind;
			}
			set
			{
				intPaperKind = value;
			}
		}

		/// <summary>
		/// Takes paper, orientation and margins from printer page settings. Without an installed
		/// printer reading them throws; then a portrait A4 sheet with the default margins is used.
		/// </summary>
		public PageSettings PageSettings
		{
			set
			{
				PaperSize size = null;
				bool landscape = false;
				Margins margins = null;
				PaperKind kind = PaperKind.A4;
				try
				{
					size = value.PaperSize;
					landscape = value.Landscape;
					margins = value.Margins;
					kind = size.Kind;
				}
				catch (Exception)
				{
					size = new PaperSize("A4", 827, 1169);
					landscape = false;
					margins = new Margins();
				}
				intPaperKind = kind;
				bolLandscape = landscape;
				if (landscape)
				{
					intPaperWidth = size.Height;
					intPaperHeight = size.Width;
				}
				else
				{
					intPaperWidth = size.Width;
					intPaperHeight = size.Height;
				}
				intLeftMargin = margins.Left;
				intTopMargin = margins.Top;
				intRightMargin = margins.Right;
				intBottomMargin = margins.Bottom;
			}
		}

		/// <summary>
		/// Draws the sheet with its top left corner at x, y: filled with backColor when fillBack,
		/// framed when drawBorder (blue when focused, black otherwise).
		/// </summary>
		public void DrawPageFrame(int x, int y, Graphics g, bool fillBack, Color backColor, bool focused, bool drawBorder)
		{
			if (fillBack)
			{
				using (SolidBrush brush = new SolidBrush(backColor))
				{
					g.FillRectangle(brush, x, y, intPaperWidth, intPaperHeight);
				}
			}
			if (drawBorder)
			{
				using (Pen pen = new Pen(focused ? Color.Blue : Color.Black))
				{
					g.DrawRectangle(pen, x, y, intPaperWidth - 1, intPaperHeight - 1);
				}
			}
		}

		#endregion
	}
}
