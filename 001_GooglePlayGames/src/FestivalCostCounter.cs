/*
 * Shows the player's current and maximum stamina and the time until the next recovery, reading
 * both from ProfileSystem.m_profileUser. control runs three steps in order: stamina digits, then
 * recovery text, then the optional recovery-time clips. The text step reads _bStaminaMax, which
 * the first step sets, so that order matters. The digit and text steps compare new values with
 * cached ones and redraw only on change. Numbers of up to two characters go to one set of digit
 * clips and longer ones to a three-digit set, with only one of each pair visible.
 */
using pumpkin.display;
using UnityEngine;

/// <summary>
/// スタミナカウンタ
/// </summary>
public class FestivalCostCounter
{
	// 定数
	const string _LABEL_NORMAL = "normal";
	const string _LABEL_EXCEEDED = "surplus";

	// 変数
	MovieClip _mcNumNow;		// 所持のスタミナ
	MovieClip _mcNumMax;		// 最大値
	MovieClip _mcNum3Now;		// 所持のスタミナ
	MovieClip _mcNum3Max;		// 最大値
	DisplayObject _mcText;		// ↑↑とスタミナ回復までの時間
	uint _restSecond;			// スタミナが回復するまでの時間
	int _nowStamina;			// 所持スタミナ
	int _maxStamina;			// スタミナ最大値
	DisplayObject _mcStaminaTime;		// スタミナ回復時刻
	DisplayObject _mcStaminaTimeBg;		// スタミナ回復時刻
	MCNumeric _counterNow;
	MCNumeric _counterMax;
	MCNumeric _counterNow3;
	MCNumeric _counterMax3;
	/// <summary>
	/// Set from now &gt;= max, so stamina above the maximum also counts as full.
	/// </summary>
	bool _bStaminaMax;			// スタミナが最大値かどうか
	bool _bVisible;				// 表示するかどうか

	/// <summary>
	/// 構築
	/// </summary>
	public FestivalCostCounter(DisplayObject mcNumNow, DisplayObject mcNumMax, DisplayObject mcNum3Now,
		DisplayObject mcNum3Max, DisplayObject mcText, DisplayObject mcStaminaTime, DisplayObject mcStaminaTimeBg)
	{
		_mcNumNow = mcNumNow as MovieClip;
		_mcNumMax = mcNumMax as MovieClip;
		_mcNum3Now = mcNum3Now as MovieClip;
		_mcNum3Max = mcNum3Max as MovieClip;
		_mcText = mcText;
		_mcStaminaTime = mcStaminaTime;
		_mcStaminaTimeBg = mcStaminaTimeBg;
		_bVisible = true;
		_init();
	}

	/// <summary>
	/// スタミナが最大値かどうか
	/// </summary>
	public bool m_bStaminaMax
	{
		get
		{
			return _bStaminaMax;
		}
	}

	public bool m_bVisible
	{
		get
		{
			return _bVisible;
		}
		set
		{
			_bVisible = value;
		}
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release()
	{
		_counterNow = null;
		_counterMax = null;
		_counterNow3 = null;
		_counterMax3 = null;
		_mcNumNow = null;
		_mcNumMax = null;
		_mcNum3Now = null;
		_mcNum3Max = null;
		_mcText = null;
		_mcStaminaTime = null;
		_mcStaminaTimeBg = null;
	}

	/// <summary>
	/// スタミナ回復までの残り時間取得
	/// </summary>
	uint _getRestTime()
	{
		return AScomp.toUint(ProfileSystem.m_profileUser.getStaminaRestTime());
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void _init()
	{
		// The cached values start at int.MaxValue, so the first update draws unless the profile
		// holds those exact values.
		_restSecond = int.MaxValue;
		_nowStamina = int.MaxValue;
		_maxStamina = int.MaxValue;

		_counterNow = new MCNumeric(_mcNumNow);
		_counterMax = new MCNumeric(_mcNumMax);
		_counterNow3 = new MCNumeric(_mcNum3Now);
		_counterMax3 = new MCNumeric(_mcNum3Max);

		_updateStamina();

		_updateRestTime();
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		_updateStamina();

		_updateRestTime();

		_updateStaminaTime();
	}

	/// <summary>
	/// スタミナ表示更新
	/// </summary>
	void _updateStamina()
	{
		int nowStamina = ProfileSystem.m_profileUser.m_move;
		int maxStamina = ProfileSystem.m_profileUser.m_limitMove;
		if (nowStamina == _nowStamina && _maxStamina == maxStamina)
		{
			return;
		}

		_nowStamina = nowStamina;
		_maxStamina = maxStamina;
		_bStaminaMax = nowStamina >= maxStamina;

		_dispStamina(nowStamina, maxStamina);
	}

	/// <summary>
	/// スタミナ表示
	/// </summary>
	void _dispStamina(int nowStamina, int maxStamina)
	{
		// 現在の所持スタミナ
		bool bStaminaExceeded = (nowStamina > maxStamina);
		bool bNumStamina3 = false;
		// Example: 99 has two characters and uses _counterNow; 100 has three and uses
		// _counterNow3.
		if (nowStamina.ToString().Length <= 2)
		{
			_counterNow.SetNumeric(nowStamina);
		}
		else
		{
			_counterNow3.SetNumeric(nowStamina);
			bNumStamina3 = true;
		}
		// Visibility is set before _changeExceeded, which skips hidden clips, so only the clip now
		// showing gets its label switched.
		_mcNumNow.visible = !bNumStamina3;
		_mcNum3Now.visible = bNumStamina3;
		_changeExceeded(_mcNumNow, bStaminaExceeded);
		_changeExceeded(_mcNum3Now, bStaminaExceeded);

		// 最大時のスタミナ
		bNumStamina3 = false;
		if (maxStamina.ToString().Length <= 2)
		{
			_counterMax.SetNumeric(maxStamina);
		}
		else
		{
			_counterMax3.SetNumeric(maxStamina);
			bNumStamina3 = true;
		}
		_mcNumMax.visible = !bNumStamina3;
		_mcNum3Max.visible = bNumStamina3;
	}

	/// <summary>
	/// 超過表示
	/// </summary>
	void _changeExceeded(MovieClip mc, bool bExceeded)
	{
		if (!mc.visible)
		{
			return;
		}

		if (bExceeded)
		{
			// The label changes only from the other known label, so a clip on any third label is
			// left as it is.
			if (mc.currentLabel == _LABEL_NORMAL)
			{
				ZnUtils.playLabel(mc, _LABEL_EXCEEDED);
			}
		}
		else
		{
			if (mc.currentLabel == _LABEL_EXCEEDED)
			{
				ZnUtils.playLabel(mc, _LABEL_NORMAL);
			}
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void _updateRestTime()
	{
		uint nowRestSecond = _getRestTime();

		// スタミナが満タンではないのに、純正サーバ値が0の場合
		if ((ProfileSystem.m_profileUser.m_move != ProfileSystem.m_profileUser.m_limitMove) && (nowRestSecond == 0))
		{
			nowRestSecond = (uint)ProfileSystem.m_profileUser.m_moveHealSec;
		}

		if (_restSecond == nowRestSecond)
		{
			return;
		}

		// Returning before _restSecond is stored leaves the change pending, so it is drawn on the
		// first call made while visible.
		if (!_bVisible)
		{ // 非表示中なら表示更新しない
			return;
		}

		// 表示更新
		_dispRestTime(nowRestSecond);

		_restSecond = nowRestSecond;
	}

	/// <summary>
	/// スタミナ回復時間表示
	/// </summary>
	void _dispRestTime(uint second)
	{
		string strText = string.Empty;
		if (!_bStaminaMax)
		{
			// Example: 125 seconds gives minute 2 and sec 5, and message 2061 gets both values; 45
			// seconds gives minute 0, and message 2062 gets 45.
			int minute = AScomp.toInt(System.Math.Floor(second / 60.0));
			int sec = AScomp.toInt(second % 60);
			if (minute > 0)
			{
				int msg = 2061;	// %1分後に1回復
				strText = Printf.printf(MessageManager.getInstance().getMessage(msg), minute, sec);
			}
			else
			{
				int msg = 2062;	// %1秒後に1回復
				strText = Printf.printf(MessageManager.getInstance().getMessage(msg), sec);
			}
		}
		else
		{
			strText = MessageManager.getInstance().getMessage(2058);	// 回復はありません
		}
		TextControl.setText(_mcText, strText, false, true);
	}
	
	/// <summary>
	/// スタミナ回復時間表示
	/// </summary>
	void _updateStaminaTime()
	{
		// Both clips may be null, as FestivalButton passes them, and then this step does nothing.
		if(_mcStaminaTime == null || _mcStaminaTimeBg == null ){ return;}
		if (m_bStaminaMax)
		{
			if (_mcStaminaTime.visible)
			{
				_mcStaminaTime.visible = false;
			}
			if (_mcStaminaTimeBg.visible)
			{
				_mcStaminaTimeBg.visible = false;
			}
		}
		else
		{
			if (!_mcStaminaTime.visible)
			{
				_mcStaminaTime.visible = true;
			}
			if (!_mcStaminaTimeBg.visible)
			{
				_mcStaminaTimeBg.visible = true;
			}
		}
	}
}
