/// <summary>
/// Immutable pair of a trait id and how the trait was obtained, both fixed by the constructor. The
/// obtain codes are TYPE_FIXED 1, TYPE_INHERIT 2 and TYPE.TYPE_AUTO 3; TYPE_RELEASE and TYPE_FLOWER
/// reuse the values 1 and 2.
/// </summary>
public class ProfileMonsterTrait
{
    public const int TYPE_RELEASE = 1; // 放出
    public const int TYPE_FLOWER  = 2; // 華
    // 特性の種類（MonsterTraitSelect と同じ符号）: 1 種族の固定特性、2 継承した特性、3 自動で付く特性
    public const int TYPE_FIXED   = 1;
    public const int TYPE_INHERIT = 2;
    public static class TYPE
    {
        public const int TYPE_AUTO = 3;
    }

    private int _id;
    private int _type;

    public ProfileMonsterTrait( int traitId, int getType )
    {
        _id = traitId;
        _type = getType;
    }
    
    public int m_id { get { return _id; } }
    public int m_type { get { return _type; } }
}
