using System.Text;
using SelbeNix;
using Xunit;

namespace ReportDesigner.Tests
{
	public class FileCryptTests
	{
		// The report file's cipher: key 0x7B, round step 13, as DesignReportDocumentReader/Writer set it.
		[Fact]
		public void ReportFileCipherRoundTrips()
		{
			byte[] plain = Encoding.UTF8.GetBytes("<reportdocument version=\"1.0\"><title>报表</title></reportdocument>");
			byte[] bs = (byte[])plain.Clone();
			WeakXORCrypt xc = new WeakXORCrypt();
			xc.Key = 0x7b;
			xc.RoundStep = 0x0d;
			xc.Encrypt(bs);
			Assert.NotEqual(plain, bs);
			xc.Decrypt(bs);
			Assert.Equal(plain, bs);
		}
	}
}
