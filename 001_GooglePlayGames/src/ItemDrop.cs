/*
 * An item dropped by a defeated monster: a treasure-box clip that carries the item's bitmap. It
 * starts its drop animation at construction, can be collected by cursor, and plays its own get and
 * landing sounds.
 */
using UnityEngine;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemDrop : ItemDropBase {

	protected const int ID_DROP_ITEM = 0;

	private Bitmap _grpMc;
	
	public ItemDrop( ItemManager manager, int dropMonsUniqId, ItemSpec itemSpec, AsPoint pos, DepthField depthField ) : base( manager, depthField ) {
		_info = new ItemInfo( itemSpec, dropMonsUniqId );
		
		_baseMc = ResourceManager.getInstance().createResource( "TreasureBoxMc", getSwfPath() );
		_grpMc = ResourceManager.getInstance().createBitmap( ProfileSystem.m_pItemDataManager.getFileNameFromSpec( itemSpec, 0, true ) );
		
		( _baseMc.getChildByName( "baseMc" ) as DisplayObjectContainer ).addChild( _grpMc );
		// Centres the bitmap horizontally and puts its bottom on the container origin, so a 40x30
		// bitmap sits at (-20,-30).
		_grpMc.x = -_grpMc.width / 2f;
		_grpMc.y = -_grpMc.height;
		_itemMc.addChild( _baseMc );
		
		_pos = pos.clone();
		_itemMc.x = _pos.x;
		_itemMc.y = _pos.y;
		
		// Skips the hidden phase so the drop plays at once.
		_step( PHASE_DROP );
	}

	public static string getSwfPath() {
		return "Item/drop_item.swf";
	}
	
	public override bool m_bGetCursor {
		get {
			return true;
		}
	}

	protected override void _stepGet() {
		base._stepGet();
		AsSoundManager.getInstance().playSe( (int)SE.ITEM_GET, 1f );
	}
	
	protected override MovieClip _getShadowMc() {
		return _baseMc.getChildByName( "shadow" ) as MovieClip;
	}
	
	protected override void _playLandingSe() {
		AsSoundManager.getInstance().playSe( (int)SE.ITEM_LANDING_METAL, 1f );
	}
}
