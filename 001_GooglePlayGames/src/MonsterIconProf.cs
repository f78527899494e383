/*
 * Extends MonsterIcon for a monster backed by a ProfileMonster. It builds an MCMonsterIconProf so
 * that the profile's name, level, rank, status, HP/MP and badge displays can be switched on and
 * off, and nearly all of these properties forward to that clip. The profile must be stored before
 * construct runs, because construct calls the overridden _createMCMonsterIcon, which reads it.
 * Each frame, control() updates the pinch effect from the profile's HP before running the base
 * frame. A landing callback fires once when the drag cycle enters the landing phase.
 */
using UnityEngine;

using System;
public class MonsterIconProf : MonsterIcon
{
	/// <summary>
	/// The same object as _mcMons, kept under its concrete type so the profile-only members can be
	/// reached without casting.
	/// </summary>
	protected MCMonsterIconProf _mcMonsIconProf;
	protected ProfileMonster _profMons;
	
	// 着地したタイミングで呼ばれる関数オブジェクト
	public delegate void CallbackFunc(MonsterIconProf pMonsterIcon);
	/// <summary>
	/// Called at most once per assignment, because _changeDragPhasesLanding clears it right after
	/// calling it.
	/// </summary>
	protected CallbackFunc _cbLanding = null;

    /// <summary>
    /// Skips construct, so the clip fields stay null until a subclass builds them.
    /// </summary>
    public MonsterIconProf() { }

    public MonsterIconProf(ProfileMonster prof) {
		// Must be set before construct, whose _createMCMonsterIcon override builds the clip from
		// this profile. A dead monster starts with the coffin shown, and the pinch effect is
		// created only after construct because it needs the clip's damage mark sprite.
		_profMons = prof;
		
		construct(prof.m_speciesId, prof.m_bDead);

		// モンスター覚醒時の赤いエフェクト.
		_effectPinch = new EffectPinch(_mcMons.m_sprDamMark);
	}

	//========================================================================
	///	開放処理.
	//========================================================================
	public override void release()
	{
		if( _effectPinch != null ) {
			_effectPinch.release();
		}
		// With the pinch effect nulled, _procPinch returns early from then on.
		_effectPinch = null;
		
		_cbLanding = null;
		
		_profMons = null;
		
		base.release();
	}

	//========================================================================
	///	毎フレームの処理.
	//========================================================================
	public override void control()
	{
		// Pinch runs first, so the effect's HP level is current before the base frame updates and
		// draws the clip.
		_procPinch();

		base.control();
	}

	//========================================================================
	///	所有プロフィールを取得.
	//========================================================================
    public ProfileMonster m_profMons {
        get { return _profMons; }
    }

	//========================================================================
	///	名前、Lv表示.
	//========================================================================
	public bool m_bDispNameLv
	{
		// These display flags all forward to _mcMonsIconProf, so they need an instance built
		// through the profile constructor.
		get { return _mcMonsIconProf.m_bDispNameLv; }

        set { _mcMonsIconProf.m_bDispNameLv = value; }
	}
	
	//========================================================================
	///	性格表示.
	//========================================================================
	public bool m_bPersonalDisp
	{
		get { return _mcMonsIconProf.m_bPersonalDisp; }

        set { _mcMonsIconProf.m_bPersonalDisp = value; }
	}

	//========================================================================
	///	New記号の付加有り.
	//========================================================================
	public bool m_bEnableNewIcon
	{
		get { return _mcMonsIconProf.m_bEnableNewIcon; }

        set { _mcMonsIconProf.m_bEnableNewIcon = value; }
	}

	//========================================================================
	///	パッシブ記号の付加有り.
	//========================================================================
	public bool m_bEnablePassiveIcon
	{
		get { return _mcMonsIconProf.m_bEnablePassiveIcon; }

        set { _mcMonsIconProf.m_bEnablePassiveIcon = value; }
	}

	//========================================================================
	///	ランク表示.
	//========================================================================
	public bool m_bDispRank
	{
		get { return _mcMonsIconProf.m_bDispRank; }

        set { _mcMonsIconProf.m_bDispRank = value; }
	}

	//========================================================================
	///	名前の横のランク表示.
	//========================================================================
	public bool m_bDispNameSideRank
	{
		get { return _mcMonsIconProf.m_bDispNameSideRank; }

        set { _mcMonsIconProf.m_bDispNameSideRank = value; }
	}

	//========================================================================
	///	成長費用表示.
	//========================================================================
	public bool m_bDispCost
	{
		get { return _mcMonsIconProf.m_bDispCost; }

        set { _mcMonsIconProf.m_bDispCost = value; }
	}

	//========================================================================
	///	攻防表示.
	//========================================================================
	public bool m_bDispAtkDef
	{
		get { return _mcMonsIconProf.m_bDispAtkDef; }

        set { _mcMonsIconProf.m_bDispAtkDef = value; }
	}

	//========================================================================
	///	スキル所有表示.
	//========================================================================
	public bool m_bEnableHaveSkill
	{
		get { return _mcMonsIconProf.m_bEnableHaveSkill; }

        set { _mcMonsIconProf.m_bEnableHaveSkill = value; }
	}

	//========================================================================
	///	ステータス表示.
	//========================================================================
	public bool m_bDispStatus
	{
		get { return _mcMonsIconProf.m_bDispStatus; }

        set { _mcMonsIconProf.m_bDispStatus = value; }
	}
	
	//========================================================================
	///	ステータス表示カテゴリ.
	//========================================================================
	public int m_dstatus
	{
		get { return _mcMonsIconProf.m_dstatus; }
		set	{ _mcMonsIconProf.m_dstatus = value; }
	}

	//========================================================================
	///	ステータス表示カテゴリ設定を再チェック.
	//========================================================================
	public void updateDstatus(bool bForce=false)
	{
		_mcMonsIconProf.updateDstatus(bForce);
	}
	
	//========================================================================
	///	HPMP表示.
	//========================================================================
	public bool m_bDispHpMp
	{
		get { return _mcMonsIconProf.m_bDispHpMp; }

        set { _mcMonsIconProf.m_bDispHpMp = value; }
	}

	//========================================================================
	///	称号アイコン表示.
	//========================================================================
	public bool m_bExtraTitleIcon
	{
		get { return _mcMonsIconProf.m_bExtreTitleIcon; }

		set { _mcMonsIconProf.m_bExtreTitleIcon = value; }
	}

	//========================================================================
	///	称号アイコン種別セット.
	//========================================================================
	public void setExtraTitleIconType(int type)
	{
		_mcMonsIconProf.setExtraTitleIconType(type);
	}

	//========================================================================
	///	ロックアイコン表示.
	//========================================================================
	public bool m_bEnableLockIcon
	{
		get { return _mcMonsIconProf.m_bEnableLockIcon; }

		set { _mcMonsIconProf.m_bEnableLockIcon = value; }
	}

	//========================================================================
	///	性別アイコン表示.
	//========================================================================
	public bool m_bEnableSexIcon
	{
		get { return _mcMonsIconProf.m_bEnableSexIcon; }

		set { _mcMonsIconProf.m_bEnableSexIcon = value; }
	}
    //========================================================================
	///	ピンチエフェクト.
    //========================================================================
	protected EffectPinch _effectPinch;
    /// <summary>
    /// Pinch tinting is opt-in. While it is off, _procPinch only switches an active pinch filter
    /// back off.
    /// </summary>
    public bool m_bEnablePinch {
		get { return _bEnablePinch; }
		set { _bEnablePinch = value; }
    }
	/// <summary>
	/// _bPinchFilter records whether HP caution was at level 3 or more on the last enabled frame,
	/// so the alert sound plays only when entering that state.
	/// </summary>
	protected bool _bPinchFilter;
	protected bool _bEnablePinch;

	//========================================================================
	///	足元表示のオンオフ切り替え処理
	//========================================================================
	public virtual void setFootDisp(bool bDispRank, bool bDispStatus, bool bDispHpMp, bool bDispAtkDef, bool bDispConst, bool bEnableHaveSkill) {
		_mcMonsIconProf.setFootDisp(bDispRank,bDispStatus,bDispHpMp,bDispAtkDef,bDispConst,bEnableHaveSkill);
	}

	//========================================================================
	///	足元HPMPメーター更新.
	//========================================================================
	public void updateHpMp()
	{
		_mcMonsIconProf.updateHpMp();
	}

	//========================================================================
	///	コールバック設定.
	//========================================================================
    public CallbackFunc m_cbLanding {
        get {
            return _cbLanding;
        }
        set {
            _cbLanding = value;
        }
    }

	//========================================================================
	///	表示オブジェクトに追加.
	//========================================================================
    public override void setParent(pumpkin.display.DisplayObject parent) {
		base.setParent(parent);
	}

	//========================================================================
	///	デプス管理情報設定.
	//========================================================================
	public void setDepthField(DepthField depthField)
	{
		_mcMons.m_depthField = depthField;
	}

	//========================================================================
	///	名前、・Lv、ランク表示を更新する
	///	進化、スキル習得時に使う
	//========================================================================
	public void updateNameLvRank()
	{
		if( _mcMonsIconProf.m_bDispNameLv )
		{
			// Runs only when the label is shown: the flag is cycled off and on so its setter runs
			// again with the current profile, while a hidden label stays hidden.
			_mcMonsIconProf.m_bDispNameLv = false;
			_mcMonsIconProf.m_bDispNameLv = true;
		}
	}

	//========================================================================
	///	モンスター種族.
	//========================================================================
    protected override ProfileMonsterSpecies _profSpecies {
		// Reads species from the profile rather than the clip; MonsterIcon's m_tacticalForm and
		// m_bSky use this.
		get { return _profMons.m_profSpecies; }
    }

	//========================================================================
	///	モンスターアイコンクラス生成.
	//========================================================================
    override protected void _createMCMonsterIcon(
        int speciesId
        , bool bDispCoffin
    ) {
		// Ignores speciesId and builds the clip from _profMons, which is why the constructor
		// stores the profile first.
		_mcMonsIconProf = new MCMonsterIconProf(_profMons, bDispCoffin);

		_mcMons = _mcMonsIconProf as MCMonsterIcon;

		// Runs inside construct, so every instance starts with no landing callback.
		_cbLanding = null;
	}
	
	//========================================================================
	///	ピンチ表示する条件になったら赤くしていく.
	//========================================================================
	protected void _procPinch()
	{
		// Null for instances made without a profile, and after release.
		if( _effectPinch == null ){ return; }

		if( _bEnablePinch )
		{
			// ピンチに応じて赤さレベルを上げる.
			int hpCaution = 0;

			// 非死亡時のみピンチを有効にする.
			if( !_profMons.m_bDead ) {
				// A dead monster always gets caution 0.
				hpCaution = MonsterCommon.calcHpCaution( _profMons.m_nowHp, _profMons.m_totalHp );
			}

			// 覚醒条件に合っていれば表示をセットする.
			_effectPinch.setHpCoutition( hpCaution );

			// ピンチブースターの適用
			bool bPinchFilter = (hpCaution >= 3) ? true : false;
			// If caution goes 2, 3, 3, 4 over four frames, the sound plays once, on the frame it
			// reaches 3; it plays again only after caution has first fallen below 3.
			if( _bPinchFilter != bPinchFilter )
			{
				_bPinchFilter = bPinchFilter;
				if( _bPinchFilter )
				{
					// ピンチアラートSE.
					AsSoundManager.getInstance().playSe(138, 1, 2);
				}
			}
		}
		else
		{
			// When pinch is switched off, the effect is reset to 0 once, on the next frame, and
			// only if the filter was on.
			if( _bPinchFilter )
			{
				_bPinchFilter = false;

				_effectPinch.setHpCoutition( 0 );
			}
		}
	}

	//========================================================================
	///	外部表示フラグ.
	//========================================================================
	protected bool _bOuterDisp = false;
	
	//========================================================================
	///	グレースケール.
	//========================================================================
	protected bool	_bGray;
	public UnityEngine.Object m_bGrayIcon{
		set
		{
		}
	}

	//========================================================================
	///	着地切り替え時処理
	//========================================================================
    protected override void _changeDragPhasesLanding()
    {
        // Base runs first, so for a flying monster the phase is already back to NONE when the
        // callback fires. The field is cleared after the call, which also clears any callback set
        // from inside it.
        base._changeDragPhasesLanding();

        if( this._cbLanding != null ) {
            this._cbLanding(this);
            this._cbLanding = null;
        }
 	}

	//========================================================================
	///	ドラッグフェーズ_着地毎フレーム制御.
	//========================================================================
    protected override void _controlDragPhasesLanding()
    {
        base._controlDragPhasesLanding();
    }

	//========================================================================
	///	ドラッグ中かどうか.
	//========================================================================
    public bool m_bDragPhase {
        // Same test as the base m_bDrag: true during drag, drop and landing.
        get { return this._dragPhase != _DRAG_PHASE_NONE; }
    }

	//========================================================================
	///	死亡時はアイコン変更しない.
	//========================================================================
	public override void changeIconImage( bool bChange )
	{
		// A dead monster keeps its current image.
		if( !_profMons.m_bDead ){
			base.changeIconImage(bChange);
		}
	}
}
