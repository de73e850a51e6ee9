using System.Text;
using PellaZo.Report;
using SelbeNix;
using Xunit;

namespace ReportDesigner.Tests
{
	public class FileCryptTests
	{
		// The writer's bytes are enciphered and the reader takes them back.
		[Fact]
		public void ReportFileCipherRoundTrips()
		{
			DesignReportDocument doc = new DesignReportDocument();
			doc.Desc = "报表 desc";
			byte[] bs = doc.CreateWriter().SaveBinary();
			Assert.DoesNotContain("desc", Encoding.UTF8.GetString(bs));
			DesignReportDocument back = new DesignReportDocument();
			Assert.True(back.CreateReader().Load(bs));
			Assert.Equal("报表 desc", back.Desc);
		}

		// Files written earlier must stay readable. The reader's cipher: key 0x7B, round step 13,
		// which acts as 13 % 8 = 5: the whole buffer is rotated right by 5 bits (0x41 0x42 ->
		// 0x12 0x0A), then each byte is XORed with 0x7B.
		[Fact]
		public void ReportFileCipherKeepsItsByteLayout()
		{
			byte[] bs = Encoding.ASCII.GetBytes("AB");
			WeakXORCrypt xc = new WeakXORCrypt();
			xc.Key = 0x7b;
			xc.RoundStep = 0x0d;
			xc.Encrypt(bs);
			Assert.Equal(new byte[] { 0x69, 0x71 }, bs);
		}
	}
}
