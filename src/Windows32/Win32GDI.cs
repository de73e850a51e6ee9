/*
 * Mirrors Win32 GDI, cursor and mouse-activation constants and the LOGBRUSH structure for use in
 * native calls. Each value must match the Windows headers.
 */
namespace Windows32 
{
	/// <summary>
	/// Field order matters here: it follows the native structure and relies on the default
	/// sequential layout of C# structs.
	/// </summary>
	public struct LOGBRUSH 
	{  
		public uint lbStyle;
		public uint lbColor;
		public uint lbHatch;
	}

	public enum AlphaFlags : byte
	{		 
		AC_SRC_OVER = 0,
		AC_SRC_ALPHA = 1
	}

	public enum MouseActivateFlags
	{
		MA_ACTIVATE = 1,
			MA_ACTIVATEANDEAT = 0x2,
			MA_NOACTIVATE = 0x3,
			MA_NOACTIVATEANDEAT = 0x4
	}

	public enum CombineFlags
	{
		RGN_AND = 1,
		RGN_OR = 2,
		RGN_XOR = 3,
		RGN_DIFF = 4,
		RGN_COPY = 5
	}

	/// <summary>
	/// The members after HS_HORIZONTAL take the implicit consecutive values 1 through 5.
	/// </summary>
	public enum HatchStyles
	{
		HS_HORIZONTAL = 0, /* ----- */
		HS_VERTICAL,       /* ||||| */
		HS_FDIAGONAL,      /* \\\\\ */
		HS_BDIAGONAL,      /* ///// */
		HS_CROSS,          /* +++++ */
		HS_DIAGCROSS       /* xxxxx */
	}

	//SYSTEM CURSOR IDs 
	public enum Cursors : uint
	{
		/// <summary>
		/// This enum's name clashes with System.Windows.Forms.Cursors wherever both namespaces are
		/// imported.
		/// </summary>
		IDC_ARROW = 32512,
		IDC_IBEAM = 32513,
		IDC_WAIT = 32514,
		IDC_CROSS = 32515,
		IDC_UPARROW = 32516,
		IDC_SIZE = 32640,
		IDC_ICON = 32641,
		IDC_SIZENWSE = 32642,
		IDC_SIZENESW = 32643,
		IDC_SIZEWE = 32644,
		IDC_SIZENS = 32645,
		IDC_SIZEALL = 32646,
		IDC_NO = 32648,
		IDC_HAND = 32649,
		IDC_APPSTARTING = 32650,
		IDC_HELP = 32651,
	}
}
