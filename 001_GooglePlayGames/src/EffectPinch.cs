/*
 * Shows a status icon from the parade menu swf that signals how badly hurt a unit is. It is
 * created hidden and stopped. setHpCoutition then either shows the inner iconMc at one of three
 * medicinal level labels or hides the whole clip. Color tints passed in are ignored, and pausing
 * pauses only iconMc's children.
 */
using pumpkin.display;

public class EffectPinch : EffectOneMc
{
    // --------------------------------------------------
    /// 生成
    public EffectPinch(DisplayObjectContainer parent):
        base(ResourceManager.getInstance().createResource("StatusIconMc", getSwfPath()), parent) {

            // The icon stays invisible until setHpCoutition receives 1, 2 or 3.
            _mcEffect.visible = false;
            ZnUtils.StopLabel(_mcEffect, "pinchi_b");
	}

    // --------------------------------------------------
    // ファイルパスを取得
    public static string getSwfPath() {
		// The constructor uses this path to create the "StatusIconMc" symbol.
		return "UserInterface/UI_ParadeMenu.swf";
	}

    // --------------------------------------------------
    /// 瀕死度合をセット
    public void setHpCoutition(int hpc)
    {
        // Each of 1 to 3 shows the clip and parks iconMc on the matching medicinalLv label. Any
        // other value, such as 0 or 4, hides the whole clip.
        switch (hpc)
        {
            case 1:
                _mcEffect.visible = true;
                ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc") as DisplayObjectContainer, "medicinalLv1");
                break;

            case 2:
                _mcEffect.visible = true;
                ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc") as DisplayObjectContainer, "medicinalLv2");
                break;

            case 3:
                _mcEffect.visible = true;
                ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc") as DisplayObjectContainer, "medicinalLv3");
                break;

            default:
                _mcEffect.visible = false;
                break;
        }
    }

    // --------------------------------------------------
    // 描画カラー設定
    public override void setColorTransform(pumpkin.geom.ColorTransform color)
    {
    }
    // ポーズ
	protected override void _pause(bool bPause) {
        // The pause is applied to iconMc's children, not to the outer clip.
        ZnUtils.pauseMcChild(_mcEffect.getChildByName("iconMc") as MovieClip, bPause);
	}
}
