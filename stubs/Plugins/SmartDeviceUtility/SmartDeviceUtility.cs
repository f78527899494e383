// Stands in for SmartDeviceUtility, the native plugin for the phone's battery, the status-bar
// activity indicator, the clipboard and the audio session. The battery is read from the machine's
// power supplies (/sys/class/power_supply) once monitoring has started; a machine without a
// battery reports a full level and an unknown charge state. No other app plays audio here. The
// indicator and the clipboard are kept as set.
using System.IO;

public static class SmartDeviceUtility
{
	public enum BatteryChargeStatus
	{
		UNKNOWN = 0,
		DIS_CHARGE = 1,
		CHARGE = 2,
		CHARGE_FULL = 3,
	}

	private const string _POWER_SUPPLY_PATH = "/sys/class/power_supply";

	private static bool _bBatteryMonitoring = false;
	private static bool _bAudioInitialized = false;
	private static bool _bIndicatorVisible = false;
	private static string _copyboard = string.Empty;

	public static bool m_bBatteryMonitoring { get { return _bBatteryMonitoring; } }
	public static bool m_bAudioInitialized { get { return _bAudioInitialized; } }
	public static bool m_bIndicatorVisible { get { return _bIndicatorVisible; } }
	public static string m_copyboard { get { return _copyboard; } }

	public static void StartBatteryMonitoring()
	{
		_bBatteryMonitoring = true;
	}

	/// <summary>Battery level from 0.0 (empty) to 1.0 (full).</summary>
	public static double GetBatteryLevel()
	{
		string battery = _findBattery();
		if (!_bBatteryMonitoring || battery == null) {
			return 1.0;
		}
		int capacity;
		if (!int.TryParse(_read(battery, "capacity"), out capacity)) {
			return 1.0;
		}
		if (capacity < 0) { capacity = 0; }
		if (capacity > 100) { capacity = 100; }
		return capacity / 100.0;
	}

	public static BatteryChargeStatus GetBatteryChargeStatus()
	{
		string battery = _findBattery();
		if (!_bBatteryMonitoring || battery == null) {
			return BatteryChargeStatus.UNKNOWN;
		}
		switch (_read(battery, "status")) {
			case "Charging":
				return BatteryChargeStatus.CHARGE;
			case "Discharging":
			case "Not charging":
				return BatteryChargeStatus.DIS_CHARGE;
			case "Full":
				return BatteryChargeStatus.CHARGE_FULL;
			default:
				return BatteryChargeStatus.UNKNOWN;
		}
	}

	public static void ShowIndicator()
	{
		_bIndicatorVisible = true;
	}

	public static void HideIndicator()
	{
		_bIndicatorVisible = false;
	}

	public static void setCopyboard(string text)
	{
		_copyboard = text ?? string.Empty;
	}

	public static void audioInitialize()
	{
		_bAudioInitialized = true;
	}

	public static bool isOtherAudioPlaying()
	{
		return false;
	}

	private static string _findBattery()
	{
		try {
			if (!Directory.Exists(_POWER_SUPPLY_PATH)) {
				return null;
			}
			foreach (string dir in Directory.GetDirectories(_POWER_SUPPLY_PATH)) {
				if (_read(dir, "type") == "Battery") {
					return dir;
				}
			}
		} catch (IOException) {
		} catch (System.UnauthorizedAccessException) {
		}
		return null;
	}

	private static string _read(string dir, string name)
	{
		try {
			string path = Path.Combine(dir, name);
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		} catch (IOException) {
			return null;
		} catch (System.UnauthorizedAccessException) {
			return null;
		}
	}
}
