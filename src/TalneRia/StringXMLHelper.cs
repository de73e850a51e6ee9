/*
 * Static helpers for XML text: reindenting a document by streaming its nodes from a reader into a
 * writer, turning arbitrary text into an element or attribute name, wrapping a fragment in an XSLT
 * stylesheet template, removing the leading declaration, and escaping markup characters.
 * IndentFormatXML passes its output through RemoveXMLDeclear, so the result carries no XML
 * declaration. The private constructor keeps the class from being instantiated.
 */
namespace TalneRia
{
	using System;
	using System.IO;
	using System.Text;
	using System.Xml;

	/// <summary>
	/// StringXMLHelper 提供一些通用的XML文本处理函数
	/// </summary>
	public sealed class StringXMLHelper
	{
		/// <summary>
		/// 将 XML 进行格式化时 XML 文本
		/// </summary>
		/// <param name="strXML">XML 文本</param>
		/// <param name="IndentChar">缩进时使用的字符</param>
		/// <param name="Indentation">打印每子一级缩进的 IndentChar 的次数，如果等于 0 则不进行格式化</param>
		/// <returns></returns>
		public static string IndentFormatXML(string strXML,char IndentChar,int Indentation)
		{
			StringReader XMLSrouce = new StringReader(strXML);
			StringWriter XMLDest = new StringWriter();
			XmlTextReader XMLReader = new XmlTextReader(XMLSrouce);
			// With a null resolver the reader does not fetch external resources such as DTDs.
			XMLReader.XmlResolver = null;
			XmlTextWriter XMLWriter = new XmlTextWriter(XMLDest);
			XMLWriter.Indentation = Indentation;
			XMLWriter.IndentChar  = IndentChar;
			// Indentation of 0 or less writes the document without added line breaks.
			if(Indentation > 0)
				XMLWriter.Formatting  = Formatting.Indented;
			else
				XMLWriter.Formatting  = Formatting.None;
			XMLWriter.WriteStartDocument();
			// Only the node types in the switch are copied; whitespace, DOCTYPE and the input's
			// own declaration are dropped, and the writer supplies its own indentation.
			while(XMLReader.Read())
			switch (XMLReader.NodeType)
			{
				case XmlNodeType.CDATA:
					XMLWriter.WriteCData(XMLReader.Value);
					break;
				case XmlNodeType.Comment:
					XMLWriter.WriteComment(XMLReader.Value);
					break;
				case XmlNodeType.Element:
					// Read before MoveToNextAttribute moves the reader onto attributes; an empty
					// element produces no EndElement node, so it is closed right here.
					bool isempty = XMLReader.IsEmptyElement;
					XMLWriter.WriteStartElement(XMLReader.Prefix, 
						XMLReader.LocalName,
						XMLReader.NamespaceURI);
					while (XMLReader.MoveToNextAttribute())
						XMLWriter.WriteAttributeString(XMLReader.Prefix, 
							XMLReader.LocalName,
							XMLReader.NamespaceURI,
							XMLReader.Value);
					if(isempty)
						XMLWriter.WriteEndElement();
					break;
				case XmlNodeType.EndElement:
					XMLWriter.WriteEndElement();
					break;
				case XmlNodeType.ProcessingInstruction:
					XMLWriter.WriteProcessingInstruction(XMLReader.Name,XMLReader.Value);
					break;
				case XmlNodeType.Text:
					XMLWriter.WriteString(XMLReader.Value);
					break;
			}
			XMLReader.Close();
			XMLWriter.WriteEndDocument();
			XMLWriter.Close();
			string res =  XMLDest.ToString();
			// WriteStartDocument emitted a declaration, which is stripped here.
			return RemoveXMLDeclear(res);
		}

		/// <summary>
		/// 将一个名字转换为合法的XML元素名称或属性名称
		/// </summary>
		/// <param name="strName">原名称</param>
		/// <param name="FixChar">不合法字符将被替换为的字符</param>
		/// <returns>合法后的名称</returns>
		public static string FixXMLName(string strName,char FixChar)
		{
			if(strName == null || strName.Length == 0)
				return null;
			StringBuilder strb = new StringBuilder();
			bool FirstLetter = true;
			foreach(char c in strName)
			{
				// Each character is tested as a one-character name, so digits, '-' and '.' fail
				// here; digits after the first position are kept anyway, everything else becomes
				// FixChar. Example with '_': "1a b" gives "_a_b". Null or empty input returns
				// null.
				if(XmlReader.IsName(c.ToString()))	
					strb.Append(c);
				else
					if(!FirstLetter && char.IsNumber(c))
					    strb.Append(c);
				    else
				        strb.Append(FixChar);
				FirstLetter = false;
			}
			return strb.ToString();
		}

		/// <summary>
		/// 为一个待查询的字符串添加XML头和尾
		/// </summary>
		/// <param name="strXML">字符串</param>
		/// <returns>XML字符串</returns>
		public static string BuildXSLFrame(string strXML)
		{
			// The fragment becomes the body of a template matching the document element, so it
			// runs with that element as context.
			string strXSLFrame = "<xsl:stylesheet xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" version=\"1.0\">"
				+ "<xsl:template match=\"/*\">"
				+ strXML
				+ "</xsl:template>"
				+ "</xsl:stylesheet>";
			return strXSLFrame;
		}

		/// <summary>
		/// 移去文本中XML文本头
		/// </summary>
		/// <param name="strXML">XMl文本</param>
		/// <returns></returns>
		public static string RemoveXMLDeclear(string strXML)
		{
			if(strXML != null)
			{
				// Only the first "?>" counts; the rest of the text after it, minus leading
				// whitespace, is returned. If "?>" is absent or at index 0, scanning starts at 0
				// and only leading whitespace is trimmed. All-whitespace input is returned
				// unchanged.
				int commentStart = strXML.IndexOf("?>");
				if(commentStart > 0) commentStart +=2;
				else commentStart = 0;
				for(int i=commentStart;i<strXML.Length;i++)
					if(!char.IsWhiteSpace(strXML,i)) return strXML.Substring(i);
				return strXML;
			}
			else 
				return null;
		}

		/// <summary>
		/// 把文本转换为XML固定格式文本
		/// </summary>
		/// <param name="strData">原始文本</param>
		/// <returns>固定文本</returns>
		public static string ToXMLString(string strData)
		{
			if(strData != null)
			{
				// '&' is replaced first, so the entities written after it are not escaped again.
				// '\'' passes through unchanged. Null gives "".
				if(strData.IndexOf('&') >= 0)
					strData = strData.Replace("&","&amp;");
				if(strData.IndexOf('"') >= 0)
					strData = strData.Replace("\"","&quot;");
				if(strData.IndexOf('>') >= 0)
					strData = strData.Replace(">","&gt;");
				if(strData.IndexOf('<') >= 0)
					strData = strData.Replace("<","&lt;");
				return strData;
			}
			else
				return "";
		}

		private StringXMLHelper(){}
	}
}
