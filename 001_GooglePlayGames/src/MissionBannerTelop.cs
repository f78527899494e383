/*
 * Drives a mission-title ticker inside a masked area as a per-frame state machine. The constructor
 * captures the mask and text clips, sets the title, and starts in START, or in NONE when there is
 * no mission. After that, the owner calls control() every frame: each phase's control method
 * advances a frame counter and calls _step, and _step runs the new phase's entry method once.
 * Short titles stay still. Longer titles wait, scroll left until hidden, re-enter from the right
 * of the mask, and stop at their original x before the cycle repeats. update() queues a new title
 * through _resetText and _bResetOrdered, and the text is swapped while it is scrolled out of view.
 */
using UnityEngine;
using pumpkin.events;

public sealed class MissionBannerTelop
{
	/// <summary>
	/// Frames to wait in WAIT; the scroll starts once the count exceeds this value.
	/// </summary>
	private const		int				_TELOP_WAIT					= 90;	//	対話表示中に何フレームか待つか
	/// <summary>
	/// Used only as the frame span passed to Interpolate.GetF when the per-frame movement amount is
	/// computed.
	/// </summary>
	private const		int				_TELOP_BEFORE_TURN_TIME		= 210;	//	上限的なの
	/// <summary>
	/// Speed multiplier for sliding back in from the right; values below 1 are raised to 1.
	/// </summary>
	private const		float			_TELOP_TURN_MULTI			= 5f;	//	流れる折り返しの速さ
	private const		float			_TELOP_RESET_MULTI			= 5f;	//	リセットする時の速さ
	private const		float			_TELOP_TURN_MARGIN			= 20f;	//	流れがUターンするときのマージン

	/// <summary>
	/// Titles of 10 characters or fewer go to MOTION_LESS and never scroll; titles of 11 or more
	/// scroll.
	/// </summary>
	private const		int				_LENGTH_MOTION_LESS			= 10;	//	これより短いテキストは→Motionなしに行く

	//	毎フレーム更新する情報

	//	テロップ表示情報
	private _PHASE							_phase;
	private _PHASE							_pauseBeforePhase;
	private TelopPositionParameter			_telopParam;

	/// <summary>
	/// Frames elapsed in the current phase. It is reset to 0 on entering WAIT, TELOP_START,
	/// TELOP_TURN and RESET_TELOP_START.
	/// </summary>
	private int								_telopCnt;

	private pumpkin.display.DisplayObjectContainer	_textMc;
	private string								_telopText;		//	テロップするテキスト
	private float								_alphaCnt;

	/// <summary>
	/// Queued title. It is copied into _telopText on entering RESET_TELOP_TURN and then set to
	/// null.
	/// </summary>
	private string								_resetText;
	/// <summary>
	/// Set by _reset. It is cleared on entering TELOP_TURN, which also makes the hidden text
	/// visible again.
	/// </summary>
	private bool								_bResetOrdered;

	private float								_ammountMovement;	//	移動量の計算結果

	public ProfileMissionData					m_displayMission;

	//! コンストラクタ
	public MissionBannerTelop(pumpkin.display.DisplayObjectContainer missionInfoMc,	ProfileMissionData targetMission)
	{
		//	見た目を取得してまとめちまおう
		pumpkin.display.DisplayObjectContainer maskMc		= missionInfoMc.getChildByTree("MissionInfoBtn.maskMc") as pumpkin.display.DisplayObjectContainer;
		_textMc												= missionInfoMc.getChildByTree("MissionInfoBtn.textMc") as pumpkin.display.DisplayObjectContainer;
		// Masking limits the visible text to the mask's area while it scrolls.
		_textMc.setMask(maskMc);
		m_displayMission									= targetMission;
		// A null mission gives an empty title.
		_telopText											= (m_displayMission == null) ? string.Empty : m_displayMission.m_title;

		//	テロップの見た目作る
		TextControl.setText(_textMc.getChildByName("textDt"), _telopText, false, true);
		((pumpkin.display.DisplayObject)_textMc).visible	= true;

		// Positions and widths are read from the clips as they are now, so the title must already
		// be set for the turn point to match its width.
		_telopParam	= new TelopPositionParameter(maskMc, _textMc, _TELOP_TURN_MARGIN, _TELOP_TURN_MULTI, _TELOP_RESET_MULTI);

		if (m_displayMission != null)
		{
			_step(_PHASE.START);
		}
		else
		{
			_step(_PHASE.NONE);
		}
	}

	public void update(ProfileMissionData missionData)
	{
		//	すでに存在しているけど頭出しする
		bool bResetMission	= ((null == m_displayMission) || (missionData == null) || (missionData.m_id != m_displayMission.m_id));
		if (bResetMission)
		{
		//	リセットではじめから！		(巻き戻し)
			_reset(missionData);
		}
		else
		{
			//	置いておく
		}
	}

	//	終わるときは削除をして きちんと終わる
	public void release()
	{
		ZnUtils.removeParent(_textMc);
		_textMc	= null;
	}

	//	またはじめから！ (テロップ差し替え都合上)
	private void		_reset(ProfileMissionData missionData)
	{
		m_displayMission	= missionData;
		_resetText			= (m_displayMission == null) ? string.Empty : m_displayMission.m_title;
		_bResetOrdered		= true;


		//	すでに再生中ならローテートの開始以降で自然に初期化される
		//	そうでない場合は開始する
		if (_phase == _PHASE.NONE)
		{
			// Only a stopped ticker is restarted here. In every other phase, the flag is picked up
			// by the running control methods, directly or after the cycle returns to START.
			_step(_PHASE.START);
		}
		//	どのみちここでは何もしない
	}

	//	テロップテキストのトランスフォームを更新
	private void _updateTelopText(float pos, string text)
	{
		_textMc.x		= pos;
		TextControl.setText(_textMc.getChildByName("textDt"), text, false, true);
	}

	//	フレーム移行するため
	private void	_step(_PHASE phase)
	{
		//	現在と同じフェイズなら移行しません
		if (_phase == phase)	return;

		//	変更
		_phase	= phase;

		//	情報の初期化をする
		switch (_phase)
		{
		case _PHASE.NONE:				//	テロップを動かす必要がないとき					何もしない
			break;

		case _PHASE.START:				//	テロップ準備を開始する
			_stepStart();
			break;

		case _PHASE.MOTION_LESS:		//	テロップが短くて動かす必要がないとき			移動なしテロップ
			_stepMotionLess();
			break;

		case _PHASE.WAIT:				//	テロップを動かす前に少し間をおくフェイズ		ウェイト
			_stepWait();
			break;

		case _PHASE.TELOP_START:		//	テロップ表示開始									
			_stepTelopStart();
			break;

		case _PHASE.TELOP_TURN:			//	反対側からテロップを通過させるフェイズ			
			_stepTelopTurn();
			break;

		case _PHASE.RESET_TELOP_START:		//	リセットでテロップを更新するフェイズ
			_stepResetTelopStart();
			break;
		case _PHASE.RESET_TELOP_TURN:
			_stepResetTelopTurn();
			break;
		}
	}

	//	フレーム動いて処理をします
	public void control()
	{
		switch (_phase)
		{
		case _PHASE.NONE:				//	テロップを動かす必要がないとき					何もしない
			break;

		case _PHASE.START:				//	テロップ準備を開始する
			_controlStart();
			break;

		case _PHASE.MOTION_LESS:		//	テロップが短くて動かす必要がないとき			移動なしテロップ
			_controlMotionLess();
			break;

		case _PHASE.WAIT:				//	テロップを動かす前に少し間をおくフェイズ		ウェイト
			_controlWait();
			break;

		case _PHASE.TELOP_START:		//	テロップ表示開始									
			_controlTelopStart();
			break;

		case _PHASE.TELOP_TURN:			//	反対側からテロップを通過させるフェイズ			
			_controlTelopTurn();
			break;

		case _PHASE.RESET_TELOP_START:		//	リセットでテロップを更新するフェイズ
			_controlResetTelopStart();
			break;
		case _PHASE.RESET_TELOP_TURN:
			_controlResetTelopTurn();
			break;
		}
	}

	/**************************************************************/
	/*	ステップとコントロールのふるまい
	*/

	private void	_stepStart()
	{
		//	何もなし
		return;
	}

	private void	_controlStart()
	{
		// Uses the current title's length, not the queued one's. Example: a 10-character title
		// goes to MOTION_LESS, and an 11-character title goes to WAIT.
		if (_telopText.Length <= _LENGTH_MOTION_LESS)
		{
			_step(_PHASE.MOTION_LESS);
		}
		else
		{
			_step(_PHASE.WAIT);
		}
	}

	private void	_stepMotionLess()
	{
		//	なにもなし
	}

	private void	_controlMotionLess()
	{
		// A still title has no scroll in progress, so the reset scroll starts from here.
		if (_bResetOrdered)
		{
			//	このタイミング以前はまだ最終的な位置をこしらえてないので、ここからリセットを開始
			_step(_PHASE.RESET_TELOP_START);
		}
	}

	private void	_stepWait()
	{
		_telopCnt	= 0;
	}

	private void	_controlWait()
	{
		// Counts elapsed frames rather than calls, so the wait follows frame progress.
		_telopCnt	+= ASutil.GetProgressFrame();

		//	リセットが来たらスタートに戻す
		if (_bResetOrdered)
		{
			_step(_PHASE.RESET_TELOP_START);
		}
		else if (_telopCnt > _TELOP_WAIT)
		{
			_step(_PHASE.TELOP_START);
		}
	}

	private void	_stepTelopStart()
	{
		_telopCnt	= 0;
	}

	private void	_controlTelopStart()
	{
		_telopCnt	+= ASutil.GetProgressFrame();

		// The position falls linearly from the original x by _movementAmmount per frame. The check
		// below reads the updated x, so the turn happens on the first frame the text passes the
		// turn point.
		float	pos		= _telopParam.getPositionBeforeTurn(_telopCnt);

		_updateTelopText(pos, _telopText);

		//	Uターンするタイミングだったら処理を終える
		if (_textMc.x <= _telopParam.getPositionTurnPos())
		{
			// A reset queued during the scroll skips RESET_TELOP_START and swaps the text at once,
			// because it is already out of view.
			if (_bResetOrdered)
			{
				_step(_PHASE.RESET_TELOP_TURN);
			}
			else
			{
				_step(_PHASE.TELOP_TURN);
			}
		}
		return;
	}

	private void	_stepTelopTurn()
	{
		// Places the text at the original x plus the mask width, just to the right of the window,
		// ready to slide back in.
		_textMc.x	= _telopParam.getStartPosAfterTurn();
		_telopCnt	= 0;

		if (_bResetOrdered)
		{
			_bResetOrdered	= false;
			_textMc.visible	= true;
		}
	}

	private void	_controlTelopTurn()
	{
		_telopCnt	+= ASutil.GetProgressFrame();

		//	次の移動で位置が超えるときは終了
		if (_telopParam.isNextFramePosOriginalPosAndOver(_telopCnt))
		{
			//	位置を戻して
			float	pos	= _telopParam.getOriginalPos();
			// Snaps to the original x instead of overshooting. It then returns to START, so the
			// length check and any queued reset are evaluated again.
			_updateTelopText(pos, _telopText);

			_step(_PHASE.START);
		}
		else
		{
			// Slides in from the right at _multiAfterTurn times the normal speed.
			float	pos	= _telopParam.getPositionAfterTurn(_telopCnt);
			_updateTelopText(pos, _telopText);
		}

	}

	//	テロップのリセット中～
	private void	_stepResetTelopStart()
	{
		_telopCnt	= 0;
	}
	private void	_controlResetTelopStart()
	{
		_telopCnt	+= ASutil.GetProgressFrame();

		// Same leftward move as TELOP_START, but _multiReset times faster, with the old text still
		// shown.
		float	pos		= _telopParam.getPositionResetBeforeTurn(_telopCnt);
		_updateTelopText(pos, _telopText);

		//	Uターンするタイミングだったら処理を終える
		if (_textMc.x <= _telopParam.getPositionTurnPos())
		{
			_step(_PHASE.RESET_TELOP_TURN);
		}
		return;
	}

	private void	_stepResetTelopTurn()
	{
		// The queued title replaces the current one only here, while the text has passed the turn
		// point.
		_telopText		= _resetText;
		_resetText		= null;

		//	消しておかないと表示がモロにオーバーラップする
		_textMc.visible	= false;

		//	立ち止まる前にテロップ入れ替え
		TextControl.setText(_textMc.getChildByName("textDt"), _telopText, false, true);

		// Recomputes the turn point from the new text's width; the original x and the post-turn
		// start are unchanged.
		_telopParam.reset(_textMc);					//	原点と折り返しを計算しなおす
	}

	/// <summary>
	/// This phase lasts a single frame: its entry does the swap, and the next control call moves to
	/// TELOP_TURN, whose entry shows the new text.
	/// </summary>
	private void	_controlResetTelopTurn()
	{
		//	隠しておいて、すぐスタートに戻る
		_step(_PHASE.TELOP_TURN);
	}

	//	テロップに関わる位置情報まとめ
	//	テロップ終了時のシーケンスもまとめて計算します
	private class		TelopPositionParameter
	{
		private	float		_maskWidth;					//!	操作が飛んでくるともバカくさいので、マスクの横幅だけ持っておく

		private float		_telopOrginalPos;			//!	待ってからスタートしたい位置
		/// <summary>
		/// Example: original x 0, text width 300 and margin 20 give a turn at -320, which is the
		/// text's full width plus the margin left of its start.
		/// </summary>
		private float		_telopTurnPos;				//!	折り返し位置(テロップの右端がこの位置に来たらUターン)
		private float		_telopMargin;				//!	折り返しまでのマージン
		private float		_telopStartPosAfterTurn;	//!	折り返してから開始あちにRightが来る位置である

		/// <summary>
		/// A left-end position used only to derive the movement amount; it uses the width of the
		/// inner "textDt" child, not the container's width.
		/// </summary>
		private float		_telopPositionForAmmount;	//	なんかのための変数
		//	この計算結果に基づいて移動の計算をする
		private float		_multiAfterTurn;				//	戻ってきた時の速さ
		private float		_multiReset;				//	リセットのときの巻き戻し速度
		/// <summary>
		/// Pixels per frame, taken as the absolute change of Interpolate.GetF's result from the
		/// original x. Every position getter is linear in the frame count with this slope.
		/// </summary>
		private float		_movementAmmount;			//	移動量


		//!	テロップのクラス
		public TelopPositionParameter(pumpkin.display.DisplayObjectContainer maskMc, pumpkin.display.DisplayObjectContainer textMc, float telopMargin, float multiAfterTurn = 1f, float multiReset = 1f)
		{
			_maskWidth				= maskMc.width;
			_telopOrginalPos		= textMc.x;
			_telopMargin			= telopMargin;

			//	見えなくなったらターン、の境界線
			_telopTurnPos			= _telopOrginalPos - textMc.width - _telopMargin;

			_telopStartPosAfterTurn	= _telopOrginalPos + _maskWidth;

			//	折り返しの速度を出す計算で使う仮の位置。さっと消えていくまでに何ピクセル位置が動くか 
			_telopPositionForAmmount	= _telopOrginalPos - textMc.getChildByName("textDt").width;

			// Multipliers below 1 are raised to 1, so the return and reset moves are never slower
			// than the normal scroll.
			_multiAfterTurn			= Mathf.Max(1f, multiAfterTurn);
			_multiReset				= Mathf.Max(1f, multiReset);

			//	移動量の算出
			_movementAmmount		= Mathf.Abs(Interpolate.GetF(0, _TELOP_BEFORE_TURN_TIME, _telopOrginalPos, _telopPositionForAmmount, 0f, 1)  - _telopOrginalPos);

			return;
		}

		public void	reset(pumpkin.display.DisplayObjectContainer textMc)
		{
			//	見えなくなったらターン、の境界線
			_telopTurnPos			= _telopOrginalPos - textMc.width - _telopMargin;

			_telopStartPosAfterTurn	= _telopOrginalPos + _maskWidth;
		}

		//!	移動時のパラメータ計算
		public float	getPositionBeforeTurn(int currentFrame)
		{
			// Example: original x 100, amount 2 and frame 30 give 100 - 60 = 40.
			return (_telopOrginalPos - currentFrame * _movementAmmount);
		}
		//	移動時のパラメータ計算(リセット)
		public float	getPositionResetBeforeTurn(int currentFrame)
		{
			return (_telopOrginalPos - currentFrame * _movementAmmount * _multiReset);
		
		}
		public float	getPositionAfterTurn(int currentFrame)
		{
			return (_telopStartPosAfterTurn - currentFrame * _movementAmmount * _multiAfterTurn);
		}

		//	位置参照メソッド群
		public float	getPositionTurnPos()
		{
			return _telopTurnPos;
		}
		public float	getStartPosAfterTurn()
		{
			return _telopStartPosAfterTurn;
		}
		public float	getOriginalPos()
		{
			return _telopOrginalPos;
		}
		public bool		isNextFramePosOriginalPosAndOver(int currentFrame)
		{
			float	pos	= getPositionAfterTurn(currentFrame + 1);
			// Looks one frame ahead, so the last step lands on the original x instead of passing
			// it.
			return (pos <= _telopOrginalPos);
		}
	}
	//	情報
	private enum	_PHASE
	{
		NONE,						//	テロップを動かす必要がないとき
		START,						//	テロップ準備を開始する
		MOTION_LESS,				//	テロップが短くて動かす必要がないとき
		WAIT,						//	テロップを動かす前に少し間をおくフェイズ
		TELOP_START,				//	テロップ
		TELOP_TURN,					//	反対側からテロップを通過させるフェイズ

		RESET_TELOP_START,			//	リセットでテロップを更新するフェイズ
		RESET_TELOP_TURN			//	リセットでテロップを更新するフェイズ
	}
}
