using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using HtmlAgilityPack;

namespace EllaZo
{
	/// <summary>
	/// An HTML page parsed leniently, readable as plain text or written out as well-formed XML.
	/// </summary>
	public class HTMLDocument
	{
		protected HtmlDocument myDocument = new HtmlDocument();

		public void LoadHTML(string html)
		{
			myDocument = new HtmlDocument();
			myDocument.LoadHtml(html == null ? "" : html);
		}

		/// <summary>
		/// The page's bytes: the encoding comes from its meta charset or byte-order mark,
		/// else code page 936.
		/// </summary>
		public void LoadBinary(byte[] bs)
		{
			myDocument = new HtmlDocument();
			Encoding encoding = myDocument.DetectEncoding(new MemoryStream(bs), true);
			myDocument.Load(new MemoryStream(bs), encoding == null ? Encoding.GetEncoding(936) : encoding, true);
		}

		public void Load(string fileName)
		{
			LoadBinary(File.ReadAllBytes(fileName));
		}

		/// <summary>
		/// The text of the page, entities decoded, without comments, scripts and styles.
		/// </summary>
		public string InnerText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				AppendText(sb, myDocument.DocumentNode);
				return sb.ToString();
			}
		}

		private static void AppendText(StringBuilder sb, HtmlNode node)
		{
			if (node.NodeType == HtmlNodeType.Text)
				sb.Append(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
			else if (node.NodeType != HtmlNodeType.Comment && node.Name != "script" && node.Name != "style")
				foreach (HtmlNode child in node.ChildNodes)
					AppendText(sb, child);
		}

		/// <summary>
		/// Writes the page as one XML element (wrapped in "html" unless the page has a single
		/// root element). Names that are not XML names are encoded (XmlConvert.EncodeLocalName),
		/// duplicate attributes and xmlns are dropped, entities are decoded, comments left out.
		/// </summary>
		public void Write(XmlWriter writer)
		{
			HtmlNode root = null;
			int count = 0;
			foreach (HtmlNode node in myDocument.DocumentNode.ChildNodes)
			{
				if (node.NodeType == HtmlNodeType.Element
					|| (node.NodeType == HtmlNodeType.Text && ((HtmlTextNode)node).Text.Trim().Length > 0))
				{
					root = node;
					count++;
				}
			}
			if (count == 1 && root.NodeType == HtmlNodeType.Element)
				WriteNode(writer, root);
			else
			{
				writer.WriteStartElement("html");
				foreach (HtmlNode node in myDocument.DocumentNode.ChildNodes)
					WriteNode(writer, node);
				writer.WriteEndElement();
			}
		}

		private static void WriteNode(XmlWriter writer, HtmlNode node)
		{
			if (node.NodeType == HtmlNodeType.Text)
				writer.WriteString(CleanText(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text)));
			else if (node.NodeType == HtmlNodeType.Element)
			{
				writer.WriteStartElement(XmlConvert.EncodeLocalName(node.Name));
				ArrayList names = new ArrayList();
				foreach (HtmlAttribute attr in node.Attributes)
				{
					string name = XmlConvert.EncodeLocalName(attr.Name.ToLower());
					if (name.Length == 0 || name == "xmlns" || names.Contains(name))
						continue;
					names.Add(name);
					writer.WriteAttributeString(name, CleanText(HtmlEntity.DeEntitize(attr.Value)));
				}
				foreach (HtmlNode child in node.ChildNodes)
					WriteNode(writer, child);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Drops the characters XML cannot hold.
		/// </summary>
		private static string CleanText(string s)
		{
			if (s == null)
				return "";
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
				if (XmlConvert.IsXmlChar(c) || char.IsSurrogate(c))
					sb.Append(c);
			return sb.ToString();
		}
	}
}
