/*
 * Drives a reusable level-up caption through the phases none, in, stay, out and end. Two lists of
 * callbacks, indexed by phase number, hold the work done once when a phase starts and the work
 * done each frame while it lasts. startIn or startOut picks the level-up or level-max clip,
 * attaches it to the parent and changes the phase. Each frame, controlIn and controlOut watch the
 * clip's label to move on to stay and end. The effect never asks to be released, so the owner must
 * check m_bEnd and release it.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class EffectLevelupInStayOut : EffectBase
{
	//─────────────────────────────────────
	public static string m_getSwfPath 
	{ 
		get 
		{
			return "Caption/CaptionLevelUp.swf";
		} 
	}
	//	コンストラクタ
	public EffectLevelupInStayOut(
		DisplayObjectContainer	parent
	 )
	{
		//操作リスト
		_phaseList = new List<ZnCallback.DefaultCallback>();
		// The entries follow the order of PHASE_NONE to PHASE_END, so adding a phase means adding
		// an entry to both lists at its constant's index. A null entry means the phase has no
		// action.
		_phaseList.Add(null);
		_phaseList.Add(phaseIn);
		_phaseList.Add(phaseStay);
		_phaseList.Add(phaseOut);
		_phaseList.Add(null);

		_controlList = new List<ZnCallback.DefaultCallback>();
		_controlList.Add(null);
		_controlList.Add(controlIn);
		_controlList.Add(null);
		_controlList.Add(controlOut);
		_controlList.Add(null);

		_parent = parent;

		//表示するエフェクトに必要なものをあらかじめ作成
		_lvupMc   = ResourceManager.getInstance().createResource( "levelUpAnimeMc"  , m_getSwfPath);
		_lvMaxMc  = ResourceManager.getInstance().createResource( "levelMaxAnimeMc" , m_getSwfPath);
	}
	//─────────────────────────────────────
	//	デストラクタ
	public override void release()
	{
		//エフェクトの破棄
		if(_lvupMc != null && _lvupMc.parent != null)
		{
			_lvupMc.parent.removeChild( _lvupMc );
		}
		_lvupMc = null;
		if(_lvMaxMc != null && _lvMaxMc.parent != null)
		{
			_lvMaxMc.parent.removeChild( _lvMaxMc );
		}
		_lvMaxMc = null;
		if(_dispMc != null && _dispMc.parent != null)
		{
			_dispMc.parent.removeChild( _dispMc );
		}
		_dispMc = null;
		_phaseList = null;
		_controlList = null;
		base.release();
	}
	//─────────────────────────────────────
	public override void control()
	{
		// Only in and out have per-frame work; stay holds still until startOut is called.
		base.control();
		if(_controlList != null && _controlList[_phase] != null)
		{
			_controlList[_phase]();
		}
	}
	//─────────────────────────────────────
	//	フェーズを開始する
	//─────────────────────────────────────
	public void startIn( int upNum , bool bLevelMax )
	{
		_bLevelMax = bLevelMax;			//設定しておく
		setDispMovieClip( upNum );		//利用するエフェクトを決める
		// setPhase ignores a request for the phase already running, so calling startIn twice does
		// not restart the "in" animation.
		setPhase(PHASE_IN);
	}
	//─────────────────────────────────────
	public void startOut( int upNum , bool bLevelMax )
	{
		_bLevelMax = bLevelMax;			//設定しておく
		setDispMovieClip( upNum );		//利用するエフェクトを決める
		// Out can be entered straight from none, so the caption can play only its exit.
		setPhase(PHASE_OUT);
	}
	//─────────────────────────────────────
	//	いるかな?
	//─────────────────────────────────────
	public bool m_bStay { get { return _phase == PHASE_STAY; } }
	public bool m_bEnd { get { return _phase == PHASE_END; } }

	//	操作定義
	//  フェーズ定義
	//	0:何も処理を行わないフェーズ
	//	1:IN処理
	//	2:STAY処理
	//	3:OUT処理
	//	4:エンド
	//―――――――――――――――――――――――――
	//	処理フェーズ
	//―――――――――――――――――――――――――
	private void setPhase( int phase )
	{
		//フェーズが変わらない
		if(_phase == phase)
		{
			// This check stops the phase-start action from running again on a repeated request.
			return;
		}
		_phase = phase;
		//フェーズ変更時の操作があれば実行する
		if(_phaseList != null && _phaseList[_phase] != null)
		{
			_phaseList[_phase]();
		}
	}

	//	表示を開始する
	private void phaseIn()
	{
		ZnUtils.playLabel( _dispMc , "in" );
	}
	//	その後、一定時間止める
	private void controlIn()
	{
		// The clip's own timeline decides when "in" ends; reaching the "stay" label moves the
		// phase to stay.
		if(_dispMc.currentLabel == "stay")
		{
			setPhase(PHASE_STAY);
		}
	}
	//	フェーズ変更時処理
	private void phaseStay()
	{
		ZnUtils.StopLabel( _dispMc , "stay" );
	}
	//	フェーズ変更時処理
	private void phaseOut()
	{
		ZnUtils.playLabel( _dispMc , "out" );
	}
	//	外で破棄を行うので、ここ以外から勝手に終わらないようにしておく
	private void controlOut()
	{
		// Ending only on the clip's "end" label, and never asking for release, leaves disposal to
		// the owner, which watches m_bEnd.
		if(_dispMc.currentLabel == "end")
		{
			setPhase(PHASE_END);
		}
	}

	//	表示用オブジェクトの切り替え
	private void setDispMovieClip( int upNum )
	{
		// The previous clip is detached first, so switching between level-up and level-max never
		// shows both.
		if( _dispMc != null && _dispMc.parent != null )
		{
			_dispMc.parent.removeChild( _dispMc );
		}
		
		if( _bLevelMax )
		{
			_dispMc = _lvMaxMc;
			setLevelupCountText( string.Empty );
		}
		else
		{
			_dispMc = _lvupMc;
			// The count is always written, so 1 shows "＋1", unlike EffectLevelup, which hides it.
			setLevelupCountText( "＋"+ upNum );
		}
		
		_parent.addChild( _dispMc );
	}
	//	レベル増加量テキストをセットする
	private void setLevelupCountText( string text )
	{
		// The text always goes to the level-up clip, since that is the clip that holds the count;
		// for level max this clears it.
		TextControl.setText( _lvupMc.getChildByTree( "Lvupnum.TextMc.textDt" ) , text );
	}

	//─────────────────────────────────────
	DisplayObjectContainer	_parent;
	private MovieClip		_lvupMc;
	private MovieClip		_lvMaxMc;
	private MovieClip		_dispMc;		//現在のメッセージ
	private bool			_bLevelMax;		//レベル最大

//	記録用
	//フェーズ制御
	private const int		PHASE_NONE = 0  ;
	/// <summary>
	/// These values are indices into _phaseList and _controlList.
	/// </summary>
	private const int		PHASE_IN   = 1  ;
	private const int		PHASE_STAY = 2  ;
	private const int		PHASE_OUT  = 3  ;
	private const int		PHASE_END  = 4  ;
	//進行制御
	private int				_phase;
	//フェーズ処理リスト
	private List<ZnCallback.DefaultCallback> _phaseList;
	//制御リスト
	private List<ZnCallback.DefaultCallback> _controlList;
}
