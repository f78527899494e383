using UnityEngine;

public class EquestAttainData
{
	public EquestAttainData()
	{
	}
	
	public virtual void release()
	{
	}
	
	/// <summary>
	/// The base returns -1; subclasses supply their own type.
	/// </summary>
	public virtual int m_attainType
	{
		get { return -1; }
	}
}
