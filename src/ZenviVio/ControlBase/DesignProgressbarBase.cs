/*
 * Draws a progress bar on a control-coloured background. The bar's filled width is the value's
 * share of the Minimum..Maximum range, clamped to the full width, and a sunken 3D border is drawn
 * around it.
 */
namespace ZenviVio.ControlBase
{
	using ZenviVio;
	using JalroRia;
	using System.Drawing;
	using System.Windows.Forms;
	/// <summary>
	/// 进度条基类.
	/// </summary>
	public class DesignProgressbarBase:DesignRectangleElement
	{
		/// <summary>
		/// 构造器.
		/// </summary>
		public DesignProgressbarBase()
		{
		}
		#region 属性
		/// <summary>
		/// 最大允许值
		/// </summary>
		protected int intMaximum=100;
		public int Maximum
		{
			get
			{
				return intMaximum;
			}
			set
			{
				intMaximum=value;
				// Each range or value change is reported through UIPropertyChange; values are
				// stored as given, without checking against each other.
				UIPropertyChange();
			}
		}
		/// <summary>
		/// 最小值
		/// </summary>
		protected int intMinimum=0;
		public int Minimum
		{
			get
			{
				return intMinimum;
			}
			set
			{
				intMinimum=value;
				UIPropertyChange();
			}
		}
		/// <summary>
		/// 当前值
		/// </summary>
		protected int intValue=0;
		public int Value
		{
			get
			{
				return intValue;
			}
			set
			{
				intValue=value;
				UIPropertyChange();
			}
		}
		#endregion
		#region 绘图处理
		/// <summary>
		/// 自定义绘图.
		/// </summary>
		/// <param name="e">绘图参数.</param>
		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			e.FillDrawRects(SystemBrushes.Control);
			// No bar is drawn unless Maximum exceeds Minimum, which also keeps the division below
			// from dividing by zero.
			if(intMaximum>intMinimum)
			{
				// Example: Minimum 0, Maximum 200 and Value 50 give 0.25, so a 120-pixel view
				// fills 30 pixels. Values outside the range are clamped to an empty or full bar.
				double vper=intValue-intMinimum;
				vper/=(intMaximum-intMinimum);
				if(vper<0)
					vper=0;
				if(vper>1)
					vper=1;
				e.Graphics.FillRectangle(
					SystemBrushes.Highlight,
					e.ViewBounds.Left,
					e.ViewBounds.Top,
					(int)((double)e.ViewBounds.Width*vper),
					e.ViewBounds.Height);
			}
			DrawUtil.DrawBorder3D(e.Graphics,e.ViewBounds,false);
		}
		#endregion
	}
}
