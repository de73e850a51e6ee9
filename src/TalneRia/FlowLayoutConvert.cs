/*
 * Converts pixel-placed elements into rows of grid cells for a flow layout. Callers add elements
 * with pixel bounds. Refresh then snaps each element to the grid, sorts by row and column, groups
 * the elements into line collections and fills gaps with blank elements. InsertHeadBlankLine and
 * InsertHeadBlank work on the lines Refresh built, so they must run after it. Filler elements
 * carry a null Value.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TalneRia
{
	public class FlowLayoutConvert
	{
		public FlowLayoutConvert()
		{
		}


		public int GridLeft=0;
		
		public int GridTop=0;

		public int GridWidth=10;

		public int GridHeight=10;

		protected ElementCollection myElements=new ElementCollection();
		public ElementCollection Elements
		{
			get
			{
				return(myElements);
			}
		}

		protected ArrayList myLines=new ArrayList();
		public ArrayList Lines
		{
			get
			{
				return(myLines);
			}
		}

		public void Refresh()
		{
			foreach(Element e in myElements)
			{
				// Offsets are divided by the cell size and rounded to even on ties. With GridLeft
				// 0 and GridWidth 10, a Left of 37 gives cell 4 and a Left of 25 gives cell 2.
				e.GridLeft=(int)Math.Round((double)(e.Left-GridLeft)/GridWidth);
				e.GridTop=(int)Math.Round((double)(e.Top-GridTop)/GridHeight);
				e.GridWidth=(int)Math.Round((double)e.Width/GridWidth);
				e.GridHeight=(int)Math.Round((double)e.Height/GridHeight);
			}
			myElements.SortPosition();
			myLines.Clear();
			ElementCollection line=null;
			ElementCollection line1=null;
			foreach(Element e in myElements)
			{
				if(line==null || line.Top!=e.GridTop)
				{
					line=new ElementCollection();
					line.Top=e.GridTop;
					if(line1!=null)
					{
						// Rows between the previous line's bottom (Top+Height) and this line's top
						// become empty lines one cell high. For example, a previous line at row 0
						// with height 2 and a new one at row 5 add rows 2, 3 and 4.
						for(int i=line1.Top+line1.Height;i<line.Top;i++)
						{
							ElementCollection line0=new ElementCollection();
							line0.Top=i;
							line0.Height=1;
							myLines.Add(line0);
						}
					}
					line1=line;
					myLines.Add(line);
				}
				line.Add(e);
				if(line.Height<e.GridHeight) line.Height=e.GridHeight;
			}
			//填补水平空白
			foreach(ElementCollection line0 in myLines)
				if(line0.Count>0)
				{
					for(int i=1;i<line0.Count;i++)
						if(line0[i].GridLeft>line0[i-1].GridRight)
						{
							Element e=new Element();
							e.GridLeft=line0[i-1].GridRight;
							e.GridWidth=line0[i].GridLeft-e.GridLeft;
							line0.Insert(i,e);
							// Steps past the filler, so the loop resumes at the element after the
							// one that was shifted.
							i++;
						}
				}
		}

		public void InsertHeadBlankLine()
		{
			if(myLines.Count>0)
			{
				ElementCollection line0=(ElementCollection)myLines[0];
				if(line0.Top>0)
				{
					for(int i=0;i<line0.Top;i++)
					{
						ElementCollection line=new ElementCollection();
						line.Top=i;
						// These leading lines are inserted with height 0, unlike the height-1 gap
						// lines from Refresh.
						myLines.Insert(i,line);
					}
				}
			}
		}

		public void InsertHeadBlank()
		{
			foreach(ElementCollection line in myLines)
				if(line.Count>0)
				{
					if(line[0].GridLeft>0)
					{
						Element e=new Element();
						e.GridLeft=0;
						e.GridWidth=line[0].GridLeft;
						line.Insert(0,e);
					}
				}
		}

		public class Element:IComparable
		{
			public int GridLeft=0;
			public int GridTop=0;
			public int GridWidth=0;
			public int GridHeight=0;
			public int Left=0;
			public int Top=0;
			public object Value=null;
			public int Width=0;
			public int Height=0;
			public Element()
			{
			}

			public int GridRight
			{
				get
				{
					return(GridLeft+GridWidth);
				}
			}

			public int CompareTo(Object obj)
			{
				Element e=(Element)obj;
				// Row outranks column in this key while GridLeft stays below 10000.
				int i=GridTop*10000+GridLeft;
				int j=e.GridTop*10000+e.GridLeft;
				if(i==j) return(0);
				else if(i>j) return(1);
				else return(-1);
			}
		}

		public class ElementCollection:CollectionBase
		{
			public int Top=0;
			public int Height=0;
			public Element this[int index]  
			{
				get
				{
					return((Element)List[index]);
				}
			}

			public void Add(Element e)
			{
				List.Add(e);
			}

			public void AddElement(Object obj,int vLeft,int vTop,int vWidth,int vHeight)
			{
				Element e=new Element();
				e.Left=vLeft;
				e.Top=vTop;
				e.Width=vWidth;
				e.Height=vHeight;
				e.Value=obj;
				List.Add(e);
			}
			public void Insert(int index,Element e)
			{
				List.Insert(index,e);
			}

			public void SortPosition()
			{
				InnerList.Sort();
			}
		}
	}

}
