/*
 * Wraps a bound ScrollableControl so the virtual control can read and set its auto-scroll
 * settings, convert points between client and view coordinates, and bring a rectangle into sight.
 * BindControl stores the control in myScrollControl and passes it to the base. For a
 * BorderUserControl it also hooks the control's Scroll event, so that the control's scrolling
 * raises this object's Scroll. MoveScrollPos and ScrollToView both move the view through the
 * AutoScrollPosition setter. With no control bound, the auto-scroll getters return false or empty
 * values and their setters do nothing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace JalroRia
{
	public class ScrollableVirtualControlBase:VirtualControlBaseExt
	{
		private EventHandler _Scroll = null;

		[Category("行为"), 
		 Description("滚动事件。")]
		public event EventHandler Scroll
		{
			add
			{
				this._Scroll += value;
			}
			remove
			{
				this._Scroll -= value;
			}
		}

		/// <summary>
		/// 触发滚动事件
		/// </summary>
		protected virtual void OnScroll()
		{
			if (this._Scroll != null)
				this._Scroll(this, null);
		}

		protected ScrollableControl myScrollControl = null;

		/// <summary>
		/// 当绑定的控件发生变化时，执行一些操作
		/// </summary>
		public override void ReBind()
		{
			this.BindControl = this.myScrollControl;
		}

		private void InnerOnScroll(object sender, EventArgs e)
		{
			this.OnScroll();
		}

		/// <summary>
		/// 绑定要控制的控件
		/// </summary>
		public ScrollableControl BindControl
		{
			get
			{
				return this.myScrollControl;
			}
			set
			{
				// The previous control is unhooked first, so re-binding never adds a second
				// subscription. A new delegate over the same method and target compares equal, so
				// the removal finds the earlier one.
				if (this.myScrollControl is BorderUserControl)
					((BorderUserControl)this.myScrollControl).Scroll -= new EventHandler(InnerOnScroll);

				// The base gets the control before the field is updated, and OnAfterBindControl
				// runs only after both are set.
				base.BindControl = value;

				this.myScrollControl = value;

				if (this.myScrollControl is BorderUserControl)
				{
					BorderUserControl _tmpc = (BorderUserControl)this.myScrollControl;
					_tmpc.Scroll += new EventHandler(InnerOnScroll);
				}

				this.OnAfterBindControl();
			}
		}


		[Category("外观"), 
		 Description("如果是 true，则选取子控件时视图会自动滚动到包含该子控件的位置。")]
		public virtual bool AutoScroll
		{
			get
			{
				return (this.myScrollControl!=null ? this.myScrollControl.AutoScroll : false);
			}
			set
			{
				if (this.myScrollControl!=null)
					this.myScrollControl.AutoScroll = value;
			}
		}

		[Category("外观"), 
		 Description("获取或设置位于滚动控件各侧的滚动边距。")]
		 public virtual Size AutoScrollMagin
		{
			get
			{
				return (this.myScrollControl!=null ? this.myScrollControl.AutoScrollMargin : Size.Empty);
			}
			set
			{
				if (this.myScrollControl!=null)
					this.myScrollControl.AutoScrollMargin = value;
			}
		}

		[Category("外观"), 
		 Description("获取或设置自动滚动区域的大小。")]
		public virtual Size AutoScrollMinSize
		{
			get
			{
				return this.myScrollControl==null ? Size.Empty : this.myScrollControl.AutoScrollMinSize;
			}
			set
			{
				if (this.myScrollControl != null)
					this.myScrollControl.AutoScrollMinSize = value;
			}
		}

		[Category("外观"), 
		 Description("获取或设置自动滚动条的位置。")]
		public virtual Point AutoScrollPosition
		{
			get
			{
				return (this.myScrollControl!=null ? this.myScrollControl.AutoScrollPosition : Point.Empty);
			}
			set
			{
				Point oldAutoScrollPosition = this.AutoScrollPosition;

				if (this.myScrollControl!=null)
				{
					this.myScrollControl.AutoScrollPosition = value;
					// Scroll fires only if the control ends up at a different position, so a
					// request that leaves it where it was raises nothing.
					if (!oldAutoScrollPosition.Equals(this.myScrollControl.AutoScrollPosition))
						this.OnScroll();

					// A BorderUserControl gets InnerOnScroll after every assignment, whether or
					// not the position moved.
					if (this.myScrollControl is BorderUserControl)
						((BorderUserControl)this.myScrollControl).InnerOnScroll();
				}
			}
		}

		/// <summary>
		/// 移动滚动底图
		/// </summary>
		/// <param name="p"></param>
		public void MoveScrollPos(Point p)
		{
			this.MoveScrollPos(p.X, p.Y);
		}

		/// <summary>
		/// 移动滚动底图
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		public virtual void MoveScrollPos(int dx, int dy)
		{
			if ((dx!=0) || (dy!=0))
			{
				Point p = this.AutoScrollPosition;

				// The getter yields negated offsets, as ScrollableControl does, while the setter
				// takes positive ones, so dx - p.X adds dx to the current offset. For example,
				// scrolled 40 right (p.X = -40) with dx = 10 gives a new X offset of 50.
				this.AutoScrollPosition = new Point(dx - p.X, dy - p.Y);
				// On Mono a scroll on both axes leaves part of the uncovered area unpainted, so the
				// whole view is drawn again.
				if (this.myScrollControl != null)
					this.myScrollControl.Invalidate();
			}
		}

		/// <summary>
		/// 当前鼠标所在位置。
		/// </summary>
		public virtual Point MousePosition
		{
			get
			{
				// Control.MousePosition is in screen coordinates. With myControl set, it is turned
				// into myControl's client coordinates, and a cursor outside the client rectangle
				// gives Point.Empty.
				Point p = Control.MousePosition;

				if (this.myControl!=null)
				{
					p = this.myControl.PointToClient(p);
					if (!this.myControl.ClientRectangle.Contains(p))
						p = Point.Empty;
				}
				
				return p;
			}
		}

		/// <summary>
		/// 将位置从客户区坐标转换为视图坐标。
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public virtual Point ClientPointToView(int x, int y)
		{
			// Subtracting the negative scroll position adds the offset: scrolled 100 right (X =
			// -100), client x 10 maps to view x 110. ViewPointToClient does the reverse.
			return new Point(x-this.AutoScrollPosition.X, y-this.AutoScrollPosition.Y);
		}

		/// <summary>
		/// 将位置从客户区坐标转换为视图坐标。
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public virtual Point ClientPointToView(Point p)
		{
			return new Point(p.X-this.AutoScrollPosition.X, p.Y-this.AutoScrollPosition.Y);
		}

		/// <summary>
		/// 将位置从视图坐标转换为客户区坐标。
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public virtual Point ViewPointToClient(int x, int y)
		{
			return new Point(x+this.AutoScrollPosition.X, y+this.AutoScrollPosition.Y);
		}

		/// <summary>
		/// 将位置从视图坐标转换为客户区坐标。
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public virtual Point ViewPointToClient(Point p)
		{
			return new Point(p.X+this.AutoScrollPosition.X, p.Y+this.AutoScrollPosition.Y);
		}

		/// <summary>
		/// 将视图滚动到指定位置
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public virtual bool ScrollToView(Rectangle rect)
		{
			return ScrollToView(rect.Left, rect.Top, rect.Width, rect.Height);
		}

		/// <summary>
		/// Only ScrollToView writes this field, setting it to true when it moves the view;
		/// ScrollFlag reads and resets it.
		/// </summary>
		private bool bolScrollFlag = false;

		public bool ScrollFlag
		{
			get
			{
				return bolScrollFlag;
			}
			set
			{
				bolScrollFlag = value;
			}
		}

		/// <summary>
		/// 将视图滚动到指定位置
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <returns></returns>
		public virtual bool ScrollToView(int x, int y, int width, int height)
		{
			bool isScroll = false;

			// Returns false without scrolling when myControl is unset or either size is negative.
			// A negative origin is clamped to zero first.
			if ((this.myControl!=null) && (width>=0) && (height>=0))
			{
				if (x<0)
					x=0;

				if (y<0)
					y=0;

				int dx = 0, dy = 0;

				Point p = new Point(x, y);
				Size size = this.ClientSize;

				p = this.ViewPointToClient(p.X, p.Y);
				
				// dx and dy are offsets to add, keeping a 3-pixel margin. Example: client width
				// 200, unscrolled, x = 300, width 50: 300 > 153, so dx = 300 - 200 + 50 + 3 = 153,
				// leaving the right edge at client x 197.
				if (p.X>size.Width-width+3 && size.Width-width+3>0)
					dx = p.X-size.Width+width+3;

				// A rectangle wider than the client area overrides that: its left edge goes to x
				// 3, unless that would leave its right edge short of the client width.
				if (width>size.Width)
				{
					if (p.X>3)
						dx = p.X-3;

					if (p.X+width<size.Width)
						dx = p.X-size.Width+width+3;
				}
				else
				{
					if (p.X<0)
						dx = p.X-3;
				}

				// The vertical cases mirror the horizontal ones. There are extra branches for a
				// rectangle taller than the client area that lies wholly above or below the view.
				if (p.Y>size.Height-height+3)
					if (size.Height-height+3>0)
						dy = p.Y-size.Height+height+3;
					else
						if (p.Y+height<0)
						dy = p.Y-size.Height+height+3;
					else
						if (p.Y>size.Height)
						dy = p.Y-3;

				if (height>size.Height)
				{
					if (p.Y>3)
						dy = p.Y-3;

					if (p.Y+height<size.Height)
						dy = p.Y-size.Height+height+3;
				}
				else
				{
					if (p.Y<0)
						dy = p.Y-3;
				}

				if ((dx!=0) || (dy!=0))
				{
					this.bolScrollFlag=true;
					this.AutoScrollPosition = new Point(dx-this.AutoScrollPosition.X, dy-this.AutoScrollPosition.Y);
					isScroll = true;
				}

				// Scroll is raised on every call that passes the checks, moved or not, in addition
				// to any raise from the AutoScrollPosition setter.
				this.OnScroll();
			}

			return isScroll;
		}
	}
}
