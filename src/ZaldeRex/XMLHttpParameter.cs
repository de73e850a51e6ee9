/*
 * Holds the parameters XMLHttpCommand writes, in collection order, into its request body.
 * XMLHttpParameter only stores what it is given, and every by-name member of the ArrayList-based
 * collection goes through one case-insensitive linear IndexOf.
 */
using System;
using System.Collections;
using System.Data;

namespace ZaldeRex
{
	/// <summary>
	/// A parameter of an XMLHttpCommand; only its name and value are sent.
	/// </summary>
	public class XMLHttpParameter : IDbDataParameter
	{
		/// <summary>
		/// These are kept for IDbDataParameter; CreateRequest reads only ParameterName and Value.
		/// </summary>
		private DbType intDbType = DbType.String;
		private ParameterDirection intDirection = ParameterDirection.Input;
		private string strParameterName = null;
		private string strSourceColumn = null;
		private DataRowVersion intSourceVersion = DataRowVersion.Current;
		private object myValue = null;
		private byte bytPrecision = 0;
		private byte bytScale = 0;
		private int intSize = 0;

		public DbType DbType { get { return intDbType; } set { intDbType = value; } }
		public ParameterDirection Direction { get { return intDirection; } set { intDirection = value; } }
		/// <summary>
		/// Always true, as a null or DBNull Value is sent as null="1".
		/// </summary>
		public bool IsNullable { get { return true; } }
		public string ParameterName { get { return strParameterName; } set { strParameterName = value; } }
		public string SourceColumn { get { return strSourceColumn; } set { strSourceColumn = value; } }
		public DataRowVersion SourceVersion { get { return intSourceVersion; } set { intSourceVersion = value; } }
		public object Value { get { return myValue; } set { myValue = value; } }
		public byte Precision { get { return bytPrecision; } set { bytPrecision = value; } }
		public byte Scale { get { return bytScale; } set { bytScale = value; } }
		public int Size { get { return intSize; } set { intSize = value; } }
	}

	/// <summary>
	/// The parameters of an XMLHttpCommand, in order; names compare ignoring case.
	/// </summary>
	public class XMLHttpParameterCollection : ArrayList, IDataParameterCollection
	{
		public object this[string parameterName]
		{
			get
			{
				// An unknown name gives index -1, which the ArrayList indexer rejects with
				// ArgumentOutOfRangeException.
				return this[IndexOf(parameterName)];
			}
			set
			{
				this[IndexOf(parameterName)] = value;
			}
		}

		public bool Contains(string parameterName)
		{
			return IndexOf(parameterName) >= 0;
		}

		public int IndexOf(string parameterName)
		{
			// Among duplicate names the first wins; a null name matches the first unnamed
			// parameter, since string.Compare counts two nulls equal.
			for (int i = 0; i < Count; i++)
				if (string.Compare(((IDataParameter)this[i]).ParameterName, parameterName, true) == 0)
					return i;
			return -1;
		}

		public void RemoveAt(string parameterName)
		{
			// An unknown name throws here too, through index -1.
			RemoveAt(IndexOf(parameterName));
		}
	}
}
