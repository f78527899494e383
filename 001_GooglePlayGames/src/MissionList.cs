/*
 * Runs the mission list screen. It loads the UI swf, builds a window with a scrolling list of
 * every mission in the profile, opens a detail window for a chosen mission, and plays the close
 * animation when the back button is pressed. MissionList is a phase machine: _setPhase runs a
 * phase's entry method once, and control(), called each frame by the owner, polls the current
 * phase and also drives the scroll list. MissionListScrollList creates one MissionListScrollItem
 * per mission up front, using a separate clip only to learn the row height; each item builds its
 * real clip when it first comes into range. Item taps and detail buttons call back through
 * DetailButtonCallBack into _cbDetail, which records the mission and enters DETAIL.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;

// メニュー
//////////////////////////////////////////////////////////////////////////
//! ミッション一覧本体
public class MissionList
{
	private	const		int					_ICON_SIZE		= 64;

	/// <summary>
	/// Starts at NONE, so the constructor's move to LOAD is a real change and its entry method
	/// runs.
	/// </summary>
	private _PHASE							_phase			= _PHASE.NONE;
	private DisplayObjectContainer			_parent;
	private MovieClip						_baseMc;		//	_mcMission
	private ButtonBase						_backBtn;		//	back
	private MissionListScrollList			_scrollView;	//	scrollA
															//	詳細ウィンドウ
	private InStayOutClip					_detailWnd;		//	detailWnd
	private ProfileMissionData				_detailData;
	private ButtonBase						_detailClose;	//	detailWnd.closeBtn
	private AndroidBackKey					_detailBackkey;
	private AndroidBackKey					_backkey;

	//! コンストラクタ
	public MissionList(DisplayObjectContainer parent)
	{
		_parent			= parent;
		// Loading starts at once; nothing is shown until the swf is loaded and INIT builds the
		// window.
		_setPhase(_PHASE.LOAD);
	}

	//!	メインプロセス的なのが終わったか？
	public bool		m_bEnd
	{
		// Becomes true after the "out" animation reaches its "end" label.
		get { return _phase == _PHASE.END; }
	}
	public static string	m_swfFile
	{
		get { return "UserInterface/UI_MissionList.swf"; }
	}

	//! 終了処理
	public void release()
	{
		// release can be called in any phase; each part is released only if it exists.
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey	= null;
		if (_detailBackkey != null)
		{
			_detailBackkey.release();
		}
		_detailBackkey	= null;
		if (_detailClose != null)
		{
			// Undoes the push made when the detail window opened. It runs only while a detail
			// close button still exists, which means the window was not closed through
			// _cbCloseDetail.
			ButtonManager.getInstance().pop();
			ButtonManager.getInstance().delButton(_detailClose, true);
			_detailClose			= null;
		}
		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn				= null;
		}
		if (_scrollView != null)
		{
			_scrollView.release();
		}
		_scrollView	= null;
		// The window clip is detached only when it is still attached to a parent.
		if ((_baseMc != null) && (_baseMc.parent != null))
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}

	//! フェイズ変更
	private void _setPhase(_PHASE phase)
	{
		//	変更を行っていなかったら何もしない
		if (_phase == phase)	return;

		_phase = phase;
		
		//	フェイズ移行の初期化
		switch (_phase)
		{
		case _PHASE.LOAD:			_phaseLoad();			break;
		case _PHASE.INIT:			_phaseInit();			break;
		case _PHASE.OPEN:			_phaseOpen();			break;
		case _PHASE.MAIN:			_phaseMain();			break;
		case _PHASE.DETAIL:			_phaseDetail();			break;
		case _PHASE.CLOSE:			_phaseClose();			break;
		case _PHASE.END:			_phaseEnd();			break;
		}

		return;
	}
	
	//! コントロール
	public void	control()
	{
		switch (_phase)
		{
		case _PHASE.LOAD:			_controlLoad();			break;
		case _PHASE.INIT:			_controlInit();			break;
		case _PHASE.OPEN:			_controlOpen();			break;
		case _PHASE.MAIN:			_controlMain();			break;
		case _PHASE.DETAIL:			_controlDetail();		break;
		case _PHASE.CLOSE:			_controlClose();		break;
		case _PHASE.END:			break;
		}

		//	各Viewのコントロール
		if (_scrollView != null)
		{
			_scrollView.control();
		}

		return;
	}

	//! ロード初期化
	private void _phaseLoad()
	{
		ResourceManager.getInstance().load(m_swfFile, null, null, false);
	}

	//! インスタンスが生成されるのを待つcontrol
	private void _controlLoad()
	{
		// The loader is polled with m_swfFile.
		if (ResourceManager.getInstance().isLoaded(m_swfFile))
		{
			// The phase advances on the first frame the resource manager reports the swf as
			// loaded.
			_setPhase(_PHASE.INIT);
		}
		return;
	}

	//////////////////////////////////////////////////////////////////////////
	//! 初期化ステップにはいる
	private void _phaseInit()
	{
		// The window, list, back button and back key are created only after the swf has loaded,
		// and input stays disabled until the opening animation finishes.
		_baseMc																	= ResourceManager.getInstance().createResource("MissionListWinMc", m_swfFile);
		_parent.addChild(_baseMc);

		_scrollView	= new MissionListScrollList(_baseMc.getChildByTree("InformationListMc.listMc") as MovieClip,
												new MissionListScrollItem.DetailButtonCallBack(_cbDetail));
		_backBtn															= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("InformationListMc.closeBtn"),
																						new ZnCallback.ButtonCallback(this._cbBackButton), 	null, null);

		TextControl.setIdText(					_baseMc.getChildByTree("InformationListMc.closeBtn.textMc.textDt"), 10);
		_backkey	= new AndroidBackKey(this, 0);
		// Registers the back button with the back-key handler, so the back key reaches
		// _cbBackButton as well.
		_backkey.addBackKeyButton(_backBtn);
		_enable(false);

		// INIT moves to OPEN within the same call, so _controlInit never runs any work.
		_setPhase(_PHASE.OPEN);
	}
	//! 初期化ステップ
	private void _controlInit()
	{
		//	特に億
		return;
	}

	//! 開幕オープン演出制御と実行
	private void _phaseOpen()
	{
		_enable(false);
		ZnUtils.playLabel(_baseMc, "in");
	}
	//! 開幕演出完了
	private void _controlOpen()
	{
		// Waits for the "in" animation to reach the "stay" label before entering MAIN, which
		// enables input.
		if (_baseMc.currentLabel == "stay")
		{
			_setPhase(_PHASE.MAIN);
		}
	}

	//! メインフェイズ
	private void _phaseMain()
	{
		_enable(true);
	}
	//! メインフェイズ操作始動開始
	private void _controlMain()
	{
		//	何もなし
	}

	//!	情報ウィンドウを表示するフェイズ
	private void _phaseDetail()
	{
		// The list and back button are disabled while the detail window is open.
		_enable(false);

		//	次があったら消しておく
		if (_detailWnd != null)
		{
			// A detail window left from an earlier visit is released before the new one is built.
			_detailWnd.release();
		}

		//	表示内容決定
		MovieClip	detailWnd	= ResourceManager.getInstance().createResource("MissionDetailWindowMc", m_swfFile);
		//	タイトルと内容,報酬のアイテム名と数をセットする
		TextControl.setText(detailWnd.getChildByTree("questInfoMc.questTitleMc.textDt"),	_detailData.m_title);
		TextControl.setText(detailWnd.getChildByTree("questInfoMc.questInfotextMc.textDt"),	_detailData.m_help);
		// The reward heading joins two strings from the message table.
		TextControl.setText(detailWnd.getChildByTree("questInfoMc.rewardTitleMc.textDt"),	MessageManager.getInstance().getMessage(2381) + MessageManager.getInstance().getMessage(2132));
		TextControl.setText(detailWnd.getChildByTree("questInfoMc.rewardTextMc.textDt"),	_detailData.m_item.getName(true));

		_detailClose	= new ButtonBase(detailWnd.getChildByName("closeBtn"), new ZnCallback.ButtonCallback(this._cbCloseDetail));
		// The close button stays disabled until the in-animation's callback enables it, so the
		// window cannot be closed while it is still opening.
		_detailClose.enable(false);
		TextControl.setIdText(					detailWnd.getChildByTree("closeBtn.textMc.textDt"), 10);
		//	完了状態切り替え
		ZnUtils.StopLabel((detailWnd.getChildByTree("mainQuestTitleMc.iconMc") as MovieClip), _detailData.m_bClear ? "clear" : "normal");
		
		// Pairs with the pop in _cbCloseDetail or in release. The close button is added after the
		// push, and the back key is bound to it.
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton(_detailClose);
		_detailBackkey	= new AndroidBackKey(this, 0);
		_detailBackkey.addBackKeyButton(_detailClose);

		_parent.addChild(detailWnd);
	
		_detailWnd	= new InStayOutClip(detailWnd);

		_detailWnd.startIn(
				delegate(InStayOutClip	p)
				{
					_detailClose.enable(true);
				}
			);
	}
	//! 開く演出が終わったらフェイズ終了
	private void _controlDetail()
	{
		// Returns to MAIN once the window reports m_bEnd, and MAIN's entry re-enables the list and
		// back button.
		if (_detailWnd.m_bEnd)
		{
			_setPhase(_PHASE.MAIN);
		}
	}

	//! 情報詳細を閉じる
	private void _cbCloseDetail(ButtonBase button, AsPoint pt)
	{
		ButtonManager.getInstance().pop();							//	先にボタン受付を殺す
		// _detailClose is set to null here, so release does not pop the button manager a second
		// time.
		if (_detailClose != null)
		{
			ButtonManager.getInstance().delButton(_detailClose, true);
			_detailClose	= null;
		}
		if (_detailBackkey != null)
		{
			_detailBackkey.release();
		}
		_detailBackkey	= null;
		// No callback is passed; _controlDetail polls m_bEnd instead.
		_detailWnd.startOut(null);
		return;
	}
	
	//! 終了演出
	private void _phaseClose()
	{
		_enable(false);
		ZnUtils.playLabel(_baseMc, "out");
	}
	//! 終了演出待ち
	private void _controlClose()
	{
		// END is reached only after the "out" animation hits its "end" label, and m_bEnd then
		// reads true.
		if (_baseMc.currentLabel == "end")
		{
			_setPhase(_PHASE.END);
		}
	}

	//! おわりのフェイズにいたり
	private void _phaseEnd()
	{
	}

	//! 操作受付(有効と終了を切り替える)
	private void	_enable(bool bEnable)
	{
		// Both parts are checked for null, because _enable can run in phases where they may not
		// have been built yet.
		if (_scrollView != null)
		{
			_scrollView.enable(bEnable);
		}
		if (_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}
	}
	//! フレーム遷移
	private enum _PHASE
	{
		NONE,
		LOAD,
		INIT,
		OPEN,
		MAIN,
		DETAIL,
		CLOSE,
		END
	}

	//////////////////////////////////////////////////////////////////////////
	//! 戻るボタンコールバック
	private void _cbBackButton(ButtonBase buttonbase, AsPoint pt)
	{
		// Reached from the back button or the back key; it starts the close animation.
		_setPhase(_PHASE.CLOSE);
	}

	//! 詳細ボタンコールバック
	private void _cbDetail(ProfileMissionData data)
	{
		// The mission must be stored before the phase change, because DETAIL's entry reads
		// _detailData.
		_detailData	= data;
		_setPhase(_PHASE.DETAIL);
	}
}


//! ミッション一覧アイテム定義
public class MissionListScrollItem : ScrollViewItemBase
{
	/// <summary>
	/// Pixel size passed to createPng for the reward icon.
	/// </summary>
	private	const		int				_ICON_SIZE		= 64;

	//! コールバック
	public	delegate	void			DetailButtonCallBack(ProfileMissionData item);

	//! アイテムサムネイル用画像
	private PngImageLoader					_icon;
	private MovieClip						_baseMc;
	private float							_height;
	private ProfileMissionData				_data;
	private ButtonBase						_detailBtn;
	private DetailButtonCallBack			_cbDetail;

	//!---------------------------------------------------------------------------
	//! コンストラクタ
	public MissionListScrollItem(ProfileMissionData data, DetailButtonCallBack cbDetail, float dummyHeight)
	{
		_data		= data;
		_cbDetail	= cbDetail;
		// Each item gets the measured height of the dummy row, so layout works before any real
		// clip exists.
		_height		= dummyHeight;
		// A null _baseMc marks the real clip as not yet built; _inRange checks it.
		_baseMc		= null;			//	まだ生成してないよ

		//	一時的に生成した有効なmcをセットしておく。ないとぬるぽになるので 有効でないとだめ
		construct(new MovieClip());
	}

	//! 高さを返す
	public float	m_height
	{
		get {return _height;}
	}

	//! 終了
	public override	void	release()
	{
		base.release();
		if (_icon != null)
		{
			_icon.release();
		}
		_icon															= null;
	}

	//!	生成
	protected override		void	_inRange()
	{
		base._inRange();
		// The real clip is built on the first entry into range. _baseMc is never reset to null
		// here, so later entries skip this block.
		if (_baseMc == null)
		{
			// Clears the placeholder drawing and children before the real clip is attached.
			_mc.graphics.clear();
			m_sprite.removeAllChildren();

			_baseMc														= ResourceManager.getInstance().createResource("ListBordItem", MissionList.m_swfFile);
			construct(_baseMc);

			TextControl.setText(_mc.getChildByTree("missionTextMc.textDt"),			_data.m_title);
			TextControl.setIdText(					_mc.getChildByTree("rewardTitleMc.textDt"),		2381);	//	報酬:

			_detailBtn													= new ButtonBase(_mc.getChildByTree("detailBtn"),		new ZnCallback.ButtonCallback(_cbDetailButton));
			_addButton(_detailBtn);

			string		name		= string.Empty;

			//	テクスチャを生成
			_icon														= _data.m_item.createPng(_ICON_SIZE);

			//	メーカー名、アイテム名を取得
			if ((_data.m_item.m_type == 1) || (_data.m_item.m_type == 5))
			{
				// Only item types 1 and 5 show a name; other types leave the name empty but still
				// show the count.
				name													= _data.m_item.getName(true);
			}
			TextControl.setText(_mc.getChildByTree("itemTextMc.textDt"),				name);
			TextControl.setText(_mc.getChildByTree("itemNumMc.textDt"),					_data.m_item.getNumName());

			//	アイテムイメージをテクスチャにする
			(_mc.getChildByName("itemNull") as MovieClip).addChild(_icon);

			//	完了状態切り替え
			ZnUtils.StopLabel((_baseMc.getChildByTree("selectBase.listSeatMc") as MovieClip), _data.m_bClear ? "clear" : "normal");
		}
		return;
	}

	//!	破棄
	protected override		void	_outOfRange()
	{
		base._outOfRange();
	}

	//!	高さを加味してバナーの横幅取得
	protected override		float	_getScrollSize()
	{
		return _height;
	}

	//! 詳細ボタンコールバック
	private void _cbDetailButton(ButtonBase btn, AsPoint pos)
	{
		_cbDetail(_data);
	}

	//!	操作受付エリア特殊設定 特殊な動かし方をするので
	protected override Rectangle	_getRect()
	{
		// The touch area is the sprite's bounds measured against the container from ProcessMain's
		// getPriority(1), with its height extended by the row height.
		Rectangle	rc				= AScomp.getRect(_baseSpr, ProcessMain.getInstance().getPriority(1));
		rc.height													+= _height;
		return	rc;
	}
	
	//!	タップ
	protected override		bool	_touch()
	{
		// Tapping anywhere on the row opens the detail window, the same as the detail button.
		_cbDetail(_data);

		return true;
	}
	
	//!	長押し
	protected override		bool	_longTouch()
	{
		// Long presses and touch-down are not consumed.
		return false;
	}

	//!	タップ
	protected override		bool	_touchDown()
	{
		return false;
	}
}

//! スクロールバー本体
public class MissionListScrollList : ScrollViewBase
{
	private const int								_SCROLL_REQUEST_LENGHT		= 50;		//	この位置から始まんねん(ちょっと左よせの時がある)

	//! コンストラクタ
	public MissionListScrollList(DisplayObjectContainer baseMc, MissionListScrollItem.DetailButtonCallBack cbDetail)
		: base(baseMc)
	{
		//	リストビューの変形ビュー作成
		MovieClip	maskMc								= (_baseMc.getChildByName("maskMc") as MovieClip);
		// Sets bilinear filtering on the list's mask texture.
		maskMc.setMaskTextureFilterMode(FilterMode.Bilinear);

		//	仮のクリップを使って高さを計算する
		MovieClip	mcDummy								= ResourceManager.getInstance().createResource("ListBordItem", MissionList.m_swfFile);

		// Creates one item per mission, in profile order. All items exist now, but each item's
		// clip is built only when it comes into range.
		foreach (ProfileMissionData data in ProfileSystem.getInstance().m_mission.m_aMissionData)
		{
			_addItem(new MissionListScrollItem(data, cbDetail, mcDummy.height));
		}

		// Refreshes the list once all items have been added.
		_updateItemList();
	}

	//! 終了
	public override		void release()
	{
		base.release();
	}

	//! 更新
	public override		void	control()
	{
		base.control();
	}
}
