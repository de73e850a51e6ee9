using System.Drawing;
using System.Windows.Forms;

namespace PellaZo
{
	/// <summary>
	/// Colour picker of the border and back-colour commands: the standard colour dialog with the
	/// chosen colour as ColorValue.
	/// </summary>
	public class dlgColor : ColorDialog
	{
		public Color ColorValue
		{
			get{ return this.Color; }
			set{ this.Color = value; }
		}
	}
}
