using System;
using System.Collections;
using System.Xml;

namespace ZaldeRex
{
	/// <summary>
	/// Reads records out of XML. The rows are the nodes RecordXPath selects under the bound
	/// node (a blank RecordXPath makes the bound node the only row); column i is the node its
	/// value XPath selects in the row (a blank XPath means the child element of the column's
	/// name). Values are strings; a missing node or the text "[NULL]" (what XMLDataOutputer
	/// writes for DBNull) is DBNull.
	/// </summary>
	public class XMLDataReader : BaseDataReader
	{
		protected string strRecordXPath = null;
		protected ArrayList myColumnNames = new ArrayList();
		protected ArrayList myColumnXPaths = new ArrayList();
		protected XmlNodeList myRecords = null;
		protected int intRecordIndex = -1;
		protected bool bolClosed = true;

		public string RecordXPath
		{
			get
			{
				return strRecordXPath;
			}
			set
			{
				strRecordXPath = value;
			}
		}

		public void AddColumn(string name, string valueXPath)
		{
			myColumnNames.Add(name);
			myColumnXPaths.Add(valueXPath == null || valueXPath.Trim().Length == 0 ? name : valueXPath);
		}

		/// <summary>
		/// Selects the rows under the node; false when there is no node or the XPath is invalid.
		/// </summary>
		public bool BindDataSource(XmlNode node)
		{
			if (node == null)
				return false;
			try
			{
				if (strRecordXPath == null || strRecordXPath.Trim().Length == 0)
					myRecords = node.SelectNodes(".");
				else
					myRecords = node.SelectNodes(strRecordXPath);
			}
			catch (System.Xml.XPath.XPathException)
			{
				return false;
			}
			intRecordIndex = -1;
			bolClosed = false;
			return true;
		}

		/// <summary>
		/// Loads a file in the XMLDataOutputer layout: every child element of the root is a record.
		/// </summary>
		public void Load(string strFileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(strFileName);
			LoadRecords(doc.DocumentElement);
		}

		/// <summary>
		/// Binds to the child elements of root; the columns are the attributes and the child
		/// elements of the first record.
		/// </summary>
		internal void LoadRecords(XmlElement root)
		{
			myColumnNames.Clear();
			myColumnXPaths.Clear();
			strRecordXPath = "*";
			XmlElement first = root.SelectSingleNode("*") as XmlElement;
			if (first != null)
			{
				foreach (XmlAttribute attr in first.Attributes)
					AddColumn(attr.Name, "@" + attr.Name);
				foreach (XmlNode child in first.ChildNodes)
					if (child is XmlElement)
						AddColumn(child.Name, child.Name);
			}
			BindDataSource(root);
		}

		/// <summary>
		/// The node of column index in the current row, or null.
		/// </summary>
		public XmlNode GetXMLNode(int index)
		{
			if (myRecords == null || intRecordIndex < 0 || intRecordIndex >= myRecords.Count)
				return null;
			return myRecords[intRecordIndex].SelectSingleNode((string)myColumnXPaths[index]);
		}

		protected override object InnerGetValue(int index)
		{
			XmlNode node = GetXMLNode(index);
			if (node == null)
				return DBNull.Value;
			return node.InnerText;
		}

		protected override bool InnerIsDBNull(int index)
		{
			object v = InnerGetValue(index);
			return v is DBNull || (string)v == "[NULL]";
		}

		public override Type GetFieldType(int i)
		{
			return typeof(string);
		}

		#region IDataReader 成员

		public override bool Read()
		{
			if (bolClosed || myRecords == null)
				return false;
			intRecordIndex++;
			return intRecordIndex < myRecords.Count;
		}

		public override void Close()
		{
			bolClosed = true;
			myRecords = null;
		}

		public override bool IsClosed
		{
			get
			{
				return bolClosed;
			}
		}

		public override string GetName(int i)
		{
			return (string)myColumnNames[i];
		}

		public override int FieldCount
		{
			get
			{
				return myColumnNames.Count;
			}
		}

		#endregion
	}
}
