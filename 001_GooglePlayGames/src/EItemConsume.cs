/// <summary>
/// Consume categories of an item (ProfileItemConsume.m_consumeCategory), as ConstDefine's
/// ITEM_CONSUME_CATEGORY_*.
/// </summary>
public static class EItemConsume
{
	public const int BATTLE_REVIVAL = ConstDefine.ITEM_CONSUME_CATEGORY_REVIVAL;	// 蘇生
}
