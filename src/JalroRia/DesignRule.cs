using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// DesignRule is a ruler GUI Component for report designer
	/// </summary>
	public class DesignRule : VirtualControlBase
	{
		public event System.EventHandler MarginChange;
		public void OnMarginChange() 
		{
			// Handlers receive null EventArgs, so they must read the new margins from LeftMargin
			// and RightMargin on the sender, not from the event arguments.
			if (MarginChange != null) MarginChange(this, null);
		}

        /// <summary>
		/// Rule unit for rule
		/// </summary>
		protected GraphicsUnit intRuleUnit = GraphicsUnit.Millimeter;
		/// <summary>
		/// Bounding rectangle of the rule
		/// </summary>
		protected Rectangle myBounds = Rectangle.Empty;
		/// <summary>
		/// Drawing Scale of the rule
		/// </summary>
		protected float fScale = 1f;
		/// <summary>
		/// Is the rule will be drawn horizontally?
		/// </summary>
		protected bool bolHorzontal = true;
		/// <summary>
		/// Color for background of the rule
		/// </summary>
		protected Color intBackColor = Color.White;
		/// <summary>
		/// Color fore foregraound and Texts of the rules
		/// </summary>
		protected Color intForeColor = Color.Black;
		/// <summary>
		/// Font used to draw Texts of the rules
		/// </summary>
		protected Font myFont = System.Windows.Forms.Control.DefaultFont;
		/// <summary>
		/// Maximum Value of the rule can be visited
		/// </summary>
		protected float fMaxValue = 100f;
		/// <summary>
		/// Minimum value of the rule can be visited
		/// The ruler will draw only Value between MaxValue and MinValue
		/// </summary>
		protected float fMinValue = 0f;
		/// <summary>
		/// Current Value of the rule, used to render value Pointer
		/// </summary>
		protected float fValue = 0f;
		/// <summary>
		/// Left Margin of the rule
		/// </summary>
		protected float fLeftMargin = 0f;
		/// <summary>
		/// Right Margin of the rule
		/// </summary>
		protected float fRightMargin = 0f;
		/// <summary>
		/// Small marker step in Value of the rule
		/// </summary>
		protected float fSmallStep = 1f;
		/// <summary>
		/// Large marker step in Value of the rule
		/// </summary>
		protected float fLargeStep = 10f;

		/// <summary>
		/// Rendered Bitmap of the rule
		/// </summary>
		private Bitmap myBMP = null;
		/// <summary>
		/// Is the rule is draging Left/Right indicator
		/// </summary>
		private int intMouseDrag = 0;
		/// <summary>
		/// last mouse position to tell where the mouse is draged to
		/// </summary>
		private int intLastX = 0;
		/// <summary>
		/// last mouse position to tell where the mouse is draged to
		/// </summary>
		private int intLastY = 0;
		/// <summary>
		/// Construct DesignRule
		/// </summary>
		public DesignRule()
		{			
		}
		/// <summary>
		/// Rule unit for rule
		/// </summary>
		public GraphicsUnit RuleUnit {
			get{ return intRuleUnit;}
			set{ intRuleUnit = value;}
		}
		/// <summary>
		/// Bounding rectangle of the rule
		/// </summary>
		public Rectangle Bounds {
			get{ return myBounds;}
			// Each setter that changes how ticks or labels look disposes the cached bitmap through
			// ClearBMP.
			set{ myBounds = value; ClearBMP();}
		}
		/// <summary>
		/// Left edge of the rule control
		/// </summary>
		public int Left {
			get{ return myBounds.Left;}
			set{ myBounds.X = value;}
		}
		/// <summary>
		/// Top edge of the rule control
		/// </summary>
		public int Top {
			get{ return myBounds.Top;}
			set{ myBounds.Y = value;}
		}
		/// <summary>
		/// Width of the rule control
		/// </summary>
		public int Width {
			get{ return myBounds.Width;}
			set{ myBounds.Width = value;}
		}
		/// <summary>
		/// Height of the rule control
		/// </summary>
		public int Height{
			get{ return myBounds.Height;}
			set{ myBounds.Height = value;}
		}
		/// <summary>
		/// Drawing Scale of the rule
		/// </summary>
		public float Scale {
			get{return fScale;}
			set{fScale = value; ClearBMP();}
		}
		/// <summary>
		/// Is the rule will be drawn horizontally?
		/// </summary>
		public bool Horzontal {
			get{return bolHorzontal;}
			set{bolHorzontal = value;}
		}

		/// <summary>
		/// Color for background of the rule
		/// </summary>
		public Color BackColor {
			get{return intBackColor;}
			set{intBackColor = value; ClearBMP();}
		}
		/// <summary>
		/// Color fore foregraound and Texts of the rules
		/// </summary>
		public Color ForeColor {
			get{return intForeColor;}
			set{intForeColor = value; ClearBMP();}
		}
		/// <summary>
		/// Font used to draw Texts of the rules
		/// </summary>
		public Font Font {
			get{return myFont;}
			set{myFont = value; ClearBMP();}
		}
		/// <summary>
		/// Maximum Value of the rule can be visited
		/// </summary>
		public float MaxValue {
			get{return fMaxValue;}
			set{fMaxValue = value; ClearBMP();}
		}
		/// <summary>
		/// Minimum value of the rule can be visited
		/// The ruler will draw only Value between MaxValue and MinValue
		/// </summary>
		public float MinValue{
			get{return fMinValue;}
			set{fMinValue = value; ClearBMP();}
		}
		/// <summary>
		/// Set Automatic width of the control base on the rule Value, MaxValue, and Scale
		/// </summary>
		public void SetAutoWidth() {myBounds.Width = (int) ((fMaxValue-fMinValue)/fScale);}
		/// <summary>
		/// Current Value of the rule, used to render value Pointer
		/// </summary>
		public float Value	{
			get{return fValue;}
			set{fValue = value; ClearBMP();}
		}
		
		/// <summary>
		/// Left Margin of the rule
		/// </summary>
		public float LeftMargin {
			get{return fLeftMargin;}
			// The margin setters leave the cached bitmap alone because the margin bands are
			// inverted over the ticks on every paint.
			set{fLeftMargin = value;}
		}					       
		/// <summary>
		/// Left Margin rectangle of the rule
		/// The Left Region of the rule will be highlight to reflect a Margin area
		/// </summary>
		public Rectangle LeftMarginRectangle {
			get{
				// The width converts margin units to pixels. For example, a LeftMargin of 20 at
				// Scale 0.5 gives a 40 pixel wide band.
				return new Rectangle(myBounds.Left,myBounds.Top,(int) (fLeftMargin / fScale),RuleHeight );
			}
		}
		/// <summary>
		/// Right Margin of the rule
		/// </summary>
		public float RightMargin {
			get{return fRightMargin;}
			set{fRightMargin = value;}
		}
		/// <summary>
		/// Return Right Margin rectangle of the rule
		/// The Right Region of the rule will be highlight to reflect a Margin area
		/// </summary>
		public Rectangle RightMarginRectangle {
			get{
				int w = (int) (fRightMargin / fScale);
				// The right end comes from the value range, not from Width. With Left 10, MinValue
				// 0, MaxValue 210, Scale 1 and RightMargin 25, right is 220 and the band starts at
				// 195 with width 25.
				int right = (int)( myBounds.Left + (fMaxValue - fMinValue) / fScale) ;
				return new Rectangle(right - w, myBounds.Top,w, RuleHeight);
			}
		}
		/// <summary>
		/// Small marker step in Value of the rule
		/// </summary>
		public float SmallStep {
			get{return fSmallStep;}
			set{fSmallStep = value; ClearBMP();}
		}
		/// <summary>
		/// Large marker step in Value of the rule
		/// </summary>
		public float LargeStep {
			get{return fLargeStep;}
			set{fLargeStep = value; ClearBMP();}
		}
		/// <summary>
		/// Convert Position value to posion on control
		/// </summary>
		/// <param name="pos">position value</param>
		/// <returns>position in control</returns>
		public int PositionToView(float pos)  {
			// The horizontal branch offsets from the left edge and the vertical branch from the
			// top. For example, pos 30 at Scale 0.5 with Left 10 gives pixel 70.
			if (bolHorzontal) return (int) (myBounds.Left + pos / fScale); else return (int) (myBounds.Top + pos / fScale);
		}
		/// <summary>
		/// Convert position in control to value
		/// </summary>
		/// <param name="pos">position in control</param>
		/// <returns>position value</returns>
		public float ViewToPosition(int pos) { return (pos - myBounds.Left) * fScale; }
		/// <summary>
		/// Default function to get label on rule for postion
		/// </summary>
		/// <param name="pos">posiont</param>
		/// <returns>label</returns>
		public virtual string GetLabel(float pos) { return Convert.ToInt32(pos).ToString() + "MM"; }
		/// <summary>
		/// fix rectangle compatible with paint funtion
		/// </summary>
		/// <param name="rect">rectangle to be fixed</param>
		/// <returns>fixed rectangle</returns>
		private Rectangle FixRectangle(Rectangle rect) {
			// Margin rectangles are built as if the rule were horizontal. For a vertical rule this
			// swaps the axes around the bounds origin, so the band runs down from the top.
			if (bolHorzontal) return rect;
			else return new Rectangle(myBounds.Left + (rect.Y - myBounds.Y), myBounds.Top + (rect.X - myBounds.X),rect.Height, rect.Width);
		}
		/// <summary>
		/// UnFix Rectangle
		/// </summary>
		/// <param name="rect">rectangle to be unfixed</param>
		/// <returns>unfixed rectangle</returns>
		private Rectangle UnFixRectangle(Rectangle rect) {
			if (bolHorzontal) return rect;
			else return new Rectangle(-myBounds.Left - (rect.Y - myBounds.Y), -myBounds.Top - (rect.X - myBounds.X),rect.Height, rect.Width);
		}
		/// <summary>
		/// BackGround bitmap for optimize speed
		/// </summary>
		private void ClearBMP(){ 
			if (myBMP != null)	{
				myBMP.Dispose();
				myBMP = null;		
			}
		}
		/// <summary>
		/// HandlePaint
		/// Draws the rule
		/// </summary>
		/// <param name="Graphics">graphics to draw on</param>
		/// <param name="ClipRectangle">clipping rectangle</param>
        override protected void HandlePaint(Graphics Graphics, Rectangle ClipRectangle){
            DrawRule(Graphics, ClipRectangle);
        }
		/// <summary>
		/// Get or set rule size (height or weight, depending on rule Horzontal position)
		/// </summary>
		public int RuleSize {
			get{return bolHorzontal? myBounds.Height : myBounds.Width;}
			set {if (bolHorzontal) myBounds.Height = value; else myBounds.Width = value;}
		}
		/// <summary>
		/// Get or Set rule length (height or weight, depending on rule Horzontal position)
		/// </summary>
		public int RuleLength {
			get{return bolHorzontal? myBounds.Width : myBounds.Height;}
			set {if (bolHorzontal) myBounds.Width = value; else myBounds.Height = value;}
		}
		/// <summary>
		/// Get or Set Rule Left, Depending on rule Horzontal position
		/// </summary>
		public int RuleLeft {
			get{return bolHorzontal ? myBounds.Left: myBounds.Top;}
			set {if (bolHorzontal) myBounds.X = value; else myBounds.Y = value;}
		}
		/// <summary>
		/// Get Rule Right, Depending on rule Horzontal position
		/// </summary>
		public int RuleRight {
			get{return bolHorzontal? myBounds.Right : myBounds.Bottom;}
		}
		/// <summary>
		/// Get or Set Rule Height, Depending on rule Horzontal position
		/// </summary>
		public int RuleHeight {
			get{return bolHorzontal ? myBounds.Height: myBounds.Width;}
			set {if (bolHorzontal) myBounds.Height = value; else myBounds.Width = value;}
		}		
		/// <summary>
		/// Rendering the rule fulfil print rectangle of PrintView 
		/// </summary>
		/// <param name="Graphics">Enhanced Graphics</param>
		/// <param name="ClipRect">Clipping Rectangle of the view to speed up the function</param>
		public void DrawRule(Graphics Graphics, Rectangle ClipRect) {
			Rectangle myClipRect = myBounds;
			if (!ClipRect.IsEmpty) myClipRect.Intersect(ClipRect);
			// This exits early when the clip misses the rule entirely, so nothing is drawn.
			if (myClipRect.Width <= 0 || myClipRect.Height <= 0) return;

			using (SolidBrush b = new SolidBrush(intBackColor)) {
				Graphics.FillRectangle(b, myClipRect);
			}
			using (SolidBrush b2 = new SolidBrush(intForeColor)) {
				using (Pen p = new Pen(intForeColor)) {
					Graphics.DrawRectangle(p, new Rectangle(myBounds.X, myBounds.Y, myBounds.Width -1, myBounds.Height -1));
					using (StringFormat sf = new StringFormat()) {
						sf.LineAlignment = StringAlignment.Center;
						sf.Alignment = StringAlignment.Near;
						sf.FormatFlags = StringFormatFlags.NoWrap;

						// Small ticks are 30% of the rule thickness and hang from the bottom or
						// right edge.
						int w = (int)(RuleSize * 0.3);
						// SmallStep and LargeStep must be greater than zero, or these loops never
						// end. Values are accumulated as floats, so the last tick near MaxValue
						// can be skipped by rounding.
						for (float fv = fMinValue; fv <= fMaxValue; fv+= fSmallStep) {
							int v = PositionToView(fv);
							// Positions only grow along the loop, so the first one past the far
							// edge ends it.
							if (v > RuleRight) {
								break;
							} else if (v >= RuleLeft) {
								if (bolHorzontal) Graphics.DrawLine(p, v, myBounds.Bottom-1, v, myBounds.Bottom - w);
								else Graphics.DrawLine(p, myBounds.Right, v, myBounds.Right - w, v);
							}
						}
							
						for (float fv=fMinValue; fv <= fMaxValue; fv += fLargeStep) {
							int v = PositionToView(fv);
							if (v > RuleRight) {
								break;
							}
							else if (v >= RuleLeft) {
								if (bolHorzontal) Graphics.DrawLine(p, v, myBounds.Top,v, myBounds.Bottom);
								else Graphics.DrawLine(p, myBounds.Left, v, myBounds.Right, v);
	
								string t = GetLabel(fv);
								if (t != null) {
									Rectangle r = Rectangle.Empty;
									if (bolHorzontal) {
										// The label box runs from this large tick to 1 pixel
										// before the next one and covers the top 60% of the rule,
										// so NoWrap text is clipped rather than overlapping the
										// next label.
										r.X = v; r.Y = myBounds.Top+0; r.Width = PositionToView(fv + fLargeStep) - v - 1; r.Height = (int)(myBounds.Height*0.6);
									} else {
										r.X = myBounds.Left; r.Y = v; r.Height =(int) (myBounds.Width * 0.6); r.Width = PositionToView(fv + fLargeStep) - v - 1;
									}	
									if (r.IntersectsWith(myClipRect)) if (bolHorzontal)
											Graphics.DrawString(t, myFont, b2, r, sf);
									else {
										// With Append, the rotation is applied before the
										// translation, so the text is turned 90 degrees and then
										// moved beside the tick. ResetTransform afterwards clears
										// any transform the caller had set on this Graphics.
										Graphics.RotateTransform(90, System.Drawing.Drawing2D.MatrixOrder.Append); //translate to 90 degree rotation
										Graphics.TranslateTransform(r.X + r.Height, r.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
										r.X = 0; r.Y = 0;
										Graphics.DrawString(t, myFont, b2, r, sf);
										Graphics.ResetTransform();
									}
								}
							}
						}
					}
				}
			}

			// The margin bands are shaded with the fore colour at half opacity over the
			// background drawn above.
			SolidBrush mb = new SolidBrush(Color.FromArgb(128, intForeColor));

			Rectangle mark = LeftMarginRectangle;
			if (!mark.IsEmpty) {
                // The band is shrunk by 1 pixel at top and bottom so the shading does not cover
                // the border line drawn above.
                mark.Y += 1;
                mark.Height -= 2;

				if (mark.Width > 0 && mark.Height > 0)
					Graphics.FillRectangle(mb, FixRectangle(mark));

			}
			
			mark = RightMarginRectangle;
			if (!mark.IsEmpty) {
                mark.Y += 1;
                mark.Height -= 2;

                if (mark.Width > 0 && mark.Height > 0)
                    Graphics.FillRectangle(mb, FixRectangle(mark));

			}
			mb.Dispose();
		}

		/// <summary>
		/// Scan mouse postion to find border position
		/// </summary>
		/// <param name="x">mouse position</param>
		/// <param name="y">mouse position</param>
		private int AnalyseMousePos(int x, int y) {
			// An edge is hit when the pointer is within 1 pixel of it, since the test is a
			// difference under 2.
			if (myBounds.Contains(x,y)) {
                Rectangle mark = FixRectangle(LeftMarginRectangle);
				// The left edge is tested first, so when both margin edges meet, a click grabs the
				// left margin (mode 1).
				if (!mark.IsEmpty) if (bolHorzontal) { if (Math.Abs(x-mark.Right) < 2) return 1;} else if (Math.Abs(y - mark.Bottom) < 2) return 1;

				mark = FixRectangle(RightMarginRectangle);
				if (!mark.IsEmpty) if (bolHorzontal) {if (Math.Abs(x-mark.Left) < 2) return 2;} else if (Math.Abs(y - mark.Top) < 2) return 2;
			}
			return 0;
		}
		/// <summary>
		/// Handle mouse MouseDown Evnet to analyse what user want to do with indicator in control
		/// </summary>
		/// <param name="x">mouse position</param>
		/// <param name="y">mouse position</param>
		/// <param name="Button">mouse button</param>
		override protected void HandleMouseDown(int x, int y, MouseButtons Button) {
			// The drag mode is cleared first, so a press off the rule or off an edge never
			// continues an earlier drag.
			intMouseDrag = 0;
			if (myBounds.Contains(x,y)) {
				intMouseDrag = AnalyseMousePos(x, y);
				if (intMouseDrag != 0) {
					intLastX = x;
					intLastY = y;
				}
			}
		}

		/// <summary>
		/// Handle MouseMove envet for changing Margin indicator or change cursor shape where necessary
		/// </summary>
        /// <param name="x">mouse position</param>
        /// <param name="y">mouse position</param>
		/// <param name="Button">mouse button</param>
		override protected void HandleMouseMove(int x, int y, MouseButtons Button) {
			if (intMouseDrag == 0) {
				// With no drag in progress, moving only updates the cursor: a split cursor across
				// the rule axis when over an edge.
				int mode = AnalyseMousePos(x, y);			
				if (mode == 0) Cursor = Cursors.Default;
				else if (bolHorzontal) Cursor = Cursors.VSplit;
				else Cursor = Cursors.HSplit;
			}
			else if (x != intLastX || y != intLastY) {
				intLastX = x;
				intLastY = y;
				if (bolHorzontal) {
					// The left margin is the distance from the rule start, for example Left 10, x
					// 35 and Scale 1 give 25. The right margin is measured back from the range
					// end, for example MaxValue 210 and x 185 give 210 - 175 = 35. Neither value
					// is clamped, so dragging past the other edge or off the rule can give a
					// negative or overlapping margin.
					if (intMouseDrag == 1) fLeftMargin = (x - myBounds.Left) * fScale;
					else fRightMargin = fMaxValue - fMinValue - (x - myBounds.Left) * fScale;
					// The repaint is requested before notifying, so listeners that read the
					// margins see the same values the rule will draw.
					Invalidate(myBounds);
					OnMarginChange();
				}
				else {
					if (intMouseDrag == 1) fLeftMargin = (y - myBounds.Top) * fScale;
					else fRightMargin = fMaxValue - fMinValue - (y - myBounds.Top) * fScale;
					Invalidate(myBounds);
					OnMarginChange();
				}
			}
		}
		/// <summary>
		/// Stop Handling event when mouse button is release
		/// </summary>
		/// <param name="x">mouse position</param>
		/// <param name="y">mouse position</param>
		/// <param name="Button">mouse button</param>
		override protected void HandleMouseUp(int x, int y, MouseButtons Button) {
			// Any button release ends the drag. Later moves only update the cursor.
			intMouseDrag = 0;
		}
	}
}
