using System;
using System.IO;
using System.Net;
using System.Xml;

namespace DataSourceDom
{
	/// <summary>
	/// Reads documents by HTTP GET.
	/// </summary>
	public class XHttpClient
	{
		/// <summary>
		/// True for an absolute http or https address.
		/// </summary>
		public bool IsURL(string s)
		{
			Uri uri;
			return s != null && Uri.TryCreate(s.Trim(), UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		public byte[] Get(string url)
		{
			using (WebClient client = new WebClient())
				return client.DownloadData(url.Trim());
		}

		/// <summary>
		/// The XML at url; its declaration decides the encoding.
		/// </summary>
		public XmlDocument GetXMLDocument(string url)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(new MemoryStream(Get(url)));
			return doc;
		}
	}
}
