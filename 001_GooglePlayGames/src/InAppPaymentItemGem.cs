/*
 * Builds a gem product record from one hashtable entry. The base class gets itemId and yen, and
 * this class keeps the free and paid coin counts and the start and end times, each converted with
 * AScomp.toInt.
 */
using System.Collections;

/**	アプリ内支払いアイテム情報クラス.
 */
public class InAppPaymentItemGem : InAppPaymentItemBase {
	
	private int						_gemFreeCount;	// 無料ポイント.
	private int						_gemCount;		// ポイント.
	private int						_startTime;		// 開始時刻.
	private int						_endTime;		// 終了時刻.
	
	/**	コンストラクタ.
	 */
	public InAppPaymentItemGem(Hashtable objectData) : base(
		objectData["itemId"] as string,
		AScomp.toInt(objectData["yen"])
	) {
		_gemFreeCount = AScomp.toInt (objectData["coinFree"]);
		_gemCount = AScomp.toInt (objectData["coin"]);
		_startTime = AScomp.toInt (objectData["startTime"]);
		// Both times are stored as received, with no unit conversion here.
		_endTime = AScomp.toInt (objectData["endTime"]);
	}
	
	/**	無料ポイント数取得.
	 */
	public int gemFreeCount { get { return _gemFreeCount; } }
	
	/**	ポイント数取得.
	 */
	public int gemCount { get { return _gemCount; } }
	
	/**	開始時刻取得.
	 */
	public int startTime { get { return _startTime; } }
	
	/**	終了時刻取得.
	 */
	public int endTime { get { return _endTime; } }
}
