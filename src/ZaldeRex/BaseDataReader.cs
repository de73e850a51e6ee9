using System;
using System.Data;

namespace ZaldeRex
{
	/// <summary>
	/// Base of the readers that only supply values, names and row moves; the rest of
	/// IDataReader is built on top. Typed getters convert with Convert, as DataTableReader does.
	/// </summary>
	public abstract class BaseDataReader : IDataReader
	{
		protected abstract object InnerGetValue(int index);
		protected abstract bool InnerIsDBNull(int index);

		#region IDataReader 成员

		public abstract bool Read();
		public abstract void Close();
		public abstract bool IsClosed { get; }
		public abstract string GetName(int i);
		public abstract int FieldCount { get; }

		public virtual int RecordsAffected
		{
			get
			{
				return -1;
			}
		}

		public int Depth
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// One result set only.
		/// </summary>
		public bool NextResult()
		{
			return false;
		}

		public DataTable GetSchemaTable()
		{
			throw new System.NotSupportedException("对象不支持 GetSchemaTable 成员");
		}

		public void Dispose()
		{
			Close();
		}

		#endregion

		#region IDataRecord 成员

		public object GetValue(int i)
		{
			if (InnerIsDBNull(i))
				return DBNull.Value;
			return InnerGetValue(i);
		}

		public bool IsDBNull(int i)
		{
			return InnerIsDBNull(i);
		}

		public object this[string name]
		{
			get
			{
				return GetValue(GetOrdinal(name));
			}
		}

		public object this[int i]
		{
			get
			{
				return GetValue(i);
			}
		}

		/// <summary>
		/// The name match ignores case; an unknown name returns -1.
		/// </summary>
		public int GetOrdinal(string name)
		{
			for (int i = 0; i < FieldCount; i++)
				if (string.Compare(name, GetName(i), true) == 0)
					return i;
			return -1;
		}

		/// <summary>
		/// The column types are not known before the rows are read, so any value fits.
		/// </summary>
		public virtual Type GetFieldType(int i)
		{
			return typeof(object);
		}

		public string GetDataTypeName(int i)
		{
			return GetFieldType(i).ToString();
		}

		public int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public bool GetBoolean(int i)
		{
			return Convert.ToBoolean(GetValue(i));
		}

		public byte GetByte(int i)
		{
			return Convert.ToByte(GetValue(i));
		}

		public char GetChar(int i)
		{
			return Convert.ToChar(GetValue(i));
		}

		public short GetInt16(int i)
		{
			return Convert.ToInt16(GetValue(i));
		}

		public int GetInt32(int i)
		{
			return Convert.ToInt32(GetValue(i));
		}

		public long GetInt64(int i)
		{
			return Convert.ToInt64(GetValue(i));
		}

		public float GetFloat(int i)
		{
			return Convert.ToSingle(GetValue(i));
		}

		public double GetDouble(int i)
		{
			return Convert.ToDouble(GetValue(i));
		}

		public decimal GetDecimal(int i)
		{
			return Convert.ToDecimal(GetValue(i));
		}

		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(GetValue(i));
		}

		public string GetString(int i)
		{
			return Convert.ToString(GetValue(i));
		}

		public Guid GetGuid(int i)
		{
			object v = GetValue(i);
			return v is Guid ? (Guid)v : new Guid(Convert.ToString(v));
		}

		/// <summary>
		/// Copies from a byte[] value (a string value is taken as Base64); with a null buffer
		/// returns the whole length.
		/// </summary>
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			object v = GetValue(i);
			byte[] bs = v is string ? Convert.FromBase64String((string)v) : (byte[])v;
			if (buffer == null)
				return bs.Length;
			int count = (int)Math.Max(0, Math.Min(length, bs.Length - fieldOffset));
			Array.Copy(bs, fieldOffset, buffer, bufferoffset, count);
			return count;
		}

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			string s = Convert.ToString(GetValue(i));
			if (buffer == null)
				return s.Length;
			int count = (int)Math.Max(0, Math.Min(length, s.Length - fieldoffset));
			s.CopyTo((int)fieldoffset, buffer, bufferoffset, count);
			return count;
		}

		public IDataReader GetData(int i)
		{
			throw new System.NotSupportedException("对象不支持 GetData 成员");
		}

		#endregion
	}
}
