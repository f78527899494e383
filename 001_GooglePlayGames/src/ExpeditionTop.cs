//--------------------------------------------------------------------------
//	説明	探検開始トップメニュー
//--------------------------------------------------------------------------
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 探検トップ
/// </summary>
public class ExpeditionTop {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ExpeditionTop (DisplayObjectContainer parent, List<ExpeditionInfoParam> aExpeditionInfoParam, List<BannerInfo> aBanner) {
		// 探検セット
		_aScoutSet = new List<ExpeditionTopScoutSet>();

		// バナー
		_aBanner = new List<BannerInfo>(aBanner);

		// 表示
		_mc = ResourceManager.getInstance().createResource("informationMc", "Expedition/UI_Expedition.swf");
		// The clip is added to the parent before its children are looked up.
		parent.addChild(_mc);
		
		// This starts true so the in-animation callback enables the controls unless enable(false)
		// comes first.
		_bEnable = true;
		
		// 探検セット
		ArrayList aScoutSetMc = new ArrayList(new DisplayObject[]{((DisplayObjectContainer)_mc).getChildByTree("windowAnimMc.ScoutSetANull"), ((DisplayObjectContainer)_mc).getChildByTree("windowAnimMc.ScoutSetBNull")});
		// There are exactly two scout set slots, paired by index with the first two entries of
		// aExpeditionInfoParam, so that list needs at least two entries. Each set starts disabled
		// until the in-animation ends.
		for (int i=0; i<aScoutSetMc.Count; i++) {
			MovieClip mc = aScoutSetMc[i] as MovieClip;
			ExpeditionInfoParam info = aExpeditionInfoParam[i];
			ExpeditionTopScoutSet scoutSet = new ExpeditionTopScoutSet(mc, info);
			scoutSet.enable(false);
			_aScoutSet.Add(scoutSet);
		}
		
		// バナー
		_bannerView = new ExpeditionBanner(((DisplayObjectContainer)_mc).getChildByName("windowAnimMc") as MovieClip, _cbBannerTouch);
		foreach(var item in _aBanner) {
			// Each banner item is sized to the width of the BannerMask clip.
			_bannerView.addItem(new ExpeditionBannerItem(item, AScomp.toInt(((DisplayObjectContainer)_mc).getChildByTree("windowAnimMc.BannerMask").width)));
		}
		
		// リセット
		reset();
		
		// The in-animation starts after reset. _cbIn enables the controls only if _bEnable is
		// still true.
		_isoMain = new InStayOutClip(_mc, false);
		_isoMain.startIn(_cbIn, false);
	}
	
	//--------------------------------------------------------------------------
	//	定数
	//--------------------------------------------------------------------------
	
	//--------------------------------------------------------------------------
	//	変数
	//--------------------------------------------------------------------------
	private bool _bEnd;
	private bool _bEnable;

	private MovieClip _mc;
	private InStayOutClip _isoMain;
	private ExpeditionBanner _bannerView;
	private List<BannerInfo>	_aBanner;
	private List<ExpeditionTopScoutSet> _aScoutSet;

	/// <summary>
	/// A value of -1 (or SELECT_SCOUT_NON) means nothing has been chosen; reset restores this.
	/// </summary>
	private int _selectId;
	private int _selectScout;
	private int _selectMonsterInfoId;

	private bool _bTutorial;

	//--------------------------------------------------------------------------
	//	セッター/ゲッター
	//--------------------------------------------------------------------------
	public bool m_bEnd {get{return _bEnd;}}
	public int m_selectId {get{return _selectId;}}
	public int m_selectScout {get{return _selectScout;}}
	public int m_selectMonsterInfoId {get{return _selectMonsterInfoId;}}

	/// <summary>
	/// The tutorial flag is passed on to every scout set.
	/// </summary>
	public bool m_bTutorial {set{_bTutorial = value; _updateScoutSet();}}

	//--------------------------------------------------------------------------
	//	クラス定義	
	//--------------------------------------------------------------------------
	//----------------------------------------
	//	基本
	//----------------------------------------
	/// <summary>
	/// 解放
	/// </summary>
	public void release () {
		if (_bannerView != null) {
			_bannerView.release();
		}
		_bannerView = null;

		// 探検詳細
		foreach(ExpeditionTopScoutSet scoutSet in _aScoutSet) {
			scoutSet.release();
		}
		_aScoutSet = null;
		
		// IOクリップ解放
		if (_isoMain != null) {
			_isoMain.release();
		}
		_isoMain = null;

		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

	//----------------------------------------
	//	コールバック
	//----------------------------------------
	/// <summary>
	/// コントロール
	/// </summary>
	public void control () {	
		// Once an expedition is chosen, control does nothing more, and this includes the banner,
		// until reset.
		if (_selectId != -1) {
			// 選択後は何もしない
			return;
		}

		foreach(var scoutSet in _aScoutSet) {
			// 探検セットの状態チェック
			if (scoutSet.m_selectId != ExpeditionProcess.SELECT_SCOUT_NON) {
				_selectId = scoutSet.m_expeditionInfo.m_id;
				_selectScout = scoutSet.m_selectId;
				close();
				break;
			} else if (scoutSet.m_selectMonsterInfoId != -1) {
				// モンスター情報
				_selectMonsterInfoId = scoutSet.m_selectMonsterInfoId;
				break;
			}
		}

		if (_bannerView != null) {
			_bannerView.control();
		}
	}
	
	private void _cbIn (InStayOutClip wnd) {
		// If enable(false) or close ran before the animation finished, the controls stay disabled.
		if (_bEnable) {
			enable(true);
		}
	}
	//----------------------------------------
	//	公開メソッド
	//----------------------------------------
	/// <summary>
	/// 閉じる
	/// </summary>
	public void close () {
		// This disables input and marks the screen ended at once, without an out-animation.
		enable(false);
		_bEnd = true;
	}
	
	private void _cbOut (InStayOutClip wnd) {
		_bEnd = true;
	}
	/// <summary>
	/// 使用可能化
	/// </summary>
	public void enable (bool sw) {
		_bEnable = sw;

		// This needs _bannerView, so it must not be called after release.
		_bannerView.enable(sw);
		foreach(var scoutSet in _aScoutSet) {
			scoutSet.enable(sw);
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void reset () {
		// This clears all three selections and each set's own selection, so a stale choice is not
		// picked up again.
		_selectId = -1;				// 何を選択したかのid
		_selectScout = ExpeditionProcess.SELECT_SCOUT_NON;			// 何を選択したか
		_selectMonsterInfoId = -1;
		foreach(var scoutSet in _aScoutSet) {
			scoutSet.resetSelect();
		}
		_bEnd = false;
	}

	/// <summary>
	/// バナータッチ
	/// </summary>
	private void _cbBannerTouch (ScrollViewItemBase item) {
	}

	private void _updateScoutSet () {
		// Each set reapplies its button states under the new flag.
		foreach(var scoutSet in _aScoutSet) {
			scoutSet.m_bTutorial = _bTutorial;
		}
	}
}
