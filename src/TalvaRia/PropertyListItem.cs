using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalvaRia
{
	/// <summary>
	/// One row of a PropertyList: a named value that shows itself in the value column and is
	/// edited in the grid's shared TextBox or ComboBox, or through its custom edit ("..." button).
	/// </summary>
	public abstract class PropertyListItem
	{
		public PropertyList OwnerList = null;
		/// <summary>
		/// The object whose properties the grid shows.
		/// </summary>
		public object OwnerObject = null;
		public string KeyWord = null;
		public string DisplayName = null;
		public bool Modified = false;
		/// <summary>
		/// Locked rows can neither be selected nor edited.
		/// </summary>
		public bool Locked = false;

		private PropertyEditor myEditor = null;
		/// <summary>
		/// Outside editor run by the "..." button; the row hands itself to it.
		/// </summary>
		public PropertyEditor Editor
		{
			get { return myEditor; }
			set
			{
				myEditor = value;
				if(myEditor!=null) myEditor.Item = this;
			}
		}

		/// <summary>
		/// The value as text.
		/// </summary>
		public abstract string DisplayValue { get; set; }

		public virtual bool HasCustomEdit
		{
			get { return myEditor!=null; }
		}

		/// <summary>
		/// Fills the editor control with the value; false when the row does not edit in that
		/// kind of control.
		/// </summary>
		public virtual bool InitEditorControl(Control ctl)
		{
			return false;
		}

		/// <summary>
		/// Takes the value from the editor control; true when the value changed.
		/// </summary>
		public virtual bool ReadFromEditorControl(Control ctl)
		{
			return false;
		}

		/// <summary>
		/// Called when the editor loses focus: commits what it holds.
		/// </summary>
		public virtual void EndEditorControl(Control ctl)
		{
			if(ReadFromEditorControl(ctl)) Modified = true;
		}

		/// <summary>
		/// Bounds of the editor control inside the value cell.
		/// </summary>
		public virtual Rectangle GetEditorBounds(Rectangle ValueBounds)
		{
			return ValueBounds;
		}

		/// <summary>
		/// Runs the custom edit; true when the value changed.
		/// </summary>
		public virtual bool CustomEdit()
		{
			if(myEditor==null) return false;
			return myEditor.EditProperty();
		}

		/// <summary>
		/// Draws the value text in the value cell, red when modified.
		/// </summary>
		public virtual void CustomDraw(Graphics g,Rectangle bounds)
		{
			DrawText(g,bounds,DisplayValue);
		}

		protected void DrawText(Graphics g,Rectangle bounds,string text)
		{
			if(text==null || text.Length==0) return;
			Font f = null;
			if(OwnerList!=null) f = OwnerList.Font;
			if(f==null) f = Control.DefaultFont;
			g.DrawString(text,f,Modified ? Brushes.Red : SystemBrushes.WindowText,new RectangleF(bounds.Left,bounds.Top,bounds.Width,bounds.Height),PropertyList.StrFormat);
		}

		/// <summary>
		/// Called after the value changed: repaints the grid.
		/// </summary>
		protected virtual void OnChanged()
		{
			if(OwnerList!=null) OwnerList.Invalidate();
		}
	}
}
