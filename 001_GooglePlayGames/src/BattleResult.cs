/*
 * Adds a phase to the battle result flow that shows event quest results once the dead-after step
 * is reached. When the quest manager reports finished quests, each is marked as cleared in battle
 * and the flow moves to STEP_EQUEST_RESULT. That step starts a QuestFinishTask, which later
 * control calls poll. When the task is done, it is released, the clear flags are reset and the
 * normal dead-after flow resumes.
 */
using System.Collections;
using UnityEngine;
using pumpkin;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

/// <summary>
/// バトル勝利確定後、もしくはコンティニュー選択後の処理フェーズ
/// </summary>
public class BattleResult : BattleResultBase
{
	/// <summary>
	/// Step id handled by the _stepAdd and _controlAdd overrides.
	/// </summary>
	public const int STEP_EQUEST_RESULT			= 101;		// EQUEST結果

	/// <summary>
	/// Set only while the quest result step runs; release() frees it if it is still set.
	/// </summary>
	protected QuestFinishTask				_questFinishTask;

	public BattleResult(BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp) : base(battleParam, aFriendMonster, backSp)
	{
	}

	public override void release()
	{
		if(_questFinishTask != null) {
			_questFinishTask.release();
			_questFinishTask = null;
		}
		base.release();
	}
	
	protected override void _stepAdd(int phase)
	{
		switch(phase) {
		case STEP_EQUEST_RESULT:
			_stepEQuestResult();
			break;
		}
	}
	protected override void _controlAdd(int phase)
	{
		switch(phase) {
		case STEP_EQUEST_RESULT:
			_controlEQuestResult();
			break;
		}
	}
	
	protected bool _checkEquest()
	{
		ArrayList aEquestAry = EquestManager.getInstance().getFinishedEquestAry();
		// With no finished quests this returns false, so the caller goes straight on to the next
		// dead-after step.
		if(aEquestAry.Count != 0) {
			foreach(Equest equest in aEquestAry) {
				equest.m_clearBattleFlag = true;
			}
			_step(STEP_EQUEST_RESULT);
			return true;
		}
		return false;
	}
	
	protected override void _stepDeadAft()
	{
		if(_checkEquest()) {
			return;
		}
		
		_nextStepDeadAft();
	}

	protected void _stepEQuestResult()
	{
		_questFinishTask = new QuestFinishTask(this);
		_questFinishTask.m_bCheckEquestFinishDelivery = false;		// コンプ達成クエストはここでは出さない
		_questFinishTask.run(null, null);
	}
	
	protected void _controlEQuestResult()
	{
		if(_questFinishTask != null) {
			_questFinishTask.control();
			// Polled once per control call, so the next dead-after step waits until the task
			// reports done.
			if(_questFinishTask.isDone()) {
				_questFinishTask.release();
				_questFinishTask.m_bCheckEquestFinishDelivery = true;		// 戻しておく
				_questFinishTask = null;
				EquestManager.getInstance().resetClearFlag();
				_nextStepDeadAft();
			}
		}
	}

}
