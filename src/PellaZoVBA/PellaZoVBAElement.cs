using System;

namespace PellaZoVBA
{
	/// <summary>
	/// The script of a design document: its source text and the engine that compiles and runs it
	/// </summary>
	public class PellaZoVBAElement
	{
		public PellaZoVBAElement()
		{
		}

		protected DesignerVBAEngine myEngine = new DesignerVBAEngine();
		protected string strSourceText = null;

		public DesignerVBAEngine Engine
		{
			get{ return myEngine; }
		}

		public string SourceText
		{
			get{ return strSourceText; }
			set{ strSourceText = value; }
		}

		/// <summary>
		/// Compiles SourceText. True on success; false for a blank text or a compile error (the
		/// errors are in Engine.CompileMessage). Never throws.
		/// </summary>
		public bool StartScript()
		{
			return myEngine.Start(strSourceText);
		}
	}
}
