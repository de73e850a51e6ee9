/*
 * Collects XML text in one StringBuilder that every writer made by CreateWriter appends to, so
 * successive writes concatenate rather than replace. CreateReader, ToString and Save each read a
 * snapshot of the whole buffer at the time of the call.
 */
using System.Text;
using System.IO;
using System.Xml;

namespace TalneRia
{
	public class XMLStringBuffer
	{
		private StringBuilder myStringBuffer=new StringBuilder();
		/// <summary>
		/// 将XmlDocument对象的内容写到自身变量StringBuffer中，并由Indent参数来指定是否需要将XML进行格式化。
		/// </summary>
		public void Write(XmlDocument myDoc,bool Indent)
		{
			XmlTextWriter myWriter = CreateWriter(Indent);
			myDoc.WriteContentTo(myWriter);
			// Closing flushes the writer's pending output into the shared builder, so the builder
			// holds the full content once Write returns.
			myWriter.Close();
		}

		/// <summary>
		/// 根据参数来创建一个向内部变量 StringBuffer 写入数据的 XmlWriter
		/// </summary>
		public XmlTextWriter CreateWriter(bool Indent)
		{
			StringWriter myStringWriter = new StringWriter(myStringBuffer);
			XmlTextWriter myXmlWriter = new System.Xml.XmlTextWriter(myStringWriter);
			if(Indent)
			{
				myXmlWriter.Formatting=System.Xml.Formatting.Indented;
				myXmlWriter.Indentation=4;
				myXmlWriter.IndentChar=' ';
			}
			else
				myXmlWriter.Formatting=System.Xml.Formatting.None;
			return myXmlWriter;	
		}

		public XmlTextWriter CreateWriter()
		{
			return CreateWriter(false);
		}

		/// <summary>
		/// 根据内部变量 StringBuffer 创建一个XmlTextReader
		/// </summary>
		public XmlTextReader CreateReader()
		{
			// The reader parses a copy of the current text, so it does not see later writes.
			StringReader myReader=new StringReader( myStringBuffer.ToString() );
			XmlTextReader myXmlReader=new XmlTextReader(myReader);
			return myXmlReader;
		}

		/// <summary>
		/// 返回自身内部的内容。
		/// </summary>
		public override string ToString()
		{
			return myStringBuffer.ToString();
		}

		public string ToString(bool RemoveXMLDeclear)
		{
			string str= myStringBuffer.ToString();
			if(RemoveXMLDeclear)
				str=StringXMLHelper.RemoveXMLDeclear(str);
			return str;
		}

		public void Save(string FileName,System.Text.Encoding vEncoding)
		{
			// Passing false for append overwrites any existing file, and the text is encoded with
			// vEncoding.
			using(StreamWriter myWriter=new StreamWriter(FileName,false,vEncoding))
			{
				myWriter.Write( myStringBuffer.ToString());
				myWriter.Close();
			}
		}
	}
}
