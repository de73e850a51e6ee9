namespace Windows32
{
	/// <summary>
	/// The XOR feedback MouseCapturer draws while the mouse is dragged.
	/// </summary>
	public enum ReversibleShapeStyle
	{
		/// <summary>The frame of the rectangle between the start and the current position.</summary>
		Rectangle,
		/// <summary>The line from the start to the current position.</summary>
		Line
	}
}
