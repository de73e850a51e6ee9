using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Net;
using TalneRia;

namespace ZaldeRex
{
	/// <summary>
	/// A database reached over HTTP: every command is one POST to the URL of the connection
	/// string ("Provider=XMLHttpConnection;URL=http://host:port/path").
	/// Request body (UTF-8 XML): the SQL text and, in order, its parameters as text; a parameter
	/// has a name attribute when it has a name, and null="1" when its value is null or DBNull:
	///   &lt;command&gt;&lt;sql&gt;select * from t where id = ?&lt;/sql&gt;&lt;parameter&gt;12&lt;/parameter&gt;&lt;/command&gt;
	/// Response body: the rows in XMLDataOutputer's record layout (one element per column,
	/// DBNull as "[NULL]", byte[] as Base64), the root carrying the count of changed rows:
	///   &lt;result recordsaffected="-1"&gt;&lt;record&gt;&lt;id&gt;12&lt;/id&gt;&lt;/record&gt;&lt;/result&gt;
	/// or, when the server failed, &lt;error&gt;message&lt;/error&gt;.
	/// Open sends nothing: the connection holds no server state, so there are no transactions.
	/// </summary>
	public class XMLHttpConnection : IDbConnection
	{
		protected string strConnectionString = null;
		protected string strURL = null;
		protected ConnectionState intState = ConnectionState.Closed;

		/// <summary>
		/// When set, sends the request bytes instead of the HTTP POST and returns the response bytes.
		/// </summary>
		public HttpPostDataHandler PostDataHandler = null;

		/// <summary>
		/// Reports the progress of reading each response.
		/// </summary>
		public event XMLHttpDBExecutingHandler Executing = null;

		public XMLHttpConnection()
		{
		}

		public XMLHttpConnection(string connectionString)
		{
			this.ConnectionString = connectionString;
		}

		public string URL
		{
			get
			{
				return strURL;
			}
		}

		/// <summary>
		/// Sends one request and returns the response body.
		/// </summary>
		internal byte[] Post(XMLHttpCommand cmd, byte[] request)
		{
			if (intState != ConnectionState.Open)
				throw new InvalidOperationException("连接没有打开");
			if (PostDataHandler != null)
			{
				byte[] result = PostDataHandler(request);
				if (Executing != null && result != null)
					Executing(this, cmd, result.Length, result.Length);
				return result;
			}
			HttpWebRequest web = (HttpWebRequest)WebRequest.Create(strURL);
			web.Method = "POST";
			web.ContentType = "text/xml; charset=utf-8";
			web.ContentLength = request.Length;
			if (cmd.CommandTimeout > 0)
				web.Timeout = cmd.CommandTimeout * 1000;
			using (Stream s = web.GetRequestStream())
				s.Write(request, 0, request.Length);
			using (HttpWebResponse response = (HttpWebResponse)web.GetResponse())
			using (Stream s = response.GetResponseStream())
			{
				MemoryStream ms = new MemoryStream();
				byte[] buffer = new byte[4096];
				int len = 0;
				while ((len = s.Read(buffer, 0, buffer.Length)) > 0)
				{
					ms.Write(buffer, 0, len);
					if (Executing != null)
						Executing(this, cmd, response.ContentLength, ms.Length);
				}
				return ms.ToArray();
			}
		}

		#region IDbConnection 成员

		public string ConnectionString
		{
			get
			{
				return strConnectionString;
			}
			set
			{
				strConnectionString = value;
				strURL = null;
				NameValueCollection theKey = StringAnalyseHelper.AnalyseNameValueList(value, ';', '=', false);
				if (theKey != null)
					strURL = theKey["URL"];
			}
		}

		/// <summary>
		/// No connect step: Open sends nothing.
		/// </summary>
		public int ConnectionTimeout
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// The server decides the database.
		/// </summary>
		public string Database
		{
			get
			{
				return "";
			}
		}

		public ConnectionState State
		{
			get
			{
				return intState;
			}
		}

		public void Open()
		{
			if (strURL == null && PostDataHandler == null)
				throw new InvalidOperationException("连接字符串没有指定 URL");
			intState = ConnectionState.Open;
		}

		public void Close()
		{
			intState = ConnectionState.Closed;
		}

		public IDbCommand CreateCommand()
		{
			return new XMLHttpCommand(this);
		}

		public IDbTransaction BeginTransaction()
		{
			throw new System.NotSupportedException("对象不支持 BeginTransaction 成员");
		}

		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			throw new System.NotSupportedException("对象不支持 BeginTransaction 成员");
		}

		public void ChangeDatabase(string databaseName)
		{
			throw new System.NotSupportedException("对象不支持 ChangeDatabase 成员");
		}

		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
