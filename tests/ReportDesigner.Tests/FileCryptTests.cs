using System;
using System.Text;
using PellaZo.Report;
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

		// Files written earlier must stay readable. These are the bytes of
		// <reportdocument version="1.0"><desc>报表 desc</desc></reportdocument> in the file's cipher:
		// the whole buffer rotated right by 5 bits (round step 13, as 13 % 8), then each byte
		// XORed with 0x7B.
		[Fact]
		public void ReportFileCipherKeepsItsByteLayout()
		{
			byte[] bs = Convert.FromBase64String("ipjoUPgA6NhYAGDQEFAI2njIUOjgMAAKkmryCvpqiphYUOBijE8uVD52OnhYUOBimgBYUOBiipoA6FD4AOjYWABg0BBQCNo=");
			DesignReportDocument doc = new DesignReportDocument();
			Assert.True(doc.CreateReader().Load(bs));
			Assert.Equal("报表 desc", doc.Desc);
		}
	}
}
