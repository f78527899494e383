/// <summary>
/// Builds an animated background layer from a clip resource that loads asynchronously. The
/// constructor requests the resource. _cbLoaded wraps every child clip except the loop child in a
/// BGAnimeObject, gives each of them that loop child as its wrap point, and adds their clips to the
/// base sprite. Until that callback runs the object list is empty, so control, reset and release do
/// nothing. control turns the absolute scroll position it receives into a delta and passes it to
/// each object.
/// </summary>
public class BGAnime
{   
    private pumpkin.display.Sprite _baseSpr;
    private BGParamSlice _param;
    private string _filename;
    private pumpkin.display.MovieClip _srcMc;
    private System.Collections.ArrayList _aAnime;
    private float _scrollPos;

    public BGAnime(string filename, BGParamSlice param)
    {
        _filename = filename;
        _param = param;
        _baseSpr = new pumpkin.display.Sprite();
        _baseSpr.x = -512;
        _aAnime = new System.Collections.ArrayList();
        _scrollPos = 0;
        ResourceManager.getInstance().load(
            _filename,
            _cbLoaded,
            null,
            false
            );
    }

    public pumpkin.display.DisplayObject m_clip
    { get { return _baseSpr; } }

    public AsPoint m_orgPt
    { get { return _param.m_pos; } }

    public float m_speed
    { get { return 0; } }

    public float m_width
    { get { return _param.m_width; } }

    public float m_index
    { get { return _param.m_index; } }

    public BGParamSlice m_param
    { get { return _param; } }

    private void _cbLoaded(ResourceManager.IResourceLoader loader)
    {
        _srcMc = ResourceManager.getInstance().createResource("MapAnimeMc", _filename);

        _aAnime = new System.Collections.ArrayList();
        for (int ii = 0; ii < _srcMc.numChildren; ++ii)
        {
            // Every child is cast to MovieClip and its name is read at once, so each child of the
            // resource clip is expected to be a MovieClip.
            pumpkin.display.MovieClip animeMc = _srcMc.getChildAt(ii) as pumpkin.display.MovieClip;
            if (animeMc.name != BGAnimeObject.LOOP_MC_NAME)
            {
                _aAnime.Add(new BGAnimeObject(animeMc, _srcMc.getChildByName(BGAnimeObject.LOOP_MC_NAME) as pumpkin.display.MovieClip));
            }
        }
        // 追加
        foreach (BGAnimeObject animeObject in _aAnime)
        {
            _baseSpr.addChild(animeObject.m_mc);
        }

    }

    public void release()
    {
        foreach (BGAnimeObject animeObject in _aAnime)
        {
            animeObject.release();
        }
        // The list is replaced with an empty one, so later control and reset calls reach no
        // objects.
        _aAnime = new System.Collections.ArrayList();
    }

    public bool isLoad()
    {
        return true;
    }

    public void control(float scrollPos)
    {
        // move is the previous position minus the current one, so it is negative while the
        // position grows. For example, going from 40 to 45 passes -5. The first call compares
        // against 0.
        float move = _scrollPos - scrollPos;
        _scrollPos = scrollPos;
        foreach (BGAnimeObject animeObject in _aAnime)
        {
            animeObject.control(move);
        }
    }

    public void reset()
    {
        foreach (BGAnimeObject animeObject in _aAnime)
        {
            animeObject.reset();
        }
    }

    public pumpkin.display.Sprite m_bg
    { get { return _baseSpr; } }
}
