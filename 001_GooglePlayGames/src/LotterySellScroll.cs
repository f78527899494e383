/**
 * ジャンボくじの売却ウィンドウでの売却予定のアイテム一覧
 */
public class LotterySellScroll : ScrollViewBase
{
	public LotterySellScroll(pumpkin.display.DisplayObject baseMc)
		: base(baseMc, null, null, null, 0) {
	}
	public override void release()
	{
		base.release();
	}

	// ほかのスクロールリストからもってくる
	public void createListItem(ScrollViewItemBase item) {
		// Adds a row built elsewhere; this list gives its base no touch callback.
		this._addItem(item);
	}
}
