/*
 * Rectangular element with four non-negative margins that mark out a client area inside its
 * bounds. Painting fills the border background, lets subclasses draw in CustomDraw, then draws the
 * border outline and, in design mode, the selection frame. In design mode a hit on a selected
 * element's drag rectangle changes the cursor when the mouse moves and starts a drag capture when
 * it is pressed. Bounds are read from and written to a property package under the keys left, top,
 * width and height.
 */
using System;
using System.Drawing;
using TalvaRia;

namespace ZenviVio
{
	/// <summary>
	/// 矩形
	/// </summary>
	public class DesignRectangleElement : DesignElement
	{
		/// <summary>
		/// One shared static font, taken from the WinForms control default.
		/// </summary>
		public static Font DefaultFont = System.Windows.Forms.Control.DefaultFont;

		/// <summary>
		/// 左边空白
		/// </summary>
		protected int intLeftMargin = 0;

		/// <summary>
		/// 左边空白
		/// </summary>
		public int LeftMargin
		{
			get
			{
				return intLeftMargin;
			}
			set
			{
				// Negative values are silently ignored, and setting a margin neither resizes nor
				// repaints the element.
				if( value >= 0)
					intLeftMargin = value;
			}
		}

		/// <summary>
		/// 上边空白
		/// </summary>
		protected int intTopMargin = 0;

		/// <summary>
		/// 上边空白
		/// </summary>
		public int TopMargin
		{
			get
			{
				return intTopMargin;
			}
			set
			{
				if( value >= 0)
					intTopMargin = value;
			}
		}

		/// <summary>
		/// 右边空白
		/// </summary>
		protected int intRightMargin = 0;

		/// <summary>
		/// 右边空白
		/// </summary>
		public int RightMargin
		{
			get
			{
				return intRightMargin;
			}
			set
			{
				if( value >= 0)
					intRightMargin = value;
			}
		}
		/// <summary>
		/// 底部空白
		/// </summary>
		protected int intBottomMargin = 0;

		/// <summary>
		/// 底部空白
		/// </summary>
		public int BottomMargin
		{
			get
			{
				return intBottomMargin;
			}
			set
			{
				if( value >= 0)
					intBottomMargin = value;
			}
		}

		/// <summary>
		/// 内容横座标
		/// </summary>
		public virtual int ClientLeft
		{
			get
			{
				return intLeftMargin ;
			}
		}

		/// <summary>
		/// 内容纵座标
		/// </summary>
		public virtual int ClientTop
		{
			get
			{
				return intTopMargin ;
			}
		}

		/// <summary>
		/// 内容宽度
		/// </summary>
		public virtual int ClientWidth
		{
			get
			{
				// Width 100 with margins 5 and 10 gives 85; the result goes negative if the
				// margins exceed the width.
				return myBounds.Width - intLeftMargin - intRightMargin ;
			}
			set
			{
				// Goes through Width, so clamping and Resize apply.
				Width = value + intLeftMargin + intRightMargin ;
			}

		}

		/// <summary>
		/// 内容高度
		/// </summary>
		public virtual int ClientHeight
		{
			get
			{
				return myBounds.Height - intTopMargin - intBottomMargin ;
			}
			set
			{
				Height = value + intTopMargin + intBottomMargin ;
			}
		}

		/// <summary>
		/// 内容尺寸
		/// </summary>
		/// <param name="w"></param>
		/// <param name="h"></param>
		protected virtual void SetClientSize( int w , int h ) 
		{
			// Writes myBounds directly, bypassing FixSize, Resize and repainting; a non-positive
			// argument leaves that dimension unchanged.
			if( w > 0 ) myBounds.Width = w + intLeftMargin + intRightMargin;
			if( h > 0 ) myBounds.Height = h + intTopMargin + intBottomMargin;
		}

		/// <summary>
		/// 改变大小
		/// </summary>
		/// <param name="dWidth"></param>
		/// <param name="dHeight"></param>
		public void ChangeSize( int dWidth , int dHeight ) 
		{
			// Goes through Bounds, so the new size is clamped and the change is reported.
			Bounds = new Rectangle( this.myBounds.X , 
				this.myBounds.Y , 
				this.myBounds.Width + dWidth , 
				this.myBounds.Height + dHeight );
		}

		/// <summary>
		/// 客户端矩形框
		/// </summary>
		public virtual System.Drawing.Rectangle ClientRectangle
		{
			get
			{
				return new System.Drawing.Rectangle( ClientLeft , ClientTop , ClientWidth , ClientHeight ) ;
			}
		}

		/// <summary>
		/// 获取客户端再屏幕上的位置
		/// </summary>
		public virtual System.Drawing.Rectangle ClientBoundsInScreen
		{
			get
			{
				// The client rectangle starts in local coordinates; it is shifted to absolute
				// position, then scaled, then moved to the screen.
				Rectangle mClientBounds = this.ClientRectangle ;
				mClientBounds.Offset( this.AbsLeft , this.AbsTop );
				mClientBounds = myOwnerDocument.ViewScale.Transform( mClientBounds );
				mClientBounds.Offset( myOwnerDocument.LocationInScreen );
				return mClientBounds;
			}
		}

		/// <summary>
		/// 解析尺寸位置信息
		/// </summary>
		/// <param name="items"></param>
		public void ReadBounds( IPropertyPackage items )
		{
			// Only keys the package marks as modified overwrite the current values. The size is
			// then clamped, and the result is recorded in DesignHeight.
			if( items.HasModified( "left" ) )  myBounds.X = items.GetInteger("left" , 0 );
			if( items.HasModified( "top" ) )   myBounds.Y = items.GetInteger("top" , 0 );
			if( items.HasModified( "width" ) )   myBounds.Width = items.GetInteger("width" , 100) ;
			if( items.HasModified( "height" ) )  myBounds.Height = items.GetInteger("height" , 100) ;
			myBounds.Size=FixSize( myBounds.Size );
			this.intDesignHeight = myBounds.Height ;
		}

		/// <summary>
		/// 写入尺寸信息
		/// </summary>
		/// <param name="items"></param>
		public void WriteBounds( IPropertyPackage items )
		{
			// The third arguments match the defaults that ReadBounds passes to GetInteger.
			items.SetInteger("left" , myBounds.Left , 0 );
			items.SetInteger("top" , myBounds.Top , 0);
			items.SetInteger("width" , myBounds.Width , 100);
			items.SetInteger("height" , myBounds.Height , 100);
		}
		/// <summary>
		/// 是否透明
		/// </summary>
		public override bool Transparent 
		{
			get 
			{
				// Transparent only when a border exists and its back colour's alpha is below 255.
				if( myBorder == null ) return false ;
				else if( myBorder.BackColor.A != 255 ) return true ;
				else return false ;
			}
		}
		/// <summary>
		/// 描边
		/// </summary>
		protected ElementBorder myBorder = null;
		/// <summary>
		/// 描边
		/// </summary>
		public ElementBorder Border
		{
			get
			{
				return myBorder;
			}
			set
			{
				myBorder = value;
			}
		}
		/// <summary>
		/// 检测是否在单元里面
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public override bool TestPoint(int x, int y)
		{
			// Tests parent-relative bounds.
			return myBounds.Contains(x,y);
		}
		
		/// <summary>
		/// 刷新显示
		/// </summary>
		/// <param name="e"></param>
		public override bool RefreshView(DesignPaintEventArgs e)
		{
			// The order is background fill (skipped when the document's InvalidateForBorder is
			// set), CustomDraw, outline, then selection frame, so the outline is drawn over the
			// content. The selection frame uses e.ViewBounds, which defaults to the absolute
			// bounds.
			if( e.ViewBounds.IsEmpty ) 
				e.ViewBounds = this.AbsBounds ;
			if( myBorder != null && !myOwnerDocument.InvalidateForBorder )
				myBorder.Fill( e ) ;
			CustomDraw( e );
			if( myBorder != null )
				myBorder.Draw( e );
			if( !myOwnerDocument.Runtime && Selected && this.DesignMode )
			{
				DragRectangle rect = new DragRectangle(e.ViewBounds, true);
				rect.Focus = this.IsCurrent;
				rect.RefreshView(e.Graphics);
			}
			return true;
		}
		
		/// <summary>
		/// Hook for subclass content, drawn between the fill and the outline.
		/// </summary>
		protected virtual void CustomDraw( DesignPaintEventArgs e )
		{
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="e"></param>
		public override bool HandleMouseMove(DesignEventArgs e)
		{
			// Acts only for a selected element in design mode whose parent is absent or not
			// locked. A hit result of -2 leaves the cursor alone, and the method always returns
			// false.
			if( DesignMode && Selected )
				if( this.myParent == null || !this.myParent.Lock )
				{
					int DragStyle = GetDragHit(e.X, e.Y);
					if( DragStyle != -2 ) 
						e.Cursor = DragRectangle.GetMouseCursor(DragStyle);
				}
			return false;
		}

		protected virtual int GetDragHit( int x , int y ) 
		{
			// Copies CanMove and CanResize onto the drag rectangle before hit-testing; -2 is also
			// returned when no drag rectangle is created.
			DragRectangle dragRect = CreateDragRectangle() ;
			if( dragRect == null ) return -2 ;
			else
			{
				dragRect.CanMove = bolCanMove ;
				dragRect.CanResize = bolCanResize ;
				return dragRect.DragHit( x , y ) ;
			}
		}

		/// <summary>
		/// 鼠标按下
		/// </summary>
		/// <param name="e"></param>
		public override bool HandleMouseDown(DesignEventArgs e)
		{
			// A hit starts a drag capture only when there is a parent, but still returns true
			// without one. Otherwise, or when the document's MouseDragMove flag is set, the base
			// handler runs.
			if( DesignMode && Selected && !myOwnerDocument.MouseDragMove )
			{
				int DragStyle=GetDragHit(e.X,e.Y);
				if( DragStyle != -2 ) 
				{
					if( myParent != null )
						CaptureMouseMove( DragStyle );
					return true ;
				}
			}
			return base.HandleMouseDown( e ) ;
		}
	}
}
