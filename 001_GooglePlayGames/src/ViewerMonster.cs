/*
 * A BattleMonster variant with direct HP and MP controls for a viewer. It can refill HP and MP, or
 * set HP to a fraction from Config.A_HP_CAUTION_TBL. It reports its combo count from the movie
 * clip's hit count, and turns the pinch filter on at caution level 3 or more.
 */
using pumpkin.geom;

/** モンスターのビューワー拡張クラス */
public class ViewerMonster : BattleMonster {

	/** コンストラクタ */
	public ViewerMonster( CreatureManager manager, int division, ProfileMonster profMons ) : base( manager, division, profMons ) {
		
	}
	
	/** HP回復 */
	public void refillHP() {
		// HP回復
		this._status.m_hp = this._status.m_hpmax;
	}
	
	/** MP回復 */
	public void refillMP() {
		// MP回復
		this._status.m_mp = this._status.m_mpmax;
	}
	
	/** HPを注意状態にする */
	public void setCautionHP( int i ) {
		if( i == 0 ) {
			this.refillHP();
		}
		else {
			// Level i uses table entry i - 1; for example, if that entry were 0.25, a maxHP of 200
			// would give HP 50.
			this._status.m_hp = AScomp.toInt( AScomp.toFloat(this._status.m_hpmax) * AScomp.toFloat(Config.A_HP_CAUTION_TBL[i-1]) );
		}
	}
	
	/** コンボ数を返す */
	public override int m_numCombo {
		get {
			int numCombo = this._mcMons.m_numAttackHit;
			return numCombo;
		}
	}

	/** ピンチ更新 */
	protected override void _updatePinch( bool bPlaySe ) {
		int cautionNum = 0;
		if(this.m_bAlive == true) {
			cautionNum = this.calcHpCautition();
		}

		_effectPinch.setHpCoutition( cautionNum );

		// Dead monsters count as level 0, so the filter goes off; the sound plays only when the
		// filter switches on and bPlaySe is true.
		bool bFilter = (cautionNum >= 3);

		if(this._bPinchFilter != bFilter) {
			this._bPinchFilter = bFilter;
			if(this._bPinchFilter == true) {
				if( bPlaySe == true ) { AsSoundManager.getInstance().playSe( 138 ); }
			}
			else {
			}
		}
	}
}
