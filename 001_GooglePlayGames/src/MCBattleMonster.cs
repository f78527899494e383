/*
 * Extends the monster display clip for battle use. It shows status conditions, cycling through
 * them over time, plays a short two-leg dodge move and follows scale changes from the monster
 * profile. Conditions are kept in two lists, icons and effects, chosen by ConditionData.m_bEffect;
 * each list has a current index and a countdown, and only one entry per list is on screen at a
 * time. control runs the dodge, records the scale and advances the condition cycle before the base
 * control. draw then repositions ground effects and calls changeScale on the parent monster if the
 * scale moved.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;

public class MCBattleMonster : MCMonster
{
	/// <summary>
	/// Length of each of the two dodge legs, given as 2 frames at the 15 fps rate and converted by
	/// Calc15FrameRateTo.
	/// </summary>
	protected	static readonly	int		AVOID_FRAME				= ASutil.Calc15FrameRateTo(2);	// 回避1フレーム数

	protected const			int			ID_STATE_CHANGE			= 0;

	/// <summary>
	/// Dodge modes: _MODE_AVOID1 moves out to the offset, _MODE_AVOID2 moves back to the origin.
	/// </summary>
	protected const			int			_MODE_NONE				= 0;					// なし
	protected const			int			_MODE_AVOID1			= 1;					// 回避中1
	protected const			int			_MODE_AVOID2			= 2;					// 回避中2

	//----------------------------------------------------------
	//状態変化用
	protected				int					_mode;					// モード
	/// <summary>
	/// The parent battle monster is read every control call, so it must stay set until release.
	/// </summary>
	protected				BattleMonster		_mons;					// 親バトルモンスター

	//状態異常(アイコン用)
	protected				ArrayList			_aConditionIdIcon;		// IDリスト
	/// <summary>
	/// -1 means nothing is shown yet; the next rotation pre-increments it to 0.
	/// </summary>
	protected				int					_conditionIdxIcon;		// 今ILの番号
	/// <summary>
	/// Counts down by progress frames; once it reaches 0 or less with two or more icons listed, the
	/// next icon is shown.
	/// </summary>
	protected				int					_statusCountIcon;		// 様々な状態異常表示カウント

	//状態異常(エフェクト用)
	protected				ArrayList			_aConditionIdEffect;	// IDリスト
	protected				int					_conditionIdxEffect;	// 今ILの番号
	protected				int					_statusCountEffect;		// 様々な状態異常表示カウント

	//状態異常(表示用)
	protected				MovieClip			_mcStatusIcon;			// 状態異常アイコン
	protected				MovieClip			_mcStatusEffectFront;	// 状態異常エフェクト前 CharaBottom/BattleBase
	protected				MovieClip			_mcStatusEffectBack;	// 状態異常エフェクト後 CharaBottom/BattleBase
	protected				MovieClip			_mcStatusEffectGround;	// 状態異常エフェクト地面 CharaBottom
	/// <summary>
	/// True when the ground effect sits on the shared battle ground sprite and must be repositioned
	/// on every draw.
	/// </summary>
	protected				bool				_bStatusUseGroundLayer;	// バトルレイヤにgroundを使うかどうか

	private					bool				_DELAYCOUNT_DEBUG = false;
	protected				TextField			_text_fld;				// テキスト

	//状態変化用
	protected				int					_count;					// カウンタ
	protected				AsPoint				_startPos;				// 開始位置
	protected				AsPoint				_endPos;				// 終了位置

	/// <summary>
	/// Scale from before this control call, compared in draw to spot a change.
	/// </summary>
	protected				double				_oldScale;				// 前回のＳｃａｌｅ

	/// <summary>
	/// How long each condition stays shown before the cycle moves on, given as 15 frames at the 15
	/// fps rate.
	/// </summary>
	protected				int					_CONDITION_ICON_FRAME = ASutil.Calc15FrameRateTo(15);
	protected				int					_CONDITION_EFFECT_FRAME = ASutil.Calc15FrameRateTo(15);

	// ==============================================================
	public MCBattleMonster(
		BattleMonster	mons,
		bool			bCoffin)
	{
		//----------------------------------
		_mons = mons;
		// The base clip is built before the condition lists exist.
		construct(mons.m_profMons.m_speciesId, bCoffin);

		//----------------------------------
		_aConditionIdIcon		= new ArrayList();
		_conditionIdxIcon		= -1;
		_statusCountIcon		= 0;

		_aConditionIdEffect		= new ArrayList();
		_conditionIdxEffect		= -1;
		_statusCountEffect		= 0;

		_oldScale				= 0;
		_mode					= _MODE_NONE;

		//----------------------------------
		if(_DELAYCOUNT_DEBUG)
		{
			_text_fld			= new TextField();
			_text_fld.width		= 100;
			_text_fld.height	= 20;
			_text_fld.text		= "***";
			_sprCaption.addChild(_text_fld);
		}
	}

	// ==============================================================
	public static ArrayList getSwfPath()		// ＳＷＦパス取得
	{
		// Entry 0, the state-change SWF, is the source of every condition icon and effect symbol.
		ArrayList	aRet = new ArrayList
		(new string[]{"Effect/StateChange.swf",
					  getShadowImagePath()});

		//--------------------------------------------------------------
		return(aRet);
	}

	// ==============================================================
	public override void release()		// 解放
	{
		//--------------------------------------------------
		_releaseMcStatusIcon();
		// The clips are removed from their parents before the lists and _mons are cleared.
		_releaseMcStatusEffect();

		_aConditionIdIcon	= null;
		_aConditionIdEffect	= null;

		_mons				= null;

		//--------------------------------------------------
		base.release();
	}

	// ==============================================================
	public override void control(		// 制御
		bool	bPause)				// ポーズ
	{
		//--------------------------------------------------
		switch(_mode)
		{
		case _MODE_AVOID1:		// 回避中1時
		case _MODE_AVOID2:		// 回避中2時
			_updateAvoid();
			break;
		}

		//--------------------------------------------------
		if(_DELAYCOUNT_DEBUG && _mons != null)
		{
			_text_fld.text = string.Empty + _mons.m_aiProf.m_delayCount + "/" + _mons.m_aiProf.m_aiMode;
		}

		//--------------------------------------------------
		_oldScale = _specificScale;
		_specificScale = _mons.m_profMons.m_specificScale;

		_procCondition();
		 //--------------------------------------------------
		base.control(bPause);
	}

	// ==============================================================
	public override void draw()			// 描写
	{
		//--------------------------------------------------
		base.draw();

		_updateGroundEffect();

		//--------------------------------------------------
		if(_specificScale != _oldScale)
		{
			_mons.changeScale();
		}
	}

	// ==============================================================
	public void addCondition(			// 状態異常付加
		int				conditionId)	// 状態異常ID
	{
		//--------------------------------------------------
		int		idx;
		// An unknown condition id is ignored, and a duplicate id is not added again. Only the
		// first entry of an empty list is shown at once; later ones wait for the rotation.
		// Example: adding A and then B shows A, and B appears when A's countdown runs out.
		ConditionData	data = ConditionDataManager.getInstance().getConditionData(conditionId);
		if(data != null)
		{
			if(data.m_bEffect)
			{
				//--------------------------------------------------
				idx = AScomp.indexOf(_aConditionIdEffect, conditionId);
				if(idx < 0)
				{
					_aConditionIdEffect.Add(conditionId);

					//--------------------------------------------------
					if(_aConditionIdEffect.Count == 1)
					{
						// Resetting to -1 makes the rotation land on index 0, the new entry.
						_conditionIdxEffect = -1;
						_changeMcStatusEffect();
					}
				}
			}
			else
			{
				//--------------------------------------------------
				idx = AScomp.indexOf(_aConditionIdIcon, conditionId);
				if(idx < 0)
				{
					_aConditionIdIcon.Add(conditionId);

					//--------------------------------------------------
					if(_aConditionIdIcon.Count == 1)
					{
						_conditionIdxIcon = -1;
						_changeMcStatusIcon();
					}
				}
			}
		}
	}

	// ==============================================================
	public void updateConditionIcon()
	{
		if(_aConditionIdIcon.Count > 0)
		{
			_changeMcStatusIcon();
		}
	}

	// ==============================================================
	public void removeCondition(		// 状態異常解除
		int				conditionId)	// 状態異常ID

	{
		//--------------------------------------------------
		int		idx;
		// After a removal the shown index is kept pointing at the same entry. Example: with
		// [A,B,C] showing C (index 2), removing A lowers it to 1, which is still C. Removing the
		// shown B (index 1) lowers it to 0, and the rotation then shows C, which has moved into
		// index 1. Removing the shown last entry of [A,B] wraps: 0+1 mod 1 gives A.
		ConditionData	data = ConditionDataManager.getInstance().getConditionData(conditionId);

		if(data != null)
		{
			if(data.m_bEffect)
			{
				idx = AScomp.indexOf(_aConditionIdEffect, conditionId);
				if(idx >= 0)
				{
					AScomp.splice(_aConditionIdEffect, idx, 1);
					if(_aConditionIdEffect.Count == 0)
					{
						// An empty list clears the visuals; the stale index is reset by
						// addCondition the next time an entry arrives.
						_releaseMcStatusEffect();
					}
					else if(_conditionIdxEffect == idx)
					{
						_conditionIdxEffect --;

						_changeMcStatusEffect();
					}
					else if(_conditionIdxEffect > idx)
					{
						_conditionIdxEffect --;
					}
				}
			}
			else
			{
				idx = AScomp.indexOf(_aConditionIdIcon, conditionId);
				if(idx >= 0)
				{
					AScomp.splice(_aConditionIdIcon, idx, 1);
					if(_aConditionIdIcon.Count == 0)
					{
						_releaseMcStatusIcon();
					}
					else if(_conditionIdxIcon == idx)
					{
						_conditionIdxIcon --;

						_changeMcStatusIcon();
					}
					else if(_conditionIdxIcon > idx)
					{
						_conditionIdxIcon --;
					}
				}
			}
		}
	}

	// ==============================================================
	public void avoidStart(					// 回避開始
		bool	bPlayer,					// プレイヤー
		bool	bFront)						// 手前
	{
		//--------------------------------------------------
		_changeAvoid1(bPlayer, bFront);
	}

	// ==============================================================
	public void avoidStop()					// 回避終了
	{
		//--------------------------------------------------
		if(_mode != _MODE_NONE)
		{
			// Only an active dodge resets, putting the clip back at the origin offset.
			_mode = _MODE_NONE;
			_count = 0;

			//--------------------------------------------------
			_mcMons.x = 0;
			_mcMons.y = 0;
		}
	}

	// ==============================================================
	public void setMotionFrame(					// モーションのフレーム設定：デバッグ用
		int		frame)							// -1ならばフレームを解除して再生する
	{
		// -1 resumes playback of the "monster" child; any other value stops it on that frame.
		if(frame == -1)
		{
			(_mcMons.getChildByName("monster") as MovieClip).play();
		}
		else
		{
			ZnUtils.StopLabel(_mcMons.getChildByName("monster"), frame);
		}
	}

	// ==============================================================
	protected override DepthField _getDepthField()		// デプスフィールド取得
	{
		return _mons.m_manager.m_battleParam.m_depthField;
	}

	// ==============================================================
	// ==============================================================
	protected void _procCondition()				// 状態異常処理
	{
		//--------------------------------------------------
		//アイコン用
		if(_aConditionIdIcon.Count > 0)
		{
			//--------------------------------------------------
			if(_statusCountIcon > 0)
			{
				// Progress frames can exceed 1 per call, so the count may go below 0. With a
				// single entry the count stays there and nothing rotates.
				_statusCountIcon -= ASutil.GetProgressFrame();
			}
			else
			{
				if(_aConditionIdIcon.Count > 1)
				{
					_changeMcStatusIcon();
				}
			}
		}

		//--------------------------------------------------
		//エフェクト用
		if(_aConditionIdEffect.Count > 0)
		{
			//--------------------------------------------------
			if(_statusCountEffect > 0)
			{
				_statusCountEffect -= ASutil.GetProgressFrame();
			}
			else
			{
				if(_aConditionIdEffect.Count > 1)
				{
					_changeMcStatusEffect();
				}
			}
		}
	}

	// ==============================================================
	protected void _changeMcStatusIcon()		// 状態異常アイコンのフレーム変更
	{
		//--------------------------------------------------
		//既存の状態異常
		_releaseMcStatusIcon();

		//--------------------------------------------------
		//状態異常状態遷移
		_conditionIdxIcon = ++_conditionIdxIcon % _aConditionIdIcon.Count;

		//--------------------------------------------------
		//状態異常の追加
		_createMcStatusIcon();
		// The full display time restarts even if creating the clip found no resource.
		_statusCountIcon = _CONDITION_ICON_FRAME;
	}

	// ==============================================================
	protected void _createMcStatusIcon()		// 状態異常の追加
	{
		//--------------------------------------------------
		ConditionData	data = ConditionDataManager.getInstance().getConditionData(AScomp.toInt(_aConditionIdIcon[_conditionIdxIcon]));
		// Only icon-type data with a symbol is drawn, using the symbol plus "_front" from the
		// state-change SWF.
		if(data != null && !data.m_bEffect && data.m_symbol != null)
		{
			string			symbol;

			//--------------------------------------------------
			symbol = data.m_symbol + "_front";


			//--------------------------------------------------
			DisplayObject	obj;
			obj = ResourceManager.getInstance().createResource(symbol, (string)getSwfPath()[0]);
			if(obj != null)
			{
				_mcStatusIcon = (MovieClip)obj;

				//--------------------------------------------------
				int		stage = UnityEngine.Mathf.Min(_mons.m_conditionManager.getConditionStageNum(data.m_id), 2);

				if(stage > 0)
				{
					DisplayObject	icon;

					//--------------------------------------------------
					icon = _mcStatusIcon.getChildByName("downIcon");
					if(icon != null)
					{
						ZnUtils.StopLabel(icon, "lv" + stage);
					}
					else
					{
						icon = _mcStatusIcon.getChildByName("upIcon");
						if(icon != null)
						{
							ZnUtils.StopLabel(icon, "lv" + stage);
						}

					}


				}

				//--------------------------------------------------
				_sprCaption.addChild(_mcStatusIcon);
			}
		}
	}

	// ==============================================================
	protected void _releaseMcStatusIcon()		// 状態異常解放
	{
		//--------------------------------------------------
		if(_mcStatusIcon != null)
		{
			// The clip is removed from whichever parent holds it, and the field is nulled so that
			// a repeat call does nothing.
			_mcStatusIcon.parent.removeChild(_mcStatusIcon);
			_mcStatusIcon = null;
		}
	}

	// ==============================================================
	protected void _changeMcStatusEffect()		// 状態異常アイコンのフレーム変更
	{
		//--------------------------------------------------
		//既存の状態異常
		_releaseMcStatusEffect();

		//--------------------------------------------------
		//状態異常状態遷移
		_conditionIdxEffect = ++_conditionIdxEffect % _aConditionIdEffect.Count;

		//--------------------------------------------------
		//状態異常の追加
		_createMcStatusEffect();
		_statusCountEffect = _CONDITION_EFFECT_FRAME;
	}

	// ==============================================================
	protected void _createMcStatusEffect()		// 状態異常の追加
	{
		//--------------------------------------------------
		ConditionData	data = ConditionDataManager.getInstance().getConditionData(AScomp.toInt(_aConditionIdEffect[_conditionIdxEffect]));
		// An effect has three optional parts, front, back and ground, and each is attached only if
		// its symbol exists in the SWF.
		if(data != null && data.m_bEffect && data.m_symbol != null)
		{
			string			symbolF;
			string			symbolB;
			string			symbolG;

			//--------------------------------------------------
			symbolF = data.m_symbol + "_front";
			symbolB = data.m_symbol + "_back";
			symbolG = data.m_symbol + "_ground";

			//--------------------------------------------------
			DisplayObject	obj;

			McManager.NoErrorCheck();
			obj = ResourceManager.getInstance().createResource(symbolF, (string)getSwfPath()[0]);
			if(obj != null)
			{
				_mcStatusEffectFront = (MovieClip)obj;
				_sprFrontBottom.addChild(_mcStatusEffectFront);
			}

			McManager.NoErrorCheck();
			obj = ResourceManager.getInstance().createResource(symbolB, (string)getSwfPath()[0]);
			if(obj != null)
			{
				_mcStatusEffectBack = (MovieClip)obj;
				_sprBackBottom.addChild(_mcStatusEffectBack);
			}

			McManager.NoErrorCheck();
			obj = ResourceManager.getInstance().createResource(symbolG, (string)getSwfPath()[0]);
			if(obj != null)
			{
				_mcStatusEffectGround = (MovieClip)obj;

				//--------------------------------------------------
				if(_profSpecies.m_bSky)
				{
					_sprGroundBottom.addChild(_mcStatusEffectGround);
					_bStatusUseGroundLayer = false;
				}
				else
				{
					_mons.m_manager.m_battleParam.m_sprGround.addChild(_mcStatusEffectGround);
					_bStatusUseGroundLayer = true;
				}
			}
		}
	}

	// ==============================================================
	protected void _releaseMcStatusEffect()		// 状態異常解放
	{
		//--------------------------------------------------
		if(_mcStatusEffectFront != null)
		{
			_mcStatusEffectFront.parent.removeChild(_mcStatusEffectFront);
			_mcStatusEffectFront = null;
		}

		//--------------------------------------------------
		if(_mcStatusEffectBack != null)
		{
			_mcStatusEffectBack.parent.removeChild(_mcStatusEffectBack);
			_mcStatusEffectBack = null;
		}

		//--------------------------------------------------
		if(_mcStatusEffectGround != null)
		{
			_mcStatusEffectGround.parent.removeChild(_mcStatusEffectGround);
			_mcStatusEffectGround = null;
		}
	}

	// ==============================================================
	protected void _updateGroundEffect()		// 地面エフェクト更新
	{
		//--------------------------------------------------
		if(_mcStatusEffectGround != null && _bStatusUseGroundLayer)
		{
			// The monster's bottom point and scale are mapped into the ground layer's coordinates
			// so the effect follows the monster.
			PosScale	posScale = calcBottomPosScale(_mcStatusEffectGround.parent);
			_mcStatusEffectGround.x		= posScale.pos.x;
			_mcStatusEffectGround.y		= posScale.pos.y;
			_mcStatusEffectGround.scaleY = _mcStatusEffectGround.scaleX = posScale.scale;
		}
	}

	// ==============================================================
	protected void _changeAvoid1(		// 回避変更1
		bool		bPlayer,			// プレイヤーか？
		bool		bFront)				// 手前か？
	{
		//--------------------------------------------------
		_mode	= _MODE_AVOID1;
		_count	= 0;

		//--------------------------------------------------
		float	xx = bPlayer ? -5f : 5f;
		float	yy = bFront ? 30 : -30;
		_startPos = new AsPoint();
		_endPos = new AsPoint(xx, yy);
	}

	// ==============================================================
	protected void _changeAvoid2()	// 回避変更2
	{
		//--------------------------------------------------
		_mode			= _MODE_AVOID2;
		_count			= 0;
		// Cloned so the return leg's start is not shared with the earlier end point.
		_startPos		= _endPos.clone();
		_endPos			= new AsPoint();
	}

	// ==============================================================
	protected void _updateAvoid()			// 回避動作更新
	{
		//--------------------------------------------------
		_count += ASutil.GetProgressFrame();

		//--------------------------------------------------
		AsPoint		pos = new AsPoint();

		// Both axes run from 0 to AVOID_FRAME; y also passes a quarter of its travel, such as 7.5
		// for a 30 move, where x passes 0.
		pos.x = Interpolate.GetF(0, AVOID_FRAME, _startPos.x, _endPos.x, 0, _count);
		pos.y = Interpolate.GetF(0, AVOID_FRAME, _startPos.y, _endPos.y, (_endPos.y - _startPos.y)/4, _count);

		_mcMons.x = pos.x;
		_mcMons.y = pos.y;

		//--------------------------------------------------
		if(_count >= AVOID_FRAME)
		{
			//--------------------------------------------------
			if(_mode == _MODE_AVOID1)
			{
				_changeAvoid2();
			}
			else
			{
				avoidStop();
			}
		}
	}
}
