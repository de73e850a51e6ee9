using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections.Specialized ;
using TalneRia ;

namespace ZaldeRex
{
	/// <summary>
	/// 这个类中提供了一些通过反射机制来构建一个 Connection 的静态方法。
	/// </summary>
	public sealed class ConnectionHelper
	{
		/// <summary>
		/// Returns null for a null string, an unparsable string, or one without a Provider key.
		/// Provider XMLHttpConnection (any case) gives an XMLHttpConnection, Npgsql or PostgreSQL
		/// (any case) an NpgsqlConnection, any other provider containing "SQL" gives a
		/// SqlConnection, and all others give an OleDbConnection.
		/// </summary>
		static public IDbConnection CreateConnection(string strConn)
		{
			if(strConn==null)	return null;
			NameValueCollection theKey=StringAnalyseHelper.AnalyseNameValueList(strConn,';','=',false);
			if(theKey!=null)
			{
				string strValue=theKey["Provider"];
				if(strValue!=null)
				{
					strValue=strValue.ToUpper();
					if(strValue=="XMLHTTPCONNECTION")
						return new XMLHttpConnection(strConn);
					else if(strValue.IndexOf("SQL") >=0)//这里要特别实现 SqlConnection
					{
						// SqlConnection rejects the Provider keyword, so it is removed and the
						// remaining pairs are rebuilt. For example,
						// "Provider=SQLOLEDB;Server=a;Database=b" becomes "Server=a;Database=b;".
						theKey.Remove("Provider");
						string strNewConnString="";
						for(int i=0;i<theKey.Keys.Count;i++)
						{
							strNewConnString+=theKey.Keys[i]+"="+ theKey.Get( theKey.Keys[i] )+ ";";
						}
						if(strValue=="NPGSQL" || strValue=="POSTGRESQL")
							return new Npgsql.NpgsqlConnection(strNewConnString);
						return new SqlConnection(strNewConnString);
					}
					else
						return new OleDbConnection(strConn);
				}
			}
			return null;
		}

		/// <summary>
		/// 返回连接字符串的 Provider 属性，比如：XMLHttpConnection
		/// </summary>
		static public string GetProvider(string strConnection)
		{
			NameValueCollection theKey=StringAnalyseHelper.AnalyseNameValueList(strConnection,';','=',false);
			if(theKey!=null)
				return theKey["Provider"];
			return null;
		}

		static public bool IsXMLHttpConnection(IDbConnection myConn)
		{
			if(myConn is XMLHttpConnection)
				return true;
			else 
				return false;
		}

		static public bool IsXMLHttpConnection(string strConnection)
		{
			// The comparison ignores case. A missing provider compares unequal and gives false.
			if(string.Compare( GetProvider(strConnection),"xmlhttpconnection",true)==0)
				return true;
			else return false;
		}

		static public bool IsSQLServer(IDbConnection myConn)
		{
			if(myConn!=null)
			{
				if(myConn is SqlConnection)
					return true;
				else if(myConn is OleDbConnection)
				{
					string strProvider=((OleDbConnection)myConn).Provider;
					// OLE DB connections count as SQL Server only when the provider name starts
					// with SQLOLEDB, matched with case.
					return strProvider.StartsWith("SQLOLEDB");
				}
			}
			return false;
		}

		static public bool IsOracle(IDbConnection myConn)
		{
			if(myConn!=null && myConn is OleDbConnection )
			{
				string strProvider=((OleDbConnection)myConn).Provider;
				return (strProvider.StartsWith("OraOLEDB.Oracle") || strProvider.StartsWith("MSDAORA"));
			}
			else return false;
		}

		static public bool IsJet40(IDbConnection myConn)
		{
			if(myConn!=null && myConn is OleDbConnection)
			{
				string strProvider=((OleDbConnection)myConn).Provider;
				// Upper-casing makes any casing match, but only the exact 4.0 provider name
				// qualifies.
				return strProvider.ToUpper()=="MICROSOFT.JET.OLEDB.4.0";
			}
			else return false;
		}
		private ConnectionHelper()	{}
	}
}
