/// <summary>
/// Builds a sort-choice window for the quest list with two choices: quest number, plus either
/// accepted order or finished order depending on bAccepted. Each choice's label is stored as a key
/// in _hSortFunc with its QuestSorter callback, so the chosen label can be turned back into a sort
/// function. Picking a choice saves its number (0, 1 or 2, the same values as QuestSorter's sort
/// ids) under _sortType.
/// </summary>
public class QuestSortWindow : WindowSelectSingleWindowBase
{
	//===============================================================
	//private val
	//===============================================================
	protected System.Collections.Hashtable _hSortFunc;
	private int _sortType = 0;

	/**
	 * コンストラクタ
	 * @param	aSort ソートする項目
	 * @param	parent 親
	 */
	public QuestSortWindow(pumpkin.display.DisplayObjectContainer parent, System.Collections.ArrayList aSort, int sortType, bool bAccepted)
	{
		// The table must exist before the create methods run, because each one writes its label
		// and callback into it.
		_hSortFunc = new System.Collections.Hashtable();

		System.Collections.Generic.List<WindowSelectButtonBase> aButton = new System.Collections.Generic.List<WindowSelectButtonBase>(); 
		aButton.Add(createSortNumber());

		// 受注順or完了順
		if (bAccepted) {
			aButton.Add(createSortAccepted());
		}
		else {
			aButton.Add(createSortFinished());
		}

		construct(parent, MessageManager.getInstance().getMessage(264), aSort, aButton);
		_sortType = sortType;
		// The initial choice comes from the saved sort for _sortType, turned into its label.
		_resultLabel =  getSortLabel(SavedSetting.getInstance().getSort(_sortType));
	}

	public static string getSortLabel(int sortType)
	{
		// Sort types other than 0, 1 and 2 give an empty label.
		string sortLabel = string.Empty;
		switch( sortType )
		{
		case 0:
			sortLabel = MessageManager.getInstance().getMessage(896);
			break;
		case 1:
			sortLabel = MessageManager.getInstance().getMessage(897);
			break;
		case 2:
			sortLabel = MessageManager.getInstance().getMessage(898);
			break;
		}
		return sortLabel;
	}
	
	//--------------------------------------------------------------------------------
	/**
	 * 後始末
	 */
	public override void release()
	{
		_hSortFunc = null;
		
		base.release();
	}
		
	
	//=========================================================
	//UI再定義
	//=========================================================

	//--------------------------------------------------------------------------------
	/**
	 * [アクセス]ソート項目生成
	 */
	public ZnCallback.SortCallback getResultSortFUnc()
	{
		// Returns null when the result label has no entry. For example, a saved type 2 (finished)
		// in a window built with bAccepted true has no entry, because only the number and accepted
		// labels were added.
		if (_hSortFunc.ContainsKey(_resultLabel))
		{
			ZnCallback.SortCallback ret = _hSortFunc[_resultLabel] as ZnCallback.SortCallback;
			return ret;
		}
		return null;
	}
	
	//--------------------------------------------------------------------------------
	/**
	 * ソート項目生成
	 */
	private WindowSelectButtonSort createSortNumber()
	{
		MessageManager msgMgr = MessageManager.getInstance();
		string label = msgMgr.getMessage(896);
		ZnCallback.SortCallback cb = new ZnCallback.SortCallback(QuestSorter.cbSortNumber);
		_hSortFunc[label] = cb;
		return new WindowSelectButtonSort(label, cb);
	}
	
	//--------------------------------------------------------------------------------
	/**
	 * ソート項目生成
	 */
	private WindowSelectButtonSort createSortAccepted()
	{
		MessageManager msgMgr = MessageManager.getInstance();
		string label = msgMgr.getMessage(897);
		ZnCallback.SortCallback cb = new ZnCallback.SortCallback(QuestSorter.cbSortAccepted);
		_hSortFunc[label] = cb;
		return new WindowSelectButtonSort(label, cb);
	}
	
	private WindowSelectButtonSort createSortFinished()
	{
		MessageManager msgMgr = MessageManager.getInstance();
		string label = msgMgr.getMessage(898);
		ZnCallback.SortCallback cb = new ZnCallback.SortCallback(QuestSorter.cbSortFinishd);
		_hSortFunc[label] = cb;
		return new WindowSelectButtonSort(label, cb);
	}

	protected override void _callFuncSort(WindowSelectButtonBase item)
	{
		base._callFuncSort(item);
		if(item is WindowSelectButtonSort)
		{
			WindowSelectButtonSort sortItem = item as WindowSelectButtonSort;
			// Delegate equality compares target and method, so a new delegate for the same static
			// method matches the one stored on the button.
			if( sortItem.m_cbSort == new ZnCallback.SortCallback(QuestSorter.cbSortNumber) )
			{
				SavedSetting.getInstance().setSort(_sortType, 0);
			}
			if( sortItem.m_cbSort == new ZnCallback.SortCallback(QuestSorter.cbSortAccepted) )
			{
				SavedSetting.getInstance().setSort(_sortType, 1);
			}
			if( sortItem.m_cbSort == new ZnCallback.SortCallback(QuestSorter.cbSortFinishd) )
			{
				SavedSetting.getInstance().setSort(_sortType, 2);
			}
		}
	}
}
