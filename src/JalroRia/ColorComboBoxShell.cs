/*
 * Turns a bound ComboBox into an owner-drawn colour picker. intColor holds the chosen colour, and
 * myColors lists the entries; the constructor appends a custom entry, which stays last. Binding
 * and the Color setter both copy intColor into that last entry, then select the matching index.
 * OnDrawItem paints a swatch and label for each row. HandleCustomColor lets the user pick a new
 * value for the last entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TalneRia;

namespace JalroRia
{
	public class ColorComboBoxShell : ComboBoxShell
	{
		/// <summary>
		/// Falls back to this value when no control is bound or nothing is selected.
		/// </summary>
		protected Color intColor = Color.Black;//颜色值
		protected ColorCollection myColors = new ColorCollection();

		public ColorComboBoxShell() : base()
		{
			myColors.Add("自定义...",Color.Black);
		}
		public Color Color
		{
			get
			{
				return intColor;
			}
			set
			{
				intColor = value;
				if (myComboBox != null)
					ResetSelectedIndex();
			}
		}

		/// <summary>
		/// Prefers the live selection over intColor, so a user pick is seen even before Color is
		/// set.
		/// </summary>
		public Color ReadColorValue()
		{
			if (myComboBox == null)
				return intColor;
			else
			{
				if (myComboBox.SelectedIndex >=0)
					return myColors[myComboBox.SelectedIndex].ColorValue;
				else
					return intColor;
			}
		}

		protected override void OnBindControl()
		{
			myComboBox.DrawMode = DrawMode.OwnerDrawFixed;
			myComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			myComboBox.MaxDropDownItems = 15;

			myComboBox.Items.Clear();
			myComboBox.Items.AddRange(myColors.ToArray());
			// These two steps repeat ResetSelectedIndex inline, because OnBindControl runs inside
			// the BindControl setter while bolRunning is true, so the call below returns at once.
			myColors.LastItem.ColorValue = intColor;
			myComboBox.SelectedIndex = myColors.IndexOf(intColor);
			ResetSelectedIndex();
		}

		protected override void OnUnBindControl()
		{
			myComboBox.Items.Clear();
			myComboBox.DrawMode = DrawMode.Normal;

		}
		protected void ResetSelectedIndex()
		{
			// Skipped while BindControl is swapping controls, so selection changes made during the
			// swap do not re-enter here.
			if (bolRunning)
				return;
			try
			{
				// The last entry is given intColor before the index lookup, so it holds the
				// current colour when IndexOf runs.
				myColors.LastItem.ColorValue = intColor;
				myComboBox.SelectedIndex = myColors.IndexOf(intColor);
			}
			catch(Exception err)
			{
				MessageBox.Show(err.ToString());
			}
		}

		protected override void OnDrawItem(object Sender, DrawItemEventArgs args)
		{
			try
			{
				if (args.Index <0 || args.Index >= myColors.Count)
					return;

				args.DrawBackground();
				// Layout, e.g. Bounds (0,0) with height 16: swatch rect (2,2,14,12), text starts
				// at x = 0+14+3 = 17, y = 2.
				int intColorWidth = 14;

				//绘制颜色板块

				using (SolidBrush brush = new SolidBrush(myColors[args.Index].ColorValue))
				{
					args.Graphics.FillRectangle(brush,args.Bounds.Left + 2,args.Bounds.Top + 2,intColorWidth,args.Bounds.Height -4);
				}
				args.Graphics.DrawRectangle(Pens.Black,args.Bounds.Left + 2,args.Bounds.Top + 2,intColorWidth,args.Bounds.Height -4);

				bool bolSelected = TalneRia.Int32Styles.GetStyle((int)args.State,(int)DrawItemState.Selected);
				string strText = TalneRia.StringConvertHelper.ToString(myColors[args.Index].ColorValue) + " " + myColors[args.Index].Name;
				args.Graphics.DrawString(strText,
						args.Font,
						bolSelected? SystemBrushes.HighlightText : SystemBrushes.ControlText,
						args.Bounds.Left + intColorWidth + 3,args.Bounds.Top + 2);
			}
			catch(Exception err)
			{
				MessageBox.Show(err.ToString());
			}
		}
		/// <summary>
		/// Acts only when the custom entry, the last index, is selected. The dialog opens on the
		/// current colour. On OK it updates intColor and that entry, and leaves SelectedIndex
		/// unchanged.
		/// </summary>
		public void HandleCustomColor()
		{
			if (myComboBox == null)
				return;
			if (myComboBox.SelectedIndex == (myColors.Count - 1))
			{
				//每次新建，才可以选择使用默认选项
				using (ColorDialog dlg = new ColorDialog())
				{
					dlg.Color = intColor;
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						intColor = dlg.Color;
						myColors.LastItem.ColorValue = intColor;
					}
				}
			}
		}

	}
}
