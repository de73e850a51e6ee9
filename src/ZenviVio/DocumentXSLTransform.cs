using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace ZenviVio
{
	/// <summary>
	/// Turns a document's XML into text: the XML itself, or the output of an XSL stylesheet.
	/// </summary>
	public class DocumentXSLTransform
	{
		protected DesignDocument myDocument = null;
		protected string strResult = null;

		public DesignDocument Document
		{
			set{ myDocument = value; }
		}

		/// <summary>
		/// The text made by the last LoadAndTransform; null after a failure.
		/// </summary>
		public string Result
		{
			get{ return strResult; }
		}

		/// <summary>
		/// With a null XSL the result is the document's XML, indented. Otherwise strXSLFile is
		/// the path of a stylesheet applied to that XML, with the parameter "xmlsource" set to
		/// the document's file name when it has one. Returns false when the transform fails.
		/// </summary>
		public bool LoadAndTransform(string strXSLFile)
		{
			strResult = null;
			if (myDocument == null) return false;
			XmlDocument myXMLDoc = new XmlDocument();
			myDocument.ToXMLDocument(myXMLDoc);
			StringWriter sw = new UTF8StringWriter();
			try
			{
				if (strXSLFile == null)
				{
					XmlTextWriter writer = new XmlTextWriter(sw);
					writer.Formatting = Formatting.Indented;
					myXMLDoc.Save(writer);
					writer.Close();
				}
				else
				{
					XslTransform myTrans = new XslTransform();
					myTrans.Load(strXSLFile);
					XsltArgumentList argList = new XsltArgumentList();
					if (myDocument.FileName != null)
						argList.AddParam("xmlsource", "", myDocument.FileName);
					myTrans.Transform(myXMLDoc, argList, sw, new XmlUrlResolver());
				}
			}
			catch (XmlException)
			{
				return false;
			}
			catch (XsltException)
			{
				return false;
			}
			catch (IOException)
			{
				return false;
			}
			strResult = sw.ToString();
			return true;
		}

		/// <summary>
		/// Writes Result to a file as UTF-8.
		/// </summary>
		public void SaveResult(string strFileName)
		{
			using (StreamWriter writer = new StreamWriter(strFileName, false, Encoding.UTF8))
				writer.Write(strResult);
		}

		/// <summary>
		/// Declares UTF-8 in the XML declaration and HTML meta the transform writes, as SaveResult writes.
		/// </summary>
		private class UTF8StringWriter : StringWriter
		{
			public override Encoding Encoding
			{
				get{ return Encoding.UTF8; }
			}
		}
	}
}
