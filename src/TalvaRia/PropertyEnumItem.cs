/*
 * Enumeration row that keeps its value as an Int32, turning it to and from member names through
 * DisplayValue and filling the drop-down list with the enum's names, read back by parsing the
 * chosen name.
 */
using System;
using System.Windows.Forms;

namespace TalvaRia
{
	/// <summary>
	/// Enumeration row, chosen by name in the grid's drop-down list; the value is kept as Int32.
	/// </summary>
	public class PropertyEnumItem : PropertyListItem
	{
		public Type EnumType = null;
		public int IntValue = 0;

		public override string DisplayValue
		{
			get
			{
				if(EnumType!=null)
				{
					// GetName gives null for a number that no member has, so the number itself is
					// shown.
					string name = Enum.GetName(EnumType,Enum.ToObject(EnumType,IntValue));
					if(name!=null) return name;
				}
				return IntValue.ToString();
			}
			set
			{
				if(EnumType!=null && value!=null)
				{
					// Case is ignored; a text that names no member throws, and IntValue stays as
					// it was.
					IntValue = Convert.ToInt32(Enum.Parse(EnumType,value.Trim(),true));
					OnChanged();
				}
			}
		}

		public override bool InitEditorControl(Control ctl)
		{
			ComboBox c = ctl as ComboBox;
			if(c==null || EnumType==null) return false;
			c.Items.Clear();
			c.DropDownStyle = ComboBoxStyle.DropDownList;
			c.Items.AddRange(Enum.GetNames(EnumType));
			// A value with no name gives -1 here, so nothing is selected.
			c.SelectedIndex = c.Items.IndexOf(DisplayValue);
			return true;
		}

		public override bool ReadFromEditorControl(Control ctl)
		{
			ComboBox c = ctl as ComboBox;
			if(c==null || EnumType==null || c.SelectedIndex<0) return false;
			int v = Convert.ToInt32(Enum.Parse(EnumType,(string)c.SelectedItem));
			// Picking the same value returns false, so EndEditorControl leaves Modified unset.
			if(v==IntValue) return false;
			IntValue = v;
			OnChanged();
			return true;
		}
	}
}
