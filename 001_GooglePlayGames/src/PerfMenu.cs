/*
 * Provides a debug performance menu toggled with F8. PerformanceConfig is a lazily created
 * singleton that holds one integer value per config ID, defaulted from the static _A_DATA table,
 * with an optional per-ID callback fired when a value changes. PerformanceMenu listens for key
 * events on the stage. When opened, it builds a background, a title and one PerfMenuItem row per
 * config ID, and adds stage mouse-move and click listeners. Each row registers its left and right
 * PerfMenuLRButton with the menu, which hit-tests every registered button on each mouse move and
 * forwards a click to the first one under the mouse. A click cycles the row's value through its
 * names and writes it back to PerformanceConfig.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;

public class PerfConfigData
{
	public int configId;
	public string name;
	public ArrayList aValueName;
	public int defaultValue;

	public PerfConfigData(int argConfigId, string argName, ArrayList aArgValueName, int argdefaultValue)
	{
		configId = argConfigId;
		name = argName;
		// Stores a shallow copy, so a later Add or Remove on the caller's list does not change
		// this entry's names.
		aValueName = (ArrayList)aArgValueName.Clone();
		defaultValue = argdefaultValue;
	}
}
public class PerformanceConfig
{
	private PerformanceConfig()
	{
	}
	private static PerformanceConfig _inscance = null;
	public const int CONFIG_ID_BG_FRONT_DISP = 0;
	public const int CONFIG_ID_BG_FIELD_DISP = 1;
	public const int CONFIG_ID_BG_HALF_DISP = 2;
	public const int CONFIG_ID_BG_BACK_DISP = 3;
	public const int NUM_CONFIG_ID = 4;
	public const int VALUE_OFF = 0;
	public const int VALUE_ON = 1;
	public const bool DISP_MONSTER_SHADOW = true;
	/// <summary>
	/// Each entry's position must equal its config ID, because initialize and getConfigData index
	/// by position. The number of values in a row is the length of its name list.
	/// </summary>
	protected static ArrayList _A_DATA = new ArrayList()
	{
		new PerfConfigData(CONFIG_ID_BG_FRONT_DISP, "BG FRONT面表示", new ArrayList(){ "OFF", "ON" }, VALUE_ON),
		new PerfConfigData(CONFIG_ID_BG_FIELD_DISP, "BG FIELD面表示", new ArrayList(){ "OFF", "ON" }, VALUE_ON),
		new PerfConfigData(CONFIG_ID_BG_HALF_DISP, "BG HALF面表示", new ArrayList(){ "OFF", "ON" }, VALUE_ON),
		new PerfConfigData(CONFIG_ID_BG_BACK_DISP, "BG BACK面表示", new ArrayList(){ "OFF", "ON" }, VALUE_ON)
	};
	public static PerformanceConfig getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new PerformanceConfig();
		}
		return (_inscance);
	}
	protected Stage _stage;
	protected ArrayList _aValue;
	protected Hashtable _aCallback;
	/// <summary>
	/// Must run before any get or set. It fills _aValue in _A_DATA order and replaces the callback
	/// table, so calling it again resets all values to their defaults and drops every callback.
	/// </summary>
	public void initialize(Stage stage)
	{
		_stage = stage;

		_aValue = new ArrayList();
		_aCallback = new Hashtable();
		foreach (PerfConfigData d in _A_DATA)
		{
			_aValue.Add(AScomp.toInt(d.defaultValue));
		}
	}

	public delegate UnityEngine.Object setCallback_cbChangeDrawQualityCallback(int value);

	public int getConfigValue(int configId)
	{
		return AScomp.toInt(_aValue[configId]);
	}
	public PerfConfigData getConfigData(int configId)
	{
		return (_A_DATA[configId] as PerfConfigData);
	}
	/// <summary>
	/// The callback fires only when the value actually changes; setting the current value again
	/// does nothing.
	/// </summary>
	public void setConfigValue(int configId, int value)
	{
		if (AScomp.toInt(_aValue[configId]) != value)
		{
			_aValue[configId] = value;

			if (_aCallback[configId] != null)
			{
				ZnCallback.IntCallback a = (_aCallback[configId] as ZnCallback.IntCallback);
				a(getConfigValue(configId));
			}
		}
	}
	/// <summary>
	/// A null func clears the slot. With bCall set, the newly stored callback runs at once with the
	/// current value.
	/// </summary>
	public void setCallback(int configId, ZnCallback.IntCallback func, bool bCall = false)
	{
		_aCallback[configId] = func;
		if (bCall == true)
		{
			if (_aCallback[configId] != null)
			{
				ZnCallback.IntCallback a = (_aCallback[configId] as ZnCallback.IntCallback);
				a(getConfigValue(configId));
			}
		}
	}
}

public class PerformanceMenu
{
	protected const float _MENU_X = 10;
	protected const float _MENU_Y = 130;
	protected const float _MENU_W = 1004;
	protected const float _MENU_H = 436;
	protected const string _FONT_NAME = "_sans";
	protected const int _FONT_SIZE = 14;
	protected const int _FONT_DIFF_Y = 0 + 20;
	protected const float _TITLE_X = 10;
	protected const float _TITLE_Y = 130;
	protected const float _ITEM_X = 10;
	protected const float _ITEM_Y = 160;
	protected const float _ITEM_MARGIN_Y = 2;
	protected MovieClip _menuMc;
	protected ArrayList _aBtn;
	protected ArrayList _aItem;
	/// <summary>
	/// Only the key listener is attached here; the menu clip and the mouse listeners exist only
	/// while the menu is open.
	/// </summary>
	public PerformanceMenu()
	{
		_menuMc = null;
		pumpkin.display.Stage stage = _getStage();
		stage.addEventListener("ARKkeyDown", _onKeyDown);
	}
	public void release()
	{
		pumpkin.display.Stage stage = _getStage();
		stage.removeEventListener("ARKkeyDown", _onKeyDown);

		_releaseMenuMc();
	}
	/// <summary>
	/// _aBtn is created in _createMenuMc, so buttons can only be added while the menu is being
	/// built or is open.
	/// </summary>
	public void addButton(PerfMenuButton btn)
	{
		_aBtn.Add(btn);
	}
	public void removeButton(PerfMenuButton btn, bool bAutoRelease = true)
	{
		int index = AScomp.indexOf(_aBtn, btn);
		if (index >= 0)
		{
			_aBtn.RemoveAt(index);

			if (bAutoRelease == true)
			{
				btn.release();
			}
		}
	}
	protected Stage _getStage()
	{
		return ProcessMain.getInstance().stage;
	}
	protected void _createMenuMc()
	{
		_menuMc = new MovieClip();
		// The menu goes into display priority layer 17, over a half-transparent black rectangle.
		Sprite st = ProcessMain.getInstance().getPriority(17);
		st.addChild(_menuMc);
		Sprite bgSpr = new Sprite();
		UnityEngine.Color c = ASutil.As2UnColor(0x000000, 0.5f);
		bgSpr.graphics.drawSolidRectangle(c, _MENU_X, _MENU_Y, _MENU_W, _MENU_H);
		_menuMc.addChild(bgSpr);
		TextField tf = new TextField();
		tf.x = _TITLE_X;
		tf.y = _TITLE_Y;
		tf.text = "===== パフォーマンスメニュー =====  (F8で閉じる)";
		_menuMc.addChild(tf);
		// Created before any row, because each PerfMenuItem registers its buttons from its
		// constructor.
		_aBtn = new ArrayList();
		_aItem = new ArrayList();
		float y = _ITEM_Y;
		// Rows stack downward from y = 160; each top is the previous top plus that row's measured
		// height plus 2.
		for (int configId = 0; configId < PerformanceConfig.NUM_CONFIG_ID; ++configId)
		{
			PerfMenuItem item = new PerfMenuItem(this, configId);
			item.x = _ITEM_X;
			item.y = y;
			_menuMc.addChild(item);
			_aItem.Add(item);
			Rectangle rect = item.getBounds(_menuMc);
			y += (rect.height + _ITEM_MARGIN_Y);
		}
		// Sets hover states at once, so a button already under the mouse is highlighted before any
		// mouse move.
		_updateMouseOnButton();
	}
	protected void _releaseMenuMc()
	{
		if (_menuMc != null)
		{
			// Releasing a row also removes and releases its two buttons through removeButton, so
			// the next loop only handles buttons still left in _aBtn.
			foreach (PerfMenuItem item in _aItem)
			{
				item.release();
			}
			_aItem.Clear();
			foreach (PerfMenuButton btn in _aBtn)
			{
				btn.release();
			}
			_aBtn.Clear();
			if (_menuMc.parent != null)
			{
				_menuMc.parent.removeChild(_menuMc);
			}
			_menuMc = null;
		}
	}
	public void _openMenu()
	{
		// Input at level 0 stays disabled until _closeMenu re-enables it.
		InputManager.getInstance().inputEnable(false, 0);

		_createMenuMc();
		pumpkin.display.Stage stage = _getStage();
		stage.addEventListener(MouseEvent.MOUSE_MOVE, _onMouseMove);
		stage.addEventListener(MouseEvent.CLICK, _onClick);
	}
	protected void _closeMenu()
	{
		pumpkin.display.Stage stage = _getStage();
		stage.removeEventListener(MouseEvent.MOUSE_MOVE, _onMouseMove);
		stage.removeEventListener(MouseEvent.CLICK, _onClick);

		_releaseMenuMc();

		InputManager.getInstance().inputEnable(true, 0);
	}
	private void _onKeyDown(CEvent sevent)
	{
		KeyboardEventArk kevent = sevent as KeyboardEventArk;
		UnityEngine.KeyCode keyCode = kevent.keyCode;

		switch (keyCode)
		{
		// F8 toggles the menu, using a non-null _menuMc as the open flag; other keys are ignored.
		case UnityEngine.KeyCode.F8:
			if (_menuMc != null)
			{
				_closeMenu();
			}
			else
			{
				_openMenu();
			}
			break;
		}
	}
	private void _onMouseMove(CEvent sevent)
	{
		_updateMouseOnButton();
	}
	private void _updateMouseOnButton()
	{
		AsPoint pos = Mouse.stagePos();

		foreach (PerfMenuButton btn in _aBtn)
		{
			bool bMouseOn = AScomp.hitTestPoint(btn, pos.x, pos.y);
			btn.setMouseOn(bMouseOn);
		}
	}
	private void _onClick(CEvent sevent)
	{
		foreach (PerfMenuButton btn in _aBtn)
		{
			// Only the first hovered button, in registration order, gets the click.
			if (btn.m_bMouseOn == true)
			{
				btn.clicked();
				break;
			}
		}
	}
}

public class PerfMenuItem : Sprite
{
	protected const string _FONT_NAME = "_sans";
	protected const int _FONT_SIZE = 14;
	protected const int _BTN_SIZE = 20;
	/// <summary>
	/// Name column width. With 20-pixel buttons, a row places the name at 0, the left button at
	/// 140, the right button at 162 and the value text at 192.
	/// </summary>
	protected const int _NAME_W = 160-20;
	protected PerformanceMenu _menu;
	protected int _configId;
	protected PerfMenuLRButton _rightBtn;
	protected PerfMenuLRButton _leftBtn;
	protected pumpkin.text.TextField _valueTf;
	public PerfMenuItem(PerformanceMenu menu, int configId)
	{
		_menu = menu;
		_configId = configId;
		_createDisp();
		_updateValue();
	}
	public void release()
	{
		_releaseDisp();
		if (parent != null)
		{
			parent.removeChild(this);
		}
	}
	public int m_configId
	{
		get { return _configId; }
	}
	protected void _createDisp()
	{
		PerfConfigData cfgData = PerformanceConfig.getInstance().getConfigData(_configId);
		float x = 0;
		TextField tf;
		tf = new TextField();
		tf.addEventListener(CEvent.CHANGED, ASutil.ChangeTextField);
		tf.x = x;
		tf.y = 0;
		tf.text = cfgData.name;
		addChild(tf);
		x += _NAME_W;
		_leftBtn = new PerfMenuLRButton(_BTN_SIZE, false, _onClickLRBtn);
		_leftBtn.x = x;
		_leftBtn.y = 0;
		addChild(_leftBtn);
		_menu.addButton(_leftBtn);
		x += (_BTN_SIZE + 2);
		_rightBtn = new PerfMenuLRButton(_BTN_SIZE, true, _onClickLRBtn);
		_rightBtn.x = x;
		_rightBtn.y = 0;
		addChild(_rightBtn);
		_menu.addButton(_rightBtn);
		x += (_BTN_SIZE + 10);
		tf = new TextField();
		tf.addEventListener(CEvent.CHANGED, ASutil.ChangeTextField);
		tf.x = x;
		tf.y = 0;
		addChild(tf);
		_valueTf = tf;
	}
	protected void _releaseDisp()
	{
		if (_leftBtn != null)
		{
			_menu.removeButton(_leftBtn, true);
			_leftBtn = null;
		}
		if (_rightBtn != null)
		{
			_menu.removeButton(_rightBtn, true);
			_rightBtn = null;
		}
	}
	protected void _onClickLRBtn(PerfMenuButton btnBase)
	{
		PerfMenuLRButton btn = (btnBase as PerfMenuLRButton);
		if (btn != null)
		{
			PerformanceConfig pcfg = PerformanceConfig.getInstance();
			PerfConfigData cfgData = pcfg.getConfigData(_configId);
			// The value wraps in both directions. The left step adds cnt before the modulo, so
			// value 0 with two names becomes 1 rather than -1.
			int cnt = cfgData.aValueName.Count;
			int value = pcfg.getConfigValue(_configId);
			if (btn.m_bRight == true)
			{
				value = (value + 1) % cnt;
			}
			else
			{
				value = (value + cnt - 1) % cnt;
			}
			pcfg.setConfigValue(_configId, value);
			_updateValue();
		}
	}
	protected void _updateValue()
	{
		PerfConfigData cfgData = PerformanceConfig.getInstance().getConfigData(_configId);
		int value = PerformanceConfig.getInstance().getConfigValue(_configId);
		// The stored value is used directly as an index into the name list, so it must lie between
		// 0 and Count - 1.
		string valueName = (string)cfgData.aValueName[value];
		_valueTf.text = valueName;
	}
}

public class PerfMenuButton : Sprite
{
	public delegate void CallbackFunc(PerfMenuButton a);
	protected int _buttonId;
	protected CallbackFunc _cbClick;
	protected bool _bMouseOn;
	public PerfMenuButton(CallbackFunc cbClick, int buttonId = 0)
	{
		_cbClick = cbClick;
		_buttonId = buttonId;
		_bMouseOn = false;
	}
	public virtual void release()
	{
		// Clearing the callback makes any later clicked call do nothing.
		_cbClick = null;
		if (parent != null)
		{
			parent.removeChild(this);
		}
	}
	public virtual int m_buttonId
	{
		get { return (_buttonId); }
	}
	public virtual bool m_bMouseOn
	{
		get { return (_bMouseOn); }
	}
	public virtual void setMouseOn(bool bMouseOn)
	{
		// The visual update runs only when the hover state changes, not on every mouse move.
		if (_bMouseOn != bMouseOn)
		{
			_bMouseOn = bMouseOn;
			_updateMouseOn();
		}
	}
	public virtual void clicked()
	{
		if (_cbClick != null)
		{
			_cbClick(this);
		}
	}
	/// <summary>
	/// Empty in the base class; PerfMenuLRButton overrides it to recolour its arrow.
	/// </summary>
	protected virtual void _updateMouseOn()
	{

	}
}

public class PerfMenuLRButton : PerfMenuButton
{
	protected const uint _MOUSE_OFF_COLOR = 0xFFFFFF;
	protected const uint _MOUSE_ON_COLOR = 0xFFFF00;
	protected bool _bRight;
	protected Sprite _arrowSpr;
	public PerfMenuLRButton(float size, bool bRight, CallbackFunc cbClick, int buttonId = 0)
		: base(cbClick, buttonId)
	{
		_bRight = bRight;
		_arrowSpr = new Sprite();
		UnityEngine.Color ac = ASutil.As2UnColor(0xFFFFFF, 1.0f);
		// The arrow is drawn in unit space with its tip at x = 0: a shaft 0.5 high from x -1 to
		// -0.5, and a head from -0.5 to 0 spanning the full height of 1.
		_arrowSpr.graphics.drawSolidRectangle(ac, -1f, -0.25f, 0.5f, 0.5f);
		_arrowSpr.graphics.drawSolidRectangle(ac, -0.5f, -0.5f, 0.5f, 1f);
		base.addChild(_arrowSpr);
		// Scaling by size fits the arrow into a size-by-size box. The right button moves the tip
		// to x = size so it points right. The left button keeps the tip at 0 and uses a negative
		// scaleX, so it points left and extends to x = size.
		if (_bRight == true)
		{
			_arrowSpr.x = size;
			_arrowSpr.y = size * 0.5f;
			_arrowSpr.scaleX = size;
			_arrowSpr.scaleY = size;
		}
		else
		{
			_arrowSpr.x = 0;
			_arrowSpr.y = size * 0.5f;
			_arrowSpr.scaleX = -size;
			_arrowSpr.scaleY = size;
		}
	}
	/// <summary>
	/// Six points tracing the back edge of the same arrow shape, from the head's top corner around
	/// the shaft to the head's bottom corner.
	/// </summary>
	protected static ArrayList _A_ARROW_POS = new ArrayList(new AsPoint[]{
		new AsPoint(-0.5f, -0.5f),
		new AsPoint(-0.5f, -0.25f),
		new AsPoint(-1f, -0.25f),
		new AsPoint(-1f, 0.25f),
		new AsPoint(-0.5f, 0.25f),
		new AsPoint(-0.5f, 0.5f)
	});
	public override void release()
	{
		base.release();
	}
	public bool m_bRight
	{
		get { return _bRight; }
	}
	protected override void _updateMouseOn()
	{
		uint c = _bMouseOn ?
			_MOUSE_ON_COLOR :
			_MOUSE_OFF_COLOR;

		// Applies a colour transform over the white-drawn arrow, switching between the hover and
		// normal colour constants.
		ASutil.TransformColor(_arrowSpr, ZnUtils.createColorTransform(c, 1.0f));
	}
}
