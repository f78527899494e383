/*
 * Lets the user enter a birth year and month, shows a table of age ranges and their limits, and,
 * once a yes/no window confirms, sends the entry to the server. The constructor builds the window
 * with every button disabled. open() resets the result and the default date, then starts the open
 * animation, and the buttons are enabled only when that animation ends. The year and month buttons
 * open scrolling lists, with a push on the button manager on opening and a pop on selection. The
 * owner must call control() every frame so that the lists and the confirm window get their
 * updates.
 */
using UnityEngine;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

//年齢入力ウインドウ
public class ShopAgeInputWindow:WindowInStayOut
{
	//--consts------------------------------------
	public const int RESULT_INPUT=0;//入力した
	public const int RESULT_CANCEL=1;//キャンセル
	/// <summary>
	/// Aliases of the two result constants, so OK equals RESULT_INPUT and NG equals RESULT_CANCEL.
	/// </summary>
	public static class RESULT
	{
		public const int OK = RESULT_INPUT;
		public const int NG = RESULT_CANCEL;
	}
	/// <summary>
	/// Earliest year offered in the year list, which runs from here up to and including the current
	/// year.
	/// </summary>
	private const int _INPUT_OLDER_YEAR=1900;
	private const int _DEFAULT_YEAR=1990;
	private const int _DEFAULT_MONTH=1;
	
	//--valiables---------------------------------
	private int _result;
	
	/// <summary>
	/// Kept only as the parent for the confirm window built in _cbConfirm.
	/// </summary>
	private DisplayObjectContainer _parent;
	private ShopAgeConfirmWindow _confirmWindow;
	
	private int _selectYear;
	private ButtonBase _inputYearBtn;
	private ShopInputList _inputYearList;
	
	private int _selectMonth;
	private ButtonBase _inputMonthBtn;
	private ShopInputList _inputMonthList;
	
	private ButtonBase _confirmBtn;
 
	private ButtonBase _closeBtn;
 	
	private ButtonManager _buttonManager;
	private MovieClip _mc;

	//--constructor-------------------------------
	public ShopAgeInputWindow (DisplayObjectContainer parent,int cbtType, ButtonManager buttonMgr):base(cbtType)
	{
		_mc = ResourceManager.getInstance().createResource("ageConfirmationWinMc", "main/Shop.swf");
		parent.addChild( _mc );
		_parent=parent;
		_buttonManager=buttonMgr;
		
		//--結果初期化--
		_result=RESULT_CANCEL;
		
		_setWndMc(_mc);
		
		//--テキスト初期化--
		TextControl.setIdText((_wndMc.getChildByTree("windowAnimMc.titleMc.textDt") as TextField),1902,false,true);
		TextControl.setIdText((_wndMc.getChildByTree("windowAnimMc.textMc.textDt") as TextField),1914,false,true);
		TextControl.setIdText((_wndMc.getChildByTree("windowAnimMc.yeartextMc.textDt") as TextField),1915,false,true);
		TextControl.setIdText((_wndMc.getChildByTree("windowAnimMc.birthMc.textDt") as TextField),1916,false,true);
		
		
		//--年入力ボタン初期化--
		_inputYearBtn=_buttonManager.createButton(_wndMc.getChildByTree("windowAnimMc.birth01Btn") as MovieClip,_cbInputYearBtn);
		_inputYearList=new ShopInputList(_wndMc.getChildByTree("windowAnimMc.agoDecisionList01Mc") as MovieClip,_inputType,_cbInputYearSelect);
		// Both lists start disabled and are opened only from their button callbacks.
		_inputYearList.enable(false);
		
		//--月入力ボタン初期化--
		_inputMonthBtn=_buttonManager.createButton(_wndMc.getChildByTree("windowAnimMc.birth02Btn") as MovieClip,_cbInputMonthBtn);
		_inputMonthList=new ShopInputList(_wndMc.getChildByTree("windowAnimMc.agoDecisionList02Mc") as MovieClip,_inputType,_cbInputMonthSelect);
		_inputMonthList.enable(false);
		
		//--決定ボタン初期化--
		_confirmBtn=_buttonManager.createButton(_mc.getChildByTree("windowAnimMc.decisionBtn") as MovieClip,_cbConfirm);
		TextControl.setIdText((_mc.getChildByTree("windowAnimMc.decisionBtn.textMc.textDt") as TextField),9,false,true);
		
		//--閉じるボタン初期化--
		_closeBtn=_buttonManager.createButton(_mc.getChildByTree("windowAnimMc.closeBtn") as MovieClip,_cbClose);
		TextControl.setIdText((_mc.getChildByTree("windowAnimMc.closeBtn.closeMc.closeDt") as TextField),6,false,true);
		
		// Buttons stay disabled until _cbEndOpenAnim, so nothing can be pressed while the window
		// is still appearing.
		_setButtonEnable(false);
	}
	
	/// <summary>
	/// Stays RESULT_CANCEL unless the age registration reply has arrived since the latest open().
	/// </summary>
	public int m_result
	{
		get{return _result;}
	}
	
	public int m_selectYear
	{
		get{return _selectYear;}
	}
	
	public int m_selectMonth
	{
		get{return _selectMonth;}
	}

	//--destructor--------------------------------	
	public override void release()
	{
		base.release();
		
		_parent=null;
		
		//--年齢確認ウインドウ--
		if(_confirmWindow!=null)
		{
			_confirmWindow.release();
			_confirmWindow=null;
		}
		
		//--年入力リスト--
		if(_inputYearList!=null)
		{
			_inputYearList.release();
			_inputYearList=null;
		}
		
		if(_inputYearBtn!=null)
		{
			_buttonManager.delButton(_inputYearBtn);
			_inputYearBtn=null;
		}
		
		//--月入力リスト--
		if(_inputMonthList!=null)
		{
			_inputMonthList.release();
			_inputMonthList=null;
		}
		
		if(_inputMonthBtn!=null)
		{
			_buttonManager.delButton(_inputMonthBtn);
			_inputMonthBtn=null;
		}
		
		//--決定ボタン--
		if(_confirmBtn!=null)
		{
			_buttonManager.delButton(_confirmBtn);
			_confirmBtn=null;
		}
		
		//--閉じるボタン--
		if(_closeBtn!=null)
		{
			_buttonManager.delButton(_closeBtn);
			_closeBtn=null;
		}

		ZnUtils.removeParent(_mc);
		_mc = null;
	}
	
	//--control-----------------------------------
	public override void control()
	{
		base.control();
		
		
		// The confirm window exists only between _cbConfirm and _cbCloseConfirm, hence the null
		// check.
		if(_confirmWindow!=null)
		{
			_confirmWindow.control();
		}
		
		if(_inputYearList!=null)
		{
			_inputYearList.control();
		}
		
		if(_inputMonthList!=null)
		{
			_inputMonthList.control();
		}
	}
	
	/// <summary>
	/// Each entry's "age" is the first age of the next tier, so a row covers the previous bound up
	/// to age-1. For example, entries with ages 16 and 20 give the rows "~15", "16~19" and a final
	/// open row "20~". With an empty list, current stays -1 and the only row is "0~".
	/// </summary>
	public void setAgeLimit(ArrayList aAgeLimit)
	{
		MessageManager msgMgr=MessageManager.getInstance();
		
		//--値を確認し展開--
		int i;
		ArrayList ageList=new ArrayList();
		int old=-1;
		int current=-1;
		for(i=0;i<aAgeLimit.Count;i++)
		{
			Hashtable data=aAgeLimit[i] as Hashtable;
			current=AScomp.toInt(data["age"])-1;//1歳未満そのものを書くため直前に移動
			
			string ageText=string.Empty;
			// The first row has no lower bound and shows only the "～upper" part.
			if(old!=-1)
			{
				ageText+=Printf.printf(msgMgr.getMessage(1918),old);
			}
			ageText+="～"+Printf.printf(msgMgr.getMessage(1918),current);
			
			// The limit is shown with comma grouping inside message 1919.
			string limitText=Printf.printf(msgMgr.getMessage(1919),ZnUtils.numberPlusStringComma(AScomp.toInt(data["limit"])));
			
			Hashtable line=new Hashtable();
			line["age"]=ageText;
			line["limit"]=limitText;
			ageList.Add(line);
			old=current+1;
		}
		
		//不可のデータ
		ageList.Add(new Hashtable{{"age",Printf.printf(msgMgr.getMessage(1918),current+1)+"～"},{"limit",msgMgr.getMessage(1920)}});
		
		//--表示--
		for(i=0;i<ageList.Count;i++)
		{
			Hashtable data=ageList[i] as Hashtable;
			MovieClip mc=_wndMc.getChildByTree("windowAnimMc.agoConfirmation0"+(i+1)+"Mc") as MovieClip;
			// Rows are filled into agoConfirmation01Mc, 02Mc and so on. Filling stops at the first
			// clip that does not exist, so extra rows are not shown.
			if(mc==null)break;
			TextControl.setText(mc.getChildByTree("restrictionsMc.textDt"),AScomp.toString(data["limit"]),false,true);
			TextControl.setText(mc.getChildByTree("agoConfirmationMc.textDt"),AScomp.toString(data["age"]),false,true);
		}
	}
	
	public void open()
	{
		_result=RESULT_CANCEL;
		// The year is set before the month. _setInputYear checks the month left over from the
		// previous session, and the month is then overwritten with the default anyway.
		_setInputYear(_DEFAULT_YEAR);
		_setInputMonth(_DEFAULT_MONTH);
		_startOpenAnim();
	}
	
	protected override void _cbEndOpenAnim(InStayOutClip isoc)
	{
		base._cbEndOpenAnim(isoc);
		_setButtonEnable(true);
	}
	
	//--cb--
	public void callClose()
	{
		// A close request first dismisses an open confirm window and leaves this window open. It
		// closes this window only when no confirm window is showing.
		if(_confirmWindow!=null && !_confirmWindow.m_bClosed)
		{
			_confirmWindow.close();
			return;
		}
		
		close();
	}
	
	//--callback process--
	public override void close()
	{
		base.close();
		_setButtonEnable(false);
	}
	
	//--year input--
	private void _cbInputYearBtn(ButtonBase btn,AsPoint pos)
	{
		// The push here is matched by the pop in _cbInputYearSelect when an item is picked.
		_buttonManager.push();
		_inputYearList.open(_getInputYearList(),_selectYear);
	}
	
	private void _cbInputYearSelect(ScrollViewItemBase item)
	{
		ShopInputListItem setItem=item as ShopInputListItem;
		_setInputYear(setItem.m_data);
		_inputYearList.close();
		_buttonManager.pop();
	}
	
	//--month input--
	private void _cbInputMonthBtn(ButtonBase btn,AsPoint pos)
	{
		_buttonManager.push();
		_inputMonthList.open(_getInputMonthList(),_selectMonth);
	}
	
	private void _cbInputMonthSelect(ScrollViewItemBase item)
	{
		ShopInputListItem setItem=item as ShopInputListItem;
		_setInputMonth(setItem.m_data);
		_inputMonthList.close();
		_buttonManager.pop();
	}
	
	//--confirm--
	private void _cbConfirm(ButtonBase btn,AsPoint pos)
	{
		WindowYesNoWindowConfig cWindowConfig = new WindowYesNoWindowConfig();
		cWindowConfig.addParent(_parent);
		cWindowConfig.addImage(ResourceManager.getInstance().createResource("ageDecisionWindouMc", "main/Shop.swf"));
		cWindowConfig.addInputLevel(_inputType);//InputManagerのスタックに何もないと結局何もならない
		cWindowConfig.addClosedCallback(_cbCloseConfirm);
		cWindowConfig.addYesNoButton(9,3);
		_confirmWindow=new ShopAgeConfirmWindow(cWindowConfig);
		_confirmWindow.open(_selectYear,_selectMonth);
		// The buttons stay disabled while the confirm window is up. A "no" re-enables them, while
		// a "yes" leaves them disabled until the reply closes this window.
		_setButtonEnable(false);
	}
	
	private void _cbCloseConfirm(WindowYesNoWindow window)
	{
		if(window.m_bWasYes)
		{
			// The age string is read from the confirm window before that window is released below,
			// so these two steps must stay in this order.
			NetMediator.getInstance().request(new NetTaskShopRegisterAge(_cbRegisterAgeReceive,_confirmWindow.getNetAgeString()));
		}
		else
		{
			_setButtonEnable(true);
		}
		
		_confirmWindow.release();
		_confirmWindow=null;
	}
	
	//--register age--
	private void _cbRegisterAgeReceive(NetResult res)
	{
		// The result is marked as input once the reply callback runs, and the window then closes
		// itself.
		_result=RESULT_INPUT;
		close();
	}

	//--close--
	private void _cbClose(ButtonBase btn,AsPoint pos)
	{
		close();
	}

	//--display func--
	private void _setButtonEnable(bool bEnable)
	{
		_inputYearBtn.enable(bEnable);
		_inputMonthBtn.enable(bEnable);
		_confirmBtn.enable(bEnable);
		_closeBtn.enable(bEnable);
	}
	
	private void _setInputYear(int year)
	{
		_selectYear=year;
		
		//来年を選ぶ事はできないので今年なら越えないようにする
		AsDate date=new AsDate();
		// date.month+1 is treated as the current month number, as in the month list. If the
		// current year is picked with a later month, for example month 9 when the current month is
		// 4, the month is pulled back to 4 so that no future date remains selected.
		if(_selectYear==date.fullYear && _selectMonth>date.month+1)
		{
			_setInputMonth(date.month+1);
		}
		
		// The year is shown on the button label through ZnUtils.int2zen.
		TextControl.setText(_inputYearBtn.getMc().getChildByTree("textMc.textDt"),ZnUtils.int2zen(year),false,true);
	}
	
	private void _setInputMonth(int month)
	{
		_selectMonth=month;
		TextControl.setText(_inputMonthBtn.getMc().getChildByTree("textMc.textDt"),ZnUtils.int2zen(month),false,true);
	}
	
	//--utilities--
	private ArrayList _getInputYearList()
	{
		AsDate date=new AsDate();
		ArrayList ret=new ArrayList();
		// For example, in 2024 this gives 125 entries, from 1900 through 2024.
		for(int i=_INPUT_OLDER_YEAR;i<=date.fullYear;i++)
		{
			ret.Add(i);
		}
		return ret;
	}
	
	private ArrayList _getInputMonthList()
	{
		int maxMonth=12;//1-12
		//今年だった場合は現在が最後
		AsDate date=new AsDate();
		if(_selectYear==date.fullYear)
		{
			// For the current year, the list ends at the current month. For any earlier year it
			// runs from 1 to 12.
			maxMonth=date.month+1;
		}
		
		ArrayList ret=new ArrayList();
		for(int i=1;i<=maxMonth;i++)
		{
			ret.Add(i);
		}
		return ret;
	}
}
