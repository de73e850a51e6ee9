using System;
using System.Collections;
using System.Collections.Specialized;

namespace TalneRia
{
	/// <summary>
	/// Splits strings into parts: name/value lists, lines, variable markers, paths.
	/// </summary>
	public sealed class StringAnalyseHelper
	{
		private StringAnalyseHelper()
		{
		}

		/// <summary>
		/// Reads "name1=value1;name2=value2" (ItemSpliter ';', ValueSpliter '='). A value runs to
		/// the end of its item, so it may hold the value separator; an item without one gets "".
		/// Blank items are skipped, names are trimmed, values kept as they are. LowerCaseName
		/// lower-cases the names. Returns null when the text holds no item.
		/// </summary>
		public static NameValueCollection AnalyseNameValueList(string strText, char ItemSpliter, char ValueSpliter, bool LowerCaseName)
		{
			if(strText == null) return null;
			NameValueCollection myValues = new NameValueCollection();
			foreach(string item in strText.Split(ItemSpliter))
			{
				string name;
				string value;
				if(SplitItem(item, ValueSpliter, LowerCaseName, out name, out value))
					myValues[name] = value;
			}
			if(myValues.Count == 0) return null;
			return myValues;
		}

		/// <summary>
		/// Same format as AnalyseNameValueList, added to an existing dictionary (StringDictionary
		/// keeps its keys lower-case anyway).
		/// </summary>
		public static void AnalyseNameValueDictionary(StringDictionary myValues, string strText, char ItemSpliter, char ValueSpliter, bool LowerCaseName)
		{
			if(myValues == null || strText == null) return;
			foreach(string item in strText.Split(ItemSpliter))
			{
				string name;
				string value;
				if(SplitItem(item, ValueSpliter, LowerCaseName, out name, out value))
					myValues[name] = value;
			}
		}

		private static bool SplitItem(string item, char ValueSpliter, bool LowerCaseName, out string name, out string value)
		{
			name = null;
			value = null;
			if(item.Trim().Length == 0) return false;
			int index = item.IndexOf(ValueSpliter);
			if(index < 0)
			{
				name = item.Trim();
				value = "";
			}
			else
			{
				name = item.Substring(0, index).Trim();
				value = item.Substring(index + 1);
			}
			if(LowerCaseName) name = name.ToLower();
			return true;
		}

		/// <summary>
		/// Splits at CR LF, CR or LF. RemoveBlank drops lines that hold only white space. Null
		/// gives null.
		/// </summary>
		public static string[] GetLines(string strText, bool RemoveBlank)
		{
			if(strText == null) return null;
			string[] lines = strText.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			if(!RemoveBlank) return lines;
			ArrayList list = new ArrayList();
			foreach(string line in lines)
				if(StringFormatHelper.HasContent(line)) list.Add(line);
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Cuts the text at the markers into text, name, text, name, ..., text: even indexes hold
		/// plain text, odd ones the names found between StartMark and EndMark (markers dropped).
		/// "a[%x%]b" with "[%", "%]" gives {"a", "x", "b"}; text without markers gives {text}.
		/// A start marker without its end marker stays plain text. Never null.
		/// </summary>
		public static string[] AnalyseVariableString(string strText, string StartMark, string EndMark)
		{
			ArrayList list = new ArrayList();
			if(strText == null) strText = "";
			int pos = 0;
			while(true)
			{
				int start = strText.IndexOf(StartMark, pos);
				int end = start < 0 ? -1 : strText.IndexOf(EndMark, start + StartMark.Length);
				if(end < 0)
				{
					list.Add(strText.Substring(pos));
					break;
				}
				list.Add(strText.Substring(pos, start - pos));
				list.Add(strText.Substring(start + StartMark.Length, end - start - StartMark.Length));
				pos = end + EndMark.Length;
			}
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// The text before the first Spliter; the whole text when there is none; "" for null.
		/// </summary>
		public static string GetPreString(string strText, string Spliter)
		{
			if(strText == null) return "";
			int index = strText.IndexOf(Spliter);
			return index < 0 ? strText : strText.Substring(0, index);
		}

		/// <summary>
		/// The text after the first Spliter; "" when there is none or for null.
		/// </summary>
		public static string GetAfterString(string strText, string Spliter)
		{
			if(strText == null) return "";
			int index = strText.IndexOf(Spliter);
			return index < 0 ? "" : strText.Substring(index + Spliter.Length);
		}

		/// <summary>
		/// Splits at Spliter and drops empty parts; null gives null.
		/// </summary>
		public static string[] SaftSplit(string strText, char Spliter)
		{
			if(strText == null) return null;
			ArrayList list = new ArrayList();
			foreach(string s in strText.Split(Spliter))
				if(s.Length > 0) list.Add(s);
			return (string[])list.ToArray(typeof(string));
		}
	}
}
