/*
 * Streams the rows of an IDataReader into a Stream through a StreamValueCollection. Assigning the
 * reader rebuilds one column entry per field from its name and type. WriteHead writes the column
 * structure, and each record write copies the current row into the columns and writes it.
 * WriteHead must come before the records, as the static Write helpers do. The writer owns any
 * FileStream it opens from a file name, and Close or Dispose closes whichever stream it holds.
 */
using System;
using System.IO;
using System.Data;
using System.Text;

namespace TalneRia
{
	public class DataStreamWriter:IDisposable
	{
		protected Stream myStream=null;
		protected StreamValueCollection myColumns=new StreamValueCollection();
		public StreamValueCollection Columns
		{
			get
			{
				return(myColumns);
			}
		}

		protected IDataReader myDataReader=null;
		public IDataReader DataReader
		{
			get
			{
				return(myDataReader);
			}
			set
			{
				myDataReader=value;
				ResetColumns();
			}
		}

		public Encoding ContentEncoding
		{
			get
			{
				return(myColumns.ContentEncoding);
			}
			set
			{
				myColumns.ContentEncoding=value;
			}
		}

		protected void ResetColumns()
		{
			myColumns.Clear();
			if(myDataReader!=null)
			{
				for(int i=0;i<myDataReader.FieldCount;i++)
				{
					myColumns.Add(myDataReader.GetName(i),myDataReader.GetFieldType(i));
				}
			}
		}

		public DataStreamWriter()
		{
		}

		public DataStreamWriter(Stream s)
		{
			myStream=s;
			ResetColumns();
		}

		public DataStreamWriter(string strFileName)
		{
			// FileMode.Create replaces an existing file. No column set is built here, so
			// DataReader must be assigned before writing.
			myStream=new FileStream(strFileName,FileMode.Create,FileAccess.Write);
		}

		public DataStreamWriter(IDataReader vReader)
		{
			DataReader=vReader;
		}

		public DataStreamWriter(IDataReader vReader,Stream s)
		{
			myStream=s;
			DataReader=vReader;
		}

		public DataStreamWriter(IDataReader vReader,string strFileName)
		{
			DataReader=vReader;
			myStream=new FileStream(strFileName,FileMode.Create,FileAccess.Write);
		}

		public DataStreamWriter(IDataReader vReader,Stream s,Encoding vContentEncoding)
		{
			DataReader=vReader;
			myStream=s;
			myColumns.ContentEncoding=vContentEncoding;
		}

		public DataStreamWriter(IDataReader vReader,string strFileName,Encoding vContentEncoding)
		{
			DataReader=vReader;
			myStream=new FileStream(strFileName,FileMode.Create,FileAccess.Write);
			myColumns.ContentEncoding=vContentEncoding;
		}

		/// <summary>
		/// The stream is left open here, so the caller still owns it.
		/// </summary>
		public static int Write(IDataReader vReader,Stream myStream)
		{
			DataStreamWriter myWriter=new DataStreamWriter(vReader,myStream);
			myWriter.WriteHead();
			return(myWriter.Write());
		}

		public static int Write(IDataReader vReader,string strFileName)
		{
			DataStreamWriter myWriter=new DataStreamWriter(vReader,strFileName);
			myWriter.WriteHead();
			int lngValue=myWriter.Write();
			myWriter.Close();
			return(lngValue);
		}

		public static int Write(IDbConnection conn,string strSQL,Stream myStream)
		{
			// The command and reader are both disposed when this returns, even on an exception.
			// The connection must already be open, and it stays open.
			using(IDbCommand cmd=conn.CreateCommand())
			{
				cmd.CommandText=strSQL;
				using(IDataReader dr=cmd.ExecuteReader())
				{
					int lngValue=DataStreamWriter.Write(dr,myStream);
					dr.Close();
					return(lngValue);
				}
			}
		}

		public static int Write(IDbConnection conn,string strSQL,string strFileName)
		{
			using(IDbCommand cmd=conn.CreateCommand())
			{
				cmd.CommandText=strSQL;
				using(IDataReader dr=cmd.ExecuteReader())
				{
					int lngValue=DataStreamWriter.Write(dr,strFileName);
					dr.Close();
					return(lngValue);
				}
			}
		}

		public void Close()
		{
			if(myStream!=null)
			{
				myStream.Close();
				// Clearing the field makes a second Close or Dispose do nothing.
				myStream=null;
			}
		}

		public void WriteHead()
		{
			myColumns.WriteStruct(myStream);
		}

		public bool WriteOneRecord()
		{
			// Reads the reader's current row, so Read must have returned true first. Nulls are
			// marked by DBNullFlag with a null Value.
			for(int i=0;i<myDataReader.FieldCount;i++)
			{
				if(myDataReader.IsDBNull(i))
				{
					myColumns[i].DBNullFlag=true;
					myColumns[i].Value=null;
				}
				else
				{
					myColumns[i].DBNullFlag=false;
					myColumns[i].Value=myDataReader.GetValue(i);
				}
			}
			myColumns.WriteData(myStream);
			return(true);
		}

		public int Write(int MaxRecordCount)
		{
			int lngRecordCount=0;
			while(myDataReader.Read())
			{
				if(WriteOneRecord())
				{
					lngRecordCount++;
					// A maximum of zero or less means no limit; with 100 the loop stops right
					// after the 100th record.
					if(MaxRecordCount>0)
					{
						if(lngRecordCount>=MaxRecordCount)
						{
							break;
						}
					}
				}
				else
				{
					break;
				}
			}
			return(lngRecordCount);
		}

		public int Write()
		{
			return(this.Write(0));
		}

	     #region IDisposable 成员

	     public void Dispose()
	     {
		     Close();
	     }

	     #endregion
    }
}
