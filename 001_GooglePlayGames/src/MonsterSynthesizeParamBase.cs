/*
 * Shows the base monster in the synthesis screen with two MonsterSyntheExpGauge objects.
 * _monsGauge sits on the base clip with the level-up effect, skip button and name callback.
 * _infoGauge drives the info panel's next-experience number. setSynthExp forwards the added
 * experience to both. _setMonster and updateGauge(true) give both the monster's profile. The
 * add-experience animation and its skip act only on _monsGauge, whose m_levelCount feeds the level
 * in the name and the level-up text.
 */
using pumpkin.display;
using System.Collections;

// 合成モンスター情報
public class MonsterSynthesizeParamBase : MonsterSynthesizeParam
{
	protected MonsterSyntheExpGauge _monsGauge;
	protected MonsterSyntheExpGauge _infoGauge;
	
	public MonsterSynthesizeParamBase( MovieClip baseMc, MovieClip circleMc, MovieClip infoMc, ButtonBase skipButton )
		: base( baseMc, circleMc, infoMc )
	{
		// _updateNameInfo is passed as the last argument so the gauge can refresh the name and
		// level-up text as it counts levels.
		_monsGauge = new MonsterSyntheExpGauge( _baseMc.getChildByName("gaugeMc") as MovieClip, _baseMc.getChildByName("gaugeMc").getChildByName("expMaxMc") as MovieClip, _baseMc.getChildByName("lvupEffect") as MovieClip, skipButton, _updateNameInfo );
		// ゲージを非表示にする
		_baseMc.getChildByName("gaugeMc").visible = false;
		
		// The info gauge gets no effect clip, skip button or callback.
		_infoGauge = new MonsterSyntheExpGauge( _infoMc, _infoMc.getChildByName("nextExpNumMc") as MovieClip, null, null, null );
	}

	public override void release()
	{
		_monsGauge.release ();
		base.release();
	}
	
	protected override void _control() 
	{
		_monsGauge.control ();
		
		// 数値がアクティブ状態のとき、処理を行う。
		if( AScomp.currentFrameLabel(_infoMc) == "stay" ) {
			_infoGauge.control();
		}
	}

	protected override void _setMonster( bool bMonster )
	{
		if( bMonster ) {
			_monsGauge.setMons( _monster.m_profMons );
			_infoGauge.setMons( _monster.m_profMons );
		}
	}

	protected override void _updateInfo()
	{
		// m_levelCount is zeroed first, so anything built from _getName during this update shows
		// the stored level with no gained levels.
		_monsGauge.m_levelCount = 0;
		base._updateInfo();
		
		if( _monster != null ) {
			// 次のレベルまでに必要な経験値表示
			int exp = ( _monster.m_profMons.m_nextExp == -1 ) ? 0: _monster.m_profMons.m_nextExp - _monster.m_profMons.m_nowExp;
			string val = ZnUtils.str2zenkaku (Printf.printf ("%8s", exp.ToString ()));

			TextControl.setText (_infoMc.getChildByTree ("nextExpNumMc.textDt"), val);

		}
	}

	protected override bool _checkCirclePosX( float pos )
	{
		return( pos <= 512f );
	}

	public override void setSynthExp( int val )
	{
		base.setSynthExp( val );
		_infoGauge.m_plusExp = val;
		_monsGauge.m_plusExp = val;
	}

	protected override void _updateNameInfo()
	{
		base._updateNameInfo();
		
		_baseMc.getChildByTree("gaugeMc.lvUpTextMc").visible = true;
		// Message 402 is formatted with the number of levels gained so far.
		TextControl.setText(_baseMc.getChildByTree("gaugeMc.lvUpTextMc.textDt") , ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( 402 ), _monsGauge.m_levelCount ) ) ); 
	}

	protected override string _getName()
	{
		// The level shown is the stored level plus the gauge's gained levels, for example 10 + 2
		// shows 12 in full-width digits.
		return( _monster.m_profMons.m_nick + "　" + MessageManager.getInstance().getMessage( 212 ) + ZnUtils.str2zenkaku((_monster.m_profMons.m_level+_monsGauge.m_levelCount).ToString()) );
	}

	// 拡張メソッド
	public void startAddExpAnim( int nowExp, int addExp, ArrayList aNextExp, MonsterSyntheExpGauge.EndAnimCallback cbEndAnim )
	{
		_monsGauge.startAddExpAnim( nowExp, addExp, aNextExp, cbEndAnim );
	}
	
	public void skipAddExpAnim()
	{
		_monsGauge.skipAddExpAnim();
	}

	
	/// <summary>
	/// With bReset, both gauges reload the monster profile before redrawing. Nothing happens when
	/// no monster is set.
	/// </summary>
	public void updateGauge( bool bReset )
	{
		if( _monster != null ) {
			if( bReset ) {
				_infoGauge.setMons( _monster.m_profMons );
				_monsGauge.setMons( _monster.m_profMons );
			}
			_infoGauge.updateGauge();
			_monsGauge.updateGauge();
		}
	}
}
