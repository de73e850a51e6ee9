/*
 * Compiles the script text of each element of a DataSourceDocument into one engine and runs named
 * methods from it. OnBeforeCompile adds one module for each element whose VBAScript has content
 * and exposes the document as the global "document". Each Run or Get method sets the document's
 * DataSource to the given element, then calls the base overload on that element's module.
 * OwnerDocument must be assigned before HasScript, compiling or running, because all of them
 * dereference it.
 */
namespace DataSourceDom
{
	public class DataSourceVBAEngine : PellaZoVBA.VBAEngineBase {
		protected DataSourceDocument myOwnerDocument = null;
		public DataSourceDocument OwnerDocument
		{
			get
			{
				return myOwnerDocument ;
			}
			set
			{
				myOwnerDocument = value ;
			}
		}
		
		public bool HasScript {
			get {
				foreach( DataSourceElement ds in myOwnerDocument.AllElements ) {
					if( TalneRia.StringFormatHelper.HasContent(ds.VBAScript) ) return true;
				}
				return false ;
			}
		}
		
		/// <summary>
		/// Returns whether any module was added. The global object and engine object are registered
		/// only in that case.
		/// </summary>
		protected override bool OnBeforeCompile() {
			bool isFound = false ;
			foreach( DataSourceElement ds in myOwnerDocument.AllElements ) {
				if( TalneRia.StringFormatHelper.HasContent(ds.VBAScript) ) {
					AddSourceCode(GetModuleName(ds),ds.VBAScript);
					isFound = true ;
				}
			}
			if( isFound ) {
				AddGlobalObject("document",myOwnerDocument,"object") ;
				AddEngineObject("object") ;
			}
			return isFound ;
		}
		public override string AppName
		{
			get
			{
				return "datasourcedomvba" ;
			}
			// The assigned value is ignored, so AppName always stays "datasourcedomvba".
			set
			{
			}
		}
		
		/// <summary>
		/// Because "document" is the owner document, script code that reads document.DataSource
		/// sees ds while its method runs.
		/// </summary>
		public object RunScriptMethod( DataSourceElement ds , string MethodName ) {
			this.myOwnerDocument.DataSource = ds ;
			return RunScriptMethod( this.GetModuleName(ds) , MethodName );
		}
		public int GetScriptInt32Value( DataSourceElement ds , string MethodName , int DefaultValue ) {
			this.myOwnerDocument.DataSource = ds ;
			return GetScriptInt32Value(this.GetModuleName(ds) , MethodName , DefaultValue ) ;
		}
		public string GetScriptStringValue( DataSourceElement ds , string MethodName , string DefaultValue ) {
			this.myOwnerDocument.DataSource = ds ;
			return GetScriptStringValue(this.GetModuleName(ds) , MethodName , DefaultValue ) ;
		}
		public double GetScriptDoubleValue( DataSourceElement ds , string MethodName , double DefaultValue ) {
			this.myOwnerDocument.DataSource = ds ;
			return GetScriptDoubleValue(this.GetModuleName(ds) , MethodName , DefaultValue ) ;
		}
		public bool GetScriptBooleanValue( DataSourceElement ds , string MethodName , bool DefaultValue ) {
			this.myOwnerDocument.DataSource = ds ;
			return GetScriptBooleanValue(this.GetModuleName(ds) , MethodName , DefaultValue ) ;
		}
		/// <summary>
		/// For example, SourceIndex 3 yields "datasource3". Elements that share a SourceIndex map
		/// to the same module name.
		/// </summary>
		private string GetModuleName( DataSourceElement ds ) {
			return "datasource" + ds.SourceIndex ;
		}
	}
}
