using System.Drawing;
namespace JalroRia
{
	/// <summary>
	/// Font类的Helper类型
	/// </summary>
	public sealed class FontHelper
	{
		/// <summary>
		/// 返回一组布尔值它所代表的字型类型
		/// </summary>
		/// <param name="Bold">是否有粗体</param>
		/// <param name="Italic">是否有斜体</param>
		/// <param name="Underline">是否有下划线</param>
		/// <returns>字形类型</returns>
		public static FontStyle GetFontStyle(bool Bold, bool Italic, bool Underline)
		{
			// FontStyle is a flags enum whose Regular value is 0. Each true argument ORs in its
			// own bit, so all false gives Regular and all true combines every style.
			FontStyle f = FontStyle.Regular;
			if(Bold) f |= FontStyle.Bold;
			if(Italic) f |= FontStyle.Italic;
			if(Underline) f |= FontStyle.Underline;
			return f;
		}

		/// <summary>
		/// 返回一组布尔值它所代表的字型类型
		/// </summary>
		/// <param name="Bold">是否有粗体</param>
		/// <param name="Italic">是否有斜体</param>
		/// <param name="Underline">是否有下划线</param>
		/// <param name="Strikeout">是否有删除线</param>
		/// <returns>字形类型</returns>
		public static FontStyle GetFontStyle(bool Bold, bool Italic, bool Underline, bool Strikeout)
		{
			// The same as the three-argument overload, plus the Strikeout bit.
			FontStyle f = FontStyle.Regular;
			if(Bold) f |= FontStyle.Bold;
			if(Italic) f |= FontStyle.Italic;
			if(Underline) f |= FontStyle.Underline;
			if(Strikeout) f |= FontStyle.Strikeout;
			return f;
		}

		/// <summary>
		/// 判断字形的组成中是否含有粗体方式
		/// </summary>
		/// <param name="intStyle">字形类型</param>
		/// <returns>如果有则为真否则为假</returns>
		public static bool IsBold(FontStyle intStyle)
		{
			// Masks out a single bit and compares it with that bit, so other styles set alongside
			// Bold do not change the result.
			return ((int)intStyle & (int)FontStyle.Bold) == (int)FontStyle.Bold;
		}

		/// <summary>
		/// 判断字形的组成中是否含有斜体方式
		/// </summary>
		/// <param name="intStyle">字形类型</param>
		/// <returns>如果有则为真否则为假</returns>
		public static bool IsItalic(FontStyle intStyle)
		{
			return ((int)intStyle & (int)FontStyle.Italic) == (int)FontStyle.Italic;
		}

		/// <summary>
		/// 判断字形的组成中是否有下划线方式
		/// </summary>
		/// <param name="intStyle">字形类型</param>
		/// <returns>如果有则为真否则为假</returns>
		public static bool IsUnderline(FontStyle intStyle)
		{
			return ((int)intStyle & (int)FontStyle.Underline) == (int)FontStyle.Underline;
		}

		/// <summary>
		/// 判断字形的组成中是否有删除线方式
		/// </summary>
		/// <param name="intStyle">字形类型</param>
		/// <returns>如果有则为真否则为假</returns>
		public static bool IsStrikeout(FontStyle intStyle)
		{
			return ((int)intStyle & (int)FontStyle.Strikeout) == (int)FontStyle.Strikeout;
		}

		/// <summary>
		/// The private constructor keeps this a static-only helper that is never instantiated.
		/// </summary>
		private FontHelper(){}
	}
}
