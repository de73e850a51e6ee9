/*
 * Builds an SQL Where clause by joining conditions with " And ", doubling single quotes in names
 * and quoted values and rejecting unquoted values that do not parse as decimals. intMode switches
 * between plain equality conditions and an open in-list, which must be filled by calling
 * BeginAddIn, AddInValue and EndAddIn in that order.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace ZaldeRex
{
	public class WhereSQLCreator
	{
		protected StringBuilder myStr = new StringBuilder();
		protected int intMode = 0;
		protected int intInCount = 0;
		private bool HasContent( string txt )
		{
			if( txt == null || txt.Length == 0 ) return false;
			foreach( char a in txt )
			{
				if( char.IsWhiteSpace( a ) != true )
				{
					return true;
				}
			}
			return false;
		}
		public void Add( string strName , string strValue , bool Mark )
		{
			// Skipped for blank values and while an in-list is open; for example, strName "Name"
			// with "O'Neil" and Mark true appends Name='O''Neil'.
			if( intMode == 0 && HasContent( strValue ) )
			{
				if( myStr.Length > 0 ) myStr.Append(" And ");
				myStr.Append(FixSQLString(strName));
				myStr.Append("=");
				if( Mark ) myStr.Append( "'" + FixSQLString(strValue.Trim() ) + "'");
				else myStr.Append( FormatNumericValue(strValue.Trim()));
			}
		}
		public void AddCondition( string Condition )
		{
			if( HasContent( Condition ) )
			{
				if( myStr.Length > 0 ) myStr.Append(" And ");
				myStr.Append( Condition ) ;
			}
		}
		public void BeginAddIn(string strName )
		{
			intMode = 1;
			if( myStr.Length > 0 ) myStr.Append(" And ");
			myStr.Append(" " + FixSQLString(strName) +" in (");
			intInCount = 0;
		}
		public void AddInValue(string strValue , bool Mark )
		{
			if( intMode == 1 ){
				if( intInCount > 0 )
					myStr.Append(" , ");
				if( Mark )myStr.Append( " '" + FixSQLString( strValue.Trim()) + "' " );
				else myStr.Append( FormatNumericValue( strValue ) );
				intInCount ++ ;
			}
		}
		public void EndAddIn()
		{
			if( intMode == 1 ){
				myStr.Append(")");
				intMode = 0;
				intInCount=0;
			}
		}
		/// <summary>
		/// Returns the text unchanged after the parse check, so the literal is written as given;
		/// throws ArgumentException on null or non-numeric input.
		/// </summary>
		private string FormatNumericValue(string strValue)
		{
			decimal number;
			if( strValue == null || !decimal.TryParse( strValue , NumberStyles.Float , CultureInfo.InvariantCulture , out number ) )
				throw new ArgumentException( "Value is not a numeric literal: " + strValue , "strValue" );
			return strValue;
		}
		public string FixSQLString(string strText)
		{
			if( strText == null ) return strText;
			return strText.Replace( "'" , "''" );
		}
		public override string ToString()
		{
			// With nothing added, the result is an empty string rather than a bare Where.
			if( myStr.Length == 0 ) return "";
			else
				return " Where " + myStr.ToString();
		}
	}
}
