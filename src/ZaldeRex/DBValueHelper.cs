/*
 * Represents missing database values with one sentinel per type: int.MinValue for integers, NaN
 * for float and double, DateTime.MinValue for dates, and null for strings and byte arrays. The
 * ReadDB methods turn DBNull or null column values into these sentinels. The GetParameterValue
 * overloads turn sentinels back into DBNull.Value for command parameters, and the ToString and
 * To...Value methods map them to and from text. The arithmetic helpers treat sentinels in two
 * ways: Div and CalcuteRate return a sentinel when an input is missing, while Sum skips a missing
 * operand and returns the other one.
 */
using System;

namespace ZaldeRex
{
	/// <summary>
	/// DBValueHelper
	/// </summary>
	public abstract class DBValueHelper
	{
		/// <summary>
		/// Returns Value1 as a whole-number percentage of Value2, truncated toward zero by the int
		/// cast; for example 1 and 3 give 33.333 then 33, and -1 and 3 give -33. A missing input or
		/// a zero divisor gives int.MinValue.
		/// </summary>
		public static int CalcuteRate ( int Value1 , int Value2 ) 
		{
			if ( Value1 == int.MinValue || Value2 == int.MinValue || Value2 == 0 )  return int.MinValue ;

			// The 100.0 literal makes the multiplication happen in double, so Value1 * 100 is
			// never computed in int arithmetic.
			return ( int ) ( Value1 * 100.0 / Value2 ) ;
		}

		/// <summary>
		/// A missing input or a zero divisor yields NaN, which IsNullValue(double) then reports as
		/// missing.
		/// </summary>
		public static double Div ( int Value1 , int Value2 ) 
		{
			if ( Value1 == int.MinValue || Value2 == int.MinValue || Value2 == 0 )  return Double.NaN ;

			return ( double ) Value1 / ( double ) Value2 ;
		}

		public static double Div ( float Value1 , float Value2 ) 
		{
			if ( Single.IsNaN ( Value1 ) || Single.IsNaN ( Value2 ) || Value2 == 0 )  return Double.NaN ;

			return ( double ) Value1 / ( double ) Value2 ;
		}

		public static double Div ( double Value1 , double Value2 ) 
		{
			// A zero divisor returns NaN rather than infinity, so all three Div overloads report
			// it the same way.
			if ( Double.IsNaN ( Value1 ) || Double.IsNaN ( Value2 ) || Value2 == 0 )  return Double.NaN ;

			return Value1 / Value2 ;
		}

		/// <summary>
		/// A missing operand is skipped rather than passed on, so Sum(int.MinValue, 5) is 5; if
		/// both are missing the result is int.MinValue, which is still missing.
		/// </summary>
		public static int Sum ( int Value1 , int Value2 ) 
		{
			if ( Value1 == int.MinValue ) return Value2 ;
			if ( Value2 == int.MinValue ) return Value1 ;

			return Value1 + Value2 ;
		}

		public static float Sum ( float Value1 , float Value2 ) 
		{
			if ( Single.IsNaN ( Value1 )) return Value2 ;
			if ( Single.IsNaN ( Value2 )) return Value1 ;

			return Value1 + Value2 ;
		}

		public static double Sum ( double Value1 , double Value2 ) 
		{
			if ( Double.IsNaN ( Value1 )) return Value2 ;
			if ( Double.IsNaN ( Value2 )) return Value1 ;

			return Value1 + Value2 ;
		}

		public static bool IsNullValue ( string vValue ) 
		{				
			return vValue == null ;
		}

		public static bool IsNullValue ( int vValue ) 
		{				
			return vValue == int.MinValue ;
		}

		public static bool IsNullValue ( float vValue ) 
		{				
			return Single.IsNaN ( vValue ) ;
		}

		public static bool IsNullValue ( double vValue ) 
		{				
			return Double.IsNaN ( vValue ) ;
		}

		public static bool IsNullValue ( DateTime vValue ) 
		{				
			return vValue == DateTime.MinValue ;
		}

		public static bool IsNullValue ( byte[] vValue ) 
		{				
			return vValue == null ;
		}

		/// <summary>
		/// Column values equal to DBNull.Value or null become null; anything else goes through
		/// Convert.ToString.
		/// </summary>
		public static string ReadDBString ( Object obj ) 
		{
			//DBNull, Null Obj, -> null
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return null ;

			return Convert.ToString ( obj ) ;
		}

		public static int ReadDBInteger ( Object obj ) 
		{
			//DBNull, Null Obj, -> int.MinValue
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return int.MinValue ;

			return Convert.ToInt32 ( obj ) ;
		}

		public static float ReadDBSingle ( Object obj ) 
		{
			//DBNull, Null Obj, -> Single.NaN
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return Single.NaN ;

			return Convert.ToSingle ( obj ) ;
		}

		public static double ReadDBDouble ( Object obj ) 
		{
			//DBNull, Null Obj, -> Double.NaN
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return Double.NaN ;

			return Convert.ToDouble ( obj ) ;
		}
	
		public static DateTime ReadDBDateTime ( Object obj ) 
		{
			//DBNull, Null Obj, -> DateTime.MinValue
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return DateTime.MinValue ;

			return Convert.ToDateTime ( obj ) ;
		}

		public static byte[] ReadDBByteArray ( Object obj ) 
		{
			//DBNull, Null Obj, -> null
			if ( DBNull.Value.Equals ( obj ) || obj == null ) return null  ;

			// The cast needs the column to hold a byte array; a value of any other type throws
			// InvalidCastException.
			return ( byte[] ) obj ;
		}

		/// <summary>
		/// Reverses ReadDBInteger: the sentinel becomes DBNull.Value so the parameter is sent as
		/// NULL, and any other value is boxed and returned.
		/// </summary>
		public static object GetParameterValue ( int vValue ) 
		{
			if ( vValue == int.MinValue )  return DBNull.Value ;

			return vValue;
		}

		public static object GetParameterValue ( string vValue ) 
		{
			if ( vValue == null )  return DBNull.Value ;

			return vValue;
		}

		public static object GetParameterValue ( float vValue ) 
		{
			if ( Single.IsNaN ( vValue ) )  return DBNull.Value ;

			return vValue;
		}

		public static object GetParameterValue ( double vValue ) 
		{
			if ( Double.IsNaN ( vValue ) )  return DBNull.Value ;

			return vValue;
		}

		public static object GetParameterValue ( DateTime vValue ) 
		{
			if ( vValue == DateTime.MinValue )  return DBNull.Value ;

			return vValue;
		}

		public static object GetParameterValue ( byte[] vValue ) 
		{
			if ( vValue == null )  return DBNull.Value ;

			return vValue;
		}

		/// <summary>
		/// Sentinels render as an empty string, so missing values show as blank text.
		/// </summary>
		public static string ToString ( int vValue ) 
		{
			if ( vValue == int.MinValue ) return "" ;

			return vValue.ToString();
		}

		public static string ToString ( float vValue ) 
		{
			if ( Single.IsNaN ( vValue )) return "" ;

			return vValue.ToString();
		}

		public static string ToString ( double vValue ) 
		{
			if ( Double.IsNaN ( vValue ) ) return "" ;

			return vValue.ToString();
		}

		public static string ToString ( DateTime vValue ) 
		{
			if ( vValue == DateTime.MinValue ) return "" ;

			// Only the date part is written, in year-month-day order; any time of day is dropped.
			return vValue.ToString("yyyy-MM-dd");
		}

		public static string ToString ( string vValue ) 
		{
			if ( vValue == null ) return "" ;

			return vValue;
		}

		/// <summary>
		/// Parses the leading characters by hand and throws no format errors. A minus sign before
		/// the first digit makes the result negative, digits build up the total, and a minus sign
		/// after a digit or any other character stops the scan. For "-42abc" the total goes 4 then
		/// 42, the scan stops at 'a', and the result is -42. For "abc", "-" or text with leading
		/// spaces, no digit is read and the result is int.MinValue.
		/// </summary>
		public static int ToIntegerValue ( string vValue ) 
		{
			if ( vValue == null || vValue.Length == 0 )  return int.MinValue ;

			int intValue = 0 ;
			bool hasVal = false ;
			bool isNeg = false ;

			char ch ;
			foreach ( char chT in vValue )
			{
				ch = chT ;
				if ( ch == '-' )
				{
					if ( hasVal ) 
					{
						break ;
					}
					isNeg = true ;
				}
				else if ( ch >= '0' && ch <= '9' ) 
				{
					intValue = intValue * 10 + ch - '0' ;
					hasVal = true ;
				}
				else 
				{
					break ;
				}
			}

			if ( ! hasVal ) return int.MinValue ;

			if ( isNeg ) return - intValue ;

			return intValue ;
		}

		/// <summary>
		/// Null, empty or whitespace-only text becomes NaN; other text goes to Convert.ToSingle,
		/// which throws if it cannot parse it.
		/// </summary>
		public static float ToSingleValue ( string vValue ) 
		{
			if ( IsBlankString (vValue) ) return Single.NaN ;

			return Convert.ToSingle ( vValue ) ;
		}

		public static double ToDoubleValue ( string vValue ) 
		{
			if ( IsBlankString (vValue) ) return Double.NaN ;

			return Convert.ToDouble ( vValue ) ;
		}

		/// <summary>
		/// Whitespace-only text becomes null, so GetParameterValue later sends it as DBNull; other
		/// strings are returned as given, without trimming.
		/// </summary>
		public static string ToStringValue ( string vValue ) 
		{
			if ( IsBlankString (vValue) ) return null ;

			return vValue ;
		}

		public static DateTime ToDateTimeValue ( string vValue ) 
		{
			if ( IsBlankString (vValue) ) return DateTime.MinValue ;

			return Convert.ToDateTime ( vValue ) ;
		}

		/// <summary>
		/// Returns true for null, for empty text, and for text made only of whitespace characters.
		/// </summary>
		private static bool IsBlankString ( string vValue ) 
		{
			if ( vValue == null || vValue.Length == 0 ) return true ;

			for ( int i = 0 ; i < vValue.Length ; i ++ )
			{
				if ( ! Char.IsWhiteSpace ( vValue [i] ) ) 
				{
					return false ;
				}
			}

			return true ;
		}

		/// <summary>
		/// Together with abstract, the private constructor keeps the class from being created or
		/// subclassed elsewhere; every member is static.
		/// </summary>
		private DBValueHelper() 
		{
		}
	}	
}
