/**
 * クエスト リストのスクロール
 */
public class ScrollQuestList : ScrollViewBase
{
	
	/**
	 * 内部パラメータ初期化
	 * @param	baseMc
	 * @param	cbTouch
	 */
	public ScrollQuestList(pumpkin.display.DisplayObjectContainer baseMc, ScrollViewBase.CallbackFunc cbTouch)
		: base(baseMc, cbTouch, null, null, 0)
	{
	}
	
	/**
	 * 各アイテムの有効/無効を設定する
	 * @param	bEnable
	 */
	public override void enable(bool bEnable)
	{
		// The base state is set first, then each item already added is enabled or disabled to
		// match.
		base.enable(bEnable);
		
		foreach (ScrollViewItemBase item in _aItem) {
			item.enable(bEnable);
		}
	}
	
	
	//---------------------------------
	/**
	 * ! リストにアイテムを追加する
	 * @note	専用関数は用意したけど、とっ散らかるのは嫌でしょ？ ^^)
	 * @param	item  追加するアイテム
	 */
	public void addListItem(ScrollQuestListItem item)
	{
		// Only ScrollQuestListItem objects can enter through this wrapper.
		_addItem(item);
	}
}


/**
 * スクロールに必要なパラメータはベースクラスに定義しています
 */
public class ScrollQuestListItem : ScrollViewItemBase
{
	private int _qId;
	private bool _bAfterLoad;
	
	private Equest _questData;
	
	
	/**
	 * 内部パラメータ初期化
	 * @param	questData  クエストデータ
	 * @param	symbol  シンボル名
	 */
	public ScrollQuestListItem(Equest questData, string symbol = "questBtn")
		: base(ResourceManager.getInstance().createResource(symbol, "main/UI_QuestList.swf"))
	{
		// The clip comes from a symbol in main/UI_QuestList.swf, questBtn unless another symbol is
		// given; _bAfterLoad starts false so that _afterLoad fills the clip once.
		_questData = questData;
		_bAfterLoad = false;
	}
	
	/**
	 * タッチ有効か
	 * @return
	 */
	protected override bool _touch()
	{
		// Of the three touch kinds, only a plain touch is accepted; long touch and touch-down are
		// off.
		return true;
	}
	
	/**
	 * 長タッチ有効か
	 * @return
	 */
	protected override bool _longTouch()
	{
		return false;
	}
	
	/**
	 * 長タッチダウン有効か
	 * @return
	 */
	protected override bool _touchDown()
	{
		return false;
	}
	
	
	public void touchEnd()
	{
		base._touchEnd(this);
	}
	
	public int m_qId
	{
		get { return _qId; }
	}
	
	/// <summary>
	/// The id is set separately and is not read from the quest data.
	/// </summary>
	public void setId(int val)
	{
		_qId = val;
	}
	
	public Equest m_questData
	{
		get { return _questData; }
	}
	
	protected override void _afterLoad()
	{
		// The guard makes the text fill run only on the first _afterLoad call.
		if (!_bAfterLoad)
		{
			string zenkaku;
			
			// The quest number is padded to three digits, so 7 becomes 007, and is then converted
			// to full-width characters.
			zenkaku = ZnUtils.str2zenkaku(Printf.printf("%03d", _questData.m_data.m_questNo));
			TextControl.setText(_mc.getChildByTree("textMc.questNumDt"), zenkaku);

			TextControl.setText(_mc.getChildByTree("textMc.questTitleDt"), _questData.m_currentPhaseData.m_title);
			_mc.getChildByName("newMc").visible = _questData.m_isNew;

			// 受注
			int eMessageId = 0;
			// States 1, 2 and 3 pick messages 902, 903 and 904; any other state clears the text.
			if (_questData.m_state == 1) {
				eMessageId = 902; 
			} else if (_questData.m_state == 2) {
				eMessageId = 903; 
			} else if (_questData.m_state == 3) {
				eMessageId = 904; 
			}
			if (eMessageId != 0) {
				TextControl.setIdText(_mc.getChildByTree("textMc.questAcceptDt"), eMessageId);
			} else {
				TextControl.setText(_mc.getChildByTree("textMc.questAcceptDt"), string.Empty);
			}
			
			// 挑戦クエスト判定
			if (_questData.m_data.m_type == 0) {
				_mc.getChildByName("questKindMc").visible = true;
				// For type 0 the new marker is hidden even when m_isNew is true, because this line
				// runs after the earlier visibility line.
				_mc.getChildByName("newMc").visible = false;
				TextControl.setIdText(_mc.getChildByTree("questKindMc.textDt"), 844);
			} else if (_questData.m_data.m_isHard) {
				_mc.getChildByName("questKindMc").visible = true;
				TextControl.setIdText(_mc.getChildByTree("questKindMc.textDt"), 845);
			} else {
				_mc.getChildByName("questKindMc").visible = false;
			}
			// 紹介料があるとき
			if(_questData.m_data.m_charge > 0)
			{
				// The fee icon shows only when m_charge is above zero.
				_mc.getChildByName("referralFeeIcon").visible = true;
			}
			else
			{
				_mc.getChildByName("referralFeeIcon").visible = false;
			}
			_bAfterLoad = true;
		}
	}

}
