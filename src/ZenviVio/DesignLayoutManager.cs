using System;
using System.Drawing;

namespace ZenviVio
{
	/// <summary>
	/// Arranges the children of its parent container. Placed among the children it acts for the
	/// container; it shows only as an icon at design time and is hidden at runtime. The base
	/// manager leaves the children where they are.
	/// </summary>
	public class DesignLayoutManager : DesignRectangleElement
	{
		protected bool bolEnable = true;
		protected Image myIcon = null;

		public DesignLayoutManager()
		{
		}

		public override string TagName
		{
			get{ return "layoutmanager"; }
		}

		public override bool InvisibleAtRuntime
		{
			get{ return true; }
		}

		/// <summary>
		/// Arranges myParent's children.
		/// </summary>
		public virtual void Layout()
		{
		}

		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			if (DesignMode && myIcon != null
				&& e.IntersectsWithDrawRects(new Rectangle(e.ViewBounds.Location, myIcon.Size)))
				e.Graphics.DrawImage(myIcon, e.ViewBounds.Left, e.ViewBounds.Top, myIcon.Width, myIcon.Height);
		}
	}

	/// <summary>
	/// The layout manager a document uses for its top-level elements.
	/// </summary>
	public class DesignDocumentLayout : DesignLayoutManager
	{
		public override string TagName
		{
			get{ return "documentlayout"; }
		}
	}
}
