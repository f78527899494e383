//------------------------------------------------------------
// ジェム購入
//------------------------------------------------------------
public class GemPurchaseRequest : GemRequestBase
{
	// コンストラクタ
	public GemPurchaseRequest(ZnCallback.DefaultCallback cbRecv = null) : base(cbRecv) {}

	// ジェム購入時はtrue。ジェムを使用時はfalse
	override protected bool _bPurchaseGem { get { return true; } }

	// ジェム使用時の不足メッセージ
	override protected void _showNeedGemMessage() {}

	// ジェム使用時の不足メッセージ削除待ち
	override protected void _waitNeedGemMessage()
	{
		// With nothing to show on a shortage, the base sequence moves straight on to the purchase.
		base._setPhase(_PHASE_PURCHASE_IN);
	}
}
