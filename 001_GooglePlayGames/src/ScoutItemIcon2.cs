/*
 * Shows one item icon that drops into place while fading in, then plays a smoke effect. The owner
 * calls control on each update. It moves the icon from 144 units above toward the origin of its
 * own sprite. On landing it plays a sound and the smoke clip, and the clip's "end" label then
 * makes m_bEnd true.
 */
using pumpkin.display;
using UnityEngine;

public class ScoutItemIcon2 {
    protected const int ID_UI_ITEM_HELP = 0;

    static readonly int ICON_SIZE = 80;
    static readonly float DROP_HEIGHT = -144.0f;
    static readonly int DROP_FRAME = ASutil.Calc15FrameRateTo(4);

    ProfileItem _profile;
    MovieClip _smokeMc;

    AsPoint _posStart;
    AsPoint _posEnd;
    int _count;

    Sprite _parent;
    Sprite _iconSpr;

    public ScoutItemIcon2(ProfileItem profile, DisplayObjectContainer parent) {
        _profile = profile;

        _parent = new Sprite();
        parent.addChild(_parent);

        string fname = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(profile, ID_UI_ITEM_HELP, true);
        Bitmap bitmap = ResourceManager.getInstance().createBitmap(fname);
        _iconSpr = new Sprite();
        _iconSpr.addChild(bitmap);
        _parent.addChild(_iconSpr);

        _smokeMc = ResourceManager.getInstance().createResource("MystifyEffectMc", getSwfPath());
        ZnUtils.StopLabel(_smokeMc, 1);

        bitmap.width = ICON_SIZE;
        bitmap.height = ICON_SIZE;
        // Centres the bitmap on the sprite's origin; at 80 wide, x is -40.
        bitmap.x = -bitmap.width * 0.5f;
        bitmap.y = -bitmap.height * 0.5f;

        _posStart = new AsPoint(0, 0 + DROP_HEIGHT);
        _posEnd = new AsPoint();

        _count = 0;
    }

    public ProfileItem m_profile {
        get { return _profile; }
    }
    public Sprite m_iconSpr {
        get { return _iconSpr; }
    }
    public static string getSwfPath() {
        return "Effect/mystifyEffect.swf";
    }
    public void control() {
        if (_count < DROP_FRAME) {
            _count += ASutil.GetProgressFrame();
            // The offset is a quarter of the travel, negated, and it bends the path. From y -144
            // to 0 it is -36, and for x it is 0.
            _iconSpr.x = Interpolate.GetF(0, DROP_FRAME, _posStart.x, _posEnd.x, -(_posEnd.x - _posStart.x) * 0.25f, _count);
            _iconSpr.y = Interpolate.GetF(0, DROP_FRAME, _posStart.y, _posEnd.y, -(_posEnd.y - _posStart.y) * 0.25f, _count);
            // Alpha reaches 1 by half the drop frames.
            _iconSpr.alpha = Interpolate.GetF(0, DROP_FRAME / 2, 0, 1, 0, _count);
            // _count grows by the progress frame count and can overshoot DROP_FRAME, hence >=. The
            // outer check stops landing from firing twice.
            if (_count >= DROP_FRAME) {
                AsSoundManager.getInstance().playSe(35, 1f, 2, 0);
                _parent.addChild(_smokeMc);
                ZnUtils.playLabel(_smokeMc, 3);
            }
        }
    }
    public bool m_bEnd {
        get {
            return AScomp.currentFrameLabel(_smokeMc) == "end";
        }
    }
    public bool m_bAnimeEnd {
        get { return _count >= DROP_FRAME; }
    }
    public void release() {
        if (_parent.parent != null) {
            _parent.parent.removeChild(_parent);
        }
    }
}
