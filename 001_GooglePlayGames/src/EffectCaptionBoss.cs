/*
 * Boss caption clip that shows the boss name with level and extra text, a message and, when the
 * clip has a help window, a hint for the failure state. It starts in IN and waits for the clip to
 * reach the "stay" label, where it stops the clip and switches to STAY. In STAY a wait counter
 * runs only after countSttart has been called. When the counter reaches zero, the "out" label
 * plays and the phase becomes OUT, which control then ignores. A waitFrame of -1 turns the
 * automatic exit off, leaving playOut to the caller.
 */
using System;
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// ボスのキャプション演出
//
//============================================================
public class EffectCaptionBoss : EffectOneMc
{
	protected const int	PHASE_IN	= 1;
	protected const int	PHASE_STAY	= 2;
	protected const int	PHASE_OUT	= 3;

	//========================================
	// 名前横幅
	//========================================
	
	private const float NAME_W		= 42.0F;
	private const float NAME_SCALE  = 0.8F;
	
	//========================================
	// 数学 
	//========================================
	
	private const float HALF		= 0.5F;

	//========================================
	// 演出パス
	//========================================
	
	private const string PATH         = "boss/CaptionBoss.swf";

	//----------
	
	
	protected int			_phase			= PHASE_IN;
	protected MovieClip		_baseMc;
	protected MovieClip 	_textMc;
	protected int			_waitFrame;
	/// <summary>
	/// Cleared only when the constructor receives a waitFrame of -1.
	/// </summary>
	private bool			_bCheckStayEnd	= true;	// STAY状態のムービーの終了待ちを行うかどうか
	/// <summary>
	/// Set by countSttart; until then _waitFrame does not change.
	/// </summary>
	private bool			_countStart;

	public EffectCaptionBoss( MovieClip 		baseMc,
							  DisplayObjectContainer	parent,
							  String 			bossName,
							  String 			bossLv,
							  String			message,
							  String			addMes,
							  int				waitFrame,
							  BattleFailedCaption.FAIL_STATE failedStatus,
							  AsPoint pos = null) :  base( baseMc, parent, pos)

	{
		_baseMc = _mcEffect;
		
		//--------------------------------
		// ボスのボス名設定
		var nameMc = _baseMc.getChildByTree ("nameWindowMc.nameMc.textDt") as TextField;
		// The three strings are joined with no separator.
		TextControl.setText( nameMc, bossName + bossLv + addMes, false, true, null );
		
		//--------
		// メッセージ設定
		var messageMc = _baseMc.getChildByTree ("nameWindowMc.textMc.textDt") as TextField;
		TextControl.setText( messageMc, message, false, true, null );
		
		//--------------------------------
		
		var helpWindowMc = _mcEffect.getChildByTree ("helpWindowMc") as MovieClip;
		if( helpWindowMc != null )
		{
			var	helpXml = ResourceManager.getInstance().createXml( BattleFailedCaption.m_xmlPath );
			TextControl.setIdText	( helpWindowMc.getChildByTree ("hintTitleMc.textDt"), 1364, false, true );
			// Uses title text id 1364 and the fail message that failedStatus selects from the XML
			// at BattleFailedCaption.m_xmlPath.
			TextControl.setText	( helpWindowMc.getChildByTree ("textMc.textDt"), BattleFailedCaption.getFailMessage( helpXml, failedStatus ), false, true, null );
		}
		
		//--------
		
		_waitFrame = waitFrame;
 		_countStart = false;

		if ( _waitFrame == -1 )
		{
			_bCheckStayEnd = false;
		}
	}
	
	//============================================================
	// リリース
	//============================================================
	
	public override void	release()
	{
		base.release();
	}
	
	//============================================================

    public void	playIn()
    {
		ZnUtils.playLabel( _mcEffect, "in" );
    }
	
	//============================================================

    public void	playOut()
    {
		// Plays "out" without changing _phase, so a STAY countdown that expires later still plays
		// its own exit.
		ZnUtils.playLabel( _mcEffect, "out" );
    }

	//============================================================

    public void	countSttart()
    {
		_countStart = true;
    }
	
	//============================================================
	
	public override void	control()
	{
		switch( _phase )
		{
			case PHASE_IN:		_controlIn();		break;
			case PHASE_STAY:	_controlStay();		break;
		}
	}

	//============================================================
	
	private void	_controlIn()
	{
		if( _mcEffect.currentLabel == "stay" )
		{
			_phase = PHASE_STAY;
			
			// Stopping on "stay" holds the clip there while the countdown runs.
			_mcEffect.stop();
		}
	}

	//============================================================
	
	private void	_controlStay()
	{
		//--------
		// カウントが開始されている場合、カウントを進める
		
		if( _countStart == true )
		{
			// A waitFrame of 0, or any negative value other than -1, exits on the first STAY call
			// even without countSttart; a positive one waits for countSttart and then that many
			// progress frames.
			_waitFrame -= ASutil.GetProgressFrame();
		}
		
		//--------
		
		if( _bCheckStayEnd && _waitFrame <= 0 )
		{
			_phase = PHASE_OUT;
			
			ZnUtils.playLabel( _mcEffect, "out" );
		}
	}

	//============================================================
	
	/// @brief ボス名設定
	/// @param[in] bossName : ボスの名前
	/// @return なし
	
	private void	_setBossName( string bossName, string bossLv, string addMess )
	{
		ResourceManager resourceManager = ResourceManager.getInstance();
		
		//--------
		// ボスの名前
		
		string      name = bossName + bossLv;
		Int32       len  = name.Length;
		Int32		i;
		
		// Characters are laid out centred: start x = -((nameLength-1) + (addLength-1)) * 42 * 0.5
		// - 20, and each next child sits 42 further right. Example: a 4-character name with
		// 3-character extra text starts at -(3+2)*21-20 = -125, so the children sit at -125, -83,
		// -41 and 1, and the extra text at x 43, y 10.
		var pos = 0F;
		
		// ボス名＋レベルの長さで移動長さ調整
		pos = -( ( name.Length - 1 + ( addMess.Length - 1 ) ) * NAME_W * HALF );
		pos -= 20.0F;

		for( i = 0 ; i < len ; i ++ )
		{
			//--------
			// アクセス用のクリップ
			
			MovieClip child = resourceManager.createResource( "TitleMc1", PATH );
			TextField nameMc = child.getChildByTree( "titleMc.textMc.textDt" ) as TextField;
			
			//--------
			// 名前設定
			
			TextControl.setText( nameMc, AScomp.charAt( name, i ), false, true, null );
			
			//--------
			// フレーム工程に追加

			DisplayObjectContainer nameWindowMc = _baseMc.getChildByName("bossInfoMc1") as DisplayObjectContainer;
			// Each character clip goes into "bossInfoMc1" and is scaled to 0.8, while the spacing
			// stays 42 units.
			nameWindowMc.addChild( child );
			
			//--------
			// 位置調整
			
			child.scaleX	= NAME_SCALE;
			child.scaleY	= NAME_SCALE;
			child.x			= pos;
			
			//--------

			pos += NAME_W;
		}

		//--------
		//--------
		// 追加テキスト
		
		MovieClip  add_mc = resourceManager.createResource( "TitleMc2", PATH );
		TextField  addNameMc = add_mc.getChildByTree( "textMc.textDt" ) as TextField;
		
		//--------
		// 設定
		TextControl.setText( addNameMc, addMess, false, true, null );
		
		//--------
		// フレーム工程に追加
		DisplayObjectContainer addWindowMc = _baseMc.getChildByName("bossInfoMc1") as DisplayObjectContainer;
		addWindowMc.addChild( add_mc );

		//--------
		// 位置調整
		
		add_mc.x		= pos;
		add_mc.y		= 10;
	}
}
