/*
 * Holds a rectangle, margins, colors, font, alignment and text, and paints them onto a Graphics in
 * three layers: background fill, then text, then border. GetStringFormat turns the alignment,
 * flags and Multiline settings into a StringFormat that both GetSize and Draw use, so measuring
 * and painting wrap the same way. Draw checks the bounds against an optional clip rectangle and
 * lays the text out inside the margin-reduced ClienRectangle. The properties only store values,
 * and nothing is painted until Draw is called.
 */
namespace JalroRia
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using TalneRia;
	
	public class TextDrawer
	{
		#region [ Private Fields ]
		
		/// <summary>
		/// Left, Top, Width and Height write straight into this struct field; going through a
		/// Rectangle property instead would change only a copy.
		/// </summary>
		private Rectangle myBounds = Rectangle.Empty;
		protected int intLeftMargin = 0;
		protected int intTopMargin = 0;
		protected int intRightMargin = 0;
		protected int intBottomMargin = 0;

		private Color intForeColor = Color.Black;
		private Color intBackColor = Color.Transparent;
		private Color intBorderColor = Color.Black;
		private Font myFont = Control.DefaultFont;
		private string strText = null;
		
		private StringAlignment intAlign = StringAlignment.Near;
		private StringAlignment intLineAlign = StringAlignment.Center;
		private bool bolMultiline = true;
		/// <summary>
		/// Base flags for GetStringFormat, which always replaces the NoWrap bit with the Multiline
		/// setting, so this default NoWrap alone decides nothing.
		/// </summary>
		private StringFormatFlags intStringFormatFlags = StringFormatFlags.NoWrap;
		
		#endregion
		
		#region [ Constructors ]
		
		public TextDrawer()
		{
		}
		
		public TextDrawer(Rectangle vBounds, string vText)
		{
			myBounds = vBounds;
			strText = vText;
		}

		#endregion
		
		#region [ Public Properties ]
		
		public Rectangle Bounds
		{
			get {return myBounds;}
			set {myBounds = value;}
		}
		
		public int Left
		{
			get {return myBounds.Left;}
			set {myBounds.X = value;}
		}
		
		public int Top
		{
			get {return myBounds.Top;}
			set {myBounds.Y = value;}
		}
		
		public int Width
		{
			get {return myBounds.Width;}
			set {myBounds.Width = value;}
		}
			
		public int Height
		{
			get {return myBounds.Height;}
			set {myBounds.Height = value;}
		}
		
		public int LeftMargin
		{
			get {return intLeftMargin;}
			set {intLeftMargin = value;}
		}
		
		public int TopMargin
		{
			get {return intTopMargin;}
			set {intTopMargin = value;}
		}
		
		public int RightMargin
		{
			get {return intRightMargin;}
			set {intRightMargin = value;}
		}
		
		public int BottomMargin
		{
			get {return intBottomMargin;}
			set {intBottomMargin = value;}
		}
		
		public Rectangle ClienRectangle
		{
			// Bounds shrunk by the margins, e.g. bounds (10,20,100,50) with margins L4 T2 R6 B3
			// give (14,22,90,45). Margins wider than the bounds give a negative width or height.
			get {return new Rectangle(myBounds.Left + intLeftMargin, myBounds.Top + intTopMargin, myBounds.Width - intLeftMargin - intRightMargin, myBounds.Height - intTopMargin - intBottomMargin);}
		}
		
		public Color ForeColor
		{
			get {return intForeColor;}
			set {intForeColor = value;}
		}
		
		public Color BackColor
		{
			get {return intBackColor;}
			set {intBackColor = value;}
		}
		
		public Color BorderColor
		{
			get {return intBorderColor;}
			set {intBorderColor = value;}
		}
		
		public Font Font
		{
			get {return myFont;}
			set {myFont = value;}
		}
		
		public string Text
		{
			get {return strText;}
			set {strText = value;}
		}
		
		public StringAlignment Align
		{
			get {return intAlign;}
			set {intAlign = value;}
		}
		
		public StringAlignment LineAlign
		{
			get {return intLineAlign;}
			set {intLineAlign = value;}
		}
		
		public bool Multiline
		{
			get { return bolMultiline; }
			set { bolMultiline = value; }
		}
		
		public StringFormatFlags StringFormatFlags
		{
			get { return intStringFormatFlags; }
			set { intStringFormatFlags = value; }
		}
		
		#endregion
		
		#region [ Public Methods ]
		
		public StringFormat GetStringFormat()
		{
			StringFormat objStringFormat = new StringFormat();
			objStringFormat.Alignment = intAlign;
			objStringFormat.LineAlignment = intLineAlign;
			// This local copy shadows the field, so the bit changes below never alter the stored
			// flags.
			StringFormatFlags intStringFormatFlags = this.intStringFormatFlags;
			if(bolMultiline)
				intStringFormatFlags &= ~StringFormatFlags.NoWrap;
			else
				intStringFormatFlags |= StringFormatFlags.NoWrap;
			objStringFormat.FormatFlags = intStringFormatFlags;
			return objStringFormat;
		}
		
		/// <summary>
		/// Returns Size.Empty for null or empty text. Multiline keeps the width fixed at the client
		/// width and measures only the height. Single-line measures against a 100000 width so
		/// nothing wraps. Heights like 17.2 round up to 18.
		/// </summary>
		public Size GetSize(Graphics g)
		{
			string strText = Text;
			if(strText == null || strText.Length == 0)
				return Size.Empty;
			using(StringFormat objStringFormat = GetStringFormat())
			{
				if(bolMultiline)
				{
					SizeF objSizeF = g.MeasureString(strText, myFont, myBounds.Width - intLeftMargin - intRightMargin, objStringFormat);
					return new Size(myBounds.Width - intLeftMargin - intRightMargin, (int)Math.Ceiling(objSizeF.Height));
				}
				else
				{
					SizeF objSizeF = g.MeasureString(strText, myFont, 100000, objStringFormat);
					return new Size((int)Math.Ceiling(objSizeF.Width), (int)Math.Ceiling(objSizeF.Height));
				}
			}
		}
		
		/// <summary>
		/// An empty clip rectangle means no clipping.
		/// </summary>
		public void Draw(Graphics g)
		{
			Draw(g, Rectangle.Empty);
		}
		
		public void Draw(Graphics g, Rectangle ClipRectangle)
		{
			Rectangle objDrawRectangle = myBounds;
			// If the clip does not touch the bounds, Intersect gives an empty rectangle and the
			// method returns early, so the border is skipped too.
			if(!ClipRectangle.IsEmpty)
				objDrawRectangle = Rectangle.Intersect(objDrawRectangle, ClipRectangle);
			if(objDrawRectangle.IsEmpty)
				return;
			
			// Fully transparent colors are skipped, so the default Transparent back color paints
			// no fill.
			if(intBackColor.A != 0)
			{
				using (SolidBrush objBackColorBrush = new SolidBrush(intBackColor))
				{
					g.FillRectangle(objBackColorBrush, objDrawRectangle);
				}
			}
			
			Rectangle objTextRectangle = ClienRectangle;
			if(!ClipRectangle.IsEmpty)
				objTextRectangle = Rectangle.Intersect(objTextRectangle, ClipRectangle);
			if(!objTextRectangle.IsEmpty)
			{
				// The text is laid out in the whole client rectangle, not the clipped one, so the
				// clip only decides whether text is drawn, and line positions do not change with
				// the clip.
				Rectangle objDrawClip = ClienRectangle;
				String strPaintText = Text;
				// In single-line mode the text goes through StringFormatHelper.ToSingleLine before
				// the null and length test below.
				if(!bolMultiline)
					strPaintText = StringFormatHelper.ToSingleLine(strPaintText);
				if(strPaintText != null && strPaintText.Length > 0 && intForeColor.A != 0)
				{
					using(StringFormat objStringFormat = GetStringFormat())
					{
						using (SolidBrush objForeBrush = new SolidBrush(intForeColor))
						{
							g.DrawString(strPaintText, myFont, objForeBrush, new RectangleF(objDrawClip.Left, objDrawClip.Top, objDrawClip.Width, objDrawClip.Height), objStringFormat);
						}
					}
				}
			}
			
			if(intBorderColor.A != 0)
			{
				using(Pen objPen = new Pen(intBorderColor))
				{
					// The border uses the full bounds, unclipped. It is drawn last, so it sits
					// over the fill and the text.
					g.DrawRectangle(objPen, myBounds);
				}
			}
		}
		#endregion
	}
}
