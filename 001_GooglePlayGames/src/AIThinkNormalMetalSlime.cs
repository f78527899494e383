/**
 * 通常戦闘.ダッシュと逃走の行動条件あり
 * フィールドに沸いたターゲットを探している感じの動き.
 */

using System.Collections;
using UnityEngine;

/// <summary>
/// Adds a random dash and a random escape to AIThinkNormal. The dash roll runs before the mode
/// switch, so a dash on a search tick takes the place of that tick's search.
/// </summary>
public class AIThinkNormalMetalSlime : AIThinkNormal
{
	/// <summary>
	/// DASH_PAR and ESCAPE_PAR are compared with a 0 to 99 roll using &lt;=. So 10 passes on 11 of
	/// 100 rolls, and 8 passes on 9.
	/// </summary>
	public const float	DASH_PAR = 10;
	/// <summary>
	/// DASH_FRAME spaces the dash rolls and ESCAPE_FRAME spaces the escape rolls, both as frame
	/// counts from ASutil.Calc15FrameRateTo.
	/// </summary>
	public static readonly int	DASH_FRAME = ASutil.Calc15FrameRateTo(10);
	public const float	ESCAPE_PAR = 8;
	public static readonly int	ESCAPE_FRAME = ASutil.Calc15FrameRateTo(15);
	
	protected int _sDashCount = 0;
	protected int _countDelayEscape = 0;
	protected bool _bFrontDash = false;
	
	public AIThinkNormalMetalSlime(BattleMonster owner) : base(owner)
	{
		_sDashCount = 0;
	}
	
	//**********************
	public override void reset()
	{
		base.reset();
	}
	
	//**********************
	public override bool update(ArrayList targets)
	{
		if( !doWait() ) return false;
		
		// The dash timer counts down by the elapsed frames on every tick that passes doWait,
		// whatever the mode.
		if( _sDashCount>0 )
		{
			_sDashCount -= ASutil.GetProgressFrame();
		}
		
		// ダッシュ
		if( _mode==MODE_SEARCH && _sDashCount<=0 )
		{
			// The timer is rearmed before the roll, so after a failed roll the next try still
			// waits a full DASH_FRAME.
			_sDashCount = DASH_FRAME;
			int par = ZnRandom.globalInstance().getRange16(0,99);
			if( par<=DASH_PAR )
			{
				_request.setActionMetalDash( _get_dash_direction() );
				return true;
			}
		}
		
		switch(_mode){
		case MODE_SEARCH :
			// In search mode, escape is considered only after an enemy has been met.
			if( _bEnemyEncount )
			{
				_countDelayEscape += ASutil.GetProgressFrame();
				
				if( _check_escape() ) return false;
			}
			return _search(targets);
		case MODE_ATTACK_APPROACH :
			// Enemy-side owners outside PvP finish the approach step first and may then escape. In
			// that case false is returned even if the approach set a request.
			if( _owner.m_bDivEnemy && !_owner.m_manager.m_battleParam.m_bPvp )
			{
				bool result = _attack_approach(targets);
				if( _check_escape() ) return false;
				return result;
			}
			else
			{
				return _attack_approach(targets);
			}
		case MODE_ATTACK_APPROACH_CARRIAGE :
			if( _check_escape() ) return false;
			return _attack_approach_carriage(targets);
		case MODE_ESCAPE :
			return doEscape();
		case MODE_SKILL :
			return doUseSkill();
		}
		return false;
	}
	
	// エスケープをチェック
	protected bool _check_escape()
	{
		if( _enable_escape_check() )
		{
			_countDelayEscape += ASutil.GetProgressFrame();
			// Rolls for escape when the current request is a plain attack, or once the delay
			// reaches ESCAPE_FRAME.
			if( AIRequestData.REQUEST_ATTACK == _request.m_action || _countDelayEscape >= ESCAPE_FRAME )
			{
				// The delay restarts before the m_allowEscape check, so even when escape is not
				// allowed, the wait is used up.
				_countDelayEscape = 0;
				if( !_config.m_allowEscape ) return false;	// エスケープ禁止.
				
				int par = ZnRandom.globalInstance().getRange16(0,99);
				if( par<=ESCAPE_PAR )
				{
					setEscape(true);
					return true;
				}
			}
		}
		return false;
	}
	
	// エスケープの判定可能か？
	protected bool _enable_escape_check()
	{
		if( _owner.m_bDivPlayer ) return false;	//プレイヤーはダメよ
		if( _owner.m_manager.m_battleParam.m_bPvp ) return false;	//PVPはダメよ
		if( 236==_owner.m_profMons.m_speciesId ) return false;	//クワガタはダメよ

		return true;
	}
	
	// ダッシュ先の方向を取得
	protected int _get_dash_direction()
	{
		int dir = 0;	// 0:RU 1:RD 2:LU 3:LD
	
		AsPoint normal = _owner.m_fieldNormalizePos;
		// Enemies outside PvP dash forward when they are left of their formation x position, and
		// back otherwise.
		if( _owner.m_bDivEnemy && !_owner.m_manager.m_battleParam.m_bPvp )
		{
			AsPoint f_pos = _owner.m_formationPos;
			float dif_x = _owner.m_posX - f_pos.x;
			
			if( dif_x<0 )	// 左にずれてる
			{
				_bFrontDash = true;
			}
			else
			{	// 右にズレてるのでバック
				_bFrontDash = false;
			}
		}
		else
		{
			// ダッシュ先を選択
			if( ZnRandom.globalInstance().getRange16(0,99)<=50 )
			{
				_bFrontDash = true;
			}
			else
			{
				_bFrontDash = false;
			}
			
			// For the enemy side, x is mirrored so it is measured from the opposite edge; for
			// example, 0.3 becomes 0.7.
			if( _owner.m_bDivEnemy )
			{	// 右を1として、0に引き直して換算。
				normal.x = 1 - normal.x;
			}
			
			// The x position then overrides the random pick, which favours front on rolls 0 to 50
			// (51 of 100): below 0.6 forces front and above 0.9 forces back. With x at 0.7 the
			// random pick stands.
			if( normal.x<0.6 )		{ _bFrontDash = true; }
			if( normal.x>0.9 )		{ _bFrontDash = false; }
		}
		
		// Front gives 0 or 1 and back gives 2 or 3, taking the lower code when normal.y is above
		// 0.5.
		if( _bFrontDash )
		{
			if( normal.y>0.5 )	{ dir = 0; }
			else				{ dir = 1; }
		}
		else
		{
			if( normal.y>0.5 )	{ dir = 2; }
			else				{ dir = 3; }
		}
		return dir;
	}
}
