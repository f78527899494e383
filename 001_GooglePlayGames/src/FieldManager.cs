/*
 * Tracks which journey area the next encounter belongs to and the scroll position at which it
 * triggers. The caller resets with initEncount, then arms with startEncount, which moves to the
 * start area, and then polls checkEncount each frame. On an encounter, the caller pulls groups one
 * at a time with getEncountGroup and moves to the next area with setNextEncount. Once the index
 * passes the last area, encounters stop and isEncountEnd reports true.
 */
using UnityEngine;

public class FieldManager
{
    public FieldManager( BattleParam battleParam )
    {
		_battleParam = battleParam;
		_startIdx = 0;
	}

	//m_イベントクエストトップ演出用
	public int m_encountAreaIdx
	{
		get { return _encountAreaIdx; }
	}

	public void release()
	{
	}

	public void initEncount()
	{
		_bStartEncount  = false;
		_bEnableEncount = true;
		_nextEncoutPos  = -1;
	}

	public void startEncount()
	{
		_setNextEncount(true);
		_bStartEncount  = true;
	}

	public void controlEncount()
	{

	}

	public bool checkEncount()
	{
		// No encounter is reported while not started, while disabled, past the last area
		// (_nextEncoutPos -1), while not scrolling, or while the menu pause is on.
		if (_bStartEncount == true && _bEnableEncount == true &&
			_nextEncoutPos>=0 && _battleParam.m_bgInfo.isScroll()==true && _battleParam.m_bMenuPause == false)
		{

			int scrollPos = AScomp.toInt(_battleParam.m_bgInfo.m_scrollPos);
			// Example: with m_encountPos 300 this returns true once the integer scroll position
			// reaches 300, and it keeps doing so until setNextEncount moves on.
			if (scrollPos >= _nextEncoutPos)
			{
				return true; // エンカウント
			}
		}

		return false; // エンカウントしませんでした
	}

	public ProfileJourneyGroup getEncountGroup()
	{
		if (_bStartEncount == true && _bEnableEncount == true)
		{

			var area = _battleParam.m_profJourney.m_aArea[ _encountAreaIdx ] as ProfileJourneyArea ;
			if (area != null)
			{
				// Each call returns the next group of the current area; _groupIdx goes back to 0
				// whenever the area changes.
				ProfileJourneyGroup profGroup = area.m_aGroup[ _groupIdx ] as ProfileJourneyGroup ;
				_groupIdx ++ ;
				return profGroup;

			}
		}
		return null;
	}

	public void setNextEncount()
	{
		_setNextEncount(false);
	}
	public void setEnableEncount(bool val)
	{
		_bEnableEncount = val;
	}
	public bool isLastEncount( )
	{
		return _battleParam.m_profJourney.m_aArea.Count-1==_encountAreaIdx;
	}
	public bool isFirstEncount( )
	{
		return _encountAreaIdx==0;
	}
	public bool isEncountEnd()
	{
		return _battleParam.m_profJourney.m_aArea.Count <= _encountAreaIdx ;
	}

	public void setStartIdx( int idx )
	{
		// Sets both the current area and the area that startEncount returns to.
		_encountAreaIdx = _startIdx = idx;
	}

	// ---------------------------------------
	
	protected void _setNextEncount( bool bStart )
	{
		if (bStart == true)
		{
			_encountAreaIdx = _startIdx ;
		}
		else
		{
			_encountAreaIdx ++;
		}
	
		// Past the last area _nextEncoutPos stays -1, which turns checkEncount off.
		_nextEncoutPos = -1;
		_groupIdx = 0;
		if (_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
		{
			var area = _battleParam.m_profJourney.m_aArea[ _encountAreaIdx ] as ProfileJourneyArea ;
			if (area != null)
			{
				_nextEncoutPos = area.m_encountPos;
			}
		}
	}


	protected BattleParam _battleParam;

	protected bool _bStartEncount;
	protected int _encountAreaIdx;
	protected int _groupIdx;
	protected int _nextEncoutPos;
	protected int _startIdx;

	protected bool _bEnableEncount;

}
