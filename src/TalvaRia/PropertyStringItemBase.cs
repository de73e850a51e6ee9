using System.Windows.Forms;

namespace TalvaRia
{
	/// <summary>
	/// Row edited as text in the grid's TextBox; reads back the text of a TextBox or a ComboBox
	/// through DisplayValue.
	/// </summary>
	public abstract class PropertyStringItemBase : PropertyListItem
	{
		public override bool InitEditorControl(Control ctl)
		{
			TextBox t = ctl as TextBox;
			if(t==null) return false;
			t.Text = DisplayValue;
			return true;
		}

		/// <summary>
		/// Text the row cannot take leaves the value as it was and returns false.
		/// </summary>
		public override bool ReadFromEditorControl(Control ctl)
		{
			if(!(ctl is TextBox) && !(ctl is ComboBox)) return false;
			string old = DisplayValue;
			DisplayValue = ctl.Text;
			return DisplayValue!=old;
		}
	}
}
