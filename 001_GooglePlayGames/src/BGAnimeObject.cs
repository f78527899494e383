/// <summary>
/// Moves one animated clip left on each control call by its own speed plus the scroll delta. The
/// speed is the number after the first underscore in the clip's current frame label. Once the
/// clip's right edge is left of global x 0, it is put back at the loop clip's x plus its own width.
/// reset restores the position captured at construction.
/// </summary>
public class BGAnimeObject
{
    public const string LOOP_MC_NAME = "loop";
    private pumpkin.display.MovieClip _mc;
    private int _scroll;
    private AsPoint _pos;
    private float _loop;

    public BGAnimeObject(pumpkin.display.MovieClip mc, pumpkin.display.MovieClip loopMc)
    {
        _mc = mc;
        _loop = loopMc.x;
        string label = AScomp.currentFrameLabel(mc);
        string numStr = AScomp.split(label, "_")[1] as string;
        _scroll = AScomp.toInt(numStr);
        _pos = new AsPoint(_mc.x, _mc.y);
    }

    public pumpkin.display.MovieClip m_mc
    { get { return _mc; } }

    public void release()
    {
    }

    public void reset()
    {
        _mc.x = _pos.x;
        _mc.y = _pos.y;
    }
    public void control(float scroll)
    {
        // With a label speed of 2 and a scroll delta of -3, x drops by 2 - (-3) = 5.
        _mc.x -= (_scroll - scroll);

        AsPoint pt = new AsPoint(_mc.localToGlobal(new UnityEngine.Vector2()));
        if (pt.x + _mc.width < 0)
	    {
            _mc.x = _loop + _mc.width;
	    }
    }
}
