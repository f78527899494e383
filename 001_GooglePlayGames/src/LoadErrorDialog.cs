/*
 * Shows a load-error dialog from an SWF resource on the error priority layer, playing its "in"
 * animation with the given message. The constructor raises input to the load-error level and
 * creates a dedicated button manager. When ProfileSystem's m_bNetRetryCancelToTitle is set, one
 * centre button labelled with text 2098 returns to the title. The click handler removes the
 * button, ends the input level, releases the dialog and calls gotoTitle. release ends the input
 * level only while _inputLevelActive is true, so the click path and a later release do not end it
 * twice.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

// ロードエラー用、エラーダイアログ
public class LoadErrorDialog
{

	/*------------------------------------------------------------------*/

	// コンストラクタ
	public LoadErrorDialog( string message )
	{
		//----------------------
		// 入力スタート
		//----------------------
		InputManager inputManager = InputManager.getInstance();
		// Raises input to the load-error level. The title button's click handler or release()
		// ends this level.
		inputManager.startTypeLevel( (int)InputManager.INPUT_TYPE.LOAD_ERROR_WINDOW );
		_buttonManager = new ButtonManager();
		_buttonManager.initialize( (int)InputManager.INPUT_TYPE.LOAD_ERROR_WINDOW );
		// ボタンマネージャからのボタンタッチを制限するかどうかのフラグ
		_buttonManager.enable(true);

		//----------------------
		// サブステップ
		//----------------------

		Sprite wnd = ProcessMain.getInstance().getPriority( (int)ProcessMain.PRIORITY.ERROR );

		_wndMc = ResourceManager.getInstance().createResource("ErrorDialogLightMc","UserInterface/UI_ErrorDialog.swf");

		wnd.addChild(_wndMc);

		// All three buttons start hidden. Only the centre one can be shown, so without the flag
		// the dialog has no button and stays until release.
		_wndMc.getChildByTree( "windowMc.buttonLMc" ).visible = false;
		_wndMc.getChildByTree( "windowMc.buttonRMc" ).visible = false;
		_wndMc.getChildByTree( "windowMc.buttonCMc" ).visible = false;

		if( ProfileSystem.getInstance().m_bNetRetryCancelToTitle == true )
		{
			_wndMc.getChildByTree( "windowMc.buttonCMc" ).visible = true;

			TextControl.setIdText( _wndMc.getChildByTree( "windowMc.buttonCMc.textMc.textDt" ), 2098, false, true );

			_titleButton = new ButtonBase(
				_wndMc.getChildByTree( "windowMc.buttonCMc" ),
				this._cbClick
			);
			_buttonManager.addButton( _titleButton, (int)ButtonManager.BUTTON_PRIORITY.DEFAULT, false );
		}

		// メッセージを変更する
		TextControl.setText( _wndMc.getChildByTree( "windowMc.messageMc.textDt" ), message, false, true, null );

		ZnUtils.playLabel( _wndMc, "in" );
	}

	public void release()
	{
		// The level is ended at most once, whichever path gets here first.
		if( _inputLevelActive )
		{
			InputManager.getInstance().endTypeLevel( (int)InputManager.INPUT_TYPE.LOAD_ERROR_WINDOW );
			_inputLevelActive = false;
		}

		if( _titleButton != null )
		{
			_buttonManager.delButton( _titleButton, true );
			_titleButton.release();
		}
		// These fields are nulled unconditionally, so a second release skips every step.
		_titleButton = null;

		if( _buttonManager != null )
		{
			_buttonManager.finalize();
		}
		_buttonManager = null;

		if( _wndMc != null )
		{
			if( _wndMc.parent != null )
			{
				_wndMc.parent.removeChild(_wndMc);
			}
			_wndMc = null;
		}
	}

	//ボタンタッチコールバック
	private void _cbClick( ButtonBase btn, AsPoint pt )
	{
		// ボタンを削除
		_buttonManager.delButton( _titleButton, true );

		// 入力制御
		InputManager inputManager = InputManager.getInstance();
		inputManager.endTypeLevel( (int)InputManager.INPUT_TYPE.LOAD_ERROR_WINDOW );
		// The flag is cleared first, so the release call below does not end the level again.
		_inputLevelActive = false;

		// ウインドウ削除
		release();

		//タイトルに戻る
		ProcessMain.getInstance().gotoTitle();
	}

	private MovieClip 				_wndMc;		// エラーダイアログ
	private ButtonBase				_titleButton = null;		// ボタン
	private ButtonManager			_buttonManager;
	/// <summary>
	/// Starts true because the constructor always raises the input level.
	/// </summary>
	private bool					_inputLevelActive = true;
}
