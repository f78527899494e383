/*
 * Drives a custom on-screen pointer built from two layers: a plain cursor layer that jumps to each
 * press, and a character cursor that follows the pointer, an eased scripted move, or a held pickup
 * object. Callers set per-level state in one of fifteen TargetCursorLevelInfo slots: pickup
 * object, button hover, held item, look mode and pointed targets. control(), called once per
 * frame, reads the slot chosen by InputManager.m_typeLevel to pick the animation, rotation and
 * visibility. A phase machine (normal, in, out, whistle, praise, catch) plays one-shot clips and
 * returns to normal when the clip reaches its "end" label. initialize() must run first; mouse
 * callbacks are registered only once the object reaches the stage, and mouseTouchEffect supplies a
 * ring of press ripples.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using System.Collections;
using UnityEngine;
using Sprite = pumpkin.display.Sprite;

public class TargetCursor : MovieClip
{
	public delegate void CallbackFunc();

	private const double MOVE_CIRCLE = -8f;

	private const double ACCEL_DIV = 3.0;

	private const double BRAKE_START = 0.35;

	private const double BRAKE_DIV = 300.0;

	private const int PHASE_NONE = 0;

	private const int PHASE_NORMAL = 1;

	private const int PHASE_IN = 2;

	private const int PHASE_OUT = 3;

	private const int PHASE_WHISTLE = 4;

	private const int PHASE_PRAISE = 5;

	private const int PHASE_CATCH = 6;

	private const int WHISTLE_LOOP_FRAME = 12;

	public const string LABEL_NORMAL = "wait";

	public const string LABEL_CATCH = "catch";

	public const string LABEL_IN = "in";

	public const string LABEL_OUT = "out";

	public const string LABEL_WHISTLE = "whistle";

	public const string LABEL_DIRECT = "direction";

	public const string LABEL_LOOK = "look";

	private const string _LABEL_PRAISE = "goodjob";

	private const int _HAND_NORMAL_ANGLE = 225;

	// 入力レベル（_aLevelInfo の添字）: 通常の画面はレベル 0 を使う
	public static class USER_APP_ID {
		public const int BASE = 0;
	}
	public static class TARGET_CURSOR_GRAB {
		public const int ID_NORMAL = 0;
	}
	public static class CONTROLL_MODE {
		public const int BUTTON = 0;
	}
	public const int AREA_TYPE_NOMAL = 0;
	// addPointedPos の優先度
	public const int PRIORITY_DEFAULT = 0;

	/// <summary>
	/// Single shared instance, created lazily by getInstance; the constructor is private, so all
	/// access goes through it.
	/// </summary>
	private static TargetCursor _inscance;

	private bool _bInit;

	private MovieClip _normalCursorMc;

	private MovieClip _charaCursorMc;

	private bool _bVisible = true;

	private bool _bShow;

	private bool _bHide;

	private bool _bOnScreen;

	private bool _bAnime;

	private int _count;

	private Sprite _jointMc;

	private Sprite _jointCharaMc;

	private Sprite _joinEffectMc;

	private int _frame;

	private DisplayObjectContainer _charCursorParent;

	/// <summary>
	/// Latest pointer position in stage coordinates; control() parks it at (-1024,-1024) whenever
	/// no press is held.
	/// </summary>
	private AsPoint _cursorPos = new AsPoint();

	private AsPoint _charaPos = new AsPoint();

	/// <summary>
	/// Start and end of a scripted move; a non-null _movePosE is what marks a move as active.
	/// </summary>
	private AsPoint _movePosS;

	private AsPoint _movePosE;

	private CallbackFunc _cbEndMove;

	private int _moveFrame;

	private int _moveEndFrame;

	private ArrayList _aParticle = new ArrayList();

	/// <summary>
	/// Frames until the next particle spawn; the first spawn comes after 30 counted frames, and
	/// later gaps are re-rolled at random.
	/// </summary>
	private int _particleWait = 30;

	/// <summary>
	/// Offset left over from a cancelled move; follow mode halves it each frame so the character
	/// glides back onto the pointer instead of snapping.
	/// </summary>
	private AsPoint _targetDiffPos;

	/// <summary>
	/// Set when an item spec changes, so the item cursor is rebuilt on its next display instead of
	/// reusing the old icon.
	/// </summary>
	private bool _bRecreateItemCursor;

	private MovieClip _itemCursorMc;

	private ItemIcon _itemIcon;

	private ArrayList _aLevelInfo;

	private mouseTouchEffect[] _aTouchEffect;

	/// <summary>
	/// Index of the ripple owned by the current press; cycles through 0..TOUCH_EFFECT_NUM-1.
	/// </summary>
	private int _touchNum;

	private static int TOUCH_EFFECT_NUM = 8;

	private ResourceManager.IResourceLoader _cursor;
	
	/// <summary>
	/// Starts at 1 (normal), so the _setPhase(1) call in initialize runs no enter handler.
	/// </summary>
	private int _phase = 1;

	private bool _bMouseDown;

	/// <summary>
	/// Last value passed to setPickupObject; the catch look is shown for a pickup only while this
	/// is true.
	/// </summary>
	private bool _bDispCursor;

	/// <summary>
	/// Returns a copy, so callers cannot move the cursor by mutating the result.
	/// </summary>
	public AsPoint m_cursorPos => _cursorPos.clone();

	/// <summary>
	/// Default sound pair for setPickupObject: index 0 plays when an object is attached, index 1
	/// when it is cleared.
	/// </summary>
	private readonly int[] _aPickupSoundSeId = new int[2] { 34, 35 };

	private TargetCursor()
	{
	}

	public static TargetCursor getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new TargetCursor();
		}
		return _inscance;
	}

	/// <summary>
	/// The character cursor is built and wrapped in _jointCharaMc but stays detached until
	/// setHand(true). _bInit is set just before visibleCursor(false) because visibleCursor ignores
	/// calls made before init. Since _bVisible starts true, that call really hides both layers and
	/// unregisters the mouse cursor.
	/// </summary>
	public void initialize()
	{
		addEventListener(CEvent.ADDED_TO_STAGE, _cbAddStage);
		_charaCursorMc = ResourceManager.getInstance().createResource("SandyMc", "Cursor/cursor.swf");
		ResourceManager.getInstance().skipProcessUnload("Cursor/cursor.swf", bSkipUnload: true);
		_jointCharaMc = new MovieClip();
		_jointCharaMc.addChild(_charaCursorMc);
		ProcessMain.getInstance().getPriority(19).addChild(this);
		_joinEffectMc = new Sprite();
		base.addChild(_joinEffectMc);
		_jointMc = new Sprite();
		base.addChild(_jointMc);
		InputManager.getInstance().setMouseCursor(_jointMc);
		mouseEnabled = false;
		_charCursorParent = null;
		_aLevelInfo = new ArrayList();
		// Fifteen level slots: every level argument and InputManager.m_typeLevel must stay within
		// 0..14, or the ArrayList indexer throws.
		for (int i = 0; i < 15; i++)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = new TargetCursorLevelInfo();
			targetCursorLevelInfo.m_bCatchStandby = false;
			targetCursorLevelInfo.m_bOnButton = false;
			targetCursorLevelInfo.m_itemSpec = null;
			targetCursorLevelInfo.m_pickupObject = null;
			targetCursorLevelInfo.m_bLook = false;
			_aLevelInfo.Add(targetCursorLevelInfo);
		}
		_createTouchEffect();
		_createNormalCursorMc();
		setHand(bHand: false, bInAnim: false);
		_frame = 0;
		_setPhase(1);
		resetPosition();
		_createParticle();
		_bInit = true;
		getInstance().visibleCursor(bVisible: false);
	}

	/// <summary>
	/// Stores a copy of the spec for the level. A spec for which the item data manager finds no
	/// item is treated as null, which clears the item cursor; the display itself happens later in
	/// _updateCharNormal.
	/// </summary>
	public void setItemCursor(ItemSpec itemSpec, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				if (itemSpec != null)
				{
					ProfileItemData itemObjectFromSpec = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(itemSpec);
					if (itemObjectFromSpec == null)
					{
						itemSpec = null;
					}
				}
				targetCursorLevelInfo.m_itemSpec = ((itemSpec != null) ? itemSpec.clone() : null);
				_bRecreateItemCursor = true;
			}
		}
	}

	public void setLookCursor(bool bLook, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.m_bLook = bLook;
			}
		}
	}

	/// <summary>
	/// Registration waits until the cursor is on stage, and the listener removes itself, so the
	/// mouse callbacks are added only once.
	/// </summary>
	protected void _cbAddStage(CEvent cevent)
	{
		removeEventListener(CEvent.ADDED_TO_STAGE, _cbAddStage);
		InputManager.getInstance().addMouseCallback(this, 12, _mouseMove, _mouseUp, _mouseUp, _mouseDown);
	}

	public void resetPosition()
	{
		_charaPos.x = -64f;
		_charaPos.y = 288f;
		_charaCursorMc.x = _charaPos.x;
		_charaCursorMc.y = _charaPos.y;
	}

	/// <summary>
	/// Per-frame update: the character position first (only while shown), then the current phase's
	/// handler, then particles and ripples. The pointer reset comes last so this frame's work still
	/// sees the real pointer position.
	/// </summary>
	public void control()
	{
		if (!_bInit)
		{
			return;
        }
        if (_bShow)
		{
			_moveCharaCursor();
		}
		switch (_phase)
		{
		case 1:
			_controlNormal();
			break;
		case 2:
			_controlIn();
			break;
		case 3:
			_controlOut();
			break;
		case 4:
			_controlWhistle();
			break;
		case 5:
			_controlPraise();
			break;
		case 6:
			_controlCatch();
			break;
		}
		_controlParticle();
		_controlTouchEffect();
		if (!_bMouseDown)
		{
			_cursorPos.x = (_cursorPos.y = -1024f);
        }
    }

    /// <summary>
    /// Besides resetting the level's flags, this also cancels any scripted move and reparents the
    /// character under this object; both of those affect every level, not just the one given.
    /// </summary>
    public void clearCursorMode(int level = 0)
	{
		setCatchStandby(bStandby: false, level);
		setOnButton(bOnButton: false, level);
		setPickupObject(null, level);
		_clearPointedInfo(level);
		setLookCursor(bLook: false, level);
		setItemCursor(null, level);
		clearMove();
		setCharCursorParent(null);
		setCharCursorVisible(bVisible: true, level);
	}

	public void setCatchStandby(bool bStandby, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.m_bCatchStandby = bStandby;
			}
		}
	}

	public void setOnButton(bool bOnButton, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.m_bOnButton = bOnButton;
			}
		}
	}

	/// <summary>
	/// The sound plays only when the object actually changes, so repeating the same object is
	/// silent. With the default ids, attaching plays _aPickupSoundSeId[0] and clearing plays [1];
	/// put -1 in either slot of aSeId to mute that case. _bDispCursor is updated even when the
	/// object is unchanged.
	/// </summary>
	public void setPickupObject(IPickupObject pickupObject, int level = 0, bool bDispCursor = true, int[] aSeId = null)
	{
		_bDispCursor = bDispCursor;
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null && targetCursorLevelInfo.m_pickupObject != pickupObject)
			{
				targetCursorLevelInfo.m_pickupObject = pickupObject;
				aSeId = ((aSeId == null) ? _aPickupSoundSeId : aSeId);
				int num = (targetCursorLevelInfo.m_pickupObject != null) ? aSeId[0] : aSeId[1];
				if (num != -1)
				{
					AsSoundManager.getInstance().playSe(num);
				}
			}
		}
	}

	/// <summary>
	/// Replays baseMc only when the label differs and then resets rotation, so calling this every
	/// frame does not restart the clip. "catch" and "whistle" keep the cursor on screen; any other
	/// label drops that flag and leaves visibility to _bAnime.
	/// </summary>
	public void changeAnime(string label)
	{
		if (label != (_charaCursorMc.getChildByName("baseMc") as MovieClip).currentLabel)
		{
			ZnUtils.playLabel(_charaCursorMc.getChildByName("baseMc"), label);
			_charaCursorMc.rotation = 0f;
		}
		setOnScreen(label == "catch" || label == "whistle");
	}

	/// <summary>
	/// Stops the inner clip on the label rather than playing it; used to face the character left or
	/// right.
	/// </summary>
	private void _changeAnimeInCursor(string label)
	{
		MovieClip movieClip = _charaCursorMc.getChildByTree("baseMc.sandyMc") as MovieClip;
		if (movieClip.currentLabel != label)
		{
			ZnUtils.StopLabel(movieClip, label);
		}
	}

	/// <summary>
	/// Registers a target the cursor can point at, stored under key. Which entry wins by priority
	/// is decided inside TargetCursorLevelInfo and read back through m_pointedPos.
	/// </summary>
	public void addPointedPos(object key, int priority, AsPoint pos, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.addPointedInfo(new TargetCursorPointedInfo(key, priority, pos));
			}
		}
	}

	public void removePointedPos(object key, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.removePointedInfo(key);
			}
		}
	}

	protected void _clearPointedInfo(int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.clearPointedInfo();
			}
		}
	}

	/// <summary>
	/// Eases the character from its current position to pos over frame frames. With frame 0 it
	/// jumps at once, and cbEnd runs before startMove returns. The motion advances only inside
	/// control() while the hand is shown, and an attached pickup object overrides it.
	/// </summary>
	public void startMove(AsPoint pos, int frame = 0, CallbackFunc cbEnd = null)
	{
		_movePosS = _charaPos.clone();
		_movePosE = pos.clone();
		_cbEndMove = cbEnd;
		_moveFrame = 0;
		_moveEndFrame = frame;
		if (_moveEndFrame == 0)
		{
			_charaPos = _movePosE.clone();
			_charaCursorMc.x = _charaPos.x;
			_charaCursorMc.y = _charaPos.y;
			_callEndMoveCallback();
		}
	}

	/// <summary>
	/// Cancels a move without firing its callback and records the character-to-pointer offset, so
	/// follow mode glides back (see _targetDiffPos). Does nothing when no move is active.
	/// </summary>
	public void clearMove()
	{
		if (_movePosE != null)
		{
			_targetDiffPos = _charaPos.subtract(_cursorPos);
			_movePosS = null;
			_movePosE = null;
			_cbEndMove = null;
		}
	}

	public void setCharCursorVisible(bool bVisible, int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				targetCursorLevelInfo.m_bVisible = bVisible;
			}
		}
	}

	public bool getCharCursorVisible(int level = 0)
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[level] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				return targetCursorLevelInfo.m_bVisible;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the character under parent, where null means this object. Reparenting happens now only
	/// if the character is already attached; otherwise setHand(true) uses the stored parent later.
	/// </summary>
	public void setCharCursorParent(DisplayObjectContainer parent)
	{
		if (_charCursorParent != parent)
		{
			_charCursorParent = parent;
			if (_jointCharaMc.parent != null)
			{
				DisplayObjectContainer displayObjectContainer = ((_charCursorParent != null) ? _charCursorParent : this);
				displayObjectContainer.addChild(_jointCharaMc);
			}
		}
	}

	/// <summary>
	/// Drags the current press's ripple along with the pointer.
	/// </summary>
	private bool _mouseMove(CEvent cevent)
	{
		MouseEvent mouseEvent = cevent as MouseEvent;
		_cursorPos.x = mouseEvent.stageX;
		_cursorPos.y = mouseEvent.stageY;
		_aTouchEffect[_touchNum].move(_cursorPos.x, _cursorPos.y);
		return false;
	}

	private bool _mouseUp(CEvent cevent)
	{
		_aTouchEffect[_touchNum].end();
		_bMouseDown = false;
		return false;
	}

	/// <summary>
	/// Each press ends the previous ripple and advances the ring index with wraparound (7 goes to 0
	/// with eight effects). It then starts the next ripple at the press point, so up to eight
	/// ripples can fade at once. The plain cursor layer also jumps to the press point.
	/// </summary>
	private bool _mouseDown(CEvent cevent)
	{
		MouseEvent obj = cevent as MouseEvent;
		_bMouseDown = true;
		_cursorPos.x = obj.stageX;
		_cursorPos.y = obj.stageY;
		_jointMc.x = _cursorPos.x;
		_jointMc.y = _cursorPos.y;
		_aTouchEffect[_touchNum].end();
		_touchNum++;
		if (_touchNum == TOUCH_EFFECT_NUM)
		{
			_touchNum = 0;
		}
		_aTouchEffect[_touchNum].start(_joinEffectMc, _cursorPos.x, _cursorPos.y);
		return false;
	}

	/// <summary>
	/// All sixteen particles update every frame. Spawning counts down only while the character is
	/// attached and both layers are visible. At zero, the first idle particle starts at the centre
	/// of the inner clip's stage bounds and the wait is re-rolled; if every particle is busy,
	/// nothing spawns that round.
	/// </summary>
	private void _controlParticle()
	{
		int count = _aParticle.Count;
		for (int i = 0; i < count; i++)
		{
			TargetCursorParticle targetCursorParticle = _aParticle[i] as TargetCursorParticle;
			targetCursorParticle.control();
		}
		if (_jointCharaMc.parent != null && _jointCharaMc.visible && _charaCursorMc.visible)
		{
			_particleWait--;
			if (_particleWait == 0)
			{
				for (int j = 0; j < count; j++)
				{
					TargetCursorParticle targetCursorParticle2 = _aParticle[j] as TargetCursorParticle;
					if (!targetCursorParticle2.m_bControl)
					{
						Rectangle rect = AScomp.getRect(_charaCursorMc.getChildByTree("baseMc.sandyMc"), _charaCursorMc.stage);
						AsPoint sandyPos = new AsPoint(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
						targetCursorParticle2.start(_jointCharaMc.parent, sandyPos);
						break;
					}
				}
				_particleWait = ZnRandom.globalInstance().getRange16(1, 3);
			}
		}
	}

	private void _createParticle()
	{
		for (int i = 0; i < 16; i++)
		{
			TargetCursorParticle value = new TargetCursorParticle();
			_aParticle.Add(value);
		}
	}

	private void _releaseParticleAll()
	{
		if (_aParticle != null)
		{
			foreach (TargetCursorParticle item in _aParticle)
			{
				item.stop();
			}
		}
	}

	/// <summary>
	/// Places the character for the active level, in priority order: an attached pickup object's
	/// catch position, then a scripted move, then the pointer plus any leftover offset.
	/// </summary>
	private void _moveCharaCursor()
	{
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[InputManager.getInstance().m_typeLevel] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null)
			{
				if (targetCursorLevelInfo.m_pickupObject != null)
				{
					_charaPos = targetCursorLevelInfo.m_pickupObject.m_catchGlobalPos.clone();
					_charaCursorMc.x = _charaPos.x;
					_charaCursorMc.y = _charaPos.y;
				}
				else if (_movePosE != null)
				{
					if (_moveFrame < _moveEndFrame)
					{
						_moveFrame++;
						// Progress comes from the frame counter running from 0 up to
						// _moveEndFrame; the end callback fires on the frame the counter reaches
						// the end.
						_charaPos.x = Interpolate.getEasingN(0, _moveEndFrame, _movePosS.x, _movePosE.x, 2f, _moveFrame);
						_charaPos.y = Interpolate.getEasingN(0, _moveEndFrame, _movePosS.y, _movePosE.y, 2f, _moveFrame);
						_charaCursorMc.x = _charaPos.x;
						_charaCursorMc.y = _charaPos.y;
						if (_moveFrame >= _moveEndFrame)
						{
							_callEndMoveCallback();
						}
					}
				}
				else
				{
					_charaPos.x = _cursorPos.x;
					_charaPos.y = _cursorPos.y;
					if (_targetDiffPos != null)
					{
						// The offset is halved before it is applied. Example: a 40-pixel offset
						// gives 20, 10, 5, 2.5 and 1.25; then 0.625 fails the > 1 test and the
						// offset is dropped, so the glide lasts five frames.
						_targetDiffPos.normalize(_targetDiffPos.length * 0.5f);
						if (_targetDiffPos.length > 1.0)
						{
							_charaPos.offset(_targetDiffPos.x, _targetDiffPos.y);
						}
						else
						{
							_targetDiffPos = null;
						}
					}
					_charaCursorMc.x = _charaPos.x;
					_charaCursorMc.y = _charaPos.y;
				}
			}
		}
	}

	/// <summary>
	/// The field is cleared before the call, so a callback that starts a new move keeps its own
	/// callback.
	/// </summary>
	private void _callEndMoveCallback()
	{
		if (_cbEndMove != null)
		{
			CallbackFunc cbEndMove = _cbEndMove;
			_cbEndMove = null;
			cbEndMove();
		}
	}

	/// <summary>
	/// When showing, an unfinished hide is completed first. Then the character is attached, the
	/// plain cursor hidden, and the start position taken from a pending move end or the input
	/// position; bInAnim picks the "in" animation over going straight to normal. Hiding only starts
	/// the "out" phase, and the detach happens in _controlOut when the clip ends. Calls matching
	/// the current state do nothing.
	/// </summary>
	public void setHand(bool bHand, bool bInAnim = false)
	{
		if (bHand)
		{
			if (_bHide)
			{
				_hide();
			}
			if (!_bShow)
			{
				_bShow = true;
				DisplayObjectContainer displayObjectContainer = ((_charCursorParent != null) ? _charCursorParent : this);
				displayObjectContainer.addChild(_jointCharaMc);
				_normalCursorMc.visible = false;
				if (_movePosE != null)
				{
					_charaPos.x = _movePosE.x;
					_charaPos.y = _movePosE.y;
				}
				else
				{
					Vector2 pos = new Vector2(InputManager.getInstance().getPos().x, InputManager.getInstance().getPos().y);
					_charaPos.x = pos.x;
					_charaPos.y = pos.y;
				}
				_moveCharaCursor();
				if (bInAnim)
				{
					_setPhase(2);
				}
				else
				{
					_setPhase(1);
				}
			}
		}
		else if (_bShow)
		{
			_bHide = true;
			_setPhase(3);
		}
	}

	private void _hide()
	{
		_bShow = false;
		_bHide = false;
		if (_jointCharaMc.parent != null)
		{
			_jointCharaMc.parent.removeChild(_jointCharaMc);
		}
		_releaseParticleAll();
		_normalCursorMc.visible = true;
	}

	public void whistle()
	{
		_setPhase(4);
	}

	public void praise()
	{
		_setPhase(5);
	}

	public void setCatch(bool bCatch)
	{
		if (bCatch)
		{
			_setPhase(6);
		}
		else
		{
			_setPhase(1);
		}
	}

	public void stepCharaCursorPosition(AsPoint vPosition)
	{
		_charaPos = vPosition.clone();
		_charaCursorMc.x = _charaPos.x;
		_charaCursorMc.y = _charaPos.y;
	}

	/// <summary>
	/// Enter handlers run only on a real change, so requesting the current phase (whistle while
	/// whistling, say) does not restart its animation.
	/// </summary>
	private void _setPhase(int sNext)
	{
		if (_phase != sNext)
		{
			switch (sNext)
			{
			case 1:
				_changeNormal();
				break;
			case 2:
				_changeIn();
				break;
			case 3:
				_changeOut();
				break;
			case 4:
				_changeWhistle();
				break;
			case 5:
				_changePraisse();
				break;
			case 6:
				_changeCatch();
				break;
			}
			_phase = sNext;
		}
	}

	private void _changeNormal()
	{
		_updateCharNormal();
	}

	private void _controlNormal()
	{
		_updateCharNormal();
	}

	/// <summary>
	/// Chooses the normal-phase look from the active level, and the first match wins. The order is:
	/// pickup (if display is allowed), button hover, held item (character hidden, item cursor
	/// shown), look mode, pointed target, catch standby, then default. The character is visible
	/// only when no item cursor shows, the level allows it and the cursor is globally visible.
	/// </summary>
	private void _updateCharNormal()
	{
		bool bDisp = false;
		if (_aLevelInfo == null)
		{
			return;
		}
		TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[InputManager.getInstance().m_typeLevel] as TargetCursorLevelInfo;
		if (targetCursorLevelInfo == null)
		{
			return;
		}
		if (targetCursorLevelInfo.m_pickupObject != null && _bDispCursor)
		{
			changeAnime("catch");
		}
		else if (targetCursorLevelInfo.m_bOnButton)
		{
			_setCharCursorNormalDirect();
		}
		else if (targetCursorLevelInfo.m_itemSpec != null)
		{
			bDisp = true;
		}
		else if (targetCursorLevelInfo.m_bLook)
		{
			changeAnime("look");
		}
		else
		{
			AsPoint pointedPos = targetCursorLevelInfo.m_pointedPos;
			if (pointedPos != null)
			{
				changeAnime("direction");
				AsPoint asPoint = pointedPos.subtract(_cursorPos);
				// Angle from pointer to target in degrees, mapped to [0,360) and then clamped into
				// [20,70]: values from 70 to 225 become 70, the rest become 20. Example: dx 0 and
				// dy 100 give 90, which becomes 70; dx 0 and dy -100 give -90, then 270, then 20.
				float num = ZnUtils.rad2deg(Mathf.Atan2(asPoint.y, asPoint.x));
				if (num < 0f)
				{
					num += 360f;
				}
				if (num < 20f || num > 70f)
				{
					if (num > 70f && num < 225f)
					{
						num = 70f;
					}
					else
					{
						num = 20f;
					}
				}
				_setRotation(num);
				bool flag = num >= -90f && num <= 90f;
				_changeAnimeInCursor(flag ? "right" : "left");
			}
			else if (targetCursorLevelInfo.m_bCatchStandby)
			{
				changeAnime("wait");
			}
			else
			{
				_setCharCursorNormalDirect();
			}
		}
		_charaCursorMc.visible = !bDisp && targetCursorLevelInfo.m_bVisible && _bVisible;
		_setItemCursorDisp(bDisp && targetCursorLevelInfo.m_bVisible);
	}

	private void _setCharCursorNormalDirect()
	{
		changeAnime("direction");
		_setRotation(225f);
		_changeAnimeInCursor("left");
	}

	private void _setRotation(float rot)
	{
		_charaCursorMc.rotation = rot;
	}

	private double _getRotation()
	{
		return _charaCursorMc.rotation;
	}

	/// <summary>
	/// Builds the item cursor once and rebuilds it only when flagged. When it is not displayed it
	/// is released, which does nothing if none exists.
	/// </summary>
	private void _setItemCursorDisp(bool bDisp)
	{
		if (bDisp)
		{
			if (_itemCursorMc == null || _bRecreateItemCursor)
			{
				_createItemCursorMc();
				_bRecreateItemCursor = false;
			}
		}
		else
		{
			_releaseItemCursorMc();
		}
	}

	/// <summary>
	/// One-shot phases set _bAnime so _updateVisible keeps the cursor visible while the clip plays,
	/// and they hide the item cursor.
	/// </summary>
	private void _changeIn()
	{
		changeAnime("in");
		ZnUtils.playLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc"), "start");
		_bAnime = true;
		_updateVisible();
		_charaCursorMc.visible = true;
		_setItemCursorDisp(bDisp: false);
	}

	private void _controlIn()
	{
		if (AScomp.currentFrameLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc")) == "end")
		{
			_bAnime = false;
			_updateVisible();
			_setPhase(1);
		}
	}

	private void _changeOut()
	{
		changeAnime("out");
		ZnUtils.playLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc"), "start");
		_bAnime = true;
		_updateVisible();
		_charaCursorMc.visible = true;
		_setItemCursorDisp(bDisp: false);
	}

	/// <summary>
	/// When the "out" clip ends, the character is detached and the phase returns to normal; _hide
	/// clears _bShow, so the next control() stops moving it.
	/// </summary>
	private void _controlOut()
	{
		if (AScomp.currentFrameLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc")) == "end")
		{
			_bAnime = false;
			_updateVisible();
			_hide();
			_setPhase(1);
		}
	}

	private void _changeWhistle()
	{
		_frame = 0;
		changeAnime("whistle");
		ZnUtils.playLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc"), "start");
		_bAnime = true;
		_updateVisible();
		_charaCursorMc.visible = true;
		_setItemCursorDisp(bDisp: false);
	}

	/// <summary>
	/// _frame counts frames since the whistle began, and the sound plays on the first control call.
	/// Once the inner clip sits on "loop" and at least 12 frames have passed, it jumps to
	/// "loop_end"; reaching "end" returns to normal.
	/// </summary>
	private void _controlWhistle()
	{
		_frame++;
		if (_frame == 1)
		{
			AsSoundManager.getInstance().playSe(98);
		}
		if (AScomp.currentFrameLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc")) == "end")
		{
			_bAnime = false;
			_updateVisible();
			_setPhase(1);
		}
		else if ((_charaCursorMc.getChildByTree("baseMc.sandyMc") as MovieClip).currentLabel == "loop" && _frame >= 12)
		{
			ZnUtils.playLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc"), "loop_end");
		}
	}

	private void _changePraisse()
	{
		changeAnime("goodjob");
		_bAnime = true;
		_updateVisible();
		_charaCursorMc.visible = true;
		_setItemCursorDisp(bDisp: false);
	}

	private void _controlPraise()
	{
		if (AScomp.currentFrameLabel(_charaCursorMc.getChildByTree("baseMc.sandyMc")) == "end")
		{
			_bAnime = false;
			_updateVisible();
			_setPhase(1);
		}
	}

	private void _changeCatch()
	{
		_charaCursorMc.visible = true;
		changeAnime("catch");
	}

	/// <summary>
	/// Re-asserted every frame; changeAnime replays only if the label changed.
	/// </summary>
	private void _controlCatch()
	{
		changeAnime("catch");
	}

	private void _createNormalCursorMc()
	{
		_releaseNormalCursorMc();
		_normalCursorMc = new MovieClip();
		_jointMc.addChild(_normalCursorMc);
	}

	private void _releaseNormalCursorMc()
	{
		if (_normalCursorMc != null)
		{
			_normalCursorMc.parent.removeChild(_normalCursorMc);
			_normalCursorMc = null;
		}
	}

	/// <summary>
	/// Builds the item cursor for the active level's spec: hides its counter, puts the icon inside
	/// its item slot and attaches it under the plain cursor layer so it sits at the press point.
	/// Nothing is built if the spec no longer resolves to item data.
	/// </summary>
	private void _createItemCursorMc()
	{
		_releaseItemCursorMc();
		if (_aLevelInfo != null)
		{
			TargetCursorLevelInfo targetCursorLevelInfo = _aLevelInfo[InputManager.getInstance().m_typeLevel] as TargetCursorLevelInfo;
			if (targetCursorLevelInfo != null && targetCursorLevelInfo.m_itemSpec != null)
			{
				ProfileItemData itemObjectFromSpec = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(targetCursorLevelInfo.m_itemSpec);
				if (itemObjectFromSpec != null)
				{
					_itemCursorMc = ResourceManager.getInstance().createResource("ItemCursorMc", "Cursor/cursor.swf");
					if (_itemCursorMc != null && _itemCursorMc.getChildByName("numMc") != null)
					{
						_itemCursorMc.getChildByName("numMc").visible = false;
					}
					_itemIcon = new ItemIcon(itemObjectFromSpec.m_spec, 0);
					(_itemCursorMc.getChildByName("itemMc") as DisplayObjectContainer).addChild(_itemIcon);
					_jointMc.addChild(_itemCursorMc);
				}
			}
		}
	}

	private void _releaseItemCursorMc()
	{
		if (_itemIcon != null)
		{
			_itemIcon.parent.removeChild(_itemIcon);
			_itemIcon.Release();
			_itemIcon = null;
		}
		if (_itemCursorMc != null)
		{
			_itemCursorMc.parent.removeChild(_itemCursorMc);
			_itemCursorMc = null;
		}
	}

	/// <summary>
	/// The cursor shows while a catch or whistle label is up or a one-shot animation plays.
	/// </summary>
	private void _updateVisible()
	{
		visibleCursor(_bOnScreen || _bAnime);
	}

	public void setOnScreen(bool bOn)
	{
		_bOnScreen = bOn;
		_updateVisible();
	}

	/// <summary>
	/// Does nothing before initialize or when the value is unchanged. Showing re-registers the
	/// plain cursor layer with InputManager as the mouse cursor; hiding unregisters it.
	/// </summary>
	public void visibleCursor(bool bVisible)
	{
		if (_bInit && _bVisible != bVisible)
		{
			_bVisible = bVisible;
			_jointMc.visible = bVisible;
			_jointCharaMc.visible = bVisible;
			if (bVisible)
			{
				InputManager.getInstance().setMouseCursor(_jointMc);
			}
			else
			{
				InputManager.getInstance().setMouseCursor(null);
			}
		}
	}

	/// <summary>
	/// Ring of reusable ripples, indexed by _touchNum.
	/// </summary>
	private void _createTouchEffect()
	{
		_aTouchEffect = new mouseTouchEffect[TOUCH_EFFECT_NUM];
		for (int i = 0; i < TOUCH_EFFECT_NUM; i++)
		{
			_aTouchEffect[i] = new mouseTouchEffect();
		}
		_touchNum = 0;
	}

	private void _controlTouchEffect()
	{
		for (int i = 0; i < TOUCH_EFFECT_NUM; i++)
		{
			_aTouchEffect[i].control();
		}
	}
}
/// <summary>
/// One reusable ripple clip. start attaches it at the press; end plays the release animation and
/// arms a countdown equal to the clip's total frames; control detaches it when the countdown
/// reaches zero. Example: a 20-frame clip is removed on the 20th control call after release. end is
/// ignored unless a press is active, so repeated ends do not restart the fade.
/// </summary>
public class mouseTouchEffect
{
	private MovieClip _animeMc;

	private int _count;

	private bool _bDown;

	public mouseTouchEffect()
	{
		_animeMc = ResourceManager.getInstance().createResource("touchEffect", "Cursor/cursor.swf");
		_count = 0;
	}

	public void start(DisplayObjectContainer parent, float x, float y)
	{
		// Starting an effect that is still fading moves it and zeroes its countdown, so control
		// will not detach it until its next end.
		parent.addChild(_animeMc);
		_animeMc.x = x;
		_animeMc.y = y;
		_count = 0;
		_bDown = true;
		_animeMc.gotoAndPlay("stop");
	}

	public void move(float x, float y)
	{
		_animeMc.x = x;
		_animeMc.y = y;
	}

	public void end()
	{
		if (_bDown)
		{
			_animeMc.gotoAndPlay("in");
			_count = _animeMc.getTotalFrames();
			_bDown = false;
		}
	}

	public void control()
	{
		if (_count > 0)
		{
			_count--;
			if (_count == 0 && _animeMc.parent != null)
			{
				_animeMc.parent.removeChild(_animeMc);
			}
		}
	}
}
