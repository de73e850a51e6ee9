/*
 * Draws a caption strip, with an optional icon and text, above a container's client area and lets
 * the caption text be edited in place. The caption height shifts the client area: ClientTop,
 * ClientHeight and SetClientSize all add or subtract intCaptionHeight alongside the margins.
 * BeginLabelEdit starts only when the click lands on the caption text and maps that rectangle to
 * view-control coordinates; EndLabelEdit writes back through EditLabelValue, which subclasses
 * override to pick the edited field. Most appearance setters call UIPropertyChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalneRia;

namespace ZenviVio
{
	public class DesignCaptionContainer:DesignElementContainer,ILabelEditable
	{
		public static String DefaultFontName="宋体";
		public static float DefaultFontSize=10f;
		/// <summary>
		/// Field initializers read the static defaults per instance, so changing those defaults
		/// affects only containers created later.
		/// </summary>
		protected Font myFont=new Font(DefaultFontName,DefaultFontSize);

		protected string strText=null;
		protected Color intCaptionColor=Color.Black;
		protected Color intCaptionBackColor=Color.White;
		protected int intCaptionHeight=22;
		protected StringAlignment intCaptionAlign=StringAlignment.Near;
		protected Image myIcon=null;
		public DesignCaptionContainer()
		{
		}

		#region ILabelEditable 成员

		public virtual bool EnableLabelEdit
		{
			get
			{
				return true;
			}
		}

		public virtual void BeginLabelEdit(LabelEditArgs  e)
		{
			Rectangle rectText=CaptionTextRectangle;
			// The caption rectangle is local; offsetting it to absolute coordinates lets it be
			// compared with the mouse, and clicks outside it cancel the edit.
			rectText.Offset(AbsLeft,AbsTop);
			if (!rectText.Contains(e.MousePosition))
				e.Cancel=true;
			else
			{
				e.TextAlign=DrawUtil.ToHAlign(CaptionAlign);
				e.Font=myOwnerDocument.ViewScale.Transform(Font);
				e.BorderStyle=BorderStyle.FixedSingle;
				e.ForeColor=CaptionColor;
				e.BackColor=CaptionBackColor;
				// The editor box is scaled to the current zoom and moved into the view control's
				// client coordinates so it sits over the drawn caption.
				rectText=myOwnerDocument.ViewScale.Transform(rectText);
				rectText.Location=myOwnerDocument.VirtualControl.ViewPointToClient(rectText.Location);
				e.Bounds=rectText;
				e.LabelValue=EditLabelValue;
			}
		}
		public virtual void EndLabelEdit(LabelEditArgs e)
		{
			// Only a non-null value that differs from the current one is stored, so unchanged text
			// raises no change event.
			if (e.NewValue!=null && e.NewValue!=EditLabelValue)
			{
				EditLabelValue=e.NewValue;
				Invalidate();
				myOwnerDocument.RaiseChangeElement(this);
			}
		}
		protected virtual string EditLabelValue
		{
			get
			{
				return Text;
			}
			set
			{
				Text=value;
			}
		}
		#endregion

		public StringAlignment CaptionAlign
		{
			get
			{
				return intCaptionAlign;
			}

			set
			{
				intCaptionAlign = value;
				UIPropertyChange();
			}
		}

		public int CaptionHeight
		{
			get
			{
				return intCaptionHeight;
			}
			// Unlike the other caption setters, this one does not call UIPropertyChange.
			set
			{
				intCaptionHeight=value;
			}
		}
		public virtual Color CaptionColor
		{
			get
			{
				return intCaptionColor;
			}
			set
			{
				intCaptionColor = value;
				UIPropertyChange();
			}
		}

		public virtual Color CaptionBackColor
		{
			get
			{
				return intCaptionBackColor;
			}
			set
			{
				intCaptionBackColor = value;
				UIPropertyChange();
			}
		}
		public virtual string Text
		{
			get
			{
				return strText;
			}
			set
			{
				strText = value;
				UIPropertyChange();
			}
		}
		public Image Icon
		{
			get
			{
				return myIcon;
			}
			set
			{
				myIcon = value;
				UIPropertyChange();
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

		public override int ClientTop
		{ 
			get{
				return intTopMargin+intCaptionHeight;
			}		
		}
		
		public override int ClientHeight
		{
			get
			{
				// E.g. height 100, margins 2 and 2, caption 22: client height 74; setting 74
				// yields height 100 again.
				return myBounds.Height-intTopMargin-intBottomMargin-intCaptionHeight;
			}
			set
			{
				// 确保Client区域的高度为指定的值
				Height=value+intTopMargin+intBottomMargin+intCaptionHeight;
			}
		}

		protected override void SetClientSize(int w,int h)
		{
			// Writes myBounds directly, adding the margins and caption back to the requested
			// client size.
			myBounds.Width=w+intLeftMargin+intRightMargin;
			myBounds.Height= h + intTopMargin + intBottomMargin + intCaptionHeight;
		}
		public virtual Rectangle CaptionRectangle
		{
			get
			{
				return new Rectangle(intLeftMargin,intTopMargin
					,myBounds.Width-intLeftMargin-intRightMargin,CaptionHeight);
			}
		}
		public override void Resize()
		{
			// Never shorter than caption plus vertical margins, even with an empty client area.
			if (Height<CaptionHeight+intTopMargin+intBottomMargin)
				myBounds.Height=CaptionHeight+intTopMargin+intBottomMargin;
			base.Resize ();
		}
		protected virtual Rectangle CaptionTextRectangle
		{
			get
			{
				// A 16-pixel-wide icon moves the text start right by 16 and narrows it by 16.
				Rectangle rect=CaptionRectangle;
				if (myIcon != null)
				{
					rect.X+=myIcon.Width;
					rect.Width-=myIcon.Width;
				}
				return rect;
			}
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			base.CustomDraw (e);

			Rectangle rect=CaptionRectangle;
			rect.Offset(e.ViewBounds.Location);			
			//绘制背景
            Brush myBrush=new SolidBrush(CaptionBackColor);
			e.FillDrawRects(myBrush,rect);			
			myBrush.Dispose();
			//绘制图标
			if (myIcon != null )
			{
                // The icon is drawn only if it overlaps the repaint area, and it is centred
                // vertically in the caption.
                if (e.IntersectsWithDrawRects(new Rectangle(e.ViewBounds.Location, myIcon.Size)))
					e.Graphics.DrawImage(myIcon,e.ViewBounds.Left,e.ViewBounds.Top+(rect.Height-myIcon.Size.Height)/2);
				rect.Offset(myIcon.Width,0);
				rect.Width-=myIcon.Width;
			}
			// 绘制标题文本
			if (e.IntersectsWithDrawRects(rect)){
				myBrush=new SolidBrush(CaptionColor);
				StringFormat pFmt=new StringFormat();
				pFmt.LineAlignment=StringAlignment.Center;//for text vertical center alignment
				pFmt.Alignment=intCaptionAlign;
				pFmt.FormatFlags = StringFormatFlags.NoWrap;
				// The text rectangle is recomputed from CaptionTextRectangle, the same area
				// BeginLabelEdit hit-tests.
				rect=CaptionTextRectangle;
				rect.Offset(e.ViewBounds.Location);		
				e.Graphics.DrawString(Text,myFont,myBrush,new RectangleF(rect.Left,rect.Top,rect.Width,rect.Height),pFmt);
				pFmt.Dispose();
				myBrush.Dispose();
			}			
		}
	}
}
