/*
 * Runs the data source layer end to end. Most tests build a data source description as XML text
 * and load it into DataSourceDocument. It runs against an in-memory SQLite database, a PostgreSQL
 * one named by REPORTDESIGNER_TEST_PG, or the local XMLHttpServer reached over HTTP. The generated
 * data XML is checked by joining the text of the nodes an XPath selects. OpenDB, Run and Join are
 * the shared helpers, and the caller owns and disposes each connection. Other tests call
 * FormatString, SQLHelper and DesignReportDocument directly.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using DataSourceDom;
using Mono.Data.Sqlite;
using Xunit;
using ZaldeRex;

namespace ReportDesigner.Tests
{
	public class DataSourceTests
	{
		static SqliteConnection OpenDB()
		{
			// Each call opens a fresh in-memory database, so its tables and rows exist only while
			// this connection stays open.
			SqliteConnection conn = new SqliteConnection("Data Source=:memory:");
			conn.Open();
			using (IDbCommand cmd = conn.CreateCommand())
			{
				// The expected values in every test trace back to these rows: customer ids 1 and
				// 2, and order amounts 7, 12 and 3, the first two owned by customer 1.
				cmd.CommandText = "create table customers(id integer, name text);"
					+ "create table orders(customer_id integer, created datetime, amount integer);"
					+ "insert into customers values(1,'Ann');insert into customers values(2,'Bob');"
					+ "insert into orders values(1,'2024-03-05 10:30:00',7);insert into orders values(1,'2024-04-01 08:00:00',12);"
					+ "insert into orders values(2,'2024-05-09 09:00:00',3)";
				cmd.ExecuteNonQuery();
			}
			return conn;
		}

		// Loaded and run as DesignReportDocument.CreateRuntimeDocument does it.
		static XmlDocument Run(string xml, IDbConnection conn)
		{
			XmlDocument src = new XmlDocument();
			src.LoadXml(xml);
			DataSourceDocument doc = new DataSourceDocument();
			doc.FromXML(src.DocumentElement);
			// Run sets the connection first, then starts the scripts, then writes data with
			// DesignMode off, restoring it to true afterwards.
			doc.DBConnection = conn;
			XmlDocument xd = new XmlDocument();
			// The output root takes the document's XMLName, so the tests' XPaths start below it,
			// as in customers/record/name.
			xd.AppendChild(xd.CreateElement(doc.XMLName));
			// When StartScript returns false, Run writes no data and returns null.
			if (!doc.StartScript())
				return null;
			doc.DesignMode = false;
			doc.ToDataXML(xd.DocumentElement);
			doc.DesignMode = true;
			return xd;
		}

		static string Source(string name, string inner)
		{
			// Nested sources go inside an Items element passed as part of inner.
			return "<datasource><name>" + name + "</name>" + inner + "</datasource>";
		}

		[Fact]
		public void DocumentRunsIntoDataXML()
		{
			// Under customers, name reads its own column, while same and orders run one query per
			// customer record with the id or name field as [%value%]. The source total gets its
			// SQL from a script that reads the tab variable, so it counts the three order rows.
			string xml = "<datasourcedocument><name>ds</name><variable><item value=\"tab\">orders</item></variable><Items>"
				+ Source("customers", "<sql>select id, name from customers order by id</sql><Items>"
					+ Source("name", "")
					+ Source("same", "<fieldname>name</fieldname><sql>select count(*) from customers where name = [%value%]</sql>")
					+ Source("orders", "<fieldname>id</fieldname><sql><![CDATA[select created, amount from orders where customer_id = [%@value%] order by created]]></sql><Items>"
						+ Source("created", "<format>date:yyyy-MM-dd</format>")
						+ Source("amount", "<format>int:000</format>")
						+ "</Items>")
					+ "</Items>")
				+ Source("total", "<sql>select 0</sql><script>Function Get_sql()\r\n Return \"select count(*) from \" &amp; document.GetValue(\"tab\")\r\nEnd Function</script>")
				+ "</Items></datasourcedocument>";
			using (SqliteConnection conn = OpenDB())
			{
				XmlDocument xd = Run(xml, conn);
				Assert.Equal("Ann|Bob", Join(xd, "customers/record/name"));
				// [%value%] goes in as a parameter, so a text value needs no quotes.
				Assert.Equal("1|1", Join(xd, "customers/record/same"));
				// Orders nest per customer record, so the joined list holds customer 1's two
				// orders followed by customer 2's one; the format keeps only the date part.
				Assert.Equal("2024-03-05|2024-04-01|2024-05-09", Join(xd, "customers/record/orders/record/created"));
				// int:000 pads to three digits, so 7 becomes 007.
				Assert.Equal("007|012|003", Join(xd, "customers/record/orders/record/amount"));
				Assert.Equal("3", xd.SelectSingleNode("*/total").InnerText);
			}
		}

		// The record file layout XMLDataOutputer writes (here in attribute mode), read back through "xmlfile:".
		[Fact]
		public void RecordFileReadsThroughXmlfile()
		{
			// The temp file is written by XMLDataOutputer and deleted in finally whether or not
			// the asserts pass.
			string file = Path.GetTempFileName();
			try
			{
				using (SqliteConnection conn = OpenDB())
				using (IDbCommand cmd = conn.CreateCommand())
				{
					// The null column checks that an empty value reads back as empty text.
					cmd.CommandText = "select name, null as note from customers order by id";
					using (IDataReader r = cmd.ExecuteReader())
					{
						TalneRia.XMLDataOutputer o = new TalneRia.XMLDataOutputer(r, true);
						o.AddOutputer(file, "root", true);
						o.Output();
						o.CloseOutputer();
					}
				}
				// With sql of the form xmlfile:path the source reads that file, so Run is given no
				// connection.
				XmlDocument xd = Run("<datasourcedocument><Items>" + Source("rows", "<sql>xmlfile:" + file + "</sql><Items>"
					+ Source("who", "<fieldname>name</fieldname>") + Source("note", "") + "</Items>")
					+ "</Items></datasourcedocument>", null);
				Assert.Equal("Ann|Bob", Join(xd, "rows/record/who"));
				// Two empty note values join to a single separator.
				Assert.Equal("|", Join(xd, "rows/record/note"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void XMLHttpCommandAnsweredByServer()
		{
			// Binding port 0 lets the system pick a free port, which is released for the server to
			// take; nothing holds it between Stop and server.Start.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			using (SqliteConnection db = OpenDB())
			{
				ZaldeRex.Stubs.XMLHttpServer server = new ZaldeRex.Stubs.XMLHttpServer(db, port);
				server.Start();
				try
				{
					// The client connection posts each command over HTTP to that server, which
					// runs it on db.
					IDbConnection conn = ConnectionHelper.CreateConnection("Provider=XMLHttpConnection;URL=http://localhost:" + port + "/");
					conn.Open();
					// [%@cid%] sends the variable cid as a parameter, so only customer 2 is
					// selected.
					XmlDocument xd = Run("<datasourcedocument><variable><item value=\"cid\">2</item></variable><Items>"
						+ Source("customers", "<sql>select id, name from customers where id = [%@cid%]</sql><Items>" + Source("name", "") + "</Items>")
						+ "</Items></datasourcedocument>", conn);
					Assert.Equal("Bob", Join(xd, "customers/record/name"));
				}
				finally
				{
					// Stop closes the listener and waits for the serving thread before db is
					// disposed.
					server.Stop();
				}
			}
		}

		// Five rows in groups of two, one group per record of a blank parent: no row is lost at a
		// group boundary and the last group is padded with an empty record.
		[Fact]
		public void RecordCountModeGroupsAndPads()
		{
			// The union gives five values sorted as 1, 2, 3, 7, 12. The blank parent gets one
			// record per group of two, so five rows make three records, and the third holds 12 and
			// an empty record.
			string xml = "<datasourcedocument><Items>"
				+ Source("page", "<blank>true</blank><Items>"
					+ Source("rows", "<recordcountmode>2</recordcountmode><sql>select amount from orders union all select id from customers order by 1</sql><Items>"
						+ Source("amount", "") + "</Items>")
					+ "</Items>")
				+ "</Items></datasourcedocument>";
			using (SqliteConnection conn = OpenDB())
			{
				XmlDocument xd = Run(xml, conn);
				XmlNodeList pages = xd.DocumentElement.SelectNodes("page/record");
				Assert.Equal(3, pages.Count);
				Assert.Equal("1|2", Join(xd, "page/record[1]/rows/record/amount"));
				Assert.Equal("3|7", Join(xd, "page/record[2]/rows/record/amount"));
				Assert.Equal("12|", Join(xd, "page/record[3]/rows/record/amount"));
			}
		}

		// Rows taken out of XML text by RecordXPath, each column by its ValueXPath.
		[Fact]
		public void XMLSourceByRecordXPath()
		{
			// SQLite returns the XML text as one value. Record XPath r/i turns its two i elements
			// into records, @a picks the attribute and . the element text.
			string xml = "<datasourcedocument><Items>"
				+ Source("items", "<sql><![CDATA[select '<r><i a=\"1\">x</i><i a=\"2\">y</i></r>']]></sql><recordxpath>r/i</recordxpath><Items>"
					+ Source("a", "<valuexpath>@a</valuexpath>") + Source("text", "<valuexpath>.</valuexpath>") + "</Items>")
				+ "</Items></datasourcedocument>";
			using (SqliteConnection conn = OpenDB())
			{
				XmlDocument xd = Run(xml, conn);
				Assert.Equal("1|2", Join(xd, "items/record/a"));
				Assert.Equal("x|y", Join(xd, "items/record/text"));
			}
		}

		[Fact]
		public void FormatStringRules()
		{
			using (SqliteConnection conn = OpenDB())
			{
				DataSourceDocument doc = new DataSourceDocument();
				doc.DBConnection = conn;
				// [%value%] in the format is the value being formatted
				Assert.Equal("Bob", doc.FormatString("getdbvalue:select name from customers where id = [%value%]", "2", null));
				// Text that does not parse for a date or int format gives an empty string, not an
				// exception.
				Assert.Equal("", doc.FormatString("date:yyyy-MM-dd", "not a date", null));
				Assert.Equal("", doc.FormatString("int:000", "x", null));
				// htmltext: drops the tags and keeps their text.
				Assert.Equal("Hi there", doc.FormatString("htmltext:", "<p>Hi <b>there</b></p>", null));
				// An empty format returns the value unchanged.
				Assert.Equal("plain", doc.FormatString("", "plain", null));
			}
		}

		[Fact]
		public void FieldIndexOfMatchesTableField()
		{
			string[] names = new string[] { "id", "name" };
			// Matching drops a table prefix and ignores case; an unknown name or null gives -1.
			Assert.Equal(1, SQLHelper.FieldIndexOf(names, "customers.name"));
			Assert.Equal(1, SQLHelper.FieldIndexOf(names, "NAME"));
			Assert.Equal(-1, SQLHelper.FieldIndexOf(names, "customers.note"));
			Assert.Equal(-1, SQLHelper.FieldIndexOf(names, null));
			// The fields keep their order, and each table prefix appears once in the from list, in
			// first-seen order.
			Assert.Equal("select customers.id, customers.name, orders.amount from customers, orders",
				SQLHelper.BuildSelectSQL(new string[] { "customers.id", "customers.name", "orders.amount" }));
		}

		// A script that does not compile gives no report document, not an exception.
		[Fact]
		public void ScriptCompileErrorGivesNoDocument()
		{
			PellaZo.Report.DesignReportDocument report = new PellaZo.Report.DesignReportDocument();
			DataSourceElement ds = report.DataSourceDocument.CreateElement("datasource");
			ds.Name = "x";
			report.DataSourceDocument.Items.Add(ds);
			// The missing closing parenthesis stops the compile, so CreateRuntimeDocument returns
			// null; a script that compiles on the same element then gives a document.
			ds.VBAScript = "Function Get_sql(\r\nEnd Function";
			Assert.Null(report.CreateRuntimeDocument());
			ds.VBAScript = "Function Get_sql()\r\nReturn \"\"\r\nEnd Function";
			Assert.NotNull(report.CreateRuntimeDocument());
		}

		// Npgsql takes named parameters: [%@var%] and [%@value%] become @p0, @p1 ...
		[Fact]
		public void PostgreSQLNamedParameters()
		{
			// Without the variable the test returns at once and passes without checking anything.
			string cs = Environment.GetEnvironmentVariable("REPORTDESIGNER_TEST_PG");
			if (cs == null)
				return;
			string xml = "<datasourcedocument><variable><item value=\"min\">2</item></variable><Items>"
				+ Source("nums", "<sql>select n from generate_series(1,3) n where n >= [%@min%] order by n</sql><Items>"
					+ Source("n", "")
					+ Source("sq", "<fieldname>n</fieldname><sql>select n*n from generate_series(1,9) n where n = [%@value%]</sql>")
					+ "</Items>")
				+ "</Items></datasourcedocument>";
			using (IDbConnection conn = ConnectionHelper.CreateConnection("Provider=PostgreSQL;" + cs))
			{
				conn.Open();
				XmlDocument xd = Run(xml, conn);
				Assert.Equal("2|3", Join(xd, "nums/record/n"));
				// sq runs once per nums record with n as @value, so 2 and 3 give 4 and 9.
				Assert.Equal("4|9", Join(xd, "nums/record/sq"));
			}
		}

		// The stand-in on PostgreSQL runs what the client sends: '?' markers outside quotes and
		// byte[] values sent as Base64.
		[Fact]
		public void XMLHttpServerOnPostgreSQLTakesMarkersAndBytes()
		{
			string cs = Environment.GetEnvironmentVariable("REPORTDESIGNER_TEST_PG");
			if (cs == null)
				return;
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			using (IDbConnection db = ConnectionHelper.CreateConnection("Provider=PostgreSQL;" + cs))
			{
				db.Open();
				ZaldeRex.Stubs.XMLHttpServer server = new ZaldeRex.Stubs.XMLHttpServer(db, port);
				server.Start();
				try
				{
					IDbConnection conn = ConnectionHelper.CreateConnection("Provider=XMLHttpConnection;URL=http://localhost:" + port + "/");
					conn.Open();
					using (IDbCommand cmd = conn.CreateCommand())
					{
						// Only the two '?' outside quotes become parameters. The four bytes give
						// octet_length 4 and '2' keeps n >= 2, so the first row reads 2 ? 4.
						cmd.CommandText = "select n, '?' as q, octet_length( ? ) as b from generate_series(1,3) n where n >= ? order by n";
						// The byte[] value travels as Base64 and the string as plain text.
						foreach (object v in new object[] { new byte[] { 1, 2, 3, 4 }, "2" })
						{
							IDbDataParameter p = cmd.CreateParameter();
							p.Value = v;
							cmd.Parameters.Add(p);
						}
						using (IDataReader r = cmd.ExecuteReader())
						{
							Assert.True(r.Read());
							Assert.Equal("2 ? 4", r[0] + " " + r[1] + " " + r[2]);
						}
					}
				}
				finally
				{
					server.Stop();
				}
			}
		}

		static string Join(XmlDocument xd, string xpath)
		{
			// Starting from null means no match gives null, while an empty match still adds its
			// separator.
			string s = null;
			foreach (XmlNode n in xd.DocumentElement.SelectNodes(xpath))
				s = s == null ? n.InnerText : s + "|" + n.InnerText;
			return s;
		}
	}
}
