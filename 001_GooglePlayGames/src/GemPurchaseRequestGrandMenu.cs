//------------------------------------------------------------
// メニューから直接呼び出され、終了時にメニューを有効化するもの
//------------------------------------------------------------
public class GemPurchaseRequestGrandMenu : GemPurchaseRequest
{
	// コンストラクタ
	public GemPurchaseRequestGrandMenu(ZnCallback.DefaultCallback cbRecv) : base(cbRecv)
	{
		// The grand menu is disabled for the whole request and turned back on only in
		// _finishRequest, so the two calls must stay paired.
		ProcessMain.getInstance().m_grandmenu.enable(false);
	}
	// リクエスト終了時の処理
	override protected void _finishRequest()
	{
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}
}
