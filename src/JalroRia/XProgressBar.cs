/*
 * Draws a horizontal progress bar with a fixed fill colour and a text label over it. Setting
 * Maximum, Minimum or Value computes the new bar width and invalidates only the strip between the
 * last painted edge and the new one. OnPaint then fills the bar, records the width it painted and
 * draws Text. The border is applied through the window's extended style, so changing it recreates
 * the handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace JalroRia
{
	/// <summary>
	/// ProgressBar 。
	/// </summary>
	public class XProgressBar : Control
	{
		/// <summary>
		/// Read by CreateParams when the handle is built; the setter recreates the handle so that
		/// the new border is drawn.
		/// </summary>
		protected BorderStyle intBorderStyle=BorderStyle.Fixed3D;
		private int intMaximum=100;
		private int intMinimum=0;
		private int intValue=0;
		private StringAlignment intAlign=StringAlignment.Near;
		/// <summary>
		/// Bar width at the last OnPaint; CheckUpdateView compares against it to find the strip
		/// that changed.
		/// </summary>
		private int intLastBarWidth=0;
		public XProgressBar()
		{
			this.BackColor=System.Drawing.SystemColors.Window;
			this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw,true);
		}
		//可调属性
		public BorderStyle BorderStyle
		{
			get{return intBorderStyle;}
			set{intBorderStyle=value;this.RecreateHandle();}
		}
		public int Maximum
		{
			get{return intMaximum;}
			set{intMaximum=value;CheckUpdateView();}
		}
		public int Minimum
		{
			get{return intMinimum;}
			set{intMinimum=value;CheckUpdateView();}
		}
		public int Value
		{
			get{return intValue;}
			set{intValue=value;CheckUpdateView();}
		}
		public StringAlignment Align
		{
			get{return intAlign;}
			set{ intAlign=value;this.Invalidate();}
		}
		//内部属性
		private void CheckUpdateView()
		{
			// Example: a last painted width of 50 and a new width of 80 invalidate x 50 to 80 over
			// the full height. An unchanged width invalidates nothing.
			int vWidth=BarWidth;
			if(intLastBarWidth!=vWidth)
			{
				if (intLastBarWidth>vWidth)
					this.Invalidate(new Rectangle(vWidth,0,intLastBarWidth-vWidth,this.ClientSize.Height));
				else
					this.Invalidate(new Rectangle(intLastBarWidth,0,vWidth-intLastBarWidth,this.ClientSize.Height));
			}
		}
		private int BarWidth
		{
			get 
			{
				// Value at or above Maximum is checked first and fills the whole width, so with
				// Minimum equal to Maximum and Value at that number the bar is full. Otherwise the
				// width comes from integer division: client width 200, range 0..100 and Value 25
				// give 200*25/100 = 50.
				if (intValue>=intMaximum)
					return this.ClientSize.Width;
				else 
					if (intValue<=intMinimum) 
						return 0;
					else 
						if (intMaximum<=intMinimum) 
							return 0;
						else 
							return Convert.ToInt32(this.ClientSize.Width*(intValue-intMinimum)/(intMaximum-intMinimum));
			}
		}
		//系统绘图方法以及事件过程
		protected override void OnTextChanged(System.EventArgs e)
		{
			this.Invalidate();//强制调用OnPaint方法
		}
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams cp = base.CreateParams;
				// None adds nothing; each of the other two styles ORs its own extended style bit
				// into the base parameters.
				switch (intBorderStyle)
				{
					case  System.Windows.Forms.BorderStyle.None:
						break;
					case System.Windows.Forms.BorderStyle.Fixed3D:
						cp.ExStyle |= 0x200;
						break;
					case  System.Windows.Forms.BorderStyle.FixedSingle:
						cp.ExStyle |= 0x20000;
						break;
				}
				return cp;
			}
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Stores the width being painted, so the next CheckUpdateView measures from what is on
			// screen.
			Rectangle vRect=new Rectangle(0,0,intLastBarWidth=BarWidth,this.ClientSize.Height);
			vRect=Rectangle.Intersect(vRect,e.ClipRectangle);
			if (!vRect.IsEmpty)
			{
				System.Drawing.SolidBrush vBrush=new SolidBrush(Color.FromArgb(255,102,153,255));
				try
				{
					e.Graphics.FillRectangle(vBrush,vRect);
				}
				finally{vBrush.Dispose();}
			}
			System.Drawing.StringFormat vFormat=new StringFormat();
			try
			{
				vFormat.Alignment=intAlign;
				vFormat.LineAlignment=StringAlignment.Center;
				vFormat.FormatFlags=StringFormatFlags.NoWrap;
				// The measured width only places a rectangle for the clip test below; the text
				// itself is drawn across the whole client area with the same alignment.
				System.Drawing.SizeF NewSize=e.Graphics.MeasureString(this.Text ,this.Font ,10000,vFormat); 
				vRect=new Rectangle(0,0,(int)NewSize.Width ,this.ClientSize.Height ); 
				if (intAlign==StringAlignment.Center) 
					vRect.X=(this.ClientSize.Width -vRect.Width)/2; 
				else 
					if (intAlign==StringAlignment.Far ) 
						vRect.X=this.ClientSize.Width-vRect.Width ;
				if (e.ClipRectangle.IntersectsWith(vRect))
				{
					System.Drawing.SolidBrush vBrush=new SolidBrush(this.ForeColor);
					try
					{
						e.Graphics.DrawString (this.Text ,this.Font ,vBrush ,new RectangleF(0,0,this.ClientSize.Width ,this.ClientSize.Height) ,vFormat); 
					}
					finally{vBrush.Dispose();}
				}
			}
			finally{vFormat.Dispose();}
			base.OnPaint (e);
		}
	}
}
