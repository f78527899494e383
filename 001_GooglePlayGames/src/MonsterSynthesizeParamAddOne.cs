/*
 * A MonsterSynthesizeParam variant for the experience-add dialog. It sets _bReverse, hides the
 * gauge, and accepts circle positions on the right side only. playSyntheExpAndMetalBonus splits a
 * total synthesis experience into a base part, an enhancement bonus and a metal bonus, and queues
 * count-up animations that start from the values shown last time. Those values are kept in
 * _lastDispExp and _lastDispExpBonus, and clearAnimCache puts them back to zero. updateInfoMcPos
 * moves the info clip to the monster's caption position, then clamps it vertically.
 */
using pumpkin.display;
using pumpkin.geom;

// 経験値追加ダイアログで使用するクラス
class MonsterSynthesizeParamAddOne : MonsterSynthesizeParam
{
	public int m_posIndex
	{
		set
		{
			_posIndex = value;
		}
		get
		{
			return _posIndex;
		}
	}

	private int _posIndex;
	/// <summary>
	/// Last base and bonus values put on screen. Each call animates from these values to the new
	/// ones and then stores the new ones, so unchanged values start no animation.
	/// </summary>
	private int _lastDispExp;
	private int _lastDispExpBonus;

	public MonsterSynthesizeParamAddOne( MovieClip baseMc, MovieClip circleMc, MovieClip infoMc )
		: base( baseMc, circleMc, infoMc )
	{
		_bReverse = true;
		// ゲージを非表示にする
		_baseMc.getChildByName("gaugeMc").visible = false;
	}

	public override void release()
	{
		base.release();
	}

	public override void control() 
	{
		base.control();
	}

	public override void visibleGauge( bool bVisible )
	{
		base.visibleGauge( bVisible );
	}

	/// <summary>
	/// Accepts only x greater than 512, the exact complement of MonsterSynthesizeParamBase's pos
	/// &lt;= 512 check.
	/// </summary>
	protected override bool _checkCirclePosX( float pos )
	{
		return( pos > 512f );
	}

	/// <summary>
	/// Overridden with an empty body, so calls to visibleInfo change nothing for this class.
	/// </summary>
	public override void visibleInfo( bool bVisible )
	{
	}

	// 拡張メソッド
	public bool playSyntheExpAndMetalBonus( AnimetionTaskManager animTaskManager, MovieClip metalBonusMc, int syntheExp, int expBonus, double teamBonus, int metalBonus )
	{
		// ボーナスが表示されたかを返す
		bool bDoneShowBonus = false;
		// 基礎経験値が表示されているはずが…
		string startLabel = (expBonus == 0)? "simple": "multi";
		ZnUtils.StopLabel( _infoMc, startLabel );
		
		// Base experience is the total minus both bonuses, for example 1500 - (300 + 200) = 1000.
		int val = syntheExp - (metalBonus + expBonus);

		TextControl.setIdText (_infoMc.getChildByTree("addExpMc.textDt"), 1408 );//"基礎経験値"
		TextControl.setText (_infoMc.getChildByTree("addExpNumMc.textDt"), ZnUtils.numberPlusStringComma(val) );

		// The text is first set back to the previous value, so the animation visibly counts from
		// old to new. Sound 8 is used when the value rises, 0 otherwise.
		if(val != _lastDispExp)
		{
			// 基礎経験値の追加＆表示変更
			TextControl.setText (_infoMc.getChildByTree("addExpNumMc.textDt"), ZnUtils.numberPlusStringComma(_lastDispExp) );
			// 増減に応じて、音の表現を替える。
			int sound = (_lastDispExp < val ? 8 : 0);
			animTaskManager.add(AnimetionTask.generateIntTextAnim(_infoMc.getChildByTree("addExpNumMc.textDt") as pumpkin.text.TextField, "%s", _lastDispExp, val, sound));
			_lastDispExp = val;
		}
		
		TextControl.setText(_infoMc.getChildByTree("expBonusNumMc.textDt"), Printf.printf("＋%s",ZnUtils.numberPlusStringComma (_lastDispExpBonus)) );

		// When the previous bonus was 0, the clip is moved from the "simple" to the "multi" layout
		// by playing "out1" and waiting for "multi" before the bonus count-up. The return value
		// then reports that a bonus was shown.
		if( expBonus != _lastDispExpBonus ) {
			TextControl.setIdText (_infoMc.getChildByTree("bonusMc.textDt"), 1409 );//"強化合成"
		
			if( _lastDispExpBonus == 0 ) {
				ZnUtils.StopLabel( _infoMc, "simple" );
				animTaskManager.add(AnimetionTask.generatePlayLabel( _infoMc, "out1", false ));
				animTaskManager.add(AnimetionTask.generateLabelWait( _infoMc, "multi", false ));
			}
			// 増減に応じて、音の表現を替える。
			int sound = (_lastDispExpBonus < expBonus ? 8 : 0);
			animTaskManager.add(AnimetionTask.generateIntTextAnim(_infoMc.getChildByTree("expBonusNumMc.textDt") as pumpkin.text.TextField, "＋%s", _lastDispExpBonus, expBonus, sound));
			_lastDispExpBonus = expBonus;	
			bDoneShowBonus = true;
		}




		// The metal bonus panel starts hidden. If a bonus animation was queued, the visibility
		// change is added to the task manager after it. Otherwise the panel copies _infoMc's
		// visibility immediately.
		if( 0 < metalBonus ) {
			// ボーナスヒット表示
			TextControl.setIdText (metalBonusMc.getChildByName("titleDt"), 1410 );//Sランクボーナス
			TextControl.setText (metalBonusMc.getChildByName("bonusDt"), Printf.printf("＋%s",ZnUtils.numberPlusStringComma(metalBonus)) );
			metalBonusMc.visible = false;

			if( bDoneShowBonus ) {
				animTaskManager.add(AnimetionTask.generateChangeVisible( metalBonusMc, _infoMc.visible, false ));
			}
			else {
				metalBonusMc.visible = _infoMc.visible;
			}
		}
		else {
			metalBonusMc.visible = false;
		}
		return bDoneShowBonus;
	}

	/// <summary>
	/// After this call the next playSyntheExpAndMetalBonus animates both numbers up from zero.
	/// </summary>
	public void clearAnimCache()
	{
		_lastDispExp = 0;
		_lastDispExpBonus = 0;
	}

	public void updateInfoMcPos()
	{
		if( _monster != null ) {
			// モンスター名称位置に合わせる
			AsPoint t = new AsPoint( _infoMc.parent.globalToLocal( _monster.m_captionGlobalPos.v ) );
			
			_infoMc.x = t.x;
			_infoMc.y = t.y;
			
			// 表示しきれないので調整する
			AsPoint pt = new AsPoint( _infoMc.localToGlobal( new AsPoint().v ) );
			// The clip's global top must be at least 65. It must be 65 plus the height of
			// expMultiplyBonusMc when that child is visible. If it is higher, it is pushed down
			// and converted back to local coordinates.
			float minY = 65;
			float height = (((DisplayObjectContainer)_infoMc).getChildByName("expMultiplyBonusMc").visible)? minY+((DisplayObjectContainer)_infoMc).getChildByName("expMultiplyBonusMc").height: minY;
			if( pt.y < height ) {
				pt.y = height;
				t = new AsPoint( _infoMc.parent.globalToLocal( pt.v ) );
				_infoMc.x = t.x;
				_infoMc.y = t.y;
			}
			
			// 表示しきれない対策
			if( 384 < _infoMc.y ) {
				_infoMc.y = 384;
			}
		}
	}

	/// <summary>
	/// Returns an empty name, and _updateNameInfo does nothing, so this variant shows no name line.
	/// </summary>
	protected override string _getName()
	{
		return(string.Empty);
	}

	protected override void _updateNameInfo()
	{
	}

}
