/*
 * Static helpers that read the local system clock and return the current date, its parts, or
 * compact timestamp strings.
 */
using System;

namespace TalneRia
{
	public sealed class DateTimeCommon
	{
		#region 只有静态属性的类都应该实现为单实例类
		private DateTimeCommon()
		{
		}

		#endregion

		#region "与日期相关的静态属性"
		/// <summary>
		/// 系统当前日期的零点时刻的时间
		/// </summary>
		public static DateTime Today
		{
			get
			{
				// The time of day is dropped, leaving midnight of today with DateTimeKind
				// Unspecified.
				DateTime now=DateTime.Now;
				return(new DateTime(now.Year,now.Month,now.Day));
			}
		}

		/// <summary>
		/// 系统当前年份
		/// </summary>
		public static int CurrentYear
		{
			get
			{
				// Each property reads the clock on its own, so values from separate calls can
				// straddle a boundary, such as the hour turning over between CurrentHour and
				// CurrentMinute.
				return(DateTime.Now.Year);
			}
		}

		/// <summary>
		/// 系统当前月份
		/// </summary>
		public static int CurrentMonth
		{
			get
			{
				return(DateTime.Now.Month);
			}
		}

		/// <summary>
		/// 系统当前天
		/// </summary>
		public static int CurrentDay
		{
			get
			{
				return(DateTime.Now.Day);
			}
		}

		/// <summary>
		/// 系统当前小时数
		/// </summary>
		public static int CurrentHour
		{
			get
			{
				return(DateTime.Now.Hour);
			}
		}

		/// <summary>
		/// 系统当前分钟数
		/// </summary>
		public static int CurrentMinute
		{
			get
			{
				return(DateTime.Now.Minute);
			}
		}

		/// <summary>
		/// 系统当前秒数
		/// </summary>
		public static int CurrentSecend
		{
			get
			{
				return(DateTime.Now.Second);
			}
		}
		#endregion	

		#region "常用日期或时间的方法"

		/// <summary>
		/// 返回当前系统日期的字符串表达式
		/// </summary>
		/// <returns>返回当前系统日期的字符串表达式</returns>
		public static string GetNowString14()
		{
			// Fourteen digits: a four-digit year, then two each for month, day, 24-hour hour,
			// minute and second.
			return(DateTime.Now.ToString("yyyyMMddHHmmss"));
		}

		/// <summary>
		/// 返回当前系统日期的字符串表达式
		/// </summary>
		/// <returns>返回当前系统日期的字符串表达式</returns>
		public static string GetNowString12()
		{
			return(DateTime.Now.ToString("yyyyMMddHHmm"));
		}
		#endregion
	}
}
