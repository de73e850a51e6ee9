/*
 * Builds small report documents in code and checks, through the model's public calls, how pages
 * are cut, how page images and their link maps are written, how elements turn into HTML, how a
 * runtime document is filled from SQL and XML data sources, and how sub-reports are merged into
 * the parent. NewReport, Add and Label create and place elements; OpenDb supplies the rows the
 * data-source cases query; LoadDataSources gives DataSourceDocument.FromXML the root it reads.
 * Each case builds its own documents, and files written to the temp directory are deleted in
 * finally blocks.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using Mono.Data.Sqlite;
using PellaZo.Report;
using ZenviVio;
using Xunit;

namespace ReportDesigner.Tests
{
	// The report model's calls that no command reaches: paging, page images with image maps,
	// element HTML, data sources run by CreateRuntimeDocument, sub-reports. Paper: A4 827x1169
	// with 100 margins (no printer), so a page band is 969 high less head and tail.
	public class ReportCallsTests
	{
		static DesignReportDocument NewReport()
		{
			DesignReportDocument doc = new DesignReportDocument();
			// Clear runs on the fresh document so every case starts from an empty item list, as
			// ReportModelTests shows after a Clear.
			doc.Clear();
			return doc;
		}

		/// <summary>
		/// The element is created through the parent's owning document, so an element added to a
		/// panel belongs to the same document as the panel. Its bounds are in the parent's
		/// coordinates and are set before it joins the parent.
		/// </summary>
		static DesignElement Add(DesignElementContainer parent, string tag, int x, int y, int w, int h)
		{
			DesignElement e = parent.OwnerDocument.CreateElement(tag);
			e.Bounds = new Rectangle(x, y, w, h);
			parent.Add(e);
			return e;
		}

		/// <summary>
		/// Every label is 100 by 20. The image-map case depends on that: a label at 200,20 with a
		/// 100 margin gives the area 300,120,400,140.
		/// </summary>
		static DesignReportLabel Label(DesignElementContainer parent, string text, int x, int y)
		{
			DesignReportLabel l = (DesignReportLabel)Add(parent, "reportlabel", x, y, 100, 20);
			l.Text = text;
			return l;
		}

		/// <summary>
		/// An in-memory SQLite database lasts only while its connection is open, so callers keep
		/// the connection in a using block for the whole case. Kind 'a' rows are ids 1, 3 and 4;
		/// kind 'b' is id 2.
		/// </summary>
		static SqliteConnection OpenDb()
		{
			SqliteConnection conn = new SqliteConnection("Data Source=:memory:");
			conn.Open();
			using (IDbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = "create table item(id integer, name text, price real, kind text);"
					+ "insert into item values(1,'pen',1234.5,'a'); insert into item values(2,'ink',2.25,'b');"
					+ "insert into item values(3,'cap',7,'a'); insert into item values(4,'nib',9,'a');";
				cmd.ExecuteNonQuery();
			}
			return conn;
		}

		/// <summary>
		/// The fragment is one or more datasource elements; they are wrapped in the
		/// datasourcedocument and Items elements that FromXML reads from.
		/// </summary>
		static void LoadDataSources(DesignReportDocument doc, string xml)
		{
			XmlDocument dx = new XmlDocument();
			dx.LoadXml("<datasourcedocument><Items>" + xml + "</Items></datasourcedocument>");
			doc.DataSourceDocument.FromXML(dx.DocumentElement);
		}

		static string Text(DesignElement e)
		{
			// Table cells and text elements expose Text through different types; any other element
			// fails the cast with an InvalidCastException.
			return e is DesignReportTableCell ? ((DesignReportTableCell)e).Text : ((DesignTextElement)e).Text;
		}

		[Fact]
		public void RefreshPagesMovesBreaksOffRowsTextsAndToNewPages()
		{
			DesignReportDocument doc = NewReport();
			DesignReportTable table = (DesignReportTable)Add(doc, "reporttable", 0, 850, 300, 180);
			// Six rows of 30 in two columns of 150, so rows start at 850, 880 and 910; the third
			// row ends at 940.
			table.InitTable(6, 2, 150, 30);
			DesignReportText text = (DesignReportText)Add(doc, "reporttext", 0, 1700, 300, 300);
			text.Text = "a\nb\nc\nd\ne\nf\ng\nh\ni\nj\nk\nl";
			Label(doc, "new page", 0, 2000).NewPage = true;
			doc.Height = 2400;
			doc.HeadHeight = 50;
			doc.TailHeight = 30;
			doc.RefreshPages();

			// The 969 band less head 50 and tail 30 leaves 889 per page.
			Assert.Equal(889, doc.Pages.StandardHeight);
			Assert.Equal(4, doc.Pages.Count);
			// The break at 50 + 889 = 939 cuts the row at 910..940: it moves to that row's top.
			Assert.Equal(50, doc.Pages[0].Top);
			Assert.Equal(910, doc.Pages[1].Top);
			// The break at 910 + 889 cuts the text: it moves to the top of the line it cuts.
			int proposed = 910 + 889, lineTop = -1;
			// The text's line layout is read from the private myContainer field through
			// reflection; the loop keeps the top of the last line that starts at or above the
			// proposed break.
			object lines = typeof(DesignTextElementExt).GetField("myContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(text);
			foreach (FlowLayoutContainer.Line line in ((FlowLayoutContainer)lines).Lines)
				if (text.Top + line.Top <= proposed)
					lineTop = text.Top + line.Top;
			Assert.True(lineTop > text.Top && lineTop < proposed);
			Assert.Equal(lineTop, doc.Pages[2].Top);
			// The element that starts a new page ends the third page; the last page ends above the tail.
			Assert.Equal(2000, doc.Pages[3].Top);
			// The last page is not filled to a full page: it ends at the document height 2400 less
			// the tail 30.
			Assert.Equal(2400 - 30, doc.Pages[3].Bottom);

			// A table of one row, or a text of one line, that the break at 969 cuts starts the next page.
			doc = NewReport();
			table = (DesignReportTable)Add(doc, "reporttable", 0, 950, 300, 40);
			table.InitTable(1, 2, 150, 40);
			// With no head or tail the page is the whole 969 band, so the first proposed break is
			// at 969, inside the table at 950..990.
			doc.Height = 2000;
			doc.RefreshPages();
			Assert.Equal(950, doc.Pages[1].Top);
			doc = NewReport();
			text = (DesignReportText)Add(doc, "reporttext", 0, 960, 300, 30);
			text.Text = "a";
			doc.Height = 2000;
			doc.RefreshPages();
			Assert.Equal(960, doc.Pages[1].Top);
		}

		[Fact]
		public void PageBreakRulesAtTheirBoundaries()
		{
			// Rectangles 250..300 and 300..350 only touch 300 and do not match; 251..301 reaches
			// across 300 and does. CanSet accepts 115 and refuses 114, which is the MinPageHeight
			// of 15 above the 100 passed to the constructor.
			PageLineInfo info = new PageLineInfo(0, 100, 300, 0);
			info.MinPageHeight = 15;
			Assert.False(info.Match(new Rectangle(0, 300, 10, 50)));
			Assert.False(info.Match(new Rectangle(0, 250, 10, 50)));
			Assert.True(info.Match(new Rectangle(0, 251, 10, 50)));
			Assert.True(info.CanSet(115));
			Assert.False(info.CanSet(114));

			// An element taller than a page that starts a page cannot move the break above the
			// page top: the page keeps its standard height and cuts it.
			DesignReportDocument doc = NewReport();
			doc.HeadHeight = 100;
			Add(doc, "reportlabel", 0, 100, 100, 2000);
			doc.Height = 2200;
			doc.RefreshPages();
			// 969 less the head of 100 gives 869; the element from 100 to 2100 is cut at 969 and
			// again below it, and with no tail the last page ends at the height 2200.
			Assert.Equal(869, doc.Pages.StandardHeight);
			Assert.Equal(3, doc.Pages.Count);
			Assert.Equal(869, doc.Pages[0].Height);
			Assert.Equal(969, doc.Pages[1].Top);
			Assert.Equal(2200, doc.Pages[2].Bottom);

			// A text that starts a new page right below a break leaves no sliver of a page.
			doc = NewReport();
			Add(doc, "reporttext", 0, 975, 100, 40).NewPage = true;
			Add(doc, "reporttext", 0, 1500, 100, 40).NewPage = true;
			doc.Height = 2000;
			doc.RefreshPages();
			Assert.Equal(new int[] { 0, 969, 1500 }, new int[] { doc.Pages[0].Top, doc.Pages[1].Top, doc.Pages[2].Top });
		}

		[Fact]
		public void ImageBuilderSavesPageImagesAndWritesMapsOfTheLinks()
		{
			// Head 40 and tail 30 leave 899 per page; forty row labels every 50 reach about 2010
			// and the tail panel sits at 2040, which gives three pages.
			DesignReportDocument design = NewReport();
			design.HeadHeight = 40;
			design.TailHeight = 30;
			DesignReportPanel head = (DesignReportPanel)Add(design, "reportpanel", 0, 0, 100, 20);
			head.Border.BackColor = Color.Red;
			Label(design, "head", 200, 20).Link = "http://h/p[%pageindex%]";
			for (int i = 0; i < 40; i++)
				Label(design, "row " + i, 0, 40 + i * 50);
			Label(design, "link", 300, 1500).Link = "http://h/body";
			DesignReportPanel tail = (DesignReportPanel)Add(design, "reportpanel", 0, 2040, 100, 30);
			tail.Border.BackColor = Color.Blue;
			// The builder works on the runtime document, where [%pageindex%] in the head's link
			// can be replaced per page.
			DesignReportDocument doc = (DesignReportDocument)design.CreateRuntimeDocument();

			ReportImageHtmlBuilder builder = new ReportImageHtmlBuilder();
			builder.Document = doc;
			Assert.Equal(3, doc.Pages.Count);
			string dir = Path.Combine(Path.GetTempPath(), "reportcalls-images");
			Directory.CreateDirectory(dir);
			try
			{
				string[] files = builder.SaveReportImages(dir);
				Assert.Equal(3, files.Length);
				foreach (string file in files)
					using (Bitmap page = new Bitmap(file))
					{
						Assert.Equal(new Size(827, 1169), page.Size);
						// With the 100 margin, 105,105 is inside the red head panel and 1064 is
						// inside the blue tail panel at the foot of the band, so head and tail are
						// drawn on every page image.
						Assert.Equal(Color.Red.ToArgb(), page.GetPixel(105, 105).ToArgb());
						Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(105, 1169 - 100 - 5).ToArgb());
					}
				// Images are named by their zero-based page index.
				Assert.Equal(Path.Combine(dir, "image2.png"), files[2]);
			}
			finally
			{
				Directory.Delete(dir, true);
			}

			builder.Refresh();
			XmlDocument html = new XmlDocument();
			// The builder's output has several top-level img and map elements, so it is wrapped in
			// one body element before XML parsing.
			html.LoadXml("<body>" + builder.ToString() + "</body>");
			XmlNodeList images = html.SelectNodes("/body/img");
			Assert.Equal(3, images.Count);
			Assert.Equal("image1.png", ((XmlElement)images[1]).GetAttribute("src"));
			Assert.Equal("#reportpage1", ((XmlElement)images[1]).GetAttribute("usemap"));
			// The head's link is on every page, with that page's number, where the head is printed;
			// it touches the band below the head but is not in it.
			for (int i = 0; i < 3; i++)
			{
				XmlElement area = (XmlElement)html.SelectSingleNode("/body/map[@name='reportpage" + i + "']/area[1]");
				// The page number written into the link is one-based: map reportpage0 links to p1.
				Assert.Equal("http://h/p" + (i + 1), area.GetAttribute("href"));
				Assert.Equal("300,120,400,140", area.GetAttribute("coords"));
				// Only the second page also shows the body link, so only its map has two areas.
				Assert.Equal(i == 1 ? 2 : 1, area.ParentNode.ChildNodes.Count);
			}
			// The body link is only on the page that shows it, at its place on the paper.
			XmlNodeList body = html.SelectNodes("//area[@href='http://h/body']");
			Assert.Equal(1, body.Count);
			Assert.Equal("reportpage1", ((XmlElement)body[0].ParentNode).GetAttribute("name"));
			PrintPage p1 = doc.Pages[1];
			// The area's y is the paper margin 100 plus the head 40 plus the label's place in the
			// body less the top of the page it falls on.
			Assert.Equal("400," + (100 + 40 + 1500 - p1.Top) + ",500," + (100 + 40 + 1520 - p1.Top), ((XmlElement)body[0]).GetAttribute("coords"));
		}

		[Fact]
		public void HtmlBuilderWritesEachElementWithItsStyles()
		{
			DesignReportDocument doc = NewReport();
			DesignReportLabel label = Label(doc, "Hello", 10, 10);
			label.ID = "l1";
			label.Align = StringAlignment.Center;
			label.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
			label.TextColor = Color.Red;
			DesignReportText text = (DesignReportText)Add(doc, "reporttext", 10, 60, 200, 100);
			text.ID = "t1";
			text.Text = "a\nb";
			DesignReportPanel panel = (DesignReportPanel)Add(doc, "reportpanel", 10, 200, 300, 100);
			panel.ID = "p1";
			panel.Border.BackColor = Color.Yellow;
			panel.Border.BorderColor = Color.Blue;
			panel.Border.BorderWidth = 2;
			Label(panel, "inner", 0, 0).ID = "l2";
			DesignReportTable table = (DesignReportTable)Add(doc, "reporttable", 0, 400, 300, 60);
			table.ID = "tb";
			table.InitTable(2, 2, 150, 30);
			((DesignReportTableCell)((DesignReportTableRow)table.Items[0]).Cells[0]).Text = "c00";
			Add(doc, "reportimage", 0, 500, 40, 30).ID = "im";

			ReportHtmlBuilder builder = new ReportHtmlBuilder();
			builder.Document = doc;
			builder.Refresh();
			XmlDocument html = new XmlDocument();
			// Unlike the image builder, this output has a single div root and parses as XML as it
			// stands.
			html.LoadXml(builder.ToString());

			XmlElement span = (XmlElement)html.SelectSingleNode("/div/span[@id='l1']");
			Assert.Contains("text-align:center", span.GetAttribute("style"));
			Assert.Contains("width:100px", span.GetAttribute("style"));
			XmlElement font = (XmlElement)span.SelectSingleNode("span");
			// Size, weight and color sit on an inner span; the outer span holds alignment and
			// size.
			Assert.Contains("font-size:12pt;font-weight:bold;color:#FF0000", font.GetAttribute("style"));
			Assert.Equal("Hello", font.InnerText);
			// Each newline in a text becomes a br, so "a\nb" gives one.
			Assert.Equal(1, html.SelectNodes("/div/span[@id='t1']/span/br").Count);
			XmlElement div = (XmlElement)html.SelectSingleNode("/div/div[@id='p1']");
			Assert.Contains("background-color:#FFFF00;border:2px solid #0000FF", div.GetAttribute("style"));
			Assert.Contains("height:100px", div.GetAttribute("style"));
			Assert.Equal("inner", div.SelectSingleNode("span[@id='l2']").InnerText);
			// A two by two table is written with a col per column and a td per cell.
			Assert.Equal(2, html.SelectNodes("/div/table[@id='tb']/col").Count);
			Assert.Equal(4, html.SelectNodes("/div/table[@id='tb']/tr/td").Count);
			Assert.Equal("c00", html.SelectSingleNode("/div/table/tr[1]/td[1]").InnerText);
			XmlElement img = (XmlElement)html.SelectSingleNode("/div/img[@id='im']");
			Assert.Equal("image0.png", img.GetAttribute("src"));

			string dir = Path.Combine(Path.GetTempPath(), "reportcalls-html");
			Directory.CreateDirectory(dir);
			try
			{
				string[] files = builder.SaveReportImages(dir);
				// The image file is written at the element's own size, 40 by 30, not at page size.
				using (Bitmap image = new Bitmap(files[0]))
					Assert.Equal(new Size(40, 30), image.Size);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void RuntimeDocumentTakesDataFromSqlAndXmlSources()
		{
			using (SqliteConnection conn = OpenDb())
			{
				DesignReportDocument design = NewReport();
				// The fragment is XML, so the SQL's less-than sign and the XML the second source
				// returns are written as entities. The name field's script upper-cases each value
				// and the price field's format gives two decimals with group separators.
				LoadDataSources(design,
					"<datasource><name>list</name><sql>select id, name, price from item where kind = [%@kind%] and id &lt; [%maxid%] order by id</sql><Items>"
					+ "<datasource><name>id</name></datasource>"
					+ "<datasource><name>name</name><script>Public Sub AfterExecute()\r\n document.DataSource.Value = UCase(document.DataSource.Value)\r\nEnd Sub</script></datasource>"
					+ "<datasource><name>price</name><format>double:#,##0.00</format></datasource></Items></datasource>"
					+ "<datasource><name>x</name><sql>return:&lt;r&gt;&lt;v n='q'&gt;1&lt;/v&gt;&lt;v n='w'&gt;2&lt;/v&gt;&lt;/r&gt;</sql><recordxpath>r/v</recordxpath><Items>"
					+ "<datasource><name>n</name><valuexpath>@n</valuexpath></datasource><datasource><name>t</name><valuexpath>.</valuexpath></datasource></Items></datasource>");
				design.DataSourceDocument.Variables.Set("kind", "a");
				// With kind a and maxid 4 the query returns ids 1 and 3.
				design.DataSourceDocument.Variables.Set("maxid", "4");
				design.DBConnection = conn;
				Label(design, "Kind [%kind%]", 0, 0).ID = "title";
				DesignReportTable table = (DesignReportTable)Add(design, "reporttable", 0, 100, 300, 60);
				table.InitTable(2, 3, 100, 30);
				// The table repeats its data row for each record of "list", keeping the head row
				// once.
				table.InnerDataSource = "list";
				DesignReportTableRow head = (DesignReportTableRow)table.Items[0];
				head.TableHead = true;
				((DesignReportTableCell)head.Cells[0]).Text = "Id";
				DesignReportTableRow row = (DesignReportTableRow)table.Items[1];
				((DesignReportTableCell)row.Cells[0]).Text = "[id]";
				((DesignReportTableCell)row.Cells[1]).Text = "[name]";
				((DesignReportTableCell)row.Cells[2]).Text = "[price]";
				DesignReportPanel panel = (DesignReportPanel)Add(design, "reportpanel", 0, 300, 300, 40);
				panel.DataSource = "x";
				Label(panel, "[n]=[t]", 0, 0);
				Label(panel, "[../list/name]", 0, 20);

				DesignReportDocument doc = (DesignReportDocument)design.CreateRuntimeDocument();
				new ReportHtmlBuilder().Document = doc;
				Assert.Same(conn, doc.DBConnection);
				Assert.Equal("Kind a", Text(doc.AllElements["title"]));
				DesignReportTable rt = (DesignReportTable)doc.AllElements.GetElementsByType(typeof(DesignReportTable), false)[0];
				Assert.Equal(3, rt.Items.Count);
				DesignReportTableRow r1 = (DesignReportTableRow)rt.Items[1], r2 = (DesignReportTableRow)rt.Items[2];
				// The script turns pen into PEN and the format turns 1234.5 into 1,234.50.
				Assert.Equal(new string[] { "1", "PEN", "1,234.50" }, new string[] { Text(r1.Cells[0]), Text(r1.Cells[1]), Text(r1.Cells[2]) });
				Assert.Equal(new string[] { "3", "CAP", "7.00" }, new string[] { Text(r2.Cells[0]), Text(r2.Cells[1]), Text(r2.Cells[2]) });
				// The table starts at 100 with 30-high rows: head 100, first record 130, second
				// record 160.
				Assert.Equal(160, r2.Cells[0].AbsBounds.Top);
				DesignElementList panels = doc.AllElements.GetElementsByType(typeof(DesignReportPanel), false);
				// The panel bound to "x" is repeated once for each of the two v records its record
				// path selects.
				Assert.Equal(2, panels.Count);
				Assert.Equal("q=1", Text(((DesignReportPanel)panels[0]).Items[0]));
				Assert.Equal("w=2", Text(((DesignReportPanel)panels[1]).Items[0]));
				// A parent step then a name reads the sibling source from the parent's record.
				Assert.Equal("PEN", Text(((DesignReportPanel)panels[1]).Items[1]));
			}
		}

		[Fact]
		public void SubReportsAreRunAndPlacedInTheParent()
		{
			string file = Path.Combine(Path.GetTempPath(), "reportcalls-sub.xrp");
			using (SqliteConnection conn = OpenDb())
			{
				try
				{
					DesignReportDocument sub = NewReport();
					// The sub-report's query reads the id variable that only the parent document
					// sets.
					LoadDataSources(sub, "<datasource><name>item</name><sql>select name from item where id = [%id%]</sql><Items><datasource><name>name</name></datasource></Items></datasource>");
					Label(sub, "[item/name]", 5, 7);
					Label(sub, "second", 5, 40);
					// The sub-report is read back from this file by name when the runtime document
					// is built.
					sub.CreateWriter().Save(file);

					DesignReportDocument design = NewReport();
					design.DataSourceDocument.Variables.Set("id", "2");
					design.DBConnection = conn;
					Label(design, "before", 0, 0);
					Add(design, "subreport", 50, 100, 60, 20);
					Add(design, "subreport", 50, 200, 60, 20);
					Label(design, "after", 0, 300);
					foreach (DesignSubReport placeholder in design.AllElements.GetElementsByType(typeof(DesignSubReport), false))
						placeholder.SubReportName = file;

					DesignReportDocument doc = (DesignReportDocument)design.CreateRuntimeDocument();
					// Placeholders are removed and replaced by the sub-report's elements.
					Assert.Equal(0, doc.AllElements.GetElementsByType(typeof(DesignSubReport), false).Count);
					Assert.Equal(6, doc.Items.Count);
					string placed = "";
					foreach (DesignElement e in doc.Items)
					{
						Assert.Same(doc, e.OwnerDocument);
						placed += Text(e) + "@" + e.Left + "," + e.Top + " ";
					}
					// Each sub-report element is offset by its placeholder's position (5,7 under
					// 50,100 gives 55,107) and appended after the parent's own elements; the
					// parent's id of 2 gives "ink" in both copies.
					Assert.Equal("before@0,0 after@0,300 ink@55,107 second@55,140 ink@55,207 second@55,240 ", placed);
				}
				finally
				{
					File.Delete(file);
				}
			}
		}
	}
}
