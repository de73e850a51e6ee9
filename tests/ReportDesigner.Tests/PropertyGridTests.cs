using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PellaZo;
using TalvaRia;
using ZenviVio;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The designer's property grid, in the designer window as Program.Main starts it: a label on
	/// the page is selected, its rows are edited through the grid's own editors (a click on the
	/// row, the shared TextBox or ComboBox, Enter) and the label reads them back.
	/// </summary>
	public class PropertyGridTests
	{
		frmReportDesigner frm;
		PropertyList list;
		Panel pnl;
		DesignElement label;

		void StartWithLabel()
		{
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			frm = new frmReportDesigner();
			frm.Show();
			frm.AfterLoad();
			list = (PropertyList)Field("myPropertyList");
			pnl = (Panel)Field("pnlPropertyList");
			DesignDocument doc = (DesignDocument)Field("myDesignDocument");
			// The steps the document takes when a label is drawn with the mouse.
			label = doc.CreateElement("reportlabel");
			doc.Add(label);
			label.Bounds = new Rectangle(50, 50, 120, 50);
			label.InitDesignProperty();
			doc.SetCurrentObject(label);
			Application.DoEvents();
		}

		object Field(string name)
		{
			for (Type t = frm.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return f.GetValue(frm);
			}
			return null;
		}

		/// <summary>
		/// Clicks the value column of the row and returns the editor the grid shows there.
		/// </summary>
		Control ClickRow(string key)
		{
			int row = list.Items.IndexOf(list.Items[key]);
			Point p = list.ViewPointToClient(pnl.ClientSize.Width - 30, row * list.ItemHeight + list.ItemHeight / 2);
			list._MouseDown(pnl, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			Application.DoEvents();
			foreach (Control c in pnl.Controls)
				if (c.Visible && (c is TextBox || c is ComboBox)) return c;
			return null;
		}

		static void PressEnter(Control c)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(c, new object[] { new KeyEventArgs(Keys.Enter) });
			Application.DoEvents();
		}

		PropertyListItemCollection ReadBack()
		{
			PropertyListItemCollection back = new PropertyListItemCollection();
			label.SaveProperties(back);
			return back;
		}

		[Fact]
		public void EditedRowsReachTheSelectedElement()
		{
			StartWithLabel();
			try
			{
				Assert.Same(label, list.BindObject);
				Assert.IsType<PropertyStringItem>(list.Items["text"]);
				Assert.IsType<PropertyBooleanItem>(list.Items["multiline"]);
				Assert.IsType<PropertyEnumItem>(list.Items["align"]);

				ComboBox cbo = Assert.IsType<ComboBox>(ClickRow("multiline"));
				cbo.SelectedIndex = 0;
				Application.DoEvents();
				// After a drop-down row the text box must still come up on a text row.
				TextBox txt = Assert.IsType<TextBox>(ClickRow("text"));
				txt.Text = "Hello";
				PressEnter(txt);
				cbo = Assert.IsType<ComboBox>(ClickRow("align"));
				cbo.SelectedItem = "Far";
				Application.DoEvents();

				PropertyListItemCollection back = ReadBack();
				Assert.True(back.GetBoolean("multiline", false));
				Assert.Equal("Hello", back.GetString("text"));
				Assert.Equal("Far", back["align"].DisplayValue);
				Assert.True(list.Items["text"].Modified);
			}
			finally
			{
				frm.Close();
			}
		}

		/// <summary>
		/// Stands for the dialog a "..." button opens: it picks a value.
		/// </summary>
		class PickEditor : PropertyEditor
		{
			public override bool EditProperty()
			{
				Item.DisplayValue = "Picked";
				return true;
			}
		}

		// The "..." button sits at the right end of the row, left of the grid's scroll bar.
		[Fact]
		public void EditButtonLeftOfScrollBarRunsRowEditor()
		{
			StartWithLabel();
			try
			{
				list.Items["text"].Editor = new PickEditor();
				int row = list.Items.IndexOf(list.Items["text"]);
				int x = pnl.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 10;
				Point p = list.ViewPointToClient(0, row * list.ItemHeight + list.ItemHeight / 2);
				list._MouseDown(pnl, new MouseEventArgs(MouseButtons.Left, 1, x, p.Y, 0));
				Application.DoEvents();

				Assert.Equal("Picked", ReadBack().GetString("text"));
			}
			finally
			{
				frm.Close();
			}
		}

		// Scrolled by part of a row, the grid draws each row's raised border (its light top line)
		// where the row's caption and value are.
		[Fact]
		public void ScrolledGridDrawsEachRowBorderAtItsRow()
		{
			StartWithLabel();
			try
			{
				list.AutoScrollPosition = new Point(0, list.ItemHeight + 7);
				using (Bitmap bmp = new Bitmap(pnl.ClientSize.Width, pnl.ClientSize.Height))
				{
					pnl.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					int top = list.ViewPointToClient(0, 2 * list.ItemHeight).Y;
					Assert.Equal(SystemColors.ControlLightLight.ToArgb(), bmp.GetPixel(120, top).ToArgb());
				}
			}
			finally
			{
				frm.Close();
			}
		}

		[Fact]
		public void NumberRowRefusesUnparsableText()
		{
			StartWithLabel();
			try
			{
				bool changed = false;
				list.ValueChanged += delegate { changed = true; };
				TextBox txt = Assert.IsType<TextBox>(ClickRow("angle"));
				txt.Text = "abc";
				PressEnter(txt);

				Assert.False(changed);
				Assert.False(list.Items["angle"].Modified);
				Assert.Equal(0.0, ReadBack().GetDouble("angle", -1));
			}
			finally
			{
				frm.Close();
			}
		}
	}
}
