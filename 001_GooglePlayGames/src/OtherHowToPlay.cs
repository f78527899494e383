/*
 * Runs a how-to-play menu screen as a phase state machine. The constructor builds the main window,
 * a list window of guide entries and their buttons, then enters the open phase. setPhase runs a
 * one-time entry handler from _aPhaseList, and control() runs the per-frame handler from
 * _aControlList at the same phase index, then updates the scroll list. Button callbacks move
 * between the main, guide-list, loading and guide phases. Picking a list entry stores its index,
 * requests that entry's swf and the window swf, and opens a TutorialGuideWindow once the load
 * check passes; closing plays the main clip out, which m_bClose reports.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class OtherHowToPlay : ScrollViewBase
{
	public const string FILE_PATH = "OtherMenu/UI_OtherHowToPlay.swf";

	/// <summary>
	/// Phase values are indexes into both callback lists, so they must stay 0 to 8 and match the
	/// order in which the constructor adds handlers.
	/// </summary>
	private const int PHASE_NONE = 0;
	private const int PHASE_OPEN = 1;
	private const int PHASE_MAIN = 2;
	private const int PHASE_TUTORIAL_LIST_OPEN = 3;
	private const int PHASE_TUTORIAL_LIST = 4;
	private const int PHASE_TUTORIAL_GUIDE = 5;
	private const int PHASE_TUTORIAL_LOAD = 6;
	private const int PHASE_CLOSE = 7;
	private const int PHASE_END = 8;

	private AndroidBackKey _backkey;
	/// <summary>
	/// Each row supplies the list label and guide title (nameId), an optional second text
	/// (nextNameId) and the swf that is loaded from "Event/". A list item finds its row by position
	/// in this list, because the item's id is set to the loop index.
	/// </summary>
	private List<Hashtable> _A_TUTORIAL_GUIDE_LIST = new List<Hashtable>()
	{
		new Hashtable(){{"id",101},{"nameId",1815},{"swf","howToImage_Parade.swf"}},
		new Hashtable(){{"id",1400},{"nameId",1814},{"swf","howToImage_Home.swf"}},
		new Hashtable(){{"id",500},{"nameId",1823},{"swf","howToImage_MonsterSynthesize.swf"}},
		new Hashtable(){{"id",202},{"nameId",1822},{"swf","howToImage_Equip.swf"}},
		new Hashtable(){{"id",1000},{"nameId",1816},{"swf","howToImage_Camp.swf"}},
		new Hashtable(){{"id",1800},{"nameId",1825},{"swf","howToImage_Shop.swf"}},
		new Hashtable(){{"id",401},{"nameId",1817},{"swf","howToImage_Formation.swf"}},
		new Hashtable(){{"id",1600},{"nameId",1818},{"swf","howToImage_Farm.swf"}},
		new Hashtable(){{"id",1300},{"nameId",1820},{"swf","howToImage_MonsterCouple.swf"}},
		new Hashtable(){{"id",600},{"nameId",1821},{"swf","howToImage_EquipSynthesize.swf"}},
		new Hashtable(){{"id",2100},{"nameId",1819},{"swf","howToImage_Event.swf"}},
		new Hashtable(){{"id",1700},{"nameId",1824},{"swf","howToImage_ReferenceBook.swf"}},
		new Hashtable(){{"id",2202},{"nameId",1826},{"nextNameId",1827},{"swf","howToImage_Team.swf"}},
	};

	private Sprite _baseParent		= null;
	private Sprite _tutorialListParent	= null;
	/// <summary>
	/// The three layers are added to the parent in this order: main window, then guide list, then
	/// guide window.
	/// </summary>
	private Sprite _guidParent			= null;

	private List<ZnCallback.DefaultCallback>	_aPhaseList		= null;	//フェーズ変更処理リスト
	private List<ZnCallback.DefaultCallback>	_aControlList	= null;	//フェーズメイン処理リスト

	private int								_phase			= 0;	//フェーズ数値
		
	private	MovieClip						_mc				= null;	//メインパーツ
	private	MovieClip						_guidListMc		= null;	//ガイドリストパーツ
	private	InStayOutClip					_isoMc			= null;	//表示管理用インスタンス
	private	InStayOutClip					_isoListMc		= null;	//表示管理用インスタンス
	private OtherScrollList					_scrollView		= null;	//スクロールビュー
	private ButtonBase						_closeBtn		= null;	//閉じるボタン
	private	ButtonBase						_listCloseBtn	= null;	//閉じるボタン
	private	ButtonBase						_listOpenbtn	= null;	//ガイドボタン
	private	TutorialGuideWindow				_guidWnd		= null;

	private int _selectIndex = 0;

	public OtherHowToPlay(Sprite parent) : base()
	{
		//フェーズ処理変数登録
		_aPhaseList = new List<ZnCallback.DefaultCallback>();
		// The null at index 0 keeps PHASE_NONE without an entry handler and lines the other
		// handlers up with their constants.
		_aPhaseList.Add(null);
		_aPhaseList.Add(_phaseOpen);
		_aPhaseList.Add(_phaseMain);
		_aPhaseList.Add(_phaseTutorialListOpen);
		_aPhaseList.Add(_phaseTutorialList);
		_aPhaseList.Add(_phaseTutorialGuide);
		_aPhaseList.Add(_phaseTutorialLoad);
		_aPhaseList.Add(_phaseClose);
		_aPhaseList.Add(_phaseEnd);

		//メイン処理変数登録
		_aControlList = new List<ZnCallback.DefaultCallback>();
		_aControlList.Add(null);
		_aControlList.Add(_controlOpen);
		_aControlList.Add(_controlMain);
		_aControlList.Add(_controlTutorialListOpen);
		_aControlList.Add(_controlTutorialList);
		_aControlList.Add(_controlTutorialGuide);
		_aControlList.Add(_controlTutorialLoad);
		_aControlList.Add(_controlClose);
		// PHASE_END has no per-frame handler, so after closing only the base control and scroll
		// updates keep running.
		_aControlList.Add(null);

		_baseParent			= new Sprite();
		_tutorialListParent	= new Sprite();
		_guidParent			= new Sprite();

		parent.addChild(_baseParent);
		parent.addChild(_tutorialListParent);
		parent.addChild(_guidParent);

		//メインインスタンス生成
		_mc = ResourceManager.getInstance().createResource("MenuListMc", FILE_PATH);
		_baseParent.addChild(_mc);

		//表示管理インスタンス生成
		_isoMc = new InStayOutClip(_mc, false);

		_guidListMc = ResourceManager.getInstance().createResource("tutorialWindowMc", FILE_PATH);
		_tutorialListParent.addChild(_guidListMc);
		_isoListMc = new InStayOutClip(_guidListMc, false);

		construct(_mc.getChildByTree("windowMc.menuListMc"), null, null, null, 0);

		//ボタンパーツ取得
		MovieClip mc = ResourceManager.getInstance().createResource("howToPlayBtn", FILE_PATH);
		// When the event manager has no event for trigger id 2201, this button clip is stopped at
		// its "page02" label; otherwise it is left as created.
		if(!EventScriptManager.getInstance().hasEventByTriggerId(2201)) {
			ZnUtils.StopLabel(mc, "page02");
		}
		OtherScrollItem item = new OtherScrollItem(mc, false);
		_addItem(item);

		//スクロールビュー作成
		_scrollView = new OtherScrollList(_guidListMc.getChildByTree("windowMc.tutorialWindowMc.tutorialListMc"), _cbListItemTouch);

		TextControl.setIdText(_guidListMc.getChildByTree("windowMc.tutorialWindowMc.tutorialTitleMc.textDt"),1813);

		// One list button is made per table row, and setId(i) records the row index that
		// _cbListItemTouch later reads back.
		for(int i = 0; i < _A_TUTORIAL_GUIDE_LIST.Count; i++) {
			Hashtable ht 	= _A_TUTORIAL_GUIDE_LIST[i];
			MovieClip mc1	= ResourceManager.getInstance().createResource("tutorialWindowBtn", FILE_PATH);
			OtherScrollItem m_item	= new OtherScrollItem(mc1, true);
			m_item.setId(i);
			TextControl.setIdText(mc1.getChildByTree("textMc.textDt"), (int)ht["nameId"]);
			_scrollView.addScrollItem(m_item);
		}

		//閉じるボタン生成
		_closeBtn = ButtonManager.getInstance().createButton(_mc.getChildByTree("titleBarMc.backBtn") as MovieClip, _cbCloseButton);
		TextControl.setIdText(_mc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 3);

		_listCloseBtn = ButtonManager.getInstance().createButton(_guidListMc.getChildByTree("windowMc.tutorialWindowMc.cancelBtn") , _cbListCloseButton);
		TextControl.setIdText(_guidListMc.getChildByTree("windowMc.tutorialWindowMc.cancelBtn.textMc.textDt"), 10);

		_listOpenbtn  = ButtonManager.getInstance().createButton(_mc.getChildByTree("tutorialBtn") as MovieClip, _cbListOpenButton);
		TextControl.setIdText(_mc.getChildByTree("titleBarMc.titleMc.textDt"), 1812);

		//ボタン反応OFF
		_enableUI(false);
		_enableCloseButton(false);
		_enableTutorialList(false);

		//オブジェクト登録
		_backkey = new AndroidBackKey(this, 0);
		// The Android back key is tied to the main close button only.
		_backkey.addBackKeyButton(_closeBtn);

		//次のフェーズへ遷移
		setPhase(PHASE_OPEN);
	}
	public override void release()
	{
		if(_backkey != null)
			_backkey.release();
		_backkey = null;

		if(_closeBtn != null)
			ButtonManager.getInstance().delButton(_closeBtn);
		_closeBtn = null;

		if(_scrollView != null)
			_scrollView.release();
		_scrollView = null;
		
		if(_listOpenbtn != null)
			ButtonManager.getInstance().delButton(_listOpenbtn);
		_listOpenbtn = null;

		if(_isoMc != null)
			_isoMc.release();
		_isoMc = null;

		if(_isoListMc != null)
			_isoListMc.release();
		
		// Clips are detached only if they are still attached to a parent, then dropped.
		if(_mc != null && _mc.parent != null)
			_mc.parent.removeChild(_mc);
		_mc = null;

		if(_guidListMc != null && _guidListMc.parent != null)
			_guidListMc.parent.removeChild(_guidListMc);
		_guidListMc = null;

		_baseParent = null;
		_tutorialListParent = null;
		_guidParent = null;

		base.release();
	}

	//メイン処理
	public override void control()
	{
		base.control();

		// The per-frame handler is picked by the current phase, and null slots are skipped.
		if(_aControlList != null && _aControlList[_phase] != null)
			_aControlList[_phase]();
		
		//スクロールビューの処理
		if(_scrollView != null)
			_scrollView.control();
	}
	/// <summary>
	/// This becomes true once the out animation started in _phaseClose has finished, so the owner
	/// can poll it to know the screen is done.
	/// </summary>
	public bool m_bClose
	{
		get { return _isoMc.m_bEnd; }
	}
	//次フェーズのセット
	private void setPhase(int phase)
	{
		// Entry handlers run only when the phase actually changes, so a repeated setPhase call
		// does not restart an animation.
		if(_phase != phase) {
			_phase = phase;
			if(_aPhaseList != null && _aPhaseList[_phase] != null)
				_aPhaseList[_phase]();
		}
	}
	//開く処理
	private void _phaseOpen()
	{
		_isoMc.startIn(null, false);
	}
	private void _controlOpen()
	{
		// The screen waits for the in animation to settle before the main phase enables buttons.
		if(_isoMc.m_bStay) {
			setPhase(PHASE_MAIN);
		}
	}
	//メイン画面
	private void _phaseMain()
	{
		_enableUI(true);
		_enableCloseButton(true);
	}
	private void _controlMain()
	{
	}
	private void _phaseTutorialListOpen()
	{
		_enableUI(false);
		_enableCloseButton(false);
		// The main buttons are disabled and the scroll position is reset before the list window
		// plays in.
		_scrollView.resetScrollPosition();
		_isoListMc.startIn(null, false);
	}
	private void _controlTutorialListOpen()
	{
		if(_isoListMc.m_bStay) {
			setPhase(PHASE_TUTORIAL_LIST);
		}
	}
	private void _phaseTutorialList()
	{
		// This phase is also re-entered after a guide closes, which turns list input back on after
		// _cbListItemTouch disabled it.
		_enableCloseButton(false);
		_enableTutorialList(true);
	}
	private void _controlTutorialList()
	{
			
	}
	private void _phaseTutorialGuide()
	{
	}
	private void _controlTutorialGuide()
	{
		// The guide window's control returns false when it has finished. The window is then
		// released and the list phase is re-entered.
		if(_guidWnd != null) {
			bool bRet = _guidWnd.control();
			if(!bRet) {
				if(_guidWnd != null)
					_guidWnd.release();
				_guidWnd = null;
				setPhase(PHASE_TUTORIAL_LIST);
			}
		}
	}
	private void _phaseTutorialLoad()
	{
		Hashtable ht = _A_TUTORIAL_GUIDE_LIST[_selectIndex];
		// Two load requests are made here: the chosen entry's swf and the shared window swf.
		// _controlTutorialLoad polls for completion.
		ResourceManager.getInstance().load("Event/"+(string)ht["swf"]);
		ResourceManager.getInstance().load("Event/howToWindow.swf");
	}
	private void _controlTutorialLoad()
	{
		// ロードが完了したら説明ウインドウを表示
		if(ResourceManager.getInstance().isLoaded(string.Empty)) {
			_openTutorialGuideWindow();
		}
	}
	//閉じる処理
	private void _phaseClose()
	{
		_enableUI(false);
		_enableCloseButton(false);
		_enableTutorialList(false);
		_isoMc.startOut(null, false);
	}
	private void _controlClose()
	{
		// Once the out animation ends, the phase moves to PHASE_END.
		if(_isoMc.m_bEnd) {
			setPhase(PHASE_END);
		}
	}
	//終了処理
	private void _phaseEnd()
	{
		_enableUI(false);
		_enableCloseButton(false);
		_enableTutorialList(false);
	}
	private void _openTutorialGuideWindow()
	{
		Hashtable ht = _A_TUTORIAL_GUIDE_LIST[_selectIndex];
		// Both texts are fetched first. For rows without nextNameId, the array is then cut to one
		// element. For example, the last row yields two texts (1826, 1827), while the first row
		// yields only 1815.
		string[] aText = new string[]{MessageManager.getInstance().getMessage(AScomp.toInt(ht["nameId"])),MessageManager.getInstance().getMessage(AScomp.toInt(ht["nextNameId"]))};
		if(ht["nextNameId"] == null) System.Array.Resize(ref aText,aText.Length-1); 
		_guidWnd = new TutorialGuideWindow(_guidParent,(string)ht["swf"],aText,true);
		setPhase(PHASE_TUTORIAL_GUIDE);
	}
	//閉じるボタン反応
	private void _enableCloseButton(bool bEnable)
	{
		if(_closeBtn != null)
			_closeBtn.enable(bEnable);
	}
	//UI反応切替
	private void _enableUI(bool bEnable)
	{
		if(_listOpenbtn != null)
			_listOpenbtn.enable(bEnable);
		this.enable(bEnable);
		// The global grand menu is toggled together with this screen, so outside navigation
		// follows the same enabled state.
		ProcessMain.getInstance().m_grandmenu.enable(bEnable);
	}
	private void _enableTutorialList(bool bEnable)
	{
		if(_scrollView != null)
			_scrollView.enable(bEnable);
		if(_listCloseBtn != null)
			_listCloseBtn.enable(bEnable);
	}
	//閉じるボタン押下時
	private void _cbCloseButton(ButtonBase btn, AsPoint pt)
	{
		// "&&" binds tighter than "||", so presses are ignored in the main phase while the main
		// clip is not in its stay state, and in the list phase while the list clip is not in its
		// stay state. Only the main phase goes on to close the screen; in other phases the press
		// just disables the close button.
		if(_phase == PHASE_MAIN && _isoMc != null && !_isoMc.m_bStay || _phase == PHASE_TUTORIAL_LIST && _isoListMc != null && !_isoListMc.m_bStay) {
			return;
		}
		_enableCloseButton(false);
		if(_phase == PHASE_MAIN) {
			setPhase(PHASE_CLOSE);
		}
	}
	private void _cbListCloseButton(ButtonBase btn, AsPoint pt)
	{
		_enableTutorialList(false);
		// The list plays out, then _cbListClose returns to the main phase, whose entry handler
		// re-enables the main UI.
		_isoListMc.startOut(_cbListClose, false);
	}
	private void _cbListOpenButton(ButtonBase btn, AsPoint pt)
	{
		setPhase(PHASE_TUTORIAL_LIST_OPEN);
	}
	public void _cbListItemTouch(ScrollViewItemBase item)
	{
		_enableTutorialList(false);
		// The item id is the table row index set in the constructor.
		_selectIndex = (item as OtherScrollItem).m_id;
		setPhase(PHASE_TUTORIAL_LOAD);
	}
	private void _cbListClose(InStayOutClip iso)
	{
		setPhase(PHASE_MAIN);
	}
}
