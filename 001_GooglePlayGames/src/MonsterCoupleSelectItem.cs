//=========================================================
public class MonsterCoupleSelectItem : MonsterSelectItemBase
{
//=========================================================
//	メソッド

	/**
	構築.
	@param index			リスト内の描画位置
	@param itemHeight		アイテムの高さ
	@param sortId			モンスターのソート方法ID
	@param cbInRange		範囲内時のコールバック関数
	@param cbOutRange		範囲外時のコールバック関数
	*/
	public MonsterCoupleSelectItem() { }

	// 	構築.
	public MonsterCoupleSelectItem( int index, float itemHeight, int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange )
	{
		// Construction goes through the virtual construct so any subclass override also runs.
		construct( index, itemHeight, sortId, cbInRange, cbOutRange );
	}

	// 	構築.
	override public void construct( int index, float itemHeight, int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange )
	{
		base.construct( index, itemHeight, sortId, cbInRange, cbOutRange );
	}
}
