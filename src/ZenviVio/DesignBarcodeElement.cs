using System;
using System.Drawing;
using PeltaRio;

namespace ZenviVio
{
	/// <summary>
	/// A barcode of its text in the client area. With AutoWidth the width follows the bars.
	/// </summary>
	public class DesignBarcodeElement : DesignRectangleElement
	{
		protected BarCodeStyleConst intBarCodeStyle = BarCodeStyleConst.Code128C;
		protected string strText = null;
		protected bool bolAutoWidth = true;

		public DesignBarcodeElement()
		{
		}

		/// <summary>
		/// The text to encode; outside design mode the document may turn it into runtime text.
		/// </summary>
		public virtual string Text
		{
			get
			{
				if (myOwnerDocument.DesignMode)
					return strText;
				return myOwnerDocument.ToRuntimeText(this, strText);
			}
			set
			{
				strText = value;
				UIPropertyChange();
			}
		}

		/// <summary>
		/// A drawer for the style holding the current text, or null when there is nothing to draw.
		/// </summary>
		protected BarCodeBase CreateDrawer(Rectangle rect)
		{
			BarCodeBase drawer = BarCodeBase.Create(intBarCodeStyle);
			if (drawer == null) return null;
			drawer.Text = Text;
			drawer.Bounds = rect;
			if (!drawer.CheckText()) return null;
			return drawer;
		}

		public override bool RefreshSize(Graphics g)
		{
			if (bolAutoWidth)
			{
				BarCodeBase drawer = CreateDrawer(ClientRectangle);
				if (drawer != null)
					SetClientSize(drawer.PreferredWidth, -1);
			}
			return true;
		}

		protected override void CustomDraw(DesignPaintEventArgs e)
		{
			Rectangle rect = ClientRectangle;
			rect.Offset(e.ViewBounds.Location);
			if (!e.IntersectsWithDrawRects(rect)) return;
			BarCodeBase drawer = CreateDrawer(rect);
			if (drawer != null)
				drawer.DrawBarCode(e.Graphics, rect, drawer.Text);
		}
	}
}
