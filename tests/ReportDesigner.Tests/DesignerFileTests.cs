using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DataSourceDom;
using JalroRia;
using PellaZo;
using PellaZo.Report;
using PellaZo.ReportDesigner;
using TalneRia;
using TalvaRia;
using Xunit;
using ZenviVio;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The file, image, property grid, tree, border and about jobs of the designer window, done
	/// through the window as Program.Main builds it.
	/// </summary>
	public class DesignerFileTests
	{
		// Job 6: save, new, open; the .xrp file is the encrypted form, the caption and the
		// modified flag follow the document.
		[Fact]
		public void SaveNewOpenKeepTheReport()
		{
			frmReportDesigner frm = Start();
			string file = Path.Combine(Path.GetTempPath(), "jobs-file-report.xrp");
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignReportLabel label = (DesignReportLabel)Add(doc, "reportlabel", new Rectangle(30, 40, 120, 40));
				label.Text = "合计";
				label.Font = new Font(Control.DefaultFont.FontFamily, 14, FontStyle.Bold);
				label.Border.BackColor = Color.Yellow;
				label.Border.LeftBorder = true;
				doc.FileName = file;
				frm.HandleCommand("save");
				Assert.False(doc.Modified);
				Assert.Equal(file + " - 报表设计器", frm.Text);
				Assert.NotEqual((byte)'<', File.ReadAllBytes(file)[0]);

				// The label is still the current element when the document is cleared.
				frm.HandleCommand("new");
				Assert.Equal(0, doc.Items.Count);
				Assert.Equal("新增文档 - 报表设计器", frm.Text);
				Assert.False(doc.Modified);
				PropertyList list = frm.Control.PropertyList;
				Assert.Equal("未保存到文件", list.Items["filename"].DisplayValue);

				Answer(frm, file);
				frm.HandleCommand("open");
				Assert.Equal(file, list.Items["filename"].DisplayValue);
				DesignReportLabel back = (DesignReportLabel)doc.Items[0];
				Assert.Equal("合计", back.Text);
				Assert.Equal(new Rectangle(30, 40, 120, 40), back.Bounds);
				Assert.Equal(14f, back.Font.Size);
				Assert.True(back.Font.Bold);
				Assert.Equal(Color.Yellow.ToArgb(), back.Border.BackColor.ToArgb());
				Assert.True(back.Border.LeftBorder);
				Assert.False(back.Border.TopBorder);
				Assert.Equal(file, doc.FileName);
			}
			finally
			{
				File.Delete(file);
				Stop(frm);
			}
		}

		// Job 6: a report saved under an .xml name is plain XML, and a plain .xml report opens.
		[Fact]
		public void XmlReportIsWrittenAndReadPlain()
		{
			frmReportDesigner frm = Start();
			string file = Path.Combine(Path.GetTempPath(), "jobs-file-report.xml");
			try
			{
				DesignDocument doc = frm.Control.Document;
				Add(doc, "reporttext", new Rectangle(10, 10, 80, 30));
				doc.FileName = file;
				frm.HandleCommand("save");
				XmlDocument xml = new XmlDocument();
				xml.Load(file);
				Assert.Equal("reportdocument", xml.DocumentElement.Name);

				frm.HandleCommand("new");
				DesignDocumentReader reader = doc.CreateReader();
				reader.Document = doc;
				Assert.True(reader.Load(file));
				Assert.IsType<DesignReportText>(doc.Items[0]);
			}
			finally
			{
				File.Delete(file);
				Stop(frm);
			}
		}

		// Job 7: the image the save-image command writes as PNG: the content plus a 10-pixel
		// margin, chosen by the upper-case extension.
		[Fact]
		public void SaveImageWritesTheContentAsPng()
		{
			frmReportDesigner frm = Start();
			string file = Path.Combine(Path.GetTempPath(), "jobs-file-page.png");
			try
			{
				DesignDocument doc = frm.Control.Document;
				Add(doc, "reportlabel", new Rectangle(30, 40, 120, 40));
				frm.HandleCommand("borderall");
				Assert.Equal("PNG", FileHelper.GetExtension(file));
				doc.DesignMode = false;
				Bitmap img = doc.CreateBMP(1f, 10);
				doc.DesignMode = true;
				img.Save(file, ImageFormat.Png);
				img.Dispose();
				using (Bitmap png = new Bitmap(file))
				{
					Assert.Equal(new Size(140, 60), png.Size);
					Assert.Equal(Color.Black.ToArgb(), png.GetPixel(10, 30).ToArgb());
					Assert.Equal(Color.White.ToArgb(), png.GetPixel(3, 30).ToArgb());
				}

				// Any other extension writes nothing, says so, and leaves the design mode on.
				string other = Path.ChangeExtension(file, ".jpg");
				Answer(frm, other);
				frm.HandleCommand("saveimage");
				Assert.False(File.Exists(other));
				Assert.True(doc.DesignMode);
				Assert.Equal("未能保存图片文件 " + other, frm.Status);
			}
			finally
			{
				File.Delete(file);
				Stop(frm);
			}
		}

		// Job 8: captions come from the "property" table; text, number, boolean, enum and
		// colour rows are edited in the grid's boxes, font and image rows through their "..."
		// edit; each edit reaches the element.
		[Fact]
		public void PropertyGridEditsChangeTheElement()
		{
			frmReportDesigner frm = Start();
			try
			{
				DesignDocument doc = frm.Control.Document;
				PropertyList list = frm.Control.PropertyList;
				DesignReportImage image = (DesignReportImage)Add(doc, "reportimage", new Rectangle(10, 100, 60, 60));
				DesignReportLabel label = (DesignReportLabel)Add(doc, "reportlabel", new Rectangle(30, 40, 120, 40));
				Assert.Same(label, list.BindObject);
				Assert.Equal("文本", list.GetConvertString("text"));

				Type(list, "text", "金额");
				Type(list, "angle", "30");
				Type(list, "backcolor", "#FF0000");
				Pick(list, "forbitdatasource", "True");
				Pick(list, "align", "Far");
				PropertyFontItem font = (PropertyFontItem)list.Items["font"];
				font.Font = new Font(Control.DefaultFont.FontFamily, 16);
				Commit(list, font);
				Assert.Equal("金额", label.Text);
				Assert.Equal(30f, label.Angle);
				Assert.Equal(Color.Red.ToArgb(), label.Border.BackColor.ToArgb());
				Assert.True(label.ForbitDataSource);
				Assert.Equal(StringAlignment.Far, label.Align);
				Assert.Equal(16f, label.Font.Size);

				doc.SetCurrentObject(image);
				PropertyBinaryItem bytes = (PropertyBinaryItem)list.Items["image"];
				using (Bitmap bmp = new Bitmap(24, 12))
				using (MemoryStream ms = new MemoryStream())
				{
					bmp.Save(ms, ImageFormat.Png);
					bytes.bsValue = ms.ToArray();
				}
				Commit(list, bytes);
				Assert.Equal(new Size(24, 12), image.Image.Size);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Every row the report elements and the document show has a caption.
		[Fact]
		public void EveryPropertyRowHasACaption()
		{
			frmReportDesigner frm = Start();
			try
			{
				DesignDocument doc = frm.Control.Document;
				PropertyList list = frm.Control.PropertyList;
				string[] tags = new string[] { "reportlabel", "reporttext", "reportimage", "reportline", "reportbarcode",
					"reportcheckbox", "reportpanel", "reportpie", "reporttable", "reportdocklayout", "reportflowlayout", "subreport" };
				foreach (string tag in tags)
				{
					// Not through Add: a new table's InitDesignProperty opens the insert-table dialog.
					DesignElement element = doc.CreateElement(tag);
					doc.Add(element);
					doc.SetCurrentObject(element);
					foreach (PropertyListItem item in list)
						Assert.True(list.GetConvertString(item.KeyWord) != item.KeyWord, tag + ": " + item.KeyWord);
				}
				doc.SetCurrentObject(doc);
				foreach (PropertyListItem item in list)
					Assert.True(list.GetConvertString(item.KeyWord) != item.KeyWord, item.KeyWord);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Under Mono the combo box reports its lost focus only when the next row's text box takes
		// the focus; that late report must leave the text box open. The value column and its "..."
		// button must stay left of the scroll bar, which Mono lays over the client area.
		[Fact]
		public void GridEditorsStayUsableUnderMono()
		{
			frmReportDesigner frm = Start();
			try
			{
				PropertyList list = frm.Control.PropertyList;
				Add(frm.Control.Document, "reportlabel", new Rectangle(30, 40, 120, 40));
				Assert.True(list.Width <= list.BindControl.DisplayRectangle.Width);

				Pick(list, "forbitdatasource", "True");
				ClickRow(list, "text");
				TextBox box = (TextBox)Editor(list, typeof(TextBox));
				Assert.True(box.Visible);
				Raise(Editor(list, typeof(ComboBox)), "OnLostFocus", EventArgs.Empty);
				Assert.True(box.Visible);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Job 8: the data-source rows get the picker as their editor, the inner one rooted at the
		// element's own data source; the path picked there is written to the element.
		[Fact]
		public void DataSourceRowsPickFromTheReportDataSources()
		{
			frmReportDesigner frm = Start();
			try
			{
				DesignReportDocument doc = (DesignReportDocument)frm.Control.Document;
				XmlDocument xml = new XmlDocument();
				xml.LoadXml("<datasourcedocument><name>datasource</name><Items><datasource><name>orders</name>"
					+ "<Items><datasource><name>lines</name></datasource></Items></datasource></Items></datasourcedocument>");
				doc.DataSourceDocument.FromXML(xml.DocumentElement);
				PropertyList list = frm.Control.PropertyList;
				DesignReportPanel panel = (DesignReportPanel)Add(doc, "reportpanel", new Rectangle(10, 10, 200, 100));
				Assert.IsType<DataSourcePropertyEditor>(list.Items["datasource"].Editor);

				list.Items["datasource"].DisplayValue = "orders";
				Commit(list, list.Items["datasource"]);
				Assert.Equal("orders", panel.DataSource);
				doc.SetCurrentObject(doc);
				doc.SetCurrentObject(panel);
				DataSourcePropertyEditor inner = (DataSourcePropertyEditor)list.Items["innerdatasource"].Editor;

				// The picker's tree as dlgDataSource.RefreshView sets it up, and the chosen node.
				using (DataSourceTreeView tree = new DataSourceTreeView())
				{
					frm.Controls.Add(tree);
					tree.OwnerDocument = doc.DataSourceDocument;
					tree.RootPath = inner.RootPath;
					tree.RefreshView();
					Assert.Equal("orders", tree.RootElement.Name);
					// The root itself, picked before, is selected again from its empty path.
					tree.RelationPath = "";
					Assert.Same(tree.RootElement, tree.SelectedElement);
					tree.SelectedElement = tree.RootElement.Items[0];
					list.Items["innerdatasource"].DisplayValue = tree.RelationPath;
				}
				Commit(list, list.Items["innerdatasource"]);
				Assert.Equal("lines", panel.InnerDataSource);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Job 9: the tree selects the element and back; a node's name and icon follow the element.
		[Fact]
		public void TreeAndSelectionFollowEachOther()
		{
			frmReportDesigner frm = Start();
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignElement image = Add(doc, "reportimage", new Rectangle(10, 100, 60, 60));
				DesignElement label = Add(doc, "reportlabel", new Rectangle(30, 40, 120, 40));
				TreeNode node = frm.Control.GetTreeNode(image);
				frm.Control.TreeView.SelectedNode = node;
				Assert.Same(image, doc.CurrentObject);
				Assert.Equal(3, node.ImageIndex);

				doc.SetCurrentObject(label);
				Assert.Same(label, frm.Control.TreeView.SelectedNode.Tag);
				Type(frm.Control.PropertyList, "id", "title1");
				Assert.Equal("title1", frm.Control.GetTreeNode(label).Text);
				Assert.Equal(9, frm.Control.GetTreeNode(label).ImageIndex);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Job 10: the border buttons change the selected elements; the font command acts on the
		// fontable elements of the selection, or of the whole document when it is current.
		[Fact]
		public void BorderButtonsAndFontTargets()
		{
			frmReportDesigner frm = Start();
			try
			{
				DesignDocument doc = frm.Control.Document;
				DesignElement image = Add(doc, "reportimage", new Rectangle(10, 100, 60, 60));
				DesignReportLabel label = (DesignReportLabel)Add(doc, "reportlabel", new Rectangle(30, 40, 120, 40));
				Assert.True(label.Border.NoBorder);
				ClickButton(frm, "borderall");
				Assert.True(label.Border.AllBorder);
				ClickButton(frm, "bordernone");
				ClickButton(frm, "borderleft");
				Assert.True(label.Border.LeftBorder && !label.Border.TopBorder);
				Assert.True(frm.myToolbar.GetPushed("borderleft"));
				Assert.True(doc.Modified);

				Assert.Equal(1, DesignerFontAction.GetFontableElements(doc).Count);
				doc.SetCurrentObject(doc);
				DesignElementList all = DesignerFontAction.GetFontableElements(doc);
				Assert.Equal(1, all.Count);
				Assert.Same(label, all[0]);
				Assert.NotSame(image, all[0]);
			}
			finally
			{
				Stop(frm);
			}
		}

		// Job 11: the about command opens the about box with the program's name.
		[Fact]
		public void AboutOpensTheAboutBox()
		{
			frmReportDesigner frm = Start();
			string caption = null;
			Timer timer = new Timer();
			try
			{
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms)
						if (f is dlgAbout)
						{
							caption = f.Text;
							timer.Stop();
							f.Close();
							return;
						}
				};
				timer.Start();
				frm.HandleCommand("about");
				Assert.Equal("关于 报表设计器", caption);
			}
			finally
			{
				timer.Dispose();
				Stop(frm);
			}
		}

		// A file dialog is answered once it is up: the file's name is typed and its accept button pressed.
		static void Answer(Form frm, string file)
		{
			EventHandler answer = null;
			answer = delegate
			{
				Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
				if (dialog == frm)
					return;
				Application.Idle -= answer;
				foreach (Control c in dialog.Controls)
					if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
						c.Text = file;
				((Button)dialog.AcceptButton).PerformClick();
			};
			Application.Idle += answer;
		}

		internal static frmReportDesigner Start()
		{
			AppResource.ResourceFileName = "ReportDesigner.appresource.xml";
			frmReportDesigner frm = new frmReportDesigner();
			frm.Show();
			frm.AfterLoad();
			return frm;
		}

		internal static void Stop(frmReportDesigner frm)
		{
			frm.Close();
			frm.Dispose();
		}

		// The steps DesignDocument.HandleMouseDown takes once a create tool's drag ends.
		internal static DesignElement Add(DesignDocument doc, string tag, Rectangle bounds)
		{
			DesignElement element = doc.CreateElement(tag);
			doc.Add(element);
			element.Bounds = bounds;
			element.InitDesignProperty();
			element.RefreshSize();
			doc.ClearSelection();
			doc.RaiseAddEvent(element);
			doc.SetCurrentObject(element);
			return element;
		}

		// A click on the row's value cell, as the grid's panel passes it on.
		private static void ClickRow(PropertyList list, string key)
		{
			int y = list.Items.IndexOf(list.Items[key]) * list.ItemHeight + list.ItemHeight / 2 + list.AutoScrollPosition.Y;
			Raise(list.BindControl, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, list.Width - 30, y, 0));
		}

		private static Control Editor(PropertyList list, System.Type type)
		{
			foreach (Control c in list.BindControl.Controls)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// Types into the row's text box and presses Enter.
		private static void Type(PropertyList list, string key, string text)
		{
			ClickRow(list, key);
			Control box = Editor(list, typeof(TextBox));
			box.Text = text;
			Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
		}

		// Chooses the item in the row's drop-down list.
		private static void Pick(PropertyList list, string key, string text)
		{
			ClickRow(list, key);
			ComboBox combo = (ComboBox)Editor(list, typeof(ComboBox));
			combo.SelectedIndex = combo.Items.IndexOf(text);
		}

		// What the grid does after a row's "..." edit returned true.
		private static void Commit(PropertyList list, PropertyListItem item)
		{
			item.Modified = true;
			typeof(PropertyList).GetMethod("OnValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { item });
		}

		// A press and release over the toolbar button, as the toolbar's panel passes them on.
		private static void ClickButton(frmReportDesigner frm, string command)
		{
			Rectangle r = frm.myToolbar.GetButton(command).Bounds;
			r.Offset(frm.myToolbar.ViewBounds.Location);
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, r.Left + r.Width / 2, r.Top + r.Height / 2, 0);
			Raise(frm.myToolbar.BindControl, "OnMouseDown", e);
			Raise(frm.myToolbar.BindControl, "OnMouseUp", e);
		}

		private static void Raise(Control c, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}
	}
}
