/*
 * Declares shared document-layer contracts: option enums for highlighting, selection, folding,
 * indentation, line display, markers and word kinds, event delegate types, and interfaces for fold
 * generation, text segments and syntax mode sources.
 */
using System.Collections;
using System.Xml;

namespace ICSharpCode.TextEditor.Document
{
	public enum BracketHighlightingStyle
	{
		None = 0,
		OnBracket = 1,
		AfterBracket = 2
	}

	public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

	public enum DocumentSelectionMode
	{
		Normal = 0,
		Additive = 1
	}

	public enum FoldType
	{
		Unspecified = 0,
		MemberBody = 1,
		Region = 2,
		TypeBody = 3
	}

	public interface IFoldingStrategy
	{
		/// <summary>
		/// The result is an untyped ArrayList, so callers must cast each element. parseInformation
		/// is passed through as object, in whatever form the strategy expects.
		/// </summary>
		ArrayList GenerateFoldMarkers(IDocument document, string fileName, object parseInformation);
	}

	public interface ISegment
	{
		int Offset
		{
			get;
			set;
		}

		int Length
		{
			get;
			set;
		}
	}

	public interface ISyntaxModeFileProvider
	{
		ArrayList SyntaxModes
		{
			get;
		}

		XmlTextReader GetSyntaxModeFile(SyntaxMode syntaxMode);
	}

	public enum IndentStyle
	{
		None = 0,
		Auto = 1,
		Smart = 2
	}

	public delegate void LineLengthEventHandler(object sender, LineLengthEventArgs e);

	public delegate void LineManagerEventHandler(object sender, LineManagerEventArgs e);

	public enum LineViewerStyle
	{
		None = 0,
		FullRow = 1
	}

	public enum TextMarkerType
	{
		SolidBlock = 0,
		Underlined = 1,
		WaveLine = 2
	}

	public enum TextWordType
	{
		Word = 0,
		Space = 1,
		Tab = 2
	}
}
