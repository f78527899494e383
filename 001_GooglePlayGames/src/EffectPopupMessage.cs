/*
 * Shows a caption message that pops up over a monster after a frame delay. The clip is created
 * stopped and hidden with its text set. Each control call counts down the delay while not paused,
 * reveals and plays the clip once, and keeps the clip pinned to the monster's caption position.
 */
using System.Collections;
using pumpkin.display;

public class EffectPopupMessage : EffectOneMc
{
    // 定数
    protected const int ID_CAPTION_LEVEL_UP = 0;

    // メンバ変数
    protected MCMonster _mcMons;
    /// <summary>
    /// Frames left before the caption appears. A value of -1 marks it as already shown.
    /// </summary>
    protected int _delay;

    // 生成・破棄

    public EffectPopupMessage(MCMonster mcMons, DisplayObjectContainer parent, string message, int delay)
    {
        _mcMons = mcMons;
        _delay = delay;

        DebugUtil.assert(parent != null, "EffectPopupMessage.as:24");

        // getSwfPath returns a one-element list, so element 0 is the only path.
        MovieClip mc = ResourceManager.getInstance().createResource("StatusUpMc", getSwfPath()[0] as string);

        construct(mc, parent);

        _mcEffect.stop();
        _mcEffect.visible = false;
        TextControl.setText(_mcEffect.getChildByTree("baseMc.textDt"), message, false, true);

        _updateMonsFollowPos();
    }

    // ファイルパスを取得
    public static ArrayList getSwfPath()
    {
        ArrayList kRet = new ArrayList(new string[]
        {
            "Caption/CaptionLevelUp.swf"
        }
        );

        return kRet;
    }

    // 毎フレーム処理

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        if (_pauseCount > 0)
        {
            return;
        }

        // With a delay of 2 at one progress frame per call, the value goes 2, then 1, then 0, and
        // the caption appears on the second call. A delay of 0 appears on the first call. A delay
        // that starts negative never shows the clip.
        if (_delay >= 0)
        {
            _delay -= ASutil.GetProgressFrame();

            if (_delay <= 0)
            {
                // Setting -1 stops the countdown branch from running again, so visible and play
                // are applied only once.
                _delay = -1;

                _mcEffect.visible = true;
                _mcEffect.play();
            }
        }

        _updateMonsFollowPos();
    }
    // キャプション位置を追従
    protected void _updateMonsFollowPos()
    {
        // This runs at construction and every unpaused frame, so the caption tracks the monster as
        // it moves.
        setGlobalPos(_mcMons.m_captionGlobalPos);
    }
}
