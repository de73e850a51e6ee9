/*
 * Base reader that parses XML from a path, stream or byte array and hands the root element to the
 * assigned DesignDocument's FromXML. Subclasses can override FileFilter and PrepareXMLDocument,
 * which may replace the parsed XML before it is read. ConvertXMLDocument runs an XSL transform on
 * the XML. Document must be set before any Load call. Only the path overload records SaveFileName,
 * and it sets the document's FileName only when FromXML succeeds.
 */
using System;
using System.Xml;
using System.Xml.Xsl ;
using System.IO ;

namespace ZenviVio
{
	public class DesignDocumentReader {
		protected string strSaveFileName = null ;
		public string SaveFileName
		{
			get
			{
				return strSaveFileName ;
			}
		}
		protected DesignDocument myDocument = null ;
		public DesignDocument Document
		{
			get
			{
				return myDocument ;
			}
			set
			{
				myDocument = value ;
			}
		}
		public virtual string[] FileFilter {
			get {
				return new String[] { "XML文件" , "*.xml" , "所有文件" , "*.*" } ;
			}
		}
		/// <summary>
		/// Joins the entries with "|", so {"A","*.a","B","*.*"} becomes "A|*.a|B|*.*". A null
		/// FileFilter gives null, and an empty array gives an empty string.
		/// </summary>
		public string GetFileFilter() {
			String[] ffs = FileFilter ;
			if( ffs != null ) {
				System.Text.StringBuilder ssb = new System.Text.StringBuilder() ;
				for( int iIndex = 0 ; iIndex < ffs.Length ; iIndex ++ ) {
					if( iIndex > 0 ) ssb.Append("|") ;
					ssb.Append(ffs[iIndex]) ;
				}
				return ssb.ToString() ;
			}
			return null ;
		}
		public virtual bool Load( string strFileName ) {
			// The name is stored before parsing, so it remains set even when FromXML returns false
			// or loading throws.
			this.strSaveFileName = strFileName ;
			System.Xml.XmlDocument myXMLDoc = new XmlDocument() ;
			myXMLDoc.XmlResolver = null ;
			myXMLDoc.Load(strFileName) ;
			myXMLDoc = this.PrepareXMLDocument(myXMLDoc) ;
			if( myDocument.FromXML(myXMLDoc.DocumentElement) ) {
				myDocument.FileName = strSaveFileName ;
				return true ;
			}
			else {
				return false ;
			}
		}
		
		public virtual bool Load( Stream myStream ) {
			System.Xml.XmlDocument myXMLDoc = new XmlDocument() ;
			myXMLDoc.XmlResolver = null ;
			myXMLDoc.Load(myStream) ;
			myXMLDoc = this.PrepareXMLDocument(myXMLDoc) ;
			return myDocument.FromXML(myXMLDoc.DocumentElement) ;
		}
		
		public virtual bool Load( byte[] bs ) {
			XmlDocument myXMLDoc = LoadXMLDocument( bs ) ;
			myXMLDoc = this.PrepareXMLDocument(myXMLDoc) ;
			return myDocument.FromXML(myXMLDoc.DocumentElement) ;
		}
		
		/// <summary>
		/// Parses the whole byte array as one XML document from an in-memory stream that the using
		/// block disposes.
		/// </summary>
		protected System.Xml.XmlDocument LoadXMLDocument( byte[] bs ) {
			XmlDocument myXMLDoc = new XmlDocument() ;
			myXMLDoc.XmlResolver = null ;
			using( MemoryStream myStream = new MemoryStream(bs)) {
				myXMLDoc.Load(myStream) ;
				myStream.Close();
			}
			return myXMLDoc;
		}
		
		/// <summary>
		/// The default passes the document through unchanged.
		/// </summary>
		protected virtual XmlDocument PrepareXMLDocument( XmlDocument doc ) {
			return doc ;
		}
		/// <summary>
		/// Loads the stylesheet with evidence built from the source document's BaseURI and writes
		/// the transform output to a string. LoadXml then reparses that string, so the output must
		/// be well-formed XML with a single root or it throws.
		/// </summary>
		protected virtual XmlDocument ConvertXMLDocument( System.Xml.XmlDocument XSLDoc , System.Xml.XmlDocument XMLDoc , string strFileName ) {
			System.Xml.Xsl.XslTransform myTrans = new XslTransform();
			myTrans.Load( XSLDoc , new XmlUrlResolver() , XmlSecureResolver.CreateEvidenceForUrl( XMLDoc.BaseURI ) ) ;
			System.IO.StringWriter sw = new StringWriter() ;
			XsltArgumentList argList = new XsltArgumentList();
			// The parameter is added in the empty namespace only when a file name is known.
			if( strFileName != null ) argList.AddParam("xmlsource","",strFileName) ;
			myTrans.Transform( XMLDoc , argList , sw , new XmlUrlResolver() ) ;
			System.Xml.XmlDocument myDoc = new XmlDocument() ;
			myDoc.LoadXml(sw.ToString()) ;
			sw.Close() ;
			return myDoc ;
		}
	}
}
