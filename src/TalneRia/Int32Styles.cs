namespace TalneRia
{
	/// <summary>
	/// A set of flags kept as the bits of one integer.
	/// </summary>
	public class Int32Styles
	{
		private int intValue = 0;

		public Int32Styles()
		{
		}

		/// <summary>
		/// Whether every bit of the mask is set.
		/// </summary>
		public static bool GetStyle(int vValue, int MaskFlag)
		{
			return (vValue & MaskFlag) == MaskFlag;
		}

		public bool GetStyle(int MaskFlag)
		{
			return GetStyle(intValue, MaskFlag);
		}

		/// <summary>
		/// Sets or clears every bit of the mask.
		/// </summary>
		public void SetStyle(int MaskFlag, bool bolSet)
		{
			if (bolSet)
				intValue |= MaskFlag;
			else
				intValue &= ~MaskFlag;
		}

		public bool this[int MaskFlag]
		{
			get{ return GetStyle(MaskFlag); }
			set{ SetStyle(MaskFlag, value); }
		}

		// FlagN is bit N - 1.
		public bool Flag1
		{
			get{ return GetStyle(1); }
			set{ SetStyle(1, value); }
		}

		public bool Flag2
		{
			get{ return GetStyle(1 << 1); }
			set{ SetStyle(1 << 1, value); }
		}

		public bool Flag26
		{
			get{ return GetStyle(1 << 25); }
			set{ SetStyle(1 << 25, value); }
		}

		public bool Flag27
		{
			get{ return GetStyle(1 << 26); }
			set{ SetStyle(1 << 26, value); }
		}

		public bool Flag28
		{
			get{ return GetStyle(1 << 27); }
			set{ SetStyle(1 << 27, value); }
		}

		public bool Flag29
		{
			get{ return GetStyle(1 << 28); }
			set{ SetStyle(1 << 28, value); }
		}
	}
}
