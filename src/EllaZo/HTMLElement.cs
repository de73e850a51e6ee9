using System;
using System.Collections;

namespace EllaZo
{
	/// <summary>
	/// An HTML element: its tag name and its attributes (names compare ignoring case).
	/// </summary>
	public abstract class HTMLElement
	{
		protected ArrayList myAttributes = new ArrayList();

		public abstract string TagName
		{
			get;
		}

		/// <summary>
		/// The text the element shows; a plain element has none.
		/// </summary>
		public virtual string InnerText
		{
			get
			{
				return "";
			}
		}

		private HTMLAttribute FindAttribute(string name)
		{
			foreach (HTMLAttribute attr in myAttributes)
				if (string.Compare(attr.Name, name, true) == 0)
					return attr;
			return null;
		}

		/// <summary>
		/// The value, or null when the attribute is missing.
		/// </summary>
		public string GetAttribute(string name)
		{
			HTMLAttribute attr = FindAttribute(name);
			return attr == null ? null : attr.Value;
		}

		public void SetAttribute(string name, string value)
		{
			HTMLAttribute attr = FindAttribute(name);
			if (attr == null)
			{
				attr = new HTMLAttribute();
				attr.Name = name;
				myAttributes.Add(attr);
			}
			attr.Value = value;
		}

		public bool HasAttribute(string name)
		{
			return FindAttribute(name) != null;
		}

		public void RemoveAttribute(string name)
		{
			HTMLAttribute attr = FindAttribute(name);
			if (attr != null)
				myAttributes.Remove(attr);
		}

		/// <summary>
		/// An HTML boolean attribute: true when present, whatever its value.
		/// </summary>
		public bool GetBoolAttribute(string name)
		{
			return HasAttribute(name);
		}

		public void SetBoolAttribute(string name, bool value)
		{
			if (value)
				SetAttribute(name, name);
			else
				RemoveAttribute(name);
		}
	}
}
