/**
 * 売却ウィンドウのアイテムを売るとどのくらいになるのかをはっきりさせる
 */
public class LotterySellScrollItem : ScrollViewItem
{
	private LotteryResultInfo _rewardInfo; // アイテムリストアイテムから持ってくる
	private AreaCampFacilitiesConversation _messageSet;
	
	/// <summary>
	/// Sell-window row built from the "SellItemListBtn" clip, showing one reward's name and its
	/// total sell price.
	/// </summary>
	public LotterySellScrollItem(LotteryResultInfo info, AreaCampFacilitiesConversation messageSet)
		: base(ResourceManager.getInstance().createResource("SellItemListBtn", "main/fukubiki.swf")) {
		_rewardInfo = info;
		_messageSet = messageSet;
	}

	// ロード後
	protected override void _afterLoad()
	{
		// With null reward info, the texts stay as they are in the clip; otherwise an m_price of
		// 150 reads as "150G".
		if(_rewardInfo != null) {
			
			// 名前
			TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _rewardInfo.m_info.m_name, false, true);
			//売却価格のテキスト
			TextControl.setText(_mc.getChildByTree("SellingPriceMc.textDt"), _messageSet.getMessage(51), false, true);

			// 価格 GじゃなくてEになったらやだのでprintf
			TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), Printf.printf(new object[]{"%dG", _rewardInfo.m_price}), false, true);
		}
	}
}
