using System;
using System.IO;
using System.Text;

namespace DataSourceDom
{
	/// <summary>
	/// A forward cursor over a text, for the source parser. Past the end Peek and Read give '\0'.
	/// </summary>
	public class StringParser
	{
		protected string strText = "";
		protected int intPosition = 0;

		public void SetText(string text)
		{
			strText = text == null ? "" : text;
			intPosition = 0;
		}

		public void Load(string fileName, Encoding encoding)
		{
			SetText(File.ReadAllText(fileName, encoding));
		}

		public bool EOF
		{
			get { return intPosition >= strText.Length; }
		}

		public char Peek
		{
			get { return EOF ? '\0' : strText[intPosition]; }
		}

		public char Read()
		{
			char c = Peek;
			MoveNext();
			return c;
		}

		public void MoveNext()
		{
			MoveStep(1);
		}

		public void MoveStep(int step)
		{
			intPosition = Math.Max(0, Math.Min(strText.Length, intPosition + step));
		}

		public void SkipWhiteSpace()
		{
			while (!EOF && char.IsWhiteSpace(Peek))
				intPosition++;
		}

		/// <summary>
		/// True when the text goes on with s (ordinal); consume moves past it.
		/// </summary>
		public bool NextWith(string s, bool consume)
		{
			if (intPosition + s.Length > strText.Length || string.CompareOrdinal(strText, intPosition, s, 0, s.Length) != 0)
				return false;
			if (consume)
				intPosition += s.Length;
			return true;
		}

		/// <summary>
		/// The rest of the line; the line break is consumed but not returned.
		/// </summary>
		public string ReadToLineEnd()
		{
			int index = strText.IndexOfAny(new char[] { '\r', '\n' }, intPosition);
			if (index < 0)
				index = strText.Length;
			string result = strText.Substring(intPosition, index - intPosition);
			intPosition = index;
			NextWith("\r", true);
			NextWith("\n", true);
			return result;
		}

		/// <summary>
		/// The text up to s (or to the end); stops before s.
		/// </summary>
		public string ReadUntil(string s)
		{
			int index = strText.IndexOf(s, intPosition, StringComparison.Ordinal);
			if (index < 0)
				index = strText.Length;
			string result = strText.Substring(intPosition, index - intPosition);
			intPosition = index;
			return result;
		}

		/// <summary>
		/// A word (letters, digits, '_') or else one character; "" at the end.
		/// </summary>
		public string ReadSymbol()
		{
			int start = intPosition;
			while (!EOF && (char.IsLetterOrDigit(Peek) || Peek == '_'))
				intPosition++;
			if (intPosition == start)
				MoveNext();
			return strText.Substring(start, intPosition - start);
		}

		public static string RemoveWhitespace(string s)
		{
			if (s == null)
				return null;
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
				if (!char.IsWhiteSpace(c))
					sb.Append(c);
			return sb.ToString();
		}
	}
}
