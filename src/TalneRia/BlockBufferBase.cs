using System;
using System.Collections;

namespace TalneRia
{
	/// <summary>
	/// Keeps byte blocks in the order they are added and joins them on request.
	/// </summary>
	public abstract class BlockBufferBase
	{
		private ArrayList myBlocks = new ArrayList();

		/// <summary>
		/// Stores a copy of the block; null is ignored.
		/// </summary>
		protected void InnerAdd(byte[] bs)
		{
			if (bs != null)
				myBlocks.Add(bs.Clone());
		}

		/// <summary>
		/// All blocks joined into one array.
		/// </summary>
		protected byte[] InnerToArray()
		{
			int len = 0;
			foreach (byte[] bs in myBlocks)
				len += bs.Length;
			byte[] result = new byte[len];
			int pos = 0;
			foreach (byte[] bs in myBlocks)
			{
				Array.Copy(bs, 0, result, pos, bs.Length);
				pos += bs.Length;
			}
			return result;
		}
	}
}
