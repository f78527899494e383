/*
 * A field treasure box built from the clip of monster species 56, with a caption as a child. A
 * click inside its stage bounds tries to take it. Taking is refused when the battle does not allow
 * it. A box holding a monster raises an appear event once and stays on the field. An empty box
 * plays a sound and is marked collected. requestReleaseBox hides the box and asks for release
 * without collection.
 */
using UnityEngine;
using System.Collections;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemFieldBox : ItemBase {
	
	protected const int _BOX_SPECIES_ID = 56;
	
	private MovieClip _boxMc;
	private MovieClip _captionMc;
	private ProfileMonster _profMons;
	private bool _bShowTrue;

	public ItemFieldBox( ItemManager manager, AsPoint pos, ProfileMonster profMons, DepthField depthField ) : base( manager, depthField ) {
		_profMons = profMons;
		_bShowTrue = false;
		
		ItemSpec spec = ItemSpec.getSpecFromId( (int)SeedDB.IKEMONSPECIES.SPECIES_DUMMY );
		_info = new ItemInfo( spec, -1 );
		_info.setTreasure();

		MovieClip iconMc = ResourceManager.getInstance().createResource( "MonsterMc", getMonsterSwf() );
		iconMc.StopLabel( "ready" );
		_boxMc = iconMc.getChildByName( "monster" ) as MovieClip;
		_boxMc.removeChild( _boxMc.getChildByName( "bottom" ) );
		_boxMc.removeChild( _boxMc.getChildByName( "dam_mark" ) );
		_boxMc.removeChild( _boxMc.getChildByName( "acce_mark" ) );
		// Mirrors the box. The caption added below is mirrored again inside it, so the caption
		// shows the right way round.
		_boxMc.scaleX = -1f;
		
		_captionMc = ResourceManager.getInstance().createResource( "treasureBoxIconMc", getCaptionSwf() );
		_captionMc.playLabel( "in" );
		_captionMc.scaleX = -1f;
		_boxMc.addChild( _captionMc );
		
		ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _BOX_SPECIES_ID );
		// For example, an initial scale of 2 gives 1.5 on the clip; _drawShadow reads this value
		// on every draw.
		_baseScale = species.m_initialScale * 0.75f;
		_itemMc.scaleX = _baseScale;
		_itemMc.scaleY = _baseScale;
		_itemMc.addChild( _boxMc );
		
		_pos = pos.clone();
		_itemMc.x = pos.x;
		_itemMc.y = pos.y;
	}

	public ProfileMonster m_profMons {
		get {
			return _profMons;
		}
	}
	
	public override bool m_bGetCursor {
		get {
			return true;
		}
	}

	public override void release() {
		base.release();
	}

	private static string getMonsterSwf() {
		ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _BOX_SPECIES_ID );
		return "Monster/" + species.m_swfName;
	}

	private static string getCaptionSwf() {
		return "Caption/CaptionTreasureBoxIcon.swf";
	}

	public static ArrayList getSwfPath() {
		ArrayList aPath = new ArrayList( new string[] {
			getMonsterSwf(),
			getCaptionSwf()
		} );
		
		return aPath;
	}

	public override void control() {
		base.control();
	}

	protected override MovieClip _getShadowMc() {
		// A hidden box yields no shadow clip, so drawShadow removes its shadow sprite.
		return _boxMc.visible ? _boxMc.getChildByName( "shadow" ) as MovieClip : null;
	}
	
	/// <summary>
	/// _bShowTrue makes the event fire at most once per box, however many clicks follow.
	/// </summary>
	protected void _checkShowTrue() {
		if( _profMons != null ) {
			if( _bShowTrue ) {
				return;
			}
			_bShowTrue = true;
			dispatchEvent( new BattleEvent( "BATEVENT_APPEAR_TREASURE_MONSTER", _profMons, this ) );
		}
	}
	
	public void requestReleaseBox() {
		_boxMc.visible = false;
		_bRequestRelease = true;
	}
	
	/// <summary>
	/// The caption plays out even for a box holding a monster. That case then returns before
	/// base._get, so this method does not flag it as collected.
	/// </summary>
	protected override void _get() {
		if( !_manager.m_battleParam.m_bEnableTakeBox ) {
			return;
		}
		
		if( _captionMc != null ) {
			_captionMc.playLabel( "out" );
		}
		
		if( _profMons != null ) {
			_checkShowTrue();
			return;
		} else {
			AsSoundManager.getInstance().playSe( (int)SE.FIELD_TAKE_BOX, 1f );
		}
		
		base._get();
	}

	protected override bool _isHitCursor() {
		AsPoint pos = TargetCursor.getInstance().m_cursorPos;
		Rectangle rect = _itemMc.getBounds( _itemMc.stage );
		return AScomp.containsPoint( rect, pos );
	}
}
