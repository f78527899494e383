/*
 * Shared constants: the 1024 by 576 base resolution, a data URL and a local path, and aliases for
 * trait-class and tribe IDs taken from TraitBase and ConstDefine.
 */
using UnityEngine;

public static class Const
{
	public static readonly Vector2 BaseResolution = new Vector2( 1024.0f, 576.0f );

	public static readonly string DataUrl = "http://server-address/Data/";

	public static readonly string LocalPath = "/sdcard/marron/";

	// 特性の分類（TraitBase.m_classType）
	public static class TraitClassIndex
	{
		public const int Attack = TraitBase.TRAIT_TYPE_DOUBLE;		// 二回攻撃
		public const int Defence = TraitBase.TRAIT_TYPE_METALBODY;	// メタルボディ
	}

	// 系統（ConstDefine.MONS_TRIBE_*）
	public static class TribeTypeID
	{
		public const int MACHINE = ConstDefine.MONS_TRIBE_MATERIAL;	// 物質系
	}
}
