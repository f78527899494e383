/*
 * Pairs one lottery reward with the mail IDs used to sell it, and looks up its item data once when
 * constructed; m_bSell and m_price both read from that data.
 */
using System.Collections;
/**
 * ジャンボくじミニゲーム結果時のアイテム一覧
 */
public class LotteryResultInfo
{
	private LotteryInfo _info;		// 結果アイテム1つ
	private ArrayList _aMailId;	// 売却用のメールID
	private ProfileItemData _item;

	public LotteryResultInfo(LotteryInfo info, ArrayList aMailId)
	{
		_info = info;
		_aMailId = aMailId;
		_item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_info.m_item);
	}

	// ゲット
	public LotteryInfo m_info { get { return _info; } }
	public ArrayList m_aMailId { get { return _aMailId; } }
	// 売却可能
	public bool m_bSell { get { return _item.m_bIsCanSell; } }
	/// <summary>
	/// Sell value per piece times the piece count; for example, 30 and 5 give 150.
	/// </summary>
	public int m_price { get { return _item.m_sell * _info.m_itemNum; } }
}
