/*
 * Reads a string sequentially through one cursor that each read method advances. ReadTo,
 * ReadDouble, ReadChar and ReadString consume text from the cursor, PeekChar looks without moving,
 * and EOF reports when the cursor is at or past the end. A null text leaves the length at -1, so
 * EOF is true at once and reads return null, NaN, '\0' or "".
 */
using System;
using System.Text;
using System.Globalization;

namespace TalneRia
{	
	/// <summary>
	/// SubStringReader 表式子串解析器
	/// </summary>
	public class SubStringReader
	{
		private string strText = null;
		private int intLen = -1;
		private int intPosition = 0;

		/// <summary>
		/// 构造SubStringReader对象
		/// </summary>
		/// <param name="vText">要解析的字符串</param>
		public SubStringReader(string vText)
		{
			strText = vText;
			intPosition = 0;
			if(vText != null)
				intLen = vText.Length;
		}
		
		/// <summary>
		/// 获取解析器是否解析到字符串尾
		/// </summary>
		public bool EOF
		{
			get{return (intPosition >= intLen);}
		}


		/// <summary>
		/// 从当前位置读取到一个指定字符
		/// </summary>
		/// <param name="vChar">指定字符</param>
		/// <returns>读取到的字符串</returns>
		public string ReadTo(char vChar)
		{
			int p=0;
			if(intPosition < intLen)
			{
				p = strText.IndexOf(vChar,intPosition);
				// Without the delimiter the rest of the text is returned. The cursor then moves
				// past the delimiter: reading ',' from 0 in "ab,cd" gives "ab" and leaves the
				// cursor at 3.
				if(p == -1) p = strText.Length;
				string res = strText.Substring(intPosition,p-intPosition);
				intPosition = p+1;
				return res;
			}
			else
				return null;
		}

		/// <summary>
		/// 从当前位置读取一个浮点数，直到遇到非数字，或非'.'，或第二个'.'为止
		/// </summary>
		/// <returns>浮点数</returns>
		public double ReadDouble()
		{
			StringBuilder str= new StringBuilder();
			while(intPosition < intLen)
			{
				char c = strText[intPosition];
				// Only the first '.' is taken and no sign is read: "12.5.3" yields 12.5 and leaves
				// the cursor on the second '.'.
				if(char.IsNumber(c) || (c=='.' && str.ToString().IndexOf('.') < 0))
				{
					str.Append(c);
					intPosition ++;
				}
				else
				{
					break;
				}
			}
			// When nothing was read the result is NaN, not 0.
			if(str.Length > 0)
				return Convert.ToDouble(str.ToString(), CultureInfo.InvariantCulture);
			else
				return double.NaN;
		}

		/// <summary>
		/// 预读当前位置字符
		/// </summary>
		/// <returns></returns>
		public char PeekChar
		{
			get
			{
				if(intPosition < intLen)
					return Convert.ToChar(strText[intPosition]);
				else 
					return '\0';
			}
		}

		/// <summary>
		/// 读取当前字符，并移动到下一位置
		/// </summary>
		/// <returns>字符</returns>
		public char ReadChar()
		{
			if(intPosition < intLen)
				return strText[intPosition++];
			// The cursor still moves past the end, so EOF stays true.
			intPosition++;
			return '\0';
		}

		/// <summary>
		/// 从当前位置读到一个字符串，直到当前字符不属于指定字符集
		/// </summary>
		/// <param name="strIncludeChar">指定字符集</param>
		/// <returns>读到的字符串</returns>
		public string ReadString(string strIncludeChar)
		{
			StringBuilder str = new StringBuilder();
			while(intPosition < intLen)
			{
				char c = strText[intPosition];
				// strIncludeChar must be non-null whenever input remains; an empty set reads
				// nothing and returns "".
				if(strIncludeChar.IndexOf(c)>=0)
				{
					str.Append(c);
					intPosition ++;
				}
				else
				{
					break;
				}
			}
			return str.ToString();
		}
	}
}
