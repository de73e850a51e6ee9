/*
 * Implements IDataReader as a reader that is always closed and holds no rows, fields or result
 * sets. Read and NextResult return false, so a caller's read loop ends at once. Every getter
 * returns zero, a default value or null without checking its index or name. Close and Dispose do
 * nothing, so an instance needs no cleanup.
 */
using System ;
using System.Data ;
using System.Data.Common;

namespace ZaldeRex
{
	/// <summary>
	/// NullDataReader
	/// </summary>
	public class NullDataReader : IDataReader
	{
		//RecordsAffected
		public int RecordsAffected { get { return 0 ; } }
		//IsClosed
		public bool IsClosed { get { return true ;}}

		public NullDataReader()
		{
		}

		public bool NextResult ( ) { return false ; }

		public void Close() {  }

		public bool Read() { return false ; }

		public int Depth { get { return 0 ; } }

		public DataTable GetSchemaTable ( ) { return null ; }

		public void Dispose () {  }

		public int GetInt32(int i) { return 0 ;}

		public object this[ String name ] { get { return null ; } }
		/// <summary>
		/// The integer indexer is implemented explicitly, so it can be reached only through an
		/// IDataRecord or IDataReader reference; both indexers return null for any key.
		/// </summary>
		object IDataRecord.this[ int i ] { get { return null ; } }

		public object GetValue(int i) { return null ; }

		/// <summary>
		/// Reports every field as DBNull; GetValue returns null, which the DBValueHelper ReadDB
		/// methods map to their missing-value sentinels.
		/// </summary>
		public bool IsDBNull(int i) { return true ; }

		public long GetBytes(int i, long fieldOffset, Byte[] buffer, int bufferoffset, int length) { return 0 ; }

		public byte GetByte(int i) { return 0 ; }

		public Type GetFieldType(int i) { return null ; }

		public decimal GetDecimal(int i) { return 0; }

		public int GetValues(object[] values) { return 0 ; }

		public string GetName(int i) { return null ; }

		public int FieldCount { get { return 0 ; } }

		public long GetInt64(int i) { return 0; }

		public double GetDouble(int i) { return 0; }

		public Boolean GetBoolean(int i) { return false ; }

		public Guid GetGuid(int i) { return new Guid (); }

		public DateTime GetDateTime(int i) { return new DateTime (); }

		public int GetOrdinal(string name) { return 0 ; }

		public string GetDataTypeName(int i) { return null ; }

		public Single GetFloat(int i) { return 0 ; }

		public IDataReader GetData(int i) { return null ; }

		public long GetChars(int i, long fieldoffset, Char[] buffer, int bufferoffset, int length) { return 0 ; }

		public string GetString(int i) { return null ; }

		public char GetChar(int i) { return default(char) ; }

		public Int16 GetInt16(int i) { return 0 ; }
	}
}
