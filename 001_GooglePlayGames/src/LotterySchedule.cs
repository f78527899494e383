/*
 * Holds a lottery schedule's type and its start and end times, each -1 by default. setNetData
 * overwrites all three from the "type", "startTime" and "endTime" keys, while makeDummy changes
 * only the type and leaves both times as they were.
 */
using System.Collections;
/**
 * ジャンボくじのスケジュール情報
 */
public class LotterySchedule
{
	private int _type;
	private int _startTime;
	private int _endTime;

	public LotterySchedule(int type = -1, int startTime = -1, int endTime = -1)
	{
		_type = type;
		_startTime = startTime;
		_endTime = endTime;
	}

	public void setNetData(Hashtable data)
	{
		_type = AScomp.toInt(data["type"]);
		_startTime = AScomp.toInt(data["startTime"]);
		_endTime = AScomp.toInt(data["endTime"]);
	}

	public void makeDummy(int type)
	{
		_type = type;
	}

	public int m_type { get { return _type; } }
	public int m_startTime { get { return _startTime; } }
	public int m_endTime { get { return _endTime; } }
}
