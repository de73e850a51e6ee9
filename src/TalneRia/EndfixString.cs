/*
 * Holds a text split at the first Spliter character into a Value and a trimmed Endfix suffix, and
 * ToString joins them again.
 */
using System;

namespace TalneRia
{
	public class EndfixString
	{
		private string strEndfix=null;
		public char Spliter
		{
			get
			{
				return(this.chrSpliter);
			}
			set
			{
				chrSpliter=value;
			}
		}



		public string Endfix
		{
			get
			{
				return(strEndfix);
			}
			set
			{
				strEndfix=value;
				// A whitespace-only suffix becomes null, so HasEndfix stays false for it.
				if(strEndfix!=null)
				{
					strEndfix=strEndfix.Trim();
					if(strEndfix.Length==0) strEndfix=null;
				}
			}
		}

		public void LowerEndfix()
		{
			if(strEndfix!=null) strEndfix=strEndfix.ToLower();
		}

		public void UpperEndfix()
		{
			if(strEndfix!=null) strEndfix=strEndfix.ToUpper();
		}

		public bool HasEndfix
		{
			get
			{
				return(strEndfix!=null);
			}
		}

		private string strValue=null;
		public string Value
		{
			get
			{
				return(strValue);
			}
			set
			{
				strValue=value;
			}
		}

		public override string ToString()
		{
			// Value is not trimmed: with ':' as Spliter, "abc: x " comes back as "abc:x".
			if(strEndfix==null)return(strValue);
			else return(strValue+chrSpliter+strEndfix);
		}

		public EndfixString()
		{
		}

		public EndfixString(string vText)
		{
			SetString(vText);
		}
		/// <summary>
		/// The initializer runs before any constructor body, so ':' is the splitter unless the
		/// two-argument constructor replaces it before splitting.
		/// </summary>
		private char chrSpliter=':';
		public EndfixString(string vText,char vSpliter)
		{
			chrSpliter=vSpliter;
			SetString(vText);
		}

		public void SetString(string vText)
		{
			strEndfix=null;
			strValue=null;
			if(vText!=null)
			{
				int p=vText.IndexOf(chrSpliter);
				if(p>=0)
				{
					strValue=vText.Substring(0,p);
					strEndfix=vText.Substring(p+1);
					strEndfix=strEndfix.Trim();
					if(strEndfix.Length==0)strEndfix=null;
				}
				else strValue=vText;
			}
		}
	}
}
