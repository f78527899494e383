/*
 * Owns one monster's active conditions in a Hashtable keyed by id; removal stores null instead of
 * deleting the key, so every loop skips null entries. addCondition, removeCondition and
 * clearCondition only queue requests. control applies those requests through _addRemoveCondition
 * at its start, then ticks each condition and removes the ones that ended. Paired ids cancel each
 * other instead of stacking, and stage conditions step up or down. Each start and end is reported
 * to the monster through startCondition and endCondition.
 */
using UnityEngine;
using System.Collections;

public class ConditionManager
{
	protected BattleMonster		_mons;
	private ArrayList			_aAddedConditionId;
	private ArrayList			_aRemovedConditionId;
	/// <summary>
	/// Ids of bad conditions that ended on their own with a non-default end-time scale; read
	/// through m_aAutoEndBadConditionId.
	/// </summary>
	private ArrayList 			_aAutoEndBadConditionId = new ArrayList();
	private bool				_bRequestClear;

	/// <summary>
	/// Mutually cancelling pair: adding 28 while 18 is active removes 18 and drops 28, and the
	/// reverse.
	/// </summary>
	protected static ArrayList _A_RANK_CONDITION_ID 
		= new ArrayList(new int[]{ 28,
								  18});
	/// <summary>
	/// Opposing stage ids sit at even and odd positions. Id 27 is paired with -1, so
	/// _addConditionStage still handles it as a stage condition.
	/// </summary>
	protected static ArrayList _A_RANK_CONDITION_ID_STAGE 
		=  new ArrayList(new int[]{ 	 //! ステージありのコンディションIDと
									21, 12,
									22, 13,
									23, 14,
									24, 15,
									27, -1});	//! ステージなしのコンディションID
											//! で
											//! ±0 の値を踏んでいるように処理するもののID

	private System.Collections.Hashtable		_aCondition;

	public ConditionManager( BattleMonster mons )
	{
		_mons					= mons;
		_aCondition				= new System.Collections.Hashtable();
		_aAddedConditionId		= new ArrayList();
		_aRemovedConditionId	= new ArrayList();

		_bRequestClear			= false;
	}
	
	public virtual void release()
	{
	}

	public BattleMonster m_mons
	{
		get{return _mons;}
	}

	public virtual void control(bool bPause,bool bEventMode)
	{
		// Queued requests are applied before the pause check, so additions and removals take
		// effect even while paused or in event mode.
		_addRemoveCondition();

		if(!bPause && !bEventMode)
		{
			ArrayList removeKey	= new ArrayList();
			foreach(Condition cond in _aCondition.Values)
			{
				if(cond!=null)
				{
					int id = cond.m_id;
					cond.control();
					
					if(cond.m_bEnd)
					{
						// This check must come before release, because release resets the scale to
						// 1 and would hide the difference.
						if( cond.m_bDiffAutoEndFrameScale && cond.m_bBadCondition )
						{
							_aAutoEndBadConditionId.Add(cond.m_id);
						}

						cond.release();
						removeKey.Add(id);
						
					}
				}
			}
			// Ended ids are collected first and removed afterwards, since writing into the
			// Hashtable while enumerating its Values makes the enumerator throw.
			foreach(int id in removeKey)
			{
				_removeNowCondition(id);
			}
		}
	}
	
	public virtual void endCheckConditionNextTurn()
	{
		// Immediately removes, with end messages, every active condition whose data sets
		// m_bNextTurnEnd.
		ArrayList removeKey	= new ArrayList();
		foreach(Condition cond in _aCondition.Values)
		{
			if(cond!=null)
			{
				int id = cond.m_id;
				ConditionData data = ConditionDataManager.getInstance().getConditionData(id);
				if(data != null && data.m_bNextTurnEnd){
					removeKey.Add(cond.m_id);
				}
			}
		}
		foreach(int id in removeKey)
		{
			_removeNowCondition(id);
		}
	}
	
	public void actionEnd()
	{
		// Conditions that react here, such as ConditionDaibougyo, only queue their removal, so the
		// table is not changed during this loop.
		foreach(Condition cond in _aCondition.Values)
		{
			if(cond!=null)
			{
				cond.actionEnd();
			}
		}
	}

	public virtual bool m_bSwoon
	{
		get{ return isCondition(5) || isCondition(3); }	// 眠り・麻痺は行動不能
	}

	public virtual bool m_bDeActive
	{
		get{ return m_bSwoon || isCondition(10);}	//! 魅惑は行動不能
	}

	public virtual bool isCondition(int conditionId)
	{
		bool ret = ASutil.GetHash(_aCondition,conditionId) != null ? true : false;
		return	ret;
	}

	public virtual int getConditionStageNum(int conditionId)
	{
		// Returns -1 when the condition is absent and 0 for an active condition that is not a
		// ConditionStage. Otherwise it returns the stage, capped at STAGE_VALUE_MAX.
		if(!isCondition(conditionId)){	return	-1;	}

		int stageValue = 0;
		
		{
			ConditionStage cond	= _aCondition[conditionId] as ConditionStage;
			if( cond !=null && cond is ConditionStage )
			{
				stageValue = cond.m_stageValue;
			}
		}
		
		if(stageValue==-1)	{return	-1;}
		
		int ret			= 0;
		ret			+= stageValue==-1 ? 0 : stageValue;
		
		
		return Mathf.Min(ret, ConditionStage.STAGE_VALUE_MAX);
	}

	public virtual void addCondition(int conditionId, bool bEternal=false)
	{
		// Only queued, so the condition starts at the next control call; bEternal is ignored at
		// this level.
		_aAddedConditionId.Add(conditionId);
	}

	public virtual void removeCondition(int conditionId)
	{
		_aRemovedConditionId.Add(conditionId);
	}
	
	public virtual void clearCondition()
	{
		_bRequestClear	= true;
	}
	public virtual bool isGoodCondition()
	{
		int cnt = 0;
		foreach(int id in MonsterCommon.getGoodConditionArray())
		{
			if(isCondition(id)){cnt++;}
		}
		return 0 < cnt;
	}
	public DamageInfo calcDamageDeffence(DamageInfo dmg,AbilityParam ability)
	{
		// Condition 31 is applied before 27, so 27 reduces the already reduced value.
		if(isCondition(31))
		{
			ConditionDaibougyo cond	= _aCondition[31] as ConditionDaibougyo;
			if(cond != null)
			{
				dmg = cond.calcDamageDeffence(dmg,ability);
			}
		}
		
		if(isCondition(27))
		{
			ConditionFubaha cond	= _aCondition[27] as ConditionFubaha;
			if(cond != null)
			{
				dmg = cond.calcDamageDeffence(dmg,ability);
			}
		}
		return	dmg;
	}

	public int m_atkUpStage { get{ return _calcStage(21,12); }}
	public int m_defUpStage { get{ return _calcStage(22,13); }}
	public int m_aglUpStage { get{ return _calcStage(23,14); }}
	public int m_intUpStage { get{ return _calcStage(24,15); }}
	public int m_fubahaUpStage { get{
		int stage = getConditionStageNum(27); 
		return stage == -1 ? 0 : stage; }}

	public virtual int getResistStage(int resistType)
	{
		int ret	= 0;
		// Sums m_power over every active ConditionResist; resistType is passed on, but
		// ConditionResist does not use it.
		foreach(Condition cond in _aCondition.Values)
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

	public System.Collections.ArrayList m_aAutoEndBadConditionId
	{
		get{ return _aAutoEndBadConditionId; }
	}

	public void clearAutoEndBadConditionId()
	{
		// Assigns a new list instead of clearing the old one, so a list fetched earlier keeps its
		// old contents.
		_aAutoEndBadConditionId	= new System.Collections.ArrayList();
	}

	protected System.Collections.Hashtable m_aCondition
	{
		get{return _aCondition;}
	}

	// 状態変化の追加と削除
	public void _addRemoveCondition()
	{
		// A clear request wins over everything queued: pending adds and removes are discarded, and
		// every active condition is removed with end messages.
		if(this._bRequestClear)
		{
			this._bRequestClear		= false;
			
			this._aAddedConditionId 	= new System.Collections.ArrayList();
			this._aRemovedConditionId	= new System.Collections.ArrayList();
			
			ArrayList removeKey	= new ArrayList();

			foreach(Condition cond in this._aCondition.Values)
			{
				if(cond!=null)
				{
					removeKey.Add(cond.m_id);
				}
			}

			foreach(int id in removeKey)
			{
				this._removeNowCondition(id);
			}
			return;
		}

		if(this._aAddedConditionId.Count>0)
		{
			foreach(int id in this._aAddedConditionId)
			{
				// Stage ids are fully handled by _addConditionStage. For other ids, an already
				// active condition only gets its lifetime re-rolled instead of a duplicate.
				bool bValid = this._addConditionStage(id);
				
				if(!bValid)
				{
					Condition cond = this._aCondition[id] as Condition;
				
					if(cond==null)
					{
						bool	_bRemove	= false;
						// Id 1 is dropped while 2 is active, 2 silently removes 1 before being
						// added, and 4 resets the monster's AI thinking before being added.
						switch(id)
						{
						case 1:	//厄 毒or猛毒は、重複しない。
							{
								if(isCondition(2))
								{
									_bRemove	= true;
								}
							}
							break;
						case 2:	
							{
								this._removeNowCondition(1, false);	// 猛毒をもらったら毒は消す
							}
							break;
						case 4:
							{	this._mons.m_aiProf.resetAIThink();}
							break;
						default:
							{
								// Other ids cancel against their partner in _A_RANK_CONDITION_ID:
								// an active partner is removed and the new id is not added.
								int invCond = this._getInvCondition(id, _A_RANK_CONDITION_ID);
								if(0<=invCond && isCondition(invCond))
								{
									this._removeNowCondition(invCond);
									_bRemove	= true;
								}
							}
							break;
						}
						if(!_bRemove){this._addNowCondition(id);}
					}
					else
					{	cond.resetAutoEndFrame();	}
				}
			}
			this._aAddedConditionId 	= new System.Collections.ArrayList();
		}

		// Removals run after additions, so an id both added and removed in one frame ends up
		// absent.
		if(this._aRemovedConditionId.Count>0)
		{
			foreach(int id in this._aRemovedConditionId)
			{
				this._removeNowCondition(id);
			}
			this._aRemovedConditionId	= new System.Collections.ArrayList();
		}
	}
	
	/// <summary>
	/// Returns false for ids outside _A_RANK_CONDITION_ID_STAGE. If the opposite id is active, it
	/// loses one stage and is removed at 0, and the new id is not added. Otherwise an active same
	/// id re-rolls its lifetime and gains a stage, and an absent one is created at stage 1. For
	/// example, 12 at stage 2 plus a new 21 leaves 12 at stage 1.
	/// </summary>
	protected bool _addConditionStage(int conditionId)
	{
		// [s0,i0,s1,i1,....]  成長・阻害の互いの状態変化ID。　s0=12 i0=21

		int invCond = this._getInvCondition(conditionId, _A_RANK_CONDITION_ID_STAGE);
		if(AScomp.indexOf(_A_RANK_CONDITION_ID_STAGE, conditionId) < 0 )
		{
			return false;
		}
		
		ConditionStage cond	= ASutil.GetHash(this._aCondition,invCond) as ConditionStage;
		if(cond!=null)
		{
			cond.addStageValue(-1);
			if(cond.m_stageValue==0)
			{
				this._removeNowCondition(invCond);;
			}
			else
			{
				this._mons.updateConditionStage();
			}
		}
		else
		{
			ConditionStage condSampe	= ASutil.GetHash(this._aCondition,conditionId) as ConditionStage;
			if(condSampe!=null)
			{
				condSampe.resetAutoEndFrame();
				condSampe.addStageValue(1);
				this._mons.updateConditionStage();
			}
			else
			{
				this._addNowCondition(conditionId);
			}
		}
		
		return true;
	}

	protected int _getInvCondition( int conditionId, ArrayList list)
	{
		int index	= AScomp.indexOf(list,conditionId);
		if(index<0){return -1;}
		
		// An even index maps to the next entry and an odd index to the previous one. In the stage
		// list, 21 at index 0 gives 12 and 12 at index 1 gives 21. Ids not in the list give -1.
		int rem		= index % 2;
		index		= index - rem + (1-rem);
		return AScomp.toInt(list[index]);
	}

	// conditionを付加する
	protected void _addNowCondition(int conditionId)
	{
		// Existing conditions hear about the new id before it is stored, which lets one such as
		// ConditionDaibougyo queue its own removal; an already active id is left untouched.
		Condition cond	= ASutil.GetHash(this._aCondition,conditionId) as Condition;
		if(cond!=null){return;}

		foreach(Condition condSampe in _aCondition.Values)
		{
			if(condSampe!=null)
			{
				condSampe.addNewCondition(conditionId);
			}
		}
		
		cond		= this._createCondition(conditionId);
		this._aCondition[cond.m_id] = cond;
		this._mons.startCondition(cond.m_id);
	}

	// conditionを削除する
	protected void _removeNowCondition(int conditionId, bool bEndMes = true)
	{
		// Acts only on an active id: it releases the condition, resets AI thinking for id 4, nulls
		// its slot and passes bEndMes on to the monster's endCondition.
		Condition cond	= ASutil.GetHash(this._aCondition,conditionId) as Condition;
		if(cond!=null)
		{
			cond.release();
			
			switch(conditionId)
			{
			case 4://博愛
				{
					m_mons.m_aiProf.resetAIThink();
				}
				break;
				
			}
			
			this._aCondition[conditionId]	= null;
			this._mons.endCondition(conditionId,bEndMes);
		}
	}

	protected Condition _createCondition( int conditionId )
	{
		Condition cond;
		switch(conditionId)
		{
		case 1: // 厄
		case 2: // 猛毒
			cond = new ConditionPoison(this, conditionId); break;
		case 5: // 眠り
			cond = new ConditionSleep(this, conditionId); break;
		case 3: // 麻痺
			cond = new ConditionParalyze(this, conditionId); break;
		case 10:	//! 魅惑
		case 11:	//! 混乱
			cond = new ConditionMind(this, conditionId); break;
		case 18://! 反射
		case 28://! 反魔法
			cond = new ConditionResist(this, conditionId); break;
		case 25:
			cond = new ConditionMahocanta(this, conditionId); break;		
		case 19:
			cond = new ConditionRehoimi(this, conditionId); break;		
		case 31: // 大防御
			cond = new ConditionDaibougyo(this, conditionId); break;
		case 32:
			cond = new ConditionMamorinokiri(this, conditionId); break;
			
		case 12:	//! 攻撃成長
		case 13:	//! 防御成長
		case 14:	//! 俊敏成長
		case 15:	//! 魔力成長
		case 21:	//! 攻撃阻害
		case 22:	//! 防御阻害
		case 23:	//! 俊敏阻害
		case 24:	//! 魔力阻害
			cond = new ConditionStage(this, conditionId); break;
		case 27:
			cond = new ConditionFubaha(this, conditionId); break;
		case 20:	//! リザオラル
			cond = new ConditionRezaoraru(this, conditionId);
			break;
		// base conditions
		case 0:  // 呪い
		case 4:  // 博愛
		case 6:  // 気絶
		case 7:  // 死
		case 8:  // スリープ１
		case 9:  // スリープ２
		case 16:	//! 絶対防御
		case 17:	//! 溜め
		case 26:	//! 絲
		case 29:	//! 分散
		case 30:	//! 自動回復
		case 33:	//! 司祭の祈り
			cond = new Condition(this, conditionId); break;
		default:
			DebugUtil.assert(false, "管理外のコンディションID");
			cond = new Condition(this, conditionId); break;
		}

		// 状態変化メッセージ
		this._mons.conditionMessage(conditionId);

		// 状態変化の自然回復時間設定
		float scale		= 1.0f;
		// Bad conditions take their end-time scale from the monster. resetAutoEndFrame then
		// re-rolls the lifetime with that scale, replacing the constructor's unscaled roll.
		if(AScomp.indexOf(MonsterCommon.getBadConditionArray(),conditionId) != -1)
		{	scale		= this._mons.calcBadConditionHealFrameScale(scale);	}
		
		cond.m_autoEndFrameScale	= scale;
		cond.resetAutoEndFrame();
		return cond;
	}

	private int _calcStage(int upConditionId,int downConditionId)
	{
		// Result is the first id's stage minus the second id's stage, clamped to −2..2, with
		// absent ids counting as 0. For attack, 21 at stage 1 and 12 at stage 2 gives −1.
		int stageDef	= getConditionStageNum(upConditionId);
		stageDef		= stageDef==-1 ? 0 : stageDef;
		
		int stageDefDown	= getConditionStageNum(downConditionId);
		stageDefDown		= stageDefDown==-1 ? 0 : -stageDefDown;
		int rank				= stageDef  + stageDefDown;
		
		return	Mathf.Max(Mathf.Min(rank,2),-2);
	}
}
