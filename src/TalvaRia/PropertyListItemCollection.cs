/*
 * Holds the property list's items and also acts as an IPropertyPackage. Each SetX call finds or
 * creates the item that has the given name and item type, then stores the value in it. Each GetX
 * call looks up that item without creating one and returns the caller's default when none is
 * found. New items are inserted at the front, so values written later appear above those written
 * earlier. Items created or added here get the collection's OwnerList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using TalneRia;

namespace TalvaRia {
	public class PropertyListItemCollection : CollectionBase,IPropertyPackage {
		/// <summary>
		/// Set to true by every CreateItem call, whether it reads or writes; nothing here clears
		/// it.
		/// </summary>
		public bool SetFlag = false;
		public bool AutoClearModifiedFlag = false;
		/// <summary>
		/// Set by most GetX calls, whether or not the value is found.
		/// </summary>
		public bool HasReadValue = false;
		public PropertyList OwnerList = null;

		/// <summary>
		/// Appends the item and gives it this collection's OwnerList.
		/// </summary>
		public void Add(PropertyListItem item) {
			InnerList.Add(item);
			item.OwnerList = OwnerList;
		}
		
		/// <summary>
		/// Removes only the first item with that keyword; no match leaves the list unchanged.
		/// </summary>
		public void Remove(string KeyWord) {
			for(int i=0;i<this.Count;i++) if(this[i].KeyWord == KeyWord) {
				RemoveAt(i);
				break;
			}
		}
		public int IndexOf(PropertyListItem item) {
			return InnerList.IndexOf(item);
		}
		/// <summary>
		/// Indexer
		/// </summary>
		public PropertyListItem this[int index] {
			get { return (PropertyListItem)InnerList[index]; }
		}
		/// <summary>
		/// Indexer
		/// </summary>
		public PropertyListItem this[string KeyWord] {
			// Returns the first item with that keyword, whatever its type, or null when none
			// matches. CreateItem also compares types, so a string item and an integer item can
			// share a name.
			get {
				foreach(PropertyListItem i in this) {
					if(i.KeyWord == KeyWord) return i;
				}
				return null;
			}
		}
		/// <summary>
		/// Clear Modified of keyWord
		/// </summary>
		public void ClearModified(string KeyWord) {
			// Clears only the first item with that keyword.
			foreach(PropertyListItem i in this) {
				if(i.KeyWord == KeyWord) {
					i.Modified = false;
					break;
				}
			}
		}
		/// <summary>
		/// Builds a new collection holding the same item objects and the same OwnerList, or returns
		/// null rather than an empty collection when nothing is modified.
		/// </summary>
		public PropertyListItemCollection GetModifiedItems() {
			ArrayList al = new ArrayList();
			foreach(PropertyListItem item in this) {
				if(item.Modified) al.Add(item);
			}
			if(al.Count>0) {
				PropertyListItemCollection returnPlic = new PropertyListItemCollection();
				returnPlic.InnerList.AddRange(al);
				returnPlic.OwnerList = OwnerList;
				return returnPlic;
			} else return null;
		}
		/// <summary>
		/// SetObject calls this after SaveProperties, so every item created there gets the bound
		/// object.
		/// </summary>
		public void SetOwnerObject(object obj) {
			foreach(PropertyListItem item in this) {
				item.OwnerObject = obj;
			}
		}
		/// <summary>
		/// An item matches only when both the key and its exact runtime type are equal, so a
		/// subclass instance does not match. A miss returns null when Create is false. Otherwise a
		/// new item is built through the type's parameterless constructor, named with vKey and put
		/// first. Two SetInteger("Width") calls share one item, while a later SetString("Width")
		/// adds a second.
		/// </summary>
		protected PropertyListItem CreateItem(string vKey,System.Type t,bool Create) {
			SetFlag = true;
			foreach(PropertyListItem item in this) {
				if(item.KeyWord==vKey && item.GetType().Equals(t)) return item;
			}
			if(!Create) return null;
			PropertyListItem Returnitem = (PropertyListItem)Activator.CreateInstance(t);
			Returnitem.KeyWord = vKey;
			Returnitem.DisplayName = vKey;
			Returnitem.OwnerList = OwnerList;
			this.InnerList.Insert(0,Returnitem);
			return Returnitem;
		}
		public bool HasModified() {
			foreach(PropertyListItem item in this) if(item.Modified) return true;
			return false;
		}

		/// <summary>
		/// Always true for this package.
		/// </summary>
		public bool FromUI {
			get { return true; }
		}

		public bool HasModified(string vName) {
			foreach(PropertyListItem item in this) if(item.Modified) return true;
			return false;
		}

		public byte GetByte(string vName,byte DefaultValue) {
			return 0;
		}

		public char GetChar(string vName,char DefaultValue) {
			return '\0';
		}

		/// <summary>
		/// Every GetX follows this pattern. A value stored under the same name but in another item
		/// type reads as the default: SetSingle stores a double item, so GetDouble finds it, but
		/// GetInteger does not.
		/// </summary>
		public bool GetBoolean(string vName,bool DefaultValue) {
			HasReadValue = true;
			PropertyBooleanItem item = (PropertyBooleanItem)this.CreateItem(vName,typeof(PropertyBooleanItem),false);
			if(item==null) return DefaultValue;
			else return item.BooleanValue;
		}

		public string GetString(string vName) {
			HasReadValue = true;
			PropertyStringItem item = (PropertyStringItem)this.CreateItem(vName,typeof(PropertyStringItem),false);
			if(item==null) return null;
			else return item.StringValue;
		}

		public int GetInteger(string vName,int DefaultValue) {
			HasReadValue = true;
			PropertyIntegerItem item = (PropertyIntegerItem)this.CreateItem(vName,typeof(PropertyIntegerItem),false);
			if(item==null) return DefaultValue;
			else return item.IntValue;
		}
		/// <summary>
		/// The float comes from a double item, narrowed by the cast.
		/// </summary>
		public float GetSingle(string vName,float DefaultValue) {
			HasReadValue = true;
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),false);
			if(item==null) return DefaultValue;
			else return (float)item.DblValue;
		}
		public double GetDouble(string vName,double DefaultValue) {
			HasReadValue = true;
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),false);
			if(item==null) return DefaultValue;
			else return item.DblValue;
		}
		/// <summary>
		/// Built from the stored double; new Decimal(double) throws OverflowException for values
		/// outside the decimal range.
		/// </summary>
		public decimal GetDecimal(string vName,decimal DefaultValue) {
			HasReadValue = true;
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),false);
			if(item==null) return DefaultValue;
			else return new Decimal(item.DblValue);
		}
		public DateTime GetDateTime(string vName,DateTime DefaultValue) {
			HasReadValue = true;
			PropertyDateTime item = (PropertyDateTime)this.CreateItem(vName,typeof(PropertyDateTime),false);
			if(item==null) return DefaultValue;
			else return item.dtmValue;
		}
		public Color GetColor(string vName,Color DefaultValue) {
			HasReadValue = true;
			PropertyColorItem item = (PropertyColorItem)this.CreateItem(vName,typeof(PropertyColorItem),false);
			if(item==null) return DefaultValue;
			else return item.Color;
		}
		public byte[] GetBinary(string vName) {
			HasReadValue = true;
			PropertyBinaryItem item = (PropertyBinaryItem)this.CreateItem(vName,typeof(PropertyBinaryItem),false);
			if(item==null) return null;
			else return item.bsValue;
		}
		/// <summary>
		/// Returns a new ValueTextCollection built from the item's dic, or null when the item is
		/// missing.
		/// </summary>
		public ValueTextCollection GetValueTextCollection(string vName) {
			HasReadValue = true;
			PropertyDictionaryItem item = (PropertyDictionaryItem)this.CreateItem(vName,typeof(PropertyDictionaryItem),false);
			if(item!=null) 
				return new ValueTextCollection(item.dic);
			else
				return null;
		}
		public string GetLongString(string vName) {
			return GetString(vName);
		}
		/// <summary>
		/// The stored number is converted to DefaultValue's enum type, not the stored EnumType, so
		/// DefaultValue must not be null even when the item exists: stored 2 becomes the value 2 of
		/// that type.
		/// </summary>
		public Enum GetEnum(string vName,Enum DefaultValue) {
			HasReadValue = true;
			PropertyEnumItem item = (PropertyEnumItem)this.CreateItem(vName,typeof(PropertyEnumItem),false);
			if(item==null) return DefaultValue;
			else {
				return (Enum)Enum.ToObject(DefaultValue.GetType(),item.IntValue);
			}
		}
		public Font GetFont(string vName,Font DefaultValue) {
			HasReadValue = true;
			PropertyFontItem item = (PropertyFontItem)this.CreateItem(vName,typeof(PropertyFontItem),false);
			if(item==null) return DefaultValue;
			else return item.Font;
		}

		/// <summary>
		/// Every SetX creates its item when missing and overwrites the value, with DefaultValue not
		/// consulted. A byte is stored in an integer item and a char as a one-character string.
		/// </summary>
		public void SetByte(string vName,byte vValue,byte DefaultValue) {
			PropertyIntegerItem item = (PropertyIntegerItem)this.CreateItem(vName,typeof(PropertyIntegerItem),true);
			item.IntValue = (int)vValue;
		}
		public void SetChar(string vName,char vValue,char DefaultValue) {
			PropertyStringItem item = (PropertyStringItem)this.CreateItem(vName,typeof(PropertyStringItem),true);
			item.StringValue = vValue.ToString();
		}
		public void SetBoolean(string vName,bool vValue,bool DefaultValue) {
			PropertyBooleanItem item = (PropertyBooleanItem)this.CreateItem(vName,typeof(PropertyBooleanItem),true);
			item.BooleanValue = vValue;
		}
		public void SetString(string vName,string vValue) {
			PropertyStringItem item = (PropertyStringItem)this.CreateItem(vName,typeof(PropertyStringItem),true);
			item.StringValue = vValue;
		}
		public void SetInteger(string vName,int vValue,int DefaultValue) {
			PropertyIntegerItem item = (PropertyIntegerItem)this.CreateItem(vName,typeof(PropertyIntegerItem),true);
			item.IntValue = vValue;
		}
		public void SetSingle(string vName,float vValue,float DefaultValue) {
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),true);
			item.DblValue = vValue;
		}
		public void SetDouble(string vName,double vValue,double DefaultValue) {
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),true);
			item.DblValue = vValue;
		}
		/// <summary>
		/// Stored as a double, which can lose decimal digits.
		/// </summary>
		public void SetDecimal(string vName,decimal vValue,decimal DefaultValue) {
			PropertyDoubleItem item = (PropertyDoubleItem)this.CreateItem(vName,typeof(PropertyDoubleItem),true);
			item.DblValue = Decimal.ToDouble(vValue);
		}

		public void SetDateTime(string vName,DateTime vValue,DateTime DefaultValue) {
			PropertyDateTime item = (PropertyDateTime)this.CreateItem(vName,typeof(PropertyDateTime),true);
			item.dtmValue = vValue;
		}
		public void SetColor(string vName,Color vValue,Color DefaultValue) {
			PropertyColorItem item = (PropertyColorItem)this.CreateItem(vName,typeof(PropertyColorItem),true);
			item.Color = vValue;
		}
		public void SetBinary(string vName,byte[] vValue) {
			PropertyBinaryItem item = (PropertyBinaryItem)this.CreateItem(vName,typeof(PropertyBinaryItem),true);
			item.bsValue = vValue;
		}
		/// <summary>
		/// Stores a new ValueTextCollection built from vValue.
		/// </summary>
		public void SetValueTextCollection(string vName,ValueTextCollection vValue) {
			PropertyDictionaryItem item = (PropertyDictionaryItem)this.CreateItem(vName,typeof(PropertyDictionaryItem),true);
			item.dic = new ValueTextCollection(vValue);
		}
		public void SetLongString(string vName,string vValue) {
			SetString(vName,vValue);
		}
		/// <summary>
		/// Keeps the enum's type and its Convert.ToInt32 number; vValue must not be null.
		/// </summary>
		public void SetEnum(string vName,Enum vValue,Enum DefaultValue) {
			PropertyEnumItem item = (PropertyEnumItem)this.CreateItem(vName,typeof(PropertyEnumItem),true);
			item.EnumType = vValue.GetType();
			item.IntValue = Convert.ToInt32(vValue);
		}
		public void SetFont(string vName,Font vValue,Font DefaultValue) {
			PropertyFontItem item = (PropertyFontItem)this.CreateItem(vName,typeof(PropertyFontItem),true);
			item.Font = vValue;
		}
	}
}
