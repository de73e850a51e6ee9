/*
 * Provides a Windows Forms control for typing text that keeps the text only as bytes in bsValues,
 * the UTF-16 bytes of the string each XORed with 123, with GetString and SetString converting
 * between that form and a string. Key presses either append a character listed in SupportChars or
 * remove the last character on Backspace. Each edit decodes the text, changes it, re-encodes it,
 * repaints, and then moves the caret to the end of the measured text. OnPaint draws either the
 * text or PasswordChar repeated once per character, shifted left once it overflows the width.
 * Focus events pass the window handle to a Caret object before showing or hiding it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Windows32;

namespace SelbeNix
{
    /// <summary>
    /// 安全输入的文本框，不能直接获取字符串
    /// </summary>
    public class SecurityTextBox : System.Windows.Forms.Control
	{
        /// <summary>
        /// Null stands for empty text. Otherwise it holds the Encoding.Unicode bytes of the text,
        /// each XORed with 123, so its length is twice the number of UTF-16 code units.
        /// </summary>
        private byte[] bsValues = null;
        /// <summary>
        /// OnKeyPress accepts only characters found in this string and ignores any other key press.
        /// Setting SupportChars to null makes the next key press throw.
        /// </summary>
        private string strSupportChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// '\0' means no masking, so OnPaint draws the real text. Any other character is drawn once
        /// per character of the text.
        /// </summary>
        private char chrPasswordChar = '\0';
        /// <summary>
        /// CreateParams reads this. Changing it through the BorderStyle property recreates the
        /// handle so that the new border takes effect.
        /// </summary>
        protected BorderStyle intBorderStyle = BorderStyle.Fixed3D;
        private Caret myCaret = new Caret();
        /// <summary>
        /// This is the caret's x offset in client pixels. UpdateCaretPosition recomputes it and
        /// caps it at ClientSize.Width - 4.
        /// </summary>
        private int intCaretPosition = 0;

		/// <summary>
		/// The control starts with window colours and an I-beam cursor. OnEnabledChanged later
		/// switches the back colour.
		/// </summary>
		public SecurityTextBox()
		{
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Cursor = System.Windows.Forms.Cursors.IBeam;
		}



		/// <summary>
		/// Rebuilds the text by XORing every stored byte with 123 again, which undoes SetString
		/// because x ^ 123 ^ 123 == x. For example, 'a' is stored as 0x1A,0x7B and decodes back to
		/// 0x61,0x00. Returns "" rather than null when nothing is stored.
		/// </summary>
		public string GetString()
        {
            if (bsValues == null) return "";
            byte[] rf = new byte[bsValues.Length];
            for (int i = 0; i < bsValues.Length; i++)
                rf[i] = (byte)(bsValues[i] ^ 123);
            return System.Text.Encoding.Unicode.GetString(rf);
        }
        /// <summary>
        /// Null or empty input resets the storage to null, which GetString maps back to "". Every
        /// call replaces the whole array instead of editing it in place.
        /// </summary>
        public void SetString(string txt)
		{
            if (txt == null || txt.Length == 0) { bsValues = null; return; }
            byte[] rf = System.Text.Encoding.Unicode.GetBytes(txt);
            bsValues = new byte[rf.Length];
            for (int i = 0; i < rf.Length; i++)
                bsValues[i] = (byte)(rf[i] ^ 123);
		}
        public string SupportChars
        {
            get { return strSupportChars; }
            set { strSupportChars = value; }
        }
        /// <summary>
        /// Changing the mask does not repaint the control. The new mask appears on the next paint.
        /// </summary>
        public char PasswordChar
        {
            get { return chrPasswordChar; }
            set { chrPasswordChar = value; }
        }
        public BorderStyle BorderStyle
        {
            get { return intBorderStyle; }
            // RecreateHandle makes Windows Forms read CreateParams again, and that is where the
            // border style bit is chosen.
            set { intBorderStyle = value; this.RecreateHandle(); }
        }
        /// <summary>
        /// Turns on Selectable and StandardClick each time the parameters are read. It then ORs one
        /// extended style bit into the base parameters for Fixed3D or FixedSingle, and adds nothing
        /// for None.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                SetStyle(ControlStyles.Selectable, true);
                SetStyle(ControlStyles.StandardClick, true);
                CreateParams cp = base.CreateParams;

                switch (intBorderStyle)
                {
                    case BorderStyle.None:
                        break;
                    case BorderStyle.Fixed3D:
                        cp.ExStyle = cp.ExStyle | 0x00000200;
                        break;
                    case BorderStyle.FixedSingle:
                        cp.ExStyle = cp.ExStyle | 0x00020000;
                        break;
                }

                return cp;
            }
        }
        /// <summary>
        /// Backspace always removes the last character of the text, whatever the caret's position.
        /// Empty text is left as it is, and every key still reaches the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Back)
            {
                string sz = this.GetString();
                if (sz.Length > 0)
                {
                    sz = sz.Substring(0, sz.Length - 1);
                    this.SetString(sz);
                    this.Refresh();
                    this.UpdateCaretPosition(sz);
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Only the back colour follows Enabled: Window when enabled and Control when disabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled) this.BackColor = System.Drawing.SystemColors.Window;
            else this.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// A character is appended only if it appears in SupportChars, and the default set holds
        /// letters and digits only. For example, typing 'A' after "ab" gives "abA", stored as six
        /// bytes.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (strSupportChars.IndexOf(e.KeyChar) >= 0)
            {
                string sz = this.GetString();
                sz += e.KeyChar.ToString();
                this.SetString(sz);
                this.Refresh();
                this.UpdateCaretPosition(sz);
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// The handle is handed to the caret before it is used. If the caret has no bounds yet, it
        /// is first placed as for empty text, at x = 2, so it has a position to show.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            this.myCaret.WinHandle = this.Handle;
            if (this.myCaret.LastCaretBounds.IsEmpty) 
                UpdateCaretPosition("");
            myCaret.HandleGotFocus(e);
            base.OnEnter(e);
        }
        protected override void OnLeave(EventArgs e)
        {
            // The handle is passed again because it may have changed since OnEnter, for example
            // after BorderStyle recreated it.
            this.myCaret.WinHandle = this.Handle;
            myCaret.HandleLostFocus(e);
            base.OnLeave(e);
        }

        /// <summary>
        /// Clicking takes focus, which raises OnEnter and so shows the caret.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Draws nothing while the control is disabled. The text is measured with a 10000-pixel
        /// width limit. While it fits in ClientSize.Width - 4 it starts at x = 0; otherwise it is
        /// shifted so its right edge ends 4 pixels before the control's edge. For example, width
        /// 100 and text width 150 give an offset of -54, with the right edge at 96.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.Enabled) return;
            using (StringFormat vf = new StringFormat(StringFormat.GenericTypographic))
            {
                vf.Alignment = StringAlignment.Near;
                vf.LineAlignment = StringAlignment.Center;
                using (SolidBrush br = new SolidBrush(this.ForeColor))
                {
                    string sz = this.GetString();
                    if (this.chrPasswordChar != '\0')
                        sz = new string(chrPasswordChar, sz.Length);
                    SizeF rf = e.Graphics.MeasureString(sz, this.Font, 10000, vf);
                    RectangleF df = new RectangleF(0, 0, rf.Width, this.ClientSize.Height);
                    if (rf.Width > this.ClientSize.Width - 4)
                        df.Offset(this.ClientSize.Width - rf.Width - 4, 0);
                    if (this.Enabled) e.Graphics.DrawString(sz, this.Font, br, df, vf);
                    else ControlPaint.DrawStringDisabled(e.Graphics, sz, this.Font, this.ForeColor, df, vf);
                }
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Measures vText with the same typographic format as OnPaint and caps the width at
        /// ClientSize.Width. It adds 2 and clamps the result into 1 to ClientSize.Width - 4, then
        /// passes that x, 1 and ClientSize.Height - 2 to the caret. For example, with width 100,
        /// text 40 wide gives 42, while text 120 wide is capped to 100, becomes 102 and is clamped
        /// to 96.
        /// </summary>
        private void UpdateCaretPosition(string vText)
        {
            this.myCaret.WinHandle = this.Handle;
            using (StringFormat vf = new StringFormat(StringFormat.GenericTypographic))
            {
                using (Graphics gr = this.CreateGraphics())
                {
                    SizeF rf = gr.MeasureString(vText, this.Font, 10000, vf);
                    if (rf.Width > this.ClientSize.Width) this.intCaretPosition = this.ClientSize.Width;
                    else this.intCaretPosition = (int)rf.Width;
                    this.intCaretPosition += 2;
                    if (this.intCaretPosition < 1) this.intCaretPosition = 1;
                    if (this.intCaretPosition > this.ClientSize.Width - 4) this.intCaretPosition = this.ClientSize.Width - 4;
                    myCaret.MoveTextCaretTo(this.intCaretPosition, 1, this.ClientSize.Height - 2);
                }
            }
        }
	}
}
