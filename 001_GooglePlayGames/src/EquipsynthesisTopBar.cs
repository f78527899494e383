/*
 * Builds a title bar from the "titleBarMc" resource under the given parent and wraps it in an
 * InStayOutClip that plays its in and out animations. The back button and the Android back key
 * both lead to the caller's callback. The button stays disabled from construction until open, and
 * close disables it again. release undoes the constructor's registrations and detaches the clip.
 */
using pumpkin.display;
using UnityEngine;

public class EquipsynthesisTopBar
{
	private AndroidBackKey		 _backkey;
	private MovieClip			 _baseMc	= null;
	private InStayOutClip		 _isoMc		= null;
	private ButtonBase			 _backBtn;

	/** 戻るボタンを押された際のコールバック */
	private ZnCallback.DefaultCallback	_cbBackButton		= null;

	//------------------------------------------------------
	/** イベント素材を利用したHeaderBarを作成します */
	//------------------------------------------------------
	public EquipsynthesisTopBar(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbBackButtonFunction)
	{
		// モーションを取得
		_baseMc		= ResourceManager.getInstance().createResource("titleBarMc", EquipSynthesizeMain.fileName);
		parent.addChild(_baseMc);
		_isoMc		= new InStayOutClip(_baseMc, false);
		
		// ボタンオブジェクト取得
		_backBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("titleMc.backBtn"),
			new ZnCallback.ButtonCallback(cbBackButton));

		// Disabled until open runs, so the button cannot fire during construction or before the
		// in-animation starts.
		setEnable(false);

		// メッセージのセット
		TextControl.setIdText(_baseMc.getChildByTree("titleMc.titleMc.textDt"), 1984, false, true);
		TextControl.setIdText(_baseMc.getChildByTree("titleMc.backBtn.textMc.textDt"),  3, false, true);		// もどる

		setBackBtntextById(3);
		//戻るの時のContinueの位置修正用
		ProcessMain.getInstance().openStatusBar(_baseMc.getChildByTree("titleMc"));
		// バックボタン割り当て
		_cbBackButton = cbBackButtonFunction;
		// The on-screen back button is registered with the back key handler, so the hardware key
		// reaches the same button.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
	}
	//------------------------------------------------------
	/** 開放する場合はこのRelaese関数を呼ぶ */
	//------------------------------------------------------
	public void release()
	{
		if (_backkey != null) { _backkey.release(); }
		_backkey = null;
		// Balances the openStatusBar call made in the constructor.
		ProcessMain.getInstance().closeStatusBar();
		// ボタン破棄
		if (_backBtn != null) { ButtonManager.getInstance().delButton(_backBtn); _backBtn = null; }
		if (_isoMc != null) { _isoMc.release(); }
		_isoMc = null;
		if (_baseMc != null && _baseMc.parent != null) { _baseMc.parent.removeChild(_baseMc); }
		_baseMc = null;
	}

	//------------------------------------------------------
	/**
	 * イベント素材を利用したHeaderBarを表示を有効化/無効化します
	 */
	//------------------------------------------------------
	public void setEnable(bool bEnable)
	{
		if (_backBtn != null) { _backBtn.enable(bEnable); }
	}
	//------------------------------------------------------
	/**
	 * HeaderBarを初回に表示開始/演出します.
	 */
	//------------------------------------------------------
	public void open()
	{
		// Starts the in-animation and enables the button in the same step.
		_isoMc.startIn(null,false);
		setEnable(true);
	}
	//------------------------------------------------------
	/**
	 * HeaderBarを非表示開始/演出します.
	 */
	//------------------------------------------------------
	public void close()
	{
		_isoMc.startOut(null,false);
		setEnable(false);
	}
	//------------------------------------------------------
	/**
	 * 戻るボタンのテキストを変更
	 */
	//------------------------------------------------------
	public void setBackBtntextById(int msgId)
	{
		if(_backBtn != null)
		{
			TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"),  msgId, false, true);
		}
	}
	//------------------------------------------------------
	/**
	 * タイトルバー演出クリップのentMCを取得 
	 */
	//------------------------------------------------------
	public bool		m_bEnd
	{
		// Reads the InStayOutClip flags; both properties fail once release has cleared _isoMc.
		get { return _isoMc.m_bEnd; }
	}

	//------------------------------------------------------
	/**
	 * タイトルバー演出クリップのstayMCを取得 
	 */
	//------------------------------------------------------
	public bool		m_bStay
	{
		get { return _isoMc.m_bStay; }
	}
	//------------------------------------------------------
	/**
	 * 戻るボタンの座標を取得 
	 */
	//------------------------------------------------------
	public AsPoint getBackButtonCenterPos()
	{
		// Global top-left of the button plus half its size, e.g. corner (40, 10) and size 120 x 60
		// give (100, 40); needs _backBtn, so not valid after release.
		AsPoint pos = new AsPoint(_backBtn.getMc().localToGlobal(new Vector2()));
		pos.x += _backBtn.getMc().width / 2;
		pos.y += _backBtn.getMc().height / 2;
		
		return pos;
	}

	//------------------------------------------------------
	/** 戻るボタン押下時のコールバック */
	//------------------------------------------------------
	private void cbBackButton(ButtonBase btn, AsPoint pos)
	{
		// A null callback makes a press do nothing.
		if (_cbBackButton != null)
		{
			_cbBackButton();
		}
	}
	
}
