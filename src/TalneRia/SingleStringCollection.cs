using System.Collections.Specialized;

namespace TalneRia
{
	/// <summary>
	/// A plain list of strings (StringValueItemCollection holds name/value pairs).
	/// </summary>
	public class SingleStringCollection : StringCollection
	{
		public SingleStringCollection()
		{
		}

		/// <summary>
		/// Removes the null, empty and white-space-only strings.
		/// </summary>
		public void RemoveBlankString()
		{
			for (int i = this.Count - 1; i >= 0; i--)
				if (this[i] == null || this[i].Trim().Length == 0)
					this.RemoveAt(i);
		}

		public string[] ToArray()
		{
			string[] items = new string[this.Count];
			this.CopyTo(items, 0);
			return items;
		}
	}
}
