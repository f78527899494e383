/*
 * Wraps a CharaWnd built with (0, 745) so an area can show messages for a character with one call.
 * openMessages picks the character, parent, window position and style, then hands the messages to
 * the window along with a click handler. The click and end-of-message callbacks are one-shot: each
 * fires once and is cleared, so callers set them again for each message. The end callback is only
 * checked inside control.
 */
using System;
using System.Collections;

using pumpkin.display;


/**
 * エリア上方向けキャラ表示用
 */
public class AreaCharWnd
{
	public const int WINDOW_NORMAL				= 0;	//透過ウィンドウ
	public const int WINDOW_MINI				= 1;	//ミニウィンドウ
	protected const float YESNO_WND_X    		= 700;
	protected const float YESNO_WND_Y    		= -60;

	//キャラクタ描画用
	private CharaWnd _charWnd;

	//何をしても入れ替えない場合はここで親はここになる。
	//入れ替える場合はopen時に引数指定してもらってそれを使用する。
	DisplayObjectContainer _parent;

	ZnCallback.DefaultCallback _cbClick;		//何かが押されたときに呼ばれる
	ZnCallback.DefaultCallback _cbEndMessage;

	public AreaCharWnd(DisplayObjectContainer parent)
	{
		//AreaCharWndは勝手に745ってしている。
		_charWnd = new CharaWnd(0, 745);
		_parent = parent;
	}

	public CharaWnd m_charWnd		{ get { return _charWnd; } }
	public bool m_bMessageWait		{ set { _charWnd.m_bMessageWait = value; } }
	public bool m_bWindowOpenAnimetionSkip { set { _charWnd.m_bWindowOpenAnimetionSkip = value; } }

	/*------------------------------------------------------------
	解放
	*/
	public void release()
	{
		_charWnd.release();
		// After release the wrapped window is null, so no other member may be called on this
		// object afterwards.
		_charWnd = null;
	}


	/*------------------------------------------------------------
	制御
	*/
	public void control()
	{
		_charWnd.control();

		// Fires the end callback on the first control call in which the window reports open, then
		// clears it so it runs once.
		if (_charWnd.m_bOpened && _cbEndMessage != null)
		{
			_cbEndMessage();
			_cbEndMessage = null;
		}
	}


	/*------------------------------------------------------------
	テキスト開始
	引数
		msg		表示するテキスト
		chaId	キャラクタId
		bClose	押下時にウィンドウを閉じるかどうかのフラグ
	*/
	public void open(String msg, int chaId, int buttonType, int windowType = 0, bool bClose = true, DisplayObjectContainer parent = null)
	{
		openMessages(new ArrayList(new String[] { msg }), chaId, buttonType, windowType, bClose, parent);
	}
	public void openMessages(ArrayList aMsg, int chaId, int buttonType, int windowType = 0, bool bClose = true, DisplayObjectContainer parent = null)
	{
		_charWnd.changeCharacter(chaId);

		// A parent passed here overrides the constructor's parent for this call only. WINDOW_MINI
		// uses the fixed point (512, 350) and style 1. Any other windowType, WINDOW_NORMAL
		// included, takes the default position and style 0.
		var parentMc = parent != null ? parent : _parent;
		switch (windowType)
		{
		case WINDOW_MINI:
			var pos = new AsPoint(512, 350);
			_charWnd.setParentAndPos(parentMc, pos);
			_charWnd.changeWindow(1);
			break;
		default:
			pos = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568);
			_charWnd.setParentAndPos(parentMc, pos);
			_charWnd.changeWindow(0);
			break;
		}

		ZnCallback.CharWndCallback cb = null;
		// With bClose the window is closed before the click callback runs. Otherwise it stays open
		// and only the callback fires.
		if (bClose)
		{
			cb = (CharaWnd wnd) =>
			{
				_charWnd.close(null);
				if (_cbClick != null)
				{
					_cbClick();
					_cbClick = null;
				}
			};
		}
		else
		{
			cb = (CharaWnd wnd) =>
			{
				if (_cbClick != null)
				{
					_cbClick();
					_cbClick = null;
				}
			};
		}

		_charWnd.setMessage(aMsg, buttonType, cb, false);
	}

	public void setCallEndMassage(ZnCallback.DefaultCallback cbEnd)
	{
		_cbEndMessage = cbEnd;
	}

	/*------------------------------------------------------
	 *閉じる
	 */
	public void close(ZnCallback.CharWndCallback cbClose = null)
	{
		_charWnd.close(cbClose);
	}

	/*------------------------------------------------------
	 * ボタン押したか調べる
	 */
	public int getSelectId()
	{
		return _charWnd.selectedBtnId;
	}

	/*-----------------------------------------------------
	 * すべて読みおわってたら
	 */
	public bool isClosed()
	{
		return _charWnd.isClosed();
	}

	/*-----------------------------------------------------
	 * ダイアログ開いてるか
	 */
	public bool isInput()
	{
		return _charWnd.isInput();
	}

	/*
	 *なにかクリックしたときに行う処理セット
	 */
	public void setClickCallback(ZnCallback.DefaultCallback cbClick)
	{
		_cbClick = cbClick;
	}


	//----------------------------------------------------------------
	//	レアリティ演出
	
	public void enableSe(bool bEnable)
	{
		_charWnd.enableSe(bEnable);
	}
	
	public void setAlign(int align)
	{
		_charWnd.setAlign(align);
	}
}
