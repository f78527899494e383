/*
 * Shows a status overlay with battery level, charging icon, network type and a clock, built from a
 * UI_Function.swf clip. The constructor creates the clip, places it on the priority-8 layer and
 * fills in all readouts. control(), called repeatedly, keeps the clock current and refreshes
 * battery and network every 10 seconds. release() detaches the clip.
 */
using UnityEngine;

/// <summary>
/// 端末情報ステータスのデータクラス
/// </summary>
public class DeviceState
{
	/// <summary>更新インターバル(秒)</summary>
	const double _UPDATE_WAIT = 10;

	private pumpkin.display.MovieClip _mc;

	private int _hour;
	private int _minute;

	/// <summary>
	/// Countdown in seconds until the next battery and network refresh.
	/// </summary>
	private double _updateWait = _UPDATE_WAIT;

/// <summary>
/// コンストラクタ
/// </summary>
	public DeviceState()
	{
		// -1 never matches a real time, so the first _updateClock always draws.
		_hour = -1;
		_minute = -1;

		// 端末情報ステータスSWF生成
		_mc = ResourceManager.getInstance().createResource("FunctionMc", "UserInterface/UI_Function.swf");
		if (_mc == null) return;
		ProcessMain.getInstance().getPriority(8).addChild(_mc);
		(_mc as pumpkin.display.DisplayObject).x = 948.0f;
		(_mc as pumpkin.display.DisplayObject).y = 13.0f;

		// 表示初期化
		_updateBattery();
		_updateWave();
		_updateClock();
	}

	/// <summary>
	/// 処理を終了し不要になったデータを解放する
	/// </summary>
	public void release() {
		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

/// <summary>
/// 更新
/// </summary>
	public void control() {
		// 時計表示更新
		_updateClock();

		// バッテリー・電波更新判定
		_updateWait -= 0.033;
		// Each call counts as 0.033 s (about 30 calls per second), so a refresh happens roughly
		// every 303 calls.
		if (_updateWait > 0) return;
		_updateWait = _UPDATE_WAIT;

		// バッテリー表示更新
		_updateBattery();

		// 電波表示更新
		_updateWave();
	}

	private void _updateBattery() {
		pumpkin.display.MovieClip batteryMc = _mc.getChildByTree("batteryTop.batteryMc") as pumpkin.display.MovieClip;
		float level = (float)SmartDeviceUtility.GetBatteryLevel();
		// The battery level is used directly as the bar's horizontal scale.
		batteryMc.scaleX = level;

		pumpkin.display.MovieClip chargeMc = _mc.getChildByTree("batteryTop.chargeIconMc") as pumpkin.display.MovieClip;
		SmartDeviceUtility.BatteryChargeStatus status = SmartDeviceUtility.GetBatteryChargeStatus();
		switch (status) {
			// The charge icon is shown only while charging.
			case SmartDeviceUtility.BatteryChargeStatus.CHARGE:
				chargeMc.visible = true;
				break;
			case SmartDeviceUtility.BatteryChargeStatus.DIS_CHARGE:
			case SmartDeviceUtility.BatteryChargeStatus.CHARGE_FULL:
			case SmartDeviceUtility.BatteryChargeStatus.UNKNOWN:
			default:
				chargeMc.visible = false;
				break;
		}
	}

	private void _updateWave() {
		pumpkin.display.MovieClip waveMc = _mc.getChildByName("eWaveTopMc") as pumpkin.display.MovieClip;
		// Any state other than carrier data or local network shows "off".
		string label = "off";
		switch (Application.internetReachability) {
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			label = "on";
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			label = "wifi";
			break;
		}
		ZnUtils.StopLabel(waveMc, label);
	}

	private void _updateClock() {
		System.DateTime now = System.DateTime.Now;
		// Text is rebuilt only when the hour or minute changes.
		if (_hour == now.Hour && _minute == now.Minute) return;

		_hour = now.Hour;
		_minute = now.Minute;

		// 表示テキスト生成
		string format = "%02d:%02d";
		string text = Printf.printf(format, _hour, _minute);

		// テキストセット
		TextControl.setText(_mc.getChildByTree("textMc.textDt"), text);
	}

	/// <summary>
	/// 表示/非表示を変更
	/// </summary>
	/// <param name="v">表示/非表示</param>
	public void setVisible(bool v)
	{
		if (_mc != null) {
			_mc.visible = v;
		}
	}

	/// <summary>
	/// 表示順を変更
	/// </summary>
	/// <param name="bHigh">前面に置くならtrue</param>
	public void changePrioHigh(bool bHigh)
	{
		// 13 brings the clip to the front; 8 returns it to the layer used by the constructor.
		int priority = bHigh ? 13 : 8;
		ProcessMain.getInstance().getPriority(priority).addChild(_mc);
	}
}
