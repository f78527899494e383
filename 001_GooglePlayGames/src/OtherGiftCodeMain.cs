/*
 * Runs the gift-code entry flow for one code type at a time. open() records the type and starts an
 * input phase that creates an OtherInputCode, which control() polls every frame. A confirmed,
 * non-empty entry moves to a request phase that sends the text through a fresh PresentManager.
 * That phase polls the result and shows a CharaWnd with a success or failure message. After the
 * window closes, success ends the flow and failure returns to input. The owner reads m_bClose to
 * learn the flow ended and m_bInputRecieve to learn whether anything was sent; re-enabling the
 * grand menu is left to the owner.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using System.Text.RegularExpressions;
////////////////////////////////////////////////////////////////////////////////////
//
//  ギフト入力メイン
//
////////////////////////////////////////////////////////////////////////////////////
public class OtherGiftCodeMain
{
	//---------------------------------------------------------------------------------
	/*! @brief	シーケンス定義	*/
	//---------------------------------------------------------------------------------
	const int _PHASE_NONE 			     = 0;	/*!<  シーケンス:何もなし			*/
	/// <summary>
	/// _PHASE_NONE is both the starting state and the state after finishing; in it, control() only
	/// ticks whatever child objects still exist.
	/// </summary>
	const int _PHASE_INPUT               = 1;    /*!<  シーケンス:入力               */
	const int _PHASE_CODE_REQUEST        = 2;    /*!<  シーケンス:ギフトコード送信   */
	const int _PHASE_INPUT_ERROR         = 3;    /*!<  シーケンス:入力時のエラー     */
	const int _PHASE_CLOSE               = 99;   /*!<  シーケンス:クローズ           */

	//---------------------------------------------------------------------------------
	/*! @brief	変数宣言	*/
	//---------------------------------------------------------------------------------
	Sprite              _parent;
	int                 _phase;
	int                 _codeType;
	int                 _resultId;
	bool                _bClose;
	/// <summary>
	/// Set as soon as phaseCodeRequest runs and cleared by open(). Because it is set before
	/// validation, it is also true when a code is rejected locally.
	/// </summary>
	bool                _bInputRecieve;

	PresentManager      _presentManager;
	CharaWnd            _charaWnd;
	OtherInputCode      _inputCode;
	
	//　バインド
    protected PresentInfo       _resultInfo;

	//ギフト種類
	public static int _CEREAL_CODE  = 1;      //素材ギフト
	public static int _PRESENT_CODE = 2;      //プレゼント


	//------------------------------------------------------
	/*! @brief        コンストラクタ処理 */
	//------------------------------------------------------	
 	public OtherGiftCodeMain( Sprite parent)
    {
        _parent = parent;
    }

	/// <summary>
	/// Shared screen position for every CharaWnd this class creates, using CharaWnd's constant
	/// horizontally and 568 vertically.
	/// </summary>
	protected static AsPoint	_CHAR_WND_POS = new AsPoint( AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), AScomp.toFloat(568) );

    //-------------------------------------------------------
    /*! @brief      解放処理 */
    //-------------------------------------------------------
	public void release()
	{
		if( _inputCode != null )
		{
			_inputCode.release();
		}
		_inputCode = null;


		if(_charaWnd != null)
		{
			_charaWnd.release();
		}
		_charaWnd = null;

		if(_presentManager != null)
		{
			_presentManager.release();
		}
		_presentManager = null;
	}

	//-------------------------------------------------------
	/*! @brief      開く処理 */
	//-------------------------------------------------------
	public void open(int codeType)
	{
		_codeType = codeType;

		// Both flags are reset so a new session starts neither closed nor marked as sent.
		_bClose = false;
		_bInputRecieve = false;
		setPhase(_PHASE_INPUT);
	}
	
	//-------------------------------------------------------
	/*! @brief      メイン更新処理 */
	//-------------------------------------------------------
	public void control()
	{

		//シーケンス毎の制御
		switch( _phase ){
		case _PHASE_INPUT:                 controlInput();             break;
		case _PHASE_CODE_REQUEST:          controlCodeRequest();        break;
		case _PHASE_INPUT_ERROR:           controlInputerror();         break;
		}


		// Children are ticked after the phase logic, so a window created this frame is updated in
		// the same frame; each is ticked only while non-null.
		if(_inputCode != null)
		{
			_inputCode.control();
		}
		
		if( _charaWnd != null )
		{
			_charaWnd.control();

		}
		
	}

	//-------------------------------------------------------
	/*! @brief      プロパティ */
	//-------------------------------------------------------
	//メイン処理が終わったかどうか
	public bool m_bClose
	{
		get{return _bClose;}
	}
	//メイン処理でコード入力を通信したかどうか
	public bool m_bInputRecieve
	{
		get{return _bInputRecieve;}
	}

	//-------------------------------------------------------
	/*! @brief      シーケンス切り替え */
	//-------------------------------------------------------
	void setPhase( int phase )
	{
		if( _phase != phase )
		{
			_phase = phase;
			
			//切り替わった時の初期化
			switch( _phase )
			{
			case _PHASE_INPUT:                   phaseInput();                 break;
			case _PHASE_CODE_REQUEST:            phaseCodeRequest();		   break;
			case _PHASE_INPUT_ERROR:             phaseInputError();            break;
			}
		}
	}
	
	//-------------------------------------------------------
	/*! @brief      切り替わった時の初期化処理 */
	//-------------------------------------------------------
	// コード入力
	void phaseInput()
	{
		// Any previous input field is released first, and the new one gets an empty initial
		// string, so returning here after an error starts fresh.
		if( _inputCode != null )
		{
			_inputCode.release();
			_inputCode = null;
		}
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_inputCode = new OtherInputCode(_parent, string.Empty, _codeType);
	}

	// ギフトコードが入力されたコードを送る
	void phaseCodeRequest()
	{
		string password = string.Empty;

		// A new PresentManager is made for every send, releasing the previous one, so
		// isReadySendCode reports on this latest request only.
		if(_presentManager != null)
		{
			_presentManager.release();
			_presentManager = null;
		}

		_presentManager = new PresentManager();
		_bInputRecieve = true;

		if(_codeType == _CEREAL_CODE)
		{
			bool error = errorCheck();

			// errorCheck returns true when every character is alphanumeric, and true leads to the
			// send. On false, openInputError switches the phase to _PHASE_INPUT_ERROR from inside
			// this initializer, replacing the request phase just set, so controlCodeRequest never
			// runs for a rejected code.
			if(error)
			{
				password = ZnUtils.str2hankaku(_inputCode.m_inputText);
				_presentManager.sendCode(password);
			}
			else
			{
				// エラー表示
				openInputError(519);
			}
		}
		else
		{
			// Other code types skip validation and are converted to full-width before sendKeyword.
			password = ZnUtils.str2zenkaku(_inputCode.m_inputText);
			_presentManager.sendKeyword( password );
		}
	}

	//-------------------------------------------------------
	/*! @brief      メイン処理 */
	//-------------------------------------------------------
	//　ギフトコード入力
	void controlInput()
	{
		// Cancel or empty text ends the flow without sending; otherwise the request phase starts.
		// The field is released only after setPhase because phaseCodeRequest still reads its
		// m_inputText.
		if(_inputCode.m_bEnd)
		{
			if(_inputCode.m_bCancel || _inputCode.m_inputText.Length == 0)
			{
				_bClose = true;
				setPhase( _PHASE_NONE );
			}
			else
			{
				setPhase( _PHASE_CODE_REQUEST);
			}

			_inputCode.release();
			_inputCode = null;
		}
	}

	//　ギフトコードの結果報告
	void controlCodeRequest()
	{
		string revMes = string.Empty;
		// Polled every frame, even while the window is open, so the same value decides what
		// happens once the window closes.
		int result = _presentManager.isReadySendCode();

		// With no window yet: busy keeps waiting; success shows message 520 filled with the
		// present's name; each of the five failure codes picks its own message and they share one
		// window. Any other result creates nothing, so polling continues next frame.
		if(_charaWnd == null)
		{
			if(result == PresentManager.RESULT_BUSY)
			{
				return;
			}
			//成功
			else if(result == PresentManager.RESULT_SUCCESS)
			{
				PresentInfo info = _presentManager.getInfo();
				ArrayList message = new ArrayList();
				string work = MessageManager.getInstance().getMessage(520);
				message.Add(Printf.printf(work,info.m_name));
				 _charaWnd = new CharaWnd( 0, 745, null );
                _charaWnd.setParentAndPos( _parent, _CHAR_WND_POS );
				_charaWnd.setMessage( message, 2, _cbOkCharaWnd );
			}
			// 失敗
			else if(result == PresentManager.RESULT_FAILED)
			{
				revMes = MessageManager.getInstance().getMessage(521);
			}
			// 期限切れ
			else if(result == PresentManager.RESULT_FAILED_EXPIRE)
			{
				revMes = MessageManager.getInstance().getMessage(525);
			}
			else if(result == PresentManager.RESULT_FAILED_EARLY_TIME_ENTRY)
			{
				revMes = MessageManager.getInstance().getMessage(523);
			}
			else if(result == PresentManager.RESULT_FAILED_INPUT_LIMIT)
			{
				revMes = MessageManager.getInstance().getMessage(524);
			}
			else if(result == PresentManager.RESULT_FAILED_OVER_CERTAIN_PERIOD)
			{
				revMes = MessageManager.getInstance().getMessage(526);
			}

			if(result == PresentManager.RESULT_FAILED || 
				result == PresentManager.RESULT_FAILED_EXPIRE ||
				result == PresentManager.RESULT_FAILED_EARLY_TIME_ENTRY ||
				result == PresentManager.RESULT_FAILED_INPUT_LIMIT ||
				result == PresentManager.RESULT_FAILED_OVER_CERTAIN_PERIOD
				)
			{
				_charaWnd = new CharaWnd( 0, 745, null );
				_charaWnd.setParentAndPos( _parent, _CHAR_WND_POS );
				_charaWnd.setMessage( new ArrayList(){revMes}, 2, _cbOkCharaWnd );
			}

		}
		else if(_charaWnd != null && _charaWnd.isClosed() )
		{
			_charaWnd.release();
			_charaWnd = null;

			if(result == PresentManager.RESULT_SUCCESS)
			{
				_bClose = true;
				setPhase( _PHASE_NONE );
			}
			else if(result == PresentManager.RESULT_FAILED || 
				    result == PresentManager.RESULT_FAILED_EXPIRE ||
					result == PresentManager.RESULT_FAILED_EARLY_TIME_ENTRY ||
					result == PresentManager.RESULT_FAILED_INPUT_LIMIT ||
					result == PresentManager.RESULT_FAILED_OVER_CERTAIN_PERIOD
					)
			{
				setPhase( _PHASE_INPUT );
			}
		}
    }
	/// <summary>
	/// Shows the given message in a CharaWnd and enters the error phase, where controlInputerror
	/// waits for it to close.
	/// </summary>
	void openInputError(int messageId)
	{
		string messageStr = MessageManager.getInstance().getMessage( messageId );
		_charaWnd = new CharaWnd( 0, 745, null );
		_charaWnd.setParentAndPos( _parent, _CHAR_WND_POS );
		_charaWnd.setMessage( new ArrayList(){messageStr}, 2, _cbOkCharaWnd );

		setPhase( _PHASE_INPUT_ERROR );
	}
	void phaseInputError()
	{
	}
	
	/// <summary>
	/// Waits for the error window to close, then returns to input, which builds a new empty input
	/// field.
	/// </summary>
	void controlInputerror()
	{
		if(_charaWnd != null && _charaWnd.isClosed() )
		{
			_charaWnd.release();
			_charaWnd = null;
			setPhase( _PHASE_INPUT );
		}
	}

	//入力できる文字列
	bool errorCheck()
	{
		// The text is converted to half-width first, so full-width digits and letters also pass;
		// an empty string skips the loop and returns true.
		bool error = true;

		string work = ZnUtils.str2hankaku(AScomp.toString(_inputCode.m_inputText.Clone()));

		//1文字づつ検査
		for(int i = 0; i < work.Length; i++)
		{
			string mozi = AScomp.toString(work[i]);
			// Each single character is matched against ASCII digits and letters, and the first
			// mismatch returns false. Example: "AB12" returns true, while "AB-12" returns false at
			// '-'.
			Regex regex = new Regex(@"^[0-9a-zA-Z]+$");
			if(!regex.IsMatch(mozi))
			{
				error = false;
				return error;
			}
		}
		return error;
	}

    //-------------------------------------------------------
    /*! @brief      コールバック */
    //-------------------------------------------------------
    //OKボタン
    void _cbOkCharaWnd( CharaWnd instance )
    {
        // OK callback for every CharaWnd here; closing the window is what the control methods
        // detect through isClosed().
        instance.close(null); ///< ウィンドウを閉じる
    }
}
