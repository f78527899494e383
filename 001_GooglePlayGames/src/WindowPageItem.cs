	/// <summary>
	/// Page selector with left and right buttons and a current/total page readout. Pages are
	/// counted from 0 internally and shown from 1. Button clicks move _currentPage, either wrapping
	/// around or held at the ends depending on _bIsPageScroll. When the page actually changes,
	/// _update reports the new page through the supplied callback and refreshes the readout and the
	/// button visibility. changeCurrentPageAndPageNumberOfPage lets the owner set both values
	/// directly without firing the callback.
	/// </summary>
	public class WindowPageItem : WindowItem
	{	
		protected pumpkin.display.MovieClip 	_pageMc = null;
		
		protected ButtonBase _leftButton = null;
		protected ButtonBase _rightButton = null;
		
		protected int 			_numPage = 0;
		protected int 			_currentPage = 0;
		
		private ZnCallback.IntCallback		_cbUpdatePage;
		
		protected bool					_bPageVisible;

		
		protected bool					_bIsPageScroll = true;// このクラスを使用する側でページが画面上で切り替わる際にスクロールするか(true:する false:しない)を指定する
		
		/// <summary>
		/// Leaves all setup to a later construct call, which builds the clip and buttons through
		/// the overridable _setup.
		/// </summary>
		public WindowPageItem()
		{
		}

		public WindowPageItem(int numPage, ZnCallback.IntCallback cbUpdatePage)
		{
			this.construct(numPage, cbUpdatePage);
		}

		public int m_numPage
		{
			get
			{
				return this._numPage;
			}
		}
		
		public int m_currentPage
		{ 
			get
			{
				return this._currentPage;
			}
		}

		public void construct(int numPage, ZnCallback.IntCallback cbUpdatePage)
		{
			this._bPageVisible = true;
			this._bOption = true;
			
			this._numPage = numPage;
			this._cbUpdatePage = cbUpdatePage;
			
			this._setup();
		}

		public override void release()
		{
			base.release();
		}
		
		public override void start()
		{
			this._bDecide = false;
			this._bCancel = false;
			this._bExit = false;
		
			this._windowBase.m_windowStyle.m_buttonManager.addButton(this._leftButton, 1, false);
			this._windowBase.m_windowStyle.m_buttonManager.addButton(this._rightButton, 1, false);
			
			this._leftButton.reset();
			this._rightButton.reset();
			
			this._innerEnable(true);
			
			this.update();
		}

		public override void reset()
		{
			if (this._bEnable && this._windowBase.m_bWindowEnable)
			{
				{
					this._leftButton.reset();
					this._rightButton.reset();
				}
			}
		}

		public override void stop()
		{
			this._innerEnable(false);
			
			this._windowBase.m_windowStyle.m_buttonManager.delButton(this._leftButton, true);
			this._windowBase.m_windowStyle.m_buttonManager.delButton(this._rightButton, true);
		}

		public override void enable(bool bEnable)
		{
			this._leftButton.enable(bEnable);
			this._rightButton.enable(bEnable);
			if (bEnable)
			{
				this._pageMc.getChildByName("PageNumMc").alpha = 1;
			}
			else
			{
				this._pageMc.getChildByName("PageNumMc").alpha = 0.5F;
			}
			// _bEnable is read here before base.enable runs.
			if (this._bEnable)
			{
				this._updatePageLRBtn();
			}
			
			base.enable(bEnable);
		}

		public override void setWidth(float width)
		{
			if (width > this._pageMc.width)
			{
				// Centres the page clip in the given width: width 300 with a 200-wide clip puts it
				// at x 50, and narrower widths pin it to 0.
				this._pageMc.x = (width - this._pageMc.width) / 2;
			}
			else
			{
				this._pageMc.x = 0;
			}
		}

		
		public override void optionIn()
		{
			ZnUtils.playLabel(this._pageMc, "in");
		}

		public override void optionStay()
		{
			ZnUtils.StopLabel(this._pageMc, "stay");
		}
		
		public override bool isOptionAnime()
		{
			if (AScomp.currentFrameLabel(this._pageMc) == "stop" || AScomp.currentFrameLabel(this._pageMc) == "stay" || AScomp.currentFrameLabel(this._pageMc) == "end")
			{
				return false;
			}
			
			return true;
		}

		public override void optionOut()
		{
			ZnUtils.playLabel(this._pageMc, "out");
		}

		public override void controlOutEnd()
		{
			ZnUtils.StopLabel(this._pageMc, "end");
			
			base.controlOutEnd();
		}
		
		// ページを変更
		public virtual void changeCurrentPageAndPageNumberOfPage(int currentPage, int numPage)
		{
			// Keeps the requested page below numPage, so asking for page 5 of 3 gives page 2.
			this._currentPage = currentPage < numPage ? currentPage : numPage - 1;
			this._numPage = numPage;
			
			this._updatePageNumberText();
			this._updatePageLRBtn();
		}
		
		protected virtual void _setup()
		{
			this._pageMc = ResourceManager.getInstance().createResource("windowPageItem", "UserInterface/UI_Window.swf");
			this.addChild(this._pageMc);
			
			this._leftButton = new ButtonBase(_pageMc.getChildByName("NextPageL_Btn"), new ZnCallback.ButtonCallback(this._cbClickLeft), null, null, null);
			this._rightButton = new ButtonBase(_pageMc.getChildByName("NextPageR_Btn"), new ZnCallback.ButtonCallback(this._cbClickRight), null, null, null);
			
			this._size.x = this._pageMc.width;
			this._size.y = this._pageMc.height;
		}

		protected virtual void _update()
		{
			if (this._cbUpdatePage != null)
			{									
				this._cbUpdatePage(this._currentPage);
			}
			
			this._updatePageNumberText();
			this._updatePageLRBtn();
		}

		protected virtual void _updatePageNumberText()
		{
			// A page count of 0 is shown as 1, and both numbers are padded to two places, so page
			// index 2 of 10 reads " 3/10".
			int numPage = (this._numPage == 0 ? 1 : this._numPage);
			
			TextControl.setText(this._pageMc.getChildByTree("PageNumMc.textDt"), Printf.printf("%2d/%2d", this._currentPage + 1, numPage), false, true, null);
		}

		protected virtual void _updatePageLRBtn()
		{			
			// In wrapping mode both arrows show whenever there is more than one page; otherwise
			// the left arrow hides on the first page and the right arrow on the last.
			if (this._bIsPageScroll)
			{
				if (this._leftButton != null)
				{
					this._leftButton.visible(1 < this._numPage);
				}
				if (this._rightButton != null)
				{
					this._rightButton.visible(1 < this._numPage);
				}
			}
			else
			{
				if (this._leftButton != null)
				{
					this._leftButton.visible(this._currentPage > 0);
				}
				if (this._rightButton != null)
				{
					this._rightButton.visible(this._currentPage < this._numPage - 1);
				}
			}
		}
		
		protected virtual void _cbClickLeft(ButtonBase button, AsPoint pt)
		{
			int backCurrentPage = this._currentPage;
			
			this._currentPage --;
			
			if (this._bIsPageScroll)
			{
				// Wraps from the first page to the last, or to 0 when there are no pages; with 4
				// pages, left from page 0 goes to page 3.
				if (this._currentPage < 0)
				{
					this._currentPage = this._numPage - 1 < 0 ? 0 : this._numPage - 1;
				}
			}
			else
			{
				ZnUtils.limit(this._currentPage, 0, this._numPage - 1);
			}
			
			// The callback and redraw run only on a real change: with a single page, left wraps -1
			// back to 0 and nothing is reported.
			if (this._currentPage != backCurrentPage)
			{
				this._update();
			}
		}
		protected virtual void _cbClickRight(ButtonBase button, AsPoint pt)
		{
			int backCurrentPage = this._currentPage;
			
			this._currentPage ++;
			
			if (this._bIsPageScroll)
			{
				// Wraps past the last page back to the first; with 4 pages, right from page 3 goes
				// to page 0.
				if (this._numPage - 1 < this._currentPage)
				{
					this._currentPage = 0;
				}
			}
			else
			{
				ZnUtils.limit(this._currentPage, 0, this._numPage - 1);
			}
			
			if (this._currentPage != backCurrentPage)
			{
				this._update();
			}
		}
		
		// ページ送りSEの有効無効設定を行う
		public virtual void enableSe(bool bEnable)
		{
			// Both arrow buttons always share the same sound setting.
			this._leftButton.m_bSe = bEnable;
			this._rightButton.m_bSe = bEnable;
		}

		
		/// <summary>
		/// Does nothing when the visibility is unchanged; otherwise it also runs _update, which
		/// fires the page callback.
		/// </summary>
		public virtual void visiblePage(bool bVisible)
		{
			if (this._bPageVisible != bVisible)
			{
				this._pageMc.visible = bVisible;
				this._bPageVisible = bVisible;
				this._update();
			}
		}
	}
