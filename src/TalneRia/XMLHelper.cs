using System;
using System.Xml;

namespace TalneRia
{
	/// <summary>
	/// Small XML DOM helpers, including the XSLT elements the report output writes.
	/// </summary>
	public sealed class XMLHelper
	{
		private XMLHelper()
		{
		}

		private const string XSLNamespace = "http://www.w3.org/1999/XSL/Transform";

		/// <summary>
		/// The first child element named strName. When there is none, a new one is appended and
		/// returned if Create is true, otherwise null.
		/// </summary>
		public static XmlElement CreateChildElement(XmlElement RootElement, string strName, bool Create)
		{
			foreach(XmlNode node in RootElement.ChildNodes)
				if(node is XmlElement && node.Name == strName)
					return (XmlElement)node;
			if(!Create) return null;
			XmlElement newElement = RootElement.OwnerDocument.CreateElement(strName);
			RootElement.AppendChild(newElement);
			return newElement;
		}

		/// <summary>
		/// A new, unattached &lt;xsl:for-each select="..."&gt;.
		/// </summary>
		public static XmlElement CreateXSLForeach(XmlDocument myDoc, string strSelect)
		{
			XmlElement e = myDoc.CreateElement("xsl", "for-each", XSLNamespace);
			e.SetAttribute("select", strSelect);
			return e;
		}

		/// <summary>
		/// An &lt;xsl:for-each select="..."&gt; appended to RootElement.
		/// </summary>
		public static XmlElement CreateXSLForeachChildElement(XmlElement RootElement, string strSelect)
		{
			XmlElement e = CreateXSLForeach(RootElement.OwnerDocument, strSelect);
			RootElement.AppendChild(e);
			return e;
		}

		/// <summary>
		/// A new, unattached &lt;xsl:value-of select="..."/&gt;.
		/// </summary>
		public static XmlElement CreateXSLValueOf(XmlDocument myDoc, string strSelect)
		{
			XmlElement e = myDoc.CreateElement("xsl", "value-of", XSLNamespace);
			e.SetAttribute("select", strSelect);
			return e;
		}

		/// <summary>
		/// Removes the child nodes; the attributes stay.
		/// </summary>
		public static void RemoveAllChild(XmlElement RootElement)
		{
			while(RootElement.FirstChild != null)
				RootElement.RemoveChild(RootElement.FirstChild);
		}

		/// <summary>
		/// True when no child is anything but text, CDATA or white space.
		/// </summary>
		public static bool AllChildIsTextNode(XmlElement RootElement)
		{
			foreach(XmlNode node in RootElement.ChildNodes)
				if(!(node is XmlCharacterData) || node is XmlComment)
					return false;
			return true;
		}
	}
}
