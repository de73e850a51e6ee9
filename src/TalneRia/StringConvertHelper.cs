using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace TalneRia
{
	/// <summary>
	/// Converts between values and the text that XML attributes, property strings and streams
	/// store. Every ToXxxValue takes an object (usually a string); null, DBNull, blank text or text
	/// that does not parse gives the default value. Numbers use the invariant culture.
	/// </summary>
	public sealed class StringConvertHelper
	{
		private StringConvertHelper()
		{
		}

		private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
		private const string DateTimeFormatFraction = "yyyy-MM-dd HH:mm:ss.fffffff";

		/// <summary>
		/// Converts through IConvertible; a value of the type comes back as it is. Text is trimmed
		/// first. Returns null when nothing usable can be had.
		/// </summary>
		private static object ConvertValue(object vValue, Type t)
		{
			if(vValue == null || vValue is DBNull) return null;
			if(t.IsInstanceOfType(vValue)) return vValue;
			string s = vValue as string;
			if(s != null)
			{
				s = s.Trim();
				if(s.Length == 0) return null;
				vValue = s;
			}
			try
			{
				return Convert.ChangeType(vValue, t, CultureInfo.InvariantCulture);
			}
			catch(FormatException){}
			catch(InvalidCastException){}
			catch(OverflowException){}
			return null;
		}

		#region 字符串转换为数值

		/// <summary>
		/// Accepts "1"/"0" and "true"/"false" in any case; other numbers count as true when not 0.
		/// </summary>
		public static bool ToBoolValue(object vValue, bool DefaultValue)
		{
			if(vValue is bool) return (bool)vValue;
			string s = vValue as string;
			if(s != null)
			{
				s = s.Trim().ToLower(CultureInfo.InvariantCulture);
				if(s == "1" || s == "true") return true;
				if(s == "0" || s == "false") return false;
			}
			double d = ToDoubleValue(vValue, double.NaN);
			if(double.IsNaN(d)) return DefaultValue;
			return d != 0;
		}

		public static byte ToByteValue(object vValue, byte DefaultValue)
		{
			object v = ConvertValue(vValue, typeof(byte));
			return v == null ? DefaultValue : (byte)v;
		}

		/// <summary>
		/// The first character of the text, not trimmed, so a space survives.
		/// </summary>
		public static char ToCharValue(object vValue, char DefaultValue)
		{
			if(vValue is char) return (char)vValue;
			string s = vValue as string;
			if(s != null)
				return s.Length == 0 ? DefaultValue : s[0];
			object v = ConvertValue(vValue, typeof(char));
			return v == null ? DefaultValue : (char)v;
		}

		/// <summary>
		/// Text comes back untrimmed; other values are written as ToString writes them.
		/// </summary>
		public static string ToStringValue(object vValue, string DefaultValue)
		{
			if(vValue == null || vValue is DBNull) return DefaultValue;
			string s = vValue as string;
			if(s == null)
			{
				if(vValue is DateTime) s = ToString((DateTime)vValue);
				else if(vValue is Color) s = ToString((Color)vValue);
				else if(vValue is byte[]) s = ToString((byte[])vValue);
				else if(vValue is bool) s = ToString((bool)vValue);
				else if(vValue is float) s = ToString((float)vValue);
				else if(vValue is double) s = ToString((double)vValue);
				else s = Convert.ToString(vValue, CultureInfo.InvariantCulture);
			}
			return (s == null || s.Length == 0) ? DefaultValue : s;
		}

		public static int ToInt32Value(object vValue, int DefaultValue)
		{
			object v = ConvertValue(vValue, typeof(int));
			return v == null ? DefaultValue : (int)v;
		}

		public static float ToSingleValue(object vValue, float DefaultValue)
		{
			object v = ConvertValue(vValue, typeof(float));
			return v == null ? DefaultValue : (float)v;
		}

		public static double ToDoubleValue(object vValue, double DefaultValue)
		{
			object v = ConvertValue(vValue, typeof(double));
			return v == null ? DefaultValue : (double)v;
		}

		public static decimal ToDecimalValue(object vValue, decimal DefaultValue)
		{
			object v = ConvertValue(vValue, typeof(decimal));
			return v == null ? DefaultValue : (decimal)v;
		}

		/// <summary>
		/// Reads what ToString(DateTime) writes, then any date text of the current or the
		/// invariant culture.
		/// </summary>
		public static DateTime ToDateTimeValue(object vValue, DateTime DefaultValue)
		{
			if(vValue is DateTime) return (DateTime)vValue;
			string s = ToStringValue(vValue, null);
			if(s == null) return DefaultValue;
			s = s.Trim();
			DateTime d;
			if(DateTime.TryParseExact(s, new string[]{DateTimeFormat, DateTimeFormatFraction},
				CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return d;
			if(DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
				return d;
			if(DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return d;
			return DefaultValue;
		}

		/// <summary>
		/// Reads the database form "yyyyMMdd[HH[mm[ss[fraction]]]]" (digits only), otherwise
		/// whatever ToDateTimeValue reads.
		/// </summary>
		public static DateTime ToDBDateTime(object vValue, DateTime DefaultValue)
		{
			if(vValue is DateTime) return (DateTime)vValue;
			string s = ToStringValue(vValue, null);
			if(s == null) return DefaultValue;
			s = s.Trim();
			bool digits = s.Length >= 8;
			foreach(char c in s)
				if(c < '0' || c > '9')
				{
					digits = false;
					break;
				}
			if(!digits)
				return ToDateTimeValue(s, DefaultValue);
			try
			{
				DateTime d = new DateTime(
					int.Parse(s.Substring(0, 4)),
					int.Parse(s.Substring(4, 2)),
					int.Parse(s.Substring(6, 2)),
					DigitsAt(s, 8), DigitsAt(s, 10), DigitsAt(s, 12));
				if(s.Length > 14)
				{
					// The digits after the seconds are a fraction of a second.
					string f = s.Substring(14);
					if(f.Length > 7) f = f.Substring(0, 7);
					d = d.AddTicks(long.Parse(f.PadRight(7, '0')));
				}
				return d;
			}
			catch(ArgumentOutOfRangeException)
			{
				return DefaultValue;
			}
		}

		private static int DigitsAt(string s, int index)
		{
			if(s.Length >= index + 2) return int.Parse(s.Substring(index, 2));
			return 0;
		}

		/// <summary>
		/// Reads "#RRGGBB", "#AARRGGBB", an ARGB integer or a known colour name.
		/// </summary>
		public static Color ToColorValue(object vValue, Color DefaultValue)
		{
			if(vValue is Color) return (Color)vValue;
			if(vValue is int) return Color.FromArgb((int)vValue);
			string s = ToStringValue(vValue, null);
			if(s == null) return DefaultValue;
			s = s.Trim();
			if(s.Length == 0) return DefaultValue;
			if(s[0] == '#')
			{
				string hex = s.Substring(1);
				int v;
				if((hex.Length == 6 || hex.Length == 8)
					&& int.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out v))
				{
					if(hex.Length == 6) v = unchecked(v | (int)0xFF000000);
					return Color.FromArgb(v);
				}
				return DefaultValue;
			}
			int argb;
			if(int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out argb))
				return Color.FromArgb(argb);
			Color c = Color.FromName(s);
			return c.IsKnownColor ? c : DefaultValue;
		}

		/// <summary>
		/// A colour from "#RRGGBB" (as ToColorValue reads it); Color.Empty when it does not parse.
		/// </summary>
		public static Color ToColorValueAbs(string strValue)
		{
			return ToColorValue(strValue, Color.Empty);
		}

		/// <summary>
		/// Base64 text to bytes; white space and line breaks are ignored. Null when empty or bad.
		/// </summary>
		public static byte[] ToBinary(object vValue)
		{
			if(vValue is byte[]) return (byte[])vValue;
			string s = vValue as string;
			if(s == null) return null;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach(char c in s)
				if(!char.IsWhiteSpace(c)) sb.Append(c);
			if(sb.Length == 0) return null;
			try
			{
				return Convert.FromBase64String(sb.ToString());
			}
			catch(FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// An enum of the default value's type, from its name (any case) or its number.
		/// </summary>
		public static Enum ToEnumValue(object vValue, Enum DefaultValue)
		{
			if(vValue == null || vValue is DBNull) return DefaultValue;
			Type t = DefaultValue.GetType();
			if(t.IsInstanceOfType(vValue)) return (Enum)vValue;
			string s = vValue as string;
			if(s == null)
			{
				if(vValue is Enum || !(vValue is IConvertible)) return DefaultValue;
				try
				{
					return (Enum)Enum.ToObject(t, vValue);
				}
				catch(ArgumentException)
				{
					return DefaultValue;
				}
			}
			s = s.Trim();
			if(s.Length == 0) return DefaultValue;
			try
			{
				return (Enum)Enum.Parse(t, s, true);
			}
			catch(ArgumentException)
			{
				return DefaultValue;
			}
			catch(OverflowException)
			{
				return DefaultValue;
			}
		}

		/// <summary>
		/// Takes the first four integers of the text. Written as two corner points, e.g.
		/// "((10,20), (110,70))", they give the normalised rectangle between them; written plainly,
		/// e.g. "10,20,100,50", they are left, top, width and height. Empty when fewer than four.
		/// </summary>
		public static Rectangle AnalyseRectString(string strText)
		{
			if(strText == null) return Rectangle.Empty;
			int[] v = new int[4];
			int count = 0;
			int i = 0;
			while(i < strText.Length && count < 4)
			{
				char c = strText[i];
				bool sign = (c == '-' && i + 1 < strText.Length && char.IsDigit(strText[i + 1]));
				if(char.IsDigit(c) || sign)
				{
					int start = i;
					i++;
					while(i < strText.Length && char.IsDigit(strText[i])) i++;
					// A fraction is cut off.
					v[count++] = int.Parse(strText.Substring(start, i - start), CultureInfo.InvariantCulture);
					if(i < strText.Length && strText[i] == '.')
					{
						i++;
						while(i < strText.Length && char.IsDigit(strText[i])) i++;
					}
				}
				else
					i++;
			}
			if(count < 4) return Rectangle.Empty;
			if(strText.IndexOf('(') >= 0)
				return RectangleCommon.GetRectangle(new Point(v[0], v[1]), new Point(v[2], v[3]));
			return new Rectangle(v[0], v[1], v[2], v[3]);
		}

		#endregion

		#region 数值转换为字符串

		public static string ToString(bool vValue)
		{
			return vValue ? "true" : "false";
		}

		public static string ToString(byte vValue)
		{
			return vValue.ToString(CultureInfo.InvariantCulture);
		}

		public static string ToString(char vValue)
		{
			return vValue.ToString();
		}

		public static string ToString(string vValue)
		{
			return vValue;
		}

		public static string ToString(int vValue)
		{
			return vValue.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "R" keeps every digit, so the text reads back to the same value.
		/// </summary>
		public static string ToString(float vValue)
		{
			return vValue.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string ToString(double vValue)
		{
			return vValue.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string ToString(decimal vValue)
		{
			return vValue.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "yyyy-MM-dd HH:mm:ss", with ".fffffff" added when there is a fraction of a second.
		/// </summary>
		public static string ToString(DateTime vValue)
		{
			if(vValue.Ticks % TimeSpan.TicksPerSecond == 0)
				return vValue.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
			return vValue.ToString(DateTimeFormatFraction, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "#RRGGBB" for an opaque colour, otherwise "#AARRGGBB".
		/// </summary>
		public static string ToString(Color vValue)
		{
			int argb = vValue.ToArgb();
			if(vValue.A == 255)
				return "#" + (argb & 0xFFFFFF).ToString("X6");
			return "#" + argb.ToString("X8");
		}

		/// <summary>
		/// Base64 on one line; null gives null.
		/// </summary>
		public static string ToString(byte[] vValue)
		{
			if(vValue == null) return null;
			return Convert.ToBase64String(vValue);
		}

		/// <summary>
		/// The member name (names joined by ", " for flags), or the number when none fits.
		/// </summary>
		public static string ToString(Enum vValue)
		{
			if(vValue == null) return null;
			return vValue.ToString();
		}

		#endregion
	}
}
