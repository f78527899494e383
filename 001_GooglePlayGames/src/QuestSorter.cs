/// <summary>
/// Static helpers that filter and order lists of Equest objects. filterQuest and sortQuest choose a
/// callback by id and apply it through AScomp to a copy of the input list, so the caller's list
/// keeps its contents and order. The sort callbacks return true when the first quest's key is
/// greater than the second's, with the quest number as tie-breaker.
/// </summary>
public class QuestSorter
{
	// 絞込み
	public const int FILTER_ALL = 0; 
	public const int FILTER_ID_ACCEPTY = 1; 
	public const int FILTER_ID_CLEAR = 2; 
	/// <summary>
	/// NUM_FILTER_ID counts the three filter ids above.
	/// </summary>
	public const int NUM_FILTER_ID = 3; 

	// ソート
	public const int SORT_ID_NUMBER = 0; 
	public const int SORT_ID_ACCEPTED = 1; 
	public const int SORT_ID_FINISHD = 2; 

	/**
	 * コンストラクタ
	 */
	public QuestSorter()
	{
	}
	
	/**
	 * 絞込み処理
	 */
	public static System.Collections.ArrayList filterQuest(System.Collections.ArrayList aEQuest, int filterId)
	{
		// 絞込み関数
		AScomp.filterFunc filterFunc = null;
		switch (filterId) {
		case FILTER_ALL:
			filterFunc = new AScomp.filterFunc(cbFilterAll);
			break;
		case FILTER_ID_ACCEPTY:
			filterFunc = new AScomp.filterFunc(cbFilterTypeAccepted);
			break;
		case FILTER_ID_CLEAR:
			filterFunc = new AScomp.filterFunc(cbFilterTypeClear);
			break;
		}
		
		// 絞込み
		if (filterFunc != null) {
			// ArrayList.Clone is shallow, so the new list holds the same Equest objects. An
			// unknown filterId returns an unfiltered copy.
			return AScomp.filter((System.Collections.ArrayList) aEQuest.Clone(), filterFunc);
		}
		
		// クローンを返す
		return (System.Collections.ArrayList) aEQuest.Clone();
	}
	
	/**
	 * ソート
	 */
	public static System.Collections.ArrayList sortQuest(System.Collections.ArrayList aEQuest, int sortId)
	{
		// ソート関数
		ZnCallback.SortCallback sortFunc = null;
		// The list is copied before sorting; an unknown sortId returns the copy in its original
		// order.
		System.Collections.ArrayList aRet = (System.Collections.ArrayList) aEQuest.Clone();
		switch (sortId) {
		case SORT_ID_NUMBER:
			sortFunc = new ZnCallback.SortCallback(cbSortNumber);
			break;
		case SORT_ID_ACCEPTED:
			sortFunc = new ZnCallback.SortCallback(cbSortAccepted);
			break;
		case SORT_ID_FINISHD:
			sortFunc = new ZnCallback.SortCallback(cbSortFinishd);
			break;
		}
		
		// ソートする
		if (sortFunc != null) {
			AScomp.sort(aRet, sortFunc);
		}

		return aRet;
	}
	
	
	//--------------------------------------------------------------------------------
	/**
	 * 絞込み関数：全て
	 * @param	a
	 * @param	index
	 * @param	ary
	 * @return
	 */
	public static bool cbFilterAll(System.Object a, int index, System.Collections.ArrayList ary)
	{
		return true;
	}
	
	/**
	 * 絞込み関数：受注
	 * @param	a
	 * @param	index
	 * @param	ary
	 * @return
	 */
	public static bool cbFilterTypeAccepted(System.Object a, int index, System.Collections.ArrayList ary)
	{
		// The accepted filter keeps quests in state 1; the clear filter below keeps states 2 and
		// 3.
		return _checkFilterType(a, 1);
	}
	
	/**
	 * 絞込み関数：クリア
	 * @param	a
	 * @param	index
	 * @param	ary
	 * @return
	 */
	public static bool cbFilterTypeClear(System.Object a, int index, System.Collections.ArrayList ary)
    {
		return (_checkFilterType(a, 3) || _checkFilterType(a, 2));
	}
	
	/**
	 * タイプチェック
	 * @param	a
	 * @param	type
	 * @return
	 */
	private static bool _checkFilterType(System.Object a, int type)
	{
		Equest quest = a as Equest;
		// Every element must be an Equest: for any other object the as cast gives null, and
		// reading m_state throws.
		return (quest.m_state == type);
	}
	
	
	//--------------------------------------------------------------------------------
	/**
	 * ソート関数：出現順
	 * @param a
	 * @param b
	 * @return
	 */
	public static bool cbSortNumber(System.Object a, System.Object b)
	{
		Equest questL = a as Equest;
		Equest questR = b as Equest;
		int dif = _compareSortEQuestCommon(questL, questR);
		return (0 < dif);
	}
	
	/**
	 * ソート関数：受注順
	 * @param a
	 * @param b
	 * @return
	 */
	 public static bool cbSortAccepted(System.Object a, System.Object b)
	{
		Equest questL = a as Equest;
		Equest questR = b as Equest;
		// Later start dates compare greater. For example, start 10 against 7 gives 3 and returns
		// true; equal dates fall back to the quest number.
		int dif = questL.m_startDate - questR.m_startDate;
		if (dif == 0) {
			dif = _compareSortEQuestCommon(questL, questR);
		}
		return (0 < dif);
	}
	
	/**
	 * ソート関数：完了順
	 * @param a
	 * @param b
	 * @return
	 */
	 public static bool cbSortFinishd(System.Object a, System.Object b)
    {
		Equest questL = a as Equest;
		Equest questR = b as Equest;
		int dif = questL.m_endDate - questR.m_endDate;

		// An end date of 0 or less counts as not finished. Two unfinished quests tie, and an
		// unfinished quest compares greater than a finished one: left end 0 against right end 50
		// gives 1 and returns true.
		if(questL.m_endDate <= 0 && questR.m_endDate <= 0 )
		{
			dif = 0;
		}
		else
		{
			if(questL.m_endDate <= 0)
				dif = 1;
			if(questR.m_endDate <= 0)
				dif = -1;
		}
		if (dif == 0)
		{
			dif = _compareSortEQuestCommon(questL, questR);
		}
		return (0 < dif);
	}
	 
	/**
	 * ソート整理
	 * @param questL
	 * @param questR
	 * @return
	 */
	protected static int _compareSortEQuestCommon(Equest questL, Equest questR)
    {
		// The difference of the quest numbers is positive when questL's number is larger.
		return (questL.m_data.m_questNo - questR.m_data.m_questNo);
	}
}
