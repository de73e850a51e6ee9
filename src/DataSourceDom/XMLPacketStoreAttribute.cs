using System;

namespace DataSourceDom
{
	/// <summary>
	/// Marks a property with the name it is stored under and its default value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class XMLPacketStoreAttribute : Attribute
	{
		private string strName = null;
		private object myDefaultValue = null;

		public XMLPacketStoreAttribute(string name)
		{
			strName = name;
		}

		public XMLPacketStoreAttribute(string name, object defaultValue)
		{
			strName = name;
			myDefaultValue = defaultValue;
		}

		public string Name
		{
			get { return strName; }
		}

		public object DefaultValue
		{
			get { return myDefaultValue; }
		}
	}
}
