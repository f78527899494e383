/*
 * Keeps a count of open show requests for the device activity indicator in one lazily created
 * shared instance. Each show() raises the count and calls SmartDeviceUtility.ShowIndicator while
 * the count is positive. Each hide() lowers it and calls HideIndicator once the count reaches zero
 * or below, so overlapping users keep the icon visible until the last hide.
 */
using UnityEngine;

/// <summary>
/// 共通の通信アイコン。通信アイコンの表示状態を集中管理する
/// </summary>
public class CommonIndicator
{
	private static CommonIndicator _inscance;

	private int _visibleCount = 0;


	#region　staticメソッド

	private CommonIndicator () { }

	/// <summary>
	/// インスタンスを取得する
	/// </summary>
	/// <returns>インスタンス</returns>
	public static CommonIndicator getInstance()
	{
		if (_inscance == null) _inscance = new CommonIndicator();
		return _inscance;
	}

	#endregion


	#region メソッド

	/// <summary>
	/// 通信アイコンを表示する
	/// </summary>
	public void show()
	{
		_visibleCount++;
		if (0 < _visibleCount) _startActivityIndicator();
	}


	/// <summary>
	/// 通信アイコンを非表示にする
	/// </summary>
	public void hide()
	{
		// The count is not clamped, so an extra hide leaves it negative, and the next show then
		// reaches only zero and shows nothing.
		_visibleCount--;
		if (_visibleCount <= 0) _stopActivityIndicator();
	}

	/// <summary>
	/// 通信アイコンを表示する
	/// </summary>
	private void _startActivityIndicator()
	{
		SmartDeviceUtility.ShowIndicator();
	}


	/// <summary>
	/// 通信アイコンを非表示にする
	/// </summary>
	private void _stopActivityIndicator()
	{
		SmartDeviceUtility.HideIndicator();
	}

	#endregion
}
