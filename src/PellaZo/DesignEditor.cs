/*
 * Lays out a design surface framed by two ruler picture boxes, a vertical and a horizontal scroll
 * bar, a corner preview button, and a pop-up preview panel, and keeps them aligned when the editor
 * resizes. ViewSize is the full design size. OnResize compares it with the surface's client area
 * to enable the scroll bars and set their ranges. Scrolling from the wheel, ScrollPosition, or the
 * scale viewer reaches UpdateScroll, which shifts the surface's pixels with a native call, moves
 * the ruler controls by the same offset, and raises Scroll. The nested DesignVirtualControl binds
 * to the inner design control and exposes the editor's scroll position and view size as its own
 * autoscroll properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using TalneRia;
using ZenviVio;
using JalroRia;

namespace PellaZo
{
	/// <summary>
	/// An editor for a document design.
	/// </summary>
	public class DesignEditor : System.Windows.Forms.Panel
	{
		private System.Windows.Forms.PictureBox picHRule;
		private System.Windows.Forms.PictureBox picVRule;
		private BorderUserControl ctlDesign;
		private System.Windows.Forms.VScrollBar myVScroll;
		private System.Windows.Forms.HScrollBar myHScroll;
		private System.Windows.Forms.Button cmdPreview;
		private BorderUserControl pnlPreview;

		private System.ComponentModel.Container components = null;

		protected System.Drawing.Size	myViewSize;
		protected DesignRule			myHRule;		//System Ruler
		protected DesignRule			myVRule;		//System Ruler
		protected XScaleViewer			myScaleViewer;
		protected DesignDocument		myDocument;

		/// <summary>
		/// Always reports false, whatever was set; the editor scrolls only through its own bars.
		/// </summary>
		public override bool AutoScroll{
			get{return false;}
			set{base.AutoScroll=value;}
		}
		
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}




		private void InitializeComponent(){
			this.picHRule = new System.Windows.Forms.PictureBox();
			this.picVRule = new System.Windows.Forms.PictureBox();
			this.ctlDesign = new BorderUserControl();
			this.myVScroll = new System.Windows.Forms.VScrollBar();
			this.myHScroll = new System.Windows.Forms.HScrollBar();
			this.cmdPreview = new System.Windows.Forms.Button();
			this.pnlPreview = new BorderUserControl();
			this.SuspendLayout();
			// 
			// picHRule
			// 
			this.picHRule.Location = new System.Drawing.Point(24, 16);
			this.picHRule.Name = "picHRule";
			this.picHRule.Size = new System.Drawing.Size(520, 24);
			this.picHRule.TabIndex = 0;
			this.picHRule.TabStop = false;
			// 
			// picVRule
			// 
			this.picVRule.Location = new System.Drawing.Point(16, 48);
			this.picVRule.Name = "picVRule";
			this.picVRule.Size = new System.Drawing.Size(24, 432);
			this.picVRule.TabIndex = 1;
			this.picVRule.TabStop = false;
			// 
			// ctlDesign
			// 
			this.ctlDesign.BorderStyle=System.Windows.Forms.BorderStyle.Fixed3D;
			this.ctlDesign.Location = new System.Drawing.Point(56, 48);
			this.ctlDesign.Name = "ctlDesign";
			this.ctlDesign.Size = new System.Drawing.Size(464, 424);
			this.ctlDesign.TabIndex = 2;
			// 
			// myVScroll
			// 
			this.myVScroll.Location = new System.Drawing.Point(536, 56);
			this.myVScroll.Name = "myVScroll";
			this.myVScroll.Size = new System.Drawing.Size(24, 408);
			this.myVScroll.TabIndex = 3;
			// 
			// myHScroll
			// 
			this.myHScroll.Location = new System.Drawing.Point(56, 488);
			this.myHScroll.Name = "myHScroll";
			this.myHScroll.Size = new System.Drawing.Size(464, 24);
			this.myHScroll.TabIndex = 4;
			// 
			// cmdPreview
			// 
			this.cmdPreview.Location = new System.Drawing.Point(528, 496);
			this.cmdPreview.Name = "cmdPreview";
			this.cmdPreview.Size = new System.Drawing.Size(32, 32);
			this.cmdPreview.TabIndex = 5;
			// 
			// pnlPreview
			// 
			this.pnlPreview.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.pnlPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPreview.Location = new System.Drawing.Point(360, 344);
			this.pnlPreview.Name = "pnlPreview";
			this.pnlPreview.Size = new System.Drawing.Size(144, 120);
			this.pnlPreview.TabIndex = 6;
			// 
			// DesignEditor
			// 
			this.Controls.Add(this.pnlPreview);
			this.Controls.Add(this.cmdPreview);
			this.Controls.Add(this.myHScroll);
			this.Controls.Add(this.myVScroll);
			this.Controls.Add(this.ctlDesign);
			this.Controls.Add(this.picVRule);
			this.Controls.Add(this.picHRule);
			this.Name = "DesignEditor";
			this.Size = new System.Drawing.Size(584, 536);
			this.ResumeLayout(false);

		}

		protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e){
			if(myVScroll.Enabled){
				// One wheel notch of delta 120 moves the bar by 10 units, and a negative delta
				// (rolling toward the user) increases the value. The result passes through
				// MathCommon.FixValue with the bar's maximum and minimum. Setting Value in code
				// does not raise the bar's Scroll event, so the handler is called directly to move
				// the rulers and the surface.
				myVScroll.Value=MathCommon.FixValue(myVScroll.Value-e.Delta/12,myVScroll.Maximum,myVScroll.Minimum);
				ScrollControl_Scroll(null,null);
			}
		}
		protected override void OnResize(EventArgs e){
			base.OnResize (e);
			int a,b;
			// Layout happens only when the client area exceeds the rulers plus the bars by more
			// than 10 pixels in both directions; otherwise bounds and scroll ranges stay as they
			// were.
			if(base.ClientSize.Height>this.picHRule.Height+this.myHScroll.Height+10)
				if(base.ClientSize.Width>this.picVRule.Width+this.myVScroll.Width+10){
					ctlDesign.SetHScroll(false);
					ctlDesign.SetVScroll(false);
					//
					picHRule.Bounds=new Rectangle(this.picVRule.Width,0,base.ClientSize.Width-this.myVScroll.Width-this.picVRule.Width,this.picHRule.Height);
					picVRule.Bounds=new Rectangle(0,this.picHRule.Height,this.picVRule.Width,base.ClientSize.Height-this.myHScroll.Height-this.picHRule.Height);
					ctlDesign.Bounds=new Rectangle(picHRule.Left,picVRule.Top,picHRule.Width,picVRule.Height);
					myVScroll.Bounds=new Rectangle(ctlDesign.Right,ctlDesign.Top,myVScroll.Width,ctlDesign.Height);
					myHScroll.Bounds=new Rectangle(ctlDesign.Left,ctlDesign.Bottom,ctlDesign.Width,myHScroll.Height);
					cmdPreview.Bounds=new Rectangle(ctlDesign.Right,ctlDesign.Bottom,myVScroll.Width,myHScroll.Height);
					// The preview panel keeps its size and is pinned inside the bottom-right
					// corner of the design area.
					pnlPreview.Bounds=new Rectangle(ctlDesign.Right-pnlPreview.Width,ctlDesign.Bottom-pnlPreview.Height,pnlPreview.Width,pnlPreview.Height);
					myHRule.Bounds=new Rectangle(0,0,picHRule.ClientSize.Width,picHRule.ClientSize.Height);
					myVRule.Bounds=new Rectangle(0,0,picVRule.ClientSize.Width,picVRule.ClientSize.Height);

					if(myViewSize.IsEmpty){
						myVScroll.Enabled=false;
						myHScroll.Enabled=false;
					}else{
						// a is how far the view is wider than the visible area. A scroll bar's
						// value can be dragged only up to Maximum − LargeChange + 1, so adding
						// LargeChange makes the reachable range cover a. For example, a view of
						// 800 shown in 532 gives a = 268.
						a=myViewSize.Width-ctlDesign.ClientSize.Width;
						if(a>0){
							myHScroll.Enabled=true;
							myHScroll.Maximum=a+myHScroll.LargeChange;
						}else
							myHScroll.Enabled=false;
						b=myViewSize.Height-ctlDesign.ClientSize.Height;
						if(b>0){
							myVScroll.Enabled=true;
							myVScroll.Maximum=b+myVScroll.LargeChange;
						}else
							myVScroll.Enabled=false;
					}
					// Re-applies the current bar values so the surface and rulers follow any
					// change in range or enabled state.
					this.UpdateScroll();
				}
		}


		//PUBLIC PROPERTIES
		public Size ViewSize{
			get{return myViewSize;}
			// Each setter reruns OnResize with null arguments so that the bar ranges follow the
			// new size immediately.
			set{myViewSize=value;OnResize(null);}
		}
		public int ViewWidth{
			get{return myViewSize.Width;}
			set{myViewSize.Width=value;OnResize(null);}
		}
		public int ViewHeight{
			get{return myViewSize.Height;}
			set{myViewSize.Height=value;OnResize(null);}
		}

		public DesignRule HRule{get{return this.myHRule;}}
		public DesignRule VRule{get{return this.myVRule;}}
		public XScaleViewer ScaleViewer{get{return this.myScaleViewer;}}
		public DesignDocument Document{get{return myDocument;}set{myDocument=value;}}

		private void myRule_MarginChange(object sender, EventArgs e){
			if(myDocument!=null){
				// The horizontal ruler's margins become the left and right margins, and the
				// vertical ruler's become the top and bottom. Values are truncated to int.
				myDocument.LeftMargin=(int)myHRule.LeftMargin;
				myDocument.RightMargin=(int)myHRule.RightMargin;
				myDocument.TopMargin=(int)myVRule.LeftMargin;
				myDocument.BottomMargin=(int)myVRule.RightMargin;
				ctlDesign.Refresh();
			}
		}

		public void InvalidateRect(Rectangle rect){
			ctlDesign.Invalidate(rect);
		}

		//PUBLIC METHODS
		public Point ScrollPosition{
			get{
				// The getter returns negated bar values, with 0 for a disabled bar. The setter
				// expects the positive bar values: a getter result of (−20,0) corresponds to
				// setting (20,0). An axis whose value is out of range or whose bar is disabled is
				// left unchanged.
				Point p=new Point(0);
				if(myHScroll.Enabled)p.X=-myHScroll.Value;
				if(myVScroll.Enabled)p.Y=-myVScroll.Value;
				return p;
			}
			set{
				if(myHScroll.Enabled && value.X>=myHScroll.Minimum && value.X<=myHScroll.Maximum)myHScroll.Value=value.X;
				if(myVScroll.Enabled && value.Y>=myVScroll.Minimum && value.Y<=myVScroll.Maximum)myVScroll.Value=value.Y;
				this.UpdateScroll();
			}
		}

		//PUBLIC EVENTS
		//Post-Scroll Event
		public event System.EventHandler Scroll;
		public void OnScroll(){
			if(Scroll!=null)
				Scroll(this,null);
		}

		private void ScrollControl_Scroll(object sender,ScrollEventArgs e){
			myHRule.Left=-myHScroll.Value;
			myVRule.Top=-myVScroll.Value;
			myHRule.Width=picHRule.Width-myHRule.Left;
			myVRule.Height=picVRule.Height-myVRule.Top;
			this.picHRule.Refresh();
			this.picVRule.Refresh();
			ctlDesign.AutoScrollPosition=new Point(myHScroll.Value,myVScroll.Value);
			this.UpdateScroll();
			if(pnlPreview.Visible)myScaleViewer.ScrollPosition=new Point(-ScrollPosition.X,-ScrollPosition.Y);
		}

		Point ScrollPos;
		private void UpdateScroll(){
			// ScrollPos holds the last offset already applied to the surface. Only a change
			// scrolls the window by the difference; for example, moving from (0,0) to (0,−30)
			// shifts the pixels up 30. Update then repaints the exposed strip at once, and Scroll
			// is raised only on a real change.
			Point p=new Point(myHScroll.Enabled ? -myHScroll.Value : 0,myVScroll.Enabled ? -myVScroll.Value : 0);
			if(p.X!=ScrollPos.X || p.Y!=ScrollPos.Y){
				Windows32.User32.ScrollWindow(ctlDesign.Handle.ToInt32(),p.X-ScrollPos.X,p.Y-ScrollPos.Y,0,0);
				ScrollPos=p;
				ctlDesign.Update();
				myHRule.Left=p.X;
				myVRule.Top=p.Y;
				myHRule.Width=picHRule.Width-myHRule.Left;
				myVRule.Height=picVRule.Height-myVRule.Top;
				this.picHRule.Refresh();
				this.picVRule.Refresh();
				if(pnlPreview.Visible)myScaleViewer.ScrollPosition=new Point(-ScrollPosition.X,-ScrollPosition.Y);
				OnScroll();
			}

		}

		public DesignVirtualControl CreateVirtualControl(DesignDocument doc){
			DesignVirtualControl ctl=new DesignVirtualControl();
			ctl.Editor=this;
			// Besides building the control, this replaces the editor's current document with doc.
			// The Editor setter binds the new control to the inner design surface.
			myDocument=doc;
			return ctl;
		}

		private void myScaleViewer_ScollPositionChanged(object sender, System.EventArgs e){
			// The viewer reports its position in the same units the setter expects, and the setter
			// routes it through UpdateScroll.
			ScrollPosition=myScaleViewer.ScrollPosition;
		}

		private void cmdPreview_Click(object sender, System.EventArgs e){
			pnlPreview.Visible=true;
			pnlPreview.Focus();
			pnlPreview.Select();
			RefreshScaleViewer();
		}
		public void RefreshScaleViewer(){//刷新預覽
			if(myDocument!=null){
				// The content bounds are shifted by the document's position. The viewer first gets
				// the unscaled size so it can compute ScaleRate for rendering. DesignMode is
				// switched off only for the CreateBMP call. The viewer's DocumentSize is then
				// replaced with the size transformed by the document's ViewScale, and the scale is
				// refreshed again.
				Rectangle rect=myDocument.GetContentBounds(false);
				rect.Offset(myDocument.Left,myDocument.Top);
				myScaleViewer.ScrollPosFix=myDocument.ViewScale.Transform(rect.Location);
				myScaleViewer.DocumentSize=rect.Size;
				myScaleViewer.ViewSize=myDocument.BindControl.ClientRectangle.Size;
				myScaleViewer.RefreshScale();
				myDocument.DesignMode=false;
				Bitmap bmp=myDocument.CreateBMP(myScaleViewer.ScaleRate,0);
				myDocument.DesignMode=true;
				myScaleViewer.DocumentSize=myDocument.ViewScale.Transform(rect.Size);
				myScaleViewer.RefreshScale();
				myScaleViewer.Image=bmp;
				myScaleViewer.Refresh();
			}
		}

		private void pnlPreview_LostFocus(object sender, System.EventArgs e){
			// Together with cmdPreview_Click, this makes the preview act as a pop-up that closes
			// when focus moves elsewhere.
			pnlPreview.Visible=false;
		}
		//增加設計虛擬控制幫定
		public class DesignVirtualControl:ScrollableVirtualControlBase{
			protected EventHandler myScrollHandler=null;
			protected DesignEditor myEditor=null;
			
			public DesignVirtualControl() {
				myScrollHandler=new EventHandler(_Scroll);
			}
			private void _Scroll(object sender,EventArgs e){
			}
			public override void ReBind(){
				Editor=myEditor;
			}

			public DesignEditor Editor{
				get{return myEditor;}
				// Moves the Scroll subscription from the previous editor to the new one, then
				// binds the events to that editor's inner design surface, which is reachable here
				// because the class is nested.
				set{
					if(myEditor!=null)
						myEditor.Scroll-=this.myScrollHandler;
					myEditor=value;
					if(myEditor!=null)
						myEditor.Scroll+=this.myScrollHandler;
					this.BindControl=myEditor.ctlDesign;
				}
			}

			public override System.Drawing.Point AutoScrollPosition{
				// The getter yields the editor's negated offsets, while the setter expects the
				// positive scroll bar values, as with ScrollPosition.
				get{return myEditor.ScrollPosition;}
				set{myEditor.ScrollPosition=value;}
			}
			public override Size AutoScrollMinSize{
				get{return myEditor.ViewSize;}
				set{myEditor.ViewSize=value;}
			}
		}
	}
}
