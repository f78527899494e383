/*
 * Holds one background layer: its type, the sprite its slices are drawn into, its slice objects
 * and its maximum width. The constructor and m_aBgSlice both make shallow copies of the list, so
 * callers can't add or remove slices, though the slice objects are shared. release() releases each
 * slice, as BGAnime when the type is BGParamInfo.TYPE_ANIME and as BGSlice2 otherwise.
 */
using System.Collections;
using pumpkin.display;

public class BGParam {
    //========================================================================//
    //[ Constant
    public const int TYPE_BG = 0;
    public const int TYPE_BACK = 1;
    public const int TYPE_FRONT = 2;
    //========================================================================//
    //[ Field
    Sprite _prioSpr;
    ArrayList _aBgSlice;
    float _maxWidth;
    int _type;
    //========================================================================//
    public BGParam(int type, Sprite prioSpr, ArrayList aBgSlice, float maxWidth) {
        _type = type;
        _prioSpr = prioSpr;
        _aBgSlice = (aBgSlice.Clone() as ArrayList);
        _maxWidth = maxWidth;
    }
    //========================================================================//
    public Sprite m_prioSpr {
        get { return _prioSpr; }
    }
    //========================================================================//
    public ArrayList m_aBgSlice {
        // Each read allocates a new list, and BGManager reads this every frame in _dispBg.
        get { return (_aBgSlice.Clone() as ArrayList); }
    }
    //========================================================================//
    public float m_maxWidth {
        get { return _maxWidth; }
    }
    //========================================================================//
    public int m_type {
        get { return _type; }
    }
    //========================================================================//
    public void release() {
        if (_type == BGParamInfo.TYPE_ANIME) {
            foreach (BGAnime anime in _aBgSlice) {
                anime.release();
            }
        }else {
            foreach (BGSlice2 slice in _aBgSlice) {
                slice.release();
            }
        }
    }
}
