/*
 * Base class for items on a design surface. It keeps an element's bounds relative to its parent
 * container and walks the parent chain to get absolute and screen positions. Moves, resizes,
 * z-order changes and deletes are reported to the owning document so it can repaint and raise
 * events. Sizes pass through FixSize, which clamps them to the Min/Max properties that subclasses
 * override. Page-line fixing, hyperlink registration into an HTML image map, XML serialization
 * through property packages and mouse-drag capture also live here. Most members go through
 * myOwnerDocument, which is set when Parent or OwnerDocument is assigned, so an element has to be
 * attached before those members are used.
 */
using System;
using System.Drawing;
using TalneRia;
using JalroRia;
using TalvaRia;

namespace ZenviVio
{
	/// <summary>
	/// 设计单元
	/// </summary>
	public abstract class DesignElement : ICloneable, IPropertyable, IRectangleable
	{
		#region 分页线
		/// <summary>
		/// 自动转换分页线
		/// </summary>
		protected bool bolArchoElement = false;

		/// <summary>
		/// 自动转换分页线
		/// </summary>
		public bool ArchoElement
		{
			get
			{
				return bolArchoElement;
			}
			set
			{
				bolArchoElement = value;
			}
		}

		/// <summary>
		/// 是否能够覆盖分页线
		/// </summary>
		protected bool bolCoverPageLine = true;

		/// <summary>
		/// 是否能够覆盖分页线
		/// </summary>
		public bool CoverPageLine
		{
			get
			{
				return bolCoverPageLine;
			}
		}

		/// <summary>
		/// 是否在新的一页开始
		/// </summary>
		protected bool bolNewPage = false;

		/// <summary>
		/// 是否在新的一页开始
		/// </summary>
		public bool NewPage
		{
			get
			{
				return bolNewPage;
			}
			set
			{
				bolNewPage = value;
			}
		}

		/// <summary>
		/// 打印时跟随上下页自动排布
		/// </summary>
		protected PellaZo.Report.PrintDockStyle intPrintDockStyle = PellaZo.Report.PrintDockStyle.None;

		/// <summary>
		/// 打印时跟随上下页自动排布
		/// </summary>
		public PellaZo.Report.PrintDockStyle PrintDockStyle
		{
			get { return intPrintDockStyle ; }
			set { intPrintDockStyle = value ; }
		}

		/// <summary>
		/// Moves the candidate page break (info.Pos) up to this element's absolute top in two
		/// cases. The first is when the element asks to start a new page and its top lies strictly
		/// between the previous break (info.LastPos) and the candidate. The second is when
		/// info.Match accepts its bounds. For example, with LastPos 0 and Pos 1000, a NewPage
		/// element with top 600 sets Pos to 600. Elements hidden at runtime never move the break.
		/// </summary>
		internal virtual void FixPageLine( PellaZo.Report.PageLineInfo info ) 
		{
			if( this.InvisibleAtRuntime ) return ;
			Rectangle myBounds = this.AbsBounds ;
			//是否应该自动分页=>新页开始位置小于当前位置=>修改当前位置
			if( bolNewPage && myBounds.Top > info.LastPos && myBounds.Top < info.Pos )
				info.Pos = myBounds.Top ; 
			else if( info.Match( myBounds ) )
				info.Pos = myBounds.Top ;
		}

		/// <summary>
		/// Runs the same test as FixPageLine, with three differences: every move also needs
		/// info.CanSet to accept the new top, the Match branch applies only when CoverPageLine is
		/// false, and runtime visibility is not checked. The return value tells the caller whether
		/// Pos was changed.
		/// </summary>
		internal bool FixPageLineForNewPage_ConvertPageLine( PellaZo.Report.PageLineInfo info ) 
		{
			Rectangle myBounds = this.AbsBounds ;
			//是否应该自动分页=>新页开始位置小于当前位置=>修改当前位置
			if( bolNewPage && myBounds.Top > info.LastPos && myBounds.Top < info.Pos && info.CanSet( myBounds.Top ) )	
			{
				info.Pos = myBounds.Top ; 
				return true ;
			}
			//只有在不允许覆盖的情况下修改分页线
			else if( !bolCoverPageLine && info.Match( myBounds ) && info.CanSet( myBounds.Top ) )
			{
				info.Pos = myBounds.Top ;
				return true ;
			}
			return false ;
		}
		#endregion

		#region 超级链接
		/// <summary>
		/// Stores the raw link text; the Link getter expands variables in it when printing or
		/// outside design mode.
		/// </summary>
		protected string strLink = null;
		/// <summary>
		/// 超级链接地址
		/// </summary>
		public string Link 
		{
			get
			{ 
				// The cast assumes the owner document is a DesignReportDocument. While printing or
				// at runtime the stored text goes through ExecuteVariableString; in design mode it
				// is returned unchanged. BookMark follows the same rule.
				PellaZo.Report.DesignReportDocument report = ( PellaZo.Report.DesignReportDocument ) this.myOwnerDocument ;
				if( report.Printing || !report.DesignMode ) 
				{
					return report.ExecuteVariableString( strLink );
				}
				return strLink;
			}
			set{ strLink = value ; }
		}

		/// <summary>
		/// 是否有超级链接
		/// </summary>
		public bool HasLink 
		{
			// Reads Link, so at runtime this tests the expanded text rather than the stored one.
			get { return StringFormatHelper.HasContent( Link ); }
		}

		/// <summary>
		/// 预期图像点
		/// </summary>
		public virtual Point[] BorderPoints 
		{
			get 
			{
				// Gives the four corners in the element's own coordinates, starting at the origin
				// rather than at its position.
				return TalneRia.RectangleCommon.To4Points( new Rectangle( 0, 0, this.Width, this.Height ) ) ;
			}
		}

		/// <summary>
		/// 提示文字
		/// </summary>
		public virtual string TipText 
		{
			get
			{
				return this.Link ;
			}
		}
		

		/// <summary>
		/// 书签
		/// </summary>
		protected string strBookMark = null ;
		/// <summary>
		/// 书签
		/// </summary>
		public string BookMark
		{
			get
			{ 
				PellaZo.Report.DesignReportDocument report = ( PellaZo.Report.DesignReportDocument ) this.myOwnerDocument ;
				if( report.Printing || !report.DesignMode ) 
				{
					return report.ExecuteVariableString( strBookMark ) ;
				}
				return strBookMark;
			}
			set{ strBookMark = value ; }
		}

		/// <summary>
		/// 注册元素的超级链接
		/// </summary>
		/// <param name="map"></param>
		/// <returns></returns>
		public virtual bool RegisteLink( TalneRia.HTMLImageMap map , RectangleTransformItem item ) 
		{
			// With no transform item, the whole absolute bounds become a map area. Otherwise only
			// the part inside item.DescRect counts, and only its location goes through
			// UnTransform; the size is kept as intersected. Example: bounds (10,10,50,20) and
			// DescRect (0,0,40,100) give (10,10,30,20). An overlap with zero width or height
			// registers nothing and returns false.
			if( !this.HasLink ) return false ;
			if( item == null ) 
			{
				map.AddRect( this.AbsBounds , this.Link , this.TipText ) ;
				return true ;
			}
			else
			{
				Rectangle r = Rectangle.Intersect( this.AbsBounds , item.DescRect );
				if( r.Width > 0 && r.Height > 0 ) 
				{
					r.Location = item.UnTransform( r.Location );
					map.AddRect( r , this.Link , this.TipText ) ;
					return true ;
				}
				return false ;
			}
		}

		/// <summary>
		/// Writes nothing by default.
		/// </summary>
		internal virtual void WriteHTML( PellaZo.Report.ReportHtmlBuilder myBuilder )
		{
			//不做任何操作
		}

		#endregion

		/// <summary>
		/// 克隆自己
		/// </summary>
		/// <param name="Deeply"></param>
		/// <returns></returns>
		public virtual DesignElement Clone( bool Deeply )
		{
			return null ;
		}

		/// <summary>
		/// 打印设计时的高度
		/// </summary>
		internal int intDesignHeight = 0;

		/// <summary>
		/// 打印设计时的高度
		/// </summary>
		public int DesignHeight
		{
			get
			{
				return intDesignHeight ;
			}
		}

		/// <summary>
		/// 自动映射
		/// </summary>
		/// <param name="Loader"></param>
		public virtual bool LoadProperties( IPropertyPackage Loader )
		{
			// Loads nothing and reports success; FromXML and WriteProperty call these two with a
			// package created by the owner document.
			return true ;
		}

		/// <summary>
		/// 自动映射
		/// </summary>
		/// <param name="Saver"></param>
		public virtual bool SaveProperties( IPropertyPackage Saver )
		{
			return true ;
		}

		/// <summary>
		/// Repaints only while the owner document is running a script. The position and size
		/// setters call this before and after changing bounds, so the element is invalidated once
		/// in its old state and once in its new one.
		/// </summary>
		protected virtual void UIPropertyChange()
		{
			if( myOwnerDocument != null && myOwnerDocument.RunningScript ) 
			{
				this.Invalidate();
			}
		}

		public bool LinkHightlight
		{
			get
			{
				// Returns true only when the document's current object is a DesignLinkElement that
				// has this element as Element1 or Element2.
				if( myOwnerDocument.CurrentObject is DesignLinkElement )
				{
					DesignLinkElement link = myOwnerDocument.CurrentObject as DesignLinkElement ;
					if( link.Element1 == this || link.Element2 == this ) 
						return true ;
				}
				return false ;
			}
		}

		/// <summary>
		/// 是否等于或包含某元素
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		public bool EqualsOrContains( DesignElement element )
		{
			// Identity is checked first; containers then delegate to Contains, passing true.
			if( this == element ) return true ;
			if( this is DesignElementContainer )
				return ( ( DesignElementContainer ) this ).Contains( element , true );
			return false ;
		}

		#region 属性设置

		public virtual object Clone()
		{
			return null ;
		}

		/// <summary>
		/// 有属性改变
		/// </summary>
		public virtual void HandleChange()
		{
			// Notifies the document through RaiseChangeElement; the drag code calls this after
			// moving a parentless element.
			myOwnerDocument.RaiseChangeElement(this);
		}
		/// <summary>
		/// 当自身大小改变时发出
		/// </summary>
		public virtual void HandleResize()
		{
		}

		/// <summary>
		/// 元素被反序列化后被执行
		/// </summary>
		public virtual void AfterLoad()
		{
		}

		/// <summary>
		/// 加入到设计文档后被执行
		/// </summary>
		/// <returns>返回false会取消加入操作</returns>
		public virtual bool InitDesignProperty()
		{
			// The ID becomes TagName followed by the count of elements of this exact runtime type
			// that the parent reports. For example, a count of 2 appends "2". Because the ID
			// setter runs, the document's ResetAll is also called.
			int count = myParent.GetElementsCount( this.GetType() );
			this.ID = TagName + count.ToString() ;
			return true ;
		}

		/// <summary>
		/// 当前对象在容器中的位置索引
		/// </summary>
		public int Index
		{
			get
			{ 
				// Gives -1 when detached. The position in the parent's Items is also the stacking
				// order, since BringToFront appends and SendToBack inserts at 0.
				if( myParent == null ) return -1 ;
				return myParent.Items.IndexOf( this ) ;
			}
		}
		
		//透明
		public virtual bool Transparent
		{
			get
			{
				return false ;
			}
		}

		/// <summary>
		/// 滚动视图到当前对象处
		/// </summary>
		public bool ScrollToView()
		{
			return myOwnerDocument.ScrollToView( this );
		}

		/// <summary>
		/// 使单元失效
		/// </summary>
		public virtual void Invalidate()
		{
			myOwnerDocument.InvalidateElement(this);
		}
		
		/// <summary>
		/// 元素置于顶层
		/// </summary>
		public virtual void BringToFront()
		{
			// Moving the element to the end of the parent's Items is what puts it on top. It is
			// then repainted, the parent re-runs its layout, and a change is raised. A detached
			// element is left unchanged.
			if( myParent != null )
			{
				myParent.Items.Remove(this);
				myParent.Items.Add(this);
				Invalidate();
				myParent.ExecuteLayout();
				myOwnerDocument.RaiseChangeElement(this);
				UIPropertyChange();
			}
		}

		/// <summary>
		/// 单元置于底层
		/// </summary>
		public virtual void SendToBack()
		{
			if( myParent != null )
			{
				myParent.Items.Remove(this);
				// Index 0 is the bottom of the stacking order.
				myParent.Items.Insert(0,this);
				Invalidate();
				myParent.ExecuteLayout();
				myOwnerDocument.RaiseChangeElement(this);
				UIPropertyChange();
			}
		}

		/// <summary>
		/// 删除该元素
		/// </summary>
		public virtual void Delete()
		{	
			// After removal the owner document field is still set, so Invalidate and the delete
			// event still reach the document; the current object is then cleared. Detached
			// elements are ignored.
			if( myParent != null )
			{
				myParent.Items.Remove( this );
				Invalidate();
				myOwnerDocument.RaiseDeleteElement(this);
				myOwnerDocument.SetCurrentObject( null );
			}
		}

		/// <summary>
		/// 序列化的标记名称
		/// </summary>
		public virtual string TagName 
		{
			get
			{
				// Used as the XML element name in SupToXML and as the ID prefix in
				// InitDesignProperty.
				return null ;
			}
		}

		/// <summary>
		/// 该单元加入文档时的唯一性标识，如果该单元被复制或粘贴，这个值日不会变化
		/// </summary>
		protected int intSourceIndex = 0;

		/// <summary>
		/// 该单元加入文档时的唯一性标识，如果该单元被复制或粘贴，这个值日不会变化
		/// </summary>
		public int SourceIndex
		{
			get
			{
				return this.intSourceIndex ;
			}
		}

		/// <summary>
		/// Replaces the index that the OwnerDocument setter generated.
		/// </summary>
		internal void SetSourceIndex( int index )
		{
			this.intSourceIndex = index ;
		}

		/// <summary>
		/// 所属的设计文档
		/// </summary>
		protected DesignDocument myOwnerDocument = null;
		/// <summary>
		/// 所属的设计文档
		/// </summary>
		public virtual DesignDocument OwnerDocument
		{
			get
			{
				return myOwnerDocument;
			}
			set
			{
				// Assigning a non-null document draws a fresh index from CreateSourceIndex each
				// time. The Parent setter writes the field directly and keeps the existing index.
				myOwnerDocument = value;
				if( myOwnerDocument != null )
					this.intSourceIndex = myOwnerDocument.CreateSourceIndex();
			}
		}

		/// <summary>
		/// 是否需要拖动的标题
		/// </summary>
		public virtual bool NeedDragBar 
		{
			get { return false ; }
		}

		/// <summary>
		/// 唯一性标识
		/// </summary>
		protected string strID = null;
		/// <summary>
		/// 唯一性标识
		/// </summary>
		public virtual string ID
		{
			get
			{
				return strID;
			}
			set
			{
				// Calls ResetAll on the owner document on every assignment, even when the value is
				// unchanged, so a document must be attached.
				strID = value;
				this.myOwnerDocument.ResetAll();
			}
		}

		/// <summary>
		/// 标签文本
		/// </summary>
		public virtual string LabelText
		{
			get
			{
				return strID;
			}
		}

		/// <summary>
		/// 最大宽度
		/// </summary>
		public virtual int MaxWidth
		{
			get
			{
				// A value of 0 means no upper limit in FixSize; the minimum properties default to
				// 10.
				return 0;
			}
		}
		/// <summary>
		/// 最小宽度
		/// </summary>
		public virtual int MinWidth
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// 最大高度
		/// </summary>
		public virtual int MaxHeight
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// 最小高度
		/// </summary>
		public virtual int MinHeight
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// 修正结点
		/// </summary>
		/// <param name="mySize"></param>
		public virtual Size FixSize( Size mySize )
		{
			// The maximum is applied before the minimum, so if a subclass sets a maximum below its
			// minimum, the minimum wins. A limit of 0 or less is ignored. With the base limits,
			// (5, 200) becomes (10, 200).
			if( MaxWidth > 0 && mySize.Width > MaxWidth )
				mySize.Width = MaxWidth ;
			if( MinWidth > 0 && mySize.Width < MinWidth )
				mySize.Width = MinWidth ;
			if( MaxHeight > 0 && mySize.Height > MaxHeight )
				mySize.Height = MaxHeight ;
			if( MinHeight > 0 && mySize.Height < MinHeight )
				mySize.Height = MinHeight ;
			return mySize ;
		}

		/// <summary>
		/// 是否当前对象
		/// </summary>
		public bool IsCurrent 
		{
			get
			{
				return myOwnerDocument.CurrentObject == this ;
			}
		}

		/// <summary>
		/// 是否能够改变大小
		/// </summary>
		protected bool bolCanResize = true;

		/// <summary>
		/// 是否能够移动
		/// </summary>
		protected bool bolCanMove = true;

		/// <summary>
		/// 是否选中
		/// </summary>
		protected bool bolSelected = false;

		/// <summary>
		/// 是否选中
		/// </summary>
		public virtual bool Selected
		{
			get
			{
				return bolSelected;
			}
			set
			{
				// Selecting sets HasSelection on every ancestor; deselecting does not clear it.
				bolSelected = value;
				if( bolSelected )
				{
					for( DesignElementContainer p = this.Parent ; p != null ; p = p.Parent )
						p.HasSelection = true ;
				}
			}
		}
		
		/// <summary>
		/// 设计模式
		/// </summary>
		public virtual bool DesignMode
		{
			get
			{
				// A detached element reports design mode; the setter ignores assignments.
				return myOwnerDocument == null ?true:myOwnerDocument.DesignMode;
			}
			set
			{
				//不允许设置
			}
		}

		/// <summary>
		/// 是否可见
		/// </summary>
		protected bool bolVisible = true;

		/// <summary>
		/// 是否可见
		/// </summary>
		public bool Visible
		{
			get
			{
				return bolVisible;
			}
			set
			{
				bolVisible = value;
			}
		}

		public virtual int LayerGroup 
		{
			get { return 0 ;}
		}

		#region 控制关系便利

		/// <summary>
		/// 拥有父容器
		/// </summary>
		protected DesignElementContainer myParent = null;
		/// <summary>
		/// 拥有父容器
		/// </summary>
		public DesignElementContainer Parent
		{
			get
			{
				return myParent;
			}
			set
			{
				// Copies the parent's owner document straight into the field, without drawing a
				// new source index.
				myParent = value;
				myOwnerDocument = this.myParent.OwnerDocument ;
			}
		}

		/// <summary>
		/// 获取指定类型的同类父结点
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public DesignElement GetTypedParent( Type t )
		{
			if( t == null ) return null ;
			// The walk starts at this element, so it is returned when its own type is t. Only
			// exact type matches count, not subclasses.
			for( DesignElement parent = this ; parent != null ; parent = parent.Parent )
			{
				if( t.Equals( parent.GetType() ) ) 
					return parent ;
			}
			return null ;
		}

		/// <summary>
		/// 获取直接父结点和同所属文档的根结点之间的那些结点
		/// </summary>
		/// <returns></returns>
		public DesignElementList GetParentList()
		{
			DesignElementList list = new DesignElementList();
			// Lists ancestors nearest first, up to the root, and stops if the chain loops back to
			// this element.
			for( DesignElementContainer parent = myParent; parent != null && parent != this ; parent = parent.Parent )
				list.Add( parent );
			return list ;
		}

		#endregion
		#region 序列化和反序列化
		/// <summary>
		/// 从Xml序列化
		/// </summary>
		/// <param name="RootElement"></param>
		/// <returns></returns>
		public virtual bool FromXML( System.Xml.XmlElement RootElement )
		{
			// Wraps the XML element in a property package for LoadProperties. LoadProperties'
			// result is ignored, and true is returned.
			XMLPropertyPackage saver = myOwnerDocument.CreateXMLPropertyPackage( RootElement ) ;
			this.LoadProperties( saver ) ;
			return true ;
		}

		/// <summary>
		/// 序列化出自己和自己的子集合到Xml
		/// </summary>
		/// <param name="RootElement"></param>
		/// <returns></returns>
		public virtual bool SupToXML( System.Xml.XmlElement RootElement )
		{
			// Creates a child element named TagName, records the source index as the "sourceindex"
			// attribute, then lets ToXML fill it in.
			System.Xml.XmlElement myElement=RootElement.OwnerDocument.CreateElement(TagName);
			RootElement.AppendChild(myElement);
			myElement.SetAttribute("sourceindex" , this.intSourceIndex.ToString() ) ;
			return this.ToXML( myElement ) ;
		}

		/// <summary>
		/// 序列化出自己到Xml
		/// </summary>
		/// <param name="RootElement"></param>
		/// <returns></returns>
		public virtual bool ToXML( System.Xml.XmlElement RootElement )
		{
			WriteProperty( RootElement );
			return true ;
		}

		/// <summary>
		/// 写属性集
		/// </summary>
		/// <param name="RootElement"></param>
		protected void WriteProperty( System.Xml.XmlElement RootElement )
		{
			// After SaveProperties, the document gets an AfterWriteXMLProperty call for the same
			// XML element and this element.
			XMLPropertyPackage saver = myOwnerDocument.CreateXMLPropertyPackage( RootElement ) ;
			this.SaveProperties( saver ) ;
			myOwnerDocument.AfterWriteXMLProperty( RootElement , this );
		}

		#endregion 	

		/// <summary>
		/// 位置尺寸
		/// </summary>
		protected Rectangle myBounds=Rectangle.Empty;

		/// <summary>
		/// 位置尺寸
		/// </summary>
		public virtual Rectangle Bounds 
		{
			get
			{
				return myBounds;
			}
			set 
			{
				if( !this.myBounds.Equals( value ) )
				{
					this.UIPropertyChange();
					myBounds = value ;
					myBounds.Location = value.Location ;
					OnLocationChange();
					// The size is clamped after the move has been reported. Resize runs only when
					// clamping altered the requested size, and it sees the clamped size already in
					// myBounds.
					Size mySize = FixSize( value.Size );
					// With the base limits, assigning (0,0,5,40) stores that rectangle and reports
					// the move. FixSize then gives (10,40), which differs from the stored size, so
					// the width becomes 10 and Resize runs.
					if( mySize.Width != myBounds.Width || mySize.Height != myBounds.Height )
					{
						this.myBounds.Size = mySize ;
						Resize();
					}
					this.UIPropertyChange();
				}
			}
		}
		
		/// <summary>
		/// Clamps and stores the size without repainting or calling Resize, leaving the location
		/// alone. Returns whether the size changed.
		/// </summary>
		internal bool InnerSetSize( int vWidth , int vHeight )
		{
			Size mySize = FixSize( new Size( vWidth , vHeight ) );
			if( !myBounds.Size.Equals( mySize ) )
			{
				myBounds.Size = FixSize( new Size( vWidth , vHeight ) );
				return true ;
			}
			return false ;
		}

		/// <summary>
		/// Stores the rectangle as given, with no clamping, repaint or location event.
		/// </summary>
		public void SetBoundsImpl( Rectangle rect ) 
		{
			myBounds = rect ;
		}

		/// <summary>
		/// 绝对位置左边横座标
		/// </summary>
		public int AbsLeft
		{
			get
			{
				// Adds each ancestor's Left plus ClientLeft. A child at Left 5 inside a container
				// at Left 100 with ClientLeft 10 gives 115.
				int retval = Left;
				for( DesignElementContainer p = myParent; p != null ; p=p.Parent ) 
				{
					retval += p.Left + p.ClientLeft ;
				}
				return retval;
			}
		}

		/// <summary>
		/// 绝对位置上边的纵座标
		/// </summary>
		public int AbsTop 
		{
			get
			{
				int retval = Top;
				for( DesignElementContainer p = myParent; p != null ; p=p.Parent ) 
				{
					retval += p.Top + p.ClientTop ;
				}
				return retval;
			}
		}

		/// <summary>
		/// 绝对位置范围
		/// </summary>
		public Rectangle AbsBounds 
		{
			get
			{
				// Applies the same ancestor sums to both axes and keeps the size. It starts from
				// Bounds, so overrides of Bounds are respected.
				Rectangle newBounds = this.Bounds;
				for( DesignElementContainer p = myParent; p != null ; p=p.Parent ) 
				{
					newBounds.X += p.Left + p.ClientLeft ;
					newBounds.Y += p.Top + p.ClientTop ;
				}
				return newBounds;
			}
		}

		/// <summary>
		/// 左边横座标
		/// </summary>
		public virtual int Left
		{
			get
			{
				return myBounds.Left;
			}
			set 
			{
				// Left, Top and Location apply no clamping and do not check for an unchanged
				// value.
				UIPropertyChange();
				myBounds.X = value;
				OnLocationChange();
				UIPropertyChange();
			}
		}

		/// <summary>
		/// 上边的纵座标
		/// </summary>
		public virtual int Top 
		{
			get 
			{
				return myBounds.Top;
			}
			set 
			{
				UIPropertyChange();
				myBounds.Y = value;
				OnLocationChange();
				UIPropertyChange();
			}
		}
		
		/// <summary>
		/// 左上角的位置
		/// </summary>
		public virtual Point Location 
		{
			get
			{
				return myBounds.Location ;
			}
			set
			{
				UIPropertyChange();
				myBounds.Location = value;
				OnLocationChange();
				UIPropertyChange();
			}
		}
		
		/// <summary>
		/// 移动指定的偏移量
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		public virtual void Offset( int dx , int dy )
		{
			UIPropertyChange();
			myBounds.Offset( dx , dy );
			OnLocationChange();
			UIPropertyChange();
		}

		/// <summary>
		/// 移动指定的偏移量
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		public virtual void InnerOffset( int dx , int dy )
		{
			// Shifts the bounds with no repaint and no location event.
			myBounds.Offset( dx , dy );
		}

		/// <summary>
		/// 主触发位置变化时发生的事件
		/// </summary>
		public virtual void OnLocationChange()
		{
			// A detached element reports nothing.
			if( myOwnerDocument != null )
				myOwnerDocument.ElementLocationChange( this ) ;
		}

		/// <summary>
		/// 宽度
		/// </summary>
		public virtual int Width 
		{
			get 
			{
				return myBounds.Width;
			}
			set 
			{
				// Clamps the width by passing a dummy height of 1 and using only the width of the
				// result; with the base minimum, 3 becomes 10. Resize runs only when the clamped
				// width differs from the current one.
				int wValue=FixSize(new Size(value,1)).Width;
				if(myBounds.Width!=wValue)
				{
					UIPropertyChange();
					myBounds.Width=wValue;
					Resize();
					UIPropertyChange();
				}
			}
		}
		
		/// <summary>
		/// 高度
		/// </summary>
		public virtual int Height 
		{
			get
			{
				return myBounds.Height;
			}
			set 
			{
				// Height is clamped the same way, with a dummy width of 1.
				int hValue=FixSize(new Size(1,value)).Height;
				if(myBounds.Height!=hValue) 
				{
					myBounds.Height=hValue;
					Resize();
					UIPropertyChange();
				}
			}
		}

		/// <summary>
		/// 最右边距
		/// </summary>
		public virtual int Right 
		{
			get
			{
				return myBounds.Right ;
			}
			set 
			{
				// Changes the width, not the position: with Left 20, setting Right to 120 gives
				// Width 100. Bottom works the same way through Height.
				Width = value-myBounds.Left ;
			}
		}
		
		/// <summary>
		/// 最下边距
		/// </summary>
		public virtual int Bottom 
		{
			get
			{
				return myBounds.Bottom;
			}
			set
			{
				Height = value - myBounds.Top ;
			}
		}

		//在运行时刻不可见
		public virtual bool InvisibleAtRuntime 
		{
			// FixPageLine skips elements that report true here.
			get { return false ; }
		}

		/// <summary>
		/// 刷新自己的尺寸
		/// </summary>
		public virtual bool RefreshSize()
		{
			// A null Graphics skips the refresh and returns false.
			Graphics g = myOwnerDocument.CreateGraphics();
			// The Graphics is disposed right after the overload returns, so overrides of
			// RefreshSize(Graphics) must not keep it.
			bool result = false ;
			if( g != null ) result = this.RefreshSize( g );
			if( g != null ) g.Dispose();
			return result ;
		}
		/// <summary>
		/// 刷新自己的尺寸
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public virtual bool RefreshSize( Graphics g )
		{
			// Reports success without measuring anything.
			return true ;
		}

		/// <summary>
		/// 当大小修改被执行
		/// </summary>
		public virtual void Resize()
		{
		}
		#endregion

		#region 事件处理

		/// <summary>
		/// 检测一点是否在里面
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public virtual bool TestPoint( int x , int y )
		{
			// Hits nothing by default.
			return false;
		}

		/// <summary>
		/// 是否和某区域相交
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public virtual bool IntersectsWith( Rectangle rect )
		{
			// Compares Bounds, which is relative to the parent, not AbsBounds.
			return this.Bounds.IntersectsWith( rect ) ;
		}

		/// <summary>
		/// 选中状态修改时同被执行
		/// </summary>
		public virtual void SelectStateChanged()
		{
		}

		/// <summary>
		/// 鼠标按下
		/// </summary>
		/// <param name="e"></param>
		public virtual bool HandleMouseDown( DesignEventArgs e )
		{
			DragRectangle myDragRect = CreateDragRectangle() ;
			myDragRect.DragHit(e.X,e.Y);
			// Returns false, so the press is not treated as handled.
			return false ;
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="e"></param>
		public virtual bool HandleMouseMove(DesignEventArgs e)
		{
			return false ;
		}

		/// <summary>
		/// 鼠标抬起
		/// </summary>
		/// <param name="e"></param>
		public virtual bool HandleMouseUp(DesignEventArgs e)
		{
			return false ;
		}

		/// <summary>
		/// 鼠标点击
		/// </summary>
		/// <param name="e"></param>
		public virtual bool HandleClick(DesignEventArgs e)
		{
			return false ;
		}

		/// <summary>
		/// 鼠标双击
		/// </summary>
		/// <param name="e"></param>
		public virtual bool HandleDblClick(DesignEventArgs e)
		{
			return false;
		}

		/// <summary>
		/// 键盘按下
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public virtual bool HandleKeyDown( DesignEventArgs e )
		{
			return false ;
		}

		#region 亮显

		/// <summary>
		/// 亮显
		/// </summary>
		protected bool bolHightLight = false;

		/// <summary>
		/// 亮显
		/// </summary>
		public bool HightLight
		{
			get
			{
				return bolHightLight ;
			}
			set 
			{
				bolHightLight = value ;
			}
		}

		#endregion

		#endregion

		#region 显示

		/// <summary>
		/// 刷新
		/// </summary>
		/// <param name="e"></param>
		public virtual bool RefreshView( DesignPaintEventArgs e )
		{
			// Draws the selection frame only outside runtime for selected elements. The frame is
			// in local coordinates from CreateDragRectangle, and Focus marks the current object.
			if( !myOwnerDocument.Runtime && bolSelected )
			{
				DragRectangle rect = CreateDragRectangle() ;
				rect.Focus = this.IsCurrent ;
				rect.RefreshView( e.Graphics );
			}
			return true ;
		}

		/// <summary>
		/// 创建图像
		/// </summary>
		/// <param name="ScaleRate">缩放比例</param>
		/// <param name="BlankMargin">空白边距</param>
		/// <returns></returns>
		public virtual Bitmap CreateBMP( float ScaleRate , int BlankMargin )
		{
			// The bitmap is the absolute bounds scaled, plus BlankMargin on every side: 200x100 at
			// scale 0.5 with margin 10 gives 120x70. The translation is appended before the scale,
			// so it is in unscaled units, and BlankMargin / ScaleRate becomes BlankMargin pixels
			// after scaling. An empty or inverted rectangle returns null. The caller owns the
			// bitmap.
			Rectangle r = this.AbsBounds ;
			if( r.Width > 0 && r.Height > 0 )
			{
				Bitmap bmp = new Bitmap( 
					(int)( r.Width * ScaleRate) + BlankMargin * 2, 
					(int)( r.Height * ScaleRate ) + BlankMargin * 2 ) ;
				using( Graphics g = Graphics.FromImage( bmp ) ) 
				{
					g.Clear( Color.White ) ;
					g.TranslateTransform(  
						(int)( -r.Left + BlankMargin / ScaleRate ),  
						(int)( -r.Top + BlankMargin / ScaleRate ), 
						System.Drawing.Drawing2D.MatrixOrder.Append  
						) ;
					g.ScaleTransform(ScaleRate , ScaleRate , System.Drawing.Drawing2D.MatrixOrder.Append) ;
					DesignPaintEventArgs e = new DesignPaintEventArgs( g , r ) ;
					this.RefreshView( e );
				}
				return bmp ;
			}
			return null ;
		}
	
		#region 关于定位和尺寸计算

		/// <summary>
		/// 获取在屏幕上的某相对位置
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		internal Point LocationToScreen( int x , int y )
		{
			// Adds the document's screen location to the absolute position and the offset, without
			// applying the view scale, unlike BoundsInScreen.
			return new Point( myOwnerDocument.LocationInScreen.X + AbsLeft + x , myOwnerDocument.LocationInScreen.Y + AbsTop + y) ;
		}

		/// <summary>
		/// 获取在屏幕中的尺寸范围
		/// </summary>
		public virtual Rectangle BoundsInScreen
		{
			get
			{
				Rectangle r = this.AbsBounds ;
				// Scales first and then shifts by the document's screen location, because that
				// offset is already in screen pixels.
				r = myOwnerDocument.ViewScale.Transform( r );
				r.Offset( myOwnerDocument.LocationInScreen );
				return r ;
			}
		}

		/// <summary>
		/// 获取左上角在屏幕中的位置
		/// </summary>
		public virtual Point LocationInScreen
		{
			get
			{
				Point loc = new Point( AbsLeft , AbsTop );
				loc = myOwnerDocument.ViewScale.Transform( loc );
				loc.Offset( myOwnerDocument.LocationInScreen.X , myOwnerDocument.LocationInScreen.Y );
				return loc ;
			}
		}

		#endregion

		/// <summary>
		/// 创建拖动区域集合
		/// </summary>
		/// <returns></returns>
		protected virtual DragRectangle CreateDragRectangle()
		{
			// Built in local coordinates at the origin and sized from the raw bounds.
			return new DragRectangle( new Rectangle( 0 , 0 , this.myBounds.Width, this.myBounds.Height ) , true ) ;
		}

		#endregion

		public virtual DesignElementList Items
		{
			get
			{
				// Returns null because a plain element has no children.
				return null ;
			}
		}

		#region 族对齐方式

		/// <summary>
		/// 和栅格对齐
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		protected Rectangle AlignGridBounds( Rectangle rect ) 
		{
			// Snaps only when the parent has a grid. Position and size are each snapped only if
			// the matching document flag is on; otherwise the rectangle comes back unchanged.
			if( myParent != null && myParent.Grid != null ) 
			{
				if( myOwnerDocument.AlignPositionToGrid ) 
					rect.Location = myParent.Grid.AlignToGrid( rect.Location );
				if( myOwnerDocument.AlignSizeToGrid )
					rect.Size = myParent.Grid.AlignSizetoGrid( rect.Size ) ;
			}
			return rect ;
		}
		#endregion

		#region 鼠标拖动
		/// <summary>
		/// 拉拽鼠标
		/// </summary>
		/// <param name="DragStyle"></param>
		internal bool CaptureMouseMove( int DragStyle )
		{
			// mc.Tag carries the drag style to the reversible-draw callback, which previews dashed
			// frames in screen coordinates. When the capture succeeds, the move in screen pixels
			// is converted to document units through ViewScale.UnTransform before being applied.
			// Either way the method returns true.
			Windows32.MouseCapturer mc = myOwnerDocument.CreateMouseCapturer();
			mc.Tag = DragStyle;
			mc.ReversibleDrawCallback += new EventHandler( mc_ReversibleDrawCallback );
			if( mc.CaptureMouseMove() )
			{
				Size moveSize=mc.MoveSize;
				moveSize = myOwnerDocument.ViewScale.UnTransform( moveSize );
				//对所有选择状态元素进行移动
				if( myParent != null && myParent != this )
				{
					// Every selected sibling, including this element, moves together, and the
					// parent re-runs its layout once after the loop.
					foreach( DesignElement element in myParent.Items )
					{
						if( element.Selected ) 
						{
							element.Invalidate();
							Rectangle newBounds = element.Bounds;
							// Assigning Bounds means each result is clamped by FixSize and
							// reported. The grid used is this element's parent's, which is the
							// shared parent here.
							element.Bounds = this.AlignGridBounds( DragRectangle.CalcuteDragRectangle( moveSize.Width , moveSize.Height , (int)mc.Tag , newBounds) );
							element.RefreshSize();
							element.Invalidate();
						}
					}
					myParent.ExecuteLayout();
				}
				else 
				{
					this.Invalidate();
					this.Bounds = this.AlignGridBounds( DragRectangle.CalcuteDragRectangle( moveSize.Width , moveSize.Height , (int)mc.Tag , this.Bounds ) );
					RefreshSize();
					this.Invalidate();
					this.HandleChange();
				}
				// The document is marked modified only after a completed drag.
				myOwnerDocument.Modified = true ;
				myOwnerDocument.RaiseChangeElement(this);
			}
			return true;
		}

		/// <summary>
		/// Previews the drag in screen pixels. The size is converted to document units for FixSize
		/// and back, so the frame shows the same clamping the final Bounds assignment will apply.
		/// DrawReversibleFrame draws a reversible frame, so drawing the same frame again restores
		/// the screen.
		/// </summary>
		private void mc_ReversibleDrawCallback(object sender, EventArgs e)
		{
			Windows32.MouseCapturer mc = (Windows32.MouseCapturer)sender;
			if( myParent != null && myParent != this )
			{
				foreach( DesignElement element in myParent.Items )
				{
					if( element.Selected ) 
					{
						Rectangle newBounds=DragRectangle.CalcuteDragRectangle(mc.CurrentPosition.X-mc.StartPosition.X,mc.CurrentPosition.Y-mc.StartPosition.Y,(int)mc.Tag,element.BoundsInScreen);
						Size newSize = myOwnerDocument.ViewScale.UnTransform( newBounds.Size );
						newSize = element.FixSize( newSize );
						newSize = myOwnerDocument.ViewScale.Transform( newSize  );
						newBounds.Size = newSize ;
						System.Windows.Forms.ControlPaint.DrawReversibleFrame( newBounds , Color.SkyBlue , System.Windows.Forms.FrameStyle.Dashed );
					}
				}
			}
			else
			{
				Rectangle newBounds=DragRectangle.CalcuteDragRectangle(mc.CurrentPosition.X-mc.StartPosition.X,mc.CurrentPosition.Y-mc.StartPosition.Y,(int)mc.Tag,this.BoundsInScreen);
				Size newSize = myOwnerDocument.ViewScale.UnTransform( newBounds.Size );
				newSize = FixSize( newSize );
				newSize = myOwnerDocument.ViewScale.Transform( newSize  );
				newBounds.Size = newSize ;
				System.Windows.Forms.ControlPaint.DrawReversibleFrame(newBounds,Color.SkyBlue,System.Windows.Forms.FrameStyle.Dashed);
			}
		}
		#endregion
	}
}
