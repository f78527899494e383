using System.Xml.Serialization;

// ステータスアップ/ダウンスキル時の成功補正テーブル
// 成功補正は「成功率」のテーブルではないことに注意

// 各テーブルの添え字
// [レジストセグメント]

public static class SkillTable
{
	/// 呪文継承に関する3つの掛け合わせを調べるテーブル
	/// [呪文継承レベル][抵抗値]
	private static readonly int[][] _AA_SUCCESS_PERCENT = 
	{ new int[] { 100, 100, 100 },	// Lv1 (補正なし)
		new int[] { 100,  50,   0 },	// Lv2
		new int[] { 100,  40,   0 },	// Lv3
		new int[] { 100,  30,   0 }		// Lv4
	};
	
	/// 抵抗値による与えられるダメージ割合テーブル
	private static readonly float[] _A_RESIST_DAMAGE_RATIO = 
		{ 2.0f, 1.0f, 0.0f };

	/// 指定状態が存在するか(有効なテーブルか)
	/// <param name="tableId">テーブル番号</param>
	/// <returns>結果(true: 有効，false: それ以外)</returns>
	public static bool isExistsTable(int tableId) {
		// Ids at or beyond the number of rows are reported as not existing.
		return ((tableId < _AA_SUCCESS_PERCENT.Length ? true : false));
	}

	/// 状態異常成功率の取得
	/// <param name="tableId">テーブル番号</param>
	/// <param name="resist">抵抗値</param>
	/// <returns>状態異常成功率</returns>
	public static float getSuccessPercent(int tableId, int resist) {
		// tableId selects the row and resist selects the column, from 0 to 2. In the first row
		// every resist gives 100.
		return _AA_SUCCESS_PERCENT[tableId][resist];
	}

	/// ダメージ割合の取得
	/// <param name="resist">抵抗値</param>
	/// <returns>ダメージ割合(0.0f〜2.0f)</returns>
	public static float getDamageResistRatio(int resist) {
		// Resist 0 doubles the damage, 1 leaves it unchanged, and 2 cancels it.
		return _A_RESIST_DAMAGE_RATIO[resist];
	}
}
