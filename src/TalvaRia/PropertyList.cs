/*
 * Shows a scrollable two-column list of properties drawn on a bound control, with one fixed-height
 * row for each PropertyListItem: the name on the left and the value on the right. SetObject
 * empties the items, lets an IPropertyable object write its properties into the collection through
 * SaveProperties, gives each item that object as owner, then remeasures and repaints. A mouse
 * click selects a row and places one shared TextBox or ComboBox over its value cell. Losing focus,
 * pressing Enter or changing the combo selection reads the editor back into the item, marks it
 * modified and raises ValueChanged. The two editors exist only after OnAfterBindControl has run,
 * and the mouse handling relies on that.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using JalroRia;

namespace TalvaRia {
	public class PropertyList : ScrollableVirtualControlBase,System.Collections.IEnumerable {

		/// <summary>
		/// Raised last in SetObject, after the repaint, with this list as sender and null
		/// arguments.
		/// </summary>
		public event EventHandler AfterSetObject;

		/// <summary>
		/// The object last given to SetObject; ReSetObject rebuilds the rows from it.
		/// </summary>
		protected object objBindObject = null;
		protected virtual void OnAfterSetObject() {
			if(AfterSetObject!=null) AfterSetObject(this,null);
		}

		public object BindObject {
			get { 
				return objBindObject;
			}
		}
		/// <summary>
		/// Does nothing before the first SetObject; otherwise reloads every item from the same
		/// object so its current values are shown.
		/// </summary>
		public void ReSetObject() {
			if(objBindObject!=null) this.SetObject(objBindObject);
		}
		/// <summary>
		/// The order matters: clearing first makes SaveProperties create fresh items,
		/// SetOwnerObject then reaches those new items, and RefreshSize runs before Refresh so the
		/// scroll height and column widths fit the new rows. An object that is not IPropertyable
		/// leaves the list empty but still bound.
		/// </summary>
		public void SetObject(object obj) {
			myItems.Clear();
			IPropertyable p = obj as IPropertyable;
			if(p!=null) p.SaveProperties(myItems);
			myItems.SetOwnerObject(obj);
			objBindObject = obj;
			RefreshSize();
			Refresh();
			OnAfterSetObject();
		}

		/// <summary>
		/// StringItem pairs searched in insertion order; when two pairs share a Value1, only the
		/// first is ever used.
		/// </summary>
		private ArrayList myConvertList = new ArrayList();

		public void AddStringConvert(string vFrom,string vTo) {
			StringItem item = new StringItem();
			item.Value1 = vFrom;
			item.Value2 = vTo;
			myConvertList.Add(item);
		}
		/// <summary>
		/// Adds the pairs in the collection's own order; a null collection adds nothing.
		/// </summary>
		public void AddStringConvert(System.Collections.Specialized.NameValueCollection myValues) {
			if(myValues!=null) {
				for(int i=0;i<myValues.Count;i++) AddStringConvert(myValues.GetKey(i),myValues[i]);
			}
		}
		public void ClearConvert() {
			myConvertList.Clear();
		}
		/// <summary>
		/// Returns Value2 of the first pair whose Value1 equals vValue, else vValue unchanged; with
		/// the pair ("Width","W"), "Width" gives "W" and "Height" gives "Height".
		/// </summary>
		public string GetConvertString(string vValue) {
			if(myConvertList.Count>0) {
				foreach(StringItem i in myConvertList) {
					if(i.Value1==vValue) return i.Value2;
				}
			}
			return vValue;
		}

		private class StringItem {
			public string Value1;
			public string Value2;

			public StringItem() {
			}
		}

		static PropertyList() {
			StrFormat = new StringFormat();
			StrFormat.Alignment = StringAlignment.Near;
			StrFormat.LineAlignment = StringAlignment.Center;
			StrFormat.FormatFlags = StringFormatFlags.NoWrap;
		}
			
		#region
		/// <summary>
		/// Hides the base event and passes the affected item to its handlers.
		/// </summary>
		public new event PropertyListItemHandler ValueChanged;

		public PropertyListItemHandler CustomEdit = null;
		
		public static StringFormat StrFormat = null;

		#endregion
		
		private TextBox myTextBox = null;
		private ComboBox myCboBox = null;

		/// <summary>
		/// Row height in pixels; hit testing divides by it and drawing multiplies by it.
		/// </summary>
		private int intItemHeight = 25;
		/// <summary>
		/// Width of the name column, set in RefreshSize from the widest converted name and capped
		/// at half of intWidth.
		/// </summary>
		private int intHeadWidth = 0;
		private int intValueWidth = 0;
		private int intWidth = 0;
		private Font myFont = null;
		private PropertyListItemCollection myItems = new PropertyListItemCollection();
		/// <summary>
		/// The editors' Tag values are compared with this to find an editor still open for another
		/// row.
		/// </summary>
		private PropertyListItem mySelectedItem = null;

		/// <summary>
		/// Lets items added through the collection's Add receive this list as owner.
		/// </summary>
		public PropertyList() {
			myItems.OwnerList = this;
		}
		/// <summary>
		/// A null item means the selected one; the combo box paths pass null.
		/// </summary>
		protected virtual void OnValueChanged(PropertyListItem item) {
			if(item==null) item = mySelectedItem;
			if(ValueChanged!=null) ValueChanged(this,item);
		}
		/// <summary>
		/// 绑定后处理
		/// </summary>
		protected override void OnAfterBindControl() {
			// Nothing is set up until a control is bound. Font and size come from that control,
			// and both editors are made once only, so binding again adds no duplicates. They share
			// the KeyDown and LostFocus handlers, which tell them apart by sender.
			if(myControl!=null) {
				myFont = myControl.Font;
				this.AutoScrollMinSize = new Size(1,intItemHeight*myItems.Count);
				intWidth = myControl.ClientSize.Width-1;
				using(Graphics g = myControl.CreateGraphics()) {
					RefreshSize(g);
				}
				if(myTextBox==null) {
					myTextBox = new TextBox();
					myTextBox.Visible = false;
					myTextBox.Font = myControl.Font;
					myTextBox.Height = 13;
					myControl.Controls.Add(myTextBox);
					myTextBox.TextChanged += new EventHandler(myTextBox_TextChanged);
					myTextBox.LostFocus += new EventHandler(myTextBox_LostFocus);
					myTextBox.KeyDown += new KeyEventHandler(myTextBox_KeyDown);

					myCboBox = new ComboBox();
					myCboBox.Visible = false;
					myCboBox.Font = myControl.Font;
					// Items that need typed text switch the combo to DropDown in their own
					// InitEditorControl.
					myCboBox.DropDownStyle = ComboBoxStyle.DropDownList;
					myCboBox.SelectedIndexChanged += new EventHandler(myCboBox_SelectedIndexChanged);
					myCboBox.KeyDown += new KeyEventHandler(myTextBox_KeyDown);
					myCboBox.LostFocus += new EventHandler(myTextBox_LostFocus);
					myControl.Controls.Add(myCboBox);
				}
			}
			base.OnAfterBindControl ();
		}
		/// <summary>
		/// Hides both editors before repainting; does nothing while the editors do not exist yet.
		/// </summary>
		public override void Refresh() {
			if(myControl!=null&&myTextBox!=null) {
				myTextBox.Hide();
				myCboBox.Hide();
				myControl.Refresh();
			}
		}
		/// <summary>
		/// 刷新某个Item
		/// </summary>
		private void InvalidateItem(int index) {
			// IndexOf gives -1 for a missing item, so that case is skipped here.
			if(index<0) return;
			Rectangle rect = GetItemBounds(index);
			// Row bounds are in view coordinates; offsetting by the scroll position gives the
			// client area to invalidate, as the transform in HandlePaint does for drawing.
			rect.Offset(this.AutoScrollPosition);
			this.Invalidate(rect);
		}
		protected override void HandleResize() {
			// The display width leaves out the scroll bar, which Mono counts into ClientSize and
			// which would cover the "..." button.
			intWidth = myControl.DisplayRectangle.Width;
			// Hides the editors, because their positions were computed from the old width.
			Refresh();
		}
		protected override void HandlePaint(Graphics Graphics,Rectangle ClipRectangle) {
			// Rows are drawn at view coordinates under this translation, and the clip rectangle is
			// moved into view space so RefreshView picks the rows that the clip covers.
			Graphics.TranslateTransform(AutoScrollPosition.X,AutoScrollPosition.Y);
			Rectangle r = ClipRectangle;
			r.Location = this.ClientPointToView(r.Location);
			RefreshView(Graphics,r);
		}
		protected override void HandleMouseDown(int x,int y,MouseButtons Button) {
			//变成视图上的坐标
			Point m = this.ClientPointToView(x,y);
			x = m.X; y = m.Y;

			// Row under the pointer: with a height of 25, view y = 60 gives row 2.
			int i = (int)Math.Floor((double)(y/intItemHeight));
			if(i<0 || i>= myItems.Count) return;
			// Locked rows can be neither selected nor edited.
			if(this[i].Locked) return;
			
			// When nothing is selected IndexOf gives -1, which InvalidateItem skips.
			if(myItems.IndexOf(mySelectedItem)!=i) {
				InvalidateItem(myItems.IndexOf(mySelectedItem));
				mySelectedItem = myItems[i];
				InvalidateItem(i);
				ScrollToView(i);
			}
			// An editor still open for the previously selected row commits its value through the
			// LostFocus handler before it is hidden.
			if(myTextBox.Tag!=mySelectedItem && myTextBox.Visible) {
				myTextBox_LostFocus(myTextBox,null);
				myTextBox.Hide();
			}
			if(myCboBox.Tag!=mySelectedItem && myCboBox.Visible) {
				myTextBox_LostFocus(myCboBox,null);
				myCboBox.Hide();
			}
			// Mono raises the LostFocus of a hidden combo box only when the next editor takes the
			// focus; unbound here, it cannot commit again then and refresh away that editor.
			if(myCboBox.Tag!=mySelectedItem) myCboBox.Tag = null;
			Rectangle rect = GetValueBounds(i);
			Control switchControl = null;
			// Modified is cleared both before and after InitEditorControl, because filling the
			// text box raises TextChanged, which sets it. Without the second reset, merely opening
			// an editor would count as an edit and commit when focus is lost.
			myTextBox.Modified = false;
			// Each item picks its editor by returning true from InitEditorControl: the text box is
			// tried first, then the combo box. When neither fits, no editor is shown.
			if(mySelectedItem.InitEditorControl( myTextBox )) 
				switchControl = myTextBox;
			else if(mySelectedItem.InitEditorControl(myCboBox)) 
				switchControl = myCboBox;
			myTextBox.Modified = false;
			if(switchControl != myTextBox) myTextBox.Hide();
			if(switchControl != myCboBox) myCboBox.Hide();
			if(switchControl!=null) {
				Rectangle r = mySelectedItem.GetEditorBounds(this.GetValueBounds(i));
				r.Location = ViewPointToClient(r.Location);
				// Centres the editor vertically: a 25-pixel cell and a 20-pixel editor move Y down
				// by (25-20)/2 = 2.
				r.Y += (r.Height-switchControl.Height)/2;
				switchControl.Bounds = r;
				// Tag ties the editor to this item, so a later commit goes to it even if the
				// selection has moved.
				switchControl.Tag = mySelectedItem;
				switchControl.Show();
				switchControl.Focus();
			}
			// The custom-edit button acts only for a click inside its square at the right edge,
			// and only when the item's CustomEdit returns true.
			if(this.mySelectedItem.HasCustomEdit) 
				if(GetItemButtonBounds(i).Contains(x,y) && mySelectedItem.CustomEdit()) {
					mySelectedItem.Modified = true;
					InvalidateItem(i);
					OnValueChanged(null);
				}
		}
		/// <summary>
		/// Scrolls so that the whole row height is in view.
		/// </summary>
		private void ScrollToView(int index) {
			base.ScrollToView(0,intItemHeight*index,1,intItemHeight);
		}
		public PropertyListItem SelectedItem {
			get { return mySelectedItem; }
			set { mySelectedItem = value; }
		}
		public int Width {
			get { return intWidth; }
			set { intWidth = value; }
		}
		public PropertyListItemCollection Items {
			get { return myItems; }
		}
		/// <summary>
		/// Clearing the editors' Tags means a later LostFocus finds no item and commits nothing;
		/// the scroll area shrinks to zero.
		/// </summary>
		public void Clear() {
			myItems.Clear();
			mySelectedItem = null;
			if(myTextBox!=null) {
				myTextBox.Visible = false;
				myTextBox.Tag = null;
			}
			if(myCboBox!=null) {
				myCboBox.Visible = false;
				myCboBox.Tag = null;
			}
			this.AutoScrollMinSize = new Size(0,0);
		}
		public PropertyListItem Add(PropertyListItem vItem) {
			myItems.Add(vItem);
			vItem.OwnerList = this;
			return vItem;
		}
		public PropertyListItem this[int index] {
			get { return myItems[index]; }
		}
		public PropertyListItem this[string KeyWord] {
			get { return myItems[KeyWord]; }
		}
		/// <summary>
		/// A new height changes the scroll area only after the next RefreshSize.
		/// </summary>
		public int ItemHeight {
			get { return intItemHeight; }
			set { intItemHeight = value; }
		}
		public int ViewHeight {
			get { return intItemHeight*myItems.Count; }
		}
		/// <summary>
		/// Does nothing until a control is bound.
		/// </summary>
		public void RefreshSize() {
			if(myControl!=null) {
				using(Graphics g = myControl.CreateGraphics()) {
					RefreshSize(g);
				}
			}
		}
		/// <summary>
		/// Hides the editors and sets the scroll height to rows times ItemHeight. The name column
		/// is the widest converted name plus 1, capped at half the width. With width 300, a widest
		/// name of 180 gives 150 and 150; a widest name of 80 gives 81 and 219.
		/// </summary>
		public void RefreshSize(Graphics g) {
			if(myTextBox!=null) myTextBox.Hide();
			if(myCboBox!=null) myCboBox.Hide();
			if(myControl!=null) {
				this.AutoScrollMinSize = new Size(1,ViewHeight);
				intWidth = myControl.DisplayRectangle.Width;
			}
			// Without a Graphics, only the scroll size and the width are updated.
			if(g == null) return;
			SizeF sz;
			intHeadWidth = 0;
			foreach(PropertyListItem i in myItems) {
				sz = g.MeasureString(GetConvertString(i.DisplayName),myFont);
				if(intHeadWidth < sz.Width+1) intHeadWidth = (int)sz.Width+1;
			}
			if(intHeadWidth>intWidth/2) {
				intHeadWidth = intWidth/2;
				intValueWidth = intWidth/2;
			} else {
				intValueWidth = intWidth-intHeadWidth;
			}
		}
		private Rectangle GetItemBounds(int index) {
			return new Rectangle(0,index*intItemHeight,intWidth,intItemHeight);
		}
		/// <summary>
		/// 13-pixel square 16 pixels from the right edge and centred in the row; with height 25,
		/// row 2 gives top 50 + 6 = 56.
		/// </summary>
		private Rectangle GetItemButtonBounds(int index) {
			return new Rectangle(intWidth-16,index*intItemHeight+(intItemHeight-13)/2,13,13);
		}
		private Rectangle GetValueBounds(int index) {
			// Starts 2 pixels right of the divider and keeps 18 pixels for the button. Items
			// without custom edit get 14 of them back: width 300 and name column 100 give 180 or
			// 194.
			Rectangle rReturn = new Rectangle(intHeadWidth+2,intItemHeight*index,intWidth-intHeadWidth-18,intItemHeight);
			if(!myItems[index].HasCustomEdit) rReturn.Width += 14;
			return rReturn;
		}
		public void RefreshView(Graphics g,Rectangle ClipRect) {
			// Covers every row touching the clip rectangle; both ends are clamped so a clip above
			// the first or below the last row draws nothing extra.
			int iFirst = (int)Math.Floor((double)ClipRect.Top/(double)intItemHeight);
			if(iFirst < 0) iFirst = 0;
			int iLast = (int)Math.Ceiling((double)ClipRect.Bottom/(double)intItemHeight);
			// An empty list gives iLast = -1, so nothing is drawn.
			if(iLast > myItems.Count-1) iLast = myItems.Count-1;

			using(StringFormat sf = new StringFormat()) {
				sf.FormatFlags = StringFormatFlags.NoWrap;
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				// For each row: highlighted name cell when selected, name, divider, button for a
				// selected custom-edit item, 3D border, then the item draws its own value into the
				// value cell.
				for(int x=iFirst;x<=iLast;x++) {
					PropertyListItem item = myItems[x];
					Rectangle rect = GetItemBounds(x);
					//绘制文字
					Brush brush = null;
					if(item.Modified) brush = Brushes.Red;
					else brush = SystemBrushes.WindowText;
					if(mySelectedItem == item) g.FillRectangle(SystemBrushes.Highlight,0,rect.Top,intHeadWidth,rect.Height);
					// DisplayName is rebuilt from KeyWord on each paint, so conversion pairs added
					// later show at the next repaint.
					item.DisplayName = GetConvertString(item.KeyWord);
					g.DrawString(item.DisplayName,myFont,(mySelectedItem == item)?SystemBrushes.HighlightText:SystemBrushes.WindowText,new RectangleF(rect.Left+1,rect.Top,intHeadWidth,rect.Height),sf);
					//绘制竖线
					g.DrawLine(SystemPens.ControlDark,rect.Left+intHeadWidth,rect.Top,rect.Left+intHeadWidth,rect.Bottom);
					if(item == mySelectedItem && mySelectedItem.HasCustomEdit) {
						Rectangle r = GetItemButtonBounds(x);
						ControlPaint.DrawButton(g,r,ButtonState.Flat);
					}
					ControlPaint.DrawBorder3D(g,rect.Left,rect.Top,rect.Width,rect.Height,Border3DStyle.RaisedInner);
					Rectangle rt = GetValueBounds(x);
					item.CustomDraw(g,rt);
				}
			}
		}

		/// <summary>
		/// Any text change, including one made in code, marks the edit as pending.
		/// </summary>
		private void myTextBox_TextChanged(object sender,System.EventArgs e) {
			myTextBox.Modified = true;
		}

		/// <summary>
		/// The text box commits only when edited and bound to an item, and only if that item
		/// accepts the value. The combo box always ends its edit and raises ValueChanged while it
		/// is bound.
		/// </summary>
		private void myTextBox_LostFocus(object sender,System.EventArgs e) {
			if(sender==myTextBox) {
				if(myTextBox.Modified && (myTextBox.Tag is PropertyListItem)) {
					PropertyListItem item = (PropertyListItem)myTextBox.Tag;
					if(item.ReadFromEditorControl( myTextBox )) {
						myTextBox.Modified = false;
						item.Modified = true;
						OnValueChanged(item);
					}
				}
				myTextBox.Visible = false;
			} else if(sender==myCboBox) {
				if(myCboBox.Tag is PropertyListItem) {
					PropertyListItem _item = (PropertyListItem)myCboBox.Tag;
					_item.EndEditorControl(myCboBox);
					OnValueChanged(_item);
				}
				myCboBox.Visible = false;
			}
		}

		/// <summary>
		/// Enter commits the open editor: the text box through the LostFocus path plus a row
		/// repaint, the combo by reading its value directly. Other keys are ignored.
		/// </summary>
		private void myTextBox_KeyDown(object sender,KeyEventArgs e) {
			if(e.KeyCode==Keys.Enter) {
				// Commits the edit and hides the box; Mono raises no LostFocus for a hidden box.
				if(myTextBox.Visible) {
					myTextBox_LostFocus(myTextBox,null);
					this.InvalidateItem(myItems.IndexOf(mySelectedItem));
				} else if(myCboBox.Visible) {
					if(mySelectedItem.ReadFromEditorControl( myCboBox )) {
						mySelectedItem.Modified = true;
						OnValueChanged(null);
					}
				}
			}
		}

		/// <summary>
		/// Changes made while the combo is hidden, as when an item fills it before it is shown,
		/// commit nothing.
		/// </summary>
		private void myCboBox_SelectedIndexChanged(object sender,System.EventArgs e) {
			if(myCboBox.Visible) {
				if(this.mySelectedItem.ReadFromEditorControl(this.myCboBox)) {
					mySelectedItem.Modified = true;
					OnValueChanged(null);
				}
			}
		}

		#region IEnumerable 成员
		/// <summary>
		/// Enumerates the rows in display order.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() {
			return myItems.GetEnumerator();
		}
		#endregion

	}
}
