using System;
using System.Drawing;
using ZenviVio;

namespace PellaZo
{
	/// <summary>
	/// Preview of the whole document in a small panel: a thumbnail drawn with DesignMode off, and
	/// a red frame over the part that the design view shows.
	/// </summary>
	public class DocumentScaleViewer : JalroRia.VirtualControlBase
	{
		protected DesignDocument myDocument = null;
		protected Rectangle myViewBounds = Rectangle.Empty;
		protected Point myScrollPosition = Point.Empty;
		protected Bitmap myImage = null;
		// Document area shown by the thumbnail (document units) and its scale.
		protected Rectangle myContentBounds = Rectangle.Empty;
		protected float fScaleRate = 1;

		public DesignDocument Document
		{
			get{ return myDocument; }
			set{ myDocument = value; }
		}

		/// <summary>
		/// Area of the bound control that the thumbnail is fitted into.
		/// </summary>
		public Rectangle ViewBounds
		{
			get{ return myViewBounds; }
			set{ myViewBounds = value; }
		}

		/// <summary>
		/// Scroll offset of the design view in pixels (positive); moves the frame.
		/// </summary>
		public Point ScrollPosition
		{
			get{ return myScrollPosition; }
			set
			{
				myScrollPosition = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Draws the thumbnail again; skipped while the preview panel is hidden.
		/// </summary>
		public void RefreshView()
		{
			if(myDocument==null || myControl==null || !myControl.Visible)
				return;
			if(myImage!=null)
			{
				myImage.Dispose();
				myImage = null;
			}
			// Zooming moves the view without a scroll event, so the offset is read again here.
			if(myDocument.BindControl!=null)
				myScrollPosition = new Point(-myDocument.BindControl.AutoScrollPosition.X,-myDocument.BindControl.AutoScrollPosition.Y);
			// The same area CreateBMP draws: the content bounds in drawing coordinates.
			myContentBounds = myDocument.GetContentBounds(false);
			myContentBounds.Offset(myDocument.Left,myDocument.Top);
			if(myContentBounds.Width>0 && myContentBounds.Height>0 && myViewBounds.Width>0 && myViewBounds.Height>0)
			{
				fScaleRate = Math.Min((float)myViewBounds.Width/myContentBounds.Width,(float)myViewBounds.Height/myContentBounds.Height);
				bool bolDesignMode = myDocument.DesignMode;
				myDocument.DesignMode = false;
				myImage = myDocument.CreateBMP(fScaleRate,0);
				myDocument.DesignMode = bolDesignMode;
			}
			Invalidate();
		}

		protected override void HandlePaint(Graphics g,Rectangle ClipRectangle)
		{
			if(myImage==null)
				return;
			int left = myViewBounds.Left+(myViewBounds.Width-myImage.Width)/2;
			int top = myViewBounds.Top+(myViewBounds.Height-myImage.Height)/2;
			g.DrawImage(myImage,left,top,myImage.Width,myImage.Height);
			if(myDocument.BindControl!=null)
			{
				// The visible part of the design view in document units, as DesignEditControl maps it.
				Rectangle view = myDocument.ViewScale.UnTransform(new Rectangle(myScrollPosition,myDocument.BindControl.ClientSize));
				g.DrawRectangle(Pens.Red,
					left+(int)((view.Left-myContentBounds.Left)*fScaleRate),
					top+(int)((view.Top-myContentBounds.Top)*fScaleRate),
					(int)(view.Width*fScaleRate)-1,
					(int)(view.Height*fScaleRate)-1);
			}
		}
	}
}
