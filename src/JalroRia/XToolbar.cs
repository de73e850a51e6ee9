/*
 * Lays out and paints rows of toolbar buttons inside a rectangle of a host control, and turns
 * mouse input into hover, press and click behaviour. Each row is an XToolButtonCollection in Bars;
 * RefreshSize walks the rows in order, sizes each button from its margins, image and measured
 * text, and stacks the rows downward from ViewTop. Repaints are batched: AddInvalidateRect unions
 * dirty rectangles, and UpdateView invalidates the union and paints it at once. myCurrentButton
 * holds the hovered or pressed button that the mouse handlers share; push buttons toggle and
 * report on mouse down, and plain buttons report on mouse up over the same button. Rows can also
 * be written to XML and rebuilt from it.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using TalneRia;

namespace JalroRia
{
	/// <summary>
	/// XToolbar 的摘要说明。
	/// </summary>
	public class XToolbar : VirtualControlBaseExt
	{
		/// <summary>
		/// SetCurrentButton reads this for the hovered button's tip; while it is null no tooltip is
		/// set.
		/// </summary>
		public ToolTip  ToolTip=null;
		/// <summary>
		/// Called with the toolbar and the button: on mouse down for push buttons and on mouse up
		/// for plain buttons.
		/// </summary>
		public XToolbarHandler OnButtonClick=null;
		/// <summary>
		/// Called from HandlePaint for custom-draw buttons, with their bounds already shifted by
		/// the view origin.
		/// </summary>
		public XDrawButtonHandler OnCustomDraw=null;
		/// <summary>
		/// Padding added to each button's width in RefreshSize and inset from its bounds when
		/// painting.
		/// </summary>
		protected int intButtonLeftMargin=2;
		protected int intButtonRightMargin=5;
		protected XImageList myImageList=null;
		protected System.Collections.ArrayList myBars=new System.Collections.ArrayList();
		/// <summary>
		/// Origin and size of the toolbar area in the host; RefreshSize rewrites its height to the
		/// sum of the row heights.
		/// </summary>
		protected Rectangle myViewBounds=Rectangle.Empty;
		protected bool bolAutoResize=true;
		protected bool bolFloatStyle=false;//漂浮风格，无鼠标按下时无按钮边框
		/// <summary>
		/// Pending dirty area collected by AddInvalidateRect and flushed by UpdateView; Empty means
		/// there is nothing to repaint.
		/// </summary>
		protected Rectangle myInvalidateRect=Rectangle.Empty;
		/// <summary>
		/// Hovered or pressed button; only SetCurrentButton changes it.
		/// </summary>
		protected XToolButton myCurrentButton=null;
		public int ButtonLeftMargin
		{
			get{return intButtonLeftMargin;}
			set{intButtonLeftMargin=value;}
		}
		public int ButtonRightMargin
		{
			get{return intButtonRightMargin;}
			set{intButtonRightMargin=value;}
		}
		public XImageList ImageList
		{
			get{return myImageList;}
			set{myImageList=value;}
		}
		public System.Collections.ArrayList Bars
		{
			get{return myBars;}
		}
		public XToolButtonCollection AllButtons
		{
			get
			{
				// Builds a new flat collection on every call. Its AddRange goes straight to the
				// inner list, so each button keeps its own row as OwnerButtons, and adding to or
				// removing from this copy leaves Bars untouched.
				XToolButtonCollection vButtons=new XToolButtonCollection();
				foreach(XToolButtonCollection it in myBars)
					vButtons.AddRange(it);
				return vButtons;
			}
		}
		public XToolButtonCollection this[int index]
		{
			// Casts the stored row; an index outside Bars throws from the underlying list.
			get{return (XToolButtonCollection)myBars[index];}
		}
		public XToolButtonCollection AddBar()
		{
			XToolButtonCollection vBar=new XToolButtonCollection();
			// Set before any button is added, so that AddButton can pass this toolbar on to each
			// button.
			vBar.OwnerToolbar=this;
			myBars.Add(vBar);
			return vBar;
		}
		public XToolButtonCollection AddBar(int height)
		{
			XToolButtonCollection vBar=new XToolButtonCollection();
			vBar.BarHeight=height;
			vBar.OwnerToolbar=this;
			myBars.Add(vBar);
			return vBar;
		}

		/// <summary>
		/// 添加普通按钮。
		/// </summary>
		/// <param name="BarIndex">Bar 索引。</param>
		/// <param name="ImageIndex">图片索引。</param>
		/// <param name="Command">按钮命令。</param>
		/// <param name="txt">按钮文本。</param>
		/// <returns></returns>
		public XToolButton AddButton(int BarIndex,int ImageIndex,string Command,string txt)
		{
			// Returns null instead of throwing when BarIndex is not an existing row. ShowText is
			// switched on only for non-empty text; otherwise it keeps the button's own default.
			// This method does not call RefreshSize itself.
			if(BarIndex>=0 && BarIndex<myBars.Count)
			{
				XToolButtonCollection vBar=(XToolButtonCollection)myBars[BarIndex];
				XToolButton button=new XToolButton();
				button.ImageIndex=ImageIndex;
				button.Text=txt;
				button.Command=Command;
				if(StringFormatHelper.HasContent(txt))
					button.ShowText=true;
				vBar.AddButton(button);
				return button;
			}
			return null;
		}

		/// <summary>
		/// 添加双稳态按钮。
		/// </summary>
		/// <param name="BarIndex">Bar 索引。</param>
		/// <param name="ImageIndex">图片索引。</param>
		/// <param name="Command">按钮命令。</param>
		/// <param name="txt">按钮文本。</param>
		/// <param name="vGroup">按钮分组。</param>
		/// <returns></returns>
		public XToolButton AddPushButton(int BarIndex,int ImageIndex,string Command,string txt ,string vGroup)
		{
			// Same as AddButton, but the button is marked as a push button in vGroup, so a click
			// toggles Pushed on mouse down instead of firing on mouse up.
			if(BarIndex>=0 && BarIndex<myBars.Count)
			{
				XToolButtonCollection vBar=(XToolButtonCollection)myBars[BarIndex];
				XToolButton button=new XToolButton();
				button.ImageIndex=ImageIndex;
				button.Text=txt;
				button.Command=Command; 
				button.Group=vGroup;
				button.IsPushButton=true;
				if(StringFormatHelper.HasContent(txt))
					button.ShowText=true;
				vBar.AddButton(button);
				return button;
			}
			return null;
		}

		/// <summary>
		/// 添加自定义按钮。
		/// </summary>
		/// <param name="BarIndex">Bar 索引。</param>
		/// <param name="vWidth">按钮宽度。</param>
		/// <returns></returns>
		public XToolButton AddCustomButton(int BarIndex,int vWidth)
		{
			if(BarIndex>=0 && BarIndex<myBars.Count)
			{
				XToolButtonCollection vBar=(XToolButtonCollection)myBars[BarIndex];
				XToolButton button=new XToolButton();
				// vWidth is stored as the view width. RefreshSize recomputes that width only for
				// plain buttons, push buttons and splitters, and otherwise uses the stored value
				// for the bounds.
				button.IsCustomDraw=true;
				button.ViewWidth = vWidth;
				vBar.AddButton(button);
				return button;
			}
			return null;
		}

		/// <summary>
		/// 删除按钮，更新界面实际需要调用 参考RefreshSize。
		/// </summary>
		/// <param name="strCommand"></param>
		public void RemoveButton(string strCommand)
		{
			// Only the first button with a matching Command is removed. Returning straight after
			// Remove matters: the row's enumerator becomes invalid once the row changes, so
			// continuing the loops would throw. When nothing matches, no relayout is done.
			foreach (XToolButtonCollection vDesignerBar in myBars)
			{
				foreach (XToolButton vDesignerButton in vDesignerBar)
				{
					if (vDesignerButton.Command == strCommand)
					{
						vDesignerBar.Remove(vDesignerButton);
						this.RefreshSize();
						return;
					}
				}
			}
		}

		/// <summary>
		/// 转换为Xml节点
		/// </summary>
		/// <param name="RootElement"></param>
		public void ToXML(XmlElement RootElement)
		{			
			// Writes one toolbar element per row and one child per button, in order. Splitters get
			// only a command. The others get imageindex, showtext as 1 or 0, command and text, and
			// push buttons also get group and pushed.
			XmlDocument doc=RootElement.OwnerDocument; 
			foreach (XToolButtonCollection vBar in myBars)
			{
				XmlElement elBar=doc.CreateElement("toolbar");
				RootElement.AppendChild(elBar);
				foreach (XToolButton VButton in vBar)
				{
					XmlElement elButton=null;
					if (VButton.IsSpliter)
					{
						elButton=doc.CreateElement("spliter");
						if(VButton.Command!=null)
						{
							elButton.SetAttribute("command",VButton.Command);
						}
					}
					else
					{
						if(VButton.IsPushButton)
						{
							elButton=doc.CreateElement("pushbutton");
							elButton.SetAttribute("group",VButton.Group);
							elButton.SetAttribute("pushed",VButton.Pushed?"1":"0");
						}
						else
						{
							elButton=doc.CreateElement("button");
						}
						elButton.SetAttribute("imageindex",VButton.ImageIndex.ToString());
						elButton.SetAttribute("showtext",VButton.ShowText?"1":"0");
						elButton.SetAttribute("command",VButton.Command);
						elButton.SetAttribute("text",VButton.Text);
					}
					elBar.AppendChild(elButton);
				}
			}			
		}

		/// <summary>
		/// 通过XML节点设置工具栏。
		/// </summary>
		/// <param name="RootElement"></param>
		public void FromXML(XmlElement RootElement)
		{
			// Appends rows to the existing Bars rather than replacing them. Child elements other
			// than spliter, button and pushbutton are skipped. ShowText and pushed are parsed with
			// true and false passed as the fallbacks.
			foreach (XmlNode nodeBar in RootElement.ChildNodes)
			{
				if (nodeBar.Name=="toolbar")				
				{
					XToolButtonCollection vBar=new XToolButtonCollection();
					vBar.OwnerToolbar=this;
					myBars.Add(vBar);
					foreach (XmlNode nodeButton in nodeBar.ChildNodes)
					{
						XmlElement Element =nodeButton as XmlElement;
						XToolButton vButton=null;
						switch(nodeButton.Name)
						{
							case "spliter":
								vButton=new XToolButton();
								vButton.Command=Element.GetAttribute("command");
								vButton.IsSpliter=true;
								break;
							case "button":
								vButton=new XToolButton();
								vButton.ShowText=StringConvertHelper.ToBoolValue(Element.GetAttribute("showtext"),true);
								vButton.Command=Element.GetAttribute("command");
								vButton.Text=Element.GetAttribute("text");
								break;
							case "pushbutton":
								vButton=new XToolButton();
								vButton.ShowText=StringConvertHelper.ToBoolValue(Element.GetAttribute("showtext"),true);
								vButton.Command=Element.GetAttribute("command");
								vButton.Text=Element.GetAttribute("text");
								vButton.Group=Element.GetAttribute("group");
								vButton.IsPushButton=true;
								vButton.Pushed=StringConvertHelper.ToBoolValue(Element.GetAttribute("pushed"),false);
								break;
						}
						if(vButton!=null)
						{
							// An image attribute is added to the toolbar's image list, and the
							// returned position becomes the index; with no list the index is not
							// set. Without that attribute imageindex is read with -1 as the
							// fallback, which the later ImageIndex>=0 checks treat as no image.
							if(Element.HasAttribute("image"))
							{
								if(myImageList!=null)
									vButton.ImageIndex=myImageList.Add(Element.GetAttribute("image"));	
							}
							else
							{
                                vButton.ImageIndex = StringConvertHelper.ToInt32Value(Element.GetAttribute("imageindex"),-1); 
							}
							vBar.AddButton(vButton);
						}
					}
				}
			}			
		}

		/// <summary>
		/// 添加分隔符按钮。
		/// </summary>
		/// <param name="BarIndex">Bar 索引。</param>
		/// <returns></returns>
		public XToolButton AddSpliter(int BarIndex)
		{
			if(BarIndex>=0 && BarIndex<myBars.Count)
			{
				XToolButtonCollection vBar=(XToolButtonCollection)myBars[BarIndex];
				XToolButton button=new XToolButton();
				button.IsSpliter=true;
				vBar.AddButton(button);
				return button;
			}
			return null;
		}
		
		/// <summary>
		/// 取回特定命令的按钮。
		/// </summary>
		/// <param name="vCommand">按钮命令。</param>
		/// <returns></returns>
		public XToolButton GetButton(string vCommand)
		{
			// Linear search over all rows in order; the first button whose Command equals vCommand
			// is returned, or null if there is none.
			foreach(XToolButtonCollection vbar in myBars)
				foreach(XToolButton button in vbar)
					if(button.Command==vCommand) return button;
			return null;
		}

		public bool GetButtonEnable(string vCommand)
		{
			XToolButton btn=GetButton(vCommand);	
			// An unknown command reports enabled, whereas GetPushed reports false for one.
			if(btn==null)
				return true;
			else
				return btn.Enable;
		}

		public bool SetButtonEnable(string vCommand,bool bolValue)
		{
			// Returns whether a button with this command exists.
			XToolButton btn=GetButton(vCommand);	
			if(btn==null)
				return false;
			else
			{
				btn.Enable=bolValue;
				return true;
			}
		}

		public bool GetPushed(string vCommand)
		{
			XToolButton btn=GetButton(vCommand);	
			if(btn!=null)
				return btn.Pushed;
			else
				return false;
		}

		public bool SetPushed(string vCommand,bool bolValue)
		{
			XToolButton btn=GetButton(vCommand);	
			// Returns true only when the button exists and its state actually changed.
			if(btn!=null && btn.Pushed!=bolValue)
			{
				btn.Pushed=bolValue;
				return true;
			}
			else
				return false;
		}

		public Rectangle ViewBounds
		{
			get{return myViewBounds;}
			set{myViewBounds=value;}
		}
		public int ViewLeft
		{
			get{return myViewBounds.Left;}
			set{myViewBounds.X=value;}
		}
		public int ViewTop
		{
			get{return myViewBounds.Top;}
			set{myViewBounds.Y=value;}
		}
		public int ViewWidth
		{
			get{return myViewBounds.Width;}
			set{myViewBounds.Width=value;}
		}
		public int ViewHeight
		{
			get{return myViewBounds.Height;}
			set{myViewBounds.Height=value;}
		}
		
		public bool AutoResize
		{
			get{return bolAutoResize;}
			set{bolAutoResize=value;}
		}
		
		public bool FloatStyle
		{
			get{return bolFloatStyle;}
			set{bolFloatStyle=value;}
		}
		
		public void ClearInvalidateRect()
		{
			myInvalidateRect=Rectangle.Empty;
		}

		public void AddInvalidateRect(int x,int y,int width,int height)
		{
			AddInvalidateRect(new Rectangle(x,y,width,height));
		}

		public void AddInvalidateRect(Rectangle myRect)
		{
			// After the union, each call adds 2 pixels to the accumulated width and height.
			// Example: 10,0,20,20 added to an empty area becomes 10,0,22,22, and the growth adds
			// up over repeated calls.
			if(myRect.IsEmpty) return;
			if(myInvalidateRect.IsEmpty)
				myInvalidateRect=myRect;
			else
				myInvalidateRect=Rectangle.Union(myInvalidateRect,myRect);
			myInvalidateRect.Width+=2;
			myInvalidateRect.Height+=2;
		}

		public void UpdateView()
		{
			if(myInvalidateRect.IsEmpty==false)
			{
				// The area is kept relative to the view, so it is moved by the view origin before
				// the host is invalidated. Update paints right away, and the area is then reset.
				myInvalidateRect.Offset(myViewBounds.Location);
				Invalidate(myInvalidateRect);
				Update();
				myInvalidateRect=Rectangle.Empty;
			}
		}

		public XToolButton GetButton(int x,int y)
		{
			// Hit test in row order. Hidden and disabled buttons are never returned, so the mouse
			// handlers ignore them.
			foreach(XToolButtonCollection vbar in myBars)
				foreach(XToolButton button in vbar)
					if(button.Visible && button.Enable)
                        if (button.Bounds.Contains(x, y))
                            return button;
			return null;
		}

		public void UpdateButtonState()
		{
			// Call after changing button properties: it applies the pending size and modified
			// flags, then flushes the dirty area.
			RefreshButtonState();
			UpdateView();
		}

		//刷新按钮状态
		private void RefreshButtonState()
		{
			// Any visible button flagged Resized makes the whole toolbar lay out again once, after
			// the loop; Modified buttons only repaint themselves. Both flags are cleared on
			// visible buttons, while hidden buttons keep theirs.
			bool bolResized=false;
			foreach(XToolButtonCollection vbar in myBars)
				foreach(XToolButton button in vbar)
					if(button.Visible)
					{
						if(button.Resized) bolResized=true;
						if(button.Modified) button.Invalidate();
						button.Resized=false;
						button.Modified=false;
					}
			if(bolResized) RefreshSize();
		}

		public void RefreshSize()
		{
                // Running y position: each row starts where the previous one ended. Two rows of
                // the default height 28 starting at 0 fill 0..56, and the view height becomes 56.
                int s_ViewTop = this.ViewTop;
				using(Graphics vGraphics=this.CreateGraphics())
				{
					using(StringFormat vFormat=new StringFormat())
					{
                        vFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
						vFormat.FormatFlags =System.Drawing.StringFormatFlags.NoWrap;
						foreach(XToolButtonCollection vbar in myBars)
						{
							vbar.Bounds=new Rectangle(this.ViewLeft ,s_ViewTop,ViewWidth,vbar.BarHeight);
							// Buttons start ClientLeft pixels into the row and move right by each
							// visible button's Width; hidden buttons take no space.
							int s_ViewLeft=this.ViewLeft+vbar.ClientLeft;
							foreach(XToolButton vbtn in vbar)
							{
								vbtn.Resized=false;
								vbtn.Modified=false;
								if(vbtn.Visible)
								{
									if(vbtn.IsButton || vbtn.IsPushButton) //设置按钮宽度
									{
										// Width example: margins 2 and 5 give 7, a 16-pixel image
										// makes it 23, and text measuring 40 adds 42 for 65. With
										// no text, 23 is raised to the row height of 28, so an
										// icon-only button is at least as wide as its row is high.
										int s_Width =this.intButtonLeftMargin+this.intButtonRightMargin;
										if(this.myImageList!=null && vbtn.ImageIndex>=0 && vbtn.ImageIndex<this.myImageList.Count)
										{
											s_Width +=this.myImageList.ImageSize.Width;
										}
										if (StringFormatHelper.HasContent (vbtn.Text ) && vbtn.ShowText)  
										{
											SizeF vSize=vGraphics.MeasureString(vbtn.Text,this.Font,1000,vFormat);
											s_Width +=((int)vSize.Width)+2;
										}
										if(s_Width<vbar.BarHeight) s_Width=vbar.BarHeight;
										vbtn.ViewWidth =s_Width;
									}
									else
										if(vbtn.IsSpliter)	//分隔符按钮
										vbtn.ViewWidth =4;
									// Buttons sit one pixel below the row top and are four pixels
									// shorter than the row.
									vbtn.Bounds =new Rectangle(s_ViewLeft,s_ViewTop+1,vbtn.ViewWidth ,vbar.BarHeight-4);
									s_ViewLeft +=vbtn.Width ;
								}
							}
							s_ViewTop +=vbar.BarHeight ;
						}
					}
				}
			// The view height follows the rows. The whole view is queued for repaint but not
			// flushed; UpdateView does that.
			myViewBounds.Height =s_ViewTop-myViewBounds.Top ;
			AddInvalidateRect(myViewBounds);
		}

		private bool SetCurrentButton(XToolButton button)
		{
			// A disabled target is refused and the current button stays as it was; null is
			// accepted and clears the hover.
			if(button!=null && button.Enable==false)  
				return false;
			if(myCurrentButton!=button)
			{
				if(myCurrentButton!=null)
				{
					// A plain button that stops being current while pressed, for example on mouse
					// leave or on a release elsewhere, pops back up.
					if(myCurrentButton.IsButton && myCurrentButton.Pushed)
						myCurrentButton.Pushed=false;
					myCurrentButton.Invalidate();
				}
				myCurrentButton=button;
				if(myCurrentButton!=null && ToolTip!=null)
				{
					// When the label is already shown, the tip comes from the ToolTip property.
					// Otherwise the button text is used, falling back to ToolTip when Text is
					// null.
					string s_Tooltip=myCurrentButton.ShowText?null:myCurrentButton.Text;
					if(s_Tooltip==null)	
						s_Tooltip=myCurrentButton.ToolTip;
					ToolTip.SetToolTip(this.myControl,s_Tooltip);
				}
				// Returns true only when the current button actually changed.
				return true;
			}
			return false;
		}

		protected override void HandleResize()
		{
			// With AutoResize off, resizing the host leaves the layout as it is.
			if(bolAutoResize)
			{
				myViewBounds=this.myControl.ClientRectangle;
				RefreshSize();
			}
		}
		
		protected override void HandleMouseDown(int x, int y, MouseButtons Button)
		{
			// Mouse coordinates are shifted by the view origin before the hit test.
			int ax=x-myViewBounds.Left;
			int ay=y-myViewBounds.Top;
			SetCurrentButton(GetButton(ax,ay));
			if(myCurrentButton!=null)
			{
				// Plain buttons only look pressed here and report on mouse up. Push buttons flip
				// Pushed and report now, so their state is already toggled when the handler runs.
				if(myCurrentButton.IsButton)
					myCurrentButton.Pushed=true;
				else
					if(myCurrentButton.IsPushButton)
				{
					myCurrentButton.Pushed=!myCurrentButton.Pushed;
					if(OnButtonClick!=null)
						OnButtonClick(this,myCurrentButton);
				}
			}
			RefreshButtonState();
			UpdateView();
		}

		protected override void HandleMouseMove(int x, int y, MouseButtons Button)
		{		
			// Hover tracking stops while any mouse button is held, which keeps the pressed button
			// current during a drag.
			if(Button!=MouseButtons.None) return;			
			int ax=x-myViewBounds.Left;
			int ay=y-myViewBounds.Top;
			if(SetCurrentButton(GetButton(ax,ay)) && myCurrentButton!=null) 
				myCurrentButton.Invalidate(); 					
			RefreshButtonState();
			UpdateView();
		}

		protected override void HandleMouseLeave()
		{
			SetCurrentButton(null);
			UpdateView();
		}
		
		protected override void HandleMouseUp(int x, int y, System.Windows.Forms.MouseButtons Button)
		{
			int ax=x-myViewBounds.Left;
			int ay=y-myViewBounds.Top;
			XToolButton button = this.GetButton(ax,ay);
            // A click counts only when the release lands on the same enabled button that was
            // pressed; otherwise the press is cancelled by clearing the current button. Clearing
            // comes first, so a pressed plain button is released before OnButtonClick runs.
            if (button != null && button.Enable && button == myCurrentButton)
			{										
				SetCurrentButton(null);
				if(button.IsButton)
				{
					button.Pushed=false;	
					if(OnButtonClick!=null)
						OnButtonClick(this,button); //通知按钮按下
				}
			}
			else
				SetCurrentButton(null);					
		}
			
		protected override void HandlePaint(Graphics Graphics,Rectangle ClipRectangle)
		{
			System.Drawing.SolidBrush vFillBrush=new SolidBrush(this.BackColor);
			using(System.Drawing.StringFormat vFormat=new StringFormat())
			{
				vFormat.HotkeyPrefix =System.Drawing.Text.HotkeyPrefix.Show;
				vFormat.LineAlignment =StringAlignment.Center; 
				vFormat.Alignment=StringAlignment.Near;
				vFormat.FormatFlags=StringFormatFlags.NoWrap;
				foreach(XToolButtonCollection bar in myBars)
				{
					foreach(XToolButton button in bar)
					{
						Rectangle bounds=button.Bounds;
						// Bounds are stored relative to the view, so they are shifted by its
						// origin for drawing and for the clip test; buttons outside the clip are
						// skipped.
						bounds.Offset(myViewBounds.Location);
						if(button.Visible && bounds.IntersectsWith(ClipRectangle))
						{
							if(button.IsButton || button.IsPushButton)
							{
								// Pushed plain buttons get only a sunken border; other pushed
								// buttons also get a light background to show that they are
								// latched. Unpushed buttons get a raised border unless FloatStyle
								// is on, in which case only the hovered button gets one.
								if(button.Pushed)
								{
									if(!button.IsButton)
										Graphics.FillRectangle(SystemBrushes.ControlLightLight,bounds);
									ControlPaint.DrawBorder3D(Graphics,bounds,Border3DStyle.Sunken);
								}
								else
									if(!bolFloatStyle || myCurrentButton==button)
									ControlPaint.DrawBorder3D(Graphics,bounds,Border3DStyle.Raised);
								// 绘制文字
                                bool HasText = button.ShowText && StringFormatHelper.HasContent(button.Text);
								Rectangle r = new Rectangle(bounds.Left+intButtonLeftMargin,bounds.Top,bounds.Width-intButtonLeftMargin-intButtonRightMargin,bounds.Height);
								// The content moves one pixel right and down while pushed, for a
								// pressed look.
								if(button.Pushed) r.Offset(1,1);
                                // A row's own image list takes precedence over the toolbar's.
                                XImageList vImageList = button.OwnerButtons.ImageList == null ? myImageList : button.OwnerButtons.ImageList;
								if(vImageList!=null && button.ImageIndex>=0 && button.ImageIndex<vImageList.Count)
								{
									int ix=0;
									int iy=0;
									// With text, the image sits at the left of the content area,
									// and the text starts one pixel after it. Without text, the
									// image is centred, so content 21 wide and a 16-pixel image
									// give ix = left + 2. Vertically the image is always centred.
									if(HasText==true)
										ix=r.Left;
									else
										ix=r.Left+(r.Width-vImageList.ImageSize.Width)/2;
									iy=r.Top+(r.Height-vImageList.ImageSize.Height)/2;
									if(button.Enable)
										Graphics.DrawImage(vImageList[button.ImageIndex],ix,iy);
									else
										ControlPaint.DrawImageDisabled(Graphics,vImageList[button.ImageIndex],ix,iy,this.BackColor);
									r.X+=vImageList.ImageSize.Width+1;
									r.Width-=vImageList.ImageSize.Width+1;
								}
								if(HasText)
								{
									System.Drawing.RectangleF vRect=new System.Drawing.RectangleF(r.Left,r.Top,r.Width,r.Height);
									if(button.Enable)
										Graphics.DrawString(button.Text,this.Font,System.Drawing.SystemBrushes.WindowText,vRect,vFormat);
									else
										ControlPaint.DrawStringDisabled(Graphics,button.Text,this.Font,this.BackColor ,vRect,vFormat);
								}
							}
							else
								if(button.IsSpliter)	//绘制分隔符按钮
							{
								// A splitter is two one-pixel vertical lines, dark then light,
								// starting one pixel in and inset two pixels at top and bottom.
								int x=bounds.Left+1;
								int y=bounds.Top+2;
								int length=bounds.Height-4;
								Graphics.DrawLine(SystemPens.ControlDark,x,y,x,y+length);
								Graphics.DrawLine(SystemPens.ControlLightLight ,x+1,y,x+1,y+length);
							}
							else
								if (button.IsCustomDraw && OnCustomDraw!=null)
							{
							    OnCustomDraw(this,button,bounds,Graphics);
							}
						}
					}
					//绘制工具栏边框-横线
					Graphics.DrawLine(SystemPens.ControlDarkDark,bar.Bounds.Left,bar.Bounds.Bottom-1,bar.Bounds.Right,bar.Bounds.Bottom-1);
					// Each row ends with a dark line on its last pixel row and a light line just
					// below it. Both lines use the row's Bounds without the view offset.
					Graphics.DrawLine(SystemPens.ControlLightLight ,bar.Bounds.Left,bar.Bounds.Bottom,bar.Bounds.Right,bar.Bounds.Bottom);
				}
			}
			vFillBrush.Dispose();
		}
	}

	/// <summary>
	/// ToolButton 集合。
	/// </summary>
	public class XToolButtonCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// When set, HandlePaint draws this row's images from it instead of from the toolbar's
		/// list.
		/// </summary>
		public XImageList ImageList = null;
		protected XToolbar myOwnerToolbar=null;
		protected Rectangle myBounds=Rectangle.Empty;
		/// <summary>
		/// Default row height; RefreshSize makes buttons 4 pixels shorter than this.
		/// </summary>
		protected int intBarHeight=28;
		/// <summary>
		/// Left indent of the row's first button during RefreshSize.
		/// </summary>
		protected int intClientLeft=10;
		public XToolbar OwnerToolbar
		{
			get{return myOwnerToolbar;}
			set
			{
				// Existing buttons are pointed at the new toolbar; buttons added later get it
				// through AddButton.
				myOwnerToolbar=value;
				foreach(XToolButton v in this) v.OwnerToolbar=value;
			}
		}
		public int BarIndex
		{
			// Gives 0 without an owner and -1 if the owner's Bars does not hold this row.
			get{return myOwnerToolbar==null?0:myOwnerToolbar.Bars.IndexOf(this);}
		}
		public void AddButton(XToolButton button)
		{
			// Adding through this method links the button back to its row and toolbar; AddRange
			// skips that step.
			this.List.Add(button);
			button.OwnerButtons=this;
			button.OwnerToolbar=myOwnerToolbar;
		}

		internal void AddRange(XToolButtonCollection bar)
		{
			this.InnerList.AddRange(bar);
		}

		public void Remove(XToolButton button)
		{
			// Removes the first equal entry and leaves the button's owner references as they were.
			this.List.Remove(button);
		}

		public XToolButton this[int index]
		{
			get{return (XToolButton)this.InnerList[index];}
		}
		
		public XToolButton this[string Command]
		{
			get
			{
				// First button with a matching Command, or null.
				foreach(XToolButton v in this)
					if(v.Command==Command) return v;
				return null;
			}
		}

		public void SetShowText(bool vSet)
		{
			foreach(XToolButton v in this) v.ShowText=vSet;
		}

		public Rectangle Bounds
		{
			get{return myBounds;}
			set{myBounds=value;}
		}

		public int BarHeight
		{
			get{return intBarHeight;}
			set{intBarHeight=value;}
		}
		
		public int ClientLeft
		{
			get{return intClientLeft;}
			set{intClientLeft=value;}
		}
	}
}
