/*
 * Shows the level-up caption, or the level-max caption, above a battle monster. The caption shows
 * "＋N" when more than one level was gained. The effect keeps the monster's manager and unique id
 * instead of the monster, and each control looks the monster up again to follow its caption
 * position. If the lookup fails, the caption stays where it was.
 */
using System.Collections;
using pumpkin.display;

public class EffectLevelup : EffectOneMc
{
	//─────────────────────────────────────
	protected const int ID_CAPTION_LEVEL_UP = 0;
	//─────────────────────────────────────
	public EffectLevelup(
		DisplayObjectContainer	parent,
		BattleMonster			monster,
		int numLevelup
		)
	{
		// Storing the id instead of the monster lets _updatePos notice when the monster no longer
		// exists.
		_manager		= monster.m_manager;
		_monsUniqId		= monster.m_uniqId;
		
		string symbolName = "levelUpAnimeMc";
		// Reaching the maximum level switches the whole animation, and the level count text is
		// skipped.
		if(monster.m_level == monster.m_profMons.m_levelMax)
		{
			symbolName = "levelMaxAnimeMc";
		}
		
		MovieClip level = ResourceManager.getInstance().createResource( symbolName ,  getSwfPath()[0] as string );
		construct( level ,  parent , null , false );

		ZnUtils.playLabel( _mcEffect , "in" );
		
		
		if(monster.m_level != monster.m_profMons.m_levelMax)
		{
			//加算したレベル数を表示
			string numstr = string.Empty;
			// For a single level the text stays empty; for 3 levels it reads "＋3".
			if(1 < numLevelup) numstr = "＋" + numLevelup;
			TextControl.setText( _mcEffect.getChildByTree( "Lvupnum.TextMc.textDt" ) as pumpkin.text.TextField , numstr );
		}
		
		_updatePos();
	}
	//─────────────────────────────────────
	//	使用SWFリスト
	public static ArrayList getSwfPath()
	{
		// The constructor takes the first entry as the SWF path, so this list must keep that SWF
		// first.
		ArrayList aSwf = new ArrayList( new string[] {	"Caption/CaptionLevelUp.swf" } );
		return aSwf;
	}
	//─────────────────────────────────────
	public override void release()
	{
		base.release();
	}
	//─────────────────────────────────────
	public override void control()
	{
		if( !_bIgnorePause && 0 < _pauseCount ) return;			//ポーズ
		_updatePos();
	}
	//─────────────────────────────────────
	protected void _updatePos()
	{
		BattleMonster monster = _manager.getMonster( _monsUniqId );
		if(monster != null)
		{
			MCMonster mc = monster.m_mcMons;
			setGlobalPos( mc.m_captionGlobalPos );
		}
	}
	
	//─────────────────────────────────────
	private CreatureManager	_manager;
	private int				_monsUniqId;
}
