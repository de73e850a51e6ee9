using System.Runtime.InteropServices;

namespace Windows32
{
	/// <summary>
	/// This class wraps information about the current state of memory on the system.
	/// All data fields are static, and thus available directly from the class.  Depending
	/// on the frequency of your queries, you may want to call MemoryInfo.Reset() before
	/// accessing any particular value.
	/// </summary>
	public sealed class MemoryInfo
	{
		#region Interopt Code
		/// <summary>
		/// Field order and 32-bit widths must match the layout GlobalMemoryStatus writes into.
		/// Reordering or retyping one field shifts every value after it.
		/// </summary>
		private struct MEMORY_INFO {
			public uint dwLength;
			public uint dwMemoryLoad;
			public uint dwTotalPhys;
			public uint dwAvailPhys;
			public uint dwTotalPageFile;
			public uint dwAvailPageFile;
			public uint dwTotalVirtual;
			public uint dwAvailVirtual;
		}

		[DllImport("kernel32")]
		private static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);
		#endregion

		#region Private Member Data
		/// <summary>
		/// Shared by every caller. Until Reset has run at least once, every property below reads
		/// zero.
		/// </summary>
		private static MEMORY_INFO myInfo = new MEMORY_INFO();
		#endregion

		#region Public Properties
		/// <summary>
		/// Returns the percentage of physical and virtual memory in use
		/// </summary>
		public static uint MemeryLoad
		{
			// Like every property here, this is a snapshot from the last Reset, not a live
			// reading.
			get { return myInfo.dwMemoryLoad; }
		}

		/// <summary>
		/// Returns the total amount of physical RAM in bytes
		/// </summary>
		public static uint TotalPhys
		{
			get { return myInfo.dwTotalPhys; }
		}

		/// <summary>
		/// Returns the amount of free physical RAM in bytes
		/// </summary>
		public static uint AvailPhys
		{
			get { return myInfo.dwAvailPhys; }
		}

		/// <summary>
		/// Returns the total PageFile size in bytes
		/// </summary>
		public static uint TotalPageFile
		{
			get { return myInfo.dwTotalPageFile; }
		}

		/// <summary>
		/// Returns the Available PageFile size in bytes
		/// </summary>
		public static uint AvailPageFile
		{
			get { return myInfo.dwAvailPageFile; }
		}

		/// <summary>
		/// Returns the total amount of virtual RAM in bytes
		/// </summary>
		public static uint TotalVirtual
		{
			get { return myInfo.dwTotalVirtual; }
		}

		/// <summary>
		/// Returns the amount of free virtual RAM in bytes
		/// </summary>
		public static uint AvailVirtual
		{
			get { return myInfo.dwAvailVirtual; }
		}
		#endregion

		/// <summary>
		/// Refresh all data available from this object.
		/// </summary>
		/// <remarks>
		/// The class does not refresh its data automatically.  Depending
		/// on the frequency of your queries, you may want to call this method
		/// before querying any values.
		/// </remarks>
		public static void Reset()
		{
			// The length field is written before every call because the struct is passed by
			// reference and the call fills the remaining fields in place. Each refresh overwrites
			// all eight fields at once.
			myInfo.dwLength = 24;
			GlobalMemoryStatus(ref myInfo);
		}

		/// <summary>
		/// This class is not creatable, thus is a static class.
		/// </summary>
		/// <remarks>
		/// This class is completely static, so it should not be instantiated.
		/// It has a private constructor, which prevents the compiler
		/// from creating a default constructor, which would be public.
		/// </remarks>
		private MemoryInfo()
		{}
	}
}
