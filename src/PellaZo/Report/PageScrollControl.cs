/*
 * Scrollable preview that stacks pages in one vertical column, paints their frames and content,
 * tracks which page is current while scrolling, and exports a page as a BMP or PNG image.
 * UpdatePages lays out the pages and rebuilds the shared transform. OnPaint shifts that transform
 * by the scroll offset and paints through myTransform_Paint, which hands each page's content to
 * the OnDrawDocument hook. SetPageIndex is called before any page is drawn so a subclass can
 * prepare per-page state. BeginUpdate and EndUpdate suppress painting while the update lock
 * reports Updating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using JalroRia;

namespace PellaZo.Report
{
	/// <summary>
	/// Base Class: PageScrollControl
	/// </summary>
	public class PageScrollControl : JalroRia.ScrollableVirtualControlBase
	{
		/// <summary>
		/// Holds the on-screen regions of every page and is rebuilt by UpdatePages; its Paint event
		/// routes content drawing to OnDrawDocument.
		/// </summary>
		protected JalroRia.RectangleTransform myTransform = new JalroRia.RectangleTransform();
		protected Label myInfoLabel = null;

		protected JalroRia.UpdateLock myUpdateLock = new JalroRia.UpdateLock();
		protected PageViewMode intViewMode = PageViewMode.Page;

		protected PrintPage myCurrentPage = null;


		protected PrintPageCollection myPages = new PrintPageCollection();

		protected Color intPageBackColor = Color.White;
		protected int intPageSplitBlank = 20;

		public PageScrollControl()
		{
			// Whenever the lock raises Update, the control repaints at once.
			myUpdateLock.Update += new EventHandler(myUpdateLock_Update);
			myTransform.Paint += new PaintEventHandler(myTransform_Paint);

		}


		private void myUpdateLock_Update(object sender, EventArgs e)
		{
			this.Update();
		}

		protected override void OnAfterBindControl()
		{
			if (this.myScrollControl != null)
			{
				// The label is created once and reused if the control is bound again; it is added
				// only when a scroll control is present.
				if (myInfoLabel == null)
				{
					myInfoLabel = new System.Windows.Forms.Label();
					myInfoLabel.Visible = false;
					myInfoLabel.Size = new Size(400, 60);
					myInfoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
					myInfoLabel.TextAlign = ContentAlignment.MiddleCenter;
					myInfoLabel.BackColor = Color.White;
				}

				this.Controls.Add(myInfoLabel);
			}
		}

		public void SetInfo(string txt)
		{
			if (myInfoLabel != null)
			{
				if (myInfoLabel.Visible == false)
				{
					// Centred only when first shown, so later text changes do not move it; a
					// 800x600 client puts the 400x60 label at (200, 270).
					myInfoLabel.Location = new Point((this.ClientSize.Width - myInfoLabel.Width) / 2, (this.ClientSize.Height - myInfoLabel.Height) / 2);
					myInfoLabel.Visible = true;
				}

				myInfoLabel.Text = txt;
			}

			this.Update();
		}
		public void ClearInfo()
		{
			if (myInfoLabel != null) myInfoLabel.Visible = false;
			this.Update();
		}




		public void BeginUpdate()
		{
			myUpdateLock.BeginUpdate();
		}

		public void EndUpdate()
		{
			myUpdateLock.EndUpdate();
		}


		public PageViewMode ViewMode
		{
			set { intViewMode = value; }
			get { return intViewMode; }
		}
		public PrintPage CurrentPage
		{
			set
			{
				this.myCurrentPage = value;
				if (myCurrentPage != null)
				{
					// Keeps the horizontal scroll and jumps to the page top, without invalidating
					// or raising CurrentPageChanged.
					int intY = myCurrentPage.ViewBounds.Top;
					this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, intY);
				}

			}
			get
			{
				return myCurrentPage;
			}
		}

		public event EventHandler CurrentPageChanged = null;
		virtual protected void OnCurrentPageChanged()
		{
			if (CurrentPageChanged != null)
				CurrentPageChanged(this, null);
		}



		public PrintPageCollection Pages
		{
			set { myPages = value; }
			get { return myPages; }
		}
		public void UpdatePages()
		{
			Size mySize = Size.Empty;
			// Width adds a 20-pixel margin; height adds one blank gap above each page plus one
			// below the last. For example, 3 pages of height 1100 with a blank of 20 give 3300 +
			// 80 = 3380.
			if (myPages.Count == 0) mySize = new Size(0, 0);
			else mySize = new Size(myPages.PaperWidth + 20, myPages.PaperHeight * myPages.Count + intPageSplitBlank * (myPages.Count + 1));


			this.AutoScrollMinSize = mySize;

			int intX = 10;
			// Pages are centred when the client is wider than the paper, otherwise placed 10
			// pixels from the left; a 1000-wide client with 800-wide paper gives an intX of 100.
			if (this.ClientSize.Width > myPages.PaperWidth) intX = (this.ClientSize.Width - myPages.PaperWidth) / 2;

			int intY = intPageSplitBlank;
			foreach (PrintPage myItem in myPages)
			{
				myItem.ViewLeft = intX;
				myItem.ViewTop = intY;
				// Each page starts one paper height plus one gap below the previous page.
				intY += myPages.PaperHeight + intPageSplitBlank;
			}

			//填充myTransform
			myTransform.Clear();

			//分页与否都能用的
			foreach (PrintPage myItem in myPages) myItem.FillTransform(myTransform, false);

		}

		public Color PageBackColor
		{
			set { intPageBackColor = value; }
			get { return intPageBackColor; }
		}

		public int PageSplitBlank
		{
			set { intPageSplitBlank = value; }
			get { return intPageSplitBlank; }
		}
		/// <summary>
		/// Returns the chosen path, or null when there is no current page, the dialog is cancelled
		/// or saving fails.
		/// </summary>
		public string SavePageBMP()
		{
			if (myCurrentPage != null)
			{
				using (SaveFileDialog fDialog = new SaveFileDialog())
				{
					fDialog.OverwritePrompt = true;
					fDialog.CheckPathExists = true;
					fDialog.Filter = "BMP文件,PNG文件|*.bmp;*.png";
					fDialog.Title = "保存当前页面显示为图片";
					if (fDialog.ShowDialog(this.BindControl) == DialogResult.OK)
						if (SavePageBMP(fDialog.FileName))
							return fDialog.FileName;
				}
			}

			return null;
		}
		public bool SavePageBMP(string strFileName)
		{
			if (myCurrentPage != null)
			{
				Bitmap myImage = GetPageBitmap(myCurrentPage, true);
				if (myImage != null)
				{
					// The extension is matched case-insensitively; any other extension writes no
					// file, yet the method still returns true.
					if (strFileName.ToUpper().EndsWith(".BMP"))
						myImage.Save(strFileName, ImageFormat.Bmp);
					else if (strFileName.ToUpper().EndsWith(".PNG"))
						myImage.Save(strFileName, ImageFormat.Png);

					myImage.Dispose();
					return true;
				}
			}

			return false;
		}

		#region Page 操作
		public int PageCount
		{
			get
			{
				if (myPages != null)
					return myPages.Count;
				else
					return 0;
			}
		}
		public int PageIndex
		{
			get
			{
				// With no current page this reports 0, the same value as the first page.
				if (myCurrentPage == null) return 0;
				else return myCurrentPage.Index;
			}
			set
			{
				MoveToPage(value);
			}
		}
		public void FirstPage()
		{
			MoveToPage(0);
		}
		public void NextPage()
		{
			if (myCurrentPage == null)
				MoveToPage(0);
			else
				MoveToPage(myCurrentPage.Index + 1);
		}
		public void PrePage()
		{
			if (myCurrentPage == null)
				MoveToPage(0);
			else
				MoveToPage(myCurrentPage.Index - 1);
		}
		public void LastPage()
		{
			if (myPages != null)
				MoveToPage(myPages.Count - 1);
		}
		public void MoveToPage(int PageIndex)
		{
			// Out-of-range indexes are ignored, so NextPage on the last page and PrePage on the
			// first do nothing; unlike the CurrentPage setter, this resets horizontal scroll and
			// invalidates.
			if (myPages != null && PageIndex >= 0 && PageIndex < myPages.Count)
			{
				PrintPage myPage = myPages[PageIndex];
				this.AutoScrollPosition = new Point(0, myPage.ViewTop);
				myCurrentPage = myPage;

				//Force Draw Page Content
				this.Invalidate();
			}
		}


		#endregion

		#region 页面绘制事件处理
		/// <summary>
		/// 获得指定页的图片
		/// </summary>
		/// <param name="PageIndex"></param>
		/// <param name="DrawPageBorder">绘制页面边界</param>
		/// <returns></returns>
		public Bitmap GetPageBitmap(int PageIndex, bool DrawPageBorder)
		{
			// Uses the collection indexer directly, with no range check here.
			return GetPageBitmap(myPages[PageIndex], DrawPageBorder);
		}
		public Bitmap GetPageBitmap(PrintPage myPage, bool DrawPageBorder)
		{
			if (myPage != null)
			{
				// Lets a subclass switch to this page's state before anything is drawn.
				SetPageIndex(myPage.Index);

				Bitmap myImage = new Bitmap(myPages.PaperWidth, myPages.PaperHeight);
				using (Graphics g = Graphics.FromImage(myImage))
				{
					myPages.DrawPageFrame(0, 0, g, true, Color.White, false, DrawPageBorder);

					// A private transform filled with true keeps the shared on-screen transform
					// and its scroll offsets untouched.
					RectangleTransform myTransform = new RectangleTransform();
					myPage.FillTransform(myTransform, true);

					myTransform.Paint += new PaintEventHandler(myTransform_Paint);
					myTransform.RefreshView(g);

				}
				return myImage;
			}
			else
				return null;
		}
		/// <summary>
		/// Draws the frame at the origin of g, so the caller positions the page; returns false only
		/// if the indexer yields null.
		/// </summary>
		public bool DrawPage(Graphics g, int PageIndex, bool DrawPageBorder)
		{
			PrintPage myPage = myPages[PageIndex];
			if (myPage != null)
			{
				SetPageIndex(PageIndex);
				myPages.DrawPageFrame(0, 0, g, true, Color.White, false, DrawPageBorder);

				RectangleTransform myTransform = new RectangleTransform();
				myPage.FillTransform(myTransform, true);

				myTransform.Paint += new PaintEventHandler(myTransform_Paint);
				myTransform.RefreshView(g);
				return true;
			}
			else
				return false;
		}




		protected override void OnScroll()
		{
			if (myPages != null)
			{
				PrintPage myTempPage = null;
				//更新CurrentPageIndex
				Rectangle intersectRect = new Rectangle(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y, this.ClientSize.Width, this.ClientSize.Height);
				Rectangle myRect;
				int Height = 0;
				foreach (PrintPage myItem in myPages)
				{
					myRect = Rectangle.Intersect(myItem.ViewBounds, intersectRect);
					// The page with the tallest visible overlap becomes current; the strict
					// comparison keeps the earlier page on a tie.
					if (!myRect.IsEmpty
						&& Height < myRect.Height)
					{
						myTempPage = myItem;
						Height = myRect.Height;
					}
				}

				if (myTempPage != null
					&& myCurrentPage != myTempPage)
				{
					using (Graphics g = this.CreateGraphics())
					{
						//'只改变两个页面的边框颜色
						DrawPageFrame(myCurrentPage, g, false);
						DrawPageFrame(myTempPage, g, true);
					}

					if (myCurrentPage == null)
						intersectRect = myTempPage.ViewBounds;
					else
						intersectRect = Rectangle.Union(myTempPage.ViewBounds, myCurrentPage.ViewBounds);

					this.myCurrentPage = myTempPage;

					intersectRect.Offset(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
					intersectRect.Offset(-3, -3);
					intersectRect.Width = intersectRect.Width + 6;
					intersectRect.Height = intersectRect.Height + 6;

					// Fires only when scrolling changes which page is current.
					OnCurrentPageChanged();
				}
			}




			base.OnScroll();
		}
		protected void DrawPageFrame(PrintPage myPage, Graphics g, bool Focused)
		{
			if (myPage == null) return;

			Rectangle intersectRect = myPage.ViewBounds;
			// Converts content coordinates to client coordinates.
			intersectRect.Offset(this.AutoScrollPosition);

			// Draws only the frame with no background fill, so the page content is left intact.
			myPages.DrawPageFrame(intersectRect.Left, intersectRect.Top, g, false, Color.Transparent, Focused, true);
		}


		protected override void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// While updating, nothing is painted, including the base paint.
			if (myUpdateLock.Updating) return;

			Rectangle intersectRect = e.ClipRectangle;
			// Moves the clip rectangle into content coordinates to compare with ViewBounds.
			intersectRect.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);

			Rectangle myRect;
			foreach (PrintPage myItem in myPages)
			{
				myRect = myItem.ViewBounds;
				if (myRect.IntersectsWith(intersectRect))
				{
					//绘制边框
					SetPageIndex(myItem.Index);

					// The current page gets the focused frame style.
					myPages.DrawPageFrame(myRect.Left + AutoScrollPosition.X, myRect.Top + AutoScrollPosition.Y, e.Graphics, true, intPageBackColor, myItem == myCurrentPage, true);


					//Draw content
					myTransform.DX = -this.AutoScrollPosition.X;
					myTransform.DY = -this.AutoScrollPosition.Y;
					myTransform.OnPaint(sender, e);
				}
			}

			base.OnPaint(sender, e);
		}
		/// <summary>
		/// A resize changes the horizontal centring, so the layout and transform are rebuilt.
		/// </summary>
		protected override void HandleResize()
		{
			//重新计算页位置，重建myTransform
			UpdatePages();
		}


		/// <summary>
		/// Both hooks are empty here; subclasses supply per-page setup and the actual page drawing.
		/// </summary>
		virtual protected void SetPageIndex(int index) { }
		virtual protected void OnDrawDocument(Graphics g, Rectangle ClipRectangle, PrintPage page)
		{

		}
		private void myTransform_Paint(object sender, PaintEventArgs e)
		{
			PrintPage myPage = null;
			// Page transforms raise Paint with themselves as sender; otherwise the shared
			// transform's current item is used. In either case the item's Tag must hold a
			// PrintPage, or the cast throws.
			if (sender is JalroRia.RectangleTransform)
				myPage = (PrintPage)(((JalroRia.RectangleTransform)sender).CurrentItem.Tag);
			else
				myPage = (PrintPage)(myTransform.CurrentItem.Tag);

			OnDrawDocument(e.Graphics, e.ClipRectangle, myPage);
		}

		#endregion
	}
}
