using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace ZaldeRex
{
	/// <summary>
	/// A command of an XMLHttpConnection: one POST per Execute (the formats are in
	/// XMLHttpConnection's comment). Only CommandType.Text is sent.
	/// </summary>
	public class XMLHttpCommand : IDbCommand
	{
		protected XMLHttpConnection myConnection = null;
		protected string strCommandText = null;
		protected int intCommandTimeout = 30;
		protected CommandType intCommandType = CommandType.Text;
		protected XMLHttpParameterCollection myParameters = new XMLHttpParameterCollection();
		protected IDbTransaction myTransaction = null;
		protected UpdateRowSource intUpdatedRowSource = UpdateRowSource.None;

		public XMLHttpCommand()
		{
		}

		public XMLHttpCommand(XMLHttpConnection conn)
		{
			myConnection = conn;
		}

		/// <summary>
		/// The request body: &lt;command&gt;&lt;sql/&gt;&lt;parameter/&gt;...&lt;/command&gt; in UTF-8.
		/// </summary>
		protected byte[] CreateRequest()
		{
			MemoryStream ms = new MemoryStream();
			XmlTextWriter writer = new XmlTextWriter(ms, new UTF8Encoding(false));
			writer.WriteStartDocument();
			writer.WriteStartElement("command");
			writer.WriteElementString("sql", strCommandText);
			foreach (IDataParameter p in myParameters)
			{
				writer.WriteStartElement("parameter");
				if (p.ParameterName != null && p.ParameterName.Length > 0)
					writer.WriteAttributeString("name", p.ParameterName);
				if (p.Value == null || p.Value is DBNull)
					writer.WriteAttributeString("null", "1");
				else if (p.Value is byte[])
				{
					writer.WriteAttributeString("base64", "1");
					writer.WriteString(Convert.ToBase64String((byte[])p.Value));
				}
				else
					writer.WriteString(Convert.ToString(p.Value, CultureInfo.InvariantCulture));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Posts the command and returns the root of the response; an &lt;error&gt; root throws.
		/// </summary>
		protected XmlElement Execute()
		{
			if (myConnection == null)
				throw new InvalidOperationException("没有设置 Connection");
			byte[] response = myConnection.Post(this, CreateRequest());
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(new MemoryStream(response));
			if (doc.DocumentElement.Name == "error")
				throw new DataException(doc.DocumentElement.InnerText);
			return doc.DocumentElement;
		}

		#region IDbCommand 成员

		public IDataReader ExecuteReader()
		{
			XMLDataReader reader = new XMLDataReader();
			reader.LoadRecords(Execute());
			return reader;
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			return ExecuteReader();
		}

		/// <summary>
		/// The first column of the first row; null without rows.
		/// </summary>
		public object ExecuteScalar()
		{
			IDataReader reader = ExecuteReader();
			if (reader.FieldCount > 0 && reader.Read())
				return reader.GetValue(0);
			return null;
		}

		public int ExecuteNonQuery()
		{
			XmlElement root = Execute();
			int count = -1;
			if (root.HasAttribute("recordsaffected"))
				count = Convert.ToInt32(root.GetAttribute("recordsaffected"));
			return count;
		}

		public IDbDataParameter CreateParameter()
		{
			return new XMLHttpParameter();
		}

		/// <summary>
		/// Nothing is prepared: each request carries the whole command.
		/// </summary>
		public void Prepare()
		{
		}

		/// <summary>
		/// Execute returns only when its request is done, so nothing is left to cancel.
		/// </summary>
		public void Cancel()
		{
		}

		public string CommandText
		{
			get
			{
				return strCommandText;
			}
			set
			{
				strCommandText = value;
			}
		}

		public int CommandTimeout
		{
			get
			{
				return intCommandTimeout;
			}
			set
			{
				intCommandTimeout = value;
			}
		}

		public CommandType CommandType
		{
			get
			{
				return intCommandType;
			}
			set
			{
				if (value != CommandType.Text)
					throw new System.NotSupportedException("只支持 CommandType.Text");
				intCommandType = value;
			}
		}

		public IDbConnection Connection
		{
			get
			{
				return myConnection;
			}
			set
			{
				myConnection = (XMLHttpConnection)value;
			}
		}

		public IDataParameterCollection Parameters
		{
			get
			{
				return myParameters;
			}
		}

		/// <summary>
		/// Kept only: the connection has no transactions.
		/// </summary>
		public IDbTransaction Transaction
		{
			get
			{
				return myTransaction;
			}
			set
			{
				myTransaction = value;
			}
		}

		public UpdateRowSource UpdatedRowSource
		{
			get
			{
				return intUpdatedRowSource;
			}
			set
			{
				intUpdatedRowSource = value;
			}
		}

		public void Dispose()
		{
			myParameters.Clear();
		}

		#endregion
	}
}
