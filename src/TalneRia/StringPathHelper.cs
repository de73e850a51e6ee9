using System;
using System.Collections;
using System.Text;

namespace TalneRia
{
	/// <summary>
	/// Paths made of names joined by a separator character, such as "a/b/c". A ".." segment
	/// stands for the parent level.
	/// </summary>
	public class StringPathHelper
	{
		protected char chrSpliter = '/';
		protected bool bolSupprotParent = true;

		public StringPathHelper(char Spliter)
		{
			chrSpliter = Spliter;
		}

		/// <summary>
		/// Whether ".." segments are resolved against the level before them.
		/// </summary>
		public bool SupprotParent
		{
			get { return bolSupprotParent; }
			set { bolSupprotParent = value; }
		}

		/// <summary>
		/// Path2 appended to Path1 ("a/b" + "c" gives "a/b/c"). A Path2 that starts with the
		/// separator stands alone. Empty segments are dropped; with SupportParent a ".." removes
		/// the segment before it ("a/b" + "../c" gives "a/c"), otherwise it is kept. Null parts
		/// count as "".
		/// </summary>
		public static string CombinePathString(string Path1, string Path2, char Spliter, bool SupportParent)
		{
			ArrayList list = new ArrayList();
			if(Path2 == null || Path2.Length == 0 || Path2[0] != Spliter)
				AddSegments(list, Path1, Spliter, SupportParent);
			AddSegments(list, Path2, Spliter, SupportParent);
			return JoinSegments(list, Spliter);
		}

		/// <summary>
		/// Combines the items in order, each one relative to the result so far; null items are
		/// skipped.
		/// </summary>
		public static string CombinePathString(IList myPaths, char Spliter, bool SupportParent)
		{
			string result = "";
			if(myPaths != null)
				foreach(object item in myPaths)
					if(item != null)
						result = CombinePathString(result, item.ToString(), Spliter, SupportParent);
			return result;
		}

		/// <summary>
		/// The path that leads from FromPath to ToPath: one ".." for each level to go up to the
		/// common start, then the rest of ToPath ("a/b" to "a/c/d" gives "../c/d"), so that
		/// CombinePathString(FromPath, result, Spliter, true) gives ToPath again. IgnoreCase
		/// compares segment names without case. Null ToPath gives null.
		/// </summary>
		public static string GetRelPathString(string FromPath, string ToPath, char Spliter, bool IgnoreCase)
		{
			if(ToPath == null) return null;
			string[] from = SplitPath(FromPath, Spliter);
			if(from == null) from = new string[0];
			string[] to = SplitPath(ToPath, Spliter);
			int common = 0;
			while(common < from.Length && common < to.Length
				&& string.Compare(from[common], to[common], IgnoreCase) == 0)
				common++;
			ArrayList list = new ArrayList();
			for(int i = common; i < from.Length; i++)
				list.Add("..");
			for(int i = common; i < to.Length; i++)
				list.Add(to[i]);
			return JoinSegments(list, Spliter);
		}

		/// <summary>
		/// The segments of the path, empty ones dropped; null gives null.
		/// </summary>
		public static string[] SplitPath(string strPath, char Spliter)
		{
			return StringAnalyseHelper.SaftSplit(strPath, Spliter);
		}

		private static void AddSegments(ArrayList list, string strPath, char Spliter, bool SupportParent)
		{
			if(strPath == null) return;
			foreach(string s in strPath.Split(Spliter))
			{
				if(s.Length == 0 || s == ".") continue;
				if(s == ".." && SupportParent && list.Count > 0 && (string)list[list.Count - 1] != "..")
					list.RemoveAt(list.Count - 1);
				else
					list.Add(s);
			}
		}

		private static string JoinSegments(ArrayList list, char Spliter)
		{
			StringBuilder sb = new StringBuilder();
			foreach(string s in list)
			{
				if(sb.Length > 0) sb.Append(Spliter);
				sb.Append(s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// URL helpers.
		/// </summary>
		public sealed class HttpPathHelper
		{
			private HttpPathHelper()
			{
			}

			/// <summary>
			/// Resolves strUrl against BaseUrl as a browser does ("http://h/a/b.xml" and "c.xml"
			/// give "http://h/a/c.xml"); an absolute strUrl comes back as it is. When BaseUrl is
			/// not an absolute URL the two are joined with "/".
			/// </summary>
			public static string Combine(string BaseUrl, string strUrl)
			{
				if(StringFormatHelper.IsBlankString(strUrl)) return BaseUrl;
				if(StringFormatHelper.IsBlankString(BaseUrl)) return strUrl;
				Uri baseUri;
				Uri result;
				if(Uri.TryCreate(BaseUrl, UriKind.Absolute, out baseUri)
					&& Uri.TryCreate(baseUri, strUrl, out result))
					return result.ToString();
				return BaseUrl.TrimEnd('/') + "/" + strUrl.TrimStart('/');
			}
		}
	}
}
