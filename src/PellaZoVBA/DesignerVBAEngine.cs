using System;
using System.Collections;
using System.Reflection;
using ZenviVio;

namespace PellaZoVBA
{
	/// <summary>
	/// Script engine of the designer: compiles the designer's script text (VB Sub and Function
	/// procedures) as one module. The procedures see two globals: "document" (the owner
	/// DesignDocument) and "window" (the WindowObject the designer window hands in).
	/// </summary>
	public class DesignerVBAEngine : VBAEngineBase
	{
		/// <summary>
		/// Name of the module the script text is compiled into
		/// </summary>
		public const string ScriptModuleName = "DesignerScript";

		public DesignerVBAEngine()
		{
		}

		protected DesignDocument myOwnerDocument = null;
		protected object myWindowObject = null;
		protected string strSourceText = null;

		public DesignDocument OwnerDocument
		{
			set{ myOwnerDocument = value; }
		}

		/// <summary>
		/// Name of the program; it names the compiled script
		/// </summary>
		public string SystemName
		{
			set{ AppName = value; }
		}

		/// <summary>
		/// The object scripts reach as "window"; set it before the script is compiled
		/// </summary>
		public object WindowObject
		{
			set{ myWindowObject = value; }
		}

		public bool IsCompiled
		{
			get{ return IsRunning; }
		}

		/// <summary>
		/// Compiles the source text, dropping any script compiled before. False when the text is
		/// blank or does not compile (CompileMessage then holds the compiler's errors).
		/// </summary>
		internal bool Start(string sourceText)
		{
			strSourceText = sourceText;
			ClearScript();
			return CompileAndRun();
		}

		protected override bool OnBeforeCompile()
		{
			if(!TalneRia.StringFormatHelper.HasContent(strSourceText))
				return false;
			AddSourceCode(ScriptModuleName, strSourceText);
			AddGlobalObject("document", myOwnerDocument, "object");
			AddGlobalObject("window", myWindowObject, "object");
			AddEngineObject("object");
			return true;
		}

		/// <summary>
		/// The public procedures of the script, empty when nothing is compiled
		/// </summary>
		public MethodInfo[] GetScriptMethods()
		{
			Type t = GetModuleType(ScriptModuleName);
			if(t == null)
				return new MethodInfo[0];
			ArrayList list = new ArrayList();
			foreach(MethodInfo info in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				if(!info.IsSpecialName)
					list.Add(info);
			return (MethodInfo[])list.ToArray(typeof(MethodInfo));
		}

		/// <summary>
		/// Runs a script procedure by name (any case) and returns its result. The procedure gets
		/// as many of (sender, args) as it declares. Null when nothing is compiled or no procedure
		/// has that name; an exception thrown by the script passes through.
		/// </summary>
		public object RunScriptMethod(string method, object sender, object[] args)
		{
			if(!IsRunning)
				return null;
			return InvokeScriptMethod(ScriptModuleName, method, new object[]{ sender, args });
		}

		/// <summary>
		/// Drops the compiled script
		/// </summary>
		public void StopScript()
		{
			ClearScript();
		}

		/// <summary>
		/// Drops the compiled script and the references to the document and the window
		/// </summary>
		public void Close()
		{
			ClearScript();
			myOwnerDocument = null;
			myWindowObject = null;
			strSourceText = null;
		}

		/// <summary>
		/// Creates the list that DesignDocument.All fills with the elements of the table
		/// </summary>
		public object CreateAllObject(Hashtable idToElement, Type baseType)
		{
			return Activator.CreateInstance(baseType);
		}
	}
}
