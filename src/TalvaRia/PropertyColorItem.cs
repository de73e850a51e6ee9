using System.Drawing;
using System.Windows.Forms;
using TalneRia;

namespace TalvaRia
{
	/// <summary>
	/// Colour row: a swatch before the colour text; the text is typed in the grid's TextBox and
	/// the "..." button opens the colour dialog.
	/// </summary>
	public class PropertyColorItem : PropertyStringItemBase
	{
		public Color Color = Color.Empty;

		private const int SwatchWidth = 24;

		public override string DisplayValue
		{
			get { return StringConvertHelper.ToString(Color); }
			set
			{
				Color = StringConvertHelper.ToColorValue(value,Color);
				OnChanged();
			}
		}

		public override bool HasCustomEdit
		{
			get { return true; }
		}

		public override bool CustomEdit()
		{
			using(ColorDialog dlg = new ColorDialog())
			{
				dlg.FullOpen = true;
				dlg.Color = Color;
				if(dlg.ShowDialog()!=DialogResult.OK || dlg.Color.ToArgb()==Color.ToArgb()) return false;
				Color = dlg.Color;
			}
			OnChanged();
			return true;
		}

		/// <summary>
		/// The editor starts after the swatch.
		/// </summary>
		public override Rectangle GetEditorBounds(Rectangle ValueBounds)
		{
			Rectangle r = ValueBounds;
			r.X += SwatchWidth + 2;
			r.Width -= SwatchWidth + 2;
			return r;
		}

		public override void CustomDraw(Graphics g,Rectangle bounds)
		{
			Rectangle sw = new Rectangle(bounds.Left + 1,bounds.Top + 4,SwatchWidth,bounds.Height - 8);
			if(Color.A!=0)
			{
				using(SolidBrush b = new SolidBrush(Color))
				{
					g.FillRectangle(b,sw);
				}
			}
			g.DrawRectangle(Pens.Black,sw);
			DrawText(g,GetEditorBounds(bounds),DisplayValue);
		}
	}
}
