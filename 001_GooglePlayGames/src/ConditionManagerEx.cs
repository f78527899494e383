/*
 * Extends the manager with an inner EternalConditionManager for the same monster. addCondition
 * with bEternal set goes to the inner manager. control and endCheckConditionNextTurn run the inner
 * manager before the ordinary table, and isCondition, stage and resist queries combine both
 * tables. Because isCondition and getConditionStageNum are virtual, inherited queries such as
 * m_bSwoon, m_atkUpStage and isGoodCondition also see eternal conditions.
 */
using UnityEngine;

public class ConditionManagerEx : ConditionManager
{
	private EternalConditionManager	_eternalConditionManager;

	public ConditionManagerEx(BattleMonster mons) : base(mons)
	{
		this._eternalConditionManager	= new EternalConditionManager(mons);
	}
	
	public override void release()
	{
		base.release();
		if(this._eternalConditionManager!=null)
		{
			this._eternalConditionManager.release();
			this._eternalConditionManager	= null;
		}
	}

	public override void control(bool bPause,bool bEventMode)
	{
		if(this._eternalConditionManager!=null)
		{
			this._eternalConditionManager.control(bPause,bEventMode);
		}
		
		base.control(bPause,bEventMode);
	}

	public override void endCheckConditionNextTurn()
	{
		if(this._eternalConditionManager!=null)
		{
			this._eternalConditionManager.endCheckConditionNextTurn();
		}

		base.endCheckConditionNextTurn();
	}
	
	public override bool m_bSwoon
	{
		get{ return base.m_bSwoon;}
	}


	public override bool isCondition(int conditionId)
	{
		return	base.isCondition(conditionId) || this._eternalConditionManager.isCondition(conditionId);
	}
	
	
	public override int getConditionStageNum(int conditionId)
	{
		if(!isCondition(conditionId)){	return	-1;	}

		int stageValue = 0;
		int stageValueEternal = 0;
		
		stageValueEternal = this._eternalConditionManager.getConditionStageNum(conditionId);
		{
			ConditionStage cond	= this.m_aCondition[conditionId] as ConditionStage;
			if( cond !=null && cond is ConditionStage )
			{
				stageValue = cond.m_stageValue;
			}
		}
		
		// The two parts add up, capped at STAGE_VALUE_MAX, and an absent ordinary entry
		// contributes 0; ordinary stage 1 plus eternal stage 2 gives 2.
		if(stageValue==-1 && stageValueEternal==-1)	{return	-1;}

		int ret			= 0;
		ret			+= stageValue==-1 ? 0 : stageValue;
		ret			+= stageValueEternal==-1? 0 : stageValueEternal;
		
		return Mathf.Min(ret, ConditionStage.STAGE_VALUE_MAX);
	}

	public override void addCondition(int conditionId, bool bEternal=false)
	{
		if(bEternal)
		{
			this._eternalConditionManager.addCondition(conditionId,bEternal);
		}
		else
		{
			base.addCondition(conditionId,false);
		}
	}

	public override void removeCondition(int conditionId)
	{
		// removeCondition and clearCondition only act on the ordinary table, not on eternal
		// conditions.
		base.removeCondition(conditionId);
	}
	
	public override void clearCondition()
	{
		base.clearCondition();
	}
	
	public override bool isGoodCondition()
	{
		return base.isGoodCondition();
	}

	public override int getResistStage(int resistType)
	{
		int ret	= this._eternalConditionManager.getResistStage(resistType);
		foreach(Condition cond in this.m_aCondition.Values)
		{
			if(cond!=null)
			{
				ConditionResist ress = cond as ConditionResist;
				if( ress != null )
				{
					ret				+= ress.getResistStage(resistType);
				}
			}
		}
		return	ret;
	}
}

/// <summary>
/// Inner manager holding the conditions added with bEternal set.
/// </summary>
internal class EternalConditionManager : ConditionManager
{
	public EternalConditionManager( BattleMonster mons )	: base(mons)
	{
	}

	public override void control(bool bPause, bool bEventMode)
	{
		base.control(bPause,bEventMode);
		if( bPause || bEventMode )
		{
			return;
		}

		// After the normal tick, each eternal condition's lifetime is re-rolled on every unpaused
		// frame, so its countdown restarts from full each time.
		foreach(Condition cond in this.m_aCondition.Values)
		{
			if(cond!=null)
			{
				cond.resetAutoEndFrame();
			}
		}
	}
}
