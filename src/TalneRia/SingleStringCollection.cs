using System.Collections;

namespace TalneRia
{
	/// <summary>
	/// A list of strings in which each string is held only once.
	/// </summary>
	public class SingleStringCollection
	{
		private ArrayList myItems = new ArrayList();

		/// <summary>
		/// Appends the string unless the list holds it already.
		/// </summary>
		public void Add(string vText)
		{
			if (!myItems.Contains(vText))
				myItems.Add(vText);
		}

		/// <summary>
		/// Removes null, empty and white-space strings.
		/// </summary>
		public void RemoveBlankString()
		{
			for (int i = myItems.Count - 1; i >= 0; i--)
			{
				string s = (string)myItems[i];
				if (s == null || s.Trim().Length == 0)
					myItems.RemoveAt(i);
			}
		}

		public string[] ToArray()
		{
			return (string[])myItems.ToArray(typeof(string));
		}
	}
}
