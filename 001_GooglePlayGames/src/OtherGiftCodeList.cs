/*
 * Builds a gift-code submenu from the "otherGiftCodeMc" resource, with a close button and three
 * menu buttons. A small phase machine hands control either to a code-entry flow
 * (OtherGiftCodeMain) or to a result list (OtherRequestList). The owner calls open() to animate
 * the panel in, then calls control() every frame. control() drives whichever child is active and
 * also ticks the request list whenever it exists. While a child is active the menu buttons are
 * disabled and a flag blocks further presses; when the child reports closed, the buttons come back
 * and the phase returns to none. m_bClose turns true once the out-animation started by the close
 * button has finished.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
////////////////////////////////////////////////////////////////////////////////////
//
//  ギフトコード
//
////////////////////////////////////////////////////////////////////////////////////
public class OtherGiftCodeList
{
	//---------------------------------------------------------------------------------
	/*! @brief	シーケンス定義	*/
	//---------------------------------------------------------------------------------
	const int _PHASE_NONE              = 0;     /*!<  シーケンス:何もなし             */
	/// <summary>
	/// _phase starts at its default value 0, which equals _PHASE_NONE, so control() runs no
	/// phase-specific logic until a menu button sets a phase.
	/// </summary>
	const int _PHASE_INPUT             = 1;     /*!<  シーケンス:入力                 */
	const int _PHASE_RESULT_LIST       = 2;     /*!<  シーケンス:結果リストで表示     */
	const int _PHASE_CLOSE             = 99;    /*!<  シーケンス:クローズ             */

	//---------------------------------------------------------------------------------
	/*! @brief	ボタンの定義	*/
	//---------------------------------------------------------------------------------	
	const int _BUTTON_ITEM_CODE        = 1;     /*!<  ボタン:アイテムギフトコード      */
	/// <summary>
	/// These ids are stored on each menu button with setId in createMenuButton and read back
	/// through m_id in cbMenuButton to choose the action; the close button gets no id.
	/// </summary>
	const int _BUTTON_PRESENT_CODE     = 2;     /*!<  ボタン:プレゼントギフトコード    */
	const int _BUTTON_RESULT_LIST      = 3;     /*!<  ボタン:結果リスト               */

	//---------------------------------------------------------------------------------
	/*! @brief	変数宣言	*/
	//---------------------------------------------------------------------------------
	AndroidBackKey              _backkey;
	int                         _phase;
	MovieClip                   _baseMc;
	InStayOutClip               _isoMc;

	OtherGiftCodeMain           _codeMain;
	OtherRequestList            _requestList;
	ButtonBase                  _closeBtn;
	/// <summary>
	/// Holds the close button plus the three menu buttons, so setButtonEnable and release act on
	/// all four together.
	/// </summary>
	ArrayList                   _aButton;
	bool 						_bAddButton;
	/// <summary>
	/// _bInputOpen and _bRequestList are true while the code-entry flow or the result list is on
	/// screen; cbMenuButton ignores presses while either is set, and the control methods clear them
	/// when the child closes.
	/// </summary>
	bool                        _bInputOpen;
	bool                        _bRequestList;


	//-------------------------------------------------------
	/*! @brief      コンストラクタ
     *  コンストラクタ */
	//-------------------------------------------------------
	public OtherGiftCodeList( Sprite parent )
	{
		// ベースMC読み込み
		_baseMc = ResourceManager.getInstance().createResource("otherGiftCodeMc", OtherScrollMenu.FILE_PATH);
		// Animates the base clip in and out; its m_bStay state gates cbCloseButton and its m_bEnd
		// state backs the m_bClose property.
		_isoMc  = new InStayOutClip( _baseMc );

		parent.addChild(_baseMc);

		// Both child panels are created up front on the same parent and are only shown when
		// cbMenuButton calls their open methods.
		_codeMain    = new OtherGiftCodeMain( parent );
		_requestList = new OtherRequestList( parent );
		_aButton     = new ArrayList();

		TextControl.setIdText( _baseMc.getChildByTree("titleBarMc.titleMc.textDt"), 1802, false, true );

		//メニューボタン作成
		createMenuButton();
		// Buttons start disabled, so nothing responds until open() is called.
		setButtonEnable(false);

		// androidバック操作
		_backkey = new AndroidBackKey( this );
		// Registers the close button with the back-key handler created just above.
		_backkey.addBackKeyButton( _closeBtn );
	}

	//-------------------------------------------------------
	/*! @brief      破棄処理 */
	//-------------------------------------------------------
	public void release()
	{
		if( _backkey != null )
		{
			_backkey.release ();
		}
		_backkey = null;

		// Each button is removed from ButtonManager before it is released.
		foreach( ButtonBase btn in _aButton )
		{
			ButtonManager.getInstance().delButton(btn, true);
			btn.release();
		}
		
		_aButton = null;

		if(_codeMain != null)
		{
			_codeMain.release();
		}
		_codeMain = null;

		if(_requestList != null)
		{
			_requestList.release();
		}
		_requestList = null;
		if(_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc = null;
		if(_baseMc != null)
		{
			// Detaches the base clip from the parent it was added to in the constructor.
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;

	}

	//-------------------------------------------------------
	/*! @brief      開く処理 */
	//-------------------------------------------------------
	public void open()
	{
		setButtonEnable(true);
		_isoMc.startIn();
	}

	//-------------------------------------------------------
	/*! @brief      メイン更新処理 */
	//-------------------------------------------------------
	public void control()
	{
		//シーケンス毎の制御
		switch( _phase ){
		case _PHASE_INPUT:        controlInput();        break;
		case _PHASE_RESULT_LIST:  controlResultList();   break;
		}

		// The request list is ticked in every phase, not only the result-list phase.
		if(_requestList != null)
		{
			_requestList.control();
		}

	}

	//指示リストから戻ってきたかどうか
	public bool m_bClose
	{
		// Reflects only the panel's own out-animation started by cbCloseButton, not the state of
		// either child panel.
		get { return _isoMc.m_bEnd; }
	}

	//-------------------------------------------------------
	/*! @brief      シーケンス切り替え */
	//-------------------------------------------------------
	void setPhase( int phase )
	{
		// Setting the current phase again is ignored, so phaseInput and phaseResultList run only
		// on a real change; switching to _PHASE_NONE runs no initializer.
		if( _phase != phase )
		{
			_phase = phase;

			//切り替わった時の初期化
			switch( _phase )
			{
			case _PHASE_INPUT:        phaseInput();		 break;
			case _PHASE_RESULT_LIST:  phaseResultList(); break;
			}
		}
	}

	//-------------------------------------------------------
	/*! @brief      切り替わった時の初期化処理 */
	//-------------------------------------------------------
	// ギフトコード入力
	void phaseInput()
	{
		_bInputOpen = true;
		setButtonEnable(false);
	}
	// ギフトコード結果リスト
	void phaseResultList()
	{
		_bRequestList = true;
		setButtonEnable(false);
	}
	
	//-------------------------------------------------------
	/*! @brief      メイン処理 */
	//-------------------------------------------------------
	//　ギフトコード入力
	void controlInput()
	{
		if(_codeMain != null)
		{
			_codeMain.control();

			if(_bInputOpen)
			{
				// When the input flow reports closed and it sent a code, the request list is told
				// to receive again. Then the buttons and the grand menu, which OtherGiftCodeMain
				// disables on input, are re-enabled.
				if(_codeMain.m_bClose)
				{

					if(_codeMain.m_bInputRecieve)
					{
						//リクエストしたので再受信する
						_requestList._bResetRecieve();
					}
					_bInputOpen = false;
					setButtonEnable(true);
					ProcessMain.getInstance().m_grandmenu.enable(true);
					setPhase(_PHASE_NONE);
				}
			}
		}
		
	}
	//　ギフトコード結果リスト
	void controlResultList()
	{
		if(_requestList != null)
		{
			// When the result list closes, the flag is cleared and the buttons are re-enabled so
			// another menu choice can be made.
			if(_requestList.m_bClose)
			{
				 _bRequestList = false;
				setButtonEnable(true);
				setPhase( _PHASE_NONE);
			}
		}
	}

	//-------------------------------------------------------
	/*! @brief      ボタン生成 */
	//-------------------------------------------------------
	void createMenuButton()
	{
		//閉じるボタン
		_closeBtn = ButtonManager.getInstance().
						createButton(_baseMc.getChildByTree("titleBarMc.backBtn") as MovieClip,cbCloseButton  );
		TextControl.setIdText( _baseMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 3, false, true );
		_aButton.Add( _closeBtn );
		
		//メニューボタン
		ButtonBase btn;
		//アイテムギフトコード
		btn = ButtonManager.getInstance().createButton( _baseMc.getChildByName("mainBtn01Mc") as MovieClip, cbMenuButton );
		btn.setId( _BUTTON_ITEM_CODE );
		TextControl.setIdText( _baseMc.getChildByTree("mainBtn01Mc.textMc.textDt"), 514, false, true ); 
		_aButton.Add( btn );

		//パッケージギフトコード
		btn = ButtonManager.getInstance().createButton( _baseMc.getChildByName("mainBtn02Mc") as MovieClip, cbMenuButton );
		btn.setId( _BUTTON_PRESENT_CODE );
		TextControl.setIdText( _baseMc.getChildByTree("mainBtn02Mc.textMc.textDt"), 515, false, true );
		_aButton.Add( btn );

		// 結果リスト
		btn = ButtonManager.getInstance().createButton( _baseMc.getChildByName("mainBtn03Mc") as MovieClip, cbMenuButton );
		btn.setId( _BUTTON_RESULT_LIST );
		TextControl.setIdText( _baseMc.getChildByTree("mainBtn03Mc.textMc.textDt"), 516, false, true );
		_aButton.Add( btn );
	}

	//ボタン有効状態
	void setButtonEnable( bool enable )
	{
		foreach( ButtonBase btn in _aButton )
		{
			btn.enable( enable );
		}
	}

	//-------------------------------------------------------
	/*! @brief      ボタンコールバック */
	//-------------------------------------------------------
	//メニュボタンを押した時
	void cbMenuButton(ButtonBase btn,AsPoint po)
	{
		// Keeps a second child from opening while one is already active.
		if(!_bInputOpen && !_bRequestList)
		{
			switch(btn.m_id)
			{
				// Both code buttons share one OtherGiftCodeMain. The code type passed to open
				// decides later whether the text is validated and sent as a half-width code, or
				// converted to full-width and sent as a keyword.
				case _BUTTON_ITEM_CODE:
					_codeMain.open(OtherGiftCodeMain._CEREAL_CODE);
					setPhase( _PHASE_INPUT );
					break;
				case _BUTTON_PRESENT_CODE: 
					_codeMain.open(OtherGiftCodeMain._PRESENT_CODE);
					setPhase( _PHASE_INPUT );
					break;
				case _BUTTON_RESULT_LIST: 
					_requestList.open();
					setPhase( _PHASE_RESULT_LIST );
					break;
			}
		}
	}


	//閉じるボタンを押した時
	void cbCloseButton(ButtonBase btn,AsPoint pos)
	{
		// Closing is accepted only while the clip is in its stay state, so presses during the in-
		// or out-animation are ignored.
		if(_isoMc != null && !_isoMc.m_bStay)
		{
			return;
		}

		setButtonEnable(false);
		// Once this out-animation ends, m_bClose becomes true for the owner.
		_isoMc.startOut();
	}
}
