/*
 * Shows a list of selected monsters as a row of benches inside a yes/no dialog, with a character
 * window showing the prompt. The constructor reads the slot clips from the confirmation resource
 * and fills one bench per slot, starting at _dispIndex. open builds the dialog and the input
 * hooks, and control must then run every frame. When monsters outnumber slots, arrows or flicks
 * call _nextMonster, which builds one extra bench off one end and enters the move phase;
 * _controlMoveMonster slides the row, drops the bench that leaves and snaps the rest back into
 * their slots. Tapping a bench opens a shortcut menu whose second choice shows that monster's
 * status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class ByeMonsterWindow:Sprite 
{
	// フェーズ
	protected const int _PHASE_CLOSE			= 0;			// 閉じた
	protected const int _PHASE_IDLE				= 1;			// アイドリング
	protected const int _PHASE_MOVE_MONSTER		= 2;			// モンスター
	
	/// <summary>
	/// Holds one of the _PHASE_ constants; only _PHASE_MOVE_MONSTER gets per-frame work in control,
	/// and arrow and flick handling run only in _PHASE_IDLE.
	/// </summary>
	protected int						_phase;
	/// <summary>
	/// Stays 0 here and is passed to the dialog, the input callbacks and the shortcut menu, so they
	/// all share one input level.
	/// </summary>
	protected int						_inputLevel;
	
	/// <summary>
	/// Applied once to this sprite's y in the constructor.
	/// </summary>
	protected const float				_OFFSET_Y	= -78f;

	/// <summary>
	/// The slot clips monsters01, monsters02, ... in order; their count is how many benches are
	/// shown at once.
	/// </summary>
	protected ArrayList					_aDispPosMc;
	/// <summary>
	/// The x distance from slot 0 to slot 1, used as the slide distance; stays 0 when there are
	/// fewer than two slots.
	/// </summary>
	protected float						_posInterval;

	protected MonsterShortCutMenu 		_monsterMenu;
	protected ProfileMonster			_selecttMonster;
	protected MonsterStatusWindow		_statusWnd;

	/// <summary>
	/// Treated as a ring: indexes past either end wrap around through _checkMonsterIndex.
	/// </summary>
	protected List<ProfileMonster>		_aSelectMonster;
	/// <summary>
	/// Index in _aSelectMonster of the monster in slot 0.
	/// </summary>
	protected int 						_dispIndex;
	protected int						_nextDispIndex;

    protected CharaWnd                  _charWnd;

	protected String					_msg;
	
	protected WindowYesNoWindow			_wnd;
	
	protected WindowYesNoWindowConfig.CallbackFunc	_cbSelect;

	protected MovieClip					_byeListMc;


	/// <summary>
	/// _aMonsterIcon and _aMonsterIconMc stay parallel: entry i is the icon and bench clip in slot
	/// i, so every add, insert or remove must touch both.
	/// </summary>
	protected ArrayList					_aMonsterIcon;
	protected ArrayList					_aMonsterIconMc;
	
	/// <summary>
	/// The extra bench built by _nextMonster; it exists only during a slide and is merged into the
	/// lists when the slide ends.
	/// </summary>
	protected MonsterImageIcon			_moveMonsterIcon;
	protected MovieClip					_moveMonsterIconMc;
	
	protected ButtonBase				_nextButtonL;
	protected ButtonBase				_nextButtonR;

	protected MovieClip					_listLayer;

	protected MovieClip					_monsterLayer;
	
	/// <summary>
	/// Progress of the current slide, reset to 0 by _nextMonster and compared with _MOVE_FRAME.
	/// </summary>
	protected int						_animFrame;
	protected static readonly int		_MOVE_FRAME		= ASutil.Calc15FrameRateTo(4);
	
	/// <summary>
	/// _moveBeginY comes from slot 0's y; _moveBeginX and _moveEndX are set for each slide by
	/// _nextMonster.
	/// </summary>
	protected float					_moveBeginY;
	protected float					_moveBeginX;
	protected float					_moveEndX;
	
	/// <summary>
	/// Both read the dialog created in open, so open must have run first.
	/// </summary>
	public bool m_bClosed{ get { return _wnd.m_bClosed; } }
	public bool m_bWasYes{ get { return _wnd.m_bWasYes; } }

	public ByeMonsterWindow(DisplayObjectContainer parent, ArrayList aSelectMonster, CharaWnd charWnd)
	{
		_inputLevel = 0;

		_listLayer = new MovieClip();
		this.addChild(_listLayer);

		parent.addChild(this);
		
		y = _OFFSET_Y;
		_cbSelect = null;

		// Copies into a typed list; every element must be a ProfileMonster for
		// ToArray(typeof(ProfileMonster)) to succeed.
		_aSelectMonster = new List<ProfileMonster>((ProfileMonster[])aSelectMonster.ToArray(typeof(ProfileMonster)));

        _charWnd = charWnd;
        // Turns off the character window's sound effects; close turns them back on.
        _charWnd.enableSe(false);

		_dispIndex = 0;
		
		_posInterval = 0f;
		
		_aMonsterIcon		= new ArrayList();
		_aMonsterIconMc		= new ArrayList();

		_aDispPosMc = new ArrayList();
		
		_monsterMenu = new MonsterShortCutMenu();
		_statusWnd = new MonsterStatusWindow(ProcessMain.getInstance().getPriority(1));

		_byeListMc = ResourceManager.getInstance().createResource("MonsterConfirmationMc", "main/Farm.swf");

		var monsterMaskMc = _byeListMc.getChildByName("maskMonster") as MovieClip;
		_monsterLayer = _byeListMc.getChildByName("MonstersSerialMc") as MovieClip;
			
		// The mask clip is hidden and only clips _monsterLayer, so a bench sliding beyond the slot
		// area is cut off.
		monsterMaskMc.visible = false;
		_monsterLayer.setMask(monsterMaskMc);
			
		// Collects slot clips by name until the first missing one, checking at most 100; slot 0's
		// y becomes the y for sliding benches.
		for (int i = 0; i < 100; i++)
		{
			var movie = _monsterLayer.getChildByName("monsters0" + (i + 1)) as MovieClip;
			if (movie == null)
			{
				break;
			}
			
			if (i == 0)
			{
				_moveBeginY = movie.y;
			}
			
			_aDispPosMc.Add(movie);
		}
		
		if (_aDispPosMc.Count > 1)
		{
			// Example: slots at x 10 and 130 give a spacing of 120, which is both the slide
			// distance and the offset for a new bench.
			_posInterval = (_aDispPosMc[1] as MovieClip).x - (_aDispPosMc[0] as MovieClip).x;
		}
		
		// Both arrows share _cbNext, which tells them apart by comparing the button passed in.
		_nextButtonL = new ButtonBase(_byeListMc.getChildByName("nextbutton_l") as MovieClip, _cbNext, null, null, null);
		_nextButtonR = new ButtonBase(_byeListMc.getChildByName("nextbutton_r") as MovieClip, _cbNext, null, null, null);

		_setupMonster();
	}
	
	/// <summary>
	/// Unhooks input and arrows, releases each owned object and detaches this sprite; some clip
	/// fields are nulled only when the clip still had a parent.
	/// </summary>
	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);

		_deleteButton();
		
		if (_nextButtonL != null)
		{
			_nextButtonL.release();
		}
		_nextButtonL = null;
		
		if (_nextButtonR != null)
		{
			_nextButtonR.release();
		}
		_nextButtonR = null;
		
		if (_moveMonsterIcon != null)
		{
			_moveMonsterIcon.release();
			_moveMonsterIcon = null;
		}
		
		if (_moveMonsterIconMc != null && _moveMonsterIconMc.parent != null)
		{
			_moveMonsterIconMc.parent.removeChild(_moveMonsterIconMc);
			_moveMonsterIconMc = null;
		}
		
		if (_byeListMc.parent != null)
		{
			_byeListMc.parent.removeChild(_byeListMc);
			_byeListMc = null;
		}
		
		if (_listLayer.parent != null)
		{
			_listLayer.parent.removeChild(_listLayer);
			_listLayer = null;
		}

		_charWnd = null;
		_monsterLayer = null;

		if (_statusWnd != null)
		{
			_statusWnd.release();
		}
		_statusWnd = null;

		if (_wnd != null)
		{
			_wnd.removeAllEventListener();
			_wnd.release();
			_wnd = null;
		}
		
		if (_monsterMenu != null)
		{
			_monsterMenu.release();
		}
		_monsterMenu = null;
		
		if (parent != null)
		{
			parent.removeChild(this);
		}
	}
	
	/// <summary>
	/// A repeat of the current phase is ignored, so entering the move phase calls
	/// _changeMoveMonster once per slide.
	/// </summary>
	protected void _setPhase(int phase)
	{
		if (_phase != phase)
		{
			_phase = phase;
			
			switch (_phase)
			{
			case _PHASE_MOVE_MONSTER:
				_changeMoveMonster();
				break;
			}
		}
	}
	
	
	/// <summary>
	/// _wnd is used without a null check, so open must come before the first call.
	/// </summary>
	public void control()
	{
		switch (_phase)
		{
		case _PHASE_MOVE_MONSTER:
			_controlMoveMonster();
			break;
		}

		if (_statusWnd != null)
		{
			_statusWnd.control();
		}

		_wnd.control();
		
		_monsterMenu.control();
	}
	
	/// <summary>
	/// The dialog wraps the bench list without auto close; _onOpened runs once it finishes opening.
	/// </summary>
	public void open(String msg)
	{
		_phase = _PHASE_IDLE;
		
		_msg = msg;
		
		var config = new WindowYesNoWindowConfig();
		
		config.addParent(_listLayer);
		config.addImage(_byeListMc);
		config.addAutoClose(false);
		config.addInputLevel(_inputLevel);
		config.addButtonPush(false);
		config.addYesNoButton(MessageManager.getInstance().getMessage(1),
		                      MessageManager.getInstance().getMessage(2));
		config.addClickedCallback(_cbClicked);
		
		_wnd = new WindowYesNoWindow(config);
		_wnd.addEventListener("APPEVENT_WND_END_OPEN", _onOpened);
		
		bool bChangeMonster = false;
		// Example: 5 monsters in 3 slots allow rotation; 3 monsters in 3 slots disable both
		// arrows.
		if (_aSelectMonster.Count > _aDispPosMc.Count)
		{
			bChangeMonster = true;
		}
		
		if (bChangeMonster)
		{
			// Bench taps are hooked in both branches; flicks only when rotation is possible.
			InputManager.getInstance().addMouseCallback(this, _inputLevel, null, null, null, _cbTouch);
			InputManager.getInstance().setFlickCallback(this, _inputLevel, _cbFlickR, _cbFlickL);
		}
		else
		{
			InputManager.getInstance().addMouseCallback(this, _inputLevel, null, null, null, _cbTouch);
			_nextButtonL.enable(false);
			_nextButtonR.enable(false);
		}
		
	}

	/// <summary>
	/// Sets the close phase, unhooks input and arrows, closes the character window and restores its
	/// sound effects before closing the dialog.
	/// </summary>
	public void close()
	{
		_phase = _PHASE_CLOSE;
		
		InputManager.getInstance().delMouseCallback(this);

		_deleteButton();
        _charWnd.close(null);
        _charWnd.enableSe(true);
		_wnd.close();
	}

	/// <summary>
	/// Splits msg into lines at each "@\n" for the character window and turns the dialog buttons
	/// back on.
	/// </summary>
	public void setMessage(String msg)
	{
        _charWnd.setMessage(AScomp.split(msg, "@\n"), 0, null, false);

		_wnd.changeButtonEnable(true);
	}

	/// <summary>
	/// Called from _cbClicked only while the status window is closed.
	/// </summary>
	public void setSelectCallback(WindowYesNoWindowConfig.CallbackFunc cbSelect)
	{
		_cbSelect = cbSelect;
	}

	protected void _changeMoveMonster()
	{
	}
	
	/// <summary>
	/// Resident benches sit at x 0 in their slots, so all get the same offset; the new bench moves
	/// from _moveBeginX by that offset.
	/// </summary>
	protected void _controlMoveMonster()
	{
		_animFrame += ASutil.GetProgressFrame();
		
		// The offset runs from 0 toward _moveEndX as _animFrame goes from 0 to _MOVE_FRAME.
		float moveX = Interpolate.GetF(0, _MOVE_FRAME, 0, _moveEndX, _moveEndX / 4f, _animFrame);
		
		foreach (MovieClip mc in _aMonsterIconMc)
		{
			mc.x = moveX;
		}
		
		_moveMonsterIconMc.x = _moveBeginX + moveX;
		
		if (_animFrame >= _MOVE_FRAME)
		{
			MonsterIcon pMonster = null;
			MovieClip pMc = null;
			
			// A negative end means the row slid left: the new bench joins the end, slot 0's bench
			// is dropped and _dispIndex advances; with 5 monsters, 4 becomes 0.
			if (_moveEndX < 0)
			{
				_aMonsterIcon.Add(_moveMonsterIcon);
				_aMonsterIconMc.Add(_moveMonsterIconMc);
				
				pMonster = _aMonsterIcon[0] as MonsterIcon;
				_aMonsterIcon.Remove(pMonster);

				pMc = _aMonsterIconMc[0] as MovieClip;
				_aMonsterIconMc.Remove(pMc);
				
				_dispIndex = _checkMonsterIndex(_dispIndex + 1);
			}
			else
			{
				// Slid right: the new bench goes first, the last bench is dropped and _dispIndex
				// steps back; with 5 monsters, 0 becomes 4.
				_aMonsterIcon.Insert(0, _moveMonsterIcon);
				_aMonsterIconMc.Insert(0, _moveMonsterIconMc);
				
				pMonster = _aMonsterIcon[_aMonsterIcon.Count - 1] as MonsterIcon;
				_aMonsterIcon.Remove(pMonster);

				pMc = _aMonsterIconMc[_aMonsterIconMc.Count - 1] as MovieClip;
				_aMonsterIconMc.Remove(pMc);
				
				_dispIndex = _checkMonsterIndex(_dispIndex - 1);
			}
			
			_moveMonsterIcon = null;
			
			if (pMonster != null)
			{
				pMonster.release();
				pMonster = null;
			}
			
			if (pMc != null && pMc.parent != null)
			{
				pMc.parent.removeChild(pMc);
			}
			
			_moveMonsterIconMc = null;
			
			// Reparents the benches into their slots at 0,0, clearing the slide offset, before
			// returning to idle.
			_updateMonster();
			
			_setPhase(_PHASE_IDLE);
		}
	}
	
	protected void _deleteButton()
	{
		if (_nextButtonL != null)
		{
			ButtonManager.getInstance().delButton(_nextButtonL, true);
		}
		
		if (_nextButtonR != null)
		{
			ButtonManager.getInstance().delButton(_nextButtonR, true);
		}
	}
	
	/// <summary>
	/// Called from _onOpened, so the arrows only react once the dialog has opened.
	/// </summary>
	protected void _addButton()
	{
		ButtonManager.getInstance().addButton(_nextButtonL, 0, false);
		ButtonManager.getInstance().addButton(_nextButtonR, 0, false);
	}
	
	/// <summary>
	/// Builds one bench per slot, or per monster when there are fewer; number labels show the
	/// 1-based wrapped index.
	/// </summary>
	protected void _setupMonster()
	{
		
		var monsterCount = _aSelectMonster.Count;
		
		for (int i = 0, dispCount = _aDispPosMc.Count; i < dispCount; i++)
		{
			if (i >= monsterCount)
			{
				break;
			}
			
			ProfileMonster profMonster = _getProfileMonster(_dispIndex + i);
			
			MonsterImageIcon monster = _createMonsterIcon(profMonster);
			
			_aMonsterIcon.Add(monster);
			
			var mc = _createMonsterIconMc(_aDispPosMc[i] as MovieClip, monster, profMonster, _checkMonsterIndex(_dispIndex + i) + 1);
			
			_aMonsterIconMc.Add(mc);
		}
	}
	
	/// <summary>
	/// Places bench i in slot i at 0,0; a rotation adds one bench and removes one, so the count
	/// still matches the slots.
	/// </summary>
	protected void _updateMonster()
	{
		for (int i = 0, mcCount = _aMonsterIconMc.Count; i < mcCount; i++)
		{
			var mc = _aMonsterIconMc[i] as MovieClip;
			
			if (mc.parent != null)
			{
				mc.parent.removeChild(mc);
			}
			
			mc.x = 0;
			mc.y = 0;
			
			(_aDispPosMc[i] as MovieClip).addChild(mc);
		}
	}
	
	/// <summary>
	/// Subtracts the count once, so indexes from 0 up to twice the count minus one work; with 5
	/// monsters, 6 gives monster 1.
	/// </summary>
	protected ProfileMonster _getProfileMonster(int dispIndex)
	{
		var monsteCount = _aSelectMonster.Count;
		
		if (dispIndex < monsteCount)
		{
			return _aSelectMonster[dispIndex];
		}

		return _aSelectMonster[dispIndex - monsteCount];

	}
	
	/// <summary>
	/// Dead monsters get a coffin icon instead of their species image.
	/// </summary>
	protected MonsterImageIcon _createMonsterIcon(ProfileMonster profMonster)
	{
		MonsterImageIcon ret;
		
		if (profMonster.m_bDead == false)
		{
			ret = new MonsterImageIcon(profMonster.m_speciesId);
		}
		else
		{
			ret = new MonsterImageIconCoffin();
		}
		
		return ret;
	}
	
	/// <summary>
	/// Hides the bench's unused markers, fills rank, level, nickname and number, then puts the icon
	/// where the hidden monsters placeholder was, sized to its height and at its depth.
	/// </summary>
	protected MovieClip _createMonsterIconMc(DisplayObjectContainer parent, MonsterImageIcon monster, ProfileMonster profMonster, int number)
	{
		var mc = ResourceManager.getInstance().createResource("MonsterBench", "main/Farm.swf");
		parent.addChild(mc);
		
		(mc.getChildByName("KeyiconMc") as MovieClip).visible = false;
	
		(mc.getChildByName("sortInfo") as MovieClip).visible = false;

		(mc.getChildByName("impossibleMc") as MovieClip).visible = false;
		(mc.getChildByName("stamemMc") as MovieClip).visible = false;
		

		(mc.getChildByName("ChoiceRay") as MovieClip).visible = false;



		ZnUtils.StopLabel(mc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[profMonster.m_rank]);




		TextControl.setText(mc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%s", 
		                                                                         MessageManager.getInstance().getMessage(32), 
		                                                                         profMonster.m_dispLevel));
		
		TextControl.setText(mc.getChildByTree("MonsNameMc.TextMc"), profMonster.m_nick);

		TextControl.setText(mc.getChildByTree("ChoiceNumberMc.NumberMc.textDt"), ZnUtils.int2zen(number));


		var monstersIconMc = mc.getChildByName("monsters") as MovieClip;
		
		monstersIconMc.visible = false;
		
		var rect = monstersIconMc.getBounds(mc);
		
		monster.setIconSize(AScomp.toInt(rect.height));
		monster.setPosition(monstersIconMc.x, monstersIconMc.y);
		monster.setParent(mc, mc.getChildIndex(monstersIconMc));
		
		return mc;
	}
	
	/// <summary>
	/// Wraps one step past either end, e.g. with 5 monsters 5 becomes 0 and -1 becomes 4; indexes
	/// further out stay out of range.
	/// </summary>
	protected int _checkMonsterIndex(int monsterIndex)
	{
		if (monsterIndex >= _aSelectMonster.Count)
		{
			return monsterIndex - _aSelectMonster.Count;
		}
		else if (monsterIndex < 0)
		{
			return monsterIndex + _aSelectMonster.Count;
		}
		
		return monsterIndex;
	}
	
	/// <summary>
	/// Forward picks the monster just past the last slot, backward the one before slot 0; with 5
	/// monsters, 3 slots and _dispIndex 0 that is 3 forward and 4 backward.
	/// </summary>
	protected int _getNextMonsterIndex(bool bNext)
	{
		int nextIndex = _dispIndex + (bNext ? _aDispPosMc.Count : -1);
		
		nextIndex = _checkMonsterIndex(nextIndex);
		
		return nextIndex;
	}
	
	/// <summary>
	/// Example: slots at 10, 130, 250 moving forward start the new bench at 370 and slide
	/// everything by -120.
	/// </summary>
	protected void _nextMonster(bool bNext)
	{
		_animFrame			= 0;
		
		_nextDispIndex = _getNextMonsterIndex(bNext);
		
		ProfileMonster profMonster = _getProfileMonster(_nextDispIndex);
		
		_moveMonsterIcon = _createMonsterIcon(profMonster);
		_moveMonsterIconMc = _createMonsterIconMc(_monsterLayer, _moveMonsterIcon, profMonster, _nextDispIndex + 1);
		
		_moveMonsterIconMc.y = _moveBeginY;
		
		_moveBeginX = bNext ? (_aDispPosMc[_aDispPosMc.Count - 1] as MovieClip).x + _posInterval : (_aDispPosMc[0] as MovieClip).x - _posInterval;
		
		_moveEndX = bNext ? -_posInterval : _posInterval;
		
		_setPhase(_PHASE_MOVE_MONSTER);
	}
		
	/// <summary>
	/// Enables the arrows and shows the opening message once the dialog has opened.
	/// </summary>
	protected void _onOpened(CEvent cevent)
	{
		_addButton();

        _charWnd.setMessage(AScomp.split(_msg, "@\n"), 0, null, false);
	}
	
	protected void _cbClicked(WindowYesNoWindow window)
	{
		if (_cbSelect != null && _statusWnd.m_bClosed)
		{
			_cbSelect(window);
		}
	}
	
	protected void _cbNext(ButtonBase button, AsPoint pos)
	{
		if (_phase == _PHASE_IDLE && _statusWnd.m_bClosed)
		{
			if (_nextButtonL == button)
			{
				_nextMonster(false);
			}
			else if (_nextButtonR == button)
			{
				_nextMonster(true);
			}
		}
	}
	
	/// <summary>
	/// Hit-tests every bench; on a hit it remembers that monster and opens the shortcut menu.
	/// Always returns false.
	/// </summary>
	protected bool _cbTouch (CEvent cevent)
	{
		if (_phase != _PHASE_IDLE && _statusWnd.m_bClosed)
		{
			return false;
		}
		
		var point = InputManager.getInstance().getPoint();
		
		for (int i = 0, count = _aMonsterIconMc.Count; i < count; i++)
		{
			MovieClip mc = _aMonsterIconMc[i] as MovieClip;
			
			if (mc != null && ASutil.HitTestPoint(mc, point.x, point.y, false))
			{
				var profMonster = _getProfileMonster(_checkMonsterIndex(_dispIndex + i));
				
				if (profMonster == null)
				{
					break;
				}
				
				_selecttMonster = profMonster;
				_monsterMenu.open(null, _cbMonsterMenu, true, _inputLevel);
			}
		}

		return false;
	}
	
	protected void _cbMonsterMenu(int select)
	{
		// Choice 2 opens the status window for the tapped monster, passing the whole list.
		if (select == 2)
		{
			_statusWnd.open(_selecttMonster, false, true, false, false, _aSelectMonster, false, false, true);
		}
	}
	
	/// <summary>
	/// A left flick moves forward and a right flick backward.
	/// </summary>
	protected bool _cbFlickL(CEvent cevent)
	{
		if (_phase == _PHASE_IDLE && _statusWnd.m_bClosed)
		{
			_nextMonster(true);
		}
		
		return false;
	}
	
	protected bool _cbFlickR(CEvent cevent)
	{
		if (_phase == _PHASE_IDLE && _statusWnd.m_bClosed)
		{
			_nextMonster(false);
		}
		
		return false;
	}
}
