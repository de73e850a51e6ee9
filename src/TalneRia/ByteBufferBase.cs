using System;

namespace TalneRia
{
	/// <summary>
	/// A growable byte array. bsBuffer may be longer than the data: only the first intCount
	/// bytes are used.
	/// </summary>
	public abstract class ByteBufferBase
	{
		protected byte[] bsBuffer = new byte[256];
		protected int intCount = 0;
		/// <summary>
		/// The largest number of bytes kept; 0 or less means no limit.
		/// </summary>
		protected int intMaxCount = 0;

		/// <summary>
		/// The number of bytes; a subclass of fixed-size records gives the number of records.
		/// </summary>
		public virtual int Count
		{
			get{ return intCount; }
		}

		protected void InnerAdd(byte[] bs)
		{
			InnerAdd(bs, 0, bs.Length);
		}

		/// <summary>
		/// Appends Length bytes of bs from StartIndex; with a limit set, the bytes beyond it are
		/// dropped.
		/// </summary>
		protected void InnerAdd(byte[] bs, int StartIndex, int Length)
		{
			if (intMaxCount > 0 && intCount + Length > intMaxCount)
				Length = Math.Max(0, intMaxCount - intCount);
			if (intCount + Length > bsBuffer.Length)
			{
				byte[] bs2 = new byte[Math.Max(bsBuffer.Length * 2, intCount + Length)];
				Array.Copy(bsBuffer, bs2, intCount);
				bsBuffer = bs2;
			}
			Array.Copy(bs, StartIndex, bsBuffer, intCount, Length);
			intCount += Length;
		}

		protected void InnerSetMaxCount(int vMaxCount)
		{
			intMaxCount = vMaxCount;
		}

		/// <summary>
		/// Whether the limit is set and reached.
		/// </summary>
		public bool BufferFull()
		{
			return intMaxCount > 0 && intCount >= intMaxCount;
		}

		public void Clear()
		{
			intCount = 0;
		}
	}
}
