using System;
using System.Collections;
using TalneRia;

namespace ZenviVio
{
	/// <summary>
	/// Flow layout: breaks IRectangleable items into lines within Width, then sets their Left and
	/// Top. Positions are in the same coordinates as Left and Top. Align places the items of a line
	/// horizontally (Justify spreads the blank between them), LineAlign places the block of lines
	/// vertically inside Height, LineInnerAlign places an item vertically inside its line.
	/// </summary>
	public class FlowLayoutContainer
	{
		public FlowLayoutContainer()
		{
		}

		protected int intLeft = 0;
		protected int intTop = 0;
		protected int intWidth = 0;
		protected int intHeight = 0;
		protected int intSpacing = 0;
		protected int intLineSpacing = 0;
		protected TalneRia.ContentAlignment intAlign = TalneRia.ContentAlignment.Left;
		protected TalneRia.ContentAlignment intLineAlign = TalneRia.ContentAlignment.Left;
		protected TalneRia.ContentAlignment intLineInnerAlign = TalneRia.ContentAlignment.Left;
		protected bool bolAutoHeight = true;
		protected bool bolLastLineSplitBlank = false;
		protected LineCollection myLines = new LineCollection();

		public int Left
		{
			get{ return intLeft; }
			set{ intLeft = value; }
		}

		public int Top
		{
			get{ return intTop; }
			set{ intTop = value; }
		}

		public int Width
		{
			get{ return intWidth; }
			set{ intWidth = value; }
		}

		/// <summary>
		/// With AutoHeight the refresh sets it to the height of all lines.
		/// </summary>
		public int Height
		{
			get{ return intHeight; }
			set{ intHeight = value; }
		}

		/// <summary>
		/// Space between two items of a line
		/// </summary>
		public int Spacing
		{
			get{ return intSpacing; }
			set{ intSpacing = value; }
		}

		/// <summary>
		/// Space between two lines
		/// </summary>
		public int LineSpacing
		{
			get{ return intLineSpacing; }
			set{ intLineSpacing = value; }
		}

		public TalneRia.ContentAlignment Align
		{
			get{ return intAlign; }
			set{ intAlign = value; }
		}

		public TalneRia.ContentAlignment LineAlign
		{
			get{ return intLineAlign; }
			set{ intLineAlign = value; }
		}

		public TalneRia.ContentAlignment LineInnerAlign
		{
			get{ return intLineInnerAlign; }
			set{ intLineInnerAlign = value; }
		}

		public bool AutoHeight
		{
			get{ return bolAutoHeight; }
			set{ bolAutoHeight = value; }
		}

		/// <summary>
		/// Whether a justified last line spreads its blank too
		/// </summary>
		public bool LastLineSplitBlank
		{
			get{ return bolLastLineSplitBlank; }
			set{ bolLastLineSplitBlank = value; }
		}

		public LineCollection Lines
		{
			get{ return myLines; }
		}

		/// <summary>
		/// Appends an item to the last line, or to a new line when the last one ends with a line
		/// break or the item does not fit. An item that cannot head a line stays on the full line.
		/// The tag is caller data; the layout does not use it.
		/// </summary>
		public void Add(IRectangleable item, object tag)
		{
			Line line = myLines.LastLine;
			if(line == null)
				line = NewLine();
			else if(line.myItems.Count > 0)
			{
				if(IsNewLine(line[line.myItems.Count - 1]))
					line = NewLine();
				else if(GetLineWidth(line) + intSpacing + item.Width > intWidth && CanBeLineHead(item))
					line = NewLine();
			}
			line.Add(item);
		}

		/// <summary>
		/// Starts a new empty line at the end of Lines
		/// </summary>
		public Line NewLine()
		{
			Line line = new Line();
			line.OwnerContainer = this;
			myLines.Add(line);
			return line;
		}

		public virtual bool CanBeLineHead(IRectangleable item)
		{
			return true;
		}

		public virtual bool CanBeLineEnd(IRectangleable item)
		{
			return true;
		}

		public virtual bool IsNewLine(IRectangleable item)
		{
			return false;
		}

		/// <summary>
		/// Positions the lines and their items; Justify spreads the blank of each line
		/// </summary>
		public void RefreshLines()
		{
			InnerRefreshLines(true);
		}

		/// <summary>
		/// Positions the lines and their items; Justify is laid out as Left
		/// </summary>
		public void RefreshLinesWithoutSplitBlank()
		{
			InnerRefreshLines(false);
		}

		protected void InnerRefreshLines(bool splitBlank)
		{
			int contentHeight = 0;
			foreach(Line line in myLines)
			{
				line.intHeight = 0;
				foreach(IRectangleable item in line.myItems)
					if(item.Height > line.intHeight)
						line.intHeight = item.Height;
				contentHeight += line.intHeight;
			}
			if(myLines.Count > 1)
				contentHeight += intLineSpacing * (myLines.Count - 1);
			if(bolAutoHeight)
				intHeight = contentHeight;
			int top = intTop + GetAlignOffset(intLineAlign, intHeight - contentHeight);
			for(int i = 0; i < myLines.Count; i++)
			{
				Line line = myLines[i];
				int count = line.myItems.Count;
				line.intTop = top;
				int blank = intWidth - GetLineWidth(line);
				int x = intLeft;
				int extra = 0;
				int rest = 0;
				if(intAlign == TalneRia.ContentAlignment.Justify)
				{
					// The last line and a line closed by a line break keep their blank unless
					// LastLineSplitBlank.
					if(splitBlank && count > 1 && blank > 0
						&& ((i < myLines.Count - 1 && !IsNewLine(line[count - 1])) || bolLastLineSplitBlank))
					{
						extra = blank / (count - 1);
						rest = blank % (count - 1);
					}
				}
				else
					x += GetAlignOffset(intAlign, blank);
				for(int j = 0; j < count; j++)
				{
					IRectangleable item = line[j];
					item.Left = x;
					item.Top = top + GetAlignOffset(intLineInnerAlign, line.intHeight - item.Height);
					x += item.Width + intSpacing + extra;
					if(j < rest)
						x++;
				}
				top += line.intHeight + intLineSpacing;
			}
		}

		/// <summary>
		/// Width of the items of a line with Spacing between them
		/// </summary>
		protected int GetLineWidth(Line line)
		{
			int width = 0;
			foreach(IRectangleable item in line.myItems)
				width += item.Width;
			if(line.myItems.Count > 1)
				width += intSpacing * (line.myItems.Count - 1);
			return width;
		}

		/// <summary>
		/// Offset of content inside a larger space: none for Left and Justify, half for Center,
		/// all for Right; never negative, so content taller or wider than its space starts at the
		/// near side.
		/// </summary>
		protected static int GetAlignOffset(TalneRia.ContentAlignment align, int space)
		{
			if(space <= 0)
				return 0;
			if(align == TalneRia.ContentAlignment.Center)
				return space / 2;
			if(align == TalneRia.ContentAlignment.Right)
				return space;
			return 0;
		}

		/// <summary>
		/// One line of items
		/// </summary>
		public class Line : IEnumerable
		{
			public FlowLayoutContainer OwnerContainer = null;
			internal ArrayList myItems = new ArrayList();
			internal int intTop = 0;
			internal int intHeight = 0;

			public int Top
			{
				get{ return intTop; }
			}

			public int Bottom
			{
				get{ return intTop + intHeight; }
			}

			internal IRectangleable this[int index]
			{
				get{ return (IRectangleable)myItems[index]; }
			}

			public void Add(IRectangleable item)
			{
				myItems.Add(item);
			}

			public IEnumerator GetEnumerator()
			{
				return myItems.GetEnumerator();
			}
		}

		/// <summary>
		/// The lines in order from the top
		/// </summary>
		public class LineCollection : CollectionBase
		{
			public Line this[int index]
			{
				get{ return (Line)List[index]; }
			}

			/// <summary>
			/// The last line, null when there is none
			/// </summary>
			public Line LastLine
			{
				get{ return Count > 0 ? (Line)List[Count - 1] : null; }
			}

			internal void Add(Line line)
			{
				List.Add(line);
			}
		}
	}
}
