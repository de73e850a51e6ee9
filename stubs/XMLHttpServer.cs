// Stand-in for the remote XMLHttp database server: the program is only the client end
// (ZaldeRex.XMLHttpConnection). This small server answers that protocol on the local machine
// by running each posted command on a database connection the caller hands in.
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using TalneRia;

namespace ZaldeRex.Stubs
{
	/// <summary>
	/// Serves http://localhost:port/: each POST holds &lt;command&gt;&lt;sql/&gt;&lt;parameter/&gt;...&lt;/command&gt;
	/// (a byte[] value in Base64, marked base64="1"), runs on the open connection given, and is
	/// answered with the rows written by XMLDataOutputer under &lt;result recordsaffected="n"&gt;,
	/// or &lt;error&gt;message&lt;/error&gt;. Requests are served one at a time.
	/// </summary>
	public class XMLHttpServer
	{
		private IDbConnection myConnection = null;
		private HttpListener myListener = new HttpListener();
		private Thread myThread = null;

		public XMLHttpServer(IDbConnection openConnection, int port)
		{
			myConnection = openConnection;
			myListener.Prefixes.Add("http://localhost:" + port + "/");
		}

		public void Start()
		{
			myListener.Start();
			myThread = new Thread(new ThreadStart(Serve));
			myThread.IsBackground = true;
			myThread.Start();
		}

		public void Stop()
		{
			myListener.Stop();
			myThread.Join();
		}

		private void Serve()
		{
			while (myListener.IsListening)
			{
				HttpListenerContext context = null;
				try
				{
					context = myListener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				XmlDocument result = new XmlDocument();
				try
				{
					XmlDocument request = new XmlDocument();
					request.XmlResolver = null;
					request.Load(context.Request.InputStream);
					result.AppendChild(result.CreateElement("result"));
					Execute(request.DocumentElement, result.DocumentElement);
				}
				catch (Exception ext)
				{
					result.RemoveAll();
					result.AppendChild(result.CreateElement("error")).InnerText = ext.Message;
				}
				context.Response.ContentType = "text/xml; charset=utf-8";
				using (Stream s = context.Response.OutputStream)
				{
					XmlTextWriter writer = new XmlTextWriter(s, new UTF8Encoding(false));
					result.Save(writer);
					writer.Flush();
				}
				context.Response.Close();
			}
		}

		private void Execute(XmlElement command, XmlElement result)
		{
			using (IDbCommand cmd = myConnection.CreateCommand())
			{
				XmlNode sql = command.SelectSingleNode("sql");
				cmd.CommandText = sql == null ? "" : sql.InnerText;
				// Npgsql takes no '?': each one outside quotes becomes @p0, @p1 ... and its
				// parameter is named so and sent untyped, as DataSourceDocument does for Npgsql.
				bool named = cmd is Npgsql.NpgsqlCommand;
				if (named)
				{
					string[] parts = cmd.CommandText.Split('\'');
					int n = 0;
					for (int i = 0; i < parts.Length; i += 2)
						parts[i] = Regex.Replace(parts[i], @"\?", m => "@p" + n++);
					cmd.CommandText = string.Join("'", parts);
				}
				foreach (XmlElement item in command.SelectNodes("parameter"))
				{
					IDbDataParameter p = cmd.CreateParameter();
					if (item.HasAttribute("name"))
						p.ParameterName = item.GetAttribute("name");
					else if (named)
						p.ParameterName = "p" + cmd.Parameters.Count;
					if (item.GetAttribute("null") == "1")
						p.Value = DBNull.Value;
					else if (item.GetAttribute("base64") == "1")
						p.Value = Convert.FromBase64String(item.InnerText);
					else
						p.Value = item.InnerText;
					if (named && p.Value is string)
						((Npgsql.NpgsqlParameter)p).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
					cmd.Parameters.Add(p);
				}
				IDataReader reader = cmd.ExecuteReader();
				try
				{
					XMLDataOutputer outputer = new XMLDataOutputer(reader);
					outputer.AddOutputer(result);
					outputer.Output();
				}
				finally
				{
					reader.Close();
				}
				result.SetAttribute("recordsaffected", reader.RecordsAffected.ToString());
			}
		}
	}
}
