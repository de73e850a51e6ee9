/*
 * Tests the designer's Code tab end to end. Each test copies the shipped XSL templates next to the
 * program under test-* names, adds a file that is not a stylesheet, opens the designer on a
 * two-label document and switches to the Code tab. It then drives the template combo and buttons
 * through private fields reached by ScriptTests.Field, and reads results from the editor text, a
 * saved file or temp.html. Cleanup disposes the form and deletes every file written, so the next
 * test starts from the shipped templates only.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PellaZo;
using ZenviVio;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The Code tab: the document's XML, the XSL templates beside the program, saved code, the HTML view.
	/// </summary>
	public class CodeTabTests
	{
		/// <summary>
		/// Two labels, both at left 10, with tops 20 and 60 and texts A and B, under the desc R.
		/// The expected template outputs below are built from these values, e.g. "reportlabel la 10
		/// 20 A".
		/// </summary>
		const string TwoLabels = "<reportdocument version=\"1.0\"><desc>R</desc><ReportItems>"
			+ "<reportlabel><id>la</id><left>10</left><top>20</top><text>A</text></reportlabel>"
			+ "<reportlabel><id>lb</id><left>10</left><top>60</top><text>B</text></reportlabel>"
			+ "</ReportItems></reportdocument>";

		/// <summary>
		/// Puts the shipped templates (and a broken one) in the program's folder as test-* files,
		/// starts the designer with the two labels and selects the Code tab.
		/// </summary>
		static frmReportDesigner StartOnCodeTab()
		{
			// The originals are read from the build's base directory. The copies go to
			// Application.StartupPath through Template, and the combo then offers them by name.
			string shipped = AppDomain.CurrentDomain.BaseDirectory;
			File.Copy(Path.Combine(shipped, "elements.xsl"), Template("test-elements"), true);
			File.Copy(Path.Combine(shipped, "htmlview.xsl"), Template("test-htmlview"), true);
			// Well-formed XML that is not an XSL stylesheet, so choosing it makes the transform
			// fail.
			File.WriteAllText(Template("test-broken"), "<notastylesheet/>");
			frmReportDesigner frm = ScriptTests.Start();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(TwoLabels);
			// Loads the labels straight into the design document, with no file dialog.
			frm.Control.Document.FromXML(doc.DocumentElement);
			((TabControl)ScriptTests.Field(frm, "myTab")).SelectedIndex = 1;
			return frm;
		}

		/// <summary>
		/// A template file is &lt;name&gt;.xsl in the startup folder, and the combo item is the
		/// name without the extension.
		/// </summary>
		static string Template(string name)
		{
			return Path.Combine(Application.StartupPath, name + ".xsl");
		}

		/// <summary>
		/// File.Delete does nothing for a file that is absent, so tests that never write temp.html
		/// clean up the same way.
		/// </summary>
		static void Cleanup(frmReportDesigner frm)
		{
			frm.Dispose();
			foreach (string name in new string[]{ "test-elements", "test-htmlview", "test-broken" })
				File.Delete(Template(name));
			File.Delete(Path.Combine(Application.StartupPath, "temp.html"));
		}

		static string EditorText(frmReportDesigner frm)
		{
			return ((Control)ScriptTests.Field(frm, "myText")).Text;
		}

		[Fact]
		public void XmlViewShowsTheDocumentAndSavedCodeIsXml()
		{
			frmReportDesigner frm = StartOnCodeTab();
			string file = Path.Combine(Path.GetTempPath(), "codetab-test.xml");
			try
			{
				ComboBox cbo = (ComboBox)ScriptTests.Field(frm, "cboTemplate");
				// The combo starts on its XML view entry, so Create code shows the document's own
				// XML, which holds the second label's id.
				Assert.Equal("查看XML", cbo.Text);
				((Button)ScriptTests.Field(frm, "cmdCreateCode")).PerformClick();
				Assert.Contains("<id>lb</id>", EditorText(frm));
				// What Save code writes once its dialog has a file name.
				((DocumentXSLTransform)ScriptTests.Field(frm, "myTransform")).SaveResult(file);
				XmlDocument saved = new XmlDocument();
				saved.Load(file);
				Assert.Equal(2, saved.SelectNodes("/reportdocument/ReportItems/reportlabel").Count);
			}
			finally
			{
				File.Delete(file);
				Cleanup(frm);
			}
		}

		[Fact]
		public void ChosenTemplateShowsItsOutputAndABrokenOneShowsNothing()
		{
			frmReportDesigner frm = StartOnCodeTab();
			try
			{
				ComboBox cbo = (ComboBox)ScriptTests.Field(frm, "cboTemplate");
				Button save = (Button)ScriptTests.Field(frm, "cmdSaveCode");
				cbo.SelectedItem = "test-elements";
				// test-elements prints the desc, then one line per label with tag, id, left, top
				// and text, each ending in "\n".
				Assert.Equal("R\nreportlabel la 10 20 A\nreportlabel lb 10 60 B\n", EditorText(frm));
				Assert.True(save.Enabled);
				// The failing template empties the editor and disables Save code while there is no
				// result.
				cbo.SelectedItem = "test-broken";
				Assert.Equal("", EditorText(frm));
				Assert.False(save.Enabled);
			}
			finally
			{
				Cleanup(frm);
			}
		}

		[Fact]
		public void HtmlTemplateIsWrittenToTempHtmlAndShownInTheBrowser()
		{
			frmReportDesigner frm = StartOnCodeTab();
			try
			{
				((ComboBox)ScriptTests.Field(frm, "cboTemplate")).SelectedItem = "test-htmlview";
				// Output from the HTML template goes to temp.html in the startup folder rather
				// than to the editor; the browser control is shown and the text editor hidden.
				string html = File.ReadAllText(Path.Combine(Application.StartupPath, "temp.html"));
				Assert.Contains("view_as_html", html);
				Assert.Contains("left:10px;top:60px\">B</div>", html);
				Assert.True(((Control)ScriptTests.Field(frm, "myWeb")).Visible);
				Assert.False(((Control)ScriptTests.Field(frm, "myText")).Visible);
			}
			finally
			{
				Cleanup(frm);
			}
		}
	}
}
