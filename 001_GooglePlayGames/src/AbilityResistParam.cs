// 耐性計算の返り値を保持するクラス

public class AbilityResistParam
{
	// 耐性の種類: 0..2 は ConstDefine.RESIST_*（弱い・普通・無効）、4 と 5 ははね返し.
	public const int _RESIST_NEUTRALITY = ConstDefine.RESIST_NORM;
	/// <summary>
	/// Type values from this value up fall past the resistance levels counted by
	/// ConstDefine.NUM_RESIST_LEVEL.
	/// </summary>
	public const int _RESIST_EXERT = ConstDefine.NUM_RESIST_LEVEL;		// これ以上はダメージ表の外
	public const int _RESIST_REPEL = 4;									// 無効ではね返す
	
	private int _id;
	private int _type;
	
	/// <summary>
	/// Starts with no id (-1) and type 3. AbilityBase._getUseResist uses this as its starting
	/// point, so only a lower value replaces it.
	/// </summary>
	public AbilityResistParam()
	{
		_id = -1;
		_type = 3;
	}
	
	public int m_id { get { return _id; } set { _id = value; } }
	public int m_type{ get { return _type; } set { _type = value; } }
}
