using System;
using System.Xml;
using System.IO;

namespace ZenviVio
{
	/// <summary>
	/// Writes a document as plain XML; the mirror of DesignDocumentReader.
	/// </summary>
	public class DesignDocumentWriter
	{
		protected DesignDocument myDocument = null;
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
		/// <summary>
		/// Entries are display name and pattern pairs, so the length should be even.
		/// </summary>
		public virtual string[] FileFilter
		{
			get
			{
				return new String[] { "XML文件" , "*.xml" , "所有文件" , "*.*" } ;
			}
		}
		/// <summary>
		/// Joins the entries with "|" in the form file dialogs expect. Returns null when
		/// FileFilter is null.
		/// </summary>
		public string GetFileFilter()
		{
			String[] ffs = FileFilter ;
			if( ffs == null ) return null ;
			return String.Join( "|" , ffs ) ;
		}
		protected XmlDocument CreateXMLDocument()
		{
			XmlDocument myXMLDoc = new XmlDocument() ;
			myDocument.ToXMLDocument( myXMLDoc ) ;
			return myXMLDoc ;
		}
		public virtual bool Save( string strFileName )
		{
			CreateXMLDocument().Save( strFileName ) ;
			return true ;
		}
		public virtual bool Save( Stream myStream )
		{
			CreateXMLDocument().Save( myStream ) ;
			return true ;
		}
		public virtual byte[] SaveBinary()
		{
			using( MemoryStream myStream = new MemoryStream() )
			{
				Save( myStream ) ;
				return myStream.ToArray() ;
			}
		}
	}
}
