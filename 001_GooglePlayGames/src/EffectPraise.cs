/*
 * Shows a praise effect over a monster. The constructor places the "goodjobEffectMc" clip at the
 * monster's caption position, and each control call moves it there again.
 */
using pumpkin.display;

public class EffectPraise : EffectOneMc{
    // ------------------------
    // メンバ変数
    protected MCMonster _mcMons;

    // ---------------------------------
    // 生成・破棄
	public EffectPraise(MCMonster mcMons, DisplayObjectContainer parent) {
		_mcMons = mcMons;
        string symbol = "goodjobEffectMc";
        MovieClip mc = ResourceManager.getInstance().createResource(symbol, getSwfPath());
		construct(mc, parent);

        _updateMonsFollowPos();
	}
	//ファイルパスを取得
	public static string getSwfPath()
	{
        return "Effect/ParadeEffect.swf";
	}

	// -----------------------
	// 毎フレーム処理
	public override void control() {
		// control has no pause check and only re-follows the caption position.
		_updateMonsFollowPos();
	}

    // キャプション位置を追従
    protected void _updateMonsFollowPos() {
        setGlobalPos(_mcMons.m_captionGlobalPos);
    }

    /// <summary>
    /// This override has an empty body, so whatever the base _pause does is skipped for this
    /// effect.
    /// </summary>
    protected override void _pause(bool bPause) {
	}
}
