namespace TalneRia
{
	using System;
	using System.Collections;

	/// <summary>
	/// 值与文本对的集合
	/// </summary>
	public class ValueTextCollection:CollectionBase,ICloneable
	{
		/// <summary>
		/// 合并两个集合
		/// </summary>
		/// <param name="vs">另一个集合</param>
		public void Union(ValueTextCollection vs)
		{
			// Items whose Value matches get vs's Text. New Values are appended in vs's order.
			foreach(ValueTextItem v in vs)
			{
				Set(v.Value,v.Text);
			}
		}

		/// <summary>
		/// 增加一个单值对
		/// </summary>
		/// <param name="vText">单值对文本</param>
		public void Add(string vText)
		{
			// Value and Text are the same string, so lookups by either will find the item.
			ValueTextItem x = new ValueTextItem();
			x.Value = vText;
			x.Text = vText;
			InnerList.Add(x);
		}

		/// <summary>
		/// 增加一个键值对
		/// </summary>
		/// <param name="vValue">键</param>
		/// <param name="vText">值</param>
		public void Add(string vValue,string vText)
		{
			// Duplicates are not checked; lookups by Value then find the first of them.
			ValueTextItem x = new ValueTextItem();
			x.Value = vValue;
			x.Text = vText;
			InnerList.Add(x);
		}

		/// <summary>
		/// 设置指定键的值
		/// </summary>
		/// <param name="vValue">键</param>
		/// <param name="vText">值</param>
		public void Set(string vValue,string vText)
		{
			// Updates the first item with this Value in place, or appends a new one. Any caller
			// holding that item sees the new Text.
			ValueTextItem x = this[vValue];
			if(x == null)
			{
				x = new ValueTextItem();
				x.Value = vValue;
				InnerList.Add(x);
			}
			x.Text = vText;
		}
		
		/// <summary>
		/// 获取指定索引的键值对
		/// </summary>
		public ValueTextItem this[int index]
		{
			get{return (ValueTextItem)InnerList[index];}
		}
		
		/// <summary>
		/// 获取指定键的值对
		/// </summary>
		/// <param name="vValue"></param>
		/// <returns></returns>
		public ValueTextItem this[string vValue]
		{
			get
			{
				// Linear scan with ordinal equality; a null argument matches an item whose Value
				// is null.
				foreach(ValueTextItem v in this)
				{
					if(v.Value == vValue)
						return v;
				}
				return null;
			}
		}

		/// <summary>
		/// 获取指定文本的值对
		/// </summary>
		/// <param name="vText">文本</param>
		/// <returns>值对</returns>
		public ValueTextItem GetItemByText(string vText)
		{
			foreach(ValueTextItem v in this)
			{
				if(v.Text == vText)
					return v;
			}
			return null;
		}

		/// <summary>
		/// 移去指定
		/// </summary>
		/// <param name="item">值对</param>
		public void Remove(ValueTextItem item)
		{
			InnerList.Remove(item);
		}
		
		/// <summary>
		/// 移去指定Value的值对
		/// </summary>
		/// <param name="vValue">Value</param>
		public void Remove(string vValue)
		{
			// Only the first match is removed; a duplicate added with Add remains.
			ValueTextItem v = this[vValue];
			if(v != null)
				InnerList.Remove(v);
		}

		/// <summary>
		/// 获取指定Value的Text
		/// </summary>
		/// <param name="vValue">Value</param>
		/// <returns></returns>
		public string GetText(string vValue)
		{
			foreach(ValueTextItem v in this)
			{
				if(v.Value == vValue)
					return v.Text;
			}
			return null;
		}

		/// <summary>
		/// 获取指定Text的Value
		/// </summary>
		/// <param name="vText">Text</param>
		/// <returns></returns>
		public string GetValue(string vText)
		{
			foreach(ValueTextItem v in this)
			{
				if(v.Text == vText)
					return v.Value;
			}
			return null;
		}

		/// <summary>
		/// 是否包含指定的Value
		/// </summary>
		/// <param name="vValue">Value</param>
		/// <returns>是否含有</returns>
		public bool ContainsValue(string vValue)
		{
			return (this[vValue] != null);
		}
		
		/// <summary>
		/// 是否包含指定Text
		/// </summary>
		/// <param name="vText">Text</param>
		/// <returns>是否含有</returns>
		public bool ContainsText(string vText)
		{
			return (GetItemByText(vText) != null);
		}

		/// <summary>
		/// 是否包含指定Value的值对
		/// </summary>
		/// <param name="item">值对</param>
		/// <returns>是否含有</returns>
		public bool Contains(ValueTextItem item)
		{
			return InnerList.Contains(item);
		}

		/// <summary>
		/// 获取全部的Value
		/// </summary>
		public string[]  Values
		{
			get{
				// Returns null rather than an empty array when the collection is empty.
				if(Count == 0) return null;
				string[] strs= new string[Count];
				for(int i=0;i<Count;i++)
					strs[i] = ((ValueTextItem)InnerList[i]).Value;
				return strs;
			}
		}

		/// <summary>
		/// 获取全部的Text
		/// </summary>
		public string[]  Texts
		{
			get
			{
				if(Count == 0)return null;
				string[] strs = new string[Count];
				for(int i=0;i<Count;i++)
					strs[i] = ((ValueTextItem)InnerList[i]).Text;
				return strs;
			}
		}

		/// <summary>
		/// 将值与文本拷贝到另一个对象中
		/// </summary>
		/// <param name="cols">目标</param>
		public void CopyTo(ValueTextCollection cols)
		{
			// A null target is ignored. Items are appended to what the target already holds, and
			// new item objects are made so the two collections share none.
			if(cols != null)
			{
				ValueTextItem x;
				foreach(ValueTextItem v in this)
				{
					x = new ValueTextItem();
					x.Value = v.Value;
					x.Text = v.Text;
					cols.InnerList.Add(x);
				}
			}
		}

		/// <summary>
		/// 将值与文本拷贝到当前对象中
		/// </summary>
		/// <param name="cols">源</param>
		public void CopyFrom(ValueTextCollection cols)
		{
			// Appends copies without clearing, so calling this twice duplicates every item.
			if(cols != null)
			{
				ValueTextItem x;
				foreach(ValueTextItem v in cols)
				{
					x = new ValueTextItem();
					x.Value = v.Value;
					x.Text = v.Text;
					InnerList.Add(x);
				}
			}
		}

		/// <summary>
		/// 克隆当前对象
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The clone holds its own item objects, so editing an item's Text does not affect this
			// collection.
			ValueTextCollection cols = new ValueTextCollection();
			this.CopyTo(cols);
			return cols;
		}

		public ValueTextCollection()
		{ 
		}
		
		public ValueTextCollection(ValueTextCollection cols)
		{
			// A null source leaves the new collection empty.
			CopyFrom(cols);
		}

		/// <summary>
		/// 值与文本结构
		/// </summary>
		public class ValueTextItem
		{
			/// <summary>
			/// 值
			/// </summary>
			public string Value;
			/// <summary>
			/// 文本
			/// </summary>
			public string Text;		
		}
	}
}
