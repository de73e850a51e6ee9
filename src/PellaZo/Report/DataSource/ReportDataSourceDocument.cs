namespace PellaZo.Report.DataSource
{
	/// <summary>
	/// The data source document of a report; it knows the report it belongs to.
	/// </summary>
	public class ReportDataSourceDocument : DataSourceDom.DataSourceDocument
	{
		protected DesignReportDocument myDocument = null;

		public ReportDataSourceDocument()
		{
		}

		/// <summary>
		/// The report that owns this data source document.
		/// </summary>
		public DesignReportDocument Document
		{
			get
			{
				return myDocument;
			}
			set
			{
				myDocument = value;
			}
		}
	}
}
