/*
 * Saves the report document. A file name with the XML extension goes through the base writer as
 * plain XML. Otherwise the document is serialised as unindented UTF-8 XML and encrypted in place,
 * with the same key and step as the reader, before being written to a file or stream or returned.
 */
using System.IO;
using System.Xml;
using SelbeNix;

namespace PellaZo.Report
{
	/// <summary>
	/// 报表文档写入器
	/// </summary>
	internal class DesignReportDocumentWriter:ZenviVio.DesignDocumentWriter
	{
		public DesignReportDocumentWriter()
		{
		}
		#region Methods
		public override string[] FileFilter
		{
			get
			{
				string[] strs = new string[4];
				strs[0] = "XRP文件";
				strs[1] = "*.xrp";
				strs[2] = "所有文件";
				strs[3] = "*.*";
				return strs;
			}
		}

		public override bool Save(string strFileName)
		{
			// As the reader does, an .xml file is plain XML.
			if (TalneRia.FileHelper.GetExtension(strFileName) == "XML")
				return base.Save(strFileName);
			TalneRia.FileHelper.SaveBinaryFile(strFileName, GetBytes());
			return true;
		}

		public override bool Save(Stream myStream)
		{
			byte[] bs = GetBytes();
			// The whole buffer is written without flushing or closing the stream, so the caller
			// keeps ownership of it.
			myStream.Write(bs, 0, bs.Length);
			return true;
		}

		public override byte[] SaveBinary()
		{
			return GetBytes();
		}
		private byte[] GetBytes()
		{
			XmlDocument doc = new XmlDocument();
			myDocument.ToXMLDocument(doc);
			MemoryStream stream = new MemoryStream();
			XmlTextWriter writer1=new XmlTextWriter(stream, System.Text.Encoding.UTF8);
			writer1.Formatting=System.Xml.Formatting.None;
			doc.Save(writer1);
			writer1.Close();
			byte[] bs = stream.ToArray();
			stream.Close();
			// The key and step must stay identical to those in DesignReportDocumentReader, or
			// saved files will not load.
			WeakXORCrypt xc = new WeakXORCrypt();
			xc.Key = unchecked((int)0x7b);
			xc.RoundStep = unchecked((int)0x0d);
			xc.Encrypt(bs);
			return bs;
		}
		#endregion
	}
}
