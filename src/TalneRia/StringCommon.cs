using System;

namespace TalneRia
{
	/// <summary>
	/// String operations that never throw on out-of-range arguments.
	/// </summary>
	public sealed class StringCommon
	{
		private StringCommon()
		{
		}

		/// <summary>
		/// The part of the text from StartIndex, at most Length characters, clipped to the text:
		/// ("abc", 1, 10) gives "bc", a start past the end gives "". Null gives null.
		/// </summary>
		public static string SafeSubstring(string strText, int StartIndex, int Length)
		{
			if(strText == null) return null;
			if(StartIndex < 0)
			{
				Length += StartIndex;
				StartIndex = 0;
			}
			if(StartIndex >= strText.Length || Length <= 0) return "";
			if(Length > strText.Length - StartIndex) Length = strText.Length - StartIndex;
			return strText.Substring(StartIndex, Length);
		}
	}
}
