/*
 * A property-grid row holding a Font: its text is the FontConverter invariant form, and the "..."
 * button picks a new font in the font dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TalvaRia
{
	/// <summary>
	/// Font row: shows the font as text; the "..." button opens the font dialog.
	/// </summary>
	public class PropertyFontItem : PropertyListItem
	{
		public Font Font = null;

		public override string DisplayValue
		{
			get
			{
				if(Font==null) return "";
				// The invariant form keeps the text independent of the current culture.
				return new FontConverter().ConvertToInvariantString(Font);
			}
			set
			{
				Font = (Font)new FontConverter().ConvertFromInvariantString(value);
				OnChanged();
			}
		}

		public override bool HasCustomEdit
		{
			get { return true; }
		}

		public override bool CustomEdit()
		{
			using(FontDialog dlg = new FontDialog())
			{
				if(Font!=null) dlg.Font = Font;
				// Cancel returns false before OnChanged, so Font stays as it was and the grid is
				// not repainted.
				if(dlg.ShowDialog()!=DialogResult.OK) return false;
				Font = dlg.Font;
			}
			OnChanged();
			return true;
		}
	}
}
