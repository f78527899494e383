/*
 * Drives one attacking monster icon through a jump onto a target icon, a hit pause, and a smash
 * that throws it away, one phase at a time. The caller runs control every frame. _step runs a
 * phase's one-time setup when the phase changes, and the matching _control method advances it each
 * frame. After showing a hit effect and firing the hit callback, the sequence holds in the
 * hit-wait phase until the caller calls smash. isHit reports that hold, and isEnd reports the
 * final phase.
 */
using UnityEngine;
using static ZnCallback;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class MonsterSyntheAttackJump
{

	/// <summary>
	/// Phases run in this order; _phase starts at 0, so the constructor's step to PHASE_WAIT always
	/// runs its setup.
	/// </summary>
	protected const int PHASE_WAIT		= 1;
	protected const int PHASE_JUMP		= 2;
	protected const int PHASE_HIT_WAIT	= 3;
	protected const int PHASE_SMASH_WAIT	= 4;
	protected const int PHASE_SMASH		= 5;
	protected const int PHASE_END		= 6;
	
	protected MovieClip _baseMc			= null;
	protected MonsterSyntheIcon _attackMons	= null;
	protected MonsterSyntheIcon _targetMons	= null;
	protected MovieClip _hitMc				= null;
	protected int _currentFrame			= 0;
	protected float _startX				= 0;
	protected float _startY				= 0;
	protected float _endX				= 0;
	protected float _endY				= 0;
	protected bool _bRandTargetJumpPos	= false;
	
	protected bool _bHitStop				= false;
	
	protected DefaultCallback _cbHit			= null;
	
	protected int _phase			= 0;
	
	public MonsterSyntheAttackJump( MovieClip baseMc, MonsterSyntheIcon attackMons, MonsterSyntheIcon targetMons,
									int wait, bool bRandPos, DefaultCallback cbHit )
	{
		_baseMc			= baseMc;
		_attackMons		= attackMons;
		_targetMons		= targetMons;
		_bRandTargetJumpPos	= bRandPos;
		_bHitStop		= false;
		_cbHit			= cbHit;
		
		// The start delay reuses _currentFrame, which the wait phase counts down by
		// ASutil.GetProgressFrame().
		_currentFrame = wait;
		_step( PHASE_WAIT );
	}
	
	/// <summary>
	/// Creates the hit effect resource once ahead of use; the returned clip is discarded.
	/// </summary>
	public static void preload()
	{
		ResourceManager.getInstance().createResource( "HitNormalEffectMc", "Effect/ParadeEffect.swf" );
	}
	
	public void release()
	{
		if(_hitMc != null && _hitMc.parent != null)
		{
			_hitMc.parent.removeChild( _hitMc );
		}
		_hitMc	= null;
	}
	
	public bool isHit()
	{
		return _bHitStop;
	}
	
	public bool isEnd()
	{
		return _phase == PHASE_END;
	}
	
	protected void _step( int phase )
	{
		// A step to the current phase is ignored, so setup never runs twice in a row.
		if( phase != _phase )
		{
			_phase = phase;
			switch(_phase)
			{
			
			case PHASE_WAIT:
				_stepWait();
				break;
			case PHASE_JUMP:
				_stepJump();
				break;
			case PHASE_HIT_WAIT:
				_stepHitWait();
				break;
			case PHASE_SMASH_WAIT:
				_stepSmashWait();
				break;
			case PHASE_SMASH:
				_stepSmash();
				break;
			case PHASE_END:
				_stepEnd();
				break;
			}
		}
	}
	public void control()
	{
		switch(_phase)
		{
		
		case PHASE_WAIT:
			_controlWait();
			break;
		case PHASE_JUMP:
			_controlJump();
			break;
		case PHASE_HIT_WAIT:
			_controlHitWait();
			break;
		case PHASE_SMASH_WAIT:
			_controlSmashWait();
			break;
		case PHASE_SMASH:
			_controlSmash();
			break;
		case PHASE_END:
			_controlEnd();
			break;
		}
	}
	
	protected void _stepWait()
	{
	}
	
	protected void _controlWait()
	{
		_currentFrame -= ASutil.GetProgressFrame();
		if( _currentFrame <= 0 )
		{
			_step( PHASE_JUMP );
		}
	}
	
	protected void _stepJump()
	{
		AsSoundManager.getInstance().playSe(23, 1.0f, 2, 0);
		_attackMons.setMotion("stay", false, false);
		_currentFrame	= 0;
		// The jump starts at the attacker's current position and aims at the target's drawing
		// centre converted into layer coordinates.
		_startX			= _attackMons.m_posX;
		_startY			= _attackMons.m_posY;
		
		AsPoint targetPos = _targetMons.globalToLayer( _targetMons.m_drawCenterGlobalPos );
		_endX			= targetPos.x;
		_endY			= targetPos.y;
		
		if(_bRandTargetJumpPos)
		{
			float degree = ZnRandom.globalInstance().getRange16(ConfigMSAnime.ATTACK_TARGET_POS_DEG_MIN, ConfigMSAnime.ATTACK_TARGET_POS_DEG_MAX);
			// Random case: the angle places the end point around the target, and scale shrinks the
			// reach at smaller angles; 100 degrees gives scale about 0.53, so a distance from 100
			// to about 105.
			float rad = Mathf.Deg2Rad*degree;
			float scale = degree/ConfigMSAnime.ATTACK_TARGET_POS_DEG_MAX;
			float length = ZnRandom.globalInstance().getRange16(ConfigMSAnime.ATTACK_TARGET_POS_DIST_MIN, (ConfigMSAnime.ATTACK_TARGET_POS_DIST_MAX*scale));
			_endX -= Mathf.Cos(rad)*length;
			_endY -= Mathf.Sin(rad)*length;
		}
		else
		{
			// Fixed case uses midpoints, (190+100)/2 = 145 degrees and 150 units, putting the end
			// point about 123 further in x and 86 less in y than the target centre.
			float degree = (ConfigMSAnime.ATTACK_TARGET_POS_DEG_MAX+ConfigMSAnime.ATTACK_TARGET_POS_DEG_MIN)/2;
			float rad = Mathf.Deg2Rad*degree;
			float length = (ConfigMSAnime.ATTACK_TARGET_POS_DIST_MAX+ConfigMSAnime.ATTACK_TARGET_POS_DIST_MIN)/2;
			_endX -= Mathf.Cos(rad)*length;
			_endY -= Mathf.Sin(rad)*length;
		}
	}
	
	protected void _controlJump()
	{
		_currentFrame += ASutil.GetProgressFrame();
		// The clamp makes the last jump frame land exactly on the end point, even when
		// GetProgressFrame advances several frames at once.
		if(_currentFrame > ConfigMSAnime.ATTACK_JUMP_FRAME)
		{
			_currentFrame = ConfigMSAnime.ATTACK_JUMP_FRAME;
		}
		
		float posX = Interpolate.GetF(0, ConfigMSAnime.ATTACK_JUMP_FRAME,	_startX,	_endX,	(_endX-_startX)/8,	_currentFrame);
		float posY = Interpolate.GetF(0, ConfigMSAnime.ATTACK_JUMP_FRAME,	_startY,	_endY,	(_endY-_startY)/4,	_currentFrame);
		// Arc offset: _easingJump rises from 0 to 0.5 at the halfway frame and falls back to 0, so
		// the path is raised by at most 110*0.5 = 55 units.
		posY -= ConfigMSAnime.ATTACK_JUMP_HEIGHT*_easingJump(AScomp.toFloat(_currentFrame)/AScomp.toFloat(ConfigMSAnime.ATTACK_JUMP_FRAME));
		_attackMons.m_posX = posX;
		_attackMons.m_posY = posY;
		
		if(_currentFrame >= ConfigMSAnime.ATTACK_JUMP_FRAME)
		{
			_step( PHASE_HIT_WAIT );
		}
	}
	
	protected void _stepHitWait()
	{
		_currentFrame = 0;
		_attackMons.setMotion("damage", false, false);
		_hitMc = ResourceManager.getInstance().createResource("HitNormalEffectMc", "Effect/ParadeEffect.swf" );
		
		// The effect is placed at the attacker's global position converted into _baseMc's local
		// space, because _baseMc becomes its parent.
		AsPoint pos = new AsPoint(_baseMc.globalToLocal(_attackMons.m_globalPos.v));
		_hitMc.x = pos.x;
		_hitMc.y = pos.y;
		_hitMc.getChildByName("damagenum").visible = false;
		_baseMc.addChild(_hitMc);
		
		if(_cbHit != null)
		{
			_cbHit();
		}
		
		// The hit-wait phase has no per-frame work; _bHitStop stays true until smash() moves on.
		_bHitStop = true;
	}
	
	protected void _controlHitWait()
	{
	}
	
	/// <summary>
	/// Called by the owner after isHit() turns true; the next phase waits SMASH_HIT_STOP frames
	/// before the smash move.
	/// </summary>
	public void smash()
	{
		_step( PHASE_SMASH_WAIT );
	}
	
	protected void _stepSmashWait()
	{
		_currentFrame = 0;
		_bHitStop = false;
	}
	
	protected void _controlSmashWait()
	{
		_currentFrame += ASutil.GetProgressFrame();
		if(_currentFrame >= ConfigMSAnime.SMASH_HIT_STOP)
		{
			_step( PHASE_SMASH );
		}
	}
	
	protected void _stepSmash()
	{
		_currentFrame	= 0;
		AsSoundManager.getInstance().playSe(30, 1.0f, 2, 0);
		_startX			= _endX;
		_startY			= _endY;
		
		AsPoint attackPos = _attackMons.m_drawCenterGlobalPos;
		AsPoint targetPos = _targetMons.m_drawCenterGlobalPos;
		
		float diffX = targetPos.x - attackPos.x;
		float diffY = targetPos.y - attackPos.y;
		// Angle from attacker toward target; subtracting along it sends the attacker the opposite
		// way, 1024 to 1536 units from where the jump ended.
		float radian = Mathf.Atan2(diffY, diffX);
		
		float length = ZnRandom.globalInstance().getRange16(1024, 1536);
		
		_endX -= Mathf.Cos(radian)*length;
		_endY -= Mathf.Sin(radian)*length;
	}
	
	protected void _controlSmash()
	{
		_currentFrame += ASutil.GetProgressFrame();
		
		float posX = Interpolate.GetF(0, ConfigMSAnime.SMASH_FRAME,	_startX,	_endX,	(_endX-_startX)/4,	_currentFrame);
		float posY = Interpolate.GetF(0, ConfigMSAnime.SMASH_FRAME,	_startY,	_endY,	(_endY-_startY)/4,	_currentFrame);
		_attackMons.m_posX = posX;
		_attackMons.m_posY = posY;
		
		if(_currentFrame >= ConfigMSAnime.SMASH_FRAME)
		{
			_step( PHASE_END );
		}
	}
	
	/// <summary>
	/// Removes the hit effect; release does the same, and its null checks let it run after this
	/// step has already cleared _hitMc.
	/// </summary>
	protected void _stepEnd()
	{
		if(_hitMc != null && _hitMc.parent != null)
		{
			_hitMc.parent.removeChild( _hitMc );
		}
		_hitMc	= null;
	}
	
	protected void _controlEnd()
	{
	}
	
	// ジャンプ用にカスタマイズしたイージング
	protected float _easingJump( float t )
	{
		// t runs from 0 to 1. The first half is a cubic ease-out from 0 up to 0.5, and the second
		// half is 0.5*(1-u*u) back down to 0. For example, t = 0.25 gives 0.4375.
		t *= 2;
		if ( t < 1 )
		{
			t -= 1;
			return 1 * ( t * t * t + 1 ) * 0.5f;
		}

		t -= 1;
		return ( 1 - t * t ) * 0.5f;
	}
	
}
