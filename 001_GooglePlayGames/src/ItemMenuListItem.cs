/*
 * Builds one row of the item shop list, showing either the buy or the sell price chosen at
 * construction. _afterLoad builds the "ItemListBtn" frame only once, guarded by _bAfterLoad, and
 * fills in the name, price, owned count, rank and icon. _touch reports a tap only after that build
 * has finished, and touhEnd forwards to the base class's _touchEnd. setId and m_id store an index
 * that is set from outside.
 */
using UnityEngine;
using pumpkin.display;
using Ionic.Zlib;

/// <summary>
/// アイテム一覧の項目.
/// </summary>
public class ItemMenuListItem : ScrollViewItemBase {
	// 自身のID.
	private int _id;
	// 自身の持つデータ.
	private ProfileItemData _itemData;
	// ロード後である.
	private bool _bAfterLoad;
	// マスタデータからアイコンの参照.
	private ItemIcon _icon;
	// 価格.
	private int _price;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ItemMenuListItem( MovieClip mc, ProfileItemData itemData, bool bBuy ) : base( mc ) {
		_itemData = itemData;
		_bAfterLoad = false;
		// The price is fixed here: bBuy true takes m_buy, otherwise m_sell.
		_price = bBuy ? _itemData.m_buy : _itemData.m_sell;
		_id = 0;
	}

	/// <summary>
	/// ID登録.
	/// </summary>
	public void setId( int val ) {
		_id = val;
	}

	/// <summary>
	/// ID参照.
	/// </summary>
	public int m_id {
		get{ return _id; }
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release() {
		if ( _icon != null ) {
			// The icon is released before the base release.
			_icon.Release();
		}
		_icon = null;
		base.release();
	}

	/// <summary>
	/// タッチエンド.
	/// </summary>
	public void touhEnd() {
		base._touchEnd( this );
	}

	/// <summary>
	/// タップ状態の取得.
	/// </summary>
	protected override bool _touch() {
		// Taps are ignored until _afterLoad has built the row and created the icon.
		if ( _bAfterLoad == false || _icon == null || _mc == null ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 長押し状態の取得.
	/// </summary>
	protected override bool _longTouch() {
		return false;
	}

	/// <summary>
	/// 押下状態の取得.
	/// </summary>
	protected override bool _touchDown() {
		return false;
	}

	/// <summary>
	/// ロード後のリスト作成.
	/// </summary>
	protected override void _afterLoad() {
		// The guard stops a second call from rebuilding the frame and adding another icon.
		if ( _bAfterLoad == false ) {
			_mc.graphics.clear();
			m_sprite.removeAllChildren();
			// 3 アイテム一覧の枠を読み込む
			MovieClip mc = ResourceManager.getInstance().createResource( "ItemListBtn", ItemShopMenu.getFileName );
			construct( mc );
			// 4 表示データ生成
			string strPrice = ZnUtils.str2zenkaku(  Printf.printf( "%" + 5 + "dG", _price ));
			// 5 名前
			TextControl.setText( _mc.getChildByTree( "itemNameMc.textDt" ), _itemData.m_name );
			TextControl.setText( _mc.getChildByTree( "priceNumMc.textDt" ), AScomp.toString( strPrice ));
			TextControl.setText( _mc.getChildByTree( "numPossessTitleMc.textDt" ), "持っている数" );
			// 持ち数
			int num = 0;
			// Category 12 is counted with getEquipItemNum, and every other category with
			// getItemNum. The same check shows the rank only for category 12; other items hide the
			// rank and use rank label 0 for the background frame.
			if ( _itemData.m_category == 12 ) {	//装備の所持数
				num = ProfileSystem.m_profileUser.getEquipItemNum( _itemData.m_category, _itemData.m_id );
			} else {														//装備以外の所持数
				num = ProfileSystem.m_profileUser.getItemNum( _itemData.m_category, _itemData.m_id );
			}
			// The count is shown in full-width digits, so 7 appears as a full-width "7".
			string strNum = ZnUtils.int2zen( num );
			TextControl.setText( _mc.getChildByTree( "numMc.textDt" ), strNum );
			//ランク
			if ( _itemData.m_category == 12 ) {
				ProfileItemEquip profEquip = ProfileSystem.m_pItemDataManager.getItemObjectFromId( 12, _itemData.m_id ) as ProfileItemEquip;
				( _mc.getChildByTree( "itemRankMc" ) as MovieClip ).visible = true;
				( _mc.getChildByTree( "itemRankMc" ) as MovieClip ).gotoAndStop( EquipCommon.A_LABEL_RANK[ profEquip.m_rank ] );
				( _mc.getChildByTree( "itemBgRankMc" ) as MovieClip ).gotoAndStop( EquipCommon.A_LABEL_RANK[ profEquip.m_rank ] );
			} else {
				( _mc.getChildByTree( "itemRankMc" ) as MovieClip ).visible = false;
				( _mc.getChildByTree( "itemBgRankMc" ) as MovieClip ).gotoAndStop( EquipCommon.A_LABEL_RANK[ 0 ] );
			}
			// アイコン
			_icon = new ItemIcon( _itemData.m_spec );
			( _mc.getChildByName( "itemNull" ) as DisplayObjectContainer ).addChild( _icon );
			// ロード後である.
			_bAfterLoad = true;
		}
	}
}
