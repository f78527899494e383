/*
 * Static helpers for condition 20: they decide whether it can fire at battle end, compute the
 * restored HP, build the DirectQuestReviveParam and post the recovery message.
 */
using UnityEngine;

public class ConditionRezaoraru : Condition
{
	private const float	_REZAORARU_HEAL_RATIO	= 0.5f;
	private const int	_REZAORARU_HEAL_MAX		= 999;
	
	public ConditionRezaoraru(ConditionManager manager, int conditionId) : base(manager , conditionId)
	{
	}

	//! 戦闘終了時に起動できるかどうかを判定
	public static bool checkValid(BattleMonster mons)
	{
		// Valid only while condition 20 is active and m_killType is not 2.
		if( mons.isCondition( 20 ) )
		{
			return mons.m_killType != 2;
		}
		return false;
	}

	//! HPの回復値を計算
	public static int calcHealValue( int hpMax )
	{
		// Half of maximum HP rounded up, capped at 999: 301 gives 151 and 3000 gives 999.
		return AScomp.toInt( Mathf.Min( Mathf.Ceil( hpMax * _REZAORARU_HEAL_RATIO ), _REZAORARU_HEAL_MAX ) );
	}

	//! ダイレクトクエスト用のパラメータを作成
	public static DirectQuestReviveParam createDirectParam( BattleMonster mons )
	{
		DirectQuestReviveParam param	= new DirectQuestReviveParam(mons,1,-1,-1,-1);
		
		param.m_roots			= 0;
		param.m_conditionId		= 20;
		param.m_healVal			= calcHealValue( mons.m_status.m_hpmax );
		
		return param;
	}
	
	//! 状態変化終了メッセージ
	public static void conditionRemoveMessage( BattleMonster mons )
	{
		// Only a monster with m_division 0 gets the message, which is m_recoveryMessage formatted
		// with m_nick.
		if( mons.m_division == 0 )
		{
			ConditionData data	= ConditionDataManager.getInstance().getConditionData( 20 );
			DebugUtil.assert( data!=null, "リザオラルの状態変化データがない" );
			mons.m_manager.addMessage( Printf.printf( data.m_recoveryMessage, mons.m_nick ) );
		}
	}
}
