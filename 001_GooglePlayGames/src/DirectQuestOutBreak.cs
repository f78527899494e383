/*
 * Plays a monster outbreak. A message effect plays while the listed monsters enter: ground ones
 * arc up from below the screen and sky ones fly in from the right. Other creatures stay paused.
 * The constructor creates and starts the message. start() puts each monster in direct mode, picks
 * the Ground or Sky sub-direction, forbids item drops and exempts the monster from the pause.
 * _exec ticks the message and the sub-directions, releasing finished ones. When none are still
 * running, the monsters' action delays start, items are allowed again and the fade-out begins.
 * Both sub-directions use ANIME_FRAME as their length.
 */
using UnityEngine;

public	class	DirectQuestOutBreak : DirectBaseFade {
	//-------------------------------------------------------------------------
	protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0;

	protected	System.Collections.ArrayList	_aProfile;
	/// <summary>
	/// Sub-directions still running. This list is replaced each tick by the ones that have not
	/// finished.
	/// </summary>
	protected	System.Collections.ArrayList	_aDirectMonster;
	protected	EffectOneMcAndMessage			_effMessage;

	/// Create;
	public	DirectQuestOutBreak( CreatureManager creatureManager, System.Collections.ArrayList aProfile, string message ) : base( creatureManager )
	{
		_aDirectMonster = new System.Collections.ArrayList();
		_aProfile = aProfile;
		_bPause = true;
		// The clip comes from the first entry of getSwfPath(), and the message starts playing at
		// once.
		_effMessage= new EffectOneMcAndMessage(message, ResourceManager.getInstance().createResource("OutbreakMessageMc", (string)DirectQuestOutBreak.getSwfPath()[ID_CAPTION_OUTBREAK_MESSAGE]), _creatureManager.m_battleParam.getPrioritySpr( BattleParam.LAYER._30_EFFECT ));
		_effMessage.playIn();
	}

	//-------------------------------------------------------------------------
	/// アニメ時間.
	public static readonly int ANIME_FRAME = ASutil.Calc15FrameRateTo(15);
	
	/// <summary>
	/// Builds a new list on each call. The constructor reads its first entry by index.
	/// </summary>
	public	static	System.Collections.ArrayList	getSwfPath()
	{
		System.Collections.ArrayList aSwfPath = new System.Collections.ArrayList(new string[]{
			"Caption/CaptionEncountMessage.swf",
		});
		return aSwfPath;
	}

	//-------------------------------------------------------------------------
	public override	void	start()
	{
		base.start();

		// 登場アニメを作成.
		foreach (ProfileMonster profile in _aProfile) {
			// This lookup has no null check, unlike the ones in release and _exec.
			BattleMonster mons = _creatureManager.getMonster( profile.m_uniqId );
			mons.setDirectMode( true );
			if (profile.m_profSpecies.m_bFormSky == false) {
				_aDirectMonster.Add( new DirectQuestOutBreakGround( mons ) );
			} else {
				_aDirectMonster.Add( new DirectQuestOutBreakSky( mons ) );
			}
			MCMonster mc = mons.m_mcMons;
			mc.setMotion( "walk", false, false );
			
			// アイテム出現を禁止.
			mons.m_bItemForbid = true;
			
			// ポーズ無視でupdateさせるモンスター.
			_aIgnoreId.Add( profile.m_uniqId );
		}
	}
	
	public override	void	release()
	{
		// The monsters are looked up again here, with the same null check as the end handling in
		// _exec.
		foreach (ProfileMonster profile in _aProfile) {
			// The monster may already be gone, so each lookup is null-checked before leaving
			// direct mode.
			BattleMonster mons = _creatureManager.getMonster( profile.m_uniqId );
			if (mons != null) {
				mons.setDirectMode( false );
			}
		}

		base.release();
	}
	
	protected override	void	_exec()
	{

		// message.
		{
			if (_effMessage != null) {
				_effMessage.control();
				// Once the effect asks to be released, it is freed and the field is nulled, so
				// later ticks skip it.
				if (_effMessage.m_bRequestRelease == true) {
					_effMessage.release();
					_effMessage = null;
				}
			}
		}

		// モンスター.
		System.Collections.ArrayList aNext = new System.Collections.ArrayList();
		foreach (DirectBase direct in _aDirectMonster) {
			direct.control();
			if (direct.isEnd() == false) {
				aNext.Add( direct );
			} else {
				// A finished sub-direction is released here and is left out of aNext.
				direct.release();
			}
		}

		// Once no sub-direction is still running, each monster that can still be found gets its
		// action delay started and items allowed again, and the fade-out begins.
		if (aNext.Count == 0) {
			// 終わったので、モンスター復帰.
			foreach (ProfileMonster profile in _aProfile) {
				BattleMonster mons = _creatureManager.getMonster( profile.m_uniqId );
				if (mons != null) {	// 完了前にプレイ終了してる可能性あり.
					mons.startActionDelay();
				
					// アイテム出現を許可.
					mons.m_bItemForbid = false;
				}
			}

			_startFadeOut();

		} else {
			_aDirectMonster = aNext;
		}

		// The base fade handling runs on every tick, after the work above.
		base._exec();
	}
}

//=============================================================================
/**
 *	演出クラス.モンスター登場.
 */
public class DirectQuestOutBreakGround : DirectBase {
	//-------------------------------------------------------------------------
	protected	const	int		OUTBREAK_JUMP_NUM = 128;
	
	protected	AsPoint			_startPos;
	protected	AsPoint			_endPos;

	protected	BattleMonster	_monster;
	protected	int				_count;
	
	//-------------------------------------------------------------------------
	/// Constructor.
	public	DirectQuestOutBreakGround( BattleMonster monster )
	{
		_monster = monster;
		_endPos = monster.m_pos.clone();
		// Starts 100 to the right of the end point and 50 below y 576 plus the clip height. For
		// example, end (400, 300) with height 80 gives a start of (500, 706).
		_startPos = new AsPoint( _endPos.x + 100.0f, 576.0f + monster.getMc().height + 50.0f );

		_monster.m_pos = _startPos.clone();
		// One update and draw right away, so the monster appears at its start point before the
		// first control tick.
		_monster.controlAft();	// 描画の為に１回やっとく.
		_monster.draw();
		
		_count = 0;
	}
	
	//-------------------------------------------------------------------------
	/// コントロール.
	public override	void	control()
	{
		_count += ASutil.GetProgressFrame();
		MCMonster mc = _monster.m_mcMons;

		AsPoint position = new AsPoint();
		position.x = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.x, _endPos.x, 0.0f, _count );
		position.y = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.y, _endPos.y, (_endPos.y - _startPos.y) / 4.0f, _count );
		
		// The angle runs from 0 to PI, so the sine is 0 at both ends and peaks in between.
		// Multiplied by 128, that gives a hop of up to 128.
		float jump = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, 0.0f, Mathf.PI, -(Mathf.PI / 4.0f), _count );
		jump = Mathf.Sin( jump ) * OUTBREAK_JUMP_NUM;

		_monster.m_pos = position;
		mc.x = position.x;
		mc.y = position.y;
		// The arc goes into m_skyHeight, separately from the x and y path.
		mc.m_skyHeight = jump;
		
		if (_count >= DirectQuestOutBreak.ANIME_FRAME) {
			_bEnd = true;
		}
	}
}

//=============================================================================
/**
 *	演出クラス.モンスター登場.
 */
public class DirectQuestOutBreakSky : DirectBase {
	//-------------------------------------------------------------------------
	protected	const	int		OUTBREAK_JUMP_NUM = 128;
	
	protected	AsPoint			_startPos;
	protected	AsPoint			_endPos;

	protected	BattleMonster	_monster;
	protected	int				_count;
	
	//-------------------------------------------------------------------------
	/// Constructor.
	public	DirectQuestOutBreakSky( BattleMonster monster )
	{
		_monster = monster;
		// The target sky height is 80. The end x is the monster's current x.
		_endPos = new AsPoint( monster.m_pos.x, 80.0f );
		// Starts 1024 to the right. The start y is reused as the starting sky height below.
		_startPos = new AsPoint( _endPos.x + 1024.0f, _monster.m_pos.y );

		_monster.m_pos = _startPos.clone();
		_monster.controlAft();	// 描画の為に１回やっとく.
		_monster.draw();
		
		_count = 0;
	}
	
	//-------------------------------------------------------------------------
	/// コントロール.
	public override	void	control()
	{
		_count += ASutil.GetProgressFrame();
		MCMonster mc = _monster.m_mcMons;

		AsPoint position = new AsPoint();
		position.x = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.x, _endPos.x, 0.0f, _count );
		// Ground y stays fixed. Only x and the sky height, from the start y to 80, are
		// interpolated.
		position.y = _monster.m_pos.y;

		_monster.m_pos = position;
		mc.x = position.x;
		mc.y = position.y;
		mc.m_skyHeight = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.y, _endPos.y, 0.0f, _count );
		
		if (_count >= DirectQuestOutBreak.ANIME_FRAME) {
			_bEnd = true;
		}
	}
}
