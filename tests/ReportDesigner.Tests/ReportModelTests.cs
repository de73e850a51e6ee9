/*
 * Drives a report document inside a DesignEditControl docked on a shown form, starting from one
 * panel at 20,30 that holds one label at 40,50 in the panel's coordinates. Cases press the control
 * through its protected OnMouseDown, run align actions, copy and paste through the clipboard, save
 * and reload files, run a script, and paint the document. xUnit makes a new instance for each
 * case, so the constructor builds a fresh form and document every time and Dispose closes that
 * form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PellaZo;
using PellaZo.Report;
using Xunit;
using ZenviVio;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The report document joined as the designer window joins it (the element images, a design
	/// control on a shown form, a new document), pressed through the control's own mouse handler.
	/// </summary>
	public class ReportModelTests : IDisposable
	{
		Form frm = new Form();
		DesignEditControl ctl = new DesignEditControl();
		DesignReportDocument doc = new DesignReportDocument();
		DesignReportPanel panel;
		DesignReportLabel label;

		public ReportModelTests()
		{
			// The control fills an 800 by 600 client area, so the points pressed in the cases lie
			// on it.
			frm.ClientSize = new Size(800, 600);
			ctl.Dock = DockStyle.Fill;
			frm.Controls.Add(ctl);
			doc.ImageList = new PellaZoImageList(new string[]{"document.bmp","text.bmp","barcode.bmp","image.bmp","line.bmp",
				"flowlayout.bmp","docklayout.bmp","panel.bmp","checkbox.bmp","label.bmp"});
			doc.MouseDragMove = false;
			// The document is given to the control before the form is shown.
			ctl.Document = doc;
			frm.Show();
			// as the New command leaves it
			doc.Clear();
			doc.FixBounds(true);
			panel = (DesignReportPanel)doc.CreateElement("reportpanel");
			doc.Add(panel);
			panel.ID = "panel1";
			panel.Bounds = new Rectangle(20, 30, 300, 200);
			label = (DesignReportLabel)doc.CreateElement("reportlabel");
			panel.Add(label);
			label.ID = "label1";
			label.Text = "Total";
			label.Bounds = new Rectangle(40, 50, 120, 24);
		}

		public void Dispose()
		{
			frm.Dispose();
		}

		// A press at a client point, as the control gets it from the window system.
		void Press(int x, int y)
		{
			// OnMouseDown is protected on Control, so it is reached through reflection to run the
			// control's own press handling.
			MethodInfo m = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
			m.Invoke(ctl, new object[]{ new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		[Fact]
		public void MouseDownSelectsNestedLabelThenPanel()
		{
			// a point inside the label in its panel's coordinates but not in the document's
			Rectangle r = label.AbsBounds;
			// A point near the bottom-right corner of the label's absolute rectangle.
			Press(r.Right - 5, r.Bottom - 5);
			Assert.Same(label, doc.CurrentObject);
			Assert.True(label.Selected);
			Point p = panel.AbsBounds.Location;
			// 250,150 inside the panel is outside the label, which covers 40..160 by 50..74 there,
			// so the press selects the panel and drops the label's selection.
			Press(p.X + 250, p.Y + 150);
			Assert.Same(panel, doc.CurrentObject);
			Assert.False(label.Selected);
		}

		[Fact]
		public void AlignLeftThenSizeToCurrent()
		{
			DesignReportLabel other = (DesignReportLabel)doc.CreateElement("reportlabel");
			panel.Add(other);
			other.Bounds = new Rectangle(200, 120, 60, 40);
			Point p = label.AbsBounds.Location;
			Press(p.X + 5, p.Y + 5);
			// what a Ctrl+click on it does
			other.Selected = true;
			DesignerElementAlignAction act = new DesignerElementAlignAction("alignleft", AlignActionStyle.Left);
			act.Document = doc;
			act.Execute();
			// Left alignment moves other's left to the current label's 40 and keeps its own top
			// and size.
			Assert.Equal(new Rectangle(40, 120, 60, 40), other.Bounds);
			act.Align = AlignActionStyle.Size;
			act.Execute();
			// Size alignment gives other the current label's 120 by 24 and keeps its location; the
			// current element itself is not changed.
			Assert.Equal(new Rectangle(40, 120, 120, 24), other.Bounds);
			Assert.Equal(new Rectangle(40, 50, 120, 24), label.Bounds);
			Assert.True(doc.Modified);
		}

		[Fact]
		public void CopyThenPasteThroughClipboard()
		{
			Point p = label.AbsBounds.Location;
			Press(p.X + 5, p.Y + 5);
			Assert.True(doc.Copy());
			Assert.True(doc.CanPaste());
			// The clipboard text does not carry the element tag in plain form.
			Assert.False(Clipboard.GetText().Contains("reportlabel"));
			Assert.True(doc.Paste());
			// The copy is pasted into the panel, the parent of the current label.
			Assert.Equal(2, panel.Items.Count);
			DesignReportLabel copy = (DesignReportLabel)panel.Items[1];
			Assert.Equal("Total", copy.Text);
			// The pasted copy keeps the same ID as the original, so IDs are not made unique on
			// paste.
			Assert.Equal("label1", copy.ID);
			Assert.Equal(new Rectangle(0, 0, 120, 24), copy.Bounds);
			Assert.Same(panel, copy.Parent);
			Assert.Same(doc, copy.OwnerDocument);
			Clipboard.SetText("plain text");
			// Clipboard text that is not a copied element cannot be pasted.
			Assert.False(doc.CanPaste());
		}

		[Fact]
		public void SaveXrpThenLoadGivesSameElements()
		{
			label.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
			label.TextColor = Color.Red;
			label.Align = StringAlignment.Far;
			doc.Title = "Sales";
			doc.HeadHeight = 40;
			string fn = Path.Combine(Path.GetTempPath(), "ReportModelTests.xrp");
			try
			{
				Assert.True(doc.CreateWriter().Save(fn));
				// The .xrp file is written in the enciphered form, so it does not start with an
				// XML tag.
				Assert.NotEqual((byte)'<', File.ReadAllBytes(fn)[0]);
				doc.Clear();
				// The load below is the only source of the values checked afterwards.
				Assert.Equal(0, doc.Items.Count);
				Assert.True(doc.CreateReader().Load(fn));
			}
			finally
			{
				File.Delete(fn);
			}
			Assert.Equal("Sales", doc.Title);
			Assert.Equal(40, doc.HeadHeight);
			Assert.Equal(1, doc.Items.Count);
			DesignReportPanel p2 = (DesignReportPanel)doc.Items[0];
			Assert.Equal("panel1", p2.ID);
			Assert.Equal(new Rectangle(20, 30, 300, 200), p2.Bounds);
			DesignReportLabel l2 = (DesignReportLabel)p2.Items[0];
			Assert.Equal("label1", l2.ID);
			Assert.Equal("Total", l2.Text);
			Assert.Equal(new Rectangle(40, 50, 120, 24), l2.Bounds);
			Assert.True(l2.Font.Bold);
			Assert.Equal(12f, l2.Font.Size);
			Assert.Equal(Color.Red.ToArgb(), l2.TextColor.ToArgb());
			Assert.Equal(StringAlignment.Far, l2.Align);
			Assert.Same(p2, l2.Parent);
		}

		[Fact]
		public void ScriptMethodRunsThroughDocument()
		{
			doc.VBAElement.SourceText = "Sub SetText(sender, args)\r\n document.All(\"label1\").Text = \"Sum \" & args(0)\r\nEnd Sub";
			Assert.True(doc.VBAElement.StartScript());
			Assert.Equal("SetText", doc.VBAElement.Engine.GetScriptMethods()[0].Name);
			// The method is found although its name is written in lower case.
			doc.ExecuteScriptMethod("settext", null, new object[]{ "2024" });
			Assert.Equal("Sum 2024", label.Text);
			Assert.False(doc.RunningScript);
			// window_load runs at every start, whether the script has it or not
			doc.ExecuteScriptMethod("window_load", null, null);
			doc.VBAElement.SourceText = "Sub Broken(";
			Assert.False(doc.VBAElement.StartScript());
			// A source that does not compile makes StartScript return false and leaves a compile
			// message on the engine.
			Assert.NotNull(doc.VBAElement.Engine.CompileMessage);
		}

		// Rules under the jobs: the view transform of a press, layer order, painting, paper, loaders.

		[Fact]
		public void MouseDownHitsInZoomedAndScrolledView()
		{
			doc.ViewScale.Zoom(2f);
			doc.FixBounds(true);
			// The press point is the label's place after the view transform; at zoom 2 its
			// document coordinates would miss it.
			Point p = doc.ViewScale.Transform(label.AbsBounds.Location);
			Press(p.X + 10, p.Y + 10);
			Assert.Same(label, doc.CurrentObject);
			doc.SetCurrentObject(doc);
			panel.Top = 700;
			doc.FixBounds(true);
			ctl.AutoScrollPosition = new Point(0, 1000);
			// The control reports its scroll position as negative, as WinForms scrolling controls
			// do.
			Assert.Equal(-1000, ctl.AutoScrollPosition.Y);
			p = doc.ViewScale.Transform(label.AbsBounds.Location);
			// Client coordinates are shifted up by the 1000 scrolled.
			Press(p.X + 10, p.Y + 10 - 1000);
			Assert.Same(label, doc.CurrentObject);
		}

		[Fact]
		public void LinksAreHitBeforeElementsUnderThem()
		{
			DesignLinkElement link = new DesignLinkElement();
			panel.Add(link);
			link.P1 = new Point(40, 60);
			link.P2 = new Point(200, 60);
			// the label comes after the link in the list, yet the link is on top
			panel.Items.Remove(label);
			panel.Items.Add(label);
			// At panel y 60 the link and the label overlap and the link is hit; at 70 only the
			// label is under the point.
			Assert.Same(link, doc.GetElementByPos(panel.Left + 100, panel.Top + 60, true));
			Assert.Same(label, doc.GetElementByPos(panel.Left + 100, panel.Top + 70, true));
			DesignElementList list = panel.VisibleItems;
			// VisibleItems lists the label before the link, the reverse of the hit order.
			Assert.Same(label, list[0]);
			Assert.Same(link, list[1]);
		}

		[Fact]
		public void DocumentImagePaintsLabelText()
		{
			label.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
			using (Bitmap bmp = doc.CreateBMP(1, 0))
			{
				// the image starts at the content's top left: the panel
				Rectangle r = label.Bounds;
				int dark = 0;
				for (int x = r.Left; x < r.Right; x++)
					for (int y = r.Top; y < r.Bottom; y++)
						if (bmp.GetPixel(x, y).GetBrightness() < 0.3f)
							dark++;
				// More than 20 pixels darker than 0.3 inside the label's rectangle show that its
				// text was drawn.
				Assert.True(dark > 20, "dark pixels: " + dark);
			}
		}

		[Fact]
		public void NewReportTakesA4WithoutPrinterAndKeepsItThroughReload()
		{
			// The exact A4 size is checked only without printers; with a printer, whatever paper
			// was taken must survive the reload.
			if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
			{
				Assert.Equal(827, doc.Pages.PaperWidth);
				Assert.Equal(1169, doc.Pages.PaperHeight);
				Assert.Equal(100, doc.Pages.LeftMargin);
			}
			int width = doc.Pages.PaperWidth;
			int height = doc.Pages.PaperHeight;
			byte[] bs = doc.CreateWriter().SaveBinary();
			DesignReportDocument loaded = new DesignReportDocument();
			Assert.True(loaded.CreateReader().Load(bs));
			Assert.Equal(width, loaded.Pages.PaperWidth);
			Assert.Equal(height, loaded.Pages.PaperHeight);
			Assert.Equal(doc.Pages.StandardWidth, loaded.Pages.StandardWidth);
		}

		// Every element the create tools make, with its common properties set, saves again the same
		// after a load.
		[Fact]
		public void EveryElementTypeSavesTheSameAfterReload()
		{
			string[] tags = {"reportlabel","reporttext","reportbarcode","reportimage","reportline","reportflowlayout",
				"reportcheckbox","reportpie","subreport"};
			int top = 240;
			foreach (string tag in tags)
			{
				DesignElement e = doc.CreateElement(tag);
				doc.Add(e);
				e.ID = tag + "1";
				e.Bounds = new Rectangle(10, top, 100, 30);
				e.Link = "http://x/" + tag;
				e.BookMark = "bm" + tag;
				e.NewPage = true;
				top += 40;
			}
			// A non-default dock style on one element is saved and read back as well.
			doc.Items[1].PrintDockStyle = PrintDockStyle.Top;
			// as the table tool does, with the insert dialog's answer
			DesignReportTable table = (DesignReportTable)doc.CreateElement("reporttable");
			doc.Add(table);
			table.Bounds = new Rectangle(10, top, 150, 40);
			table.InitTable(2, 3, 50, 20);
			// Layout runs before the first serialization so both XML snapshots come from laid-out
			// documents.
			doc.ExecuteLayout();
			System.Xml.XmlDocument x1 = new System.Xml.XmlDocument();
			doc.ToXMLDocument(x1);
			// a file named .xml is read as plain XML (the design control saves such files)
			string fn = Path.Combine(Path.GetTempPath(), "ReportModelTests.xml");
			DesignReportDocument loaded = new DesignReportDocument();
			try
			{
				Assert.True(doc.ToXMLFile(fn));
				Assert.True(loaded.CreateReader().Load(fn));
			}
			finally
			{
				File.Delete(fn);
			}
			System.Xml.XmlDocument x2 = new System.Xml.XmlDocument();
			loaded.ToXMLDocument(x2);
			// Only the ReportItems element is compared, so the document's other settings may
			// differ.
			Assert.Equal(x1.DocumentElement["ReportItems"].OuterXml, x2.DocumentElement["ReportItems"].OuterXml);
		}
	}
}
