/*
 * Draws a label design element: background, aligned text and an optional sunken border, with its
 * size refreshed before each paint. Besides the shared text-control properties, it stores the
 * autosize flag.
 */
namespace ZenviVio.ControlBase
{
	using System.Drawing;
	using System.Windows.Forms;
	using ZenviVio;
	using JalroRia;
	using TalvaRia;
	public class DesignLabelControlBase:DesignTextControl
	{
		#region 属性操作
		/// <summary>
		/// Autosize is read only when modified and is handled before the base reads the common text
		/// properties.
		/// </summary>
		public override bool LoadProperties(IPropertyPackage Loader)
		{
			if(Loader.HasModified("autosize"))
				bolAutoSize=Loader.GetBoolean("autosize",false);
			return base.LoadProperties (Loader);
		}
		public override bool SaveProperties(IPropertyPackage Saver)
		{
			Saver.SetBoolean("autosize",bolAutoSize,false);
			return base.SaveProperties (Saver);
		}
		#endregion
		public DesignLabelControlBase()
		{
			intTextColor=Control.DefaultForeColor;//文本颜色为控件默认前色
			intBackColor=DefaultBackColor;//背景颜色为控件默认背景色
			myFont=DefaultFont;//字体为控件默认字体
		}
		//绘图方法
		//不浮起
		protected override bool RaiseBorder
		{
			get
			{
				// A Fixed3D border on a label is drawn sunken.
				return false;
			}
		}
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			// RefreshSize is called with this paint's Graphics before anything is drawn.
			RefreshSize(e.Graphics);//刷新大小
			base.DrawBackGround(e);//DesignTextControl.DrawBackGround
			Rectangle rect=ClientRectangle;//生成ClientRectangle对象
			rect.Offset(e.ViewBounds.Location);//ClientRectangle对象后移
			StringFormat fmt=GetFormat();//设置字符串格式
			SolidBrush b=new SolidBrush(TextColor);	//设置刷子为文本颜色
			if(bolEnable)//如是可用是真，则调用e.Graphics.DrawString（字符串，字体，刷子，矩形，格式字符串）
				e.Graphics.DrawString(Text,myFont,b,new	RectangleF(rect.Left,rect.Top,rect.Width,rect.Height),fmt);
			else//否则为假（不可用）
				ControlPaint.DrawStringDisabled(e.Graphics,Text,Font,DisableColor,new RectangleF(rect.Left,rect.Top,rect.Width,rect.Height),fmt);//利用ControlPaint.DrawStringDisabled
			// The brush and the StringFormat from GetFormat are new objects for this paint, so
			// both are disposed here.
			b.Dispose();
			fmt.Dispose();
			base.DrawBorder(e);//DesignTextControl.DrawBorder

		}
	}
}
