/*
 * Reads a design document from a file path, byte array or stream into the inherited myDocument.
 * All three Load overloads parse the XML with external resolution turned off and then pass it to
 * LoadDocument. When the root element is named "Model", LoadDocument first converts the XML with
 * an XSL stylesheet embedded in the assembly and sets PDMStyle. Any other XML is read as it is,
 * and its file name is kept for saving.
 */
using System;
using System.Xml ;
using System.Xml.Xsl;
using System.IO;

namespace DBStruct
{
	public class DBDesignDocumentReader : ZenviVio.DesignDocumentReader
	{
		public override string[] FileFilter {
			get {
				// Entries alternate between a description and its patterns, so the base
				// GetFileFilter joins these four into two dialog filter choices.
				return new String[] { "XML文件,PowerDesigner9的PDM文件" , "*.xml;*.pdm" , "所有文件" , "*.*" } ;
			}
		}
		public override bool Load(string strFileName) {
			XmlDocument doc = new XmlDocument() ;
			// With a null resolver, external DTDs and entities named in the file are not fetched.
			doc.XmlResolver = null ;
			doc.Load(strFileName) ;
			return LoadDocument(doc,strFileName) ;
		}
		
		public override bool Load(byte[] bs) {
			XmlDocument doc = LoadXMLDocument(bs) ;
			return LoadDocument(doc , null ) ;
		}
		
		public override bool Load(Stream myStream) {
			XmlDocument doc = new XmlDocument() ;
			doc.XmlResolver = null ;
			doc.Load( myStream ) ;
			return LoadDocument(doc , null ) ;
		}
		
		/// <summary>
		/// strFileName is null for byte and stream input. myDocument must be a DesignDBDocument or
		/// the casts throw. Parse failures throw, so this only ever returns true.
		/// </summary>
		private bool LoadDocument( XmlDocument myDoc , string strFileName ) {
			
			myDocument.FileName = strFileName ;
			if( myDoc.DocumentElement.Name == "Model" ) {
				// 是PowerDesigner9的物理数据模型
				this.strSaveFileName = null ;
				myDocument.FileName = null ;
				System.Xml.XmlDocument xslDoc = new XmlDocument();
				System.IO.Stream xslFile = this.GetType().Assembly.GetManifestResourceStream("DBStruct.pdm2dbstruct.xsl");
				xslDoc.Load(xslFile) ;
				xslFile.Close();
				// When strFileName is not null, it reaches the stylesheet as the xmlsource
				// parameter.
				myDoc = base.ConvertXMLDocument(xslDoc , myDoc , strFileName ) ;
				myDocument.FileName = null ;
				( ( DesignDBDocument ) myDocument).PDMStyle = true ;
				( ( DesignDBDocument ) myDocument).ERWin4 = false ;
				myDocument.FromXML(myDoc.DocumentElement) ;
			}
			else {
				this.strSaveFileName = strFileName ;
				myDocument.FileName = strFileName ;
				( ( DesignDBDocument ) myDocument).PDMStyle = false ;
				( ( DesignDBDocument ) myDocument).ERWin4 = false ;
				myDocument.FromXML(myDoc.DocumentElement) ;
			}
			return true ;
		}
	}
}
