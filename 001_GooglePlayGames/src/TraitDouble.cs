/*
 * Lets the owner act again at once, with _traitDoubleCount tracking the passes so that at most one
 * extra action fires before the counter resets to 0.
 */
using UnityEngine;

public class TraitDouble : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	protected const int TRAIT_DOUBLE_COUNT = 2;
	protected int _traitDoubleCount;
	
	//=========================================================================
	/** コンストラクタ.
	 @param traitId   トレイトスキルのID.
	 @param ownerMons  スキルのもち主.
	 */
	public TraitDouble(int skillId, BattleMonster mons) : base(skillId, mons)
	{
		_classType = (int)Const.TraitClassIndex.Attack;
		_traitDoubleCount = 0;
	}
	
	//=========================================================================
	/** 解放.
	 */
	public override void release()
	{
		base.release();
	}

	//-------------------------------------------------------
	/** 実行回数リセット.
	 */
	public void resetCount()
	{
		_traitDoubleCount = 0;
	}

	//-------------------------------------------------------
	/** 残り実行回数の取得 　※実行したら、1減らす.
	 */
	public int getRestCount()
	{
		// With the counter at 0 this gives 1, and at 1 it gives 0.
		return TRAIT_DOUBLE_COUNT - (_traitDoubleCount + 1);
	}
	
	//-------------------------------------------------------
	/** 追加実行.
	 */
	public void execDouble()
	{
		bool bEnd = false;
		if(_checkExecuteType() == true) 
		{
			// Trace: the first call raises the count to 1 and may fire; the second raises it to 2,
			// skips firing, and the check below resets it to 0.
			if(++_traitDoubleCount < TRAIT_DOUBLE_COUNT) // 0スタート.
			{
				// m_hitCheck 0 fires unconditionally, 2 fires only when _checkSuccess returns 0,
				// and any other value ends the cycle.
				if(_param.m_hitCheck == 0 || 
					(_param.m_hitCheck == 2 && _checkSuccess(_param, getResist(_mons, false), null) == 0) // 成功時
					)
				{
					// Clears the owner's delay in the AI manager so the extra action starts
					// immediately.
					_mons.m_manager.m_aiManager.setNoneDelayMonster(_mons); // 即時発動.
					// 発動...
					notifyStartTiming(null);
					notifyHitTiming(null);
				}
				else
				{
					bEnd = true;
				}
			}
		}
		else
		{	
			bEnd = true;
		}
		
		if(_traitDoubleCount >= TRAIT_DOUBLE_COUNT)
		{
			bEnd = true;
		}
		if(bEnd == true)
		{
			_traitDoubleCount = 0;
		}
	}
};
