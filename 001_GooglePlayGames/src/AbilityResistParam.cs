// 耐性計算の返り値を保持するクラス

public class AbilityResistParam
{
	private int _id;
	private int _type;
	
	/// <summary>
	/// Type 3 is the no-resist default that _getUseResist only lowers.
	/// </summary>
	public AbilityResistParam()
	{
		_id = -1;
		_type = 3;
	}
	
	public int m_id { get { return _id; } set { _id = value; } }
	public int m_type{ get { return _type; } set { _type = value; } }
}
