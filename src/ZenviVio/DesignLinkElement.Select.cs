using System;
using System.Drawing;

namespace ZenviVio
{
	public partial class DesignLinkElement
	{
		/// <summary>
		/// Attaches end 1 (first) or end 2 to the element under the absolute point (x,y), or to
		/// nothing. The anchor keeps the point's offset from that element's top-left, and the
		/// element is highlighted.
		/// </summary>
		protected void SelectElement(bool first, int x, int y)
		{
			DesignElement element = MatchElement(x, y);
			Point anchor = Point.Empty;
			if (element != null)
			{
				Rectangle rect = element.AbsBounds;
				anchor = new Point(x - rect.Left, y - rect.Top);
				element.HightLight = true;
				element.Invalidate();
			}
			if (first)
			{
				myElement1 = element;
				myAnchor1 = anchor;
			}
			else
			{
				myElement2 = element;
				myAnchor2 = anchor;
			}
		}
	}
}
