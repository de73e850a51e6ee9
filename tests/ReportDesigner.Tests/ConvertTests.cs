/*
 * Checks text conversions through an XMLPropertyPackage built over a parsed element. Booleans are
 * read from several spellings. Colours, dates, an enum and binary data are written, then read back
 * from the serialized XML. Hand-written colour, date and enum text is also read, and a bad integer
 * falls back to the default. FileHelper.GetExtension and StringAnalyseHelper.AnalyseVariableString
 * are covered too.
 */
using System;
using System.Drawing;
using System.Xml;
using PeltaRio;
using TalneRia;
using TalvaRia;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// The text forms the property files (XMLPropertyPackage over an element of the report file)
	/// write and read, and the text rules the report and its data sources rest on.
	/// </summary>
	public class ConvertTests
	{
		/// <summary>
		/// The package wraps the root element of a fresh document, so values it sets go into that
		/// element and its OuterXml carries them.
		/// </summary>
		static XMLPropertyPackage Package(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return new XMLPropertyPackage(doc.DocumentElement);
		}

		[Fact]
		public void PropertyFileReadsBooleanForms()
		{
			// "1" and "0" and true/false in any case are read as booleans. A missing attribute
			// returns the default. 'yes' is checked only against a default of true here.
			XMLPropertyPackage p = Package("<e a='1' b='0' c='true' d='FALSE' x='yes'/>");
			Assert.True(p.GetBoolean("a", false));
			Assert.False(p.GetBoolean("b", true));
			Assert.True(p.GetBoolean("c", false));
			Assert.False(p.GetBoolean("d", true));
			Assert.True(p.GetBoolean("x", true));
			Assert.False(p.GetBoolean("missing", false));
		}

		[Fact]
		public void PropertyFileRoundTripsColourDateEnumBinary()
		{
			XMLPropertyPackage p = Package("<e/>");
			// A fully opaque colour is written as #RRGGBB (0x12, 0x34, 0x56 gives "#123456"). The
			// colour with alpha 0x80 must also round-trip on ToArgb, so its text keeps the alpha.
			Color solid = Color.FromArgb(0x12, 0x34, 0x56);
			Color clear = Color.FromArgb(0x80, 1, 2, 3);
			DateTime date = new DateTime(2024, 2, 29, 13, 5, 7);
			// 250 ms past the second checks that milliseconds survive. The whole-second date fits
			// the compact yyyyMMddHHmmss form read in the next test.
			DateTime fine = date.AddMilliseconds(250);
			byte[] bin = new byte[100];
			// i*7 is truncated to a byte, e.g. i = 40 gives 280, stored as 24. At 100 bytes the
			// text is long enough to be split into lines, which GetLongString shows by its "\n".
			for (int i = 0; i < bin.Length; i++) bin[i] = (byte)(i * 7);
			p.SetColor("solid", solid, Color.Black);
			p.SetColor("clear", clear, Color.Black);
			p.SetDateTime("date", date, DateTime.MinValue);
			p.SetDateTime("fine", fine, DateTime.MinValue);
			p.SetEnum("style", BarCodeStyleConst.Code39, BarCodeStyleConst.Code128C);
			p.SetBinary("bin", bin);
			Assert.Equal("#123456", p.GetString("solid"));
			Assert.Contains("\n", p.GetLongString("bin"));

			// Read back from the saved text, as a report file is opened.
			XMLPropertyPackage q = Package(p.XMLElement.OuterXml);
			Assert.Equal(solid.ToArgb(), q.GetColor("solid", Color.Empty).ToArgb());
			Assert.Equal(clear.ToArgb(), q.GetColor("clear", Color.Empty).ToArgb());
			Assert.Equal(date, q.GetDateTime("date", DateTime.MinValue));
			Assert.Equal(fine, q.GetDateTime("fine", DateTime.MinValue));
			Assert.Equal(BarCodeStyleConst.Code39, q.GetEnum("style", BarCodeStyleConst.Code128C));
			Assert.Equal(bin, q.GetBinary("bin"));
		}

		[Fact]
		public void PropertyFileReadsOtherTextForms()
		{
			// #FF0000 is read as red. '0' is accepted in place of an enum name and gives Code39
			// rather than the default. 'x1' is not an integer, so the default 7 comes back.
			XMLPropertyPackage p = Package("<e c='#FF0000' d='20240229130507' s='0' n='x1'/>");
			Assert.Equal(Color.Red.ToArgb(), p.GetColor("c", Color.Empty).ToArgb());
			Assert.Equal(new DateTime(2024, 2, 29, 13, 5, 7), p.GetDateTime("d", DateTime.MinValue));
			Assert.Equal(BarCodeStyleConst.Code39, p.GetEnum("s", BarCodeStyleConst.Code128C));
			Assert.Equal(7, p.GetInteger("n", 7));
		}

		[Fact]
		public void GetExtensionIsUpperCaseWithoutDot()
		{
			// Only a dot in the last path segment counts, with either separator, so "a.b" folders
			// give "". The result is upper-cased.
			Assert.Equal("XRP", FileHelper.GetExtension(@"C:\reports\sales.xrp"));
			Assert.Equal("XML", FileHelper.GetExtension("/tmp/a.b/Report.Xml"));
			Assert.Equal("", FileHelper.GetExtension("/tmp/a.b/report"));
			Assert.Equal("", FileHelper.GetExtension(@"C:\a.b\report"));
		}

		// Callers take the even items as text and the odd ones as variable names.
		[Fact]
		public void AnalyseVariableStringAlternatesTextAndNames()
		{
			// Each opening marker starts a name that runs to the next closing marker. Text after
			// the last name is kept as an item even when empty, so these results have odd lengths.
			Assert.Equal(new string[] { "Dear ", "name", ", ", "sum", "" },
				StringAnalyseHelper.AnalyseVariableString("Dear [%name%], [%sum%]", "[%", "%]"));
			// "[%c" has no closing "]", so it stays in the trailing text, and adjacent names get
			// "" between them.
			Assert.Equal(new string[] { "", "a", "", "b", " [%c" },
				StringAnalyseHelper.AnalyseVariableString("[a][b] [%c", "[", "]"));
			Assert.Equal(new string[] { "plain" }, StringAnalyseHelper.AnalyseVariableString("plain", "[", "]"));
			// Null input gives a single empty text item.
			Assert.Equal(new string[] { "" }, StringAnalyseHelper.AnalyseVariableString(null, "[", "]"));
		}
	}
}
