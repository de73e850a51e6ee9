/*
 * Hosts a ComboBox by hooking its MeasureItem, DrawItem, SelectedIndexChanged and DropDown events
 * to virtual methods that subclasses override. The handler delegates are built once, in the
 * constructor. BindControl detaches the old control, calls OnUnBindControl, attaches the new
 * control, then calls OnBindControl. bolRunning stays true for the whole swap so subclasses can
 * tell it is in progress.
 */
using System;

namespace JalroRia
{
	public class ComboBoxShell 
	{
		#region Event Bind Delegate

		/// <summary>
		/// Created once by InitDelegate and kept in fields, so the setter adds and removes the same
		/// instances.
		/// </summary>
		protected System.Windows.Forms.MeasureItemEventHandler		_MeasureItem;
		protected System.Windows.Forms.DrawItemEventHandler			_DrawItem;
		protected EventHandler										_SelectedIndexChanged;
		protected EventHandler										_DropDown;
		#endregion


		/// <summary>
		/// True only between the start and end of the BindControl setter.
		/// </summary>
		protected bool bolRunning = false;
		protected System.Windows.Forms.ComboBox myComboBox = null;

		public ComboBoxShell()
		{
			InitDelegate();
		}

		public ComboBoxShell(System.Windows.Forms.ComboBox ctl)
		{
			InitDelegate();
			// Goes through the property so the events are hooked and OnBindControl runs, just as
			// with later assignment.
			this.BindControl = ctl;
		}

		private void InitDelegate()
		{
			this._MeasureItem = new System.Windows.Forms.MeasureItemEventHandler(OnMeasureItem);
			this._DrawItem = new System.Windows.Forms.DrawItemEventHandler(OnDrawItem);
			this._SelectedIndexChanged = new EventHandler(this.OnSelectedIndexChanged);
			this._DropDown = new EventHandler(this.OnDropDown);
		}

		public System.Windows.Forms.ComboBox BindControl
		{
			get
			{
				return myComboBox;
			}
			set
			{
				//挂接的可以递归
				bolRunning = true;
				// Assigning the control that is already bound does nothing beyond toggling
				// bolRunning.
				if (myComboBox != value)
				{
					//先断开旧的
					if (myComboBox != null)
					{
						myComboBox.MeasureItem -= this._MeasureItem;
						myComboBox.DrawItem -= this._DrawItem;
						myComboBox.SelectedIndexChanged -= this._SelectedIndexChanged;
						myComboBox.DropDown -= this._DropDown;
						// Called after unhooking but while myComboBox still refers to the old
						// control, so an override can clean it up.
						OnUnBindControl();
					}

					//挂接新的
					myComboBox = value;
					if (myComboBox != null)
					{
						myComboBox.MeasureItem += this._MeasureItem;
						myComboBox.DrawItem += this._DrawItem;
						myComboBox.SelectedIndexChanged += this._SelectedIndexChanged;
						myComboBox.DropDown += this._DropDown;
						// Runs after the events are hooked, so changes an override makes to the
						// control, such as SelectedIndex, already raise the handlers.
						OnBindControl();
					}
				}
				bolRunning = false;
			}
		}

		protected virtual void OnBindControl()
		{
		}
		protected virtual void OnUnBindControl()
		{
		}
		protected virtual void OnMeasureItem(object Sender,System.Windows.Forms.MeasureItemEventArgs args)
		{
		}
		protected virtual void OnDrawItem(object Sender,System.Windows.Forms.DrawItemEventArgs args)
		{
		}
		protected virtual void OnSelectedIndexChanged(object Sender,EventArgs args)
		{
		}
		protected virtual void OnDropDown(object Sender,EventArgs args)
		{
		}

	}
}
