using System.Windows.Forms;

namespace TalvaRia
{
	/// <summary>
	/// Yes/no row, chosen in the grid's drop-down list.
	/// </summary>
	public class PropertyBooleanItem : PropertyListItem
	{
		/// <summary>
		/// True shows the values as "1"/"0" (their compact XML form), false as "True"/"False".
		/// </summary>
		public static bool CompressXML = true;

		public bool BooleanValue = false;

		private static string GetText(bool v)
		{
			if(CompressXML) return v ? "1" : "0";
			return v ? "True" : "False";
		}

		public override string DisplayValue
		{
			get { return GetText(BooleanValue); }
			set
			{
				BooleanValue = TalneRia.StringConvertHelper.ToBoolValue(value,BooleanValue);
				OnChanged();
			}
		}

		public override bool InitEditorControl(Control ctl)
		{
			ComboBox c = ctl as ComboBox;
			if(c==null) return false;
			c.Items.Clear();
			c.DropDownStyle = ComboBoxStyle.DropDownList;
			c.Items.Add(GetText(true));
			c.Items.Add(GetText(false));
			c.SelectedIndex = BooleanValue ? 0 : 1;
			return true;
		}

		public override bool ReadFromEditorControl(Control ctl)
		{
			ComboBox c = ctl as ComboBox;
			if(c==null || c.SelectedIndex<0) return false;
			bool v = (c.SelectedIndex==0);
			if(v==BooleanValue) return false;
			BooleanValue = v;
			OnChanged();
			return true;
		}
	}
}
