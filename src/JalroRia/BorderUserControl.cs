using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	/// <summary>
	/// UserControl with a border that reports every change of its scroll position, from the
	/// scroll bars, the wheel or code, through a plain Scroll event.
	/// </summary>
	public class BorderUserControl : UserControl
	{
		/// <summary>
		/// Raised after the view scrolled; the event args are null.
		/// </summary>
		public new event EventHandler Scroll;

		protected virtual void OnScroll()
		{
			if(Scroll!=null) Scroll(this,null);
		}

		/// <summary>
		/// Reports a scroll made from outside, e.g. by setting AutoScrollPosition.
		/// </summary>
		public void InnerOnScroll()
		{
			OnScroll();
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			OnScroll();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Point p = AutoScrollPosition;
			base.OnMouseWheel(e);
			if(p!=AutoScrollPosition) OnScroll();
		}

		/// <summary>
		/// Client point to view point: adds the distance scrolled.
		/// </summary>
		public Point ClientPointToView(Point p)
		{
			return new Point(p.X-AutoScrollPosition.X,p.Y-AutoScrollPosition.Y);
		}

		/// <summary>
		/// Mouse position in client coordinates.
		/// </summary>
		public Point ClientMousePosition
		{
			get { return PointToClient(Control.MousePosition); }
		}

		public void SetHScroll(bool Visible)
		{
			HScroll = Visible;
		}

		public void SetVScroll(bool Visible)
		{
			VScroll = Visible;
		}
	}
}
