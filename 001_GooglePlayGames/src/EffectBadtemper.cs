/*
 * Attaches the "ijikeEffectMc" clip from the parade effect file to a battle monster. The clip is
 * sized to the monster's bottom-position scale and stays until the monster's m_bBadTemper flag is
 * false, when the effect asks to be released.
 */
using pumpkin.display;

//============================================================
//
// かんしゃく玉コメント演出
//
//============================================================
public class EffectBadtemper : EffectFbgBottom
{
	//============================================================
	
	public EffectBadtemper( BattleMonster mons ) : base( mons )
	{
		//--------------------------------
		// FBGのクリップ作成
	
		_createFbgClipForMons( getSwfPath(), "ijikeEffectMc", _mons );

		//--------

		var scale = new AsPoint();

		// The same scale goes on both axes, so the clip keeps its proportions.
		scale.x =
		scale.y = _mons.m_mcMons.calcBottomPosScale( _mons.m_mcMons.parent ).scale.toFloat();

		setScaleFgb( scale );
	}
	
	//============================================================

	public override bool m_bRequestRelease
	{
		get
		{
			return !_mons.m_bBadTemper;
		}
	}

	//------------------------------------------------------------
	
	public static string getSwfPath()
	{
		return "Effect/ParadeEffect.swf";
	}
}
