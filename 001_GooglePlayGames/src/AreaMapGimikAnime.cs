/*
 * Drives a named map object's one-shot animation. initStart arms it and stops playback, and start
 * plays the "start" label once. isEnd, polled each frame, plays "end" as soon as "start" stops and
 * from then on reports true.
 */
using UnityEngine;
//======================================================================
// @brief アニメーションクラス
//======================================================================
public class AreaMapGimikAnime : AreaMapPartsAnime
{
	private static string START_LABEL = "start";
	private static string END_LABEL = "end";
	private bool _bStart;
	private bool _bEnd;

	public AreaMapGimikAnime(string name) : base(name)
	{
		_bStart = false;
		// True before any start, so isEnd reports finished until start has run.
		_bEnd = true;
	}

	public override void release()
	{
	}

	public void initStart()
	{
		_bStart = true;
		stop();
	}

	public void start()
	{
		if (_bStart)
		{
			_bStart = false;
			_bEnd = false;
			MapManager.GetInstance().PlayAnimation(_name, START_LABEL);
		}
	}

	public bool isEnd()
	{
		if (!_bEnd && !MapManager.GetInstance().IsPlayingAnimation(_name, START_LABEL))
		{
			_bEnd = true;
			MapManager.GetInstance().PlayAnimation(_name, END_LABEL);
		}
		return _bEnd;
	}

	public void stop()
	{
		MapManager.GetInstance().StopAnimation(_name);
	}

	public void end()
	{
		MapManager.GetInstance().PlayAnimation(_name, END_LABEL);
	}
}
