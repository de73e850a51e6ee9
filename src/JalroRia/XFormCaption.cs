/*
 * A top-docked strip that drags its containing form with the mouse and toggles the form between
 * normal and maximized on double-click. Mouse down records the grab point, mouse move shifts the
 * form once the drag threshold is passed, and mouse up ends the drag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalroRia
{
	public class XFormCaption : Control
	{
		protected bool bolMouseDrag = false;
		protected bool bolStartDrag = false;
		protected int intLastX = 0;
		protected int intLastY = 0;

		#region Construction 

		public XFormCaption()
		{
			Dock = DockStyle.Top;
		}

		#endregion

		#region Overridden Methods 

		protected override void OnMouseDown(MouseEventArgs e)
		{
			bolMouseDrag = true;
			bolStartDrag = false;
			intLastX = e.X;
			intLastY = e.Y;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (bolMouseDrag)
			{
				// Dragging starts only once the pointer moves SystemInformation.DragSize in either
				// axis, so jitter during a click or double-click leaves the form still.
				if (!bolStartDrag)
				    if ((Math.Abs(e.X-intLastX)>=SystemInformation.
					DragSize.Width) ||
					(Math.Abs(e.Y-intLastY)>=SystemInformation.
					DragSize.Height))
					    bolStartDrag = true;

				if (bolStartDrag)
				{
					// e.X is relative to this control, which moves with the form, so the fixed
					// grab point works: grab at 10, move to 14, the form shifts 4 and the pointer
					// is back at 10.
					int intDiffX = e.X-intLastX;
					int intDiffY = e.Y-intLastY;
					Form frmForm = FindForm();
					if (frmForm != null)
					{
						Point ptLoc = frmForm.Location;
						ptLoc.Offset(intDiffX, intDiffY);
						frmForm.Location = ptLoc;
					}
				}
			
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			bolMouseDrag = false;
			bolStartDrag = false;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			Form frmForm = FindForm();
			// A minimized form is left unchanged.
			if (frmForm != null)
				if (frmForm.WindowState == FormWindowState.Normal)
					frmForm.WindowState=FormWindowState.Maximized;
				else if (frmForm.WindowState == FormWindowState.Maximized)
					frmForm.WindowState=FormWindowState.Normal;
		}

		#endregion
	}
}
