/*
 * Declares toolbar callbacks: one draws a button within bounds using Graphics, one reacts to a
 * button.
 */
using System.Windows.Forms;
using System.Drawing;

namespace JalroRia
{
	public delegate void XDrawButtonHandler(XToolbar toolbar,XToolButton button,Rectangle ViewBounds,Graphics g);	
	public delegate void XToolbarHandler(XToolbar toolbar,XToolButton button);	
}
