namespace TalneRia
{
	using System;
	/// <summary>
	/// 描述一个时间间隔
	/// </summary>
	public class TickCountSpan
	{
	
		private int intStartTickCount=0;

		/// <summary>
		/// 构造函数
		/// </summary>
		public TickCountSpan()
		{
			intStartTickCount = Environment.TickCount;
		}

		/// <summary>
		/// 重设
		/// </summary>
		public void Reset()
		{
			intStartTickCount = Environment.TickCount;
		}
		
		/// <summary>
		/// 获取从开始计数起时间间隔
		/// </summary>
		/// <returns>间隔时间</returns>
		public int GetSpan()
		{
			// Unchecked int subtraction stays correct across the TickCount wrap-around for spans
			// up to int.MaxValue ms (about 24.8 days).
			return Environment.TickCount - intStartTickCount;
		}
	}
}
