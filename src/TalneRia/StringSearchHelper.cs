/*
 * Holds the state of a repeated text search: the pattern, a case flag and the last match position,
 * where -1 means nothing has been found yet.
 */
namespace TalneRia
{
	/// <summary>
	/// 查找帮助类
	/// </summary>
	public class StringSearchHelper
	{
		/// <summary>查找模式</summary>
		protected string strSearchString = null;
		/// <summary>最后一次查找到的位置</summary>
		protected int intLastPosition = -1;
		/// <summary>是否不区分大小写</summary>
		protected bool bolIgnoreCase = false;

		/// <summary>最后一次查找到的位置</summary>
		public int LastPosition
		{
			get{return intLastPosition;}
			set{intLastPosition = value;}
		}

		/// <summary>是否不区分大小写</summary>
		public bool IgnoreCase
		{
			get{return bolIgnoreCase;}
			set{bolIgnoreCase = value;}
		}

		/// <summary>查找模式</summary>
		public string SearchString
		{
			get{return strSearchString;}
			set
			{
				// Assigning the same pattern keeps the position so a search can continue; a
				// different pattern resets it to -1, which makes IsNewSearch true.
				if(strSearchString != value)
				{
					strSearchString = value;
					intLastPosition = -1;
				}
			}
		}

		/// <summary>本次查找是否为新查找</summary>
		public bool IsNewSearch
		{
			get{return intLastPosition == -1;}
		}
	}
}
