/*
 * A gold coin item whose clip size follows the amount it carries. It waits hidden for the given
 * number of frames, then shows and enters its base's drop phases. It is collected by cursor or
 * forced through forceGetGold. Its shadow is shrunk and shifted, and its depth uses an offset y.
 */
using UnityEngine;
using System.Collections;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemGold2 : ItemDropBase {

	public const int ID_GOLD_01				= 0;
	public const int ID_GOLD_10				= 1;
	public const int ID_GOLD_100			= 2;

	protected const string SWF_GOLD_NORMAL 		= "item/gold.swf";
	protected const string SWF_GOLD_BIG			= "item/gold_big.swf";

	protected int _wait;
	
	public ItemGold2( ItemManager manager, AsPoint pos, int goldNum, int waitFrame, DepthField depthField ) : base( manager, depthField )
	{
		// Raises y to at least 367 on the passed point itself, so 300 becomes 367.
		if( pos.y < 367f ) {
			pos.y = 367f;
		}

		// 100 or more picks the largest clip, 10 to 99 the middle one, and anything lower index 0.
		int itemId = 0;
		if( goldNum >= 100 ) {
			itemId = ID_GOLD_100;
		} else if( goldNum >= 10 ) {
			itemId = ID_GOLD_10;
		}
		
		_initialize( itemId, pos );
		
		_info = new ItemInfo( new ItemSpec( -1, -1 ), -1 );
		_info.setGold( goldNum );
		_wait = waitFrame;
	}

	public static ArrayList getSwfPath() {
		ArrayList aPath = new ArrayList();
		aPath.Add( SWF_GOLD_NORMAL );
		
		if( ! ResourceManager.getInstance().m_bTutorialResourceLoad ) {
			aPath.Add( SWF_GOLD_BIG );
		}
		
		return aPath;
	}
	
	public override bool m_bGetCursor {
		get {
			return true;
		}
	}

	public override float getDepth() {
		if( _bGet ) {
			return 512f;
		}
		// The 317 offset makes a coin at y 367 report depth 50.
		return _pos.y - 317f;
	}

	public void forceGetGold() {
		_get();
	}
	
	private void _initialize( int itemId, AsPoint pos ) {
		ArrayList aItemClass = new ArrayList( new string[] { "ItemGoldSMc", "ItemGoldLMc", "ItemGoldLLMc" } ); 
		ArrayList aSwfList = new ArrayList( new string[] { SWF_GOLD_NORMAL, SWF_GOLD_BIG, SWF_GOLD_BIG } );
		
		_pos = pos.clone();
		
		_baseMc = ResourceManager.getInstance().createResource( ( string )aItemClass[ itemId ], ( string )aSwfList[ itemId ] );
		_baseMc.StopLabel( 1 );
		
		_itemMc.addChild( _baseMc );
		_baseMc.visible = false;
		_itemMc.scaleY = _itemMc.scaleX = _baseScale;

		_itemMc.x = _pos.x;
		_itemMc.y = _pos.y;
	}

	public override void control()
	{
		switch( _phase ) {
			case PHASE_HIDE:
				// Counts the wait down by frame progress. On the first frame after it reaches 0 or
				// less, the coin shows and starts dropping.
				if( _wait > 0 ) {
					_wait -= ASutil.GetProgressFrame();
				} else {
					_baseMc.visible = true;
					_step( PHASE_DROP );
				}
				break;
		}

		base.control();
	}

	protected override void _stepGet() {
		base._stepGet();
		AsSoundManager.getInstance().playSe( (int)SE.ITEM_GET_COIN, 1f );
	}

	protected override MovieClip _getShadowMc() {
		return _baseMc.getChildByName( "shadow" ) as MovieClip;
	}

	protected override void _setShadowScale() {
		// This runs from the base constructor, so _baseScale is already 0.5 when _initialize
		// scales the clip.
		_baseScale = 0.5f;
		base._setShadowScale();
	}

	protected override void _drawShadow( MovieClip shadowMc ) {
		_shadowSpr.scaleY = _shadowSpr.scaleX = _baseScale * _depthScale * _scale;

		Rectangle rStage = shadowMc.getBounds( _depthField.m_sprShadow.stage );
		Vector2 v = _depthField.m_sprShadow.globalToLocal( new Vector2( rStage.x, rStage.y ) );
		Rectangle r = shadowMc.getBounds( _depthField.m_sprShadow );
		_shadowSpr.width	= r.width  * 0.7f;
		_shadowSpr.height	= r.height * 0.7f;
		// The shadow is 70% of the bounds' size and shifted up and left by 30% of them. For
		// example, width 100 gives a width of 70 and x at v.x - 30.
		_shadowSpr.x		= v.x - r.width  * 0.3f;
		_shadowSpr.y		= v.y - r.height * 0.3f;
		_depthField.m_sprShadow.addChild( _shadowSpr );
		shadowMc.visible	= false;
	}

	protected override void _playLandingSe() {
		AsSoundManager.getInstance().playSe( ( int )SE.ITEM_LANDING, 1f );
	}
}
