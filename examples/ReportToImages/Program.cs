// Runs a report file with its data and writes its page images and one HTML file with their image maps:
//   ReportToImages REPORT CONNECTION OUTDIR [--xmlhttp PORT]
// CONNECTION is e.g. "Provider=PostgreSQL;Host=localhost;Database=...;Username=...;Password=...".
// With --xmlhttp the stand-in XMLHttp server runs on that connection at http://localhost:PORT/
// and the report reads its data through "Provider=XMLHttpConnection;URL=http://localhost:PORT/".
using System;
using System.Data;
using System.IO;
using PellaZo.Report;
using ZaldeRex;

static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 3 && (args.Length != 5 || args[3] != "--xmlhttp"))
		{
			Console.Error.WriteLine("usage: ReportToImages REPORT CONNECTION OUTDIR [--xmlhttp PORT]");
			return 1;
		}
		IDbConnection conn = ConnectionHelper.CreateConnection(args[1]);
		conn.Open();
		ZaldeRex.Stubs.XMLHttpServer server = null;
		if (args.Length == 5)
		{
			server = new ZaldeRex.Stubs.XMLHttpServer(conn, int.Parse(args[4]));
			server.Start();
			conn = ConnectionHelper.CreateConnection("Provider=XMLHttpConnection;URL=http://localhost:" + args[4] + "/");
			conn.Open();
		}
		DesignReportDocument report = new DesignReportDocument();
		report.CreateReader().Load(args[0]);
		report.DBConnection = conn;
		DesignReportDocument doc = (DesignReportDocument)report.CreateRuntimeDocument();
		ReportImageHtmlBuilder builder = new ReportImageHtmlBuilder();
		builder.Document = doc;
		Directory.CreateDirectory(args[2]);
		string[] images = builder.SaveReportImages(args[2]);
		builder.Refresh();
		File.WriteAllText(Path.Combine(args[2], "report.html"), "<html><body>" + builder + "</body></html>");
		if (server != null)
			server.Stop();
		Console.WriteLine(images.Length + " page images and report.html in " + args[2]);
		return 0;
	}
}
