/*
 * Loads report files into the owning document. A file name with the XML extension goes through the
 * base loader; any other file, and every byte array or stream, is decrypted with a XOR cipher and
 * parsed as XML. The cipher settings must match those in DesignReportDocumentWriter.
 */
using TalneRia;
using SelbeNix;
using System.IO;
using System.Xml;

namespace PellaZo.Report
{
	/// <summary>
	/// 报表文档读取器
	/// </summary>
	internal class DesignReportDocumentReader:ZenviVio.DesignDocumentReader
	{
		public DesignReportDocumentReader()
		{
		}
		#region Methods
		public override string[] FileFilter
		{
			get
			{
				string[] strs = new string[2];
				strs[0] = "XRP文件";
				strs[1] = "*.xrp";
				return strs;
			}
		}
		public override bool Load(byte[] bs)
		{
			return LoadDocument(bs, null);
		}

		public override bool Load(string strFileName)
		{
			if (FileHelper.GetExtension(strFileName) == "XML")
				return base.Load(strFileName);
			else
			{
				byte[] bs = FileHelper.LoadBinaryFile(strFileName);
				return LoadDocument(bs, strFileName);
			}
		}

		public override bool Load(Stream myStream)
		{
			ByteBuffer bs = new ByteBuffer();
			bs.Fill(myStream);
			return LoadDocument(bs.ToArray(), null);
		}

		private bool LoadDocument(byte[] bs, string strFileName)
		{
			WeakXORCrypt xc = new WeakXORCrypt();
			xc.Key = unchecked((int)0x7b);
			xc.RoundStep = unchecked((int)0x0d);
			// The bytes are decrypted in place before parsing. The file name is recorded only when
			// FromXML succeeds, and it stays null for byte and stream loads.
			xc.Decrypt(bs);
			XmlDocument doc = LoadXMLDocument(bs);
			if (myDocument.FromXML(doc.DocumentElement))
			{
				myDocument.FileName = strFileName;
				return true;
			}
			else
				return false;
		}

		#endregion
	}
}
