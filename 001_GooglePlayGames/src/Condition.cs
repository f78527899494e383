/*
 * Base status condition that reads its parameters by id from ConditionDataManager and keeps two
 * frame counters. ConditionManager calls control on each unpaused frame and removes the condition
 * once m_bEnd turns true. Subclasses override _procRepeat for periodic effects, and override the
 * defence, action-end and new-condition hooks, which do nothing here.
 */
using UnityEngine;

public class Condition
{
	protected ConditionManager	_manager;
	protected int				_id	;
	protected ConditionData		_data	;
	protected int				_autoEndFrame	;
	protected int				_repeatFrame	;
	protected float				_autoEndFrameScale	;
	
	public Condition(ConditionManager manager,int conditionId)
	{
		_manager		= manager;
		_id				= conditionId		;
		_data			= ConditionDataManager.getInstance().getConditionData(_id);
		DebugUtil.assert(_data!=null, Printf.printf("状態変化データが見つからなかった  _id %d", _id ));
		
		_autoEndFrameScale	= 1.0f;
		_autoEndFrame			= -1;
		
		if(m_bAutoEnd)
		{
			// Lifetime is a getRange16 roll between the data's min and max, times 30 frames; a
			// roll of 3 gives 90. ConditionManager re-rolls it with a scale right after creation.
			_autoEndFrame		= ZnRandom.globalInstance().getRange16(_data.m_autoEndMin, _data.m_autoEndMax) * 30;
		}

		_repeatFrame		= -1;
		if(_data.m_repeatFrame>0)
		{
			_repeatFrame	= _data.m_repeatFrame;
		}
	}
	
	public virtual void release()
	{
		_autoEndFrameScale	= 1.0f;
	}
	public virtual int m_id
	{
		get{return _id;}
	}
	public virtual bool m_bEnd
	{
		get{return m_bAutoEnd && _autoEndFrame<=0;}
	}
	public bool m_bAutoEnd
	{
		get{ return _data.m_autoEndMin !=0 && _data.m_autoEndMax != 0; }
	}
	public virtual void control()
	{
		// A condition whose m_autoEndMin is zero or below neither repeats nor counts down here. A
		// repeat counter of -1 means no periodic effect; once it reaches zero, _procRepeat runs
		// and the counter restarts from the data value.
		if(_data.m_autoEndMin <=0){return;}
		if(0<=_repeatFrame)
		{
			_repeatFrame		-= ASutil.GetProgressFrame();
			if(_repeatFrame <= 0)
			{
				_repeatFrame	= _data.m_repeatFrame;
				_procRepeat();
			}
		}
		if(0<_autoEndFrame)
		{
			_autoEndFrame		-= ASutil.GetProgressFrame();
		}
	}
	public virtual void resetAutoEndFrame()
	{
		if(_data.m_autoEndMin !=0 && _data.m_autoEndMax != 0)
		{
			_autoEndFrame		= ZnRandom.globalInstance().getRange16(_data.m_autoEndMin, _data.m_autoEndMax) * 30;
			// The scale is applied with rounding up: 90 frames at scale 0.5 gives 45, and 45 at
			// 0.5 gives 23.
			_autoEndFrame		= AScomp.toInt( Mathf.Ceil( _autoEndFrame * _autoEndFrameScale ) );
		}
	}
	public virtual void addNewCondition(int id)
	{
	}
	public virtual void actionEnd()
	{
	}
	public virtual DamageInfo calcDamageDeffence(DamageInfo dmg,AbilityParam ability)
	{
		return dmg;
	}

	public virtual float m_autoEndFrameScale
	{
		set{_autoEndFrameScale = value;}
	}

	public virtual bool m_bDiffAutoEndFrameScale
	{
		get{ return _autoEndFrameScale!=1.0f; }
	}

	public virtual bool m_bBadCondition
	{
		get{ return AScomp.indexOf(MonsterCommon.getBadConditionArray(),m_id) != -1 ? true : false; }
	}

	public virtual bool m_bGoodCondition
	{
		get{ return m_bBadCondition ? false : true; }
	}

	protected virtual void _procRepeat()
	{
	}

	protected virtual int _calcPowerLimit(int val)
	{
		int ret = val;
		// A powerLimit of 0 or less means no cap; 120 with limit 100 gives 100.
		if( 0<_data.m_powerLimit )
		{
			ret = Mathf.Min(val,_data.m_powerLimit);
		}
		return ret;
	}
}
