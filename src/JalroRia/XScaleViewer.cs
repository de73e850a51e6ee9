using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// Thumbnail of a document drawn in the bound control, with a frame over the part the view
	/// shows; pressing or dragging the mouse moves that part.
	/// </summary>
	public class XScaleViewer : VirtualControlBase
	{
		private Point myScrollPosition = Point.Empty;
		private Point myScrollPosFix = Point.Empty;
		private Size myDocumentSize = Size.Empty;
		private Size myViewSize = Size.Empty;
		private float fScaleRate = 1f;
		private Image myImage = null;

		/// <summary>
		/// Raised when the mouse moved the view; ScrollPosition holds the new position.
		/// </summary>
		public event EventHandler ScollPositionChanged;

		/// <summary>
		/// Scroll offset of the view (positive).
		/// </summary>
		public Point ScrollPosition
		{
			get { return myScrollPosition; }
			set
			{
				myScrollPosition = value;
				Invalidate();
			}
		}

		/// <summary>
		/// View position of the document content's top left corner.
		/// </summary>
		public Point ScrollPosFix
		{
			get { return myScrollPosFix; }
			set { myScrollPosFix = value; }
		}

		public Size DocumentSize
		{
			get { return myDocumentSize; }
			set { myDocumentSize = value; }
		}

		/// <summary>
		/// Size of the visible part of the view.
		/// </summary>
		public Size ViewSize
		{
			get { return myViewSize; }
			set { myViewSize = value; }
		}

		/// <summary>
		/// Thumbnail pixels per document pixel, set by RefreshScale.
		/// </summary>
		public float ScaleRate
		{
			get { return fScaleRate; }
		}

		public Image Image
		{
			get { return myImage; }
			set { myImage = value; }
		}

		/// <summary>
		/// Fits DocumentSize into the bound control.
		/// </summary>
		public void RefreshScale()
		{
			Size client = ClientSize;
			if(myDocumentSize.Width<=0 || myDocumentSize.Height<=0 || client.Width<=0 || client.Height<=0)
			{
				fScaleRate = 1f;
				return;
			}
			fScaleRate = Math.Min((float)client.Width/myDocumentSize.Width,(float)client.Height/myDocumentSize.Height);
		}

		protected override void HandlePaint(Graphics g,Rectangle ClipRectangle)
		{
			if(myImage!=null) g.DrawImage(myImage,0,0,myImage.Width,myImage.Height);
			Rectangle frame = new Rectangle(
				(int)((myScrollPosition.X-myScrollPosFix.X)*fScaleRate),
				(int)((myScrollPosition.Y-myScrollPosFix.Y)*fScaleRate),
				(int)(myViewSize.Width*fScaleRate),
				(int)(myViewSize.Height*fScaleRate));
			using(Pen p = new Pen(Color.Red,2))
			{
				g.DrawRectangle(p,frame);
			}
		}

		protected override void HandleMouseDown(int x,int y,MouseButtons Button)
		{
			if(Button==MouseButtons.Left) MoveViewTo(x,y);
		}

		protected override void HandleMouseMove(int x,int y,MouseButtons Button)
		{
			if(Button==MouseButtons.Left) MoveViewTo(x,y);
		}

		/// <summary>
		/// Centres the view on the thumbnail point (x,y).
		/// </summary>
		private void MoveViewTo(int x,int y)
		{
			ScrollPosition = new Point(
				myScrollPosFix.X+(int)(x/fScaleRate)-myViewSize.Width/2,
				myScrollPosFix.Y+(int)(y/fScaleRate)-myViewSize.Height/2);
			if(ScollPositionChanged!=null) ScollPositionChanged(this,null);
		}
	}
}
