using pumpkin.display;

/// <summary>
/// アイテムもしくは宝箱取得エフェクト
/// </summary>
public class EffectItemGet : EffectOneMc
{
	/// <param name="pos">グローバル座標</param>
	/// <param name="bBox">宝箱かどうか</param>
	public EffectItemGet( Sprite parent , AsPoint pos , bool bBox )
	{
		string symbol = bBox ? "tresureboxgetEffectMc" : "ItemgetEffectMc";
		construct( ResourceManager.getInstance().createResource( symbol ,  "Effect/ParadeEffect.swf" ) ,  parent ,  pos,false );
		// Follows scroll and is also moved by addScrollPos, so it keeps its place on the scrolling
		// field.
		_bScrollFollow = true;	//	スクロール追従
		_bAdjustScroll = true;	//	スクロールする
	}
	/// <summary>
	/// シンボル取得　
	/// </summary>
	/// <param name="bBox">宝箱かどうか</param>
	public static string getSymbol( bool bBox )
	{
		return bBox ? "tresureboxgetEffectMc" : "ItemgetEffectMc";
	}
}
