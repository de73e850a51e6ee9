/*
 * Enumerations for the designer: alignment and layout actions, border shapes, image sizing modes
 * and script event types.
 */
using System.Management;

using TalneRia;

namespace ZenviVio
{
	public enum AlignActionStyle
	{
		Left,
		Top,
		Right,
		Bottom,
		Center,
		LineCenter,
		CenterPoint,
		Width,
		Height,
		Size,
		Grid,
		GridSize,
		BoundsCenter,//类似填满
		BoundsLineCenter,//类似填满
		LineDis,
		BigLineDis,
		SmallLineDis,
		RemoveLineDis,
		UpdownDis,
		BigUpdownDis,
		SmallUpdownDis,
		RemveUpdownDis,
		BringToFront,
		SendToBack
	}	
	public enum BorderShapeConst
	{
		Rectangle,
		Square,
		Oval,
		Circle,
		RoundedRectangle,
		RoundedSquare
		
	}
	public enum ImageSizeModeConst
	{
		None,
		AutoSize,
		AutoWidth,
		AutoHeight
	}
	public enum XDesignerVBAEventType
	{
		None,

		MouseDown,
		MouseMove,
		MouseUp,
		MouseOver,
		MouseLeave,

		KeyDown,
		KeyPress,
		KeyUp,

		Click,
		DblClick,

		/// <summary>
		/// Fixed at 13 while DblClick is 10, so 11 and 12 are skipped, and OnUnSelect through Paint
		/// follow as 14 to 17.
		/// </summary>
		OnSelect = 13,
		OnUnSelect,
		OnChange,
		BeforeDelete,

		Paint
	}
}
