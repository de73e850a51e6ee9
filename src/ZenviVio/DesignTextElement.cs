/*
 * Provides a rectangle element that shows text with its own font, colour, alignment, wrapping,
 * rotation angle and optional auto-sizing, and that saves and loads these through a property
 * package. GetPreferredSize measures the text. RefreshSize applies that measurement only when
 * AutoSize is set, and CustomDraw paints the text, rotating it about the element's centre when an
 * angle is set. In-place editing runs through BeginLabelEdit, which describes the editor box, and
 * EndLabelEdit, which stores the result and refreshes the element. DesignLabelElement adds an
 * optional icon drawn to the left of the text, which widens its preferred size.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

using ZenviVio;
using TalvaRia;
using TalneRia;
using System.Windows.Forms;

namespace ZenviVio
{
	/// <summary>
	/// 文本元素
	/// </summary>
	public class DesignTextElement : DesignRectangleElement,IDisposable,ILabelEditable,IFontable,ITextAlignable
	{
		public static string DefaultFontName="宋体";
    	public static float DefaultFontSize=10;
    	public static Color DefaultTextColor=Color.Black;
		public static Color DefaultBorderColor=Color.Black;
		public static Color DefaultBackColor=Color.Transparent;	

		protected string strText;
		protected StringAlignment intAlign=StringAlignment.Near;
		protected StringAlignment intLineAlign=StringAlignment.Center;
		protected bool bolMultiline=true;
		protected Font myFont=new Font(DefaultFontName,DefaultFontSize);
		protected Color intTextColor=DefaultTextColor;
		protected bool bolAutoSize=false;
		protected float fAngle=0;

		/// <summary>
		/// Size from the most recent measurement; reset to empty at the start of each
		/// GetPreferredSize call.
		/// </summary>
		protected SizeF TextSize=Size.Empty;

		public DesignTextElement()
		{
			myBorder=new ElementBorder();
		}
		/// <summary>
		/// Each value is written with its default. Angle and multiline are not persisted.
		/// </summary>
		public override bool SaveProperties( IPropertyPackage Saver )
		{
			Saver.SetColor("textcolor",intTextColor,Color.Black);
			Saver.SetString("text",strText);
			Saver.SetFont("font",myFont,Control.DefaultFont);
			Saver.SetEnum("align",intAlign,StringAlignment.Near);
			Saver.SetEnum("linealign",intLineAlign,StringAlignment.Center);
			Saver.SetBoolean("autosize",bolAutoSize,false);
			return true;
		}

		/// <summary>
		/// Only keys the package reports as modified are applied; other fields keep their current
		/// values.
		/// </summary>
		public override bool LoadProperties( IPropertyPackage Loader )
		{
			if(Loader.HasModified("textcolor"))
				intTextColor = Loader.GetColor( "textcolor", Color.Black );
			if(Loader.HasModified("text"))
				strText=Loader.GetString("text");
			if(Loader.HasModified("font"))
				myFont= Loader.GetFont("font",Control.DefaultFont);
			if(Loader.HasModified("align"))
				intAlign= (StringAlignment)Loader.GetEnum("align",StringAlignment.Near);
			if(Loader.HasModified("linealign"))
				intLineAlign=(StringAlignment)Loader.GetEnum("linealign",StringAlignment.Near);
			if(Loader.HasModified("autosize"))
				bolAutoSize=Loader.GetBoolean("autosize",false);
			return true;
		}

		/// <summary>
		/// Numbers the default text and ID with the count GetElementsCount returns for this
		/// element's type in its parent.
		/// </summary>
		public override bool InitDesignProperty()
		{
			if(myParent !=null)
			{
				int _Count=myParent.GetElementsCount(this.GetType());
				strText=@"新增文本框"+_Count;
				strID=TagName+_Count;	
			}
			else
			{
				strText=@"新增文本框";
				strID=TagName;	
			}
			
			return true;
		}


		/// <summary>
		/// Angle is in degrees. Unlike Font, TextColor and Text, this setter does not call
		/// UIPropertyChange.
		/// </summary>
		public float Angle
		{
			get
			{
				return fAngle;
			}
			set
			{
				fAngle=value;
			}
		}
		public bool AutoSize
		{
			get
			{
				return bolAutoSize;
			}
			set
			{
				bolAutoSize=value;
			}
		}
		public Font Font
		{
			get
			{
				return myFont;
			}
			set
			{
				myFont=value;
				UIPropertyChange();
			}
		}

		public virtual Color TextColor
		{
			get
			{
				return intTextColor;
			}
			set
			{
				intTextColor=value;
				UIPropertyChange();
			}
		}
		
		public bool MulitiLine
		{
			get
			{
				return bolMultiline;
			}
			set
			{
				bolMultiline=value;
				UIPropertyChange();
			}
		}

		/// <summary>
		/// Outside design mode the stored text goes through the owner document's ToRuntimeText, so
		/// an owner document is required.
		/// </summary>
		public virtual string Text
		{
			get
			{
				if(myOwnerDocument.DesignMode)
				  return strText;
				else
				  return myOwnerDocument.ToRuntimeText(this,strText);
			}
			set
			{
				strText = value;
				UIPropertyChange();
			}
		}

		public StringAlignment Align
		{
			get
			{
				return intAlign;
			}
			set
			{
				intAlign = value;
			}
		}
		public virtual TalneRia.ContentAlignment TextAlign
		{
			get
			{
				return AlignmentConvert.ToContentAlignment(intAlign);
			}
			set
			{
				intAlign= AlignmentConvert.ToStringAlignment(value);
			}
		}
		public StringAlignment LineAlign
		{
			get
			{
				return intLineAlign;
			}
			set
			{
				intLineAlign = value;
			}
		}
		/// <summary>
		/// Empty text gives Size.Empty. Multiline text wraps at ClientWidth and keeps that width.
		/// Single-line text is measured unbounded and, if rotated, replaced by its rotated bounding
		/// box. For example, 52.3×14.1 with 2-pixel margins gives 57×19.
		/// </summary>
		public virtual Size GetPreferredSize(Graphics g)
		{
			this.TextSize=Size.Empty;

			String _Text=this.Text;
			if(!bolMultiline)
				_Text=StringFormatHelper.ToSingleLine(_Text);
			if(_Text==null || _Text.Length==0)
			{
				return Size.Empty;
			}
			//给Size只赋了Width和Height两个属性
			this.TextSize=myBounds.Size;
			using(StringFormat _StringFormat=this.GetFormat())
			{
				SizeF _size;
				if(bolMultiline)
				{
					this.TextSize=g.MeasureString(_Text ,this.myFont, this.ClientWidth,_StringFormat);
					_size=TextSize;
					_size.Width=this.ClientWidth;
				}
				else
				{
					//Large Intege 是最长的字符串(字节大小)
					_size=g.MeasureString(_Text ,this.myFont, System.Int32.MaxValue,_StringFormat);
					this.TextSize=_size;
					if(fAngle!=0)
					{
						Rectangle rect=new Rectangle(0,0,(int)_size.Width,(int)_size.Height);
						// Degrees are converted to radians for RotateRectangle.
						rect=RectangleCommon.RotateRectangle(rect.Location,rect,fAngle*Math.PI / 180d);
						_size=rect.Size;
					}
				}
				return new Size((int)Math.Ceiling(_size.Width)+intLeftMargin+intRightMargin,
					(int)Math.Ceiling(_size.Height)+intTopMargin+intBottomMargin);
			}
		}

		/// <summary>
		/// Only the size changes, and only when AutoSize is on; the location is kept.
		/// </summary>
		public override bool RefreshSize(Graphics g)
		{
			if(bolAutoSize)
			{
				Size _new=GetPreferredSize(g);
				myBounds.Size=_new;	
			}
			return true;
		}
		/// <summary>
		/// Returns a new StringFormat that the caller must dispose.
		/// </summary>
		protected virtual StringFormat GetFormat()
		{
			StringFormat format=new StringFormat(StringFormat.GenericDefault);
			format.Alignment=intAlign;
			format.LineAlignment=intLineAlign;
			if(!bolMultiline)
				format.FormatFlags=StringFormatFlags.NoWrap;
			return format;
		}
		/// <summary>
		/// Rotated text is measured at width 10000 and centred on the view bounds. It is then drawn
		/// under a transform rotated about that centre. The original transform is restored
		/// afterwards so later drawing is not rotated.
		/// </summary>
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			if(e.IntersectsWithDrawRects(e.ViewBounds))
			{
				string _Text=this.Text;			
							
				using(StringFormat _StringFormat=this.GetFormat())
				{
					using(SolidBrush _brush=new SolidBrush(this.TextColor))
					{														
						if(fAngle!=0.0d)
						{
							SizeF _Size=e.Graphics.MeasureString(_Text,myFont,10000,_StringFormat);	//用larg integer来表示字符串的最长长度
							PointF _center=RectangleCommon.Center(e.ViewBoundsF);
							RectangleF _newbounds=new RectangleF(_center.X-_Size.Width/2,_center.Y-_Size.Height/2,_Size.Width,_Size.Height);
							Matrix _oldmatrix=e.Graphics.Transform;
							Matrix _newmatrix=_oldmatrix.Clone();
							_newmatrix.RotateAt(fAngle, RectangleCommon.Center(e.ViewBoundsF));
							e.Graphics.Transform =_newmatrix;
							e.Graphics.DrawString(_Text,myFont,_brush,_newbounds,_StringFormat);
							e.Graphics.Transform =_oldmatrix;
							_newmatrix.Dispose();
						}
						else
						{
							if(!bolMultiline)
								_Text=StringFormatHelper.ToSingleLine(_Text);
							e.Graphics.DrawString(_Text,myFont,_brush,e.ViewBoundsF,_StringFormat);	
						}							
					}
				}
			}
		}

		/// <summary>
		/// Combines the requested flags; with all false the result is Regular.
		/// </summary>
		public static System.Drawing.FontStyle GetFontStyle(bool Bold,bool Italic,bool UnderLine)
		{
			System.Drawing.FontStyle style=System.Drawing.FontStyle.Regular;
			if(Bold)
				style|=System.Drawing.FontStyle.Bold;
			if(Italic)
				style|=System.Drawing.FontStyle.Italic;
			if(UnderLine)
				style|=System.Drawing.FontStyle.Underline;
			return style;
		}
		public virtual void Dispose()
		{
			if(myFont!=null)
			{
			   myFont.Dispose();
			   myFont=null;
			}
		}
		#region ILabelEditable 成员

		public virtual bool EnableLabelEdit
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Edits the raw stored text, not the runtime-converted text shown by Text.
		/// </summary>
		protected virtual string EditLabelValue
		{
			get
			{
				return strText;
			}
			set
			{
				strText=value;
			}
		}
		/// <summary>
		/// The editor box is the element's absolute bounds scaled by the view and moved into client
		/// coordinates; the font is scaled the same way.
		/// </summary>
		public virtual void BeginLabelEdit(LabelEditArgs e)
		{
			if(!this.EnableLabelEdit)
			    e.Cancel=true;
			else
			{
				e.ForeColor=this.TextColor;
				e.BackColor=this.myBorder.BackColor;
				e.Font=myOwnerDocument.ViewScale.Transform(this.Font);
				e.TextAlign=DrawUtil.ToHAlign(intAlign);
				e.Multiline=this.MulitiLine;
				e.LineAlign=this.LineAlign;
				e.BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle;
				Rectangle _bounds=this.AbsBounds;
				_bounds= myOwnerDocument.ViewScale.Transform(_bounds);
				_bounds.Location= myOwnerDocument.VirtualControl.ViewPointToClient(_bounds.Location);
				e.Bounds=_bounds;
				e.LabelValue=this.EditLabelValue;
			}
		}
		/// <summary>
		/// A null or unchanged value does nothing. Otherwise the old area is invalidated, the
		/// element is resized and repainted, and the document is told of the change.
		/// </summary>
		public virtual void EndLabelEdit(LabelEditArgs e)
		{
			if(e.NewValue!=null && e.NewValue!=this.EditLabelValue)
			{
				this.EditLabelValue=e.NewValue;
				this.AcceptEditLabelValue();
				//Refresh
				this.Invalidate();
				this.RefreshSize();
				this.Invalidate();
				myOwnerDocument.RaiseChangeElement(this);
			}
		}
		/// <summary>
		/// Runs right after a new label value is stored, before the refresh.
		/// </summary>
		protected virtual void AcceptEditLabelValue()
		{

		}
		#endregion
	}

	/// <summary>
	/// 标签
	/// </summary>
	public class DesignLabelElement : DesignTextElement
	{
		/// <summary>
		/// The icon belongs to the label and is disposed with it.
		/// </summary>
		private System.Drawing.Image myIcon=null;
		public DesignLabelElement()
		{			
		}

		public System.Drawing.Image Icon
		{
			get
			{
				return myIcon;
			}
			set
			{
				myIcon=value;
			}
		}
		/// <summary>
		/// Adds the icon width; the height becomes at least the icon height.
		/// </summary>
		public override Size GetPreferredSize(Graphics g)
		{
			Size _Size=base.GetPreferredSize(g);
			if(this.myIcon!=null)
			{
				_Size.Width+=this.myIcon.Size.Width;
				if(_Size.Height<this.myIcon.Size.Height)
					_Size.Height=this.myIcon.Size.Height;
			}
			return _Size;
		}
		/// <summary>
		/// The icon is drawn at the left edge, centred vertically. The text rectangle starts one
		/// pixel after the icon.
		/// </summary>
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			int left=e.ViewBounds.Left;
			if(myIcon!=null)
			{
				if(e.IntersectsWithDrawRects(new Rectangle(e.ViewBounds.Location,myIcon.Size)))
				   e.Graphics.DrawImage(myIcon,e.ViewBounds.Left,e.ViewBounds.Top+(e.ViewBounds.Height-myIcon.Size.Height)/2);
				left+=myIcon.Size.Width+1;
			}
			if(e.IntersectsWithDrawRects(new Rectangle(left,e.ViewBounds.Top,e.ViewBounds.Width,e.ViewBounds.Height)))
			{
				using(StringFormat _StringFormat=new StringFormat(StringFormat.GenericDefault))
				{
					_StringFormat.Alignment=intAlign;
					_StringFormat.LineAlignment=intLineAlign;
					if(!this.bolMultiline)
						_StringFormat.FormatFlags=StringFormatFlags.NoWrap;
					using(SolidBrush _brush=new SolidBrush(this.TextColor))
					{
						e.Graphics.DrawString(this.Text,myFont,_brush,new System.Drawing.RectangleF(left,e.ViewBounds.Top,e.ViewBounds.Width,e.ViewBounds.Height),_StringFormat);
					}
				}
			}	
		}
		public override bool RefreshSize(Graphics g)
		{
			if(bolAutoSize)
			{
				Size _new=GetPreferredSize(g);
				myBounds.Size=_new;	
			}
			return true;
		}
		public override void Dispose()
		{
			base.Dispose();
			if(myIcon!=null)
			{
				myIcon.Dispose();
				myIcon=null;
			}
		}
	}
}
