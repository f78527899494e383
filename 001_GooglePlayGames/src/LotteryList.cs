/*
 * Scrolling selection panel for lottery tickets or prizes. It builds its base clip from
 * fukubiki.swf and hands the list child to ScrollViewBase. A phase field drives the show and hide
 * animation. open() plays "in", and control(), called each tick, polls frame labels: reaching
 * "stay" moves to select and enables every row, and after close() plays "out", reaching "end"
 * returns to none. setType picks the title and touch callback, and setItem adds a row whose kind
 * follows the list type.
 */
using pumpkin.display;
using pumpkin.geom;

using System.Collections;

public class LotteryList : ScrollViewBase {
	public const int LIST_TYPE_LOTTERY = 0;
	public const int LIST_TYPE_PRIZE   = 1;

	//! フェーズ
	const int _PHASE_NONE = 0;
	const int _PHASE_IN = 1;
	const int _PHASE_SELECT = 2;
	const int _PHASE_OUT = 3;


	/// <summary>
	/// Indexes the two-entry tables in setType and setItem, so it must be 0 or 1; any other value
	/// is out of range there.
	/// </summary>
	private int 	_listType;	// 表示リストタイプ
	/// <summary>
	/// Starts at zero, which is _PHASE_NONE, so isClosed is true before open() is called.
	/// </summary>
	private int 	_phase;		// 現在フェーズ

	private MovieClip					_categoryMc;			//!< 初期化時に選ばれているリスト


	/**
	 * コンストラクタ
     */
	public LotteryList(
		DisplayObject parent,
		CallbackFunc cbTouch,
		AreaCampFacilitiesConversation messageSet) {

		// ベースMC
		MovieClip mcBase = ResourceManager.getInstance().createResource("fukubikiselectMc", "main/fukubiki.swf");
		(parent as DisplayObjectContainer).addChild(mcBase);

		// スクロールバーにより制御されるMC
		construct(mcBase.getChildByTree("windowMc.listMc") as MovieClip, cbTouch, null, null, 0);

		// カテゴリリストの初期化
		_categoryMc = mcBase;
	    // The body text comes from message 40 of the conversation set passed in.
	    TextControl.setText(_categoryMc.getChildByTree("windowMc.textDt"), messageSet.getMessage(40), false, true, null);

		ZnUtils.StopLabel(_categoryMc,"stop");
	}
	
	public void open() {
		_setPhase(_PHASE_IN);
	}

	public bool isOpened {
		get {return _phase==_PHASE_SELECT;}
	}
	
	public void close() {
		_setPhase(_PHASE_OUT);
	}

	public bool isClosed {
		get {return _phase==_PHASE_NONE;}
	}

	public override void release() {
		base.release();

		// リリース
		_baseMc.parent.removeChild(_baseMc);
		_baseMc = null;
	}

	/**
	 * フェーズ切り替え
	 */
	private void _setPhase(int phase) {
		// Asking for the current phase again does nothing, so a repeated open() does not replay
		// the "in" animation.
		if(_phase!=phase) {
			_phase = phase;

			switch(_phase) {
			case _PHASE_IN:
				_changeIn();
				break;
			case _PHASE_SELECT:
				_changeSelect();
				break;
			case _PHASE_OUT:
				_changeOut();
				break;
			}
		}
	}

	public override void control() {
		switch(_phase) {
		case _PHASE_IN:
			_controlIn();
			break;
		case _PHASE_SELECT:
			_controlSelect();
			break;
		case _PHASE_OUT:
			_controlOut();
			break;
		}

		// The phase step runs before the base scroll handling on each tick.
		base.control();
	}

	public void setType(int type, CallbackFunc cbTouch) {
		_listType = type;
		_cbTouch = cbTouch;

        // _listType picks the title: 0 gives message 1336 and 1 gives 1337.
        ArrayList aaMessages = new ArrayList (new int[]
		{
            1336, 1337	//【当選品】, 【景品】
        });

        TextControl.setText(_categoryMc.getChildByTree("windowMc.titleMc.textDt"), MessageManager.getInstance().getMessage(AScomp.toInt(aaMessages[_listType])), false, true, null);
	}

	public void setItem(LotteryTicketInfo info) {
        // Maps the list type to the row type, so LIST_TYPE_PRIZE (1) builds ITEM_TYPE_PRIZE rows.
        ArrayList rollItemType = new ArrayList(new int[]
		{
            LotteryListItem.ITEM_TYPE_LOTTERY,
			LotteryListItem.ITEM_TYPE_PRIZE
        });
		_addItem(new LotteryListItem(AScomp.toInt(rollItemType[_listType]), info));
	}

	//--------------------------------------
	// フェーズ制御
	//--------------------------------------

	/**
	 * フェーズ：リスト表示へ
	 */
	private void _changeIn() {
		// MCの制御
		ZnUtils.playLabel(_categoryMc, "in");
	}
	
	private void _controlIn() {
		// Polled on every control() call until the timeline reaches the "stay" label.
		if(AScomp.currentFrameLabel(_categoryMc)=="stay") {
			// 決定フェーズへ
			_setPhase(_PHASE_SELECT);
		}
	}

	/**
	 * フェーズ：選択
	 */
	private void _changeSelect() {
		// Every item is enabled on entering select; it walks _aItem, so each entry must be a
		// LotteryListItem.
		foreach (LotteryListItem item in _aItem)
		{
			item.enable(true);
		}
	}
	
	/// <summary>
	/// Nothing is polled here; the list stays in select until close() is called.
	/// </summary>
	private void _controlSelect() {

	}
	
	/**
	 * フェーズ：リスト表示を終了
	 */
	private void _changeOut () {
		// MCの制御
		ZnUtils.playLabel(_categoryMc, "out");
	}

	private void _controlOut () {
		// Once the "end" label is reached, isClosed turns true.
		if(AScomp.currentFrameLabel(_categoryMc)=="end") {
			// 終了
			_setPhase(_PHASE_NONE);
		}
	}
}
