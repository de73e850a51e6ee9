/*
 * Reads records from a byte stream as a data reader. The column collection holds both the field
 * layout and the current row, and this class only passes the stream and the encoding to it. Attach
 * a stream through a constructor or Connect, call ReadHead to load the layout, then call Read for
 * each row and fetch values through the overridden accessors.
 */
using System.IO;
using System.Text;
using TalneRia;

namespace ZaldeRex
{
	public class StreamDataReader : BaseDataReader
	{
		protected StreamValueCollection myColumns2 = new StreamValueCollection();
		protected Stream myStream = null;
		/// <summary>
		/// Applied to the column collection at the start of every Read, so an encoding passed to a
		/// constructor or to ContentEncoding governs ReadHead but is replaced for row data.
		/// </summary>
		protected Encoding myContentEncoding = System.Text.Encoding.GetEncoding( 936 );
		public StreamDataReader()
			:base(){
		}
		public StreamDataReader(Stream s)
		{
			myStream = s;
		}
		public StreamDataReader(string strFileName)
		{
			myStream = new FileStream( strFileName , FileMode.Open , FileAccess.Read );
		}
		public StreamDataReader(Stream s , Encoding vContentEncoding)
		{
			myStream = s;
			myColumns2.ContentEncoding = vContentEncoding;
		}
		public StreamDataReader(string strFileName , Encoding vContentEncoding)
		{
			myStream = new FileStream( strFileName , FileMode.Open , FileAccess.Read );
			myColumns2.ContentEncoding = vContentEncoding;
		}
		public StreamValueCollection Columns
		{
			get
			{
				return myColumns2;
			}
		}
		public System.Text.Encoding ContentEncoding
		{
			get
			{
				return myColumns2.ContentEncoding;
			}
			set
			{
				myColumns2.ContentEncoding = value;
			}
		}
		public void Connect(Stream vStream)
		{
			myStream = vStream;
		}
		public void Connect(string strFileName)
		{
			myStream = new FileStream( strFileName , FileMode.Open , FileAccess.Read );
		}
		public bool ReadHead()
		{
			return myColumns2.ReadStruct( myStream );
		}
		protected override object InnerGetValue(int index)
		{
			return myColumns2.GetValue( index );
		}
		protected override bool InnerIsDBNull(int index)
		{
			return myColumns2[index].DBNullFlag;
		}
		#region  IDataReader 成员

		public override bool Read()
		{
			myColumns2.ContentEncoding = myContentEncoding;//还原编码
			return myColumns2.ReadData( myStream );
		}

		public override void Close()
		{
			if( myStream != null )
			{
				myStream.Close();
				myStream = null;
			}
		}

		public override bool IsClosed
		{
			get
			{
				// Also true after the parameterless constructor, until Connect attaches a stream.
				return myStream == null;
			}
		}

		
		public override string GetName(int i)
		{
			return myColumns2[ i ].Name;
		}

		public override int FieldCount
		{
			get
			{
				return myColumns2.Count;
			}
		}

		#endregion
	}
}
