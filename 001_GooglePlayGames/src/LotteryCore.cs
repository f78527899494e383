/// <summary>
/// Plays the lottery draw presentation for the results held by a LotteryManager, then hands off to
/// LotteryResult. run() starts the sequence from idle, and the owner calls control() each frame
/// until isDone(). _changePhase runs a phase's entry code only when the phase changes, and some
/// entries chain straight on: INIT builds the clips and moves to FADE_IN, and EXIT moves straight
/// to DONE. The phases run INIT, FADE_IN, START_WAIT, MAIN, WAIT, RESULT, FADE_OUT, EXIT and DONE
/// in that order. _step is a sub-state whose meaning differs per phase, and input arrives either
/// through the start and close buttons, which set _step to 1, or through a screen click flag.
/// </summary>
public class LotteryCore {

	public const bool	_DEBUG			= false;
	public const bool	_RELEASE			= true;

	public const int BALL_COLOR_INVALID	= -1;
	public const int BALL_COLOR_RAINBOW	= 1;
	public const int BALL_COLOR_GOLD	= 2;
	public const int BALL_COLOR_SILVER	= 3;
	public const int BALL_COLOR_BRONZE	= 4;
	public const int BALL_COLOR_PINK	= 5;
	public const int BALL_COLOR_CYAN	= 6; 
	public const int BALL_COLOR_RED		= 7;
	public const int BALL_COLOR_ORANGE	= 8;
	public const int BALL_COLOR_PURPLE	= 9;
	public const int BALL_COLOR_BLUE	= 10;
	public const int BALL_COLOR_GREEN	= 11;
	public const int BALL_COLOR_BLACK	= 12;
	public const int BALL_COLOR_WHITEN	= 13;
	public const int BALL_COLOR_DEFAULT	= BALL_COLOR_RAINBOW;

	public const int RANK_INVALID		= -1;
	public const int RANK_DELUXE		= 1;
	public const int RANK_ONE			= 2;
	public const int RANK_TWO			= 3;
	public const int RANK_THREE			= 4;
	public const int RANK_FOUR			= 5;
	public const int RANK_FIVE			= 6;
	public const int RANK_SIX			= 7;
	public const int RANK_SEVEN			= 8;
	public const int RANK_EIGHT			= 9;
	public const int RANK_NINE			= 10;
	public const int RANK_DEFAULT		= RANK_DELUXE;

	private const int _PHASE_INVALID	= -1;
	private const int _PHASE_UNKNOWN	= -1;
	private const int _PHASE_IDLE		= 0;
	private const int _PHASE_INIT		= 1;
	private const int _PHASE_FADE_IN	= 2;
	private const int _PHASE_START_WAIT	= 3;
	private const int _PHASE_MAIN		= 4;
	private const int _PHASE_WAIT		= 5;
	private const int _PHASE_RESULT		= 6;
	private const int _PHASE_FADE_OUT	= 7;
	private const int _PHASE_EXIT		= 8;
	private const int _PHASE_DONE		= 9;

	private const int FADE_IN		= 0;
	private const int FADE_STAY		= 1;

	private const int _MAIN_IN		= 0;
	private const int _MAIN_JINGLE	= 1;
	private const int _MAIN_SE_WAIT	= 2;



	private pumpkin.display.DisplayObjectContainer _parent;
	private pumpkin.display.DisplayObjectContainer _sellParent;
	private pumpkin.display.Sprite			_mainEffector;
	private pumpkin.display.Sprite			_blackEffector;
	private pumpkin.display.MovieClip		_mainMc;
	private pumpkin.display.MovieClip		_blackMc;
	private string		_lotterySymbol;
	private int			_ballColor;
	private int			_rank;
	private int			_phase				= _PHASE_IDLE;
	/// <summary>
	/// Per-phase sub-state: fade stage in FADE_IN, click progress in START_WAIT and WAIT, animation
	/// stage in MAIN, and fade stage again in FADE_OUT.
	/// </summary>
	private int			_step				= 0;
	private int			_jingle_id;
	/// <summary>
	/// Frame countdown, reused for the pause before MAIN starts and the pause before the jingle.
	/// </summary>
	private int			_jingle_wait		= 0;
	/// <summary>
	/// BGM that was playing when the draw began; saved at fade in and played again at fade out.
	/// </summary>
	private int			_playingBgmId;
	private ButtonBase	_button;
	private ButtonBase	_closeButton;
	private LotteryManager _lotManager;
	/// <summary>
	/// Draw results; their count picks the single or multiple animation labels, the number of
	/// visible balls and whether a jingle plays.
	/// </summary>
	private System.Collections.ArrayList _aInfo;
	
	private string _inLabel;
	private string _stayLabel;
	private string _outLabel;

	private ZnCallback.BoolCallback _titleDispFunc;
	private ZnCallback.BoolCallback _backBtnEnableFunc;
	private ZnCallback.DefaultCallback _goldFunc;
	
	private AreaCampFacilitiesConversation _messageSet;

	public LotteryCore(pumpkin.display.DisplayObjectContainer parent, pumpkin.display.DisplayObjectContainer sellParent, AreaCampFacilitiesConversation messageSet)
	{
		_parent = parent;
		_sellParent = sellParent;
		_messageSet = messageSet;
		
		_mainEffector = new pumpkin.display.Sprite();
		_blackEffector = new pumpkin.display.Sprite();
		
		_parent.addChild( _mainEffector );
		// The black overlay's sprite is added after the main one, so it sits above it in the child
		// list and can cover the draw.
		_parent.addChild( _blackEffector );
		
		_mainMc           = null;
		_blackMc          = null;
		_button           = null;
		_closeButton      = null;
		_titleDispFunc     = null;
		_backBtnEnableFunc = null;
		_goldFunc          = null;
		
		_phase      = _PHASE_IDLE;
		_step       = 0;
	}
	
	public void release()
	{
		if( _button != null )
		{
			ButtonManager.getInstance().delButton( _button, false );
			_button.release();
			_button  = null;
		}
		if( _closeButton != null )
		{
			ButtonManager.getInstance().delButton( _closeButton, false );
			_closeButton.release();
			_closeButton  = null;
		}
		if( _mainEffector != null )
		{
			if( _mainEffector.parent != null )
			{
				_mainEffector.parent.removeChild( _mainEffector );
			}
			_mainEffector = null;
		}
		if( _blackEffector != null )
		{
			if( _blackEffector.parent != null )
			{
				_blackEffector.parent.removeChild( _blackEffector );
			}
			_blackEffector = null;
		}
		
		_parent            = null;
		_sellParent        = null;
		_mainMc           = null;
		_blackMc          = null;
		_titleDispFunc     = null;
		_backBtnEnableFunc = null;
		_goldFunc          = null;
	}
	
	public void setTitleBarFunc(ZnCallback.BoolCallback dispFunc, ZnCallback.BoolCallback enableFunc, ZnCallback.DefaultCallback goldFunc)
	{
		_titleDispFunc     = dispFunc;
		_backBtnEnableFunc = enableFunc;
		_goldFunc          = goldFunc;
	}

	public void run( string lotterySymbol, LotteryManager lotManager )
	{
		// Ignored unless idle, and no phase leads back to idle, so only the first run on an
		// instance takes effect.
		if (_phase == _PHASE_IDLE)
		{
			_lotterySymbol = lotterySymbol;
			_lotManager    = lotManager;
			_aInfo         = _lotManager.m_aResultInfo;
			
			_changePhase(_PHASE_INIT);
		}
	}

	public bool isDone()
	{
		if (_phase == _PHASE_DONE)
		{
			return true;
		}
		
		return false;
	}
	
	private void _changePhase(int phase)
	{
		if (_phase != phase){
			_phase = phase;
			switch( _phase){
				case _PHASE_INIT:
					_changePhase_INIT();
					break;
				case _PHASE_FADE_IN:
					_changePhase_FADE_IN();
					break;
				case _PHASE_START_WAIT:
					_changePhase_START_WAIT();
					break;
				case _PHASE_MAIN:
					_changePhase_MAIN();
					break;
				case _PHASE_WAIT:
					_changePhase_WAIT();
					break;
				case _PHASE_RESULT:
					_changePhase_PHASE_RESULT();
					break;
				case _PHASE_FADE_OUT:
					_changePhase_FADE_OUT();
					break;
				case _PHASE_EXIT:
					_changePhase_EXIT();
					break;
				case _PHASE_DONE:
					_changePhase_DONE();
					break;
			}
		}
	}
	public void control()
	{
		switch( _phase)
		{
			case _PHASE_INIT:
				_control_INIT();
				break;
			case _PHASE_FADE_IN:
				_control_FADE_IN();
				break;
			case _PHASE_START_WAIT:
				_control_START_WAIT();
				break;
			case _PHASE_MAIN:
				_control_MAIN();
				break;
			case _PHASE_WAIT:
				_control_WAIT();
				break;
			case _PHASE_RESULT:
				_control_PHASE_RESULT();
				break;
			case _PHASE_FADE_OUT:
				_control_FADE_OUT();
				break;
			case _PHASE_EXIT:
				_control_EXIT();
				break;
			case _PHASE_DONE:
				_control_DONE();
				break;
		}
	}	
	private void _changePhase_INIT()
	{
		if (_lotterySymbol.Length > 0)
		{
			_mainMc = ResourceManager.getInstance().createResource( _lotterySymbol, "main/fukubiki.swf" );
		}
		else
		{
			DebugUtil.assert(false, "LotteryCore.as:232");
		}
		DebugUtil.assert( _mainMc != null, "LotteryCore.as:234" );
		_mainEffector.addChild( _mainMc );
		_mainMc.visible = false;
		
		
		_blackMc   = ResourceManager.getInstance().createResource( "blackInOutMc", "main/fukubiki.swf" );
		DebugUtil.assert( _blackMc != null, "LotteryCore.as:240" );
		_blackEffector.addChild( _blackMc );
		_blackMc.visible   = false;

		// One result uses in/stay/out2; several results use in2/stay2/out3.
		if (_aInfo.Count == 1)
		{
			_inLabel = "in";
			_stayLabel = "stay";
			_outLabel = "out2";
		}
		else
		{
			_inLabel = "in2";
			_stayLabel = "stay2";
			_outLabel = "out3";
		}


		// 当たりに応じて光を変えます。

		pumpkin.display.MovieClip maskMc = _mainMc.getChildByTree("maskMc") as pumpkin.display.MovieClip;

		// 999 lies above every rank constant, so after the loop _rank holds the smallest rank
		// value among the results.
		_rank = 999;

		int count = 1;
		foreach (LotteryResultInfo f in _aInfo)
		{
			// The result id picks a colour, and the colour's table index becomes the ball's label;
			// id 2 gives BALL_COLOR_GOLD (2), which sits at index 2, while id 5 gives
			// BALL_COLOR_RED (7), which sits at index 5.
			int v = _getBallColorNum(_getBallColor(f));
			
			if (count == 1)
			{
				// The first ball is named balMc, later ones bal2Mc and up; every ball is masked by
				// the same maskMc.
				_mainMc.getChildByName("balMc").setMask(maskMc);
				ZnUtils.StopLabel( _mainMc.getChildByName("balMc"), v );
			}
			else
			{
				_mainMc.getChildByName("bal" + count + "Mc").setMask(maskMc);
				ZnUtils.StopLabel( _mainMc.getChildByName("bal" + count + "Mc"), v );
			}

			if (_rank > _getRankColor(f)) { _rank = _getRankColor(f); }

			count++;
		}

		// Hides the balls and shadows after the last result, up to ball 10; with 3 results, bal4Mc
		// to bal10Mc and their shadows are hidden.
		for (; count <= 10; count++ )
		{
			_mainMc.getChildByName("bal" + count + "Mc").visible = false;
			_mainMc.getChildByName("shadow" + count + "Mc").visible = false;
		}

		ZnUtils.StopLabel( _mainMc.getChildByName("fukubikiNumMc"), _rank );
		
		// Both buttons share _cbStartClick, which only sets _step to 1; they stay disabled until
		// their phase enables them.
		_button = new ButtonBase(_mainMc.getChildByName("startBtn") as pumpkin.display.MovieClip, _cbStartClick, null, null, null);
		_button.enable(false);
		
		_closeButton = new ButtonBase(_mainMc.getChildByName("nextBtn") as pumpkin.display.MovieClip, _cbStartClick, null, null, null);
		_closeButton.enable(false);

		TextControl.setIdText( _mainMc.getChildByTree("nextBtn.textMc.textDt") as pumpkin.text.TextField, 14, false, true );
		
		// Rank 1 selects jingle 9, ranks 2 and 3 select 8, and any other rank selects 7.
		switch( _rank)
		{
			case 1:
				_jingle_id = 9;
				break;
			case 2:
			case 3:
				_jingle_id = 8;
				break;
			default:
				_jingle_id = 7;
				break;
		}
		// Entering FADE_IN inside INIT's entry means _control_INIT never has work to do.
		_changePhase( _PHASE_FADE_IN);
	}
	private void _control_INIT()
	{
	}
	private void _changePhase_FADE_IN()
	{
		_mainMc.visible   = false;
		
		ZnUtils.StopLabel(_mainMc, "stop" );
		
		_blackMc.visible   = true;
		ZnUtils.playLabel(_blackMc, "out" );
		
		_step       = FADE_IN;
		
		_playingBgmId = AsSoundManager.getInstance().m_playingBgmId;
		AsSoundManager.getInstance().fadeOutBgm(15, false);		
	}
	private void _control_FADE_IN()
	{
		switch( _step)
		{
			// The overlay first plays "out" until its "end" label; the draw clip is then revealed
			// and the overlay plays "in" until "stay", when it is hidden and input opens.
			case FADE_IN:
				if ((_blackMc as pumpkin.swf.MovieClipPlayer).currentLabel == "end")
				{
					ZnUtils.playLabel(_blackMc, "in" );
					_mainMc.visible   = true;
					ZnUtils.StopLabel(_mainMc, "stop" );
					
					_step       = FADE_STAY;
					
				}
				break;
			case FADE_STAY:
				if ((_blackMc as pumpkin.swf.MovieClipPlayer).currentLabel == "stay")
				{
					_blackMc.visible   = false;
					// START_WAIT's entry resets _step and the pause before the button is enabled,
					// and _addMouseCallback clears any earlier click.
					_changePhase( _PHASE_START_WAIT);
					_button.enable(true);

					ButtonManager.getInstance().addButton(_button, 0, false);
					_addMouseCallback();
				}
				
				break;
			
			default:
				DebugUtil.assert(false, "LotteryCore.as:311");
				break;
		}
	}
	private void _changePhase_START_WAIT()
	{
		_step = 0;
		_jingle_wait = 10;
	}
	private void _control_START_WAIT()
	{
		// A button press sets _step to 1, so the next frame disables input and reaches 2. A screen
		// click at step 0 reaches 1, and the following frame runs the same block again to reach 2.
		// At 2 the 10-frame pause counts down, and MAIN starts once it is exhausted.
		if (_step == 2)
		{
			if( _jingle_wait > 0)
			{
				_jingle_wait -- ;
			}
			else
			{
				_changePhase( _PHASE_MAIN);
			}
		}
		else if (_step == 1 || _isScreenClicked())
		{
			_button.enable(false);
			_mainMc.getChildByName("startBtn").visible = false;
			_delMouseCallback();
			
			_step++;
		}
	}
	private void _changePhase_MAIN()
	{
		ZnUtils.playLabel( _mainMc, _inLabel );
		_step = _MAIN_IN;

		// A single draw waits 40 frames on its stay label before the jingle; a multiple draw waits
		// none. Drop sounds are capped at one per result.
		_jingle_wait    = _aInfo.Count == 1 ? 40 : 0;
		_dropSeNum = _aInfo.Count;
	}
	private int _dropSeNum = 0;
	private void _control_MAIN()
	{
		if (AScomp.currentFrameLabel(_mainMc) != null)
		{
			// Frame labels trigger sounds; only the text before the first "_" is compared, so
			// "dropSe_2" counts as dropSe.
			System.Collections.ArrayList aLabel = AScomp.split( AScomp.currentFrameLabel(_mainMc), "_" );
			if ((string)aLabel[0] == "startSe")
			{
				AsSoundManager.getInstance().playSe(85, 1f, 2, 0);
			}
			else if ((string)aLabel[0] == "dropSe")
			{
				if (_dropSeNum != 0)
				{
					_dropSeNum -= 1;
					AsSoundManager.getInstance().playSe(_aInfo.Count == 1 ? 86 : 87, 1f, 2, 0);
				}
			}
		}
		
		switch( _step)
		{
			case _MAIN_IN:
				if ((_mainMc as pumpkin.swf.MovieClipPlayer).currentLabel == _stayLabel)
				{
					_step = _MAIN_JINGLE;
				}
				break;
			case _MAIN_JINGLE:
				if( _jingle_wait > 0)
				{
					_jingle_wait -- ;
				}
				else if (_aInfo.Count == 1)
				{
					AsSoundManager.getInstance().playMe(_jingle_id, 1f, false, true);
					_step = _MAIN_SE_WAIT;
				}
				else
				{
					_changePhase( _PHASE_WAIT);
				}
				break;
			
			case _MAIN_SE_WAIT:
				if( !AsSoundManager.getInstance().isPlayMe())
				{
					_changePhase( _PHASE_WAIT);
				}
				break;
			
			default:
				DebugUtil.assert(false, "LotteryCore.as:339");
				break;
		}
	}
	private void _changePhase_WAIT()
	{
		_closeButton.enable(true);
		ButtonManager.getInstance().addButton(_closeButton, 0, false);
		_addMouseCallback();
		ZnUtils.playLabel( _mainMc, _outLabel );
		// Reset so the close button's callback, which sets _step to 1, or a screen click ends the
		// wait.
		_step = 0;
	}
	private void _control_WAIT()
	{
		if (_step > 0 || _isScreenClicked())
		{
			_closeButton.enable(false);
			_delMouseCallback();
			
			if (_aInfo.Count == 1)
			{
				_changePhase( _PHASE_RESULT );
			}
			else
			{
				_changePhase( _PHASE_RESULT );
			}
		}
	}
	private LotteryResult _result;
	private void _changePhase_PHASE_RESULT()
	{
		if( _titleDispFunc != null )
		{
			_titleDispFunc(true);
		}
		
		// LotteryResult gets the parents, manager, title-bar callbacks and message set; it is
		// driven each frame until isDone, then released before fading out.
		_result = new LotteryResult(_parent, _sellParent, _lotManager, _backBtnEnableFunc, _goldFunc, _messageSet);
		_result.start();
	}
	private void _control_PHASE_RESULT()
	{
		_result.control();
		if( _result.isDone() )
		{
			_result.release();
			_result = null;
			_changePhase( _PHASE_FADE_OUT );
		}
	}
	private void _changePhase_FADE_OUT()
	{
		_blackMc.visible   = true;
		ZnUtils.playLabel(_blackMc, "out" );
		
		_step       = 0;

		// Restores the BGM saved when the fade in began.
		AsSoundManager.getInstance().playBgm(_playingBgmId, 1000);
	}
	private void _control_FADE_OUT()
	{
		// Step 0 waits for the overlay's "out" to reach "end" and then hides the draw clip; step 1
		// waits for "stay", hides the overlay and exits.
		if (_step == 0)
		{
			if ((_blackMc as pumpkin.swf.MovieClipPlayer).currentLabel == "end")
			{
				ZnUtils.playLabel(_blackMc, "in" );
				_mainMc.visible   = false;
				ZnUtils.StopLabel(_mainMc, "stop");
				
				_step++;
				
			}
		}
		else if (_step == 1)
		{
			if ((_blackMc as pumpkin.swf.MovieClipPlayer).currentLabel == "stay")
			{
				_blackMc.visible   = false;
				
				_changePhase( _PHASE_EXIT);
			}
		} else {
			DebugUtil.assert(false, "LotteryCore.as:385");
		}
		
	}
	private void _changePhase_EXIT()
	{
		// EXIT passes straight to DONE, so isDone() turns true on the frame the fade out finishes.
		_changePhase( _PHASE_DONE);
	}
	private void _control_EXIT()
	{
	}
	
	private void _changePhase_DONE()
	{
	}
	private void _control_DONE()
	{
	}
	private bool _bAddMouseCallback = false;
	private void _addMouseCallback()
	{
		// The flag keeps the callback from being registered twice, and each call clears the click
		// flag so a click from an earlier phase does not carry over.
		if (_bAddMouseCallback == false)
		{
			_bAddMouseCallback = true;
			InputManager.getInstance().addMouseCallback(this, 0, null, _cbMouseClick, null, null, 0);
		}
		
		_bScreenClick = false;
	}
	private void _delMouseCallback()
	{
		if (_bAddMouseCallback == true)
		{
			_bAddMouseCallback = false;
			InputManager.getInstance().delMouseCallback(this);
		}
	}
	private bool _bScreenClick = false;
	private bool _cbMouseClick(pumpkin.events.CEvent cevent)
	{
		bool isStop = true;

		// Any click plays the click sound and only records the flag; the phase handlers read it on
		// their next control() call.
		AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
		_bScreenClick = true;


		return !isStop;
	}
	private bool _isScreenClicked()
	{
		return _bScreenClick;
	}

	private void _cbStartClick(ButtonBase buttonMc, AsPoint pt)
	{
		_step = 1;
	}
	/// <summary>
	/// Maps a result's m_id to a ball colour; ids 0 and 1 are both rainbow, and an id above 7 falls
	/// outside the eight entries, which makes the ArrayList indexer throw.
	/// </summary>
	private int _getBallColor(LotteryResultInfo info)
	{
		System.Collections.ArrayList aBallColorData = new System.Collections.ArrayList
		{
			BALL_COLOR_RAINBOW,
			BALL_COLOR_RAINBOW,
			BALL_COLOR_GOLD,
			BALL_COLOR_SILVER,	
			BALL_COLOR_BRONZE,
			BALL_COLOR_RED,
			BALL_COLOR_CYAN,	
			BALL_COLOR_BLUE
		};

		return AScomp.toInt(aBallColorData[info.m_info.m_id]);
	}
	
	/// <summary>
	/// Returns the colour's position in this table, which is used as the ball's label;
	/// BALL_COLOR_BLUE (10) gives 7. A colour not in the table asserts and returns -1.
	/// </summary>
	private int _getBallColorNum(int color)
	{
		System.Collections.ArrayList aBallColorData = new System.Collections.ArrayList
		{
		BALL_COLOR_INVALID,
		BALL_COLOR_RAINBOW,
		BALL_COLOR_GOLD,
		BALL_COLOR_SILVER,	
		BALL_COLOR_BRONZE,
		BALL_COLOR_RED,
		BALL_COLOR_CYAN,	
		BALL_COLOR_BLUE,
		BALL_COLOR_WHITEN,
		BALL_COLOR_PURPLE,
		BALL_COLOR_PINK,
		BALL_COLOR_GREEN,
		BALL_COLOR_BLACK,
		BALL_COLOR_ORANGE
	};
		for (int i = 0 ; i < aBallColorData.Count ; i++)
		{
			if (color == AScomp.toInt(aBallColorData[i])) { return i; }
		}
		DebugUtil.assert(false, "ボール色指定が間違っているよ");
		return -1;
	}

	
	/// <summary>
	/// Maps m_id to a rank: ids 0 and 1 give RANK_DELUXE (1), and each later id gives the next
	/// rank, up to id 7 giving RANK_SIX (7).
	/// </summary>
	private int _getRankColor(LotteryResultInfo info)
	{
		System.Collections.ArrayList aRankColorData = new System.Collections.ArrayList
		{
		RANK_DELUXE,
		RANK_DELUXE,
		RANK_ONE,
		RANK_TWO,	
		RANK_THREE,
		RANK_FOUR,
		RANK_FIVE,	
		RANK_SIX
		};

		return AScomp.toInt(aRankColorData[info.m_info.m_id]);
	}
}
