/*
 * Static helpers that join a sequence of strings or key/value pairs into one string with
 * separators, built in a StringBuilder. Each method returns null for a null collection, and the
 * two key/value forms also return null for an empty one.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;


namespace TalneRia
{
	public sealed class StringArrayHelper
	{
		private StringArrayHelper()
		{
		}
		/// <summary>
		/// 重组字符串,成为多行格式. 
		/// </summary>
		/// <param name="myStrs"></param>
		/// <param name="RemoveBlankLine">去空行</param>
		/// <returns></returns>
		public static string ConcatLines(IEnumerable myStrs,bool RemoveBlankLine)
		{
			if(myStrs==null)return null;
			StringBuilder sb=new StringBuilder();
			// Each element is cast to string, so a non-string element throws; null elements are
			// skipped, and so are blank ones when RemoveBlankLine is set, as judged by
			// StringFormatHelper.HasContent.
			foreach(string s in myStrs)
			{
				if(s!=null)
				{
					if(!RemoveBlankLine ||
						StringFormatHelper.HasContent(s)
						){
						if(sb.Length>0)sb.Append(Environment.NewLine);
						sb.Append(s);
					}
				}
			}
			return sb.ToString();
		}
		/// <summary>
		/// 连接字符.
		/// </summary>
		/// <param name="myStrs"></param>
		/// <param name="strSpliter"></param>
		/// <returns></returns>
		public static string Concat(IEnumerable myStrs,string strSpliter)
		{
			if(myStrs==null)return null;
			StringBuilder sb=new StringBuilder();
			foreach(string s in myStrs)
			{
				// The separator depends on the text built so far, so leading empty or null strings
				// add none: {"", "a", "b"} with "," gives "a,b".
				if(sb.Length > 0   && strSpliter!=null)sb.Append(strSpliter);
				sb.Append(s);
			}
			return sb.ToString();
		}
		/// <summary>
		/// 连接字符.
		/// </summary>
		/// <param name="myStrs"></param>
		/// <param name="strBigSpliter"></param>
		/// <param name="strSmallSpliter"></param>
		/// <returns></returns>
		public static string Concat(IEnumerable myStrs,string strBigSpliter,string strSmallSpliter)
		{
			if(myStrs==null)return null;
			StringBuilder sb=new StringBuilder();
			int szTag=0;
			foreach(string s in myStrs)
			{
				// The separator before item n alternates: odd n gets strSmallSpliter and even n
				// gets strBigSpliter, so {a,b,c,d} with ";" and "=" gives "a=b;c=d".
				if(szTag > 0  )
				{
					if(szTag % 2 == 0)
					{
						sb.Append(strBigSpliter);
					}else
					{
						sb.Append(strSmallSpliter);
					}
				}
			

				sb.Append(s);
				szTag++;
			}
			return sb.ToString();
		}
		/// <summary>
		/// 连接字符并加标记.
		/// </summary>
		/// <param name="myStrs"></param>
		/// <param name="Mark"></param>
		/// <param name="strSpliter"></param>
		/// <returns></returns>
		public static string ConcatMark(IEnumerable myStrs,string Mark,string strSpliter)
		{
			if(myStrs==null)return null;
			StringBuilder sb=new StringBuilder();
			foreach(string s in myStrs)
			{
				if(s!=null)
				{
					// Null elements are skipped; with Mark "'" and splitter ",", the strings a and
					// b give 'a','b'.
					if(sb.Length > 0 )sb.Append(strSpliter);
					if(Mark!=null)sb.Append(Mark);
					sb.Append(s);
					if(Mark!=null)sb.Append(Mark);
				}
				
			}
			return sb.ToString();
		}
		/// <summary>
		/// 连接键和值.
		/// </summary>
		/// <param name="myValues"></param>
		/// <param name="ItemSpliter"></param>
		/// <param name="ValueSpliter"></param>
		/// <returns></returns>
		public static string Concat(NameValueCollection myValues,char ItemSpliter,char ValueSpliter)
		{
			if(myValues==null || myValues.Count==0)return null;
			StringBuilder sb=new StringBuilder();
			for(int szi=0;szi<myValues.Count;szi++)
			{
				if(szi > 0 )sb.Append(ItemSpliter);
				sb.Append(myValues.GetKey(szi));
				sb.Append(ValueSpliter);
				// Keys and values are written as given, so a null key or value appears as nothing
				// between the separators.
				sb.Append(myValues[szi]);
			}
			return sb.ToString();
		}
		public static string Concat(StringDictionary myValues,char ItemSpliter,char ValueSpliter)
		{
			if(myValues==null || myValues.Count==0)return null;
			StringBuilder sb=new StringBuilder();
			int szo=0;
			// StringDictionary keys come out lower-cased, in the dictionary's own enumeration
			// order.
			foreach(string s in myValues.Keys)
			{
				if(szo > 0 )sb.Append(ItemSpliter);
				sb.Append(s);
				sb.Append(ValueSpliter);
				sb.Append(myValues[s]);
				szo++;
			}
			return sb.ToString();

		}

	}	
}
