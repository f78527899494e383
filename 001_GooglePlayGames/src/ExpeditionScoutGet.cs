/*
 * Plays the result panel for a scouted monster. The constructor loads a movie clip, picks a rank
 * variant, fills in texts and a monster icon, and starts the "in" label. The caller then runs
 * control() every frame. It reacts to label changes on the clip to fire sounds and the SS or lucky
 * effects, counts down while on "stay", and calls close() to play "out". m_bEnd turns true when
 * the clip reaches "end", after which release() removes the icon and the clip.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

public class ExpeditionScoutGet
{
	private bool _bEnd;
	private MovieClip _mc;
	/// <summary>
	/// Time to wait on "stay" before a non-SS lucky effect starts. It is set to int.MinValue once
	/// the effect fires, so the effect never fires again.
	/// </summary>
	private int _restDispLuckyFrame = ASutil.Calc15FrameRateTo(8);
	/// <summary>
	/// Countdown spent on "stay" before the panel closes itself. It drops by
	/// ASutil.GetProgressFrame() on each call, so at 1 per call the panel waits 90 calls.
	/// </summary>
	private int _dispCount = 90;
	private bool _bLucky;
	private MonsterIcon _monsIcon;
	/// <summary>
	/// Last label seen by control(), so label-entry effects run only once per change.
	/// </summary>
	private string _label;
	private bool _bDispRankSS;
	
	private const string LVUP_EFFECT_MC	= "LvupEffMc";	//	ラッキー演出エフェクト
	private const string LUCKY_ICON_MC = "luckyIconMc";	//	ラッキー演出アイコン
	
	public ExpeditionScoutGet(DisplayObjectContainer parent, ExpeditionScoutData scoutMons,  int expectation)
	{
		_bLucky = scoutMons.m_bDispLucky;//ラッキー演出表示フラグセット
		_label = string.Empty;
		_bEnd = false;
		string swfName = "ScoutGetMc";
		// Rank value 7 switches to the SS clip and turns on the SS-only effect path in control().
		if( scoutMons.m_monster.m_rank == 7 ){
			swfName = "ScoutGetSSMc";
			_bDispRankSS = true;
		}
		_mc = ResourceManager.getInstance().createResource( swfName, "Expedition/UI_Expedition.swf");
		parent.addChild(_mc);
		
		//	背景とモンスター名の枠の色を設定する
		string expLabel = "rank_normal";
		// An expectation of 1 or 2 picks the S or SS backgrounds; any other value keeps
		// "rank_normal".
		if( expectation == 1 )	expLabel = "rank_s";
		if( expectation == 2 )	expLabel = "rank_ss";
		ZnUtils.playLabel( _mc.getChildByName("scoutBgMc"  ), expLabel );
		ZnUtils.playLabel( _mc.getChildByName("monsNameBgMc"  ), expLabel );
		
		_setStatus( scoutMons );
		ZnUtils.playLabel(_mc, "in");
	}

	public bool m_bEnd
	{
		get {
			return _bEnd;
		}
	}
	/// <summary>
	/// 解放
	/// </summary>
	public void release()
	{
		if( _monsIcon != null ){
			_monsIcon.release();
		}
		_monsIcon = null;
		if( _mc != null && _mc.parent != null ){
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}	
	
	private void _setStatus( ExpeditionScoutData scoutMons )
	{
		// Both effect clips are held on "stop" so that neither shows until control() or skip()
		// plays them.
		ZnUtils.StopLabel( _mc.getChildByTree( LVUP_EFFECT_MC ) , "stop");//演出を消しておく
		ZnUtils.StopLabel( _mc.getChildByName( LUCKY_ICON_MC ) , "stop");//演出を消しておく
		
		// ---<< 詳細ステータスの比較 >>----------
		int count = scoutMons.m_monster.compareDetailStatus();
		DisplayObject bonus1 = _mc.getChildByName("bonusIconSet1Mc");
		if( 0 < count ) 
		{
			//	ステータスが大きい時は増加アニメーションを再生
			ZnUtils.StopLabel(bonus1.getChildByName("bonusIconMc"), "statusUp");
			ZnUtils.playLabel(bonus1, "in");
		} else {
			//	ステータスが同値か小さいは停止
			ZnUtils.StopLabel(bonus1, "stop");
		}
		TextControl.setText( _mc.getChildByTree("costMc.textMc.textDt"), scoutMons.m_monster.m_cost.ToString(), false, true, null );
		TextControl.setText( _mc.getChildByTree("levelMc.TextDt"), scoutMons.m_monster.m_dispLevel, false, true, null );
		TextControl.setText( _mc.getChildByTree("MonsNameMc.TextDt"), scoutMons.m_monster.m_nick, false, true, null );
		
		ZnUtils.StopLabel( _mc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[scoutMons.m_monster.m_rank] );
		// StopLabel receives the sex value plus one, so a sex of 0 selects 1.
		ZnUtils.StopLabel( _mc.getChildByName("sexMc"), scoutMons.m_monster.m_sex + 1 );
		
		_monsIcon = new MonsterIcon(scoutMons.m_monster.m_speciesId, false);
		_monsIcon.m_bIcon = false;
		_monsIcon.m_baseScale = 1.4f;
		_monsIcon.setParent( _mc.getChildByName("monsIconMc") );
		_monsIcon.setMotion("stay", false, false);
		_monsIcon.m_bFlipX = true;
	}
	/// <summary>
	/// 閉じる
	/// </summary>
	public void close()
	{
		// Calling this repeatedly is harmless, because "out" starts only when the clip is neither
		// leaving nor finished.
		if( ((MovieClipPlayer)_mc).currentLabel != "out" && ((MovieClipPlayer)_mc).currentLabel != "end" ){
			ZnUtils.playLabel(_mc, "out");
		}
	}
	/// <summary>
	/// スキップ処理
	/// </summary>
	public void skip()
	{
		// Skip acts only while the panel is on "stay"; during "in" it does nothing.
		if( ((MovieClipPlayer)_mc).currentLabel == "stay" ){

			ZnUtils.playLabel(_mc, "out");
			MovieClip mc = _mc.getChildByTree( LVUP_EFFECT_MC ) as  MovieClip;
			if( ((MovieClipPlayer)mc).currentLabel == "in" || ((MovieClipPlayer)mc).currentLabel == "stay" ){
				
				ZnUtils.playLabel(_mc.getChildByTree( LVUP_EFFECT_MC ), "out");
			}
			MovieClip mc2 = _mc.getChildByTree( LUCKY_ICON_MC ) as MovieClip;
			// The lucky icon is sent straight to "end", while the SS effect gets "out".
			if( ((MovieClipPlayer)mc2).currentLabel == "in" || ((MovieClipPlayer)mc2).currentLabel == "stay" || ((MovieClipPlayer)mc2).currentLabel == "out" ){
				
				ZnUtils.playLabel(_mc.getChildByTree( LUCKY_ICON_MC ), "end");
			}
		}
	}
	/// <summary>
	/// コントロール処理
	/// </summary>
	public void control()
	{
		string nextLabel = ((MovieClipPlayer)_mc).currentLabel;
		// Effects tied to entering a label run only on the first control() call after that label
		// appears.
		if( nextLabel != _label ){
			switch(nextLabel){
			case "highRankEffectIn"://親の詳細効果Aラベルイン時
				// ---<< 効果音再生 >>----
				AsSoundManager.getInstance().playSe(36, 1, 2, 0);
			break;
			}
			// For SS ranks the effect and the lucky icon follow timeline labels, so the delayed
			// lucky path below is skipped for them.
			if( _bDispRankSS ){
				switch(nextLabel){
				case "highRankEffectIn"://親の詳細効果Aラベルイン時
					//SSランク表示エフェクトの再生
					ZnUtils.playLabel(_mc.getChildByTree( LVUP_EFFECT_MC ), "in");
				break;
				case "highRankTextIn"://親の詳細効果textDtラベルイン時
					//ラッキースカウト表示の再生
					ZnUtils.playLabel(_mc.getChildByTree( LUCKY_ICON_MC ), "in");
					AsSoundManager.getInstance().playSe(124, 1, 2, 0);
				break;
				}
			}
			_label = nextLabel;
		}
		
		if( nextLabel == "stay" ){
			//スカウトしたモンスターがラッキーだった場合
			
			if(_bLucky){//ラッキーかつSSランク以外時
				//スカウトしたモンスターがSSランクではない場合
				if( !_bDispRankSS ){//SSランクはフレーム遅延無しで動作するため、条件

					// int.MinValue marks that the effect has already played; without this check
					// the negative countdown would replay it on every call.
					if( _restDispLuckyFrame <= 0 && _restDispLuckyFrame != int.MinValue ){
						//エフェクト再生
						ZnUtils.playLabel(_mc.getChildByTree( LVUP_EFFECT_MC ), "in");
						//テキスト再生
						ZnUtils.playLabel(_mc.getChildByTree( LUCKY_ICON_MC ), "in");
						AsSoundManager.getInstance().playSe(124, 1, 2, 0 );
						_restDispLuckyFrame = int.MinValue;
					} else {
						_restDispLuckyFrame -= ASutil.GetProgressFrame();
					}
				}
				//ラッキースカウトのステイが終わったら、消す
				MovieClip lumc = _mc.getChildByTree( LUCKY_ICON_MC ) as MovieClip;
				// When the lucky icon reaches its own "stay", it is sent out and _bLucky is
				// cleared, which lets the auto-close below go ahead.
				if( ((MovieClipPlayer)lumc).currentLabel == "stay"  ){
					ZnUtils.playLabel(_mc.getChildByTree( LUCKY_ICON_MC ), "out");
					_bLucky = false;
				}
			}
			
			_dispCount -= ASutil.GetProgressFrame();
			// While a lucky display is pending, the panel stays on "stay" even after the countdown
			// has run out.
			if( _dispCount <= 0 && !_bLucky ){
				close();
			}
		}
		if( nextLabel == "end" ){
			_bEnd = true;
		}
		// The monster icon animates on every call, whatever the label.
		if( _monsIcon != null ){
			_monsIcon.control();
		}
	}
}
