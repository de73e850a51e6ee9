using System;
using System.Collections;
using System.Text;

namespace TalneRia
{
	/// <summary>
	/// Tests and reshapes strings. Null in gives null out for the reshaping methods.
	/// </summary>
	public sealed class StringFormatHelper
	{
		private StringFormatHelper()
		{
		}

		/// <summary>
		/// True when the text holds at least one character that is not white space.
		/// </summary>
		public static bool HasContent(string strText)
		{
			if(strText == null) return false;
			foreach(char c in strText)
				if(!char.IsWhiteSpace(c)) return true;
			return false;
		}

		/// <summary>
		/// True for null, "" or white space only.
		/// </summary>
		public static bool IsBlankString(string strText)
		{
			return !HasContent(strText);
		}

		/// <summary>
		/// True for null or "".
		/// </summary>
		public static bool IsEmpty(string strText)
		{
			return strText == null || strText.Length == 0;
		}

		/// <summary>
		/// True when the text contains a white-space character.
		/// </summary>
		public static bool HasBlank(string strText)
		{
			if(strText == null) return false;
			foreach(char c in strText)
				if(char.IsWhiteSpace(c)) return true;
			return false;
		}

		/// <summary>
		/// Each line break (CR LF, CR or LF) becomes one space.
		/// </summary>
		public static string ToSingleLine(string strText)
		{
			if(strText == null) return null;
			return strText.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
		}

		/// <summary>
		/// Splits the text into groups of GroupLength characters joined by a space, with a line
		/// break after every LineGroups groups. ("ABCDEFGH", 2, 2) gives "AB CD" NewLine "EF GH".
		/// </summary>
		public static string GroupFormatString(string strText, int GroupLength, int LineGroups)
		{
			if(strText == null || GroupLength <= 0) return strText;
			StringBuilder sb = new StringBuilder();
			int group = 0;
			for(int i = 0; i < strText.Length; i += GroupLength)
			{
				if(group > 0)
				{
					if(LineGroups > 0 && group % LineGroups == 0)
						sb.Append(Environment.NewLine);
					else
						sb.Append(' ');
				}
				sb.Append(strText, i, Math.Min(GroupLength, strText.Length - i));
				group++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Removes every white-space character.
		/// </summary>
		public static string RemoveBlank(string strText)
		{
			if(strText == null) return null;
			StringBuilder sb = new StringBuilder(strText.Length);
			foreach(char c in strText)
				if(!char.IsWhiteSpace(c)) sb.Append(c);
			return sb.ToString();
		}

		public static string RemoveChar(string strText, char vChar)
		{
			if(strText == null) return null;
			return strText.Replace(vChar.ToString(), "");
		}

		/// <summary>
		/// As XPath normalize-space: trimmed, each run of white space made one space.
		/// </summary>
		public static string NormalizeSpace(string strText)
		{
			if(strText == null) return null;
			StringBuilder sb = new StringBuilder(strText.Length);
			bool blank = false;
			foreach(char c in strText)
			{
				if(char.IsWhiteSpace(c))
					blank = true;
				else
				{
					if(blank && sb.Length > 0) sb.Append(' ');
					blank = false;
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Pads every string of the list (null counts as "") with PadChar up to the longest
		/// length plus ExtLength, counted in GB2312 bytes so a Chinese character counts as two,
		/// and returns that longest length (without ExtLength).
		/// </summary>
		public static int FixStringByteLength(IList myList, int ExtLength, char PadChar)
		{
			Encoding enc = Encoding.GetEncoding(936);
			int max = 0;
			foreach(object item in myList)
			{
				int len = item == null ? 0 : enc.GetByteCount(item.ToString());
				if(len > max) max = len;
			}
			int padLength = enc.GetByteCount(PadChar.ToString());
			for(int i = 0; i < myList.Count; i++)
			{
				string s = myList[i] == null ? "" : myList[i].ToString();
				int len = enc.GetByteCount(s);
				if(len < max + ExtLength)
					s = s + new string(PadChar, (max + ExtLength - len) / padLength);
				myList[i] = s;
			}
			return max;
		}
	}
}
