/*
 * Routes the events of a bound Windows Forms control into overridable Handle* methods, so a
 * subclass can behave as a control that draws on, and reacts through, another control's surface.
 * The constructor builds one delegate per event. The BindControl setter detaches those same
 * delegates from the previous control, attaches them to the new one, and then calls
 * OnAfterBindControl. Each On* handler unpacks its event arguments into plain values (coordinates,
 * buttons, key flags, graphics) and passes them to the matching Handle* method, which does nothing
 * unless overridden. The remaining members forward to the bound control, and return a fallback
 * value or do nothing while none is bound.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	#region VirtualControlBase
	/// <summary>
	/// Base for a virtual control.
	/// </summary>
	public class VirtualControlBase
	{
		/// <summary>
		/// The control whose events are routed here. Null means unbound, and every wrapper member
		/// below checks it before use.
		/// </summary>
		protected System.Windows.Forms.Control			myControl=null;				//Control

		/// <summary>
		/// The delegates are kept in fields so that BindControl can remove the exact instances it
		/// added. A field reassigned while bound would no longer match the subscribed delegate, so
		/// the old one would stay attached.
		/// </summary>
		public PaintEventHandler						_Paint=null;				//oPaint
		public MouseEventHandler						_MouseDown=null;			//oMouseDown
		public MouseEventHandler						_MouseMove=null;			//oMouseMove
		public MouseEventHandler						_MouseUp=null;				//oMouseUp
		public EventHandler								_MouseEnter=null;			//oMouseEnter
		public EventHandler								_MouseLeave=null;			//oMouseLeave
		public MouseEventHandler						_MouseWheel=null;			//oMouseWheel
		public KeyEventHandler							_KeyDown=null;				//oKeyDown
		public KeyPressEventHandler						_KeyPress=null;				//oKeyPress
		public KeyEventHandler							_KeyUp=null;				//oKeyUp
		public EventHandler								_GotFocus=null;				//oGotFocus
		public EventHandler								_LostFocus=null;			//oLostFocus
		public EventHandler								_Click=null;				//oClick
		public EventHandler								_DoubleClick=null;			//oDoubleClick
		public EventHandler								_Resize=null;				//oResize

		//Constructor
		public VirtualControlBase(){
			// These delegates target virtual methods, so a subclass override of any On* method is
			// the one the events reach.
			this._Paint=new PaintEventHandler(this.OnPaint);
			this._MouseDown=new MouseEventHandler(this.OnMouseDown);
			this._MouseMove=new MouseEventHandler(this.OnMouseMove);
			this._MouseUp=new MouseEventHandler(this.OnMouseUp);
			this._MouseEnter=new EventHandler(this.OnMouseEnter);
			this._MouseLeave=new EventHandler(this.OnMouseLeave);
			this._MouseWheel=new MouseEventHandler(this.OnMouseWheel);
			this._KeyDown=new KeyEventHandler(this.OnKeyDown);
			this._KeyPress=new KeyPressEventHandler(this.OnKeyPress);
			this._KeyUp=new KeyEventHandler(this.OnKeyUp);
			this._GotFocus=new EventHandler(this.OnGotFocus);
			this._LostFocus=new EventHandler(this.OnLostFocus);
			this._Click=new EventHandler(this.OnClick);
			this._DoubleClick=new EventHandler(this.OnDoubleClick);
			this._Resize=new EventHandler(this.OnResize);
		}

		//Re-Bind the control
		public virtual void ReBind(){
			// Assigning the current control to itself runs the whole setter: every handler is
			// removed and added again, leaving one subscription each, and OnAfterBindControl runs
			// again.
			this.BindControl=myControl;
		}

		//BindControl
		public virtual Control BindControl{
			get{return myControl;}
			set{
				// Handlers are detached before the swap; otherwise the previous control would keep
				// calling into this object after being replaced.
				if(myControl!=null){//Remove Event

					myControl.Paint-=_Paint;
					myControl.MouseDown-=_MouseDown;
					myControl.MouseMove-=_MouseMove;
					myControl.MouseUp-=_MouseUp;
					myControl.MouseEnter-=_MouseEnter;
					myControl.MouseLeave-=_MouseLeave;
					myControl.MouseWheel-=_MouseWheel;
					myControl.KeyDown-=_KeyDown;
					myControl.KeyPress-=_KeyPress;
					myControl.KeyUp-=_KeyUp;
					myControl.GotFocus-=_GotFocus;
					myControl.LostFocus-=_LostFocus;
					myControl.Click-=_Click;
					myControl.DoubleClick-=_DoubleClick;
					myControl.Resize-=this._Resize;
				}

				// Null is accepted and leaves the object unbound; the wrapper members then return
				// their fallbacks.
				myControl=value;

				if(myControl!=null){//Add Event

					myControl.Paint+=this._Paint;
					myControl.MouseDown+=this._MouseDown;
					myControl.MouseMove+=this._MouseMove;
					myControl.MouseUp+=this._MouseUp;
					myControl.MouseEnter+=this._MouseEnter;
					myControl.MouseLeave+=this._MouseLeave;
					myControl.MouseWheel+=this._MouseWheel;
					myControl.KeyDown+=this._KeyDown;
					myControl.KeyPress+=this._KeyPress;
					myControl.KeyUp+=this._KeyUp;
					myControl.GotFocus+=this._GotFocus;
					myControl.LostFocus+=this._LostFocus;
					myControl.Click+=this._Click;
					myControl.DoubleClick+=this._DoubleClick;
					myControl.Resize+=this._Resize;

				}
				// Runs after every assignment, including null and the same control, so overrides
				// must tolerate an unbound state.
				this.OnAfterBindControl();
			}
		}

		protected virtual void OnAfterBindControl(){}

		#region Protected Event Handler
		//Event handlers
		protected virtual void OnKeyDown(Object sender, KeyEventArgs e){
			this.HandleKeyDown(e.KeyCode,e.Alt,e.Shift,e.Control);
		}
		protected virtual void OnKeyPress(Object sender, KeyPressEventArgs e){
			this.HandleKeyPress(e.KeyChar);
		}
		protected virtual void OnKeyUp(Object sender, KeyEventArgs e){
			this.HandleKeyUp(e.KeyCode,e.Alt,e.Shift,e.Control);
		}
		protected virtual void OnMouseLeave(Object sender, EventArgs e){
			this.HandleMouseLeave();
		}
		protected virtual void OnMouseWheel(Object sender, MouseEventArgs e){
			this.HandleMouseWheel(e.X,e.Y,e.Button,e.Delta);
		}
		protected virtual void OnGotFocus(Object sender, EventArgs e){
			this.HandleGotFocus();
		}
		protected virtual void OnLostFocus(Object sender, EventArgs e){
			this.HandleLostFocus();
		}
		protected virtual void OnMouseEnter(Object sender, EventArgs e){
			this.HandleMouseEnter();
		}
		protected virtual void OnClick(Object sender, EventArgs e){
			// Click carries no position, so the current cursor position is read in screen
			// coordinates and converted to the bound control's client coordinates. The button
			// state is also read at the moment the handler runs, not taken from the original
			// event.
			Point p=Control.MousePosition;
			p=myControl.PointToClient(p);
			this.HandleClick(p.X,p.Y,Control.MouseButtons);
		}
		protected virtual void OnDoubleClick(Object sender, EventArgs e){
			Point p=Control.MousePosition;
			p=myControl.PointToClient(p);
			this.HandleDoubleClick(p.X,p.Y,Control.MouseButtons);
		}
		protected virtual void OnPaint(Object sender,
			PaintEventArgs e) {
			// The clip rectangle is passed on so an override can limit its drawing to the
			// invalidated area.
			this.HandlePaint(e.Graphics,e.ClipRectangle);
		}
		protected virtual void OnMouseDown(Object sender, MouseEventArgs e){
			this.HandleMouseDown(e.X,e.Y,e.Button);
		}
		protected virtual void OnMouseMove(Object sender, MouseEventArgs e){
			this.HandleMouseMove(e.X,e.Y,e.Button);
		}
		protected virtual void OnMouseUp(Object sender, MouseEventArgs e){
			this.HandleMouseUp(e.X,e.Y,e.Button);
		}
		protected virtual void OnResize(Object sender, EventArgs e){
			this.HandleResize();
		}
		#endregion

		#region Protected Event Handlers
		protected virtual void HandleKeyDown(Keys KeyCode,bool Alt, bool Shift, bool Control){}
		protected virtual void HandleKeyPress(char KeyChar){}
		protected virtual void HandleKeyUp(Keys KeyCode,bool Alt, bool Shift, bool Control){}
		protected virtual void HandleMouseLeave(){}
		protected virtual void HandleMouseWheel(int x,int y,MouseButtons Button,int Delta){}
		protected virtual void HandleGotFocus(){}
		protected virtual void HandleLostFocus(){}
		protected virtual void HandleMouseEnter(){}
		protected virtual void HandleClick(int x,int y,MouseButtons Button){}
		protected virtual void HandleDoubleClick(int x,int y,MouseButtons Button){}
		protected virtual void HandlePaint(Graphics Graphics,Rectangle ClipRectangle) {}
		protected virtual void HandleMouseDown(int x,int y,MouseButtons Button){}
		protected virtual void HandleMouseMove(int x,int y,MouseButtons Button){}
		protected virtual void HandleMouseUp(int x,int y,MouseButtons Button){}
		protected virtual void HandleResize(){}
		#endregion
		#region Public Methods of Wrapper
		//Create a same contentes bitmap of the control
		public Bitmap CreateBitmap(Rectangle bounds){
			// The bitmap is sized to the bounds, and the translation maps the bounds' corner to
			// pixel (0,0). For example, bounds (100,50,200,80) give a 200×80 bitmap in which
			// content drawn at (100,50) lands at (0,0). No bound control is needed, and the caller
			// owns the returned bitmap.
			Bitmap bmp=new Bitmap(bounds.Width,bounds.Height);
			using(Graphics g=Graphics.FromImage(bmp)){
				// Moves the bounds' top-left to the bitmap origin before HandlePaint.
				g.TranslateTransform(-bounds.Left,-bounds.Top);
				this.HandlePaint(g,bounds);
			}
			return bmp;
		}
		public bool HasBindControl{get{return myControl!=null;}}
		
		#endregion

		#region Wraped Method Or Properties
		/// <summary>
		/// Returns null while unbound; a non-null result is a new Graphics that the caller must
		/// dispose.
		/// </summary>
		public Graphics CreateGraphics(){
			if(myControl==null)return null;
			else return myControl.CreateGraphics();
		}
		public void Focus(){
			if(myControl!=null)
				myControl.Focus();
		}
		public Cursor Cursor{
			get{
				// Unbound, the getter reports Cursors.Default and the setter is silently ignored.
				if(myControl==null)return Cursors.Default;
				return myControl.Cursor;
			}
			set{
				if(myControl!=null)
					myControl.Cursor=value;
			}
		}
		//Client rectangle
		public virtual Size ClientSize{
			get{
				if(myControl==null)return Size.Empty;
				return this.myControl.ClientSize;
			}
		}
		public virtual Rectangle ClientRectangle{
			get{
				if(myControl==null)return Rectangle.Empty;
				return myControl.ClientRectangle;
			}
		}
		public bool Focused{
			get{
				if(myControl==null)return false;
				return myControl.Focused;
			}
		}
		public virtual void Refresh(){
			if(myControl!=null)
				myControl.Refresh();
		}
		public Control.ControlCollection Controls{
			get{
				// Returns null while unbound, unlike the size and rectangle properties, which
				// return empty values.
				if(myControl==null)return null;
				return myControl.Controls;
			}
		}
		public virtual void Invalidate(Rectangle Rect){
			// Passing true also invalidates the control's children; the parameterless overload
			// below leaves them out.
			if(myControl!=null)
				myControl.Invalidate(Rect,true);
		}
		public virtual void Invalidate(){
			if(myControl!=null)
				myControl.Invalidate();
		}
		public bool Capture{
			get{
				if(myControl==null)return false;
				return this.myControl.Capture;
			}
		}
		public void Update(){
			if(myControl!=null)
				myControl.Update();
		}
		public virtual Point PointToClient(System.Drawing.Point p){
			// While unbound the point is returned unchanged, so conversions act as the identity.
			if(myControl!=null)
				return myControl.PointToClient(p);
			return p;
		}
		public virtual Point PointToScreen(System.Drawing.Point p){
			if(myControl!=null)
				return myControl.PointToScreen(p);
			return p;
		}

		#endregion
	}
	#endregion

	#region VirtualControlBaseExt
	/// <summary>
	/// Extended. Create a virtual control for display. Or a wrapper control.
	/// </summary>
	public class VirtualControlBaseExt:VirtualControlBase
	{
		#region Colors & Font

		//Fore color of the control
		public Color ForeColor{
			get{
				// Unbound, the getters fall back to SystemColors.WindowText, SystemColors.Control
				// and null, and all three setters do nothing.
				if(myControl==null)return SystemColors.WindowText;
				else return this.myControl.ForeColor;
			}
			set{
				if(myControl!=null)
					this.myControl.ForeColor=value;
			}
		}

		//Back color of the control
		public Color BackColor{
			get{
				if(myControl==null)return SystemColors.Control;
				else return this.myControl.BackColor;
			}
			set{
				if(myControl!=null)
					this.myControl.BackColor=value;
			}
		}

		//Font of the control
		public Font Font{
			get{
				if(myControl==null)return null;
				else return this.myControl.Font;
			}
			set{
				if(myControl!=null)
					this.myControl.Font=value;
			}
		}
		#endregion
	}
	#endregion
}
