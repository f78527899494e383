/*
 * Pairs a meat item profile with a flag given at creation. It holds no display objects, and
 * release does nothing.
 */
using pumpkin.display;

public class ScoutItemMeat {
    ProfileItemMeat _profile;
    bool _bScriptAdd;

    public ScoutItemMeat(ProfileItemMeat profile, bool bScriptAdd) {
        _profile = profile;
        _bScriptAdd = bScriptAdd;
    }
    public ProfileItemMeat m_profile {
        get { return _profile; }
    }
    public bool m_bScriptAdd {
        get { return _bScriptAdd; }
    }
    public void release() {
    }
}
