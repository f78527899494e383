/*
 * Runs the player-name entry screen as a phase machine. _setPhase does the one-time setup of a
 * phase, and control, called per update, runs the matching handler. The flow goes from resource
 * loading to keyboard input, a yes/no confirmation, a server request that sets the name, and then
 * a fade out. An empty or rejected name opens an info window and returns to input. Window
 * callbacks and the network reply move the phases whose per-update handlers are empty.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class NameInputProcess : ProcessBase
{
	private const int _PHASE_RESOURCE_LOAD = 0;
	private const int _PHASE_NAME_INPUT		= 1;
	private const int _PHASE_NAME_CHECK		= 2;
	private const int _PHASE_SEND_CONNECT	= 10;
	private const int _PHASE_NAME_NG		= 20;

	private const int _PHASE_END			= 100;



	//-----------------------------------
	// メンバ宣言
	//-----------------------------------
	int			_phase = 0;
	/// <summary>
	/// Set once the final fade and BGM are done; from then on control returns false.
	/// </summary>
	bool 		_bEnd;
	string		_sendName;
	/// <summary>
	/// Holds the last raw keyboard text, so the display is only refreshed when the text changes;
	/// _sendName holds the cleaned name that is confirmed and sent.
	/// </summary>
	string		_inputName;
	MovieClip		_mc;
	Sprite		_mcBg;

	protected WindowYesNoWindow 	_yesnoWindow;
	protected WindowYesNoWindow 	_infoWindow;

	string _REPLACE_ENTER_R = "\r";
	string _REPLACE_ENTER_N = "\n";
	
	//-----------------------------------
	//リダイレクト先プロセスID
	public override int m_nextProcessId{get{return ProcessBase.PROCESS_ID_EVENT;}}
	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public NameInputProcess() : base()
	{
		_mcBg = new Sprite();
		_mcBg.graphics.clear();
		// Covers the full 1024x576 area behind the UI.
		_mcBg.graphics.drawSolidRectangle(ASutil.As2UnColor(0, 1), 0, 0, 1024, 576);
		base.addChild( _mcBg );	

		_setPhase( _PHASE_RESOURCE_LOAD );
	}
    
	//-----------------------------------
	// 破棄
	//-----------------------------------
	public override void release()
	{
		base.release();

		if(_yesnoWindow != null) {
			_yesnoWindow.release();
		}
		_yesnoWindow = null;

		if(_infoWindow != null) {
			_infoWindow.release();
		}
		_infoWindow = null;

		if(_mc != null && _mc.parent != null) {
			_mc.parent.removeChild( _mc );
		}
		_mc = null;

		if(_mcBg != null && _mcBg.parent != null) {
			_mcBg.parent.removeChild( _mcBg );
		}
		_mcBg = null;

		// Release also clears ProfileSystem's m_bInitialize flag.
		ProfileSystem.getInstance().m_bInitialize = false;
	}

	private void _setName( string name ) {
		TextControl.setText(_mc.getChildByName("textInput"), name );
	}

	/// <summary>
	/// Removes CR and LF, converts to full-width characters and full-width kana, then cuts the
	/// result to 8 characters. Because conversion comes first, a 10-character input keeps its first
	/// 8 converted characters.
	/// </summary>
	private string _nameLength( string name ) {
		//文字列の改行を削る
		if( name.IndexOf( _REPLACE_ENTER_R ) >= 0 ) {
			name = name.Replace( _REPLACE_ENTER_R, string.Empty );
		}
		if( name.IndexOf( _REPLACE_ENTER_N ) >= 0 ) {
			name = name.Replace( _REPLACE_ENTER_N, string.Empty );
		}

		name = ZnUtils.str2zenkaku( name );
		name = ZnUtils.str2zenkakuKana( name );
		if( name.Length > 8 ) {
			name = name.Substring( 0 , 8);
		}

		return name;
	}

	private	void _setPhase( int phase )
	{
		_phase = phase;

		switch( _phase )
		{
			case _PHASE_RESOURCE_LOAD:
				_phaseResourceLoad();
				break;
			case _PHASE_NAME_INPUT:
				_phaseNameInput();
				break;
			case _PHASE_NAME_CHECK:
				_phaseNameCheck();
				break;
			case _PHASE_SEND_CONNECT:
				_phaseSendConnect();
				break;
			case _PHASE_NAME_NG:
				_phaseNameNg();
				break;
			case _PHASE_END:
				_phaseEnd();
				break;
		}
	}

	public override bool control()
	{
		bool bEn = true;

		switch( _phase )
		{
			case _PHASE_RESOURCE_LOAD:
				_controlResourceLoad();
				break;
			case _PHASE_NAME_INPUT:
				_controlNameInput();
				break;
			case _PHASE_NAME_CHECK:
				_controlNameCheck();
				break;
			case _PHASE_SEND_CONNECT:
				_controlSendConnect();
				break;
			case _PHASE_NAME_NG:
				_controlNameNg();
				break;
			case _PHASE_END:
				_controlEnd();
				break;
		}

		// bEn is always true, so this returns !_bEnd: true while the screen runs and false once it
		// has finished.
		return bEn != _bEnd;
	}

	private void _phaseResourceLoad() {
		AsSoundManager.getInstance().loadBgmResource( 1 );

		ResourceManager rcMng = ResourceManager.getInstance();
		rcMng.load( "UserInterface/UI_NameInput.swf", null, null );
	}

	private void _controlResourceLoad() {
		ResourceManager rcMng = ResourceManager.getInstance();

		if( rcMng.isLoaded() ) {
			_mc = rcMng.createResource("NameInputMc", "UserInterface/UI_NameInput.swf" );
			base.addChild( _mc );
			TextControl.setIdText( _mc.getChildByName("nameTitleDt"), 129 );

			// The fade-in is only started when isFadeShow reports true.
			if(ProcessMain.getInstance().isFadeShow()) {
				ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );
			}
			_sendName = string.Empty;
			_inputName = string.Empty;
			_setName( _sendName );
			AsSoundManager.getInstance().playBgm( 1, 1000  );

			_setPhase( _PHASE_NAME_INPUT );
		}
	}

	private void _phaseNameInput() {
		// The pause display turned on here is switched off again in _phaseEnd.
		LoadingDisp.getInstance().showPause( true );
		_sendName = string.Empty;

		// Coming back from the confirmation or the NG window clears the previous name and reopens
		// the keyboard empty.
		SystemKeyboard.getInstance().Open( _sendName );
	}

	private void _controlNameInput() {
		string n = SystemKeyboard.getInstance().getText();

		// The raw text is compared, but the display shows the cleaned version.
		if( n != _inputName ) {
			_inputName = n;
			_setName( _nameLength(n) );
		}

		if( SystemKeyboard.getInstance().isDone() == true ) {
			_sendName = _nameLength(n);
			SystemKeyboard.getInstance().Close();

			// A name that is empty after cleaning, such as one made only of line breaks, goes to
			// the NG window and is never sent.
			if( _sendName.Length > 0 ) {
				_setPhase( _PHASE_NAME_CHECK );
			}
			else {
				_setPhase( _PHASE_NAME_NG );	//入力なしの場合 => ダメ文字として判定
			}

		} else if( SystemKeyboard.getInstance().isActive() == false ) {
			// If the keyboard closed without finishing, it is reopened with the current text so
			// typing continues.
			SystemKeyboard.getInstance().Active( n );
		}
	}

	private void _phaseNameCheck() {
		// The text is message 130 with the cleaned name filled in; the answer arrives in
		// _cbCloseNameCheck.
		_yesnoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
				.addTexts(new string[] { Printf.printf( MessageManager.getInstance().getMessage(130), _sendName ) } )
				.addYesNoButton( 1, 2 )
				.addClosedCallback( _cbCloseNameCheck )
			);
	}

	private void _controlNameCheck() {
	}

	private void _cbCloseNameCheck( WindowYesNoWindow wnd ) {
		bool bYesno = wnd.m_bWasYes;

		// The window is released before the phase changes, so the next phase starts with the field
		// free.
		_yesnoWindow.release();
		_yesnoWindow = null;

		if( bYesno ) {
			_setPhase( _PHASE_SEND_CONNECT );
		}
		else {
			_setPhase( _PHASE_NAME_INPUT );
		}
	}

	private void _phaseSendConnect() {
		NetMediator.getInstance().request(new NetTaskSetUserName( _cbRecieve, _sendName ));
	}

	private void _controlSendConnect() {
	}

	private void _cbRecieve( NetResult res ) {
		int nResult = AScomp.toInt(res.data["bResult"]);
		// A bResult of 0 counts as success; any other value, such as a server rejection, opens the
		// NG window and then returns to input.
		if( nResult == 0 ) {
			if( FoxPlugin.IsEnable() ){
				FoxPlugin.sendLtv(5972);
			}

			string name = AScomp.toString( res.data["name"] );
			// The name the server returns replaces the profile name only when it is non-empty.
			if( name.Length > 0 ) {
				ProfileSystem.m_profileUser.m_name = name;
			}
			_setPhase( _PHASE_END );
		}
		else {
			_setPhase( _PHASE_NAME_NG );
		}
	}

	private void _phaseNameNg() {
		_infoWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
				.addTexts(new int[] { 131 } )
				.addCloseButton( 10 )
				.addClosedCallback( _cbCloseNgWord )
			);
	}

	private void _controlNameNg() {
	}

	private void _cbCloseNgWord( WindowYesNoWindow wnd ) {
		_infoWindow.release();
		_infoWindow = null;

		_setPhase( _PHASE_NAME_INPUT );
	}



	private void _phaseEnd() {
		LoadingDisp.getInstance().showPause( false );
		// The BGM fade and screen fade start together, and _controlEnd waits on both.
		AsSoundManager.getInstance().fadeOutBgm( 21, false );
		ProcessMain.getInstance().fadeOut( Config.DEFAULT_FADE_FRAME );
	}

	private void _controlEnd() {
		// Sets _bEnd once, when isFadeShow is true and no BGM is playing.
		if( !_bEnd && ProcessMain.getInstance().isFadeShow() && !AsSoundManager.getInstance().isPlayBgm() ) {
			_bEnd = true;
		}
	}
}
