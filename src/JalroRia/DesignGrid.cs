using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenviVio;
using Windows32;

namespace JalroRia
{
	/// <summary>
	/// 设计栅格，包括显示和用于对齐
	/// </summary>
	public class DesignGrid
	{
		/// <summary>
		/// 创建
		/// </summary>
		public DesignGrid(){}
		/// <summary>
		/// 创建
		/// </summary>
		/// <param name="vWidth">宽</param>
		/// <param name="vHeight">高</param>
		public DesignGrid(int vWidth,int vHeight)
		{
			this.intGridWidth = vWidth;
			this.intGridHeight = vHeight;
		}
		protected int intGridWidth = 10;
		protected int intGridHeight = 10;
		/// <summary>
		/// 栅格宽
		/// </summary>
		public int GridWidth
		{
			get { return intGridWidth;}
			set {	intGridWidth  = value;}
		}
		/// <summary>
		/// 栅格高
		/// </summary>
		public int GridHeight
		{
			get { return intGridHeight;}
			set {	intGridHeight  = value;}
		}
		/// <summary>
		/// 栅格大小
		/// </summary>
		public System.Drawing.Size Size
		{
			get { return new Size(intGridWidth,intGridHeight);}
			set 
			{
				intGridWidth  = value.Width;
				intGridHeight  =value.Height;
			}
		}

		protected float fXZoom = 1.0F;
		protected float fYZoom = 1.0F;
		public float XZoom
		{
			get { return fXZoom;}
			set 
			{
				// Values below 0.00001 are ignored and the previous zoom is kept.
				if (value >= 0.00001)
					fXZoom  = value;
			}
		}
		public float YZoom
		{
			get { return fYZoom;}
			set 
			{
				if (value >= 0.00001)
					fYZoom  = value;
			}
		}

		/// <summary>
		/// 绘制栅格
		/// </summary>
		/// <param name="g">绘制表面</param>
		/// <param name="ClipRect">剪切矩形</param>
		/// <param name="ViewBounds">更新矩形时重绘矩形</param>
		public void DrawGrid(Graphics g,Rectangle ClipRect,Rectangle ViewBounds)
		{
			// A width or height of zero or less turns the grid off for drawing and for alignment.
			if (intGridWidth <= 0 || intGridHeight <= 0)
				return;
			// Each grid point is mapped through the transform by hand and filled as one device
			// pixel with the transform reset, so dots stay one pixel at any zoom.
			Matrix gm = null;
			if (g.Transform != null)
				gm = g.Transform.Clone();
			try
			{
				g.ResetTransform();
				ClipRect.Intersect(ViewBounds);//得到相交矩形
				//绘制栅格点
				int ix = (int)ViewBounds.Left + (int)(Math.Ceiling((double)((ClipRect.Left - ViewBounds.Left)/intGridWidth)) * intGridWidth);
				int iy = (int)ViewBounds.Top + (int)(Math.Ceiling((double)((ClipRect.Top - ViewBounds.Top)/intGridHeight)) * intGridHeight);
				Point[] pp = new Point[1];//图形变形
				for (int x = ix; x < ClipRect.Right; x += intGridWidth)
					for (int y = iy; y < ClipRect.Bottom; y += intGridHeight)
						if (gm != null)
						{
							pp[0].X = x;
							pp[0].Y = y;
							gm.TransformPoints(pp);
							g.FillRectangle(Brushes.Black, pp[0].X, pp[0].Y, 1, 1);
						}
						else
						{
							g.FillRectangle(Brushes.Black, x, y, 1, 1);
						}
			}
			catch(Exception err)
			{
				throw err;
			}
			finally
			{
				// The saved transform is put back on every path.
				if (gm != null)
				{
					g.Transform = gm;
					gm.Dispose();
				}
			}
		}
		/// <summary>
		/// 可见性检查
		/// </summary>
		public bool IsVisible(DesignElementContainer container)
		{
			if (container == null)
				return false;
			DesignDocument doc = container.OwnerDocument;
			// The current container always shows its grid. Otherwise the grid shows only when the
			// current object is a direct child, and it is hidden when that single child is a
			// container with its own grid.
			if (container.IsCurrent)
				return true;
			if (doc.CurrentObject != null)
			{
				if (doc.CurrentObject.Parent != container)//不是此容器的子控件不可见。
					return false;
				if (container.SelectedItemsCount > 1)
					return true;
				if (doc.CurrentObject is DesignElementContainer)
				{
					DesignElementContainer cc =  (DesignElementContainer)doc.CurrentObject;
					if (cc.Grid != null)
					{
						return false;//为容器的布局不显示父容器
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 根据栅格以i下取整
		/// </summary>
		public Point AlignToGrid(Point p)
		{
			if (intGridWidth <= 0 || intGridHeight <= 0)
				return p;
			// Division truncates toward zero: 27 with width 10 gives 20, and -7 gives 0 before the
			// clamp.
			p.X = p.X/intGridWidth * intGridWidth;
			p.Y = p.Y/intGridHeight * intGridHeight;
			if (p.X < 0) p.X = 0;
			if (p.Y < 0) p.Y = 0;
			return p;
		}
		/// <summary>
		/// 根据栅格向下取整大小
		/// </summary>
		public Size AlignSizetoGrid(Size size)
		{
			if (intGridWidth <= 0 || intGridHeight <= 0)
				return size;
			// Rounds down to whole cells but never below one cell: 35 gives 30, and 4 gives 10
			// with size 10.
			size.Width = (int)Math.Floor((double)(size.Width/intGridWidth)) * intGridWidth;
			size.Height = (int)Math.Floor((double)(size.Height/intGridHeight)) * intGridHeight;
			if (size.Width < intGridWidth)
				size.Width = intGridWidth;
			if (size.Height < intGridHeight)
				size.Height =  intGridHeight;
			return size;
		}
	
	}
}
