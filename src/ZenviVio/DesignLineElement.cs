/*
 * Draws and edits a straight line between two points stored relative to the parent element, with
 * optional dashes, arrow caps and a centred text label inside a border. Left, Top and Bounds are
 * derived from the two endpoints. Drag handles, the text box and the dirty area are computed in
 * coordinates local to that box, then shifted by the parent's absolute position. The text size is
 * measured during RefreshView and cached, so TextRect, Invalidate and hit testing depend on the
 * last paint. Mouse-down starts a MouseCapturer that moves one endpoint or the whole line,
 * previewing with reversible screen lines and applying the scaled move afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using TalvaRia;
using System.Windows.Forms;
using TalneRia;
using Windows32;

namespace ZenviVio
{
	public class DesignLineElement : DesignElement, IFontable
	{
		/// <summary>
		/// Shared by all instances; myFont starts out as this same object.
		/// </summary>
		public static Font DefaultFont = System.Windows.Forms.Control.DefaultFont;

		/// <summary>
		/// Filled behind the label text and drawn around it in RefreshView whenever it is not null.
		/// </summary>
		protected ElementBorder myTextBorder = new ElementBorder();

		public ElementBorder TextBorder
		{
			get
			{
				return myTextBorder;
			}
		}

		protected Font myFont = DefaultFont;

		public Font Font
		{
			get
			{
				return myFont;
			}
			set
			{
				myFont = value;
				this.UIPropertyChange();
			}
		}
		
		protected Color intTextColor = SystemColors.WindowText;
		public virtual Color TextColor
		{
			get
			{
				return intTextColor;
			}
			set
			{
				intTextColor = value;
				this.UIPropertyChange();
			}
		}

		protected string strText = null;
		public virtual string Text
		{
			get
			{
				return strText;
			}
			set
			{
				strText = value;
				this.UIPropertyChange();
			}
		}

		public enum LineTextStyle
		{
			None = 0,
			Up = 1,
			Center = 2,
			Down = 3,
			Horizon = 4
		}

		protected LineTextStyle intTextStyle = LineTextStyle.None;
		public virtual LineTextStyle TextStyle
		{
			get
			{
				return intTextStyle;
			}
			set
			{
				intTextStyle = value;
				this.UIPropertyChange();
			}
		}

		/// <summary>
		/// Endpoints are in the parent's coordinate space; painting and invalidation add the
		/// parent's AbsLeft and AbsTop to them.
		/// </summary>
		protected Point mP1 = Point.Empty;
		protected Point mP2 = Point.Empty;
		protected Color intColor = Color.Black;
		protected int intArrow1Size = 0;
		protected int intArrow2Size = 0;
		protected int intLineWidth = 1;
		protected DashStyle intDashStyle = DashStyle.Solid;
		protected DashCap intDashCap = DashCap.Flat;
		/// <summary>
		/// Text size cached from the most recent RefreshView that drew text. While it is empty,
		/// TextRect is empty and the text box takes no part in hit tests or invalidation.
		/// </summary>
		protected SizeF vTextSize = SizeF.Empty;

		protected void LoadBounds(IPropertyPackage Loader)
		{
			mP1.X = Loader.GetInteger("x1",0);
			mP1.Y = Loader.GetInteger("y1",0);
			mP2.X = Loader.GetInteger("x2",0);
			mP2.Y = Loader.GetInteger("y2",0);
		}

		protected void SaveBounds(IPropertyPackage Saver)
		{
			Saver.SetInteger("x1",mP1.X,0);
			Saver.SetInteger("y1",mP1.Y,0);
			Saver.SetInteger("x2",mP2.X,0);
			Saver.SetInteger("y2",mP2.Y,0);
		}

		public int Arrow1Size
		{
			get
			{
				return intArrow1Size;
			}
			set
			{
				intArrow1Size = value;
				this.UIPropertyChange();
			}
		}

		public int Arrow2Size
		{
			get
			{
				return intArrow2Size;
			}
			set
			{
				intArrow2Size = value;
				this.UIPropertyChange();
			}
		}

		public Color Color
		{
			get
			{
				return intColor;
			}
			set
			{
				intColor = value;
				this.UIPropertyChange();
			}
		}

		public int LineWidth
		{
			get
			{
				return intLineWidth;
			}
			set
			{
				intLineWidth = value;
				this.UIPropertyChange();				
			}
		}

		public DashStyle DashStyle
		{
			get
			{
				return intDashStyle;
			}
			set
			{
				intDashStyle = value;
			}
		}

		public DashCap DashCap
		{
			get
			{
				return intDashCap;
			}
			set
			{
				intDashCap = value;
			}
		}

		public int X1
		{
			get
			{
				return mP1.X;
			}
			set
			{
				mP1.X = value;
				this.UIPropertyChange();
			}
		}

		public int Y1
		{
			get
			{
				return mP1.Y;
			}
			set
			{
				mP1.Y = value;
				this.UIPropertyChange();
			}
		}
		public int X2
		{
			get
			{
				return mP2.X;
			}
			set
			{
				mP2.X = value;
				this.UIPropertyChange();
			}
		}
		public int Y2
		{
			get
			{
				return mP2.Y;
			}
			set
			{
				mP2.Y = value;
				this.UIPropertyChange();
			}
		}
		public Point P1
		{
			get
			{
				return mP1;
			}
			set
			{
				mP1 = value;
				this.UIPropertyChange();
			}
		}
		public Point P2
		{
			get
			{
				return mP2;
			}
			set
			{
				mP2 = value;
				this.UIPropertyChange();
			}
		}



		/// <summary>
		/// The smaller endpoint coordinate. The setter ignores assignments, so the line moves only
		/// through the endpoint properties, Bounds or dragging.
		/// </summary>
		public override int Left
		{
			get
			{
				return (this.mP1.X < this.mP2.X) ? this.mP1.X : this.mP2.X;
			}
			set
			{
			}
		}

		public override int Top
		{
			get
			{
				return (this.mP1.Y < this.mP2.Y) ? this.mP1.Y : this.mP2.Y;
			}
			set
			{
			}
		}

		public override bool Transparent
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Setting keeps the line's direction: whichever endpoint was on the left takes the new
		/// Left. Example: P1 (50,10) and P2 (20,40) with bounds (0,0,100,100) give P1 (100,0) and
		/// P2 (0,100). Equal X values take the right-to-left branch. A zero width or height leaves
		/// that axis unchanged, and no change notification is raised.
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				return TalneRia.RectangleCommon.GetRectangle(mP1,mP2);
			}
			set
			{
				if(value.Width > 0)
				{
					if(mP1.X < mP2.X)
					{
						mP1.X = value.Left;
						mP2.X = value.Right;
					}
					else
					{
						mP1.X = value.Right;
						mP2.X = value.Left;
					}
				}
				if(value.Height > 0)
				{
					if(mP1.Y < mP2.Y)
					{
						mP1.Y = value.Top;
						mP2.Y = value.Bottom;
					}
					else
					{
						mP1.Y = value.Bottom;
						mP2.Y = value.Top;
					}
				}
			}
		}

		public override bool IntersectsWith(Rectangle rect)
		{
			return MathCommon.LineIntersectsWith(rect,mP1.X,mP1.Y,mP2.X,mP2.Y);
		}

		/// <summary>
		/// Shifting Bounds to the origin gives the local box. That box is widened by both drag
		/// handles, which reach half a handle past each endpoint, and by the cached text box. It is
		/// then moved to absolute coordinates and queued on the document.
		/// </summary>
		public override void Invalidate()
		{
			Rectangle vRect = Bounds;
			vRect.Offset(-this.Left,-this.Top);
			vRect = Rectangle.Union(vRect,GetDragRect(1));
			vRect = Rectangle.Union(vRect,GetDragRect(2));
			Rectangle vTextRect = TextRect;
			if(!vTextRect.IsEmpty)vRect = Rectangle.Union(vRect,vTextRect);
			vRect.Offset(this.myParent.AbsLeft + this.Left,this.myParent.AbsTop + this.Top);
			this.myOwnerDocument.AddInvalidateRect(vRect);
		}

		/// <summary>
		/// Local rectangle of the measured text, placed by AlignRect within the line's box and one
		/// pixel wider than measured. It stays empty until a paint has measured some text.
		/// </summary>
		public System.Drawing.Rectangle TextRect
		{
			get
			{
				if(vTextSize.IsEmpty)
					return System.Drawing.Rectangle.Empty;
				return RectangleCommon.AlignRect(new System.Drawing.Rectangle(0,0,Width,Height),(int)vTextSize.Width+1,(int)vTextSize.Height,2,2);
			}
		}

		/// <summary>
		/// Returns a square handle centred on endpoint 1, or on endpoint 2 for any other argument,
		/// in local coordinates. With handle size s, endpoint (30,40), Left 10 and Top 20, the
		/// handle starts at (20 - s/2, 20 - s/2).
		/// </summary>
		private Rectangle GetDragRect(int p)
		{
			Rectangle vRect = new Rectangle(0,0,DragRectangle.DragRectSize,DragRectangle.DragRectSize);
			if(p == 1)
			{
				vRect.X = mP1.X - vRect.Width / 2 - Left;
				vRect.Y = mP1.Y - vRect.Height / 2 - Top;
			}
			else
			{
				vRect.X = mP2.X - vRect.Width / 2 - Left;
				vRect.Y = mP2.Y - vRect.Height / 2 - Top;
			}
			return vRect;
		}

		/// <summary>
		/// Lets other code in this assembly run OnPositionChange. The virtual hook is empty here
		/// and is also called after every drag that moves the line.
		/// </summary>
		internal void InnerCallPositionChange()
		{
			OnPositionChange();
		}

		protected virtual void OnPositionChange()
		{
		}

		/// <summary>
		/// The caller owns the pen and any arrow caps created here. Caps exist only for sizes above
		/// zero, which is why RefreshView checks the sizes before disposing them.
		/// </summary>
		protected Pen CreatePen()
		{
			Pen vPen = new Pen(intColor,intLineWidth);
			vPen.DashStyle = intDashStyle;
			vPen.DashCap = intDashCap;
			if(intArrow1Size > 0)
				vPen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(intArrow1Size,intArrow1Size);
			if(intArrow2Size > 0)
				vPen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(intArrow2Size,intArrow2Size);
			return vPen;
		}

		public override bool RefreshView(DesignPaintEventArgs e)
		{
			int intAbsLeft = this.myParent.AbsLeft;
			int intAbsTop = this.myParent.AbsTop;
			Pen vPen = this.CreatePen();
			e.Graphics.DrawLine(vPen,mP1.X + intAbsLeft,mP1.Y + intAbsTop,mP2.X + intAbsLeft,mP2.Y + intAbsTop);
			if(this.intArrow1Size > 0)
				vPen.CustomStartCap.Dispose();
			if(this.intArrow2Size > 0)
				vPen.CustomEndCap.Dispose();
			vPen.Dispose();
			// Text is drawn only when it has content and the zoom is above 0.3. Measuring here
			// refreshes vTextSize, which TextRect reads next. The rectangle is moved from local to
			// parent to absolute coordinates; the border fill goes under the text and the border
			// outline over it.
			String strText = Text;
			if(StringFormatHelper.HasContent(strText) && this.myOwnerDocument.RuntimeScaleRate > 0.3)
			{
				vTextSize = e.Graphics.MeasureString(strText,myFont,10000);
				Rectangle vRect = TextRect;
				vRect.Offset(this.Left,this.Top);
				vRect.Offset(intAbsLeft,intAbsTop);
				if(myTextBorder != null)
				{
					DesignPaintEventArgs vPArgs = new DesignPaintEventArgs(e.Graphics,vRect);
					myTextBorder.Fill(vPArgs);
				}
				SolidBrush vBrush = new SolidBrush(TextColor) ;
				StringFormat vFormat = new StringFormat();
				vFormat.Alignment = StringAlignment.Center;
				vFormat.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(strText,myFont,vBrush,RectangleCommon.ToRectangleF(vRect),vFormat);
				vFormat.Dispose();
				vBrush.Dispose();
				if(myTextBorder != null)
				{
					DesignPaintEventArgs vPArgs = new DesignPaintEventArgs(e.Graphics,vRect);
					myTextBorder.Draw(vPArgs);
				}
			}
			// Endpoint handles appear only in design mode while the line is selected, at the same
			// positions GetDragRect uses for hit tests.
			if(DesignMode && Selected)
			{
				Rectangle vRect1 = GetDragRect(1);
				Rectangle vRect2 = GetDragRect(2);
				vRect1.Offset(intAbsLeft + Left,intAbsTop + Top);
				vRect2.Offset(intAbsLeft + Left,intAbsTop + Top);
				DragRectangle.DrawDragRect(e.Graphics,vRect1,IsCurrent);
				DragRectangle.DrawDragRect(e.Graphics,vRect2,IsCurrent);
			}
			return true;
		}

		/// <summary>
		/// Clicks arrive in local coordinates and are tested in order: endpoint 1 handle, endpoint
		/// 2 handle, then the line or its text. A successful capture ends the method, while a
		/// cancelled capture falls through to the next test. The capturer's Tag (1, 2 or 3) tells
		/// the preview callback what to draw. True is returned even when nothing was hit.
		/// </summary>
		public override bool HandleMouseDown(DesignEventArgs e)
		{
			if(myOwnerDocument.MouseDragMove)
				return true;
			MouseCapturer vMC = myOwnerDocument.CreateMouseCapturer();
			vMC.ReversibleDrawCallback += new EventHandler(mc_ReversibleDrawCallback);
			// Keeps the drag inside the area the parent allows.
			vMC.ClipRectangle = myParent.GetLimitedBoundForDrag();
			if(GetDragRect(1).Contains(e.X,e.Y))
			{
				vMC.Tag = 1;
				if(vMC.CaptureMouseMove())
				{
					Invalidate();
					Size vSize = vMC.MoveSize;
					// MoveSize is in view pixels, and UnTransform turns it into document units
					// before it is added. Invalidate runs before and after the move so that both
					// the old and the new areas repaint.
					vSize = this.myOwnerDocument.ViewScale.UnTransform(vSize);
					mP1.X += vSize.Width;
					mP1.Y += vSize.Height;
					OnPositionChange();
					Invalidate();
					myOwnerDocument.RaiseChangeElement(this);
					return true;
				}
			}
			if(GetDragRect(2).Contains(e.X,e.Y))
			{
				vMC.Tag = 2;
				if(vMC.CaptureMouseMove())
				{
					Invalidate();
					Size vSize = vMC.MoveSize;
					vSize = this.myOwnerDocument.ViewScale.UnTransform(vSize);
					mP2.X += vSize.Width;
					mP2.Y += vSize.Height;
					OnPositionChange();
					Invalidate();
					myOwnerDocument.RaiseChangeElement(this);
					return true;
				}
			}
			//检测是否点到两条线或一块文字
			bool bolFind = false;
			// Distance is measured in parent coordinates, so the local click is shifted back by
			// Left and Top. The tolerance uses integer division: a width of 1 accepts distances
			// under 3, and a width of 4 accepts distances under 5.
			double dis = MathCommon.DistanceToLine(mP1.X,mP1.Y,mP2.X,mP2.Y,e.X + this.Left,e.Y + this.Top,true);

			Rectangle vRect = this.TextRect;
			if(!vRect.IsEmpty && vRect.Contains(e.X,e.Y))
				bolFind = true;
			if(bolFind || (dis >= 0 && dis < 3 + this.intLineWidth / 2))
			{
				vMC.Tag = 3;
				if(vMC.CaptureMouseMove())
				{
					Invalidate();
					Size vSize = vMC.MoveSize;
					vSize = this.myOwnerDocument.ViewScale.UnTransform(vSize);
					mP1.X += vSize.Width;
					mP1.Y += vSize.Height;
					mP2.X += vSize.Width;
					mP2.Y += vSize.Height;
					OnPositionChange();
					Invalidate();
					myOwnerDocument.RaiseChangeElement(this);
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs during capture to draw reversible lines in screen coordinates, so drawing again at
		/// the same place erases them. Each endpoint is made absolute, scaled by the view, then
		/// offset by the document's screen location. A handle drag draws from the fixed endpoint to
		/// the cursor; a body drag shifts both endpoints by the cursor's travel since the start.
		/// </summary>
		private void mc_ReversibleDrawCallback(object sender, EventArgs e)
		{
			Point vPoint = this.LocationInScreen;
			int intLeft = Left;
			int intTop = Top;
			MouseCapturer vMC = (MouseCapturer)sender ;
			int i = (int) vMC.Tag;
			if(i == 1)
			{
				Point vPoint1 = new Point(myParent.AbsLeft + mP2.X,myParent.AbsTop + mP2.Y);
				vPoint1 = myOwnerDocument.ViewScale.Transform(vPoint1);

				vPoint1.Offset(myOwnerDocument.LocationInScreen.X,myOwnerDocument.LocationInScreen.Y);
				ControlPaint.DrawReversibleLine(vPoint1,vMC.CurrentPosition,Color.SkyBlue);
			}
			else if(i == 2)
			{
				Point vPoint1 = new Point(myParent.AbsLeft + mP1.X,myParent.AbsTop + mP1.Y);
				vPoint1 = myOwnerDocument.ViewScale.Transform(vPoint1);
				vPoint1.Offset(myOwnerDocument.LocationInScreen.X,myOwnerDocument.LocationInScreen.Y);
				ControlPaint.DrawReversibleLine(vPoint1,vMC.CurrentPosition,Color.SkyBlue);
			}
			else
			{
				Point vPoint1 = new Point(myParent.AbsLeft + mP1.X,myParent.AbsTop + mP1.Y);
				vPoint1 = myOwnerDocument.ViewScale.Transform(vPoint1);
				vPoint1.Offset(myOwnerDocument.LocationInScreen.X,myOwnerDocument.LocationInScreen.Y);
				Point vPoint2 = new Point(myParent.AbsLeft + mP2.X,myParent.AbsTop + mP2.Y);
				vPoint2 = myOwnerDocument.ViewScale.Transform(vPoint2);

				vPoint2.Offset(myOwnerDocument.LocationInScreen.X,myOwnerDocument.LocationInScreen.Y);
				vPoint1.Offset(vMC.CurrentPosition.X - vMC.StartPosition.X,vMC.CurrentPosition.Y - vMC.StartPosition.Y);
				vPoint2.Offset(vMC.CurrentPosition.X - vMC.StartPosition.X,vMC.CurrentPosition.Y - vMC.StartPosition.Y);
				ControlPaint.DrawReversibleLine(vPoint1,vPoint2,Color.SkyBlue);
			}
		}

		/// <summary>
		/// Shows the cross cursor over a handle only while the line is selected; otherwise it
		/// returns false without changing the cursor.
		/// </summary>
		public override bool HandleMouseMove(DesignEventArgs e)
		{
			if(this.Selected)
			{

				if(GetDragRect(1).Contains(e.X,e.Y))
				{
					e.Cursor = System.Windows.Forms.Cursors.Cross;
					return true;
				}
				if(GetDragRect(2).Contains(e.X,e.Y))
				{
					e.Cursor = System.Windows.Forms.Cursors.Cross;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Measures line distance in parent coordinates, with the same tolerance as
		/// HandleMouseDown, then converts to local coordinates for the text box and handles.
		/// Handles count as hits even when the line is not selected.
		/// </summary>
		public override bool TestPoint(int x, int y)
		{
			double dis = MathCommon.DistanceToLine(mP1.X,mP1.Y,mP2.X,mP2.Y,x,y,true);
			if(dis >= 0 && dis < 3 + this.intLineWidth / 2) return true;
			x -= this.Left;
			y -= this.Top;
			Rectangle vRect = this.TextRect;
			if(!vRect.IsEmpty && vRect.Contains(x,y))
				return true;

			if(GetDragRect(1).Contains(x,y)) return true;
			if(GetDragRect(2).Contains(x,y)) return true;
			return false;
		}
	}
}
