/*
 * Builds one read-only row of the equipment sell list. Once the base class finishes loading,
 * _afterLoad swaps the placeholder for the "SellItemListBtn" frame and fills in the rank frames,
 * the name with its plus value, the sell price and an icon. The three touch hooks always return
 * false, so the row never reacts to input.
 */
using UnityEngine;
using pumpkin.display;
using Ionic.Zlib;

/// <summary>
/// 売却装備リストの項目.
/// </summary>
public class ItemMenuEquipSellItem : ScrollViewItemBase {

	// 装備.
	private ProfileEquip _equip;
	// マスタデータからアイコンの参照.
	private ItemIcon _icon;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ItemMenuEquipSellItem( MovieClip dummyMc, ProfileEquip equip ) : base( dummyMc ) {
		// Only the equipment is stored here; nothing is drawn until _afterLoad runs.
		_equip = equip;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release() {
		base.release();
		// The icon exists only after _afterLoad, so a row released before loading has a null icon;
		// the parent check also skips an icon that was never attached.
		if ( _icon != null && _icon.parent != null ) {
			_icon.parent.removeChild( _icon );
		}
		_icon = null;
	}

	/// <summary>
	/// ロード後のリスト作成.
	/// </summary>
	protected override void _afterLoad() {
		// The placeholder drawing and children are cleared before construct, so the loaded frame
		// replaces them instead of stacking on top.
		_mc.graphics.clear();
		m_sprite.removeAllChildren();
		// 6 各売却装備リスト枠を読み込む
		MovieClip mc = ResourceManager.getInstance().createResource( "SellItemListBtn", ItemShopMenu.getFileName );
		construct( mc );
		// 7 表示データ生成.
		string strSell = ZnUtils.str2zenkaku(  Printf.printf( "%" + 5 + "dG", _equip.m_equip.m_sell ));
		// 8 外枠ランクを選ぶ
		( _mc.getChildByName( "itemBgRankMc" ) as MovieClip ).gotoAndStop( EquipCommon.A_LABEL_RANK[ _equip.m_equip.m_rank ] );
		// 装備ランクを切り替える.
		( _mc.getChildByName( "itemRankMc" ) as MovieClip ).gotoAndStop( EquipCommon.A_LABEL_RANK[ _equip.m_equip.m_rank ] );
		// 9 装備の名前
		string strPlus = string.Empty;
		// A plus value is appended only when positive: m_plus 3 gives a full-width "+3" after the
		// name, and 0 leaves the name bare.
		if ( _equip.m_plus > 0 ) {
			strPlus = ZnUtils.str2zenkaku( Printf.printf( "+%d", _equip.m_plus ));
		}
		TextControl.setText( _mc.getChildByTree( "itemNameMc.textDt" ), _equip.m_equip.m_name + strPlus );
		// 10 売値表示
		TextControl.setText( _mc.getChildByTree( "SellingPriceMc.textDt" ), "売値" );
		// 11 売値金額表示
		TextControl.setText( _mc.getChildByTree( "priceNumMc.textDt" ), strSell );
		// 装備アイコン.
		_icon = new ItemIcon( _equip.m_equip.m_spec );
		( _mc.getChildByTree( "itemNull" ) as MovieClip ).addChild( _icon );
	}

	/// <summary>
	/// タップ状態の取得.
	/// </summary>
	protected override bool _touch() {
		// Returning false from all three touch hooks keeps sell rows display-only.
		return false;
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

}
