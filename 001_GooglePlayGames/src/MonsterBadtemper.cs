/*
 * Makes a monster stand idle for a fixed count of frames. The constructor adds a badtemper effect
 * and a message picked at random from a fixed list of IDs. control counts _frame down each frame,
 * and the action ends once it reaches zero or below. end closes the message only if the effect
 * manager still holds it, because the message has no time limit of its own.
 */
using System;
using UnityEngine;
using System.Collections;

/** モンスター棒立ち */
public class MonsterBadtemper : MonsterAction
{
	public MonsterBadtemper( BattleMonster mons ) : base( mons )
	{
		// エフェクト
		_mons.m_effectManager.addEffect( new EffectBadtemper( _mons ) );

		// メッセージ
		// IDから選択
		int		id = ZnRandom.globalInstance().getRange16( 0, _A_BADTEMPER_MSGID.Count-1 );
		// メッセージ取得
		String	strMessage = 
			MessageManager.getInstance().getMessage( AScomp.toInt( _A_BADTEMPER_MSGID[id] ) );
		
		// メッセージエフェクト生成(時間制限がないので手動で閉じます
		pumpkin.display.Sprite	sprEffFront = _mons.m_manager.m_battleParam.m_sprEffectFront;
		_effMessage = new EffectMonsMessage( _mons, sprEffFront, strMessage, 0.0f, _MESSAGE_FRAME );
		_mons.m_effectManager.addEffect( _effMessage );
		
		_frame = (int)150;
	}

	protected	static	readonly	int		_MESSAGE_FRAME = ASutil.CalcSecondToFrame( 2.0f );
	protected	static	ArrayList			_A_BADTEMPER_MSGID	= new ArrayList( new int[]{
		466, 467, 468, 469, 470
	} );
	public override void		release()
	{
		// モンスター殺害は死亡イベント検出でキャンセルかけましょう
		base.release();
	}
	public override void		control()
	{
		// 棒立ち
		if( _frame > 0 )
		{
			// Elapsed frames are subtracted rather than 1, so the wait tracks elapsed time. The
			// value can overshoot below zero, which m_bEnd still counts as ended.
			_frame -= ASutil.GetProgressFrame();
		}
	}
	public override void		end()
	{
		// メッセージ削除
		if( (null != _effMessage) && _mons.m_effectManager.isExist( _effMessage ) )
		{
			_effMessage.close();
		}
	}
	public override bool		m_bEnd			{ get { return( _frame <= 0 ); } }
	
	
	
	protected	int					_frame;
	protected	EffectMonsMessage	_effMessage;
}
