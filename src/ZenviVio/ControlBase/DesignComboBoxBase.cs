/*
 * Draws a combo-box design element as a single line of text with a square drop-down button on the
 * right edge of its client area. The element's height follows its font, and its stored list items
 * come from the list-control base.
 */
namespace ZenviVio.ControlBase
{
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	/// <summary>
	/// 组合框控件的基类
	/// </summary>
	public class DesignComboBoxBase:DesignListControlBase
	{
		#region 绘图方法
		/// <summary>
		/// With SupportBorder false, the base constructor sets the border to None and borderstyle
		/// is neither loaded nor saved. The constructor below then sets Fixed3D, so the combo box
		/// is still drawn with that border.
		/// </summary>
		protected override bool SupportBorder
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// The Fixed3D border is drawn sunken.
		/// </summary>
		protected override bool RaiseBorder
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region 字段
		protected ComboBoxStyle	intDropdownStyle=ComboBoxStyle.DropDown;
		public ComboBoxStyle DropdownStyle
		{
			get
			{
				return intDropdownStyle;
			}
			set
			{
				intDropdownStyle=value;
			}
		}
		#endregion
		public DesignComboBoxBase()
		{
			intBackColor=SystemColors.Window;//底色为白色
			bolMultiline=false;
			intBorderStyle=BorderStyle.Fixed3D;//呈现为3D，有边框的包围状态
			intAlign =StringAlignment.Near ;//水平左对齐
			intLineAlign =StringAlignment.Center ;//垂直居中
			myFont=DefaultFont;//设置字体为默认字体
			// This is called after Fixed3D is set so the four margins equal the 3D border width
			// and are not left at zero.
			RefreshMargin();//已经置过阴影大小，刷新
		}
		public override void Resize()//按字体高度设置控件高度
		{
			// Example: a font height of 12 and a 3D border width of 2 give 12+2*2+3=19 pixels of
			// height; the width is left unchanged.
			myBounds.Height=((int)myFont.GetHeight())+SystemInformation.Border3DSize.Width*2+3;
		}
		#region 绘图处理
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// Margins are recomputed on every draw so they match whatever border style is current.
			RefreshMargin();//刷新边距
			DrawBackGround(e);//绘背景颜色
			Rectangle Rect=ClientRectangle;//有一个客户区域大小和位置
			// The button is as wide as the client area is tall, which makes it square, and that
			// width is taken off the text rectangle.
			int buttonWidth=ClientHeight;//按钮为客户区的高度，为矩形按钮
			Rect.Offset(e.ViewBounds.Location)	;//偏移显示位置到点e.ViewBounds.Location
			SolidBrush b=new	SolidBrush(TextColor);//设置颜色
			StringFormat pf=new	StringFormat();//设置显示格式
			pf.Alignment=StringAlignment.Near;//水平靠左
			pf.LineAlignment=StringAlignment.Center;//垂直靠中
			//绘制除去按钮的文本
			if(Enable)//如果控件是可用的
				e.Graphics.DrawString(Text,myFont,b,new	RectangleF(Rect.Left,Rect.Top,Rect.Width-buttonWidth,Rect.Height),pf);//正常绘制

			else//不可用
				ControlPaint.DrawStringDisabled(e.Graphics,Text,myFont,DisableColor,new	RectangleF(Rect.Left,Rect.Top,Rect.Width-buttonWidth,Rect.Height),pf);
			pf.Dispose();
			b.Dispose();
			//绘制下拉按钮
			ControlPaint.DrawComboButton(e.Graphics,Rect.Right-buttonWidth,Rect.Top,buttonWidth,buttonWidth,ButtonState.Normal);//沿客户区域右侧绘制一个方形按钮
			DrawBorder(e);//绘制边框
		}
		#endregion
	}

}
