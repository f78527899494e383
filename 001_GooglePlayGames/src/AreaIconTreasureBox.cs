/*
 * Shows a treasure chest on the area map, with an open button only while the chest is closed and
 * the profile's current base equals the chest's base. _setup creates the clip and calls verify,
 * which either rebuilds that button or shows the opened pose. _btnEnable decides whether the
 * button is shown, from btnEnable's flag, _bAddChild and the value passed in. A click removes the
 * button and reports _hash through _cbFunction. open loads the item icon asynchronously and starts
 * the opening animation, and control polls its frame labels until "end" fires the exit callback
 * once.
 */
using pumpkin.display;

//======================================================================
// @brief エリアマップ　宝箱アイコン
//======================================================================
public class AreaIconTreasureBox : AreaIconExtra
{
	public delegate void CallbackExitFunc(AreaIconTreasureBox a, int b, int c);

	/// <summary>
	/// Receives _hash when the open button is clicked.
	/// </summary>
	private ZnCallback.IntCallback _cbFunction;
	private ButtonBase _btn;
	private int _baseId;
	private bool _bOpen;
	private CallbackExitFunc _cbExitFunc;
	private int _hash;
	private int _itemId;
	private int _itemNum;
	private int _type;
	private bool _bLoad;
	private bool _bLoadVisible;
	private bool _bBtnEnable;
	//----------------------------------------------------
	// public:
	//----------------------------------------------------
	public AreaIconTreasureBox(int id, int type, PriorityAreaMap priority, AreaMapField field, AreaIconBase baseIcon, float ix, float iy, int hash, ZnCallback.IntCallback cbFunction, ZnCallback.DefaultCallback cbLoadEnd) :
		base("tresurebox_red.swf", id, priority, field, baseIcon, ix, iy, cbLoadEnd)
	{
		// Base id, null name and origin point come from the base icon; _bLoad stays false until
		// _setup has created _iconMc.
		_type = type;
		_baseId = baseIcon.m_id;
		_hash = hash;
		_bOpen = false;
		_cbFunction = cbFunction;
		_nullName = baseIcon.m_nullName;
		_orgPoint = baseIcon.m_orgPoint;
		_bLoad = false;
		_iconType = ICON_TREASURE_BOX;
	}

	/// <summary>
	/// Values of _type: closed chests get an open button in verify, open ones show the opened pose.
	/// </summary>
	private static int TREASURE_CLOSE = 1;
	private static int TREASURE_OPEN = 2;

	public override void release()
	{
		_releaseButton();
		base.release();
	}

	protected override void _setup()
	{
		// _bLoad gates the label changes in opended and _btnEnable, so it is set only after the
		// clip exists.
		_iconMc = ResourceManager.getInstance().createResource("IconMc", _filename);
		_bLoad = true;
		verify();
		// Re-applies the value stored by any _btnEnable call made before loading.
		_btnEnable(_bLoadVisible);
		_bAddChild = false;
	}

	protected void _releaseButton()
	{
		if (_btn != null)
		{
			ButtonManager.getInstance().delButton(_btn, true);
			_btn = null;
		}
	}

	public override void verify()
	{
		// Dropping the old button first keeps ButtonManager from holding two buttons when verify
		// runs again.
		_releaseButton();
		if (_type == TREASURE_CLOSE)
		{
			ZnUtils.StopLabel(_iconMc, "stay");
			// The button is built only when the profile's current base id equals this chest's base
			// id; elsewhere the button clip is hidden.
			if (ProfileSystem.m_profileUser.m_placeSpec.baseId == _baseId)
			{
				_iconMc.getChildByName("openButtonMc").visible = true;
				_btn = new ButtonBase(_iconMc.getChildByTree("openButtonMc.animeMc.baseMc"), new ZnCallback.ButtonCallback(_cbClick), new ZnCallback.ButtonCallback(_cbOnMouse), new ZnCallback.ButtonCallback(_cbOffMouse), null);
				ButtonManager.getInstance().addButton(_btn, 0, false);
				TextControl.setIdText(_btn.getMc().getChildByTree("BtnText1Mc.textDt"), 1412, false, true);
                // Created silent and hidden; _btnEnable decides when it shows.
                _btn.m_bSe = false;
                _btn.visible(false);
			}
			else
			{
				_iconMc.getChildByName("openButtonMc").visible = false;
			}
		}
		else
		{
			opended();
		}
	}

	public override bool control()
	{
		if (_bOpen)
		{
			// While the animation sits on the "se" label, each control call plays the opening
			// sound.
			if (AScomp.currentFrameLabel(_iconMc.getChildByName("animeMc")) == "se")
			{
				AsSoundManager.getInstance().playSe(29, 1f, 2, 0);
			}
			// Reaching "end" fires the exit callback with the stored item; clearing it and _bOpen
			// then stops further polling.
			if (AScomp.currentFrameLabel(_iconMc.getChildByName("animeMc")) == "end")
			{
				if (_cbExitFunc != null)
				{
					_cbExitFunc(this, _itemId, _itemNum);
				}
				_cbExitFunc = null;
				_bOpen = false;
			}
		}
		return base.control();
	}

	public void open(int itemId, int num, CallbackExitFunc cbExitFunc)
	{
		string iconFile = ProfileSystem.m_pItemDataManager.getFileNameFromSpec(ItemSpec.getSpecFromId(itemId), 0, true);
		_cbExitFunc = cbExitFunc;
		_itemId = itemId;
		_itemNum = num;
		// Everything in this delegate runs only when the icon resource has finished loading, so
		// the chest stays closed until then.
		ResourceManager.getInstance().load(iconFile, delegate(ResourceManager.IResourceLoader loader)
			{
				AsSoundManager.getInstance().playSe(25, 1f, 2, 0);
				ZnUtils.playLabel(_iconMc, "open");
				Bitmap bitmap = ResourceManager.getInstance().createBitmap(iconFile);
				// Offsets by half the size to centre the bitmap on itemMc's origin; a 64x48 icon
				// lands at (-32, -24).
				bitmap.x = 0f - bitmap.width / 2f;
				bitmap.y = 0f - bitmap.height / 2f;
				(_iconMc.getChildByTree("animeMc.itemMc") as DisplayObjectContainer).addChild(bitmap);
				ZnUtils.playLabel(_iconMc.getChildByName("animeMc"), "in");
				_bOpen = true;
				_iconMc.getChildByName("openButtonMc").visible = false;
				// Marks the chest open so later verify and _btnEnable calls show the opened pose
				// instead of a button.
				_type = TREASURE_OPEN;
			});
	}

	public void opended()
	{
		// Before _setup there is no clip to change, so the call does nothing.
		if (_bLoad)
		{
			ZnUtils.StopLabel(_iconMc, "opened");
			_iconMc.getChildByName("openButtonMc").visible = false;
		}
	}

	protected override void _clickEnable(bool bEnable, bool bBase)
	{
		_btnEnable(bEnable);
	}

	protected void _btnEnable(bool val)
	{
		bool flag = false;
		// Stored even when no button exists so _setup can re-apply it after loading.
		_bLoadVisible = val;
		if (_btn != null)
		{
			// The button is active only when btnEnable's flag, _bAddChild and val all hold;
			// btnEnable(true) with _bAddChild false keeps it hidden.
			flag = _bBtnEnable && _bAddChild && val;
			_btn.enable(flag);
            _btn.visible(flag);
			// Plays "in" only from the "stop" label, so repeated enables do not restart the
			// animation.
			if (_bLoad && flag && _iconMc != null && AScomp.currentFrameLabel(_iconMc.getChildByName("openButtonMc")) == "stop")
			{
				ZnUtils.playLabel(_iconMc.getChildByName("openButtonMc"), "in");
			}
		}
		if (!flag && _bLoad)
		{
			ZnUtils.playLabel(_iconMc.getChildByName("openButtonMc"), "stop");
		}
		if (_type == TREASURE_OPEN)
		{
			opended();
		}
	}

	public override void btnEnable(bool val)
	{
		_bBtnEnable = val;
		_btnEnable(_bBtnEnable);
	}

	private void _cbClick(ButtonBase btn, AsPoint pt)
	{
		// The button is deleted before the callback, so no further click arrives through it.
		ButtonManager.getInstance().delButton(_btn, true);
		_btn = null;
		ZnUtils.playLabel(_iconMc.getChildByName("openButtonMc"), "out");
		_cbFunction(_hash);
	}

	private void _cbOnMouse(ButtonBase btn, AsPoint pt)
	{
	}

	private void _cbOffMouse(ButtonBase btn, AsPoint pt)
	{
	}
}
