/*
 * Holds one attribute as a name/value pair in public fields and computes derived views of its
 * value, such as an XSL expression following an "xsl:" prefix.
 */
using System;

namespace EllaZo
{
	/// <summary>
	/// Summary description for HTMLAttribute.
	/// </summary>
	public class HTMLAttribute
	{
		public string Name ;
		//!!!直接赋值不要用属性方式，避免自动进入的判断，例如风格赋值的时候,区分OuterHTML时候区分了
		//<option sql='1'>1</option>' <option sql='2'>2</option>'的语句
		public string Value ;

		public string FixValue 
		{
			// Only CRLF pairs are removed; a lone \r or \n stays in the result.
			get{ return Value != null && Value.IndexOf("\r\n") >=0 ? Value.Replace("\r\n","") : Value;}
		}

		public bool IsXSLAttribute
		{
			get
			{ 
				return Value != null && Value.StartsWith("xsl:");
			}
		}

		public string XSLSource
		{
			get
			{ 
				if( Value != null && Value.StartsWith("xsl:"))
				{
					string sTemp = Value.Substring(4);
					return sTemp.IndexOf("\r\n") >=0 ? sTemp.Replace("\r\n","") : sTemp;
				}
				return null;
			}
		}
	}
}
