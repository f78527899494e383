	/// <summary>
	/// Shows a non-negative integer as a row of digit clips, each with its own up and down button
	/// that adds or subtracts that digit's power of ten. The constructor builds the clips, the
	/// optional prefix and suffix labels and the total size, then draws the starting value through
	/// setValue. setValue is the one path that clamps the value to the min/max range, redraws every
	/// digit and refreshes the button states; the click handlers feed it and then pass the stored
	/// result to the callback set by setChangedValueCallback. start registers the buttons and a
	/// pointer-move hook with the window's managers, and both stop and release remove the hook.
	/// </summary>
	public class WindowNumericEntry : WindowItem
	{
		/// <summary>
		/// Receives the widget and its value after clamping, so a listener sees the value on screen
		/// rather than the raw sum from a click.
		/// </summary>
		public delegate void CallbackFunc(WindowNumericEntry target, int val);
		
		
		/// <summary>
		/// Set by start and cleared by stop; the pointer-move handler tracks the hovered digit only
		/// while this is true.
		/// </summary>
		private bool 						_bStart					= false;
		/// <summary>
		/// Index of the digit clip last found under the pointer, where 0 is the ones place; start
		/// resets it to 0.
		/// </summary>
		private int 						_activeDigit			= 0;
		
		private WindowNumericEntry.CallbackFunc _cbChangedValue	= null;

		/// <summary>
		/// Number of digit clips; digit index idm stands for the place value 10^idm.
		/// </summary>
		private int							_digit					= 0;
		/// <summary>
		/// Inclusive bounds that setValue clamps every value into; the constructor asserts that
		/// both are non-negative.
		/// </summary>
		private int							_minValue				= 0;
		private int							_maxValue				= 0;
		private int 						_value					= 0;

		private pumpkin.display.Sprite			_valueRoot				= null;
		/// <summary>
		/// The three lists run in parallel and are indexed by digit place: entry idm holds the
		/// clip, the up button and the down button for 10^idm.
		/// </summary>
		private System.Collections.ArrayList 				_aMovieClip;
		private System.Collections.ArrayList					_aUpButtonBase;
		private System.Collections.ArrayList					_aDownButtonBase;

		private string						_prefixText				= null;
		private pumpkin.display.MovieClip						_prefixTextMC			= null;
		private TextControl 				_prefixTextControl		= null;

		private string						_suffixText				= null;
		private pumpkin.display.MovieClip						_suffixTextMC			= null;
		private TextControl 				_suffixTextControl		= null;
		
		/// <summary>
		/// Keeps the pointer-move hook from being registered twice when start runs again without a
		/// stop in between.
		/// </summary>
		private bool						_bRegisteredMouseMoveCallback = false;


		public WindowNumericEntry(int digit, int minValue, int maxValue, int value, string prefix = null, string suffix = null)
		{
			DebugUtil.assert(minValue >= 0, "WindowNumericEntry.as:73");
			DebugUtil.assert(maxValue >= 0, "WindowNumericEntry.as:74");
			DebugUtil.assert(value >= 0, "WindowNumericEntry.as:75");
			
			this._bStart = false;
			this._activeDigit = 0;
			
			this._cbChangedValue = null;
			
			this._digit = digit;
			this._minValue = minValue;
			this._maxValue = maxValue;
			this._value = value;
			
			this._prefixText = prefix;
			this._suffixText = suffix;
			

			this._valueRoot = new pumpkin.display.Sprite();
			this.addChild(this._valueRoot);
			
			this._valueRoot.x = 0;
			this._valueRoot.y = 0;
			
			this._aMovieClip = new System.Collections.ArrayList();
			this._aUpButtonBase = new System.Collections.ArrayList();
			this._aDownButtonBase = new System.Collections.ArrayList();
			
			int width  = 0;
			int height = 0;
			
			pumpkin.display.MovieClip mc = null;
			// Clips are created ones-first but laid out right to left: with 3 digits of width 40,
			// idm 0 lands at x 80, idm 1 at 40 and idm 2 at 0, so the highest place is leftmost.
			for (int idm = 0; idm < this._digit; idm ++)
			{
				mc = ResourceManager.getInstance().createResource("countBtnMc", "UserInterface/UI_Window.swf");
				
				// A clip's width is taken as the right edge of its up button, and its height as
				// the bottom edge of its down button.
				int mc_width  = AScomp.toInt(((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countUpBtn").x + ((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countUpBtn").width);
				int mc_height = AScomp.toInt(((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countDownBtn").y + ((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countDownBtn").height);
				
				this._aMovieClip.Add(mc);
				((pumpkin.display.DisplayObjectContainer)this._valueRoot).addChild(mc);
				
				mc.x = mc_width * (this._digit - 1 - idm);
				
				width += mc_width;
				
				// Every clip comes from the same resource, so the height of the last clip stands
				// for the whole row.
				height = mc_height;
				
				ButtonBase btn_up = new ButtonBase((pumpkin.display.DisplayObject)(((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countUpBtn") as pumpkin.display.MovieClip), new ZnCallback.ButtonCallback(this._cbClickUpButton), null, null, null);
				this._aUpButtonBase.Add(btn_up);
				
				ButtonBase btn_down = new ButtonBase((pumpkin.display.DisplayObject)(((pumpkin.display.DisplayObjectContainer)mc).getChildByName("countDownBtn") as pumpkin.display.MovieClip), new ZnCallback.ButtonCallback(this._cbClickDownButton), null, null, null);
				this._aDownButtonBase.Add(btn_down);
				
				TextControl.setText((pumpkin.display.DisplayObject)(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc") as pumpkin.text.TextField), "X", false, true, null);
			}
			
			this._value = -1;
			
			// setValue must come after the loop because it reads the digit clips and both button
			// lists; it clamps its argument and overwrites the -1 set just above without comparing
			// against it.
			this.setValue(value);
			
			this._size.x = width;
			this._size.y = height;
			
			if (this._prefixText != null)
			{
				this._prefixTextMC = ResourceManager.getInstance().createResource("TextWindow", "UserInterface/UI_Window.swf");
				
				pumpkin.text.TextFormat textFormat = (((pumpkin.display.DisplayObjectContainer)this._prefixTextMC).getChildByName("TextMc") as pumpkin.text.TextField).textFormat;
				textFormat.size = UnityEngine.Mathf.Ceil(AScomp.toInt(textFormat.size) * 1.0F);
				(((pumpkin.display.DisplayObjectContainer)this._prefixTextMC).getChildByName("TextMc") as pumpkin.text.TextField).textFormat = textFormat;
				
				this._prefixTextControl = new TextControl((((pumpkin.display.DisplayObjectContainer)this._prefixTextMC).getChildByName("TextMc") as pumpkin.text.TextField), true, -1, null);
				this._prefixTextControl.setText(this._prefixText);
				
				this.addChild(this._prefixTextMC);
				
				this._prefixTextMC.x = 0;
				// Both labels are aligned to the text area of the last digit clip created by the
				// loop.
				this._prefixTextMC.y = ((pumpkin.display.DisplayObjectContainer)mc).getChildByName("textMc").y;
				 
				this._size.x += AScomp.toFloat(this._prefixTextControl.getWidth());
				
				// The prefix sits at x 0 and the digit row is pushed right by the prefix width, so
				// the layout reads prefix, digits, suffix.
				this._valueRoot.x =  this._valueRoot.x + AScomp.toFloat(this._prefixTextControl.getWidth());
			}
			else
			{
				this._prefixTextMC = null;
				this._prefixTextControl = null;
			}
			
			if (this._suffixText != null)
			{
				this._suffixTextMC = ResourceManager.getInstance().createResource("TextWindow", "UserInterface/UI_Window.swf");
				
				pumpkin.text.TextFormat textFormat2 = (((pumpkin.display.DisplayObjectContainer)this._suffixTextMC).getChildByName("TextMc") as pumpkin.text.TextField).textFormat;
				textFormat2.size = UnityEngine.Mathf.Ceil(AScomp.toInt(textFormat2.size) * 1.0F);
				(((pumpkin.display.DisplayObjectContainer)this._suffixTextMC).getChildByName("TextMc") as pumpkin.text.TextField).textFormat = textFormat2;
				
				this._suffixTextControl = new TextControl((((pumpkin.display.DisplayObjectContainer)this._suffixTextMC).getChildByName("TextMc") as pumpkin.text.TextField), true, -1, null);
				this._suffixTextControl.setText(this._suffixText);
				
				this.addChild(this._suffixTextMC);
				
				// _size.x already covers the digit row and any prefix, so the suffix starts right
				// after them.
				this._suffixTextMC.x = this._size.x;
				this._suffixTextMC.y = ((pumpkin.display.DisplayObjectContainer)mc).getChildByName("textMc").y - 3;
				
				this._size.x += AScomp.toFloat(this._suffixTextControl.getWidth());
			}
			else
			{
				this._suffixTextMC = null;
				this._suffixTextControl = null;
			}
			
			this._bRegisteredMouseMoveCallback = false;
		}


		// Properties.
		public int m_value
		{
			get
			{
				return this._value;
			}
		}
		

		/// <summary>
		/// Returns 10 raised to digit by repeated multiplication, so 3 gives 1000 and 0 gives 1.
		/// </summary>
		private static int _getDigitValue(int digit)
		{
			int ret = 1;
			for (int i = 0; i < digit; i ++)
			{
				ret *= 10;
			}
			return ret;
		}

		public override void release()
		{
			// The pointer hook is removed first, so no move event reaches this widget while its
			// clips are being detached and nulled.
			this._unregisterMouseMoveCallback();
			
			if (this._aMovieClip != null)
			{
				for (int i = 0; i < this._aMovieClip.Count; i ++)
				{
					pumpkin.display.MovieClip tmp_MovieClip = this._aMovieClip[i] as pumpkin.display.MovieClip;
					if (this._valueRoot != null)
					{
						this._valueRoot.removeChild(tmp_MovieClip);
					}
				}
			}
			
			if (this._valueRoot != null)
			{
				this.removeChild(this._valueRoot);
			}
			
			if (this._prefixTextMC != null)
			{
				this.removeChild(this._prefixTextMC);
			}
			
			if (this._suffixTextMC != null)
			{
				this.removeChild(this._suffixTextMC);
			}
			
			this._cbChangedValue = null;
			
			this._valueRoot = null;
			this._aMovieClip = null;
			this._aUpButtonBase = null;
			this._aDownButtonBase = null;
			
			this._prefixText = null;
			this._prefixTextMC = null;
			this._prefixTextControl = null;
			
			this._suffixText = null;
			this._suffixTextMC = null;
			this._suffixTextControl = null;
		}

		public void setChangedValueCallback(WindowNumericEntry.CallbackFunc cbFunc)
		{
			this._cbChangedValue = cbFunc;
		}

		public override void start()
		{
			// The buttons join the manager of the owning window's style at level 1, and that
			// manager's input level is also used for the pointer hook below.
			ButtonManager buttonManager = this._windowBase.m_windowStyle.m_buttonManager;
			
			this._activeDigit = 0;
			
			for (int idm = 0; idm < this._digit; idm ++)
			{
				ButtonBase btn_up = this._aUpButtonBase[idm] as ButtonBase;
				buttonManager.addButton(btn_up, 1, false);
				btn_up.reset();
				
				ButtonBase btn_down = this._aDownButtonBase[idm] as ButtonBase;
				buttonManager.addButton(btn_down, 1, false);
				btn_down.reset();
			}
			
			this._setupButtonEnableAndVisible();
			
			if (!this._bRegisteredMouseMoveCallback)
			{
				InputManager.getInstance().addMouseCallback(this, buttonManager.m_inputLevel, new InputManager.InputCallbackFunc(this._mouseMoveCallback), null, null, null, 0);
				this._bRegisteredMouseMoveCallback = true;
			}
			
			this._bStart = true;
		}

		public override void stop()
		{
			this._unregisterMouseMoveCallback();
			
			this._bStart = false;
		}

		public override void enable(bool bEnable)
		{
			base.enable(bEnable);
			
			this._setupButtonEnableAndVisible();
			
			// setValue is rerun with the current value to redraw the digits in white when enabled
			// or gray when disabled; the labels get a matching alpha of 1 or 0.5.
			this.setValue(this._value);
			
			float alpha;
			if (this._bEnable)
			{
				alpha = 1.0F;
			}
			else
			{
				alpha = 0.5F;
			}
			
			if (this._prefixTextMC != null)
			{
				this._prefixTextMC.alpha = alpha;
			}
			
			if (this._suffixTextMC != null)
			{
				this._suffixTextMC.alpha = alpha;
			}
		}

		private void _unregisterMouseMoveCallback()
		{
			if (this._bRegisteredMouseMoveCallback)
			{
				InputManager.getInstance().delMouseCallback(this);
				this._bRegisteredMouseMoveCallback = false;
			}
		}

		/// <summary>
		/// Runs on pointer moves. When the widget is started and enabled, it records which digit
		/// clip is under the pointer and refreshes the buttons when that changes. It always returns
		/// false.
		/// </summary>
		private bool _mouseMoveCallback(pumpkin.events.CEvent cevent)
		{
			if (!this._bEnable)
			{
				return false;
			}
			
			if (this._bStart)
			{
				AsPoint mousePoint = InputManager.getInstance().getPoint();
				
				for (int idm = 0; idm < this._aMovieClip.Count; idm ++)
				{
					pumpkin.display.MovieClip mc = this._aMovieClip[idm] as pumpkin.display.MovieClip;
					
					bool bHitPoint = AScomp.hitTestPoint(mc, mousePoint.x, mousePoint.y);
					
					if (bHitPoint && this._activeDigit != idm)
					{
						this._activeDigit = idm;
						this._setupButtonEnableAndVisible();
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Applies the same rule to every digit: up is enabled while _value is below max, down
		/// while it is above min, and both are disabled when the widget is disabled. A place's
		/// button can stay enabled even when its full step would overshoot, because setValue
		/// clamps: with max 150 and value 145 the tens up button stays on and gives 150.
		/// </summary>
		private void _setupButtonEnableAndVisible()
		{
			for (int idm = 0; idm < this._digit; idm ++)
			{
				ButtonBase btn_up = this._aUpButtonBase[idm] as ButtonBase;
				ButtonBase btn_down = this._aDownButtonBase[idm] as ButtonBase;
				
				btn_up.reset();
				btn_down.reset();
		
				btn_up.visible(true);
				btn_down.visible(true);
		
				if (this._value < this._maxValue)
				{
					btn_up.enable(true);
				}
				else
				{
					btn_up.enable(false);
				}
		
				if (this._value > this._minValue)
				{
					btn_down.enable(true);
				}
				else
				{
					btn_down.enable(false);
				}
		
				if (!this._bEnable)
				{
					btn_up.enable(false);
					btn_down.enable(false);
				}
			}
		}

		/// <summary>
		/// Clamps into [min, max], stores the result, writes one character per digit and refreshes
		/// the buttons. It returns true in every case.
		/// </summary>
		public bool setValue(int value)
		{
			if (value < this._minValue)
			{
				value = this._minValue;
			}
			else if (value > this._maxValue)
			{
				value = this._maxValue;
			}
			
			DebugUtil.assert(value >= 0, "WindowNumericEntry.as:342");
			
			// Digits are tinted white when the widget is enabled and gray when it is disabled.
			uint whiteColor = ZnUtils.rgbToUint(255, 255, 255);
			uint grayColor = ZnUtils.rgbToUint(128, 128, 128);
			
			pumpkin.geom.ColorTransform colorTransform;
			if (this._bEnable)
			{
				colorTransform = ZnUtils.createColorTransform(whiteColor, 1.0F);
			}
			else
			{
				colorTransform = ZnUtils.createColorTransform(grayColor, 1.0F);
			}
			
			this._value = value;
			
			for (int idm = 0; idm < this._digit; idm ++)
			{
				int digit = WindowNumericEntry._getDigitValue(idm);
				// Gets the digit for place idm. With value 307 and 3 digits, idm 0 gives 7, idm 1
				// gives 30 % 10 = 0 and idm 2 gives 3. Places above _digit are not shown, so 1234
				// in 3 digits reads 234.
				int num = (this._value / digit) % 10;
				
				pumpkin.display.MovieClip mc = this._aMovieClip[idm] as pumpkin.display.MovieClip;
				
				if (num == 0)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "0", false, true, colorTransform);
				}
				else if (num == 1)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "1", false, true, colorTransform);
				}
				else if (num == 2)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "2", false, true, colorTransform);
				}
				else if (num == 3)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "3", false, true, colorTransform);
				}
				else if (num == 4)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "4", false, true, colorTransform);
				}
				else if (num == 5)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "5", false, true, colorTransform);
				}
				else if (num == 6)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "6", false, true, colorTransform);
				}
				else if (num == 7)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "7", false, true, colorTransform);
				}
				else if (num == 8)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "8", false, true, colorTransform);
				}
				else if (num == 9)
				{
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "9", false, true, colorTransform);
				}
				else
				{
					// Only a negative _value could give a remainder outside 0 to 9 here.
					TextControl.setText(((pumpkin.display.DisplayObjectContainer)mc).getChildByTree("textMc.TextMc"), "?", false, true, colorTransform);
				}
			}
			
			this._setupButtonEnableAndVisible();
			
			return true;
		}

		/// <summary>
		/// Finds which place's up button fired by comparing references, adds that place value and
		/// lets setValue clamp: value 95 with max 100 and the tens button gives 105, which is
		/// stored and reported as 100.
		/// </summary>
		private void _cbClickUpButton(ButtonBase btn, AsPoint pos)
		{
			for (int idm = 0; idm < this._aUpButtonBase.Count; idm ++)
			{
				ButtonBase tmp = this._aUpButtonBase[idm] as ButtonBase;
				if (btn == tmp)
				{
					int digit = WindowNumericEntry._getDigitValue(idm);
					int value = this._value + digit;
					
					bool bRet = this.setValue(value);
					
					if (bRet && this._cbChangedValue != null)
					{
						this._cbChangedValue(this, this._value);
					}
					
					break;
				}
			}
		}

		/// <summary>
		/// Works like the up handler but subtracts the place value and clamps at min, so value 3
		/// with min 0 and the tens down button gives -7, which is stored as 0.
		/// </summary>
		private void _cbClickDownButton(ButtonBase btn, AsPoint pos)
		{
			for (int idm = 0; idm < this._aDownButtonBase.Count; idm ++)
			{
				ButtonBase tmp = this._aDownButtonBase[idm] as ButtonBase;
				if (btn == tmp)
				{
					int digit = WindowNumericEntry._getDigitValue(idm);
					int value = this._value - digit;
					
					bool bRet = this.setValue(value);
					
					if (bRet && this._cbChangedValue != null)
					{
						this._cbChangedValue(this, this._value);
					}
					
					break;
				}
			}
		}
	}
