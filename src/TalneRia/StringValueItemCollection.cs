/*
 * Extends NameValueCollection with a line-based key=value text form, XML attribute import and
 * export, typed lookups and cloning. ParseString and FromXML clear the collection before filling
 * it, while CopyDataFrom overwrites matching keys and keeps the rest. Lookups by name go through
 * KeyIndex, a linear scan using case-sensitive string equality, not the collection's own key
 * comparer.
 */
namespace TalneRia
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Collections.Specialized;
	using System.Text;

	/// <summary>
	/// 字符串键-值集合
	/// </summary>
	public class StringValueItemCollection:NameValueCollection, ICloneable
	{
		/// <summary>可能包含的Tag参数</summary>
		public object Tag = null;

		/// <summary>
		/// 获取对象的文本形式
		/// </summary>
		/// <returns>结果</returns>
		public override string ToString()
		{
			StringBuilder myStr = new StringBuilder();
			for(int i=0;i<this.Count;i++)
			{
				if(i > 0)
					myStr.Append("\r\n");
				// Get(i) joins several values stored under one key with commas, so such a key
				// comes out as a single line.
				myStr.Append(GetKey(i) + "=" + Get(i));
			}
			return myStr.ToString();
		}
		
		/// <summary>
		/// 解析字符串为对象
		/// </summary>
		/// <param name="strText">字符串</param>
		public void ParseString(string strText)
		{
			this.Clear();
			if(strText == null) return;
			StringReader myReader = new StringReader(strText);			
			string txt = myReader.ReadLine();
			while(txt != null)
			{
				int p = txt.IndexOf('=');
				// p > 0 skips lines without '=' or starting with it; only the first '=' splits, so
				// "a=b=c" stores key a with value "b=c". Entries whose trimmed key or value is
				// empty are dropped, and a later line with the same key replaces the earlier one.
				if(p > 0)
				{
					string name = txt.Substring(0,p).Trim();
					string svalue = txt.Substring(p+1).Trim();
					if(name.Length > 0 && svalue.Length > 0)					
						this.Set(name,svalue);
				}
				txt = myReader.ReadLine();
			}
			myReader.Close();
		}

		/// <summary>
		/// 从另外文本拷贝数据
		/// </summary>
		/// <param name="values">文本</param>
		/// <returns>是否成功</returns>
		public virtual bool CopyDataFrom(NameValueCollection values)
		{
			for(int i=0;i<values.Count;i++)
				base.Set(values.GetKey(i),values[i]);
			return true;
		}

		/// <summary>
		/// 获取指定键的值
		/// </summary>
		/// <param name="strKey">键</param>
		/// <returns>索引</returns>
		public int KeyIndex(string strKey)
		{
			// Returns the first index whose key matches exactly, or -1.
			for(int i=0;i<this.Count;i++)
				if(this.GetKey(i) == strKey) return i;
			return -1;
		}

		/// <summary>
		/// 获取指定名的字符串值
		/// </summary>
		/// <param name="strName">名称</param>
		/// <returns>值</returns>
		public string GetStringValue(string strName)
		{
			int p = KeyIndex(strName);
			if(p >= 0)
				return Get(p);
			else
				return "";
		}

		/// <summary>
		/// 获取指定名的整数值
		/// </summary>
		/// <param name="strName">名称</param>
		/// <returns>值</returns>
		public int GetIntegerValue(string strName)
		{
			int p = KeyIndex(strName);
			// A missing key gives 0, the same default that is passed to the conversion.
			if(p >= 0)
				return StringConvertHelper.ToInt32Value(Get(p),0);
			else
				return 0;
		}

		/// <summary>
		/// 设置指定名的字符串值
		/// </summary>
		/// <param name="strName">名称</param>
		/// <param name="strValue">值</param>
		public void SetValue(string strName,string strValue)
		{
			this.Set(strName,strValue);
		}

		/// <summary>
		/// 获取指定名的字符串值
		/// </summary>
		/// <param name="strName">名称</param>
		/// <returns>值</returns>
		public string GetValue(string strName)
		{
			return this.Get(strName);
		}

		/// <summary>
		/// 是否包含指定名称的键
		/// </summary>
		/// <param name="strName">名称</param>
		/// <returns>是否包含</returns>
		public bool Contains(string strName)
		{
			return (KeyIndex(strName) >= 0);
		}

		/// <summary>
		/// 克隆当前对象
		/// </summary>
		/// <returns>副本对象</returns>
		public virtual object  Clone()
		{
			// The copy is a plain StringValueItemCollection, and Tag is not carried over.
			StringValueItemCollection result = new StringValueItemCollection();
			result.CopyDataFrom(this);
			return result;
		}

		/// <summary>
		/// Each attribute name becomes a key; whatever was in the collection before is removed
		/// first.
		/// </summary>
		public virtual void FromXML(System.Xml.XmlElement myElement)
		{
			this.Clear();
			if(myElement != null)
			{
				foreach(XmlAttribute attr in myElement.Attributes)
				{
					this.Set(attr.Name,attr.Value);
				}
			}
		}

		public virtual void ToXML(System.Xml.XmlElement myElement)
		{
			if(myElement != null)
			{
				for(int i=0;i<Count;i++)
				{
					// Attributes already on the element stay; ones with the same name are
					// overwritten.
					myElement.SetAttribute(this.GetKey(i),this.Get(i));
				}
			}
		}
	}
}
