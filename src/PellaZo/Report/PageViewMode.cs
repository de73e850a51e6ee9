namespace PellaZo.Report
{
	/// <summary>
	/// How the page view shows a paged report.
	/// </summary>
	public enum PageViewMode
	{
		/// <summary>
		/// Every page is shown as a sheet of paper, one below the other.
		/// </summary>
		Page
	}
}
