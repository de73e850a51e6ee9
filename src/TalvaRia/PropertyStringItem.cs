/*
 * Defines two item kinds that hold string values. PropertyStringItem keeps free text; when
 * ListItems has entries it edits through a typeable combo box filled with them, and otherwise it
 * uses the base editor. PropertyStringListItem keeps pairs of shown text and stored value. Its
 * DisplayValue and SelectedIndex translate between the text shown and StringValue. Its combo box
 * commits the chosen entry's value or, in DropDown style, the typed text.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace TalvaRia {
	public class PropertyStringItem : PropertyStringItemBase {
		public string StringValue = "";
		public string[] ListItems = null;

		public override string DisplayValue {
			get { return StringValue; }
			// Stores the text and calls OnChanged.
			set {
				StringValue = value;
				OnChanged();
			}
		}
		public override bool InitEditorControl(Control ctl) {
			// With no list entries the base editor decides; otherwise only a combo box is
			// accepted, so PropertyList, which offers the text box first, ends up with the combo.
			if(ListItems==null || ListItems.Length==0) return base.InitEditorControl (ctl);
			else {
				ComboBox c = ctl as ComboBox;
				if(c==null) return false;
				c.Items.Clear();
				c.Items.AddRange(ListItems);
				// DropDown lets the user type values that are not in the list.
				c.DropDownStyle=ComboBoxStyle.DropDown;
				c.Text = StringValue;
				return true;
			}
		}
	}

	public class PropertyStringListItem : PropertyListItem {
		private class ListItem {
			public string Text;
			public string Value;
			public ListItem(string txt,string v){
				Text = txt; Value = v;
			}
			public override string ToString() {
				return Text;
			}
		}
		private ArrayList myItems = new ArrayList();

		public ArrayList Items {
			get { return myItems; }
			set { myItems = value; }
		}
		public void Clear() {
			myItems.Clear();
		}
		/// <summary>
		/// vText is shown in the combo and vValue is stored in StringValue.
		/// </summary>
		public void AddItem(string vText,string vValue) {
			this.myItems.Add(new ListItem(vText,vValue));
		}
		/// <summary>
		/// Each string serves as both text and value; null leaves the list empty.
		/// </summary>
		public void SetItems(string[] strItems) {
			this.myItems.Clear();
			if(strItems!=null) {
				for(int i=0;i<strItems.Length;i++) myItems.Add(new ListItem(strItems[i],strItems[i]));
			}
		}
		public string StringValue = "";
		public override string DisplayValue {
			get {
				// With an entry ("Red","1"), StringValue "1" shows "Red" and "9" shows "9".
				foreach(ListItem li in myItems) if(li.Value==StringValue) return li.Text;
				return StringValue;
			}
			set {
				// Text matching an entry stores that entry's value; unknown text is stored as it
				// is.
				foreach(ListItem li in myItems) if(li.Text==value) {
					StringValue = li.Value;
					return;
				}
				StringValue = value;
			}
		}

		public int SelectedIndex {
			get {
				// Index of the first entry whose value matches, or -1; an out-of-range set is
				// ignored.
				foreach(ListItem li in myItems) if(li.Value==StringValue) return myItems.IndexOf(li);
				return -1;
			}
			set {
				if(value>=0 && value<myItems.Count) StringValue = ((ListItem)myItems[value]).Value;
			}
		}

		public override bool InitEditorControl(Control ctl) {
			ComboBox c = ctl as ComboBox;
			if(c!=null) {
				c.Items.Clear();
				c.DropDownStyle=ComboBoxStyle.DropDown;
				c.Items.AddRange(myItems.ToArray());
				// -1 leaves no entry selected, and the stored value is then shown as typed text.
				c.SelectedIndex = SelectedIndex;
				if(c.SelectedIndex<0) c.Text = this.StringValue;
				return true;
			} else return false;
		}
		/// <summary>
		/// Returns true only when StringValue changes: to the selected entry's value or, with no
		/// selection in DropDown style, to the typed text.
		/// </summary>
		public override bool ReadFromEditorControl(Control ctl) {
			ComboBox c = ctl as ComboBox;
			if(c!=null) {
				ListItem item = c.SelectedItem as ListItem;
				if(item!=null) {
					if(StringValue != item.Value) {
						StringValue = item.Value;
						OnChanged();
						Modified = true;
						return true;
					}
				} else if(c.DropDownStyle==ComboBoxStyle.DropDown && StringValue!=c.Text) {
					StringValue = c.Text;
					OnChanged();
					Modified = true;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Offers no custom button edit.
		/// </summary>
		public override bool CustomEdit() {
			return false;
		}
	}
}
