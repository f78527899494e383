/*
 * Holds the app's version tag key and version number as compile-time constants.
 */
using UnityEngine;

//========================================
// バージョン情報定義クラス
//========================================
public class DefVersion
{
	public const string TAG = "version";

	public const string NUMBER = "1.10 r005";
}
