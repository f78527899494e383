/// <summary>
/// Holds one trait id together with how it was obtained (TYPE_RELEASE or TYPE_FLOWER).
/// </summary>
public class ProfileMonsterTrait
{
    public const int TYPE_RELEASE = 1; // 放出
    public const int TYPE_FLOWER  = 2; // 華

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
