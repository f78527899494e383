using pumpkin.display;
using pumpkin.events;

/// <summary>
/// くらまし演出
/// </summary>
public class EffectMystify : EffectOneMc
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public EffectMystify( DisplayObjectContainer parent , float scale , int type = 0 )
		: base( ResourceManager.getInstance().createResource( MonsterCommon.getMystfyType( type ) ,  getSwfPath () ) ,  parent , null,false)
	{
		_bScrollFollow = true;	//	スクロール追従
		_bAdjustScroll = true;	//	スクロールする
		// Uniform scale applied after construction, replacing the clip's own scale.
		_mcEffect.scaleX = _mcEffect.scaleY = scale ;
	}
	/// <summary>
	/// 演出が使用するSWFのパス
	/// </summary>
	/// <returns>SWFのパス</returns>
	public static string getSwfPath()
	{
		return "Effect/mystifyEffect.swf";
	}
	/// <summary>
	/// 廃棄処理
	/// </summary>
	public override void release()
	{
		base.release();
	}
}
