/*
 * Variant for the super result. It reports message wait and the end from the current phase, and
 * starts its end telop with jingle 8, a 270-frame jingle wait and the daiseikouMc clip. The
 * unmuted end telop therefore holds 180 frames longer than the normal variant.
 */
using UnityEngine;
using pumpkin.display;

public class MonsterSynthesizeDirectSuper : MonsterSynthesizeDirectBase {

	//=========================================================
	// コンストラクタ
	// 画面背景		:baseMc
	// 素材モンスター:baseParam
	// 経験値用モンス:add
	// スキップボタン:skipButton
	// レベルアップ:levelUpData
	public MonsterSynthesizeDirectSuper(MovieClip baseMc, MonsterSynthesizeParam baseParam, MonsterSynthesizeParamAdd add, ButtonBase skipButton, ProfileMonsterLevelup levelUpData) :
		base(baseMc, baseParam, add, skipButton, levelUpData)
	{
	}

	//=========================================================
	// プロパティ

	// メッセージボックスウエイトへ以降して良いか
	public override bool m_bMessageWait
	{
		get{
			// The owner polls this to know when to show its message. It must call
			// messageWaitFinish afterwards to continue.
			return (_phase == PHASE_MESSAGE_WAIT);
		}
	}
	// すべての演出が終了したか
	public override bool m_bEnd {
		get {
			// True once zoom out has reached PHASE_EXIT.
			return (_phase == PHASE_EXIT);
		}
	}

	// 破棄
	public override void release ()
	{
		base.release ();
	}

	//=========================================================
	// メソッド

	// フェーズ設定
	protected override void _step ( int phase )
	{
		base._step (phase);
	}

	// フェーズ制御
	protected override void _control ()
	{
		base._control ();
	}

	// 終了テロップ
	protected override void _stepEndTelop ()
	{
// 01 すばらしい！　演出フラグ
		_endTelopStart(8, 270, "daiseikouMc");

		// 基底クラスの終了テロップを始める
		base._stepEndTelop ();
	}
}
