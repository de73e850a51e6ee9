using System.Drawing;
using System.Text;
using PeltaRio;
using Xunit;

namespace ReportDesigner.Tests
{
	/// <summary>
	/// Bars drawn by the barcode styles the report's barcode element creates, read back pixel by
	/// pixel (1 = bar, 0 = space) and compared with the symbologies' published module tables.
	/// </summary>
	public class BarCodeTests
	{
		/// <summary>
		/// Draws the text as the barcode element does (measure, then draw into that width) and reads
		/// one pixel row; every pixel of the measured width must be painted.
		/// </summary>
		static string Bars(BarCodeStyleConst style, string text)
		{
			BarCodeBase drawer = BarCodeBase.Create(style);
			drawer.Text = text;
			drawer.Bounds = new Rectangle(0, 0, 1, 10);
			int width = drawer.PreferredWidth;
			StringBuilder sb = new StringBuilder();
			using (Bitmap bmp = new Bitmap(width + 5, 10))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Red);
				drawer.DrawBarCode(g, new Rectangle(0, 0, width, 10), text);
				for (int x = 0; x < bmp.Width; x++)
				{
					Color c = bmp.GetPixel(x, 5);
					if (c.ToArgb() == Color.Red.ToArgb()) break;
					sb.Append(c.R == 0 ? '1' : '0');
				}
			}
			Assert.Equal(width, sb.Length);
			return sb.ToString();
		}

		[Fact]
		public void Code39DrawsStartTextStop()
		{
			// Published Code 39 patterns, wide elements two modules here, each followed by a narrow
			// gap: '*' start/stop, 'A', '1'. The drawer's wide elements are three pixels wide.
			string expected = "100101101101" + "0" + "110101001011" + "0" + "110100101011" + "0" + "100101101101" + "0";
			string drawn = Bars(BarCodeStyleConst.Code39, "A1").Replace("111", "11").Replace("000", "00");
			Assert.Equal(expected, drawn);
		}

		[Theory]
		// Start C, 12, 34, 56, check (105 + 12 + 2*34 + 3*56) % 103 = 44, stop.
		[InlineData("123456", "11010011100" + "10110011100" + "10001011000" + "11100010110" + "10001101110" + "1100011101011")]
		// An odd last digit goes after a switch to set B: Start C, 12, 34, Code B, '5' (21),
		// check (105 + 12 + 2*34 + 3*100 + 4*21) % 103 = 54, stop.
		[InlineData("12345", "11010011100" + "10110011100" + "10001011000" + "10111101110" + "11011100100" + "11101011000" + "1100011101011")]
		public void Code128CDrawsStartPairsCheckStop(string text, string expected)
		{
			Assert.Equal(expected, Bars(BarCodeStyleConst.Code128C, text));
		}
	}
}
