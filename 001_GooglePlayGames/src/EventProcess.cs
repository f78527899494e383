/*
 * Runs as process 19: it draws a 1024 by 576 background, picks the next process from system switch
 * 5 (6 when the switch is on, 100 otherwise), and enters the CHECK phase at once. CHECK resets
 * EventScriptManager and asks it to start a scenario script; a successful start moves on to EXEC,
 * anything else to EXIT, where control returns false. The script-end callback also moves to EXIT
 * once the script manager reports shutdown.
 */
using System;
using System.Collections;
using pumpkin.display;
using UnityEngine;

public class EventProcess : ProcessBase
{
	override public int m_processId {
		get {
			return 19;	// イベントプロセス
		}
	}

	protected const int _PHASE_NONE  = 0;
	protected const int _PHASE_CHECK = 1;
	protected const int _PHASE_EXEC  = 2;

	protected const int _PHASE_EXIT  = 99;

	protected int _phase;

	protected int _nextProcessId;

	public EventProcess()
	{
		// アプリ用の背景作成。MovieClip でないからロードはされない。
		Sprite bg = new Sprite();
		Color backColor = ASutil.As2UnColor(0, 1.0f);
		bg.graphics.drawSolidRectangle(backColor,
			0, 0, 1024, 576);
		this.addChild(bg);

		//------------------------------------------------------
		// シナリオの状態を復帰する
		//------------------------------------------------------
		if (ProfileSystem.getInstance().isSystemSwitch(5) == true) {
			// ADVシーン中なので戻す。
			_nextProcessId = 6;
			ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);
		}
		else {
			// ADVへ行く条件が成立していないので、マップを戻ろう。
			_nextProcessId = 100;
		}

		// _phase is set to NONE first so that _setPhase sees a change and runs the CHECK entry
		// work.
		_phase=_PHASE_NONE;
		_setPhase(_PHASE_CHECK);
	}

	override public void release()
	{
		base.release();
	}

	override public bool control()
	{
		switch (_phase)
		{
		case _PHASE_CHECK:
			_controlCheck();
			break;
		case _PHASE_EXEC:
			_controlExec();
			break;
		case _PHASE_EXIT:
			return false;
		}
		return true;
	}

	override public int m_nextProcessId
	{
		get {
			return _nextProcessId;
		}
	}

	protected void _setPhase(int phase)
	{
		// フェーズが切り替わったら、
		// フェーズ変更時の処理を行います。
		if (_phase != phase)
		{
			// _phase is stored before the entry handler runs, so a handler that calls _setPhase
			// again, as _changeCheck does, switches cleanly to the next phase.
			_phase = phase;

			switch (_phase)
			{
				//-----------------------------------------------
				// CHECK  ： チェック
				//-----------------------------------------------
			case _PHASE_CHECK:
				_changeCheck();
				break;

				//-----------------------------------------------
				// EXEC   ： 実行
				//-----------------------------------------------
			case _PHASE_EXEC:
				_changeExec();
				break;
            }
        }
	}

	//CHECK：チェック
	//要求されているイベントをチェック、起動する
	protected void _changeCheck()
	{
		// 実行するイベントが１つも無かったらフラグオフ
		bool bEvent = false;

		// 各スクリプトのフラグクリア
		EventScriptManager.getInstance().reset();

		// bEvent starts false, so the scenario start is always attempted, and the trigger check
		// passed in approves every event.
		if (!bEvent) {
			// アドベンチャーモードのシナリオスクリプトを起動。
			if (EventScriptManager.getInstance().checkStart(
				_cbEndScript, 50,
				(eventId, aParam) => {
					return true;	// ここで止める必要がないのでひとまず実行出来れば true が返ってくる。
				}, null)) {
				bEvent = true;
			}
		}

		// 何かイベントがあるのなら事を始める前にローディングを消そう
		if (bEvent) {
			// 何かスクリプトを実行したら、次のフェーズに進む
			LoadingDisp.getInstance().hide();

			_setPhase(_PHASE_EXEC);
		}
		else {
			// 何かスクリプトを起動しないと事が始まらないので、終了フェーズに移るよ。
			_setPhase(_PHASE_EXIT);
		}
	}
	protected void _controlCheck()
	{
	}

	//EXEC：実行
	protected void _changeExec()
	{
	}
	protected void _controlExec()
	{
	}

	//ScriptManager Delegate
	//シナリオのコールバック
	//シナリオが中断していたら自分自身の中断もキャンセルする
	protected void _cbEndScript(int value)
	{
		if (EventScriptManager.getInstance().isShutdown()) {
			_setPhase(_PHASE_EXIT);	// EventProcess の終了フェーズへ移行
		}
	}

	//外部コマンド
	static EventScriptManager.TriggerCallbackFunc sc;
	/// <summary>
	/// Puts the script manager to sleep and returns an empty argument list.
	/// </summary>
	private ArrayList _externalCommandCallBack(ArrayList aArg)
	{

		//おしまい
		EventScriptManager.getInstance().sleep();

		return new ArrayList();
	}
}
