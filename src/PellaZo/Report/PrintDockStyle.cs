namespace PellaZo.Report
{
	/// <summary>
	/// How an element is docked in its container when the report is laid out for printing.
	/// </summary>
	public enum PrintDockStyle
	{
		None,
		Left,
		Top,
		Right,
		Bottom,
		Fill,
		/// <summary>
		/// Stretched to the container's client width.
		/// </summary>
		Width,
		/// <summary>
		/// Stretched to the container's client height.
		/// </summary>
		Height
	}
}
