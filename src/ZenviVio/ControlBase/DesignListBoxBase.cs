/*
 * Draws a list-box design element by stacking one text row per list item from the top of the
 * client area. When the items do not fit, it paints a strip with up and down scroll buttons on the
 * right. An empty list shows the element's ID in the first row instead.
 */
namespace ZenviVio.ControlBase
{
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	/// <summary>
	/// 列表框控件的基类.
	/// </summary>
	public class DesignListBoxBase:DesignListControlBase
	{
		/// <summary>
		/// 构造器.
		/// </summary>
		public DesignListBoxBase()
		{
			intBorderStyle=BorderStyle.Fixed3D;//立体边框
			intBackColor=SystemColors.Window;//背景为窗口色
			myFont=DefaultFont;//默认字体
			RefreshMargin();
		}
		#region 公共属性
		/// <summary>
		/// Label editing is always off for list boxes.
		/// </summary>
		public override bool EnableLabelEdit
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region 绘图处理
		protected override bool RaiseBorder
		{
			get
			{
				return false;
			}
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			base.DrawBackGround(e);//绘制底色
			Rectangle rect=ClientRectangle;//生成一个整数矩形实例
			// Each row is one font height plus one pixel tall and spans the full client width.
			RectangleF rectf=new	RectangleF(ClientLeft,ClientTop,ClientWidth,myFont.GetHeight()+1);//生成一个RectangleF矩形实例rect，原点为客户左坐标，上坐标，宽为客户宽，高为字体高＋1
			rectf.Offset(e.ViewBounds.X,e.ViewBounds.Y);//实例向后偏移
			SolidBrush b=new	SolidBrush(TextColor);//设置刷子颜色
			StringFormat fmt=new	StringFormat();//产生一个字符串输出格式化实例
			fmt.Alignment=StringAlignment.Near;//水平靠左对齐
			fmt.LineAlignment=StringAlignment.Center;//居中
			fmt.FormatFlags=StringFormatFlags.LineLimit;//只显示完整的行
			// With no items, the element ID is drawn in the first row.
			if(myListItems.Count==0)//没有列表项
				if(bolEnable)//可用时
					e.Graphics.DrawString(strID,myFont,b,rectf,fmt);//按字体，刷子，矩形，字符串格式写出控件ID
				else
					ControlPaint.DrawStringDisabled(e.Graphics,strID,myFont,DisableColor,rectf,fmt);//写出禁用样式的控件ID
			else	//有列表项
			{
				bool bolNeedScroll=false;//设置标志需要滚动为假
				foreach(TalneRia.ValueTextCollection.ValueTextItem ITem in myListItems)//遍历控件中的项集
				{
					// A row whose bottom would pass the view bottom is not drawn. Example: view
					// top 0, height 50, ClientTop 2, row height 13 gives rows at 2, 15 and 28; the
					// fourth would end at 54, so the loop stops and a scroll bar is drawn.
					if(rectf.Bottom>e.ViewBounds.Bottom)
					{
						bolNeedScroll=true;
						break;
					}
					string strText=ITem.Text;
					if(bolEnable)
						e.Graphics.DrawString(strText,myFont,b,rectf,fmt);//正常状态按字体，刷子，矩形，字符串格式写出
					else
						ControlPaint.DrawStringDisabled(e.Graphics,strText,myFont,DisableColor,rectf,fmt);//禁用状态，字是灰色
					rectf.Y+=rectf.Height;//偏移矩形显示位置至下一点
				}
				if(bolNeedScroll)
				{
					// The strip is one system scroll-bar width wide, runs the full client height
					// and sits flush with the client area's right edge.
					Rectangle rectscroll=new Rectangle(0,ClientTop,SystemInformation.VerticalScrollBarWidth,ClientHeight);
					rectscroll.X=ClientLeft+ClientWidth-rectscroll.Width;
					rectscroll.Offset(e.ViewBounds.Location);
					e.Graphics.FillRectangle(SystemBrushes.Control,rectscroll);
					//Scroll Up
					rectscroll.Height=SystemInformation.VerticalScrollBarThumbHeight;
					ControlPaint.DrawScrollButton(e.Graphics,rectscroll,ScrollButton.Up,ButtonState.Normal);
					//Scroll Down
					rectscroll.Y+=(ClientHeight-rectscroll.Height);
					ControlPaint.DrawScrollButton(e.Graphics,rectscroll,ScrollButton.Down,ButtonState.Normal);
				}
			}
			fmt.Dispose();
			b.Dispose();
			base.DrawBorder(e);
		}
		#endregion
	}
}
