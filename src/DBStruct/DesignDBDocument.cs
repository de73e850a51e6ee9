/*
 * Builds and maintains a database-structure diagram whose elements are tables, table groups,
 * fields and field links. A schema can be read from a live connection: DBStructInformation
 * collects the table and field details, and they are turned into table and field elements that are
 * then laid out in a grid. Another document can be merged in with Unite, which tags tables as new
 * or delete. When an element moves, links attached to it are recomputed. The PDMStyle and ERWin4
 * flags, kept in myStyles, choose how AfterLoad positions elements and sizes the client area.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Xml;

using ZenviVio;
using TalvaRia;
using TalneRia;
using JalroRia;
using ZaldeRex;

using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;


namespace DBStruct
{
	public class DesignDBDocument:DesignDocument
	{
		public bool ShowObjectName=true;
		public bool ShowObjectDesc=false;
		public int LabelEditMode=0;		
		/// <summary>
		/// Prefills the connection dialog in OpenConnection and is replaced by the string the user
		/// confirms there.
		/// </summary>
		public String ConnectionString=null;			
		public DesignDBDocument()
		{
		}
		/// <summary>
		/// Stored in myStyles.Flag1. Together with ERWin4 (Flag2) it switches AfterLoad to stacking
		/// table groups vertically.
		/// </summary>
		public bool PDMStyle
		{
			get
			{
				return myStyles.Flag1;
			}
			set
			{
				myStyles.Flag1=value;
			}
		}
		public bool ERWin4
		{
			get
			{
				return myStyles.Flag2;
			}
			set
			{
				myStyles.Flag2=value;
			}
		}
		public override ZenviVio.DesignDocumentReader CreateReader()
		{
			ZenviVio.DesignDocumentReader reader=new DBDesignDocumentReader();
			reader.Document=this;
			return reader;
		}
		/// <summary>
		/// For each link whose Element1 or Element2 satisfies element.EqualsOrContains, the link's
		/// bounds are recomputed. Invalidating before and after RefreshBounds repaints both the old
		/// and the new link area.
		/// </summary>
		public override void ElementLocationChange(ZenviVio.DesignElement element)
		{
			//更新连接线
			foreach(Object obj in myItems)
			{
				if(obj is DesignLinkElement)
				{
					DesignLinkElement link=(DesignLinkElement)obj;
					if(element.EqualsOrContains(link.Element1) || element.EqualsOrContains(link.Element2))
					{
						link.Invalidate();
						link.RefreshBounds();
						link.Invalidate();
					}
				}
			}
		}

		public override string TagName
		{
			get
			{
				return "dbstruct";
			}
		}

		/// <summary>
		/// Nesting rules: groups and field links may sit only at document level, tables at document
		/// level or inside a group, and fields only inside a table. Any other tag is refused.
		/// </summary>
		public override bool CanCreateElement(ZenviVio.DesignElementContainer vParent, string vTagName)		
		{
			switch(vTagName)
			{
				case "tablegroup":
					return vParent is DesignDBDocument;
				case "table":
					return vParent is DesignDBDocument || vParent is DesignTableGroupElement;
				case "field":
					return vParent is DesignDBTableElement;
				case "fieldlink":
					return vParent is DesignDBDocument;
			}
			return false;
		}
		/// <summary>
		/// Recomputes widths for tables at top level and one level down in groups, then fixes the
		/// document bounds and repaints the view.
		/// </summary>
		public void RefreshSize2()
		{
			RefreshSize2(myItems);
			FixBounds(true);
			VirtualControl.Refresh();
		}
		private void RefreshSize2(DesignElementList myList)
		{
			DesignDBTableElement table;
			DesignTableGroupElement group;
			foreach(Object obj in myList)
			{
				if(obj is DesignDBTableElement)
				{
					table=(DesignDBTableElement)obj;
					table.RefreshPreferredWidth();
					table.Resize();
				}
				else if(obj is DesignTableGroupElement)
				{
					group=(DesignTableGroupElement)obj;
					group.RefreshSize2();
				}
			}
		}
		/// <summary>
		/// Icon indices: 0 document, 1 group, 2 table, 3 field, 4 primary-key field, 5 field link,
		/// and -1 for anything else.
		/// </summary>
		public override int GetImageIndex(ZenviVio.DesignElement element)
		{
			if(element is DesignDBDocument)
			{
				return 0;
			}
			else if(element is DesignTableGroupElement)
			{
				return 1;
			}
			else if(element is DesignDBTableElement)
			{
				return 2;
			}
			else if(element is DesignDBFieldElement)
			{
				DesignDBFieldElement field=(DesignDBFieldElement)element;
				if(field.PrimaryKey)
					return 4;
				else
					return 3;
			}
			else if(element is DesignDBFieldLinkElement)
			{
				return 5;
			}
			else
			{
				return -1;
			}
		}



		/// <summary>
		/// Each loader reads the schema into a fresh DBStructInformation, replaces the whole
		/// document content with it, and passes on the reader's integer result unchanged.
		/// </summary>
		public int LoadFromJet40(IDbConnection myConn)
		{
			DBStructInformation info=new DBStructInformation();
			int r=info.LoadFromJet40(myConn);
			LoadFromDBStructInformation(info);
			return r;
		}		
		public int LoadFromOracle(IDbConnection myConn)
		{
			DBStructInformation info=new DBStructInformation();
			int r=info.LoadFromOracle(myConn);
			LoadFromDBStructInformation(info);
			return r;
		}
		public int LoadFromSQLServer(IDbConnection myConn)
		{
			DBStructInformation info=new DBStructInformation();
			int r=info.LoadFromSQLServer(myConn);
			LoadFromDBStructInformation(info);
			return r;
		}

		/// <summary>
		/// Clears all existing items first, then creates one table element per table entry, using
		/// the table name as its description as well.
		/// </summary>
		private void LoadFromDBStructInformation(DBStructInformation info)
		{
			Clear();
			foreach(DBStructInformation.TableInformation tableinfo in info)
			{
				DesignDBTableElement table=new DesignDBTableElement();
				table.TName=tableinfo.Name;;
				table.Desc=tableinfo.Name;;
				Add(table);
				foreach(DBStructInformation.FieldInformation fieldinfo in tableinfo)
				{
					DesignDBFieldElement field=new DesignDBFieldElement();
					field.FName=fieldinfo.Name;
					field.FType=fieldinfo.FieldType;
					field.FWidth=fieldinfo.FieldWidth;
					field.Nullable=fieldinfo.Nullable;
					field.Indexed=fieldinfo.Indexed;
					field.PrimaryKey=fieldinfo.PrimaryKey;
					field.Desc=fieldinfo.Description;
					if(field.Desc==null)
						field.Desc=field.FName;		//描述 缺省为字段名
					table.Add(field);
				}
				// The preferred width has to be computed before Resize so the table box fits its
				// widest field.
				table.RefreshPreferredWidth();
				table.Resize();
			}
			// Read tables start without size or place; they are laid out as Unite does.
			this.InitChildLocation(10,10,1500);
		}

		/// <summary>
		/// In PDM/ERWin4 mode, groups are stacked at x=10 with 10-pixel gaps. For example, groups
		/// 100 and 50 high get tops 10 and 120, top ends at 180, and the client height is 200.
		/// Otherwise all elements are shifted so the content bounds start at the origin.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad () ;
			int top,maxWidth;
			if(this.PDMStyle ||ERWin4)
			{
				top=10;
				maxWidth=0;
				foreach(DesignElement obj in myItems)
				{
					if(obj is DesignTableGroupElement)
					{
						obj.Left=10;
						obj.Top=top;
						top=top+obj.Height+10;
					}
					// Width is taken from every top-level element, not only from groups.
					if(maxWidth<obj.Width)
						maxWidth=obj.Width;
				}
				SetClientSize(maxWidth+20,top+20);
			}
			else
			{
				Rectangle rect=GetContentBounds(false);
				foreach(DesignElement obj in myItems)
				{					
					obj.Left-=rect.Left;
					obj.Top-=rect.Top;
				}				
				SetClientSize(rect.Width,rect.Height);
			}
		}

		/// <summary>
		/// Returns true whatever the base reader returned, after the bounds have been fixed.
		/// </summary>
		public override bool FromXML(XmlElement RootElement)
		{
			base.FromXML (RootElement) ;
			FixDocument();
			return true;
		}

		public void FixDocument()
		{
			FixBounds(false);
		}



		public override DesignElement CreateElement(string vTagName)
		{
			if(vTagName=="table")
				return new DesignDBTableElement();
			else if(vTagName=="field")
				return new DesignDBFieldElement();
			else if(vTagName=="tablegroup")
				return new DesignTableGroupElement();
			else if(vTagName=="fieldlink")
				return new DesignDBFieldLinkElement();
			else
				return null;
		}
			

		/// <summary>
		/// Gives the selected table, or the parent table when a field is selected; null for
		/// anything else.
		/// </summary>
		public DesignDBTableElement CurrentTable
		{
			get
			{
				if(CurrentObject is DesignDBTableElement)
				{
					return (DesignDBTableElement)CurrentObject;
				}
				else if(CurrentObject is DesignDBFieldElement)
				{
					return (DesignDBTableElement)CurrentObject.Parent;
				}
				return null;
			}
		}

		/// <summary>
		/// Builds a new list on each call, holding top-level tables plus the items of each
		/// top-level group.
		/// </summary>
		public ArrayList AllTables
		{
			get
			{
				ArrayList _ArrList=new ArrayList();
				foreach(Object obj in myItems)
				{
					if(obj is DesignDBTableElement)
					{
						_ArrList.Add(obj);
					}
					else if(obj is DesignTableGroupElement)
					{
						_ArrList.AddRange(((DesignTableGroupElement)obj).Items);
					}
				}
				return _ArrList;
			}
		}
		/// <summary>
		/// Matches names case-insensitively and returns the first hit in item order, searching
		/// groups through their own GetTable. A blank name gives null.
		/// </summary>
		public DesignDBTableElement GetTable(string TableName)
		{
			if(StringFormatHelper.IsBlankString(TableName))
				return null;
			foreach(Object obj in myItems)
			{
				if(obj is DesignDBTableElement)
				{
					if(String.Compare(((DesignDBTableElement)obj).TName,TableName,true)==0)
						return obj as DesignDBTableElement;
				}
				else if(obj is DesignTableGroupElement)
				{
					DesignDBTableElement table=((DesignTableGroupElement)obj).GetTable(TableName);
					if(table!=null)
						return table;
				}
			}
			return null;
		}

		/// <summary>
		/// Expects a qualified name such as "Orders.Id": the parser's Prefix selects the table and
		/// Value the field. A name with no dot, or starting with one, gives null.
		/// </summary>
		public DesignDBFieldElement GetField(string FieldName)
		{
			if(FieldName==null)
				return null;
			int i=FieldName.IndexOf('.');
			if(i>0)
			{
				PrefixString parser=new PrefixString(FieldName,'.');
				DesignDBTableElement table=GetTable(parser.Prefix);
				if(table!=null)
				{
					return table.GetField(parser.Value);
				}				
			}
			return null;
		}

		public DesignDBTableElement Table
		{
			get
			{
				if(CurrentObject is DesignDBTableElement)
				{
					return (DesignDBTableElement)CurrentObject;
				}
				else if(CurrentObject is DesignDBFieldElement)
				{
					return (DesignDBTableElement)CurrentObject.Parent;
				}
				return null;
			}
		}
		public DesignDBFieldElement Field
		{
			get
			{
				return CurrentObject as DesignDBFieldElement;
			}
		}

		/// <summary>
		/// Every existing table is first tagged "delete". Incoming tables that are missing are
		/// added and tagged "new" along with their fields, while matches are merged and untagged.
		/// Tables absent from vStruct therefore stay tagged "delete". The result is always 1.
		/// </summary>
		public int Unite(DesignDBDocument vStruct)
		{
			if(StringFormatHelper.IsBlankString(Desc))
				Desc=vStruct.Desc;
			//清除所有表的标记
			foreach(DesignDBTableElement table in AllTables)
			{
				table.Tag="delete";
			}
			foreach(DesignDBTableElement table in vStruct.AllTables)
			{
				DesignDBTableElement ftable=GetTable(table.TName);
				if(ftable==null)
				{
					// The incoming table element itself is moved into this document.
					this.Add(table);
					table.RefreshPreferredWidth();
					table.Resize();
					table.Tag="new";
					foreach(DesignDBFieldElement field in table.Items)
					{
						field.Tag="new";
					}
					table.FixDocument();
				}
				else
				{					
					ftable.Unite(table);
					ftable.RefreshPreferredWidth();
					ftable.Resize();
					ftable.Tag=null;
					ftable.FixDocument();
				}
			}
			// Re-runs grid placement so added tables get positions.
			this.InitChildLocation(10,10,1500);
			FixDocument();
			return 1;
		}
		
		
		/// <summary>
		/// Returns false on cancel, leaving the document untouched. On OK the connection is opened
		/// and its type is tested in the order Oracle, then Jet, with SQL Server as the fallback.
		/// </summary>
		public static bool OpenConnection(DesignDBDocument doc)
		{
			using(dlgOpenConnection dlg=new dlgOpenConnection())
			{
				dlg.ConnectionString=doc.ConnectionString;
				dlg.AutoCreateConnection=true;
				dlg.SuppertDBType=dlgOpenConnection.SuppertDBTypeConst.All;
				if(dlg.ShowDialog()==System.Windows.Forms.DialogResult.OK)
				{
					doc.ConnectionString=dlg.ConnectionString;
					IDbConnection _Conn=dlg.CreatedConnection;
					_Conn.Open();					
					if(ConnectionHelper.IsOracle(_Conn))
						doc.LoadFromOracle(_Conn);
					//判断顺序是 Oracle,Access,SQLServer
					else if(ConnectionHelper.IsJet40(_Conn))
						doc.LoadFromJet40(_Conn);		
					else
						doc.LoadFromSQLServer(_Conn);
					// The connection is released as soon as the schema has been read.
					_Conn.Dispose();
					return true;
				}
			}			
			return false;
		}
	}

}
