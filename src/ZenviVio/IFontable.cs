/*
 * Contract for objects exposing a settable font and text color.
 */
using System.Drawing;

namespace ZenviVio
{
	public interface IFontable
	{
		Font Font
		{
			get;
			set;
		}
		Color TextColor
		{
			get;
			set;
		}
	}

}
