/*
 * Holds a fixed table of stat multipliers indexed by fullness bracket, and a read-only holder for
 * predicted monster stats filled from a received Hashtable.
 */
using System.Collections;

// 満腹度による能力ダウン補正値
// 0=99%, 1=98%以上 ... 7=30%以下
static class ScoutFoodRatio {
    /// <summary>
    /// Eight entries for brackets 0 to 7. The first three leave stats at 1.0, and the last drops
    /// them to 0.2.
    /// </summary>
    public readonly static ArrayList aScoutFoodRatio = new ArrayList(new float[] {
    1.0f, // 満腹度
    1.0f,
    1.0f,
    0.646f,
    0.5f,
    0.375f,
    0.25f,
    0.2f,
    });
}

// モンス未来ステータス
public class ScoutFutureStatus {
    int _level;
    int _Hp;
    int _Mp;
    int _Atk;
    int _Def;
    int _Int;
    int _Agl;

    public ScoutFutureStatus() {}

    public int level {
        get { return _level; }
    }
    public int Hp {
        get { return _Hp; }
    }
    public int Mp {
        get { return _Mp; }
    }
    public int Atk {
        get { return _Atk; }
    }
    public int Def {
        get { return _Def; }
    }
    public int Int {
        get { return _Int; }
    }
    public int Agl {
        get { return _Agl; }
    }

    public void setNetData(Hashtable data) {
        // Each field is read by a fixed key through AScomp.toInt. Hashtable keys are
        // case-sensitive, so "HP" and "Atk" must match exactly.
        _level = AScomp.toInt(data["level"]);
        _Hp = AScomp.toInt(data["HP"]);
        _Mp = AScomp.toInt(data["MP"]);
        _Atk = AScomp.toInt(data["Atk"]);
        _Def = AScomp.toInt(data["Def"]);
        _Int = AScomp.toInt(data["Int"]);
        _Agl = AScomp.toInt(data["Agl"]);
    }
}
