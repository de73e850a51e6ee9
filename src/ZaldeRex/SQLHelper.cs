using System;
using System.Collections;
using System.Text;

namespace ZaldeRex
{
	/// <summary>
	/// Field-name helpers for SQL. Full names are "table.field".
	/// </summary>
	public sealed class SQLHelper
	{
		/// <summary>
		/// Index of name in names, ignoring case; failing that, the field parts (after the last
		/// '.') are compared, so "table.field" finds "field". -1 when absent or null.
		/// </summary>
		public static int FieldIndexOf(string[] names, string name)
		{
			if (names == null || name == null)
				return -1;
			for (int i = 0; i < names.Length; i++)
				if (string.Compare(names[i], name, true) == 0)
					return i;
			string field = GetFieldPart(name);
			for (int i = 0; i < names.Length; i++)
				if (names[i] != null && string.Compare(GetFieldPart(names[i]), field, true) == 0)
					return i;
			return -1;
		}

		private static string GetFieldPart(string name)
		{
			return name.Substring(name.LastIndexOf('.') + 1);
		}

		/// <summary>
		/// "select t.a, t.b from t" from the full names; each table is listed once, in order.
		/// Null for no names.
		/// </summary>
		public static string BuildSelectSQL(string[] fullNames)
		{
			if (fullNames == null || fullNames.Length == 0)
				return null;
			ArrayList tables = new ArrayList();
			StringBuilder sql = new StringBuilder("select ");
			for (int i = 0; i < fullNames.Length; i++)
			{
				if (i > 0)
					sql.Append(", ");
				sql.Append(fullNames[i]);
				int index = fullNames[i].LastIndexOf('.');
				if (index > 0 && !tables.Contains(fullNames[i].Substring(0, index)))
					tables.Add(fullNames[i].Substring(0, index));
			}
			if (tables.Count > 0)
				sql.Append(" from " + string.Join(", ", (string[])tables.ToArray(typeof(string))));
			return sql.ToString();
		}

		private SQLHelper()
		{
		}
	}
}
