/*
 * Builds a tree of source-code elements from C# text held in a StringParser. CSParser loads the
 * text, and Parse creates a SourceCodeDocument that walks top-level using and namespace
 * statements. BlockCodeElement walks modifier words and type keywords, creating typed children
 * through the document's factory methods. Each element reaches its document through
 * myOwnerDocument, which SetParent copies from the parent, so an element must be appended before
 * it parses. Comments met between statements become CommentCodeElement children of whichever
 * element is reading.
 */
using System.Collections;
using System.Text;


namespace DataSourceDom
{
	public class CSParser
	{
		public class SourceCodeElement
		{
			public int StartCharIndex = 0;
			public int EndCharIndex   = 0;
			public string InnerText   = null;
			protected SourceCodeDocument myOwnerDocument = null;
			public SourceCodeDocument OwnerDocument
			{
				get
				{
					return myOwnerDocument;
				}
			}
			internal void SetOwnerDocument(SourceCodeDocument doc)
			{
				myOwnerDocument = doc;
			}
			protected SourceCodeElement myParentElement  = null;
			public SourceCodeElement ParentElement
			{
				get
				{
					return myParentElement;
				}
			}
			/// <summary>
			/// Copies the parent's owner document, so a whole subtree built through AppendChild
			/// shares one document; element must not be null.
			/// </summary>
			internal void SetParent(SourceCodeElement element)
			{
				myParentElement    = element;
				myOwnerDocument    = element.myOwnerDocument;
			}

			protected ArrayList myChildElements = null;

			public ArrayList ChildElements
			{
				get
				{
					return myChildElements;
				}
			}
			/// <summary>
			/// Does nothing when CanAppendChild refuses, so on leaf types such as
			/// CommentCodeElement and ImportCodeElement the child is dropped and its parent stays
			/// unset. The child list is created on the first accepted child, so ChildElements is
			/// null for an element that has none.
			/// </summary>
			public void AppendChild(SourceCodeElement element)
			{
				if (CanAppendChild(element))
				{
					if (myChildElements == null)
						myChildElements = new ArrayList();
					myChildElements.Add(element);
					element.SetParent(this);
				}
			}
			/// <summary>
			/// Default refuses every child; container subclasses override it to return true.
			/// </summary>
			protected virtual bool CanAppendChild(SourceCodeElement element)
			{
				return false;
			}

			public virtual void Parse(StringParser myParser)
			{
			}

			/// <summary>
			/// Consumes a run of consecutive comments separated by whitespace, stopping at the
			/// first other text or at the end of input; each comment is appended to this element.
			/// </summary>
			protected void ReadComment(StringParser myParser)
			{
				while (!myParser.EOF)
				{
					myParser.SkipWhiteSpace();
					if (myParser.NextWith("//",true))
					{
						CommentCodeElement comment = new CommentCodeElement();
						comment.Text = myParser.ReadToLineEnd();
						comment.SingleLine = true;
						AppendChild(comment);
					}
					else if (myParser.NextWith("/*",true))
					{
						CommentCodeElement comment = new CommentCodeElement();
						comment.Text = myParser.ReadUntil("*/");
						// Steps past the two-character closer so the next pass starts after the
						// comment.
						myParser.MoveStep(2);
						AppendChild(comment);
					}
					else
						break;
				}
			}
		}


		public class BlockCodeElement:SourceCodeElement
		{
			protected override bool CanAppendChild(SourceCodeElement element)
			{
				return true;
			}
			/// <summary>
			/// Collects modifier words into Prefix until a type keyword arrives, then hands them to
			/// the new type element; any other word clears them. For "public static class", Prefix
			/// holds public and static. Returns at end of input or at a '}' without consuming it,
			/// leaving the brace to the caller.
			/// </summary>
			public override void Parse(StringParser myParser)
			{
				ArrayList Prefix = new ArrayList();
				while (!myParser.EOF)
				{
					ReadComment(myParser);
					if (myParser.EOF)
						return;
					if (myParser.Peek == '}')
						return;

					string word = myParser.ReadSymbol();
					if (IsPrefixKeyword(word))
					{
						Prefix.Add(word);
						continue;
					}
					if (IsTypeDefineKeyWord(word))
					{
						// IsTypeDefineKeyWord accepts the same five words CreateTypeElement
						// switches on, so element is never null here.
						TypeCodeElement element = myOwnerDocument.CreateTypeElement(word);
						// Appending first gives the child its owner document, which its own Parse
						// needs to create nested types.
						AppendChild(element);
						element.Prefix.AddRange(Prefix);

						element.Parse(myParser);
						// Consumes the '}' that ended the nested body, since Parse returns without
						// moving past it.
						if (!myParser.EOF && myParser.Peek == '}')
							myParser.MoveNext();
					}
					// Runs after each type and after any unrecognised word, so modifiers never
					// carry over to a later declaration.
					Prefix.Clear();
				}
			}
		}

		public class TypeCodeElement:BlockCodeElement
		{
			public string strName;
			public ArrayList Prefix     = new ArrayList();
			public ArrayList Implited   = new ArrayList();
		}

		public class ClassCodeElement:TypeCodeElement
		{
		}

		public class StructCodeElement:TypeCodeElement
		{
		}

		public class InterfaceCodeElement:TypeCodeElement
		{
		}

		public class DelegateCodeElement:TypeCodeElement
		{
		}

		public class EnumCodeElement:TypeCodeElement
		{
		}

		public class CommentCodeElement:SourceCodeElement
		{
			public string Text;
			public bool SingleLine = false;
		}

		public class NamespaceCodeElement:SourceCodeElement
		{
			public string Name;
			protected override bool CanAppendChild(SourceCodeElement element)
			{
				return true;
			}
			/// <summary>
			/// Reads once, then steps character by character to the next '}', which is left
			/// unconsumed; nothing is appended.
			/// </summary>
			public override void Parse(StringParser myParser)
			{
				myParser.Read();
				while (!myParser.EOF)
				{
					if (myParser.Peek == '}')
						return;
					myParser.MoveNext();
				}
			}
		}

		public class SourceCodeExpression: SourceCodeElement
		{
			public virtual char StartChar { get {return '(';} }
			public virtual char EndChar    { get {return ')';} }
			protected override bool CanAppendChild(SourceCodeElement element)
			{
				return true;
			}
			/// <summary>
			/// Walks characters until EndChar, which is consumed. For each other character
			/// CreateExpression may return a nested expression that parses itself; otherwise the
			/// character is skipped, and as shown CreateExpression returns null, so every such
			/// character is skipped.
			/// </summary>
			public override void Parse(StringParser myParser)
			{
				while (!myParser.EOF)
				{
					if (myParser.Peek == EndChar)
					{
						myParser.MoveNext();
						break;
					}
					SourceCodeExpression element = myOwnerDocument.CreateExpression(myParser.Peek);
					if (element != null)
					{
						AppendChild(element);
						element.Parse(myParser);
					}
					else
						myParser.MoveNext();
				}
			}
		}
		public class SourceCodeDocument:SourceCodeElement
		{
		   public string FileName = null;
			public SourceCodeDocument()
			{
				// The document is its own owner, which SetParent passes down to every appended
				// child.
				myOwnerDocument = this;
			}

			protected override bool CanAppendChild(SourceCodeElement element)
			{
				return true;
			}

			/// <summary>
			/// Reads one word per pass after any comments; only using and namespace are handled,
			/// and other words pass through the switch with no effect.
			/// </summary>
			public override void Parse(StringParser myParser)
			{
				while (!myParser.EOF)
				{
					ReadComment(myParser);
					myParser.SkipWhiteSpace();
					string word = myParser.ReadSymbol();
					myParser.SkipWhiteSpace();

					switch ( word )
					{
						case "using":
						// A using followed by '(' is a statement rather than an import and adds
						// nothing.
						if (myParser.Peek == '(')
						{
						}
						else
						{
							ImportCodeElement ice = new ImportCodeElement();
							AppendChild(ice);
							// The text up to ';' is split at '='; its Prefix part is stored as
							// Alias and its Value part as Name.
							TalneRia.PrefixString str = new TalneRia.PrefixString(myParser.ReadUntil(";"),'=');
							myParser.Read();
							ice.Name  = str.Value;
							ice.Alias = str.Prefix;
						}
						break;
						case "namespace":
						NamespaceCodeElement nce = new NamespaceCodeElement();
						AppendChild(nce);
						// Whitespace is stripped from the text before '{', so "A . B" is stored as
						// "A.B". The body is not given to nce.Parse; this loop keeps reading its
						// contents as top-level words.
						nce.Name = StringParser.RemoveWhitespace(myParser.ReadUntil("{"));
						myParser.Read();
						break;
					}
				}
			}


			/// <summary>
			/// Factory hook used by SourceCodeExpression.Parse; as written it returns null for
			/// every character.
			/// </summary>
			public SourceCodeExpression CreateExpression(char StartChar)
			{
				SourceCodeExpression element = null;
				return element;
			}

			/// <summary>
			/// Maps a type keyword to its element subclass; any other word yields null.
			/// </summary>
			public TypeCodeElement CreateTypeElement(string vName)
			{
				TypeCodeElement element = null;
				switch (vName)
				{
					case "class":element = new ClassCodeElement();break;
					case "struct":element = new StructCodeElement();break;
					case "interface":element = new InterfaceCodeElement();break;
					case "delegate":element = new DelegateCodeElement();break;
					case "enum":element = new EnumCodeElement();break;
				}

				return element;
			}
		}

		public class ImportCodeElement : SourceCodeElement
		{
			public string Name;
			public string Alias;
		}

		/// <summary>
		/// Modifier words that BlockCodeElement collects ahead of a type keyword.
		/// </summary>
		private static string[] PrefixKeywords = new string[] {"public","protected","private","internal",
											   "sealed","abstract","virtual","override","new","extern",
											   "params",
											   "in","out","ref",
											   "static","const","new"
											   };
		public static bool IsPrefixKeyword(string strWord)
		{
			return ExistStringItem(PrefixKeywords,strWord);
		}
		private static string[] TypeDefineKeywords = new string[]{"class","interface","struct","delegate","enum"};
		public static bool IsTypeDefineKeyWord(string strWord)
		{
			return ExistStringItem(TypeDefineKeywords,strWord);
		}
		/// <summary>
		/// Linear, case-sensitive exact match.
		/// </summary>
		private static bool ExistStringItem(string[] items,string item)
		{
			foreach (string s in items)
				if (s == item)
					return true;
			return false;
		}


		StringParser myParser = new StringParser();
		public CSParser()
		{
		}
		public void Load(string strFileName)
		{
			// Reads the file as code page 936 text.
			myParser.Load(strFileName,Encoding.GetEncoding(936));
		}
		public void LoadText(string txt)
		{
			myParser.SetText(txt);
		}
		SourceCodeDocument myDocument = null;
		/// <summary>
		/// Each call replaces the document with a fresh parse of the loaded text, so Load or
		/// LoadText must come first.
		/// </summary>
		public void Parse()
		{
			myDocument = new SourceCodeDocument();
			myDocument.Parse(myParser);
		}


	}




}
