/*
 * Defines the character emotion ids and a table that pairs each id with an animation label and a
 * clip instance name.
 */
using System.Collections;

internal static class EmotionId {
    public const int EMOTION_NORMAL    = 0;
    public const int EMOTION_IKARI     = 1;
    public const int EMOTION_NAKI      = 2;
    public const int EMOTION_SHOCK     = 3;
    public const int EMOTION_WARAI     = 4;
    public const int EMOTION_SURPRISE  = 5;
    public const int EMOTION_QUESTION  = 6;
    public const int EMOTION_ASE       = 7;
    public const int EMOTION_ASEKAKI   = 8;
    public const int EMOTION_SIBIRE    = 9;

    /// <summary>
    /// The table is read by position, so each entry's no must equal both its index and the matching
    /// EMOTION_* value; entries 5 to 9 carry only a write name with anime left empty, and entry 0
    /// has neither.
    /// </summary>
    public static ArrayList EMOTION_LABEL_ARRAY = new ArrayList (
        new Emotion [] 
    {
        // no で番号。EMOTION_* と掲載順序の番号を合わせておくこと。
        // anime には対応した MovieClip のラベル名。
        // write には対応した Mc のインスタンス変数の名前。
        new Emotion () { no =  0, anime = string.Empty,            write = string.Empty },
        new Emotion () { no =  1, anime = "_ikari", write = "ikariMc" },
        new Emotion () { no =  2, anime = "_naki",  write = "nakiMc" },
        new Emotion () { no =  3, anime = "_shock", write = "shockMc" },
        new Emotion () { no =  4, anime = "_warai", write = "waraiMc" },
        new Emotion () { no =  5, anime = string.Empty,           write = "bikkuriMc" },
        new Emotion () { no =  6, anime = string.Empty,            write = "hatenaMc" },
        new Emotion () { no =  7, anime = string.Empty,               write = "aseMc" },
        new Emotion () { no =  8, anime = string.Empty,           write = "asekakiMc" },
        new Emotion () { no =  9, anime = string.Empty,             write = "sibireMc" },
    });
}

/// <summary>
/// Mutable row type for EMOTION_LABEL_ARRAY, filled in with object initializers.
/// </summary>
public class Emotion {
    public Emotion () {}
    public int no { get; set; }
    public string anime { get; set; }
    public string write { get; set; }
}
