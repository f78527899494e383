	/// <summary>
	/// A single button placed outside the window body that calls a supplied no-argument callback
	/// when clicked. Its position is worked out again from the owning window on every update,
	/// according to the chosen placement mode. It takes part in the window's option animations by
	/// playing labeled frames on its clip.
	/// </summary>
	public class WindowOuterButton : WindowItem
	{
		/// <summary>
		/// Placement modes for update: DEFAULT puts the item at the middle of the window's bottom
		/// edge, OFFSET adds m_pos to that point, and ABS converts m_pos through the clip's
		/// globalToLocal and adds the item's own position.
		/// </summary>
		public const int POS_DEFAULT = 0;
		public const int POS_OFFSET = 1;
		public const int POS_ABS = 2;
		
		protected pumpkin.display.MovieClip 	_buttonMc = null;
		protected ButtonBase 	_button= null;
		
		protected ZnCallback.DefaultCallback _cbClick;
		protected int _posType;
		protected AsPoint _pos;
		
		public WindowOuterButton(string str, ZnCallback.DefaultCallback cbClick, int posType = 0)
		{
			this._bMask = false;
			this._bOption = true;
			
			this._cbClick = cbClick;
			this._posType = posType;
			this._pos = new AsPoint();
			
			this._setup();
			
			this.setText(str);
		}

		// Properties.		
		public AsPoint m_pos
		{
			get
			{
				return this._pos;
			}
			set
			{
				// The setter stores a clone, so later changes to the caller's point do not move
				// the button until m_pos is set again.
				this._pos = value.clone();
			}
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
			
			this._windowBase.m_windowStyle.m_buttonManager.addButton(this._button, 1, false);
			
			this._button.reset();
			
			this._innerEnable(true);
			
			this.update();
		}

		public override void reset()
		{
			if (this._bEnable && this._windowBase.m_bWindowEnable)
			{
				this._button.reset();
			}
		}

		public override void stop()
		{
			this._innerEnable(false);
			this._windowBase.m_windowStyle.m_buttonManager.delButton(this._button, false);
		}

		public override void update()
		{
			if (this._windowBase != null)
			{
				AsPoint pos = this._pos.clone();
			
				switch (this._posType)
				{
				case WindowOuterButton.POS_DEFAULT:
					pos.x = this._windowBase.m_width / 2;
					pos.y = this._windowBase.m_height;
					break;
				case WindowOuterButton.POS_OFFSET:
					// For a 400 by 300 window and m_pos (10, -20), this gives (210, 280).
					pos.x += this._windowBase.m_width / 2;
					pos.y += this._windowBase.m_height;
					break;
				case WindowOuterButton.POS_ABS:
					pos = new AsPoint(this._buttonMc.globalToLocal(this._pos.v));
					pos.x += this.x;
					pos.y += this.y;
					break;
				}
			
				this.x = pos.x;
				this.y = pos.y;
			
				// The item itself carries the position, so the inner clip is kept at its own
				// origin.
				this._buttonMc.x = 0;
				this._buttonMc.y = 0;
			}
			
			this._button.enable(this._bEnable);
			
			base.update();
		}

		public override void optionIn()
		{
			this.update();
			
			ZnUtils.playLabel(this._buttonMc, "in");
		}

		public override void optionStay()
		{
			ZnUtils.StopLabel(this._buttonMc, "stay");
		}


		/// <summary>
		/// Reports an animation in progress unless the clip's current frame label is stop, stay or
		/// end.
		/// </summary>
		public override bool isOptionAnime()
		{
			if (AScomp.currentFrameLabel(this._buttonMc) == "stop" || AScomp.currentFrameLabel(this._buttonMc) == "stay" || AScomp.currentFrameLabel(this._buttonMc) == "end")
			{
				return false;
			}
			
			return true;
		}

		public override void optionOut()
		{
			ZnUtils.playLabel(this._buttonMc, "out");
		}

		public override void controlOutEnd()
		{
			ZnUtils.StopLabel(this._buttonMc, "end");
			
			base.controlOutEnd();
		}

		/// <summary>
		/// The width argument is ignored; the button only places itself again against the window.
		/// </summary>
		public override void setWidth(float width)
		{
			this.update();
		}

		public void setText(string str)
		{
			TextControl.setText(this._buttonMc.getChildByTree("button.textMc.textDt"), str, false, true, null);
		}

		private void _setup()
		{
			this._buttonMc = ResourceManager.getInstance().createResource("windowOuterButton", "UserInterface/UI_Window.swf");
			this.addChild(this._buttonMc);
			
			this._button = new ButtonBase(this._buttonMc.getChildByName("button"), new ZnCallback.ButtonCallback(this._cbButtonClick), null, null, null);
		}
		
		private void _cbButtonClick(ButtonBase button, AsPoint pt)
		{
			this._cbClick();
		}
	}
