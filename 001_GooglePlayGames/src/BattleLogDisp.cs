/*
 * Runs the battle log, a HUD window that shows the newest short messages and scrolls older ones
 * away. The constructor loads "BattleUIMc", strips every child except "window" and masks the text
 * clip. addMessage wraps each message at 24 characters, appends it to _aMess and redraws the first
 * three entries. Once three are queued, control waits 30 frames, scrolls the text up by half the
 * mask height over SCROLL_FRAME, drops the oldest entry, and repeats until fewer than three
 * remain. After CLEAR_MESSAGE_FRAME frames idle in PHASE_NONE the log is cleared; control also
 * slides the window toward its resting y or off screen, as show sets.
 */
using System.Collections.Generic;
using pumpkin.display;


public class BattleLogDisp
{
	#region 定義
	private const int PHASE_NONE = 0;
	private const int PHASE_SCROLL = 1;
	private const int PHASE_WAIT = 2;
	private static readonly int SCROLL_FRAME = ASutil.Calc15FrameRateTo(4);// *1フレーム

	private const int SCROLL_NUM = 3;				// ログの表示数
	private const int CLEAR_MESSAGE_FRAME = 90;		// *1フレーム

	protected const string _CR = "\n";
	#endregion /*定義*/

	#region field
	private MovieClip _baseMc;
	private MovieClip _windowMc;
	private string _mesString = string.Empty;
	private List<string> _aMess = new List<string>();
	private float _maskSize;
	private float _topPoint;
	private float _add;
	private int _count;
	private int _phase;
	private bool _bEnable;
	private int _clearFrame = 0;
	private int _waitFrame;
	#endregion /*field*/

	#region getter/setter
	#endregion /*getter/setter*/

	#region property
	// 表示するか
	protected bool _bShow;

	// window のポジション
	protected int _y;

	protected float _rollSize;
	#endregion /*property*/

	#region 関数

	#region Create & Release
	public BattleLogDisp( DisplayObjectContainer parent )
	{
		string rootMcName = "BattleUIMc";
		_baseMc = ResourceManager.getInstance().createResource( rootMcName, getSwfPath() );
		parent.addChild( _baseMc );

		string windowName = "window";
		// After this, "window" is the only child left under the base clip.
		ZnUtils.removeAllChildIgnoreName( _baseMc, new System.Collections.ArrayList { windowName } );
		MovieClip windowMc = _baseMc.getChildByName( windowName ) as MovieClip;
		DebugUtil.assert( (windowMc != null),
				Printf.printf( "%s の %s 内に、%s が見つからなかった", getSwfPath(), rootMcName, windowName ) );

		_initialize( windowMc );

		// The text clip is masked by "mesMask", so only the mask area is visible while _scroll
		// moves TextMc beneath it.
		MovieClip maskMc = windowMc.getChildByName( "mesMask" ) as MovieClip;
		MovieClip textMc = windowMc.getChildByName( "TextMc" ) as MovieClip;
		maskMc.setHalfTexelShift( true );
		textMc.setMask( maskMc );
	}
	#endregion // Create & Release

	public static string getSwfPath()
	{
		return "UserInterface/UI_HUD.swf";
	}

	public void release()
	{
		if( _baseMc != null){
			if( _baseMc.parent != null ){
				_baseMc.parent.removeChild( _baseMc );
			}
			_baseMc = null;
		}
	}

	/// <summary>
	/// 読み込んでおくファイル名のリストを返す.
	/// </summary>
	public static System.Collections.ArrayList getRegistFileNameAry()
	{
		// The list is returned empty, so nothing is preloaded for this class.
		System.Collections.ArrayList list = new System.Collections.ArrayList();

		return list;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void _initialize( MovieClip windowMc )
	{
		_windowMc = windowMc;
		_y = AScomp.toInt( _windowMc.y );
		_bShow = true;
		// Each slide step is one thirtieth of the window height, so moving the window by its own
		// height takes 30 control calls.
		_rollSize = _windowMc.height / 30;

		// The mask height and the text's starting y are cached so _scroll can offset from and
		// return to the original position.
		_maskSize = _windowMc.getChildByName( "mesMask" ).height;
		_topPoint = _windowMc.getChildByName( "TextMc" ).y;

		reset();

		_bEnable = true;
		_clearFrame = 0;
	}

	/**
	 * 表示をリセット
	 */
	public void reset()
	{
		_mesString = string.Empty;
		_aMess.Clear();
		_phase = PHASE_NONE;
		TextControl.setText( _windowMc.getChildByTree("TextMc.TextDt") , string.Empty );
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		if( _bEnable ){
			switch( _phase ){
			case PHASE_SCROLL:
				_scroll();
				break;

			case PHASE_WAIT:
			{
				_waitFrame -= ASutil.GetProgressFrame();
				if (_waitFrame <= 0)
				{
					_count = 0;
					_add = 0;
					_phase = PHASE_SCROLL;
				}
			}
				break;

			case PHASE_NONE:
			{
				// The clear countdown only runs in PHASE_NONE, so it is suspended while messages
				// wait or scroll, and addMessage restarts it from CLEAR_MESSAGE_FRAME.
				if( _clearFrame > 0 ){
					_clearFrame -= ASutil.GetProgressFrame();
					if( _clearFrame <= 0 ){
						reset();
					}
				}
			}
			break;
			}
		}

		if( _bShow ){
			if( _windowMc.y > _y ) {
				_windowMc.y -= _rollSize;
			}
		}else{
			// Hiding moves the window down until it passes 576 plus its own height; each call
			// moves a fixed _rollSize regardless of progress frames.
			if( _windowMc.y < ( 576+_windowMc.height )) {
				_windowMc.y += _rollSize;
			}
		}
	}

	public void show( bool bShow )
	{
		_bShow = bShow;
	}

	/*****
	 * テキストをスクロール
	 */
	private void _scroll()
	{
		_count += ASutil.GetProgressFrame();
		// TextMc rises from _topPoint by up to half the mask height; at the end the oldest entry
		// is dropped and the text snaps back to _topPoint with the redrawn lines.
		_add = Interpolate.GetF( 0, SCROLL_FRAME, 0f, _maskSize / 2, 0, _count );
		_windowMc.getChildByName( "TextMc" ).y = _topPoint - _add;

		if( _count >= SCROLL_FRAME ){
			if (_aMess.Count > 0)
			{
				_aMess.RemoveAt( 0 );
			}

			_mesString = string.Empty;
			for( int i = 0; i < _aMess.Count && i < SCROLL_NUM; ++i ){
				_mesString += _aMess[i] + _CR;
			}
			_windowMc.getChildByName( "TextMc" ).y = _topPoint;
			TextControl.setText( _windowMc.getChildByTree("TextMc.TextDt") , _mesString );

			// With exactly three queued, one scroll leaves two and the log stops; each further
			// queued message costs another wait and scroll.
			if (_aMess.Count < SCROLL_NUM)
			{
				_phase = PHASE_NONE;
			}
			else
			{
				_waitFrame = 30;
				_phase = PHASE_WAIT;
			}
		}
	}

	/*****
	 * メッセージを追加して、再描画
	 */
	public void addMessage(string mes)
	{
		// When the battle log option is off, nothing is queued and the clear timer is left
		// unchanged.
		if( !(ProfileSystem.m_profileBattle.m_bBattleLog) )
		{
			return;
		}
		int crNum = 24;
		string str = _checkCR( mes, crNum );
		_aMess.Add( str );
		_mesString = string.Empty;
		for( int i = 0; i < _aMess.Count && i < SCROLL_NUM; ++i ){
			_mesString += _aMess[i] + _CR;
		}
		TextControl.setText( _windowMc.getChildByTree("TextMc.TextDt") , _mesString );

		// Only PHASE_NONE starts a new wait; during WAIT or SCROLL the new entry just joins the
		// queue and is shown when it reaches the first three.
		if( _phase == PHASE_NONE && _aMess.Count >= SCROLL_NUM )
		{
			_waitFrame = 30;
			_phase = PHASE_WAIT;
		}
		_clearFrame = CLEAR_MESSAGE_FRAME;
	}

	/*****
	 * 指定文字数ごとにCRを挿入する。
	 */
	static string _checkCR( string mes, int crNum )
	{
		string reValue = mes;
		string value = string.Empty;

		// Cuts off crNum-character pieces, each followed by a line break: a 50-character message
		// with crNum 24 becomes 24, 24 and 2 characters on three lines, while exactly 24
		// characters get no break.
		while( reValue.Length > crNum ) {
			value += AScomp.substr( reValue, 0, crNum ) + _CR;
			reValue = AScomp.slice( reValue, crNum, reValue.Length );
		}

		value += reValue;
		return (value);
	}

	#endregion /*関数*/
}
