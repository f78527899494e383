/*
 * Shows a treasure-monster appearance through the DirectFocusMonster zoom flow and adds one step.
 * When the zoom-in starts, the base zoom-in runs first. Then, if the focused monster still exists,
 * message 973 has its "/monster/" pattern replaced with the species name and is shown in an
 * EffectOneMcAndMessage on priority sprite 113, which is registered with the effect manager and
 * played in.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;


/** トレジャーモンス出現演出クラス */
public class DirectAppearTreasureMons : DirectFocusMonster {
	/** キャプション: モンスターが大発生しているよ！ */
	protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0;

	/** メッセージ */
	protected EffectOneMcAndMessage _effMessage;

	
	/** コンストラクタ. */
	public DirectAppearTreasureMons( BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons ) : base( battleParam, creatureManager, mons ) {
	}
	
	
	/** 派生先で_effMessageを生成するので必要になるswf. */
	public static ArrayList getSwfPath() {
		ArrayList pathList = new ArrayList( new string[]
		{
			"Caption/CaptionEncountMessage.swf"
		} );
		
		return pathList;
	}
	
	/** ズームインで表示するスケール値を返す */
 	protected override float m_zoomInScale { get { return _battleParam.m_bgManager.m_bgInfo.m_screenScale; } }


	
	/** 開始フェーズに変化 */
	protected override void _changeZoomIn() {
		//メッセージ.
		base._changeZoomIn();
		BattleMonster monster = _creatureManager.getMonster( _monsUniqId );
		
		if (monster != null)
        {
            //メッセージ書き換え.
            String msg = MessageManager.getInstance().getMessage(973);
            // The "g" flag replaces every match of the pattern, not just the first.
            msg = AScomp.replace(msg, new RegexPack("/monster/", "g"), monster.m_profMons.m_profSpecies.m_name );
			
			Sprite baseMc = _battleParam.getPrioritySpr( 113 );
			// Uses index 0 of getSwfPath, the only entry in that list.
			MovieClip contentMc = ( MovieClip )ResourceManager.getInstance().createResource( "OutbreakMessageMc", ( string )DirectAppearTreasureMons.getSwfPath()[ 0 ] );
            _effMessage = new EffectOneMcAndMessage(msg, contentMc, baseMc, null);
            _battleParam.m_effectManager.addEffect( _effMessage );
			_effMessage.playIn();
		}
	}
}
