/*
 * Base type for a quest's attain condition. The three constants mirror ConstDefine's hunt, move
 * and delivery types. The base m_attainType returns -1 and release does nothing, both virtual for
 * subclasses.
 */
using UnityEngine;

public class EquestAttainData
{
	// m_attainType（ConstDefine.EQUEST_ATTAIN_TYPE_*）
	public const int ATTAIN_HUNT = ConstDefine.EQUEST_ATTAIN_TYPE_HUNT;
	public const int ATTAIN_MOVE = ConstDefine.EQUEST_ATTAIN_TYPE_MOVE;
	public const int ATTAIN_DELIVERY = ConstDefine.EQUEST_ATTAIN_TYPE_DELIVERY;

	public EquestAttainData()
	{
	}
	
	public virtual void release()
	{
	}
	
	public virtual int m_attainType
	{
		get { return -1; }
	}
}
