namespace PeltaRio
{
	/// <summary>
	/// The bar code symbologies BarCodeBase.Create can draw. Saved by name.
	/// </summary>
	public enum BarCodeStyleConst
	{
		Code39,
		Code93,
		/// <summary>Interleaved 2 of 5</summary>
		CodeCI2of5,
		/// <summary>Codabar</summary>
		CodeRational,
		Code128A,
		Code128B,
		Code128C
	}
}
