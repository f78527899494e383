/*
 * Runs a list of AnimetionTasks as a queue in which the front task and every parallel task run
 * together. Each control call starts eligible tasks, removes and releases finished ones, then
 * advances those still started. pause freezes the whole queue.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class AnimetionTaskManager
{
	bool _bPause = false;
	
	ArrayList _aTaskBase = new ArrayList();

	public AnimetionTaskManager()
	{}

	public void release()
	{
		foreach(AnimetionTask task in _aTaskBase)
		{
			task.release();
		}
		_aTaskBase = new ArrayList();
	}

	public void add(AnimetionTask task)
	{
		_aTaskBase.Add(task);
	}

	public void remove(AnimetionTask task)
	{
		int index = AScomp.indexOf(_aTaskBase, task);
		if(index != -1)
		{
			_aTaskBase.RemoveAt(index);
		}
	}

	public void control()
	{
		if(_bPause)
		{
			return;
		}

		// 開始処理
		AnimetionTask task;
		for(int i=0; i<_aTaskBase.Count; ++i)
		{
			task = (AnimetionTask)_aTaskBase[i];
			// Index 0 always starts, and parallel tasks start wherever they sit. A two-frame wait
			// at the front starts on call 1 and counts 2→1→0 on calls 1 and 2. It is removed on
			// call 3, and the next non-parallel task moves to the front but only starts on call 4.
			if((task.m_bParallel && !task.isStarted()) || (i == 0 && !task.isStarted()))
			{
				task.start();
			}
		}

		// SWFアニメが終了しているものをリストから削除
		ArrayList aTaskBase = new ArrayList();
		for(int i=0; i<_aTaskBase.Count; ++i)
		{
			task = (AnimetionTask)_aTaskBase[i];
			if(!task.isEnd())
			{
				aTaskBase.Add(task);
			}
			else
			{
				task.release();
			}
		}
		_aTaskBase = aTaskBase;

		// 制御
		for(int i=0; i<_aTaskBase.Count; ++i)
		{
			task = (AnimetionTask)_aTaskBase[i];
			if(task.isStarted())
			{
				task.control();
			}
		}
	}

	public void forceEnd()
	{
		// 開始
		for(int i=0; i<_aTaskBase.Count; ++i)
		{
			AnimetionTask task = (AnimetionTask)_aTaskBase[i];
			if(!task.isStarted())
			{
				task.start();
			}
		}
		foreach(AnimetionTask task in _aTaskBase)
		{
			task.forceEnd();
		}
	}

	public bool isEnd()
	{
		// An empty list counts as ended.
		bool bEnd = true;
		foreach(AnimetionTask task in _aTaskBase)
		{
			if(!task.isEnd())
			{
				return false;
			}
		}
		return bEnd;
	}
	public void pause(bool bPause)
	{
		_bPause = bPause;
	}

	public bool isPause()
	{
		return _bPause;
	}
}
