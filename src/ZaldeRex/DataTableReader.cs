/*
 * Exposes an in-memory DataTable through the forward-only IDataReader interface. The table is
 * either wrapped as given or built by copying every row of another reader into a new table with
 * the same column names and types. Read moves a row index that starts at -1 and caches the current
 * row, and the typed getters convert that cached row's values with Convert, so they need a
 * successful Read first. Close disposes and drops the table when DisposeDataTable is set, and
 * IsClosed reports that. NextResult and GetSchemaTable throw NotSupportedException.
 */
using System;
using System.Data ;
using System.Data.Common ;


namespace ZaldeRex
{
	public class DataTableReader :IDataReader 
	{
		/// <summary>
		/// Defaults to true, so Close also disposes a table the caller passed in unless this is set
		/// to false first.
		/// </summary>
		protected bool bolDisposeDataTable=true;
		protected DataTable myTable=null;
		protected int intRowIndex=0;
		protected DataRow myRow=null;
		protected int intRecordsAffected=0;

		public bool DisposeDataTable
		{
			get
			{
				return bolDisposeDataTable;
			}
			set
			{
				bolDisposeDataTable=value;
			}
		}

		public DataTable InnerDataTable
		{
			get
			{
				return myTable;
			}
		}

		public void SetDataTable(DataTable  t)
		{
			myTable = t;
			// Starting at -1 means the first Read lands on row 0.
			intRowIndex=-1;
			myRow=null;
		}

		public void SetDataTable(IDataReader myReader)
		{
			// Reads the source to its end and copies all rows eagerly, but does not close the
			// source reader.
			myTable=new DataTable("reader");
			for(int i=0;i<myReader.FieldCount;i++)
				myTable.Columns.Add(myReader.GetName(i),myReader.GetFieldType(i));
			while(myReader.Read())
			{
				DataRow newRow=myTable.NewRow();
				for(int i=0;i<myReader.FieldCount;i++)
					newRow[i]=myReader.GetValue(i);
				myTable.Rows.Add(newRow);
			}
			// Taken after the loop because the source reports its count once it has been read
			// through.
			intRecordsAffected=myReader.RecordsAffected;
			intRowIndex=-1;
			myRow=null;
		}

		public DataTableReader()
		{
		}

		public DataTableReader(DataTable t) 
		{
			SetDataTable(t);
		}
		public DataTableReader(IDataReader myReader)
		{
			SetDataTable(myReader);
		}

		
		#region IDataReader 成员

		public int RecordsAffected
		{
			get
			{
				return intRecordsAffected;
			}
		}

		public bool IsClosed
		{
			get
			{
				return myTable==null;
			}
		}

		public bool NextResult()
		{
			throw new System.NotSupportedException ("对象不支持 NextResult 成员");
		}

		public void Close()
		{
			// With DisposeDataTable false the table is kept, so IsClosed stays false after Close.
			if( bolDisposeDataTable && myTable != null )
			{
				myTable.Dispose();
				this.myTable = null;
			}
		}

		public bool Read()
		{
			// For a two-row table, successive calls return true for row 0, true for row 1, then
			// false with myRow null, and they keep returning false after that.
			intRowIndex++;
			if( intRowIndex>=0 && intRowIndex<myTable.Rows.Count )
			{
				myRow=myTable.Rows[intRowIndex];
				return true;
			}
			else
			{
				myRow=null;
				return false;
			}
		}

		public int Depth
		{
			get
			{
				return 0;
			}
		}

		public DataTable GetSchemaTable()
		{
			throw new System.NotSupportedException ("对象不支持 GetSchemaTable 成员");
		}

		#endregion

		#region IDataRecord 成员

		public void Dispose()
		{
			Close();
		}

		public int GetInt32(int i)
		{
			// Convert accepts compatible types such as the string "12", but a DBNull value throws
			// InvalidCastException, so check IsDBNull first.
			return Convert.ToInt32( myRow[i]);
		}

		public object this [string name]
		{
			get
			{
				return myRow[name];
			}
		}

		object System.Data.IDataRecord .this [int i]
		{
			get
			{
				return myRow[i];
			}
		}

		public object GetValue(int i)
		{
			return myRow[i];
		}

		public bool IsDBNull(int i)
		{
			return System.DBNull.Value.Equals ( myRow[i]);
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			return 0;
		}

		public byte GetByte(int i)
		{
			return Convert.ToByte(  myRow[i]);
		}

		public Type GetFieldType(int i)
		{
			return myTable.Columns[i].DataType;
		}

		public decimal GetDecimal(int i)
		{
			return Convert.ToDecimal(myRow[i] );
		}

		public int GetValues(object[] values)
		{
			// values must have at least FieldCount slots; the return value is the column count,
			// not the array length.
			for (int i = 0; i < myTable.Columns.Count; i++) 
			{
				values[i] = myRow[i];
			}
			return myTable.Columns.Count;
		}

		public string GetName(int i)
		{
			return myTable.Columns[i].ColumnName;
		}

		public int FieldCount
		{
			get
			{
				return myTable.Columns.Count;
			}
		}

		public long  GetInt64(int i)
		{
			return Convert.ToInt64( myRow[i]);
		}

		public double GetDouble(int i)
		{
			return Convert.ToDouble(  myRow[i] );
		}

		public bool GetBoolean(int i)
		{
			return Convert.ToBoolean( myRow[i] );
		}

		public Guid GetGuid(int i)
		{
			return new Guid();
		}

		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(  myRow[i]);
		}

		public int GetOrdinal(string name)
		{
			// Case-insensitive linear scan that returns the first matching column, or -1 instead
			// of throwing when none matches.
			for(int i=0;i<this.myTable.Columns.Count;i++)
				if(string.Compare(name,myTable.Columns[i].ColumnName,true)==0)
					return i;
			return -1;
		}
		
		public string GetDataTypeName(int i)
		{
			return myTable.Columns[i].DataType.ToString () ;
		}

		public float GetFloat(int i)
		{
			return Convert.ToSingle( myRow[i] );
		}

		public IDataReader GetData(int i)
		{
			return null;
		}
		
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			return 0;
		}

		public string GetString(int i)
		{
			return Convert.ToString( myRow[i] );
		}

		public char GetChar(int i)
		{
			return Convert.ToChar( myRow[i] );
		}

		public short GetInt16(int i)
		{
			return Convert.ToInt16( myRow[i] );
		}

		#endregion
	}
}
