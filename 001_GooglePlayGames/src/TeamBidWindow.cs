/*
 * Lets the player pick a bid quantity one decimal digit at a time, then confirm it with a yes/no
 * dialog. The constructor works out the largest selectable count from the item price, less any
 * gold already bid, and from the caller's max. It shows one digit column per decimal digit of that
 * count. Each up or down button carries its digit position as its id, so one pair of callbacks
 * adds or subtracts the matching power of ten. After every change, `_updateCount` redraws the
 * digits and re-enables the buttons. The caller reads `m_selectPrice` and `m_bDecide` once the
 * window closes.
 */
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;
using pumpkin.geom;

public class TeamBidWindow : WindowInStayOut
{
	// クラス
	private int _selectPrice;
	private int _selectMax;
	private int _selectMin;
	private int _digit;
	private bool _bDecide;
	private ProfileTeamItem _profTeamItem;
	private DisplayObjectContainer _parent;

	// ボタン
	private List<ButtonBase> _aUpBtn;
	private List<ButtonBase> _aDownBtn;
	private ButtonBase _decideBtn;
	private ButtonBase _cancelBtn;

	// サブウィンドウ
	private WindowYesNoWindow _confirmWindow;

	// 戻るキー
	private AndroidBackKey _backkey;

	// コンストラクタ
	public TeamBidWindow(DisplayObjectContainer parent, int max, ProfileTeamItem profTeamItem, TeamItemBidData bidData)
		: base(0)
	{
		MovieClip window = ResourceManager.getInstance().createResource("shopPriceBoardMc", "Team/UI_team.swf");
		_setWndMc(window);

		_parent = parent;
		_profTeamItem = profTeamItem;

		_selectPrice = 0;
		BigNum needGold = profTeamItem.m_price.clone();
		if (bidData != null)
		{
			needGold.Sub(bidData.m_bidGold);
		}
		// Counts whole units of `MIN_PRICE` in the remaining gold, using only `m_low` of the
		// `BigNum`. For example, a remaining 3000 with a unit of 100 gives 30, and a max of 20
		// caps the result at 20.
		_selectMax = ZnUtils.min(max, needGold.m_low / TeamShopCategoryWindow.MIN_PRICE); // 必要なゴールド/最低価格 が一単位
		_selectMin = 0;

		_bDecide = false;

		// ボタン管理クラス
		_aUpBtn = new List<ButtonBase>();
		_aDownBtn = new List<ButtonBase>();

		// 名前
		TextControl.setText(window.getChildByTree("baseMc.titleMc.textDt"), profTeamItem.m_name);

		// ラベル
		TextControl.setIdText(window.getChildByTree("baseMc.numMc.textDt"), 2301, false, true);
		TextControl.setIdText(window.getChildByTree("baseMc.praiceMc.textDt"), 2300, false, true);

		// 値段
		string needGoldStr = MessageManager.getInstance().getMessage(2294);
		needGoldStr = Printf.printf(needGoldStr,
									(bidData != null) ? bidData.m_bidGold.GetString() : ZnUtils.int2zen(0),
									profTeamItem.m_price.GetString()
									);
		TextControl.setText(window.getChildByTree("baseMc.praiceMc.numDt"), needGoldStr);

		// 決定ボタン
		_decideBtn = new ButtonBase(window.getChildByTree("baseMc.decideBtn"), _cbDecide);
		TextControl.setIdText(_decideBtn.getMc().getChildByTree("textMc.textDt"), 2302, false, true);
		ButtonManager.getInstance().addButton(_decideBtn, 0, false);

		// キャンセルボタン
		_cancelBtn = new ButtonBase(window.getChildByTree("baseMc.cancelBtn"), _cbClose);
		TextControl.setIdText(_cancelBtn.getMc().getChildByTree("textMc.textDt"), 10, false, true);
		ButtonManager.getInstance().addButton(_cancelBtn, 0, false);

		// 戻るキー
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_cancelBtn);

		// クラスの初期化
		// _selectMaxから桁数を取得
		_digit = 0;
		// Counts decimal digits by dividing by ten until the value reaches zero. For example, 1234
		// steps through 1234, 123, 12 and 1, giving 4.
		for (int i = _selectMax; i > 0; i /= 10)
		{
			_digit++;
		}
		// The digit count is kept within the window's frame count, and it is at least 1, so a
		// single column still shows when `_selectMax` is 0.
		if (_digit > window.getTotalFrames())
		{
			_digit = window.getTotalFrames();
		}
		else if (_digit < 1)
		{ // 0以下だったら
			_digit = 1;
		}

		// ボタンの位置決め
		ZnUtils.StopLabel(window.getChildByName("baseMc"), _digit);

		// ボタンの作成
		for (int i = 0; i < _digit; i++)
		{
			// Positions are 1-based, so position 1 is the ones digit. A position whose arrow clip
			// is missing gets no button.
			_createUpButton(i + 1);
			_createDownButton(i + 1);
		}
		// バー内容初期化
		_updateCount();

		// ボタン操作の有無
		_updateCountEnable();

		_parent.addChild(window);

		_startOpenAnim();
	}

	// 選択した数字
	public int m_selectPrice
	{
		get { return _selectPrice; }
	}

	// 決定
	public bool m_bDecide
	{
		get { return _bDecide; }
	}

	//=========================================================
	// インターフェース
	//=========================================================
	// 解放
	public override void release()
	{
		// ボタン解放
		releaseCountButton();
		// Releases the digit buttons, the fixed buttons and any open confirm dialog, then detaches
		// the movie clip. The back key and the base class are released last.
		if (_decideBtn != null)
		{
			ButtonManager.getInstance().delButton(_decideBtn, true);
			_decideBtn = null;
		}
		if (_cancelBtn != null)
		{
			ButtonManager.getInstance().delButton(_cancelBtn, true);
			_cancelBtn = null;
		}

		if (_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		_parent = null;

		_profTeamItem = null;

		// ウインドウ削除
		ZnUtils.removeParent(_wndMc);

		// 戻るキー
		if(_backkey != null)
		{
			_backkey.release();
			_backkey = null;
		}

		base.release();
	}

	// ボタン有効・無効
	public void enable(bool bEnable)
	{
		// ボタン
		if (_decideBtn != null)
		{
			_decideBtn.enable(bEnable);
		}

		if (_cancelBtn != null)
		{
			_cancelBtn.enable(bEnable);
		}

		if (_aUpBtn != null)
		{
			foreach (ButtonBase button in _aUpBtn)
			{
				button.enable(bEnable);
			}
		}

		if (_aDownBtn != null)
		{
			foreach (ButtonBase button in _aDownBtn)
			{
				button.enable(bEnable);
			}
		}
	}

	//=========================================================
	// ボタン
	//=========================================================
	// ボタン解放
	public void releaseCountButton()
	{
		// ボタン解放
		if (_aUpBtn != null)
		{
			foreach (ButtonBase button in _aUpBtn)
			{
				ButtonManager.getInstance().delButton(button, true);
			}
			_aUpBtn = null;
		}

		if (_aDownBtn != null)
		{
			foreach (ButtonBase button in _aDownBtn)
			{
				ButtonManager.getInstance().delButton(button, true);
			}
			_aDownBtn = null;
		}
	}

	// 上ボタン作成
	protected void _createUpButton(int digit)
	{
		// The position is stored as the button's id. `_cbUpBtn` reads it back as the exponent of
		// the step.
		MovieClip mc = _wndMc.getChildByTree("baseMc.arrowUp" + digit + "Btn") as MovieClip;
		if (mc != null)
		{
			ButtonBase btn = new ButtonBase(mc, _cbUpBtn);
			ButtonManager.getInstance().addButton(btn, digit, false);
			_aUpBtn.Add(btn);
		}
	}

	// 下ボタン作成
	protected void _createDownButton(int digit)
	{
		MovieClip mc = _wndMc.getChildByTree("baseMc.arrowDown" + digit + "Btn") as MovieClip;
		if (mc != null)
		{
			ButtonBase btn = new ButtonBase(mc, _cbDownBtn);
			ButtonManager.getInstance().addButton(btn, digit, false); // digit(1桁目なら1 )
			_aDownBtn.Add(btn);
		}
	}

	// 数量バーアイテム表示
	protected void _updateCount()
	{
		// 現在選択中の値段を取り出す
		int selCount = _selectPrice;
		MovieClip sbase = _wndMc.getChildByName("baseMc") as MovieClip;
		// Peels off the lowest digit on each pass. For 1234 across 4 columns, `SelectNum0Mc` shows
		// 4, `SelectNum1Mc` shows 3, and so on.
		for (int i = 0; i < _digit; i++)
		{
			MovieClip mc = sbase.getChildByTree("SelectNum" + i + "Mc") as MovieClip;
			if (mc != null)
			{
				// その桁の数字を画面表示
				TextControl.setText(mc.getChildByName("textDt"), ZnUtils.int2zen(selCount % 10));
			}
			selCount /= 10;
		}

		// ボタン操作の有無
		_updateCountEnable();
	}

	// ボタン操作の有無
	private void _updateCountEnable()
	{
		// Up is disabled at `_selectMax` and down at `_selectMin`. Decide needs a count above
		// zero; cancel is always available.
		bool upEnable = (_selectPrice < _selectMax);
		bool downEnable = (_selectPrice > _selectMin);
		foreach (ButtonBase button in _aUpBtn)
		{
			button.enable(upEnable);
		}
		foreach (ButtonBase button in _aDownBtn)
		{
			button.enable(downEnable);
		}
		_decideBtn.enable((_selectPrice > 0));
		_cancelBtn.enable(true);
	}

	// ボタン全体の制御
	private void _buttonEnable(bool bEnable)
	{
		foreach (ButtonBase button in _aUpBtn)
		{
			button.enable(bEnable);
		}
		foreach (ButtonBase button in _aDownBtn)
		{
			button.enable(bEnable);
		}
		_decideBtn.enable(bEnable);
		_cancelBtn.enable(bEnable);
	}

	//=========================================================
	// ボタン
	//=========================================================
	// クリック 上
	private void _cbUpBtn(ButtonBase button, AsPoint pt)
	{
		button.reset();
		int id = button.m_id;
		// The step is 10^(id-1), clamped to `_selectMax`. For example, with a max of 1234,
		// pressing the hundreds up button (id 3) at 1200 gives min(1300, 1234) = 1234.
		_selectPrice = Mathf.Min(_selectPrice + AScomp.toInt(Mathf.Pow(10, id - 1)), _selectMax);
		_updateCount();
	}
	// クリック 下
	private void _cbDownBtn(ButtonBase button, AsPoint pt)
	{
		button.reset();
		int id = button.m_id;
		// Mirrors the up step, clamped at `_selectMin` (0).
		_selectPrice = Mathf.Max(_selectPrice - AScomp.toInt(Mathf.Pow(10, id - 1)), _selectMin);
		_updateCount();
	}

	// クリック 決定
	private void _cbDecide(ButtonBase button, AsPoint pt)
	{
		// Locks every button so the count cannot change while the confirm dialog is open. The
		// dialog's closed callback restores them.
		_buttonEnable(false);

		string message = MessageManager.getInstance().getMessage(2295);
		// The message shows the total gold, which is the selected count times `MIN_PRICE`.
		message = ZnUtils.str2zenkaku(Printf.printf(message, _profTeamItem.m_name, _selectPrice * TeamShopCategoryWindow.MIN_PRICE));

		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addParent(_parent);
		config.addTexts(message);
		config.addYesNoButton(1, 2);
		config.addClosedCallback(_cbClosed);
		_confirmWindow = new WindowYesNoWindow(config);
	}

	// コールバック 確認ウィンドウ
	private void _cbClosed(WindowYesNoWindow wnd)
	{
		// Yes records the decision and closes the window. No restores the buttons from the current
		// count. The dialog is released in either case.
		if (_confirmWindow.m_bWasYes)
		{
			_bDecide = true;
			close();
		}
		else if (_confirmWindow.m_bWasNo)
		{
			_bDecide = false;
			_updateCountEnable();
		}
		_confirmWindow.release();
		_confirmWindow = null;
	}

	// クリック 戻る
	private void _cbClose(ButtonBase button, AsPoint pt)
	{
		close();
	}
}
