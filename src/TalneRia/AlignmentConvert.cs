using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalneRia
{
	/// <summary>
	/// Converts TalneRia.ContentAlignment to and from the GDI+ and WinForms alignments.
	/// Justify has no counterpart there and maps like Left.
	/// </summary>
	public sealed class AlignmentConvert
	{
		private AlignmentConvert()
		{
		}

		/// <summary>
		/// Left (and Justify) to Near, Center to Center, Right to Far.
		/// </summary>
		public static StringAlignment ToStringAlignment(ContentAlignment vAlign)
		{
			if(vAlign == ContentAlignment.Center) return StringAlignment.Center;
			if(vAlign == ContentAlignment.Right) return StringAlignment.Far;
			return StringAlignment.Near;
		}

		/// <summary>
		/// Near to Left, Center to Center, Far to Right.
		/// </summary>
		public static ContentAlignment ToContentAlignment(StringAlignment vAlign)
		{
			if(vAlign == StringAlignment.Center) return ContentAlignment.Center;
			if(vAlign == StringAlignment.Far) return ContentAlignment.Right;
			return ContentAlignment.Left;
		}

		public static HorizontalAlignment ToHorizontalAlignment(ContentAlignment vAlign)
		{
			if(vAlign == ContentAlignment.Center) return HorizontalAlignment.Center;
			if(vAlign == ContentAlignment.Right) return HorizontalAlignment.Right;
			return HorizontalAlignment.Left;
		}
	}
}
