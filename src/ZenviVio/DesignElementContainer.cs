/*
 * Holds child design elements in a DesignElementList and routes hit-testing, mouse handling,
 * alignment, XML load/save, layout and painting down to them. Points handed to children are moved
 * into this container's client space by subtracting ClientLeft and ClientTop, and the child's Left
 * and Top as well when recursing into a nested container. Most searches recurse into nested
 * containers. Mouse events go to the topmost visible child under the point, found by walking
 * VisibleItems from last to first; a mouse-down that hits no child starts a resize, move or
 * rubber-band selection on the container itself. Loading reads children from an items element, and
 * AfterLoad then runs each child's AfterLoad followed by a layout pass.
 */
using System;
using System.Drawing;
using System.Collections;
using TalneRia;
using System.Xml;
using JalroRia;

namespace ZenviVio
{
	public class DesignElementContainer:DesignRectangleElement,System.Collections.IEnumerable,System.IDisposable
	{
		public static bool ContainSelectMode=true;
		/// <summary>
		/// Grid used for snap and size alignment, as the spacing step in AlignElements and for
		/// drawing; when it is null, the spacing step is 10 and the grid styles change nothing.
		/// </summary>
		protected DesignGrid myGrid=null;
		protected bool bolSelectionMode=false;
		protected bool bolMultiSelect=true;
		/// <summary>
		/// Direct children, in back-to-front paint order once VisibleItems sorts them; the
		/// constructor ties the list to this container as its owner.
		/// </summary>
		protected DesignElementList myItems=new DesignElementList();
		/// <summary>
		/// Only stored here; while it is true, Selected reports true even if the container's own
		/// flag is off.
		/// </summary>
		protected bool bolHasSelection=false;
		protected bool bolLock=false;
		/// <summary>
		/// Stops ExecuteLayout from re-entering itself while a layout manager runs; RefreshView
		/// also clears it at the start of every paint.
		/// </summary>
		private bool bolLayouting=false;

		public DesignElementContainer()
		{
			myBorder=new ElementBorder();
			myItems.SetOwnerElement(this);
		}
		public JalroRia.DesignGrid Grid
		{
			get{return myGrid;}
			set{myGrid=value;}
		}
		public virtual bool SeletionMode
		{
			get{return bolSelectionMode;}
			set{bolSelectionMode=value;}
		}
		public virtual bool BoundsLimited
		{
			get{return true;}
		}
		public virtual bool MultiSelect
		{
			get {return bolMultiSelect;}
			set {bolMultiSelect =value;}
		}

		/// <summary>
		/// The getter also counts the HasSelection flag, so every check of Selected in this class,
		/// such as the ones in HandleMouseDown, passes while a child selection is flagged; the
		/// setter changes only the element's own flag.
		/// </summary>
		public override bool Selected
		{ 
			get{
				if (bolSelected || HasSelection) return true;
				return false;
			}
			set {base.Selected = value;}
		}
		
		/// <summary>
		/// Each non-null assignment draws a fresh source index from the document and then pushes
		/// the document to every child, which recurses through nested containers via their own
		/// setter.
		/// </summary>
		public override DesignDocument OwnerDocument
		{
			get{return myOwnerDocument;}
			set{
				myOwnerDocument = value;
				
				if (myOwnerDocument!=null) 
					intSourceIndex = myOwnerDocument.CreateSourceIndex();
				
				foreach(DesignElement item in myItems) 
					item.OwnerDocument = myOwnerDocument;
				
				myItems.SetOwnerDocument(value);
			}
		}
		
		/// <summary>
		/// Direct children only, in current list order, so the result follows any earlier SortChild
		/// or SortPostion.
		/// </summary>
		public string[] ChildIDs()
		{
			string[] strValues = new string[myItems.Count];
			for (int i = 0; i < myItems.Count;i++)
				strValues[i] = myItems[i].ID;
			return strValues;
		}
		
		

		/// <summary>
		/// Orders by ID, case-insensitive, descending when Asc is false; with Deep, every nested
		/// container is sorted the same way.
		/// </summary>
		public virtual void SortChild(bool Asc,bool Deep)
		{
			myItems.Sort(new ElementIDComparater(Asc));
			
			if (Deep)
			{
				foreach (object item in this.myItems)
					if (item is DesignElementContainer) 
					{
						((DesignElementContainer)item).SortChild(Asc, Deep);
					}
			}

		}

		#region Methos for child elments
		
		public virtual void Clear() 
		{
			myItems.Clear();
			Invalidate();
		}
		
		public bool HasSelection
		{
			get{return bolHasSelection;}
			set{bolHasSelection= value ;}
		}
		/// <summary>
		/// Computed from the children instead of the stored flag; a child container counts when its
		/// own Selected is true, which includes its HasSelection flag, or when any of its
		/// descendants is selected.
		/// </summary>
		public bool DirectHasSelection
		{
			get
			{
				foreach (DesignElement item  in myItems)
				{
					if (item.Selected) return true;
					if (item is DesignElementContainer)
						if (((DesignElementContainer)item).DirectHasSelection) 
							return true;
				}
				return false;
			}
		}
		

		public override DesignElementList Items{get{return this.myItems;}}
		/// <summary>
		/// Builds a new list on every call. In runtime mode, elements marked InvisibleAtRuntime are
		/// left out. SortLayerGroup fixes the order, and the hit-test loops rely on it by treating
		/// the last item as the topmost. This needs a non-null owner document.
		/// </summary>
		public virtual DesignElementList VisibleItems
		{
			get
			{
				DesignElementList result=new DesignElementList();
				foreach (DesignElement item in myItems)
				{
					if (myOwnerDocument.Runtime && item.InvisibleAtRuntime) continue;
					if (item.Visible) result.Add(item);
				}
				result.SortLayerGroup();
				return result;
			}
		}
		/// <summary>
		/// Direct children only; selected elements inside nested containers are not included.
		/// </summary>
		public virtual DesignElementList SelectedItems
		{
			get
			{
				DesignElementList result=new DesignElementList();
				foreach (DesignElement item in myItems)
					if (item.Selected) result.Add(item);
				return result;
			}
		}
		public int SelectedItemsCount
		{
			get
			{
				int result=0;
				foreach (DesignElement item in myItems)
					if (item.Selected) result++;
				return result;
			}
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			return myItems.GetEnumerator();
		}

		/// <summary>
		/// A child that is already present is ignored. Otherwise it becomes this container's child
		/// and takes the container's document, which gives a container child a new source index.
		/// </summary>
		public void Add(DesignElement NewElement) 
		{
			if (!myItems.Contains(NewElement))
			{
				myItems.Add(NewElement);
				NewElement.Parent=this;
				NewElement.OwnerDocument=myOwnerDocument;
			}
		}
		/// <summary>
		/// Counts the exact type and its subclasses across the whole subtree, with no depth option.
		/// A nested container is counted itself when it matches, and its descendants are counted as
		/// well.
		/// </summary>
		public int GetElementsCount(System.Type t)
		{
			int result=0;
			foreach (DesignElement item in myItems)
			{
				Type VisualType = item.GetType();
				if (VisualType.Equals(t)||VisualType.IsSubclassOf(t)) result++;
				if (item is DesignElementContainer)
					result+=((DesignElementContainer)item).GetElementsCount(t);
			}
			return result;
		}

		public void Remove(DesignElement myElement) 
		{
			if (myItems.Contains(myElement))
				myItems.Remove(myElement);
		}
		/// <summary>
		/// Compares by reference; with Deep, it searches every nested container depth-first.
		/// </summary>
		public bool Contains(DesignElement element,bool Deep) 
		{
			foreach (DesignElement item in myItems)
			{
				if (element == item) return true;
				if (Deep && item is DesignElementContainer)
					if (((DesignElementContainer)item).Contains(element,true)) return true;
			}
			return false;

		}

		/// <summary>
		/// Returns the union of the children's bounds in client coordinates. For example,
		/// (0,0,10,10) and (20,5,10,10) give (0,0,30,15). The result is Rectangle.Empty when there
		/// is no child, or no selected child when OnlySelection is set.
		/// </summary>
		public virtual Rectangle GetContentBounds(bool OnlySelection)
		{
			Rectangle result=Rectangle.Empty;
			foreach (DesignElement item in myItems)
				if (!OnlySelection || item.Selected)
					if (result.IsEmpty)
						result=item.Bounds;
					else
						result=Rectangle.Union(result, item.Bounds);
			return result;
			
		
		}

		//返回所有选择的元素的边界
		internal Rectangle[] GetSelectItmesBounds(int dx,int dy)
		{
			
			// The scratch array is sized for every child, filled with the selected ones only, and
			// then copied into an exact-size result, with each copy moved by dx,dy. The method
			// returns null when nothing is selected.
			Rectangle[] Rects=new Rectangle[myItems.Count];
			int count=0;
			foreach (DesignElement item in myItems)
				if (item.Selected) 
				{
					Rects[count]=item.Bounds;
					count++;
				}
			if (count==0) return null;

			Rectangle[] result=new Rectangle[count];
			for(int i=0;i<count;i++)
			{
				result[i]=Rects[i];
				result[i].Offset(dx,dy);
			}
			return result;
		}

		/// <summary>
		/// Clears direct children only and repaints each one that changes.
		/// </summary>
		public void ClearSelection()
		{
			foreach (DesignElement item in myItems)
				if (item.Selected)
				{
					item.Selected=false;
					item.Invalidate();
				}
		}
		
		//找到SourceIndex对应的元素
		internal DesignElement GetElementBySourceIndex(int vSourceIndex) 
		{
			// Negative indexes never match. Otherwise the search is depth-first and returns the
			// first match.
			if (vSourceIndex<0) return null;

			foreach (DesignElement item in myItems)
			{
				if (item.SourceIndex == vSourceIndex) return item;
				if (item is DesignElementContainer)
				{
					DesignElement CFinder = ((DesignElementContainer)item).GetElementBySourceIndex(vSourceIndex);
					if (CFinder != null) return CFinder;
				}
			}
			return null;
		}
		//找到唯一性ID 对应的元素
		public DesignElement GetElementById(string vID,bool Deep)
		{
			// Uses a case-sensitive string comparison; with Deep, it returns the first match in
			// depth-first order.
			foreach (DesignElement item in myItems)
			{
				if (item.ID == vID) return item;
				if (Deep && item is DesignElementContainer)
				{
					DesignElement CFinder = ((DesignElementContainer)item).GetElementById(vID,Deep);
					if (CFinder != null) return CFinder;
				}
			}
			return null;
		}
		//返回某个坐标的元素，可以实验元素的穿透操作，如果该点在元素中，判断如果是容器嵌套，则继续迭代，直到找到目标
		public virtual DesignElement GetElementByPos(int x, int y,bool Deep)
		{
			// x,y are in this container's client space. For a hit nested container, the point is
			// shifted again: (50,40) with the child at Left 30, Top 20 and client offset 2,2
			// becomes (18,18). When no child is hit, the method returns the container itself
			// rather than null, so a nested call always yields that container or something inside
			// it.
			DesignElementList myItemList=this.VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement item=myItemList[i];
				if (item.TestPoint(x,y))
				{
					if (Deep && item is DesignElementContainer)
					{
						DesignElementContainer Container=(DesignElementContainer)item;
						DesignElement r=Container.GetElementByPos(x - item.Left-Container.ClientLeft,y - item.Top-Container.ClientTop,Deep);
						if (r!=null)return r;
					}
					else
						return item;
				}
			}
			return this;
		}
		//返回在某个坐标的元素列表，可以实验元素的穿透操作，如果该点在元素中，判断如果是容器嵌套，则继续迭代
		public virtual void GetElementsByPos(int x, int y,bool Deep,DesignElementList myList)
		{
			// Walks the children in paint order, bottom to top. A nested container's hits are
			// appended before the container itself, so the list is neither topmost-first nor
			// limited to one branch.
			foreach (DesignElement item in VisibleItems)
				if (item.TestPoint(x,y))
				{
					if (Deep && item is DesignElementContainer)
					{
						DesignElementContainer Container=(DesignElementContainer)item;
						Container.GetElementsByPos(x - item.Left-Container.ClientLeft,y - item.Top-Container.ClientTop,Deep,myList);
					}
					myList.Add(item);
				}
		}

		
		public DesignElementList GetElementsByTagName(string vTagName, bool Deep)
		{
			DesignElementList result=new DesignElementList();
			InnerGetElementsByTagName(vTagName,result,Deep);
			return result;
		}
		internal void InnerGetElementsByTagName(string vTagName, DesignElementList myList, bool Deep)
		{
			foreach (DesignElement item in myItems)
			{

				// Uses an exact, case-sensitive tag comparison and collects in pre-order: each
				// element comes before its descendants.
				if (item.TagName == vTagName) myList.Add(item);
				if (Deep && item is DesignElementContainer)
					((DesignElementContainer)item).InnerGetElementsByTagName(vTagName,myList,Deep);
			}

		}
		
		#endregion

		//压缩客户区大小
		public void CompressClientSize(int MarginSize)
		{
			// Moves all children so that their joint bounds start at MarginSize, then fits the
			// client area to them. For example, content at (40,30) sized 100x50 with a margin of 5
			// puts the leftmost child at x=5 and sets the client size to 110x60. With no children,
			// the client size becomes 2*MarginSize on each side.
			Rectangle AreaRect=GetContentBounds(false);
			foreach(DesignElement item in myItems)
			{
				item.Left=item.Left-AreaRect.Left+MarginSize;
				item.Top=item.Top-AreaRect.Top+MarginSize;
			}
			SetClientSize(AreaRect.Width+ MarginSize*2, AreaRect.Height+ MarginSize*2);
		}
		#region Align element
		
		//按照某个值排序
		public void SortPostion(int LineHeight)
		{
			// The key is Top*LineHeight+Left, which gives a row-major order when LineHeight is
			// larger than any Left. With LineHeight 1000, (Top 9, Left 900) has key 9900 and sorts
			// before (Top 10, Left 5), which has key 10005.
			myItems.Sort(new ElementPositinComparer(LineHeight));
		}

		//自动对齐元素
		public bool AlignElements(AlignActionStyle align)
		{
			//对元素本身操作
			if (IsCurrent)
			{
				// When the container itself is current, only the z-order styles act on it, and
				// true is returned for every style.
				if (align==AlignActionStyle.BringToFront) BringToFront();
				if (align==AlignActionStyle.SendToBack) SendToBack();
				return true;
			}
			//得到当前的活动元素和选择的元素列表
			DesignElementList SelectedList=SelectedItems;
			// The current object is the reference for every style; it must be a direct child, and
			// at least one child must be selected.
			DesignElement CurrentElement=myOwnerDocument.CurrentObject;
			if (!myItems.Contains(CurrentElement) || SelectedList.Count==0) 
				return false;
			Rectangle BaseRect=CurrentElement.Bounds;
			if (BaseRect.IsEmpty) return false;
			//设置是否改变过值
			bool value=false;
			//行列等距
			if (align==AlignActionStyle.LineDis || align==AlignActionStyle.UpdownDis)
			{
				if (SelectedList.Count<2) return false;
				// The first and last elements in sorted order anchor the run. The others are
				// placed at aMin+dis*i, where dis is truncated by integer division: Lefts 0, 35,
				// 101 give dis 50, so the elements end at 0, 50 and 100. Each element is
				// invalidated before and after the move so that both its old and new areas
				// repaint.
				SelectedList.Sort(new ElementPosComparer(align==AlignActionStyle.LineDis?0:1));
				DesignElement FirstElm=SelectedList[0];
				int aMin=align==AlignActionStyle.LineDis?FirstElm.Left:FirstElm.Top;
				FirstElm=SelectedList[SelectedList.Count-1];
				int aMax=align==AlignActionStyle.LineDis?FirstElm.Left:FirstElm.Top;
				
				int dis=(aMax-aMin)/(SelectedList.Count-1);
				
				for(int i=1;i<SelectedList.Count;i++)
				{
					FirstElm=SelectedList[i];
					FirstElm.Invalidate();
					if (align==AlignActionStyle.LineDis)
						FirstElm.Left=aMin+dis*i;
					else
						FirstElm.Top=aMin+dis*i;
					FirstElm.Invalidate();
				}
				return true;
			}
			//行列等距增加
			if (align==AlignActionStyle.BigLineDis 
				||align==AlignActionStyle.SmallLineDis 
				|| align==AlignActionStyle.RemoveLineDis)
			{
				if (SelectedList.Count<1) return false;
				// Sorted by Left, with the first element left in place. Big and Small shift the
				// i-th element by i*dis, so each gap grows or shrinks by one step: with dis 10,
				// elements at 0, 50 and 100 go to 0, 60 and 120. Remove places each element at the
				// right edge of the one before it.
				SelectedList.Sort(new ElementPosComparer(0));
				int dis=myGrid==null?10:myGrid.GridWidth;
				DesignElement BeforeElm=SelectedList[0];
				
				for(int i=1;i<SelectedList.Count;i++)
				{
					DesignElement item=SelectedList[i];
					item.Invalidate();
					if (align==AlignActionStyle.BigLineDis)
						item.Left=item.Left+i*dis;
					else if (align==AlignActionStyle.SmallLineDis)
						item.Left=item.Left-i*dis;
					else
						item.Left=BeforeElm.Right;
					BeforeElm=item;
					item.Invalidate();
				}
				return true;
			}
			//行列等距增加
			if (align==AlignActionStyle.BigUpdownDis 
				||align==AlignActionStyle.SmallUpdownDis 
				|| align==AlignActionStyle.RemveUpdownDis)
			{
				if (SelectedList.Count<1) return false;
				// The same as the horizontal case but along Top, using the grid height as the step
				// and stacking on Bottom for the remove style.
				SelectedList.Sort(new ElementPosComparer(1));
				int dis=myGrid==null?10:myGrid.GridHeight;
				DesignElement BeforeElm=SelectedList[0];
				
				for(int i=1;i<SelectedList.Count;i++)
				{
					DesignElement item=SelectedList[i];
					item.Invalidate();
					if (align==AlignActionStyle.BigUpdownDis)
						item.Top=item.Top+i*dis;
					else if (align==AlignActionStyle.SmallUpdownDis)
						item.Top=item.Top-i*dis;
					else
						item.Top=BeforeElm.Bottom;
					BeforeElm=item;
					item.Invalidate();
				}
				return true;
			}
			// value becomes true only when an element actually changes, or always for the z-order
			// styles. The grid styles leave it false when nothing moves or when there is no grid.
			foreach (DesignElement item in SelectedList)
				switch(align)
				{
					case AlignActionStyle.Grid:
						if (myGrid!=null)
						{
							Point p=myGrid.AlignToGrid(item.Bounds.Location);
							if (p.X!=item.Left || p.Y!=item.Top)
							{
								item.Left=p.X;item.Top=p.Y;
								value=true;
							}
						}
						break;
					case AlignActionStyle.GridSize:
						if (myGrid!=null)
						{
							Size p=myGrid.AlignSizetoGrid(item.Bounds.Size);
							if (p.Width!=item.Width || p.Height!=item.Height)
							{
								item.Bounds=new Rectangle(item.Bounds.Location,p);
								value=true;
							}
						}
						break;
					case AlignActionStyle.BoundsCenter:
						// Centers within this container's client width rather than on the
						// reference element; the next case does the same vertically.
						int newLeft=(ClientWidth-item.Width) /2;
						if (item.Left!=newLeft)
						{
							item.Left=newLeft;
							value=true;
						}
						break;
					case AlignActionStyle.BoundsLineCenter:
						int newTop=(ClientHeight-item.Height) /2;
						if (item.Top!=newTop)
						{
							item.Top=newTop;
							value=true;
						}
						break;
					case AlignActionStyle.BringToFront:
						item.BringToFront();
						value=true;
						break;
					case AlignActionStyle.SendToBack:
						item.SendToBack();
						value=true;
						break;
					default:
						// The reference element is skipped. Any style not listed returns false
						// right away, even if earlier elements were already changed.
						if (item!=CurrentElement)
							switch(align)
							{
								case AlignActionStyle.Left:
									item.Left=BaseRect.Left;
									value=true;
									break;
								case AlignActionStyle.Top:
									item.Top=BaseRect.Top;
									value=true;
									break;
								case AlignActionStyle.Right:
									item.Left=BaseRect.Right-item.Width;
									value=true;
									break;
								case AlignActionStyle.Bottom:
									item.Top=BaseRect.Bottom-item.Height;
									value=true;
									break;
								case AlignActionStyle.Center:
									item.Left=BaseRect.Left+(BaseRect.Width-item.Width)/2;
									value=true;
									break;
								case AlignActionStyle.LineCenter:
									item.Top=BaseRect.Top+(BaseRect.Height-item.Height)/2;
									value=true;
									break;
								case AlignActionStyle.CenterPoint:
									item.Left=BaseRect.Left+(BaseRect.Width-item.Width)/2;
									item.Top=BaseRect.Top+(BaseRect.Height-item.Height)/2;
									value=true;
									break;
								case AlignActionStyle.Width:
									item.Width=BaseRect.Width;
									value=true;
									break;
								case AlignActionStyle.Height:
									item.Height=BaseRect.Height;
									value=true;
									break;
								case AlignActionStyle.Size:
									item.Width=BaseRect.Width;
									item.Height=BaseRect.Height;
									value=true;
									break;
								default:
									return false;
							}
						break;
				}
			return value;
		}

		/// <summary>
		/// Compares by the SortPostion key. Non-elements compare as equal.
		/// </summary>
		private class ElementPositinComparer :System.Collections.IComparer
		{
			private int LineHeight=10;
			public ElementPositinComparer(int vLineHeight)
			{
				LineHeight=vLineHeight;
			}
			public int Compare(object x, object y)
			{
				DesignElement element1=x as DesignElement;
				if (element1==null) return 0;
				DesignElement element2=y as DesignElement;
				if (element2==null) return 0;
				return (element1.Top*LineHeight+element1.Left)-(element2.Top*LineHeight+element2.Left);
			}
		}
		/// <summary>
		/// Compares IDs case-insensitively and negates the result for descending order. A pair with
		/// a non-element compares as equal.
		/// </summary>
		private class ElementIDComparater :System.Collections.IComparer
		{
			public bool Asc=true;
			public ElementIDComparater(bool vAsc)
			{
				Asc=vAsc;
			}
			public int Compare(object obj1, object obj2)
			{
				DesignElement element1=obj1 as DesignElement;
				DesignElement element2=obj2 as DesignElement;
				if (element1!=null && element2!=null)
					if (Asc)
						return string.Compare(element1.ID,element2.ID,true); 
					else
						return - string.Compare(element1.ID,element2.ID,true); 
				else
					return 0;
			}
		}
		
		/// <summary>
		/// Style 0 to 5 compares Left, Top, Width, Height, Right or Bottom by subtraction. Any
		/// other style treats all elements as equal.
		/// </summary>
		private class ElementPosComparer :System.Collections.IComparer
		{
			
			private int intComparerStyle=0;
			public ElementPosComparer(int style)
			{
				intComparerStyle=style;
			}
			
			public int Compare(object x, object y)
			{
				DesignElement element1=x as DesignElement;
				DesignElement element2=y as DesignElement;
				if (element1==null || element2==null) return 0;
				if (intComparerStyle==0) return  element1.Left-element2.Left;
				if (intComparerStyle==1) return  element1.Top-element2.Top;
				if (intComparerStyle==2) return  element1.Width-element2.Width;
				if (intComparerStyle==3) return  element1.Height-element2.Height;
				if (intComparerStyle==4) return  element1.Right-element2.Right;
				if (intComparerStyle==5) return  element1.Bottom-element2.Bottom;
				return 0;
			}
		}

		#endregion

		#region XML 支持
		
		public override bool FromXML(XmlElement RootElement)
		{
			// Children are replaced only after the element's own attributes load; if that fails,
			// the existing children stay.
			if (base.FromXML(RootElement))
			{	
				myItems.Clear();
				AppendChildFromXML(RootElement,myItems);
				return true;
			}
			else
				return false;
		}
		
		internal void AppendChildFromXML(System.Xml.XmlElement RootElement, DesignElementList myList)
		{
			// Uses the document's items element name with creation turned off; when no such
			// element is found, no children are read.
			XmlElement ItemRoot=XMLHelper.CreateChildElement(RootElement,myOwnerDocument.ItemsXMLName,false);
			if (ItemRoot==null) return;
			InnerAppendChildFromXML(ItemRoot, myList);
		}
		internal void InnerAppendChildFromXML(System.Xml.XmlElement ItemsElement, DesignElementList myList)
		{
			foreach (XmlNode item in ItemsElement.ChildNodes)
				if (item is XmlElement)
				{
					// Each element node is turned into a design element by tag name, and unknown
					// tags that yield null are skipped. The child gets its parent and joins the
					// list before its own FromXML runs, and it is taken out again if loading
					// fails.
					DesignElement temp=myOwnerDocument.CreateElement(item.Name);
					if (temp!=null)
					{
						temp.Parent=this;
						XmlElement tempX=(XmlElement)item;
						myList.Add(temp);
						if (temp.FromXML(item as XmlElement))
						{
							
							if (tempX.HasAttribute("sourceindex"))
							{
								// A stored sourceindex replaces the generated one; the current
								// value is the fallback when the attribute does not parse. The
								// document is then told about the index through FixSourceIndex.
								temp.SetSourceIndex(StringConvertHelper.ToInt32Value(tempX.GetAttribute("sourceindex"),temp.SourceIndex));
								if (myOwnerDocument!=null)
									myOwnerDocument.FixSourceIndex(temp.SourceIndex);
							}
						}
						else
							myList.Remove(temp);
					}
				}
		}

		public override void AfterLoad()
		{
			// A copy, because a sub-report placeholder removes itself from the list in AfterLoad.
			DesignElement[] items=new DesignElement[myItems.Count];
			myItems.CopyTo(items,0);
			foreach (DesignElement item in items)
				item.AfterLoad();
			// With FastLoad set, no layout runs here.
			if (!myOwnerDocument.FastLoad)
				ExecuteLayout();
		}
		
		/// <summary>
		/// Flows only the children still at (0,0) left to right, wrapping to a new row below the
		/// tallest element of the current row when MaxWidth would be exceeded. With MaxWidth 100,
		/// Spacing 5 and two children 60 wide, the first goes to x=0 and the second wraps to
		/// y=LineSpacing+60's row height. The client size grows to fit all children and never
		/// shrinks.
		/// </summary>
		protected void InitChildLocation(int Spacing,int LineSpacing,int MaxWidth)
		{
			int tempX=0;
			int tempY=0;
			int maxHeight=0;
			int ItemsRight=0;
			int ItemsBottom=0;
			foreach (DesignElement item in myItems)
			{
				
				if (item.Left == 0 && item.Top == 0) 
				{
					if (tempX + item.Width>MaxWidth)
					{
						tempX = 0;
						tempY = tempY + LineSpacing + maxHeight;
						maxHeight = 0;
					}
					item.Location=new Point(tempX,tempY);
					tempX = tempX + item.Width + Spacing;
					if (maxHeight<item.Height) maxHeight = item.Height;
				}
				if (ItemsRight<item.Right)ItemsRight=item.Right;
				if (ItemsBottom<item.Bottom)ItemsBottom=item.Bottom;
			}
			if (ClientWidth<ItemsRight) SetClientSize(ItemsRight,ClientHeight);
			if (ClientHeight<ItemsBottom) SetClientSize(ClientWidth,ItemsBottom);

		}

		public override bool ToXML(XmlElement RootElement)
		{
			if (base.ToXML(RootElement))
			{
				// Creates the items element when needed, then lets each child write itself under
				// it through SupToXML.
				XmlElement ItemsElement=XMLHelper.CreateChildElement(RootElement,myOwnerDocument.ItemsXMLName,true);
				ChildToXML(ItemsElement,myItems);
				return true;
			}
			return false;
		}

		protected void ChildToXML(XmlElement RootElement,DesignElementList vItems)
		{
			foreach (DesignElement item in vItems)
				item.SupToXML(RootElement);
		}

		#endregion

		#region 编辑相关函数

		/// <summary>
		/// When true, a mouse-down still changes selection and the current object but is not passed
		/// on to the child that was hit.
		/// </summary>
		public virtual bool Lock
		{
			get{return bolLock;}
			set{bolLock=value;}
		}
		
		public override bool HandleClick(DesignEventArgs e)
		{
			// Moves the point into client space and sends a clone that carries those coordinates
			// as parent coordinates to the topmost child hit. When no child is hit, the click is
			// reported as handled.
			int x=e.X -ClientLeft;
			int y=e.Y -ClientTop;
			DesignEventArgs me=e.Clone();
			me.intParentX=x;
			me.intParentY=y;

			DesignElementList myItemList=VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement myElement=myItemList[i];
				if (myElement.TestPoint(x,y))
				{
					me.SetSrcElement(myElement);
					return myElement.HandleClick(me);
				}
			}
			return true;
		}
		public override bool HandleDblClick(DesignEventArgs e)
		{
			int x=e.X -ClientLeft;
			int y=e.Y -ClientTop;
			DesignEventArgs me=e.Clone();
			me.intParentX=x;
			me.intParentY=y;
			
			DesignElementList myItemList=VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement myElement=myItemList[i];
				if (myElement.TestPoint(x,y))
				{
					me.SetSrcElement(myElement);
					return myElement.HandleDblClick(me);
				}
			}
			return true;
		}
		/// <summary>
		/// A value of 0 or more is a handle from the base class. -2 means no drag: the container
		/// cannot move, or the point is inside the client area. -1 marks the border strip outside
		/// the client area, which the callers treat as a move.
		/// </summary>
		protected override int GetDragHit(int x,int y)
		{
			int result=base.GetDragHit(x,y);
			if (result>=0) return result;
			if (!bolCanMove || ClientRectangle.Contains(x,y)) 
				return -2;
			return -1;

		}

		public override bool HandleMouseMove(DesignEventArgs e)
		{
			// While current, pointing at a handle or the border only sets the cursor, and the
			// event goes no further.
			if (IsCurrent)
			{
				int handle=GetDragHit(e.X,e.Y);
				if (handle!=-2)
				{
					e.Cursor=DragRectangle.GetMouseCursor(handle);
					return true;
				}

			}
			int x=e.X -ClientLeft;
			int y=e.Y -ClientTop;
			DesignEventArgs me=e.Clone();
			me.intParentX=x;
			me.intParentY=y;

			DesignElementList myItemList=VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement myElement=myItemList[i];
				if (myElement.TestPoint(x,y))
				{
					me.SetSrcElement(myElement);
					return myElement.HandleMouseMove(me);
				}
			}
			// When no child is hit, the base class gets the original, unshifted event and false is
			// returned.
			base.HandleMouseMove(e);
			return false;
		}
		
		public override bool HandleMouseUp(DesignEventArgs e)
		{
			int x=e.X -ClientLeft;
			int y=e.Y -ClientTop;
			DesignEventArgs me=e.Clone();
			me.intParentX=x;
			me.intParentY=y;

			DesignElementList myItemList=VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement myElement=myItemList[i];
				if (myElement.TestPoint(x,y))
				{
					me.SetSrcElement(myElement);
					return myElement.HandleMouseUp(me);
				}
			}
			// Unlike click, an unhandled mouse-up returns false so that it can reach the caller.
			return false;
		}

		public override bool HandleMouseDown(DesignEventArgs e)
		{
			

			// A current, selected container in design mode first checks its own handles and border
			// for a resize or move, unless the document is already in a drag-move.
			if (IsCurrent && DesignMode && Selected && !myOwnerDocument.MouseDragMove)
			{
				
				int hit=GetDragHit(e.X,e.Y);
				if (hit!=-2) 
				{
					CaptureMouseMove(hit);
					return true;
				}
			}
			int x=e.X -ClientLeft;
			int y=e.Y -ClientTop;
			DesignEventArgs me=e.Clone();
			me.intParentX=x;
			me.intParentY=y;
			
			DesignElementList myItemList=VisibleItems;
			for (int i = myItemList.Count - 1; i >= 0; i--)
			{
				DesignElement myElement=myItemList[i];
				if (myElement.TestPoint(x,y))
				{
					// With Ctrl held, the hit child's selection is toggled. A newly selected child
					// becomes current; a deselected one hands current to the first child still
					// selected, if any.
					if (KeyHelper.HasControlPressing())
					{
						myElement.Selected=!myElement.Selected;
						if (myElement.Selected) 
						{
							if (myOwnerDocument.CurrentObject!=null 
								&& myOwnerDocument.CurrentObject.Parent==this)
								myOwnerDocument.CurrentObject.Invalidate();
							myOwnerDocument.SetCurrentObject(myElement);
						}
						else
						{
							DesignElementList SelectedList=SelectedItems;
							if (SelectedList.Count>0)
							{
								myOwnerDocument.SetCurrentObject(SelectedList[0]);
								SelectedList[0].Invalidate();
							}
						}
						myElement.Invalidate();
						myOwnerDocument.UpdateView();
						if (Lock) return true;
						me.SetSrcElement(myElement);
						return myElement.HandleMouseDown(me);
					}
					else
					{
						// Container children skip this step and manage selection themselves when
						// the event reaches them. The other selections are cleared unless the
						// click lands on an element that is already selected within a
						// multi-selection, so that the group stays selected for dragging.
						if (!(myElement is DesignElementContainer) && myOwnerDocument.CurrentObject!=myElement)
						{
							if (SelectedItemsCount<=1 || !myElement.Selected)
							{
								
								Rectangle Rect=GetContentBounds(true);
								Rect.Offset(AbsLeft,AbsTop);
								myOwnerDocument.AddInvalidateRect(Rect);
								ClearSelection();
							}
							if (myOwnerDocument.CurrentObject!=null 
								&& myOwnerDocument.CurrentObject.Parent==this)
								myOwnerDocument.CurrentObject.Invalidate();
							myOwnerDocument.SetCurrentObject(myElement);
							myElement.Invalidate();
							myOwnerDocument.UpdateView();
						}
						if (Lock) return true;
						me.SetSrcElement(myElement);
						return myElement.HandleMouseDown(me);
					}
				}
			}
			// e.ParentX and e.ParentY are the point in the parent's client space, the same space
			// as myBounds. Reaching this line means that no child was hit.
			if (myBounds.Contains(e.ParentX,e.ParentY)) //处理自身消息,并开始选择矩形
			{
				//开始和父元素的选择相关
				if (myParent!=null)
					foreach (DesignElement item in myParent.VisibleItems)
					{
						if (item.Selected && item!=this)
						{
							item.Selected=false;
							item.Invalidate();
						}
					}
				myOwnerDocument.SetCurrentObject(this);
				//结束和父元素的选择相关
				if (myOwnerDocument.MouseDragMove) return true;
				
				// A second click on an already selected container grabs a handle or the border;
				// -2, inside the client area, falls through to rubber-band selection.
				if (DesignMode && Selected) //尺寸改变和漂移操作
				{
					int hit=GetDragHit(e.X,e.Y);
					if (hit>=-1) 
					{
						CaptureMouseMove(hit);
						return true;
					}
				}
				
				myOwnerDocument.AddInvalidateRect(GetContentBounds(true));
				ClearSelection();
				/* 如果进入此处，则意味着他要变为选择状态
				 * 
				 * 
				 */
				// Start capturing the mouse, and set the 
				// starting position for the selection rectangle.

				Windows32.MouseCapturer myMouseCapturer=myOwnerDocument.CreateMouseCapturer();
				// Rubber-band selection is confined to the container's client area on screen while
				// BoundsLimited is true.
				myMouseCapturer.ClipRectangle=GetLimitedBoundForDrag();
				myMouseCapturer.ReversibleShape=  Windows32.ReversibleShapeStyle.Rectangle;
				if (myMouseCapturer.CaptureMouseMove())
				{
					// The captured rectangle is converted from screen space: the container's
					// screen location is subtracted, the view scale is undone, and the client
					// offset is subtracted, leaving client coordinates that can be compared with
					// the children's bounds.
					Rectangle vSelectRect=myMouseCapturer.CaptureRectagle;
					vSelectRect.Offset(-this.LocationInScreen.X,-this.LocationInScreen.Y);
					vSelectRect=myOwnerDocument.ViewScale.UnTransform(vSelectRect);
					vSelectRect.Offset(-ClientLeft,-ClientTop);
					// Despite its name, this holds the first element the rectangle selects, and
					// that element becomes current. When MultiSelect is false, the loop stops at
					// the first intersecting child.
					DesignElement LastElement=null;
					foreach (DesignElement item in VisibleItems)
						item.Selected=false;
					foreach (DesignElement item in VisibleItems)
						if (item.IntersectsWith(vSelectRect))
						{
							if (!item.Selected)
							{
								item.Selected=true;
								item.Invalidate();
								if (LastElement==null)
									LastElement=item;
							}
							if (!MultiSelect) break;
						}
					if (LastElement!=null)
						myOwnerDocument.SetCurrentObject(LastElement);
					else
						myOwnerDocument.SetCurrentObject(this);
					return true;
				}
				else
				{
					// A cancelled capture still leaves the container current, and the mouse-down
					// counts as handled.
					myOwnerDocument.SetCurrentObject(this);		
					return true;
				}
			}
			else
				return false;
		}



		
		#endregion
		
		#region 绘图相关函数
		
		public Rectangle GetLimitedBoundForDrag()
		{
			// BoundsLimited is always true in this class, so the empty result is reached only
			// through a subclass override.
			if (BoundsLimited)
				return ClientBoundsInScreen;
			return Rectangle.Empty;
		}

		
		
		
		//获得一对坐标值
		internal Point[] GetPointsWithCapture(int x,int y,Windows32.ReversibleShapeStyle DrawStyle)
		{
			Windows32.MouseCapturer myMouseCapturer=myOwnerDocument.CreateMouseCapturer();
			myMouseCapturer.ClipRectangle=GetLimitedBoundForDrag();
			myMouseCapturer.ReversibleShape = DrawStyle;
			if (myMouseCapturer.CaptureMouseMove())
			{
				// Both points are moved from screen space into client space by subtracting the
				// container's screen location plus its client offset. The result is null when the
				// capture is cancelled.
				Point mStartPosition=myMouseCapturer.StartPosition;
				Point mEndPosition=myMouseCapturer.EndPosition;
				int LeftTop=LocationInScreen.X+ClientLeft;
				int TopTop=LocationInScreen.Y+ClientTop;
				mStartPosition.Offset(-LeftTop,-TopTop);
				mEndPosition.Offset(-LeftTop,-TopTop);

				Point[] myPoints=new Point[2];

				myPoints[0]=mStartPosition;
				myPoints[1]=mEndPosition;
				return myPoints;
			}
			else
				return null;

		}
		internal Rectangle GetBoundsWithCapture(int x,int y)
		{
			Point[] Points=GetPointsWithCapture(x,y,Windows32.ReversibleShapeStyle.Rectangle);
			// Builds a rectangle from the two captured points; the result is Rectangle.Empty when
			// the capture is cancelled.
			if (Points!=null) return RectangleCommon.GetRectangle(Points[0],Points[1]);
			return System.Drawing.Rectangle.Empty;
		}
		internal void DragSelectedItems(int x,int y)
		{
			DesignElementList mySelect=SelectedItems;
			if (mySelect.Count==0)
			{
			}
		}
		
		#endregion

		#region IDispose 支持
		
		public virtual void Dispose()
		{
			// Disposes every child that implements IDisposable; the list itself is kept.
			foreach (object item in this.myItems)
				if (item is IDisposable)
					((IDisposable)item).Dispose();
		}

		#endregion



		#region Layout function

		public override bool RefreshSize(Graphics g)
		{
			// Only visible children are measured before the layout pass; the result is always
			// true.
			foreach (DesignElement item in VisibleItems)
				item.RefreshSize(g);
			ExecuteLayout();
			return true;
		}

		//是否有版面管理器
		public bool HasLayoutManager
		{
			get
			{
				// A layout manager is itself a child element, so its presence is found by scanning
				// the children.
				foreach (DesignElement item in myItems)
					if (item is DesignLayoutManager) return true;
				return false;
			}
		}
		//获得版面管理器
		protected virtual DesignLayoutManager LayoutManager
		{
			get
			{
				foreach (DesignElement item in myItems)
					if (item is DesignLayoutManager) return (DesignLayoutManager)item;

				// Used when no child is a layout manager.
				return DefaultLayoutManager;
			}
		}

        protected virtual DesignLayoutManager DefaultLayoutManager
        {
            get
            {
                // A new manager is made on every read, so nothing is kept between layout passes.
                return new DesignLayoutManager();
            }
        }
		
		//执行版面布局
		public virtual void ExecuteLayout()
		{
			// With no children, or while a pass is already running, nothing happens. The manager's
			// parent and document are set on each pass because the default one is new every time.
			if (myItems.Count==0) return;
			if (bolLayouting) return;
			bolLayouting=true;
			DesignLayoutManager LM=LayoutManager;
			if (LM!=null)
			{
				LM.Parent=this;
				LM.OwnerDocument=myOwnerDocument;
				LM.Layout();
			}
			bolLayouting=false;
		}
		
		public override void Resize()
		{
			ExecuteLayout();
		}
		#endregion


		//绘制网格
		protected void DrawGrid(DesignPaintEventArgs e)
		{
			// The grid is drawn only in design mode and only when the grid itself reports that it
			// is visible for this container; the client rectangle is shifted to the view location
			// first.
			if(DesignMode && myGrid!=null && myGrid.IsVisible(this))
			{
				Rectangle Rect=ClientRectangle;
				Rect.Offset(e.ViewBounds.Location);
				myGrid.DrawGrid(e.Graphics, e.ClipRect,Rect);
			}
		}
		
		
		public override bool RefreshView(DesignPaintEventArgs e)
		{
			bolLayouting=false;
			// Callers may leave ViewBounds empty, in which case the element's absolute bounds are
			// used.
			if (e.ViewBounds.IsEmpty) 
				e.ViewBounds=AbsBounds;
			CustomDraw(e);
			if (myBorder!=null)
				myBorder.Draw(e);
			// The selection frame appears only in design mode outside runtime, with focus styling
			// when the container is current.
			if (!myOwnerDocument.Runtime && Selected && DesignMode)
			{
				
				DragRectangle Ins=new DragRectangle(e.ViewBounds,true);
				Ins.Focus=IsCurrent;
				Ins.RefreshView(e.Graphics);
			}
			return true;
		}

		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// The border is filled only inside AbsBounds, minus the areas covered by the children,
			// intersected with the dirty rectangles. When the runtime scale is above 1.5, the
			// child rectangles shrink by the ceiling of the scale, so 2.0 gives -2 and the fill
			// reaches slightly under the children's edges.
			if (!myOwnerDocument.InvalidateForBorder)
			{
				DesignPaintEventArgs me=(DesignPaintEventArgs)e.Clone();
				JalroRia.RectOverride Invalidator=new RectOverride(AbsBounds);
				Invalidator.OverrideRate=0.1;
				
				int ContainRunTimeOffset=0;
				if(myOwnerDocument.RuntimeScaleRate > 1.5)
					ContainRunTimeOffset=-(int)Math.Ceiling(myOwnerDocument.RuntimeScaleRate);
				
				Invalidator.OverrideRect(GetAbsChildBounds(ContainRunTimeOffset));
				Invalidator.Intersect(e.DrawRects);
				me.DrawRects=Invalidator.ToArray();
				if (me.DrawRects!=null)
					myBorder.Fill(me);
			}
			Rectangle ClientRect=ClientRectangle;
			ClientRect.Offset(e.ViewBounds.Location);
			// Order matters: the grid and the children paint over the fill, and the border is
			// drawn last so it stays on top.
			DrawGrid(e);
			DrawChildren(e);
			
			base.CustomDraw(e);
			myBorder.Draw(e);
		}
		
		/// <summary>
		/// The absolute bounds of VisibleItems, in that order, each inflated by inflate;
		/// Rectangle.Empty for transparent children, so they cover nothing.
		/// </summary>
		protected Rectangle[] GetAbsChildBounds(int inflate)
		{
			DesignElementList myItemList=VisibleItems;
			Rectangle[] Rects=new Rectangle[myItemList.Count];
			for(int i=0;i<myItemList.Count;i++)
			{
				DesignElement item=myItemList[i];
				if (item.Transparent)
					Rects[i]=Rectangle.Empty;
				else
				{
					Rects[i]=item.AbsBounds;
					Rects[i].Inflate(inflate,inflate);
				}
			}
			return Rects;
		}

		protected virtual void DrawChildren(DesignPaintEventArgs e)
		{
			// Each child is painted back to front. Its drawable area is its clipped bounds minus
			// the areas covered by every later sibling, since later children paint on top,
			// intersected with the dirty rectangles. A child is repainted only when something
			// remains. Transparent siblings have empty rectangles, so they never hide the children
			// below them.
			Rectangle[] Rects=GetAbsChildBounds(0);
			DesignPaintEventArgs me=new DesignPaintEventArgs(e.Graphics, e.ClipRect);
			
			DesignElementList myItemList=VisibleItems;
			for(int i=0;i<myItemList.Count;i++)
			{
				DesignElement item =myItemList[i];
				Rectangle ItemRect = item.Transparent? item.AbsBounds:Rects[i];
				me.ViewBounds=ItemRect;
				
				ItemRect.Intersect(e.ClipRect) ;
				
				if (myOwnerDocument.InvalidSize(ItemRect.Width,ItemRect.Height))
				{
					JalroRia.RectOverride Invalidator=new RectOverride(ItemRect);
					Invalidator.OverrideRate=0.1;
					Invalidator.OverrideRect(Rects,i+1,Rects.Length-i-1);
					Invalidator.Intersect(e.DrawRects);
					me.DrawRects=Invalidator.ToArray();
					if (me.DrawRects!=null)
						item.RefreshView(me); 
					
				}
				
			}
		}

		
	}
}
