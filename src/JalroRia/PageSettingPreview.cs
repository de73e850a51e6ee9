/*
 * Draws a scaled preview of a printed page inside Bounds when a paint event arrives, taking the
 * paper size from Settings and swapping width and height for landscape. The page is shrunk to fit,
 * centred, filled white with a black outline, and its margin area is outlined in red. Set Settings
 * and Bounds before painting; with no settings nothing is drawn.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	///打印设置预览
	/// </summary>
	public class PageSettingPreview
	{
		/// <summary>
		///纸张设置编辑
		/// </summary>
		private PageSettings mySettings = null;
		/// <summary>
		///预览范围编辑
		/// </summary>
		private Rectangle myBounds = Rectangle.Empty;

		/// <summary>
		///默认构造函数
		/// </summary>
		public PageSettingPreview()
		{
		}
		/// <summary>
		///纸张设置
		/// </summary>
		public PageSettings Settings
		{
			get{return mySettings;}
			set{mySettings = value;}
		}
		/// <summary>
		///设置或获取预览范围
		/// </summary>
		public Rectangle Bounds
		{
			get{return myBounds;}
			set{myBounds = value;}
		}
		/// <summary>
		///绘制事件
		/// </summary>
		/// <param name="sender">事件发送器</param>
		/// <param name="e">绘制事件参数</param>
		public void OnPaint(object sender, PaintEventArgs e)
		{
			//绘制
			if(mySettings == null) return;
			//设置纸张
			int w = mySettings.Landscape?mySettings.PaperSize.Height:mySettings.PaperSize.Width;
			int h = mySettings.Landscape?mySettings.PaperSize.Width:mySettings.PaperSize.Height;
			double r = 1;
			// The larger paper-to-bounds ratio picks the limiting side, and the factor 1.1 leaves
			// a gap around the page; for paper 850x1100 in 200x200 bounds, r = 1.1*1100/200 =
			// 6.05, giving a 140x181 page centred at offset (30, 9).
			if((double)w/myBounds.Width > (double)h/myBounds.Height)
				r = 1.1 * w / myBounds.Width;
			else r = 1.1 * h / myBounds.Height;
			Rectangle r2 = new Rectangle(0,0,(int)(w/r),(int)(h/r));
			r2.X = myBounds.Left + (myBounds.Width - r2.Width) / 2;
			r2.Y = myBounds.Top + (myBounds.Height - r2.Height)/ 2;
			// Painting is skipped when the page lies wholly outside the area being repainted.
			if(r2.IntersectsWith(e.ClipRectangle))
			{
				e.Graphics.FillRectangle(Brushes.White,r2);
				e.Graphics.DrawRectangle(Pens.Black,r2);
				// Margins are in the same units as the paper size, so dividing by r maps them into
				// the preview's pixels.
				Rectangle r3 = new Rectangle((int)(r2.Left + mySettings.Margins.Left / r),(int)(r2.Top + mySettings.Margins.Top / r),
					(int)(r2.Width - (mySettings.Margins.Left + mySettings.Margins.Right)/r),
					(int)(r2.Height - (mySettings.Margins.Top + mySettings.Margins.Bottom)/r));
				e.Graphics.DrawRectangle(Pens.Red,r3);
			}
		}
	}
}
