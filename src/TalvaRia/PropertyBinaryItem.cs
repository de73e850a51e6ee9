using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalneRia;

namespace TalvaRia
{
	/// <summary>
	/// Binary row: shows the data size; the "..." button loads the bytes of a chosen file.
	/// DisplayValue is the data in Base64.
	/// </summary>
	public class PropertyBinaryItem : PropertyListItem
	{
		public byte[] bsValue = null;

		public override string DisplayValue
		{
			get { return StringConvertHelper.ToString(bsValue); }
			set
			{
				bsValue = StringConvertHelper.ToBinary(value);
				OnChanged();
			}
		}

		public override bool HasCustomEdit
		{
			get { return true; }
		}

		public override bool CustomEdit()
		{
			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.CheckFileExists = true;
				if(dlg.ShowDialog()!=DialogResult.OK) return false;
				bsValue = File.ReadAllBytes(dlg.FileName);
			}
			OnChanged();
			return true;
		}

		public override void CustomDraw(Graphics g,Rectangle bounds)
		{
			if(bsValue!=null) DrawText(g,bounds,"[" + FileHelper.FormatFileSize(bsValue.Length) + "]");
		}
	}
}
