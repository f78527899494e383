/*
 * Draws the current and maximum cost numbers on the formation screen and tints the current value
 * by frame label. Once setCostInfinity is called, both numbers stop updating.
 */
using pumpkin.display;

public class FormationUserInterface {
	private const string		_LABEL_COST_ZERO	= "off" ;					// コスト使用なしフレームラベル
	private const string		_LABEL_COST_ADD		= "add" ;					// コスト使用中フレームラベル
	private const string		_LABEL_COST_MAX		= "max" ;					// コスト上限超過フレームラベル

	private MovieClip			_monsterNumMc ;
	private MovieClip			_monsterCostMc ;
	private System.Collections.ArrayList	_aMonster ;						// 配置モンスター
	private System.Collections.ArrayList	_aCostMonster ;					// コストを表示している配置モンスター

	private float				_barNum ;
	private float				_barMax ;
	private int					_costMax ;
	/// <summary>
	/// Once set it is never cleared here, so the cost display stays frozen at its last values.
	/// </summary>
	private bool				_bCostInfinity ;

	public FormationUserInterface( MovieClip baseMc, int costMax ) {
		this._costMax		= costMax ;

		this._monsterCostMc = baseMc.getChildByName( "monsCostNumMc" ) as MovieClip ;
		this._setCostNum( 0 ) ;
	}

	public bool m_bCostInfinity {
		get { return this._bCostInfinity ;	}
	}

	public void release() {
	}

	public void setCostInfinity() {
		this._bCostInfinity = true ;
	}
	///.<コスト数値設定
	public void setCostNum( int cost ) {
		if (!_bCostInfinity) {
			this._setCostNum( cost ) ;
		}
	}
	protected void _setCostNum( int cost ) {
		if (!_bCostInfinity) {
			// The current value is tinted and can show max; the maximum value is drawn untinted.
			bool	bCostMax = cost > this._costMax ;
			// コストNumericMC設定
			this._setNumericNumber( this._monsterCostMc.getChildByName( "numNawMc" ), cost, true, bCostMax ) ;
			// 最大値コストNumericMC設定
			this._setNumericNumber( this._monsterCostMc.getChildByName( "numMaxMc" ), this._costMax, false, false ) ;
		}
	}
	/// モンスター数数値MCフレーム反映メソッド
	protected void _setNumericNumber( DisplayObject mc, int num, bool bColor, bool bMax ) {
		// bMax overrides the count. With _costMax 10, a cost of 0 gives off, 6 gives add, and 15
		// gives max.
		if( bColor ) {
			string	labelName	= _LABEL_COST_ZERO ;
			if (num > 0) {
				labelName = _LABEL_COST_ADD ;
			}
			if( bMax ) {
				labelName = _LABEL_COST_MAX ;
			}
			ZnUtils.StopLabel( mc, labelName ) ;
		}
		// A new MCNumeric is built over the clip on every call.
		MCNumeric Numeric = new MCNumeric( mc, 999 ) ;
		Numeric.SetNumeric( num, null, -1 ) ;
	}

	///.<updateメソッド(コントロールからの変数チェック用)
	public bool control() {
		return true;
	}
}
