/*
 * Keeps lottery state between screens: the per-type boxes from connectLotteryBox, the schedules
 * from setSchedule, and the results of a draw. startLottery marks the result busy and sends a
 * network request. _cbLottery later fills _aResultItem and sets a status code that callers poll
 * through isReadyLottery. checkValidPeriod tests a type's schedule against a cached or current
 * epoch time. sellItem sets m_bGet by comparing sold items with the total mail ids.
 */
using pumpkin.events;

using System.Collections;

public class LotteryManager {

	public const int RESULT_BUSY		= 0;
	public const int RESULT_SUCCESS		= 1;
	public const int RESULT_SUCCESS_ARRAY	= 2;
	public const int RESULT_TIMEOVER	= 3;
	public const int RESULT_FAILED		= -1;

	//開催期間チェックの結果
	public const int VALID_CHECK_OK = 0;
	public const int VALID_CHECK_BEFORE	= 1;
	public const int VALID_CHECK_AFTER	= 2;

	protected int _curType; // 選択中のふくびき種別
	protected int _maxLottery;
	protected ArrayList	_aSchedule;	// チケット引き換え期間
	protected ArrayList	_aaLottery; // 種別ごとのくじ情報の配列
	/// <summary>
	/// Defaults to 0, which is RESULT_BUSY, until a request has been answered.
	/// </summary>
	protected int _resultLottery; //ルーレット結果の受信状態(受信成功、busy、タイムオーバー等)を保持
	private ArrayList _aResultItem;
	private bool _bGet;
	protected int _standardUnixTime;

	//--------------------------------------
	// コンストラクタ
	//--------------------------------------

	public LotteryManager() {
		_aSchedule = null;
		_aaLottery = null;
		_bGet      = true;

		updateStandardTime();
	}

	public void release() {
		_aSchedule = null;
		_aaLottery = null;
	}
	
	// ルーレットが決まっているかどうか
	public bool isResultSolid() {
		// _aResultItem is null until the first successful _cbLottery, so this and m_resultInfo
		// need a received result.
		return (_aResultItem.Count == 1);
	}

	public LotteryResultInfo m_resultInfo { get { return (_aResultItem[0] as LotteryResultInfo);}}
	public ArrayList m_aResultInfo { get { return _aResultItem;} }
	public bool m_bGet { get { return _bGet; } }

	//開催期間チェック用の基準時刻を更新
	public void updateStandardTime() {
		_standardUnixTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	public int m_standardUnixTime { get { return _standardUnixTime; } }

	/**
	 * くじ情報取得(複製)
	 */
	public ArrayList getLotteryBox(int type) {
		ArrayList aBox = _aaLottery[type] as ArrayList;
		// ArrayList.Clone is shallow: the list is copied, but the LotteryInfo objects are shared.
		// _aaLottery must already be set by connectLotteryBox.
		return aBox.Clone() as ArrayList;
	}
	
	/**
	 * 取引期間を設定
	 */
	public void setSchedule(ArrayList aSchedule) {
		_aSchedule = aSchedule;
	}

	public LotterySchedule getScheduleByType(int type) {
		// Returns the first schedule with a matching type, or null when none match; _aSchedule
		// must have been set.
		foreach (LotterySchedule schedule in _aSchedule) {
			if (schedule.m_type == type) {
				return schedule;
			}
		}
		return null;
	}

	/**
	 * 開催時期内かチェック.
	 */
	public int checkValidPeriod(int type, bool bNowTime = false) {
		// By default it uses the time cached at construction or at the last updateStandardTime, so
		// checks on one screen agree.
		int unixtime = bNowTime ? ProfileSystem.getInstance().getNowEpochTime() : _standardUnixTime;

		LotterySchedule schedule = getScheduleByType(type);
		if (schedule != null) {
			// 交換期間前チェック
			if (schedule.m_startTime != -1 && schedule.m_startTime > unixtime) {
				return VALID_CHECK_BEFORE;
			}
			// 交換期間後チェック
			if (schedule.m_endTime != -1 && schedule.m_endTime < unixtime) {
				return VALID_CHECK_AFTER;
			}
		}

		return VALID_CHECK_OK;
	}

	//--------------------------------------
	/**
	 * サーバーから受け取ったくじ情報
	 */
	public void connectLotteryBox(ArrayList aaBaseLoto) {
		_aaLottery = aaBaseLoto;
	}

	/**
	 * くじ情報受け取りは完了している
	 */
	public bool isReadyLotteryBox() {
		return true;
	}
	//交換所受信結果のチェック。区別する必要性がなくなったので、isReadyLottery()と同じ
	public int isReadyExchangeTicket() {
		return _resultLottery;
	}

	//--------------------------------------
	// ルーレットリクエスト
	//--------------------------------------
	/**
	 * ルーレット開始リクエスト
	 */
	public void startLottery(int type, int num) {
		_curType = type;
		// Set before the request so pollers see BUSY until the callback arrives.
		_resultLottery = RESULT_BUSY;
		NetMediator.getInstance().request(
			new NetTaskLotteryStart(
				new ZnCallback.NetResultCallback(this._cbLottery),
				type, num));
	}
	
	/**
	 * 当選くじ番号取得できているかどうか
	 */
	public int isReadyLottery() {
		return _resultLottery;
	}


	/**
	 * くじ情報から渡されたidを探す
	 */
	private LotteryInfo searchLotteryBox(int type, int id) {
		ArrayList aBox = _aaLottery[type] as ArrayList;
		// Gives the first entry with that id, or null when none match; that null is passed on into
		// the result.
		foreach (LotteryInfo info in aBox) {
			if(info.m_id==id) {
				return info;
			}
		}
		return null;
	}

	//サーバーから当選結果受け取りデータ設定
	private void _cbLottery(NetResult res) {
		Hashtable resObj = res.data;
		// A server result of 0 is success, 2 maps to TIMEOVER, and any other value maps to FAILED.
		if(AScomp.toInt(resObj["result"])==0) {
			// "result": 0 は処理成功
			_aResultItem = new ArrayList();

			ArrayList aLoto = resObj["aLotoReward"] as ArrayList;
			foreach (Hashtable key in aLoto) {
				LotteryResultInfo resWork = new LotteryResultInfo(
					searchLotteryBox(_curType, AScomp.toInt(key["id"])),
					(key["aMailIdx"] as ArrayList).Clone() as ArrayList);
				_aResultItem.Add(resWork);
			}
			// Exactly one reward gives SUCCESS; zero or several give SUCCESS_ARRAY.
			_resultLottery = (_aResultItem.Count == 1) ? RESULT_SUCCESS : RESULT_SUCCESS_ARRAY;
			_bGet = true;
		} else if (AScomp.toInt(resObj["result"])==2) {
			_resultLottery = RESULT_TIMEOVER;
		} else {
			_resultLottery = RESULT_FAILED;
		}
	}

	//当選品の売却数から受け取りが残っているかを判定
	public void sellItem(ArrayList aSell) {
		int total = 0;
		foreach (LotteryResultInfo info in _aResultItem) {
			total += info.m_aMailId.Count;
		}

		// くじの数に合わせていく
		_bGet = !(total == aSell.Count);
	}
}
