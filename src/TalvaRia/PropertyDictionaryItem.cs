using System.Text;
using TalneRia;

namespace TalvaRia
{
	/// <summary>
	/// Row holding a list of value-text pairs, edited in frmEditListItem through the "..." button.
	/// DisplayValue writes the pairs as "value=text;value=text".
	/// </summary>
	public class PropertyDictionaryItem : PropertyListItem
	{
		public ValueTextCollection dic = new ValueTextCollection();

		public override string DisplayValue
		{
			get
			{
				if(dic==null) return "";
				StringBuilder sb = new StringBuilder();
				foreach(ValueTextCollection.ValueTextItem item in dic)
				{
					if(sb.Length>0) sb.Append(';');
					sb.Append(item.Value);
					sb.Append('=');
					sb.Append(item.Text);
				}
				return sb.ToString();
			}
			set
			{
				ValueTextCollection cols = new ValueTextCollection();
				if(value!=null)
				{
					foreach(string pair in value.Split(';'))
					{
						if(pair.Length==0) continue;
						int index = pair.IndexOf('=');
						if(index<0) cols.Add(pair);
						else cols.Add(pair.Substring(0,index),pair.Substring(index+1));
					}
				}
				dic = cols;
				OnChanged();
			}
		}

		public override bool HasCustomEdit
		{
			get { return true; }
		}

		/// <summary>
		/// Edits a copy, so Cancel leaves the list as it was.
		/// </summary>
		public override bool CustomEdit()
		{
			ValueTextCollection cols = new ValueTextCollection(dic);
			using(JalroRia.frmEditListItem dlg = new JalroRia.frmEditListItem())
			{
				dlg.dic = cols;
				if(dlg.ShowDialog()!=System.Windows.Forms.DialogResult.OK) return false;
			}
			dic = cols;
			OnChanged();
			return true;
		}
	}
}
