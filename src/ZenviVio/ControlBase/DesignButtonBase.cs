/*
 * Draws a push-button design element: a sunken-or-raised 3D frame around the element's text on a
 * control-coloured background, with greyed text when the element is disabled. Layout, font and
 * alignment come from the inherited text-control fields, and the drawing order is background,
 * text, then border.
 */
namespace ZenviVio.ControlBase
{
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	/// <summary>
	/// 按钮类控件，如单选按钮，校验按钮，普通按钮等的基类。
	/// </summary>
	public class DesignButtonBase:DesignTextControl
	{
		#region 构造器
		/// <summary>
		/// These defaults overwrite the ones set by the base constructor, which runs first.
		/// </summary>
		public DesignButtonBase()
		{
			intBackColor=SystemColors.Control;//设置默认背景色为灰色，即ctrl颜色
			intBorderStyle=BorderStyle.Fixed3D;//默认为立体边框
			myFont=DefaultFont;//设置字体为当前字体
		}
		#endregion
		#region 重载方法
		#region 绘图处理
// 直接在DesignButtonBase类中进行绘图
		protected override bool RaiseBorder
		{
			get
			{
				// A Fixed3D border on a button is always drawn raised.
				return true;
			}
		}
		/// <summary>
		/// Steps run background, text, border, so the border is painted last and is not covered by
		/// the fill or the text.
		/// </summary>
		protected override void CustomDraw(DesignPaintEventArgs e)//自定义绘图
		{
			base.DrawBackGround(e);//DesignTextControl类绘背景
			Rectangle rect=ClientRectangle;//生成ClientRectangle对象
			// The client rectangle is moved by the view location so the text lands inside the
			// element as it is placed on the design surface.
			rect.Offset(e.ViewBounds.Location);//ClientRectangle对象后移
			StringFormat fmt=GetFormat();//设置字符串格式
			SolidBrush b=new	SolidBrush(TextColor);//设置刷子颜色
			RectangleF rectf=new	RectangleF(rect.Left,rect.Top,rect.Width,rect.Height);//生成一个RectangleF类rectf实例
			if(bolEnable)//如是否可用属性为真
				e.Graphics.DrawString(Text,myFont,b,rectf,fmt);//绘制字符串
			else//否则为假（不可用）
				ControlPaint.DrawStringDisabled(e.Graphics,Text,myFont,DisableColor,rectf,fmt);//绘制成灰色，不可用
			// GetFormat returns a new StringFormat on each call, so both it and the brush are
			// disposed here.
			b.Dispose();
			fmt.Dispose();
			base.DrawBorder(e);//DesignTextControl类绘边框
		}
		#endregion
		#endregion
	}
}
