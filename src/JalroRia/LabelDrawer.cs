using System.Drawing;

namespace JalroRia
{
	/// <summary>
	/// GDI中用来绘制文字，图像，单色背景的Helper类
	/// </summary>
	public class LabelDrawer
	{
		/// <summary>
		/// 绘制的范围编辑
		/// </summary>
		private Rectangle myBounds;
		/// <summary>
		/// 图像与文字的外边距
		/// </summary>
		protected int intLeftMargin,intTopMargin,intRightMargin,intBottomMargin;
		/// <summary>
		/// 图像的大小编辑
		/// </summary>
		private System.Drawing.Size myIconSize;
		/// <summary>
		/// 图像编辑
		/// </summary>
		private System.Drawing.Image myIconImage;
		/// <summary>
		/// 标签文字的前景色编辑
		/// </summary>
		private Color intForeColor;
		/// <summary>
		/// 标签文字的背景色编辑
		/// </summary>
		private Color intBackColor;
		/// <summary>
		/// 标签文字的边框色编辑
		/// </summary>
		private Color intBorderColor;
		/// <summary>
		/// 字体样式编辑
		/// </summary>
		private Font myFont;
		/// <summary>
		/// 标签文字的文字编辑
		/// </summary>
		private string strText;
		/// <summary>
		/// 文字水平对齐方式编辑
		/// </summary>
		private StringAlignment intAlign;
		/// <summary>
		/// 文字垂直对齐方式编辑
		/// </summary>
		private StringAlignment intLineAlign;
		/// <summary>
		/// 文字对齐格式方式编辑
		/// </summary>
		private StringFormatFlags intStringFormatFlags;
		/// <summary>
		/// Text in the control text colour and the default font, centred vertically; icons at
		/// the 16x16 of the image lists.
		/// </summary>
		public LabelDrawer()
		{
			myIconSize = new Size(16,16);
			intForeColor = SystemColors.ControlText;
			myFont = System.Windows.Forms.Control.DefaultFont;
			intLineAlign = StringAlignment.Center;
		}
		public LabelDrawer(Rectangle bounds,string text) : this()
		{
			myBounds = bounds;
			strText = text;
		}
		/// <summary>
		/// 标签框体的范围
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return myBounds;
			}
			set
			{
				myBounds = value;
			}
		}
		/// <summary>
		/// 框体离左边界的大小
		/// </summary>
		public int Left
		{
			get
			{
				return myBounds.Left;
			}
			set
			{
				myBounds.X = value;
			}
		}
		/// <summary>
		/// 框体离上边界的大小
		/// </summary>
		public int Top
		{
			get
			{
				return myBounds.Top;
			}
			set
			{
				myBounds.Y = value;
			}
		}
		/// <summary>
		/// 框体宽度
		/// </summary>
		public int Width
		{
			get
			{
				return myBounds.Width;
			}
			set
			{
				myBounds.Width = value;
			}
		}
		/// <summary>
		/// 框体高度
		/// </summary>
		public int Height
		{
			get
			{
				return myBounds.Height;
			}
			set
			{
				myBounds.Height = value;
			}
		}
		/// <summary>
		/// 文字离左边框的大小
		/// </summary>
		public int LeftMargin
		{
			get
			{
				return intLeftMargin;
			}
			set
			{
				// A negative value is ignored and the previous margin stays. The same holds for
				// the other three margins.
				if(value >= 0)
					intLeftMargin = value;
			}
		}
		/// <summary>
		/// 文字离顶框的大小
		/// </summary>
		public int TopMargin
		{
			get
			{
				return intTopMargin;
			}
			set
			{
				if(value >= 0)
					intTopMargin = value;
			}
		}
		/// <summary>
		/// 文字离由边框的大小
		/// </summary>
		public int RightMargin
		{
			get
			{
				return intRightMargin;
			}
			set
			{
				if(value >= 0)
					intRightMargin = value;
			}
		}
		/// <summary>
		/// 文字离底边框的大小
		/// </summary>
		public int BottomMargin
		{
			get
			{
				return intBottomMargin;
			}
			set
			{
				if(value >= 0)
					intBottomMargin = value;
			}
		}
		/// <summary>
		/// 取得去掉边距后的内部范围
		/// </summary>
		public Rectangle ClienRectangle
		{
			get
			{
				// Example: bounds (10,10,100,30) with margins 4,2,4,2 give (14,12,92,26). The
				// result is not clamped when the margins exceed the size.
				return new Rectangle(myBounds.Left + intLeftMargin,myBounds.Top + intTopMargin,myBounds.Width - intLeftMargin - intRightMargin,myBounds.Height - intTopMargin - intBottomMargin);
			}
		}
		/// <summary>
		/// 图像的大小
		/// </summary>
		public Size IconSize
		{
			get
			{
				return myIconSize;
			}
			set
			{
				myIconSize = value;
			}
		}
		/// <summary>
		/// 设置或读取图像
		/// </summary>
		public Image IconImage
		{
			get
			{
				return myIconImage;
			}
			set
			{
				myIconImage = value;
			}
		}
		/// <summary>
		/// 文字的前景色
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return intForeColor;
			}
			set
			{
				intForeColor = value;
			}
		}
		/// <summary>
		/// 文字的背景色
		/// </summary>
		public Color BackColor
		{
			get
			{
				return intBackColor;
			}
			set
			{
				intBackColor = value;
			}
		}
		/// <summary>
		/// 边框颜色
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return intBorderColor;
			}
			set
			{
				intBorderColor = value;
			}
		}
		/// <summary>
		/// 文字样式
		/// </summary>
		public Font Font
		{
			get
			{
				return myFont;
			}
			set
			{
				myFont = value;
			}
		}

		/// <summary>
		/// 文字内容编辑
		/// </summary>
		public string Text
		{
			get
			{
				return strText;
			}
			set
			{
				strText = value;
			}
		}
		/// <summary>
		/// 编辑文字的水平对齐方式
		/// </summary>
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
		/// <summary>
		/// 编辑文字的垂直对齐方式
		/// </summary>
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
		/// 编辑文字的对齐格式
		/// </summary>
		public StringFormatFlags StringFormatFlags
		{
			get
			{
				return intStringFormatFlags;
			}
			set
			{
				intStringFormatFlags = value;
			}
		}
		/// <summary>
		/// 在指定图像上绘制文字，图标，边框
		/// </summary>
		/// <param name="g">GDI中的绘图对象</param>
		public void Draw(Graphics g)
		{
			// Rectangle.Empty here means that no clipping is applied.
			Draw(g,Rectangle.Empty);
		}
		/// <summary>
		/// 在指定图形上根据剪贴矩形绘制文字，图形，边框
		/// </summary>
		/// <param name="g">GDI中的图形绘制对象</param>
		/// <param name="ClipRectangle">剪贴矩形，为空时不剪贴，否则只绘制与该矩形相交的部分</param>
		public void Draw(Graphics g,Rectangle ClipRectangle)
		{
			Rectangle r = myBounds;
			if(!ClipRectangle.IsEmpty)
				r = Rectangle.Intersect(r,ClipRectangle);
			// Rectangle.Intersect returns Rectangle.Empty when the clip misses the bounds, so
			// nothing is drawn, not even the border.
			if(r.IsEmpty) return;
			// An unset Color is Color.Empty with alpha 0, so a default or fully transparent back
			// color skips the fill. Only the clipped part is filled.
			if(intBackColor.A != 0)
			{
				using(SolidBrush b = new SolidBrush(intBackColor))
				{
					g.FillRectangle(b,r);
				}
			}
			// The clipped client area only decides whether icon and text are drawn. They are then
			// laid out in the full client area, so clipping never shifts their alignment.
			Rectangle c = ClienRectangle;
			if(!ClipRectangle.IsEmpty)
				c = Rectangle.Intersect(c,ClipRectangle);
			if(!c.IsEmpty)
			{
				r = ClienRectangle;
				if(myIconImage != null && !myIconSize.IsEmpty)
				{
					// The icon sits at the left of the client area, vertically centred, at exactly
					// IconSize.
					Rectangle r1 = TalneRia.RectangleCommon.GetInnerRectangle(ClienRectangle,StringAlignment.Near,StringAlignment.Center,myIconSize);
					g.DrawImage(myIconImage,r1);
					// The text area starts right after the icon with no gap. Example: a 92-wide
					// client area with a 16-wide icon leaves 76 for text, starting 16 further
					// right.
					r.Offset(myIconSize.Width,0);
					r.Width -= myIconSize.Width;
				}
				// Text is drawn only when it is non-empty and the fore color is not fully
				// transparent.
				if(strText!=null && strText.Length > 0 && intForeColor.A != 0)
				{
					using(StringFormat sf = new StringFormat())
					{
						sf.Alignment = intAlign;
						sf.LineAlignment = intLineAlign;
						sf.FormatFlags = intStringFormatFlags;
						using(SolidBrush b = new SolidBrush(intForeColor))
						{
							g.DrawString(strText,myFont,b,new RectangleF(r.Left,r.Top,r.Width,r.Height),sf);
						}
					}
				}
			}
			// The border is drawn last so the fill and the icon cannot cover it. It outlines the
			// full bounds, regardless of the clip rectangle.
			if(intBorderColor.A != 0)
			{
				using(Pen b = new Pen(intBorderColor))
				{
					g.DrawRectangle(b,myBounds);
				}
			}
		}
	}
}
