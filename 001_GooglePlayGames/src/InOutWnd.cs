/*
 * Drives a movie-clip window through in, stay and out animations and turns its clip buttons into
 * choices. Open copies the button info and plays "in". Control, called repeatedly by the owner,
 * waits for the "stay" label and then builds buttons on a pushed ButtonManager layer. Close
 * releases the buttons, popping that layer, and plays "out". Control then hides the clip at "end",
 * returns to the none step and fires the close callback once. A click records the matching entry's
 * id in selectedBtnId and calls the decide callback. Closing after a decision is left to the
 * caller.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.swf;
using pumpkin.geom;
using pumpkin.display;

public class InOutWnd
{
	public delegate void		CallbackFunc( InOutWnd wnd );
	public delegate UnityEngine.Object	Close_cbClosedCallback( InOutWnd target );

	/// <summary>
	/// _STEP_NONE means closed; every other step counts as open, including the closing animation.
	/// </summary>
	protected const int			_STEP_NONE	= 0;
	protected const int			_STEP_OPEN	= 2;
	protected const int			_STEP_STAY	= 3;
	protected const int			_STEP_CLOSE	= 4;

	protected MovieClip			_wndMc;
	protected int				_sStep;

	protected ArrayList			_aBtnClipInfo;
	protected ArrayList			_aBtn;

	protected CallbackFunc		_cbOpen;
	protected CallbackFunc		_cbClose;

	protected CallbackFunc		_cbDecide;
	protected int				_selectedBtnId;



	//====================
	// コンストラクタ
	//====================
	public InOutWnd( MovieClip wndMc )
	{
		_wndMc = wndMc;
		_wndMc.visible = false;
	}


	//====================
	// リリース処理
	//====================
	public void Release()
	{
		// Only buttons and the clip reference are dropped; the step is left as is.
		_ReleaseBtn();
		_wndMc = null;
	}


	//====================
	// 選択されたボタンID
	//====================
	public int selectedBtnId
	{
		get
		{
			return _selectedBtnId;
		}
	}


	//====================
	// 開いているかどうかを判定する
	//====================
	public bool IsOpen()
	{
		return ( _sStep != _STEP_NONE );
	}


	//====================
	// 閉じているかどうかを判定する
	//====================
	public bool IsClose()
	{
		return ( _sStep == _STEP_NONE );
	}


	//====================
	// ウィンドウを開く
	// パラメータ：	ボタン情報リスト、決定時コールバック
	//====================
	public void Open( ArrayList aBtnClipInfo=null, CallbackFunc cbDecide=null )
	{
		// The open callback is reset on every Open, so one left from an earlier open cannot fire.
		_cbOpen = null;
		_cbDecide = cbDecide;

		_aBtnClipInfo = new ArrayList();
		if ( aBtnClipInfo != null )
		{
			foreach( BtnClipInfo info in aBtnClipInfo )
			{
				if ( info != null )
				{
					// Null entries are skipped, so index i here matches index i of _aBtn built
					// from this list.
					_aBtnClipInfo.Add( info.Clone() );
				}
			}
		}

		_Step( _STEP_OPEN );
	}


	//====================
	// ウィンドウを閉じる
	// パラメータ：	クローズ時コールバック
	// 備考		：なし
	//====================
	public void Close( CallbackFunc cbClose=null )
	{
		_cbClose = cbClose;
		_Step( _STEP_CLOSE );
	}


	//====================
	// 更新処理。
	// 戻り値	：	true = コントロール、false = コントロールしない
	//====================
	public bool Control()
	{
		switch( _sStep )
		{
			case _STEP_OPEN		: _ControlOpen();			break;
			case _STEP_STAY		: _ControlStay();			break;
			case _STEP_CLOSE	: _ControlClose();			break;
		}

		// Always returns true, whatever the step.
		return true;
	}


	//====================================================================================
	// 以下、内部処理
	//====================================================================================

	//====================
	// ステップ切り替え
	//====================
	protected void _Step( int sStep )
	{
		// The step is stored before its entry handler runs, so the handler sees the new step.
		_sStep = sStep;
		switch( _sStep )
		{
			case _STEP_OPEN		: _StepOpen();			break;
			case _STEP_STAY		: _StepStay();			break;
			case _STEP_CLOSE	: _StepClose();			break;
		}
	}


	//====================
	// [ステップ]開く
	//====================
	protected void _StepOpen()
	{
		_wndMc.visible = true;
		ZnUtils.playLabel( _wndMc, "in" );
	}

	//====================
	// [コントロール]開く
	//====================
	protected void _ControlOpen()
	{
		if ( _wndMc.currentLabel == "stay" )
		{
			// The step changes before the callback runs, so the callback may safely call Close.
			_Step( _STEP_STAY );

			if ( _cbOpen != null )
			{
				CallbackFunc cb = _cbOpen;
				_cbOpen = null;
				cb( this );
			}
		}
	}


	//====================
	// [ステップ]静止
	//====================
	protected void _StepStay()
	{
		_CreateBtn();
	}

	//====================
	// [コントロール]静止
	//====================
	protected void _ControlStay()
	{
	}


	//====================
	// ボタン作成
	//====================
	protected void _CreateBtn()
	{
		_ReleaseBtn();

		if ( _aBtnClipInfo != null && _aBtnClipInfo.Count > 0 ) {
			// The push happens only when buttons exist, and _ReleaseBtn pops only when _aBtn is
			// non-null, keeping push and pop paired.
			ButtonManager.getInstance().push();
			int length = _aBtnClipInfo.Count;
			_aBtn = new ArrayList();
			for( int i=0; i<length; i++ ) {
				BtnClipInfo info = _aBtnClipInfo[i] as BtnClipInfo;
				ButtonBase btn = new ButtonBase( info.mc, this._cbClickBtn );
					ButtonManager.getInstance().addButton( btn, 0, false );
				_aBtn.Add( btn );
			}
			// -1 means no choice yet; it is reset each time buttons are built.
			_selectedBtnId = -1;
		}
	}

	//====================
	// ボタンリリース
	//====================
	protected void _ReleaseBtn()
	{
		if ( _aBtn != null ) {
			foreach( ButtonBase btn in _aBtn )
			{
				ButtonManager.getInstance().delButton( btn, true );
			}
			_aBtn = null;
			ButtonManager.getInstance().pop();
		}
	}

	//====================
	// ボタンクリック
	//====================
	protected void _cbClickBtn( ButtonBase btn, AsPoint pos )
	{
		// どのボタンを押したかを判別
		int length = _aBtn.Count;
		for( int i=0; i<length; i++ ) {
			if ( _aBtn[i] == btn ) {
				// Buttons are matched by reference, and the same index gives the clip info id.
				_selectedBtnId = ( _aBtnClipInfo[i] as BtnClipInfo ).id;
				break;
			}
		}

		if ( _cbDecide != null ) {
			_cbDecide( this );
		}
	}


	//====================
	// [ステップ]閉じる
	//====================
	protected void _StepClose()
	{
		// Buttons go before the out animation, so nothing can be clicked while closing.
		_ReleaseBtn();

		ZnUtils.playLabel( _wndMc, "out" );
	}

	//====================
	// [コントロール]閉じる
	//====================
	protected void _ControlClose()
	{
		if ( _wndMc.currentLabel == "end" )
		{
			_wndMc.visible = false;
			_Step( _STEP_NONE );

			if ( _cbClose != null )
			{
				CallbackFunc cb = _cbClose;
				_cbClose = null;
				cb( this );
			}
		}
	}
}
