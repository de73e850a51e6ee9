/*
 * Draws a group-box container: background and grid, an etched frame set 10 pixels below the top, a
 * caption drawn over a gap cut into the frame, and then the child elements. Hits on the caption
 * strip count as hits on the box itself for dragging.
 */
namespace ZenviVio.ControlBase
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	public class DesignGroupBoxBase:DesignElementContainer
	{
		/// <summary>
		/// 构造器
		/// </summary>
		public DesignGroupBoxBase()
		{
			myFont=DefaultFont;
			// With the border width at zero, the frame drawn in CustomDraw is the only visible
			// outline.
			myBorder.BorderWidth=0;//设置边框宽度为0
			myGrid=new DesignGrid();
		}
		#region 属性
		protected Font myFont=DefaultFont;
		public Font Font
		{
			get
			{
				return myFont;
			}
			set
			{
				myFont=value;
			}
		}
		/// <summary>
		/// CaptionHeight
		/// </summary>
		protected int intCaptionHeight=13;
		/// <summary>
		/// 背景色
		/// </summary>
		protected Color intBackColor=SystemColors.Control;
		public Color BackColor
		{
			get
			{
				return intBackColor;
			}
			set
			{
				intBackColor=value;
			}
		}
		/// <summary>
		/// 是否可用
		/// </summary>
		protected bool bolEnable=true;//enable确定框中的控件是否可用
		public bool Enable
		{
			get
			{
				return bolEnable;
			}
			set
			{
				bolEnable=value;
			}
		}
		/// <summary>
		/// 文本
		/// </summary>
		protected string strText=null;//框标题
		public string Text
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
		#endregion
		#region 方法
		/// <summary>
		/// A base result other than -2 is returned unchanged. When the base gives -2, a point in
		/// the intCaptionHeight-tall strip across the top of the bounds yields -1, and any other
		/// point yields -2.
		/// </summary>
		protected override int GetDragHit(int x, int y)
		{
			int	hit=base.GetDragHit (x, y);//调用基类的方法
			if(hit!=-2)
				return hit;
			Rectangle	rect=new Rectangle(myBounds.Left,myBounds.Top,myBounds.Width,intCaptionHeight);
			if(rect.Contains(x,y))
				return -1;
			else
				return -2;
		}
		#endregion
		#region 绘图处理
		#region 方法执行
		protected override void CustomDraw(DesignPaintEventArgs e)//重载基类的CustomDraw
		{
			StringFormat nf=new	StringFormat();//产生格式化输出实例
			nf.HotkeyPrefix=System.Drawing.Text.HotkeyPrefix.Show;//输出设置为显示
			nf.FormatFlags=StringFormatFlags.LineLimit;//只显示完整的行
			// The width is measured only to size the gap cut into the frame line behind the
			// caption; 10000 is the layout width limit.
			SizeF size=e.Graphics.MeasureString(Text,myFont,10000,nf);
			SolidBrush brush=new	SolidBrush(BackColor);//设置刷子色
			e.FillDrawRects(brush);//生成背景颜色区域
			DrawGrid(e);//绘网格
			// The frame starts 10 pixels down so its top line runs through the middle of the
			// caption.
			Rectangle rectFrame=new	Rectangle(e.ViewBounds.Left+2,e.ViewBounds.Top+10,e.ViewBounds.Width-2,e.ViewBounds.Height-10);//生成一个Rectangle矩形实
			DrawUtil.DrawBorder3D(e.Graphics,rectFrame,false,1);//绘制外部框线
			// An outer sunken line and an inner raised line, one pixel inside it, give the etched
			// look.
			DrawUtil.DrawBorder3D(e.Graphics,new	Rectangle(rectFrame.Left+1,rectFrame.Top+1,rectFrame.Width-2,rectFrame.Height-2),true,1);//绘制内部的框线
			// Filling with the background colour over the measured text width removes the frame
			// line behind the caption.
			e.Graphics.FillRectangle(brush,e.ViewBounds.Left+LeftMargin+3,e.ViewBounds.Top,(int)size.Width,intCaptionHeight);//擦除标题处的框线

			RectangleF rf=new RectangleF(e.ViewBounds.Left+LeftMargin+3,e.ViewBounds.Top+4,e.ViewBounds.Width-20,myFont.Height);//RectangleF矩形
			if(Enable)
				e.Graphics.DrawString(Text,myFont,SystemBrushes.WindowText,rf,nf);
			else
				ControlPaint.DrawStringDisabled(e.Graphics,Text,myFont,BackColor,rf,nf);//禁止字符样式
			brush.Dispose();
			nf.Dispose();
			// Children are drawn last so they appear on top of the frame and the grid.
			base.DrawChildren(e);//绘制容器中包含的其它组件
		}
		#endregion
		#endregion
	}
}
