/*
 * Drives a small counter window where the player picks how many lottery tickets to draw, from 1 up
 * to the lesser of the tickets held and 10. The constructor loads the clip and enters the init
 * phase, which writes the labels and creates five buttons, all disabled. open() fills in the
 * ticket data and plays the "in" animation. The owner's per-frame control() calls then move to the
 * exec phase at the "stay" label, which enables the buttons. Deciding, or calling close(), plays
 * "out"; once "end" is reached, isEnd() turns true and getSelectCount() gives the chosen count or
 * -1. release() deletes the buttons and detaches the clip.
 */
using UnityEngine;
using pumpkin.display;

public class LotteryPlayNum
{
	/// <summary>
	/// True while the window is still being set up or animating in, before the buttons have been
	/// enabled.
	/// </summary>
	public bool	m_bOpening		{  get { return (_phase == _PHASE_INIT || _phase == _PHASE_OPEN);	} }
	public bool	m_bOpened		{  get { return (_phase == _PHASE_EXEC);							} }

	//----------------------------------------
	// 定数
	//----------------------------------------
	const int _PHASE_NONE	= 0;
	const int	_PHASE_INIT	  = 1;
	const int _PHASE_OPEN   = 2;
	const int _PHASE_EXEC   = 3;
	const int _PHASE_CLOSE  = 4;
	const int _PHASE_END    = 5;

	//----------------------------------------
	// 変数
	//----------------------------------------
	int		_phase;
	MovieClip			_mc;
	LotteryTicketInfo	_info;
	int					_count;
	/// <summary>
	/// Count confirmed with the decide button; -1 means nothing was chosen, which is also what
	/// close() leaves behind.
	/// </summary>
	int					_selectCount;

	ButtonBase	_upBtnL;
	ButtonBase	_upBtnR;
	ButtonBase	_downBtnL;
	ButtonBase	_downBtnR;
	ButtonBase	_decideBtn;

	/// <summary>
	/// Last enable state requested, kept so that _updateCount can reapply it after a count change
	/// moves the arrow limits.
	/// </summary>
	bool		_bBtnEnalbe;
	
	protected AreaCampFacilitiesConversation	_messageSet;

	//----------------------------------------
	// 処理
	//----------------------------------------

	// 初期化
	public LotteryPlayNum(DisplayObjectContainer parent, AreaCampFacilitiesConversation messageSet)
	{
		// リソースを読み込む
		_mc = ResourceManager.getInstance().createResource("counterMc", "main/fukubiki.swf");
		parent.addChild(_mc);
		_messageSet = messageSet;
		_count = 1;
		_selectCount = -1;
		_upBtnL = null;
		_upBtnR = null;
		_downBtnL = null;
		_downBtnR = null;
		_decideBtn = null;

		_bBtnEnalbe = false;
		
		// 初期化
		_phase = _PHASE_NONE;
		// _phase was just set to the none phase, so this call always sees a change and runs
		// _changeInit.
		_setPhase(_PHASE_INIT);
	}

	public void		release()
	{
		if(_upBtnL != null)
			ButtonManager.getInstance().delButton(_upBtnL, true);
		if(_upBtnR != null)
			ButtonManager.getInstance().delButton(_upBtnR, true);
		if(_downBtnL != null)
			ButtonManager.getInstance().delButton(_downBtnL, true);
		if(_downBtnR != null)
			ButtonManager.getInstance().delButton(_downBtnR, true);
		if(_decideBtn != null)
			ButtonManager.getInstance().delButton(_decideBtn, true);
		_upBtnL = null;
		_upBtnR = null;
		_downBtnL = null;
		_downBtnR = null;
		_decideBtn = null;
		// リソースを破棄する
		if(_mc != null)
		{
			_mc.parent.removeChild(_mc);
			_mc = null;
		}
	}
	
	// フェイズ変更
	void	_setPhase(int phase)
	{
		// Re-entering the current phase is ignored, so each entry handler runs once per change.
		// The end phase has no entry handler; isEnd only reads it as a flag.
		if(_phase != phase)
		{
			_phase = phase;
			switch(_phase)
			{
			case _PHASE_INIT:
				_changeInit();
				break;
			case _PHASE_OPEN:
				_changeOpen();
				break;
			case _PHASE_EXEC:
				_changeExec();
				break;
			case _PHASE_CLOSE:
				_changeClose();
				break;
			}
		}
	}

	// 制御
	public void		control()
	{
		// Only the animating phases need polling; the exec phase is driven entirely by button
		// callbacks.
		switch(_phase)
		{
		case _PHASE_OPEN:
			_controlOpen();
			break;
		case _PHASE_CLOSE:
			_controlClose();
			break;
		}
	}

	// 開く
	public void	open(LotteryTicketInfo info)
	{
		_update(info);
		_setPhase(_PHASE_OPEN);
	}

	// 閉じる
	public void	close()
	{
		// Cancelling clears the choice before the closing animation, so getSelectCount returns -1
		// to the caller.
		_selectCount = -1;
		_setPhase(_PHASE_CLOSE);
	}

	public bool	isEnd()
	{
		return (_phase == _PHASE_END);
	}
	
	public int	getSelectCount() {
		return _selectCount;
	}
	//------------------------------------------------
	// フェイズ管理
	//------------------------------------------------

	void	_changeInit()
	{
		MessageManager manager = MessageManager.getInstance();
		MovieClip target = ((_mc.getChildByName("numberSelectMc")) as MovieClip);
		
		// 文字設定
		TextControl.setText(target.getChildByTree("itemNameMc.textDt"),		_messageSet.getMessage(39));
		TextControl.setText(target.getChildByTree("contMc.textDt"),			_messageSet.getMessage(41));
		TextControl.setText(target.getChildByTree("timeMc.textDt"),			_messageSet.getMessage(42));
		TextControl.setText(target.getChildByTree("buyBtn.textMc.textDt"),	manager.getMessage(9));

		// ボタン登録
		_upBtnL		= ButtonManager.getInstance().createButton(_mc.getChildByTree("numberSelectMc.arrowUp2Btn"),	_cbUpBtnL);
		_upBtnR		= ButtonManager.getInstance().createButton(_mc.getChildByTree("numberSelectMc.arrowUp1Btn"),	_cbUpBtnR);
		_downBtnL	= ButtonManager.getInstance().createButton(_mc.getChildByTree("numberSelectMc.arrowDown2Btn"),	_cbDownBtnL);
		_downBtnR	= ButtonManager.getInstance().createButton(_mc.getChildByTree("numberSelectMc.arrowDown1Btn"),	_cbDownBtnR);
		_decideBtn	= ButtonManager.getInstance().createButton(_mc.getChildByTree("numberSelectMc.buyBtn"),			_cbDecideBtn);
		
		// _info is still null at this point, so the arrows and the decide button all start
		// disabled.
		_enableBtn(false);
	}

	void	_update(LotteryTicketInfo info)
	{
		_info = info;
		// Every open starts again at one ticket.
		_count = 1;
		
		DebugUtil.assert(_info.m_num > 0, "ふくびき券が無い - LotteryPlayNum");

		// Builds the holdings line from the ticket name plus message 1343, then substitutes the
		// ticket name and count for the ticket and num patterns.
		string strTicket = _info.m_name + MessageManager.getInstance().getMessage(1343);

		strTicket = AScomp.replace(strTicket, new RegexPack("/ticket/", "g"), _info.m_name);
		
		// Positive counts are zero-padded to two digits, e.g. 5 becomes 05, before the whole line
		// is converted to full-width characters.
		strTicket = AScomp.replace(strTicket, new RegexPack("/num/", "g"), (_info.m_num > 0 ? Printf.printf("%02d", _info.m_num) : Printf.printf("%2d", _info.m_num)));
		TextControl.setText(_mc.getChildByTree("numberSelectMc.possessionMc.textDt"), ZnUtils.str2zenkaku(strTicket));

		_updateCount();
	}

	void	_updateCount()
	{
		// Splits the count into two digit fields, e.g. 10 shows 1 and 0 and 7 shows 0 and 7. The
		// callbacks cap the count at 10, so two fields are enough.
		int upper = _count / 10;
		int lower = _count % 10;
		
		TextControl.setText(_mc.getChildByTree("numberSelectMc.SelectNum1Mc.textDt"), ZnUtils.str2zenkaku(upper.ToString()));
		TextControl.setText(_mc.getChildByTree("numberSelectMc.SelectNum0Mc.textDt"), ZnUtils.str2zenkaku(lower.ToString()));

		_enableBtn(_bBtnEnalbe);
	}

	void	_enableBtn(bool enable)
	{
		_bBtnEnalbe = enable;
		
		// Up arrows stay active only below the cap. With 3 tickets held and the count at 3, min(3,
		// 10) = 3, so both up buttons turn off. Down arrows turn off at 1.
		bool includeUp		= (_info != null && _count < Mathf.Min(_info.m_num, 10));
		bool includeDown	= (_info != null && _count > 1);
		
		if(_upBtnL != null)
			_upBtnL.enable(enable && includeUp);
		if(_upBtnR != null)
			_upBtnR.enable(enable && includeUp);
		if(_downBtnL != null)
			_downBtnL.enable(enable && includeDown);
		if(_downBtnR != null)
			_downBtnR.enable(enable && includeDown);
		if(_decideBtn != null)
			_decideBtn.enable(enable);
	}

	// 開く
	void	_changeOpen()
	{
		_enableBtn(false);
		ZnUtils.playLabel(_mc, "in");
	}

	void	_controlOpen()
	{
		// Polled each frame until the in animation reaches its resting label.
		if(AScomp.currentFrameLabel(_mc) == "stay")
			_setPhase(_PHASE_EXEC);
	}

	void	_changeExec()
	{
		_enableBtn(true);
	}

	// 閉じる
	void	_changeClose()
	{
		_enableBtn(false);
		ZnUtils.playLabel(_mc, "out");
	}

	void	_controlClose()
	{
		if(AScomp.currentFrameLabel(_mc) == "end")
			_setPhase(_PHASE_END);
	}
	
	//------------------------------------------------
	// コールバック
	//------------------------------------------------
	
	// ボタン
	void _cbUpBtnL(ButtonBase button, AsPoint pt)
	{
		button.reset();
		// Clamped to both the tickets held and 10, so from 7 with 25 held the result is min(17,
		// 25, 10) = 10.
		_count = Mathf.Min(_count + 10, _info.m_num, 10);// 99枚なんて引けないため、10枚までに。
		_updateCount();
	}
	void _cbUpBtnR(ButtonBase button, AsPoint pt)
	{
		button.reset();
		_count = Mathf.Min(_count + 1, _info.m_num, 10);// 99枚なんて引けないため、10枚までに。
		_updateCount();
	}
	void _cbDownBtnL(ButtonBase button, AsPoint pt)
	{
		button.reset();
		// Never drops below 1, e.g. 10 - 10 = 0 becomes 1.
		_count = Mathf.Max(_count - 10, 1);
		_updateCount();
	}
	void _cbDownBtnR(ButtonBase button, AsPoint pt)
	{
		button.reset();
		_count = Mathf.Max(_count - 1, 1);
		_updateCount();
	}
	void _cbDecideBtn(ButtonBase button, AsPoint pt)
	{
		// Records the count and starts closing; the caller reads it after isEnd becomes true.
		_selectCount = _count;
		_setPhase(_PHASE_CLOSE);
	}
}
