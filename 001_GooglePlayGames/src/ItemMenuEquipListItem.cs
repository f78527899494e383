/*
 * Draws one row of an equipment sell list inside a scroll view and lets the player tick it.
 * _afterLoad rebuilds the row from a list-button resource, filling in name, price, rank and an
 * equipped marker, and draws unsellable or equipped items as disabled. A touch toggles the check
 * only when m_bTouchOk holds, and the detail button forwards the item to a callback. The item icon
 * exists only while the row is in range.
 */
using pumpkin.display;

public class ItemMenuEquipListItem : ScrollViewItemBase
{
	//デリゲートと型
	public delegate void CallbackFunc(ProfileEquip item);
	
	/// <summary>
	/// Stays zero until the owner calls setId.
	/// </summary>
	private int _id;
	private MovieClip _sheetMc;
	private MovieClip _checkMc;
	private ProfileEquip _itemData;
	private ItemIcon _icon;
	private ButtonBase _detailBtn;
	private bool _bDispName;
	/// <summary>
	/// -1 means no sort status, in which case setTitleText shows the name.
	/// </summary>
	private int _sortType;
	private bool _bAfterLoad;
	private bool _bCheck;
	/// <summary>
	/// May be null, in which case pressing the detail button does nothing.
	/// </summary>
	private CallbackFunc _cbDetail;
	/// <summary>
	/// Filled in _afterLoad from the user profile. An equipped item cannot be touched or hovered
	/// and is drawn disabled.
	/// </summary>
	private bool _bMount;
	
	//コンストラクタ
	public ItemMenuEquipListItem(MovieClip mc,ProfileEquip itemData , bool bCheck = false, CallbackFunc cbDetail = null) : base(mc)
	{
		_itemData = itemData;
		_cbDetail = cbDetail;
		_bAfterLoad = false;
		_bCheck = bCheck;
		_id = 0;
		_sortType = -1;
	}
	
	//いーどー
	public void setId(int val) { _id = val; }
	public int m_id { get { return _id; } }
	public bool m_bEnable { get { return _bEnable; } }
	public ProfileEquip m_itemData { get { return _itemData; } }
	public bool m_bCheck { get { return _bCheck; } }
	/// <summary>
	/// All four conditions must hold. The last one rejects touches that land on a button inside the
	/// row, so pressing the detail button does not also toggle the check.
	/// </summary>
	public bool m_bTouchOk
	{
		get
		{
			return _itemData.m_equip.m_bIsCanSell && !_bMount && _bEnable && _getHitButton(InputManager.getInstance().getPoint()) == null;
		}
	}
	
	//コネクタ
	private void cbDetailButton(ButtonBase btn, AsPoint pos)
	{
		// Checks sellability again, even though the button is created only for sellable items.
		if (_cbDetail != null && _itemData.m_equip.m_bIsCanSell)
		{
			_cbDetail(_itemData);
		}
	}

	//解放
	public override void release()
	{
		// The icon is detached from its parent before Release, and the detail button is removed
		// from the row before base cleanup.
		if (_icon != null)
		{
			ZnUtils.removeParent<ItemIcon>(_icon);
			_icon.Release();
		}
		_icon = null;

		_delButton(_detailBtn);
		_detailBtn = null;

		base.release();
	}
	
	//ソートタイプ設定
	public void setSortType(int statusType)
	{
		_sortType = statusType;
	}
	/// <summary>
	/// Returns before storing bDispName when the row has no name clip, so the previous flag stays.
	/// With _sortType -1 the name is shown even when bDispName is false; with any other sort type
	/// and false, EquipCommon's status text replaces the name.
	/// </summary>
	public void setTitleText(bool bDispName)
	{
		
		if (_mc.getChildByTree("itemNameMc") == null)
		{
			return;
		}
		
		_bDispName = bDispName;
		
		//装備名か、ソートの値を表示
		if (_bDispName || _sortType == -1)
		{
			TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _itemData.m_dispPlusName);
		}
		else
		{
			TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), EquipCommon.getDispStatusText(_sortType, _itemData));
		}
	}

	//タッチ終了
	public void touchEnd(ScrollViewItemBase item)
	{
		_touchEnd(item);
	}

	//タッチした
	protected override bool _touch()
	{
		// An untouchable row returns false and keeps its check state. Otherwise each accepted
		// touch flips the check.
		if (!m_bTouchOk)
		{
			return false;
		}
		//チェック
		setCheckMark();
		
		return true;
	}

	//ロングタッチした
	protected override bool _longTouch()
	{
		// This row does not handle long touches or touch-down.
		return false;
	}

	//タッチした瞬間
	protected override bool _touchDown()
	{
		return false;
	}

	protected override void _onMouseItem(AsPoint pos)
	{
		// Hover is forwarded only for enabled, sellable, unequipped rows, so the base hover
		// handling never runs on rows drawn disabled.
		if (_bEnable && !_bMount && _itemData.m_equip.m_bIsCanSell)
		{
			base._onMouseItem(pos);
		}
	}

	protected override void _offMouseItem()
	{
		if (_bEnable && !_bMount && _itemData.m_equip.m_bIsCanSell)
		{
			base._offMouseItem();
		}
	}

	//ロード後の描画
	protected override void _afterLoad()
	{
		// Replaces the row's graphics and children with a fresh ItemSellListBtn clip through
		// construct, then looks up the child clips on the new _mc.
		if (!_bAfterLoad)
		{
			//何かしらのロードが終わった場合に_mcを作り直す。
			_mc.graphics.clear();
			m_sprite.removeAllChildren();
			MovieClip spr_equipment_ = ResourceManager.getInstance().createResource("ItemSellListBtn", ItemShopMenu.getFileName);
			
			this.construct(spr_equipment_);
            
			ProfileItemEquip mItem_ = _itemData.m_equip;
			
			if (mItem_.m_bIsCanSell )
			{
				_detailBtn = new ButtonBase((MovieClip)_mc.getChildByTree("detailBtnMc"),
												cbDetailButton,null,null,null);
				_addButton(_detailBtn);
			}
			TextControl.setIdText(_mc.getChildByTree("detailBtnMc.DetailsBtnTextMc.textDt"), 18);

			_sheetMc = _mc.getChildByTree("baseMc.listSeatMc") as MovieClip;
			_checkMc = _mc.getChildByTree("CheckBoxMc") as MovieClip;
			this.setCheckMark();
			
			string spValue;
			if (mItem_.m_bIsCanSell)
			{
				// The price is padded to width 5 and followed by G, then passed through
				// str2zenkaku; for example, m_sell 300 gives "  300G" before conversion.
				// Unsellable items show message 584 instead of a price.
				spValue = ZnUtils.str2zenkaku(Printf.printf("%" + (5) + "dG", mItem_.m_sell));
			}
			else
			{
				spValue = MessageManager.getInstance().getMessage(584);
			}
			//強化後のアイテム名を表示
			TextControl.setText(_mc.getChildByTree("itemNameMc.textDt"), _itemData.m_dispPlusName);
			TextControl.setText(_mc.getChildByTree("priceNumMc.textDt"), AScomp.toString(spValue));
			
			//ヘッダーのテキスト
			TextControl.setIdText(_mc.getChildByTree("HeadTextMc.textDt"), 576);
			
			//アイテムに応じたのランクに移動
			((MovieClip)_mc.getChildByTree("itemBgRankMc")).gotoAndStop(EquipCommon.A_LABEL_RANK[mItem_.m_rank]);
			((MovieClip)_mc.getChildByTree("itemRankMc")).gotoAndStop(EquipCommon.A_LABEL_RANK[mItem_.m_rank]);
			
			//使用中の武器に永久装着中のアニメーションを付ける
			_bMount = ProfileSystem.m_profileUser.getEquipped(_itemData.m_uniqueId);
			((MovieClip)_mc.getChildByTree("equipIcon")).visible = _bMount;
			
			// offMouse is the default frame, and disable replaces it for unsellable or equipped
			// items.
			_mc.gotoAndStop("offMouse");
			if (!_itemData.m_equip.m_bIsCanSell || _bMount)
			{
				_mc.gotoAndStop("disable");
			}
			
			// Reapplies the name or sort value over the name written above, using the stored
			// _bDispName.
			setTitleText(_bDispName);
		}
	}

	//プレビュー表示
	protected override void _inRange()
	{
		// The icon is created each time the row enters range and freed in _outOfRange, so only
		// rows in range hold icons.
		base._inRange();
		
		_icon = new ItemIcon(_itemData.m_equip.m_spec, 0);
		((DisplayObjectContainer)_mc.getChildByName("itemNull")).addChild(_icon);
		
	}

	//プレビュー削除
	protected override void _outOfRange()
	{
		base._outOfRange();
		if (_icon != null)
		{
			ZnUtils.removeParent<ItemIcon>(_icon);
			_icon.Release();
			_icon = null;
		}
	}
	
	//チェックマークの切り替え
	private void setCheckMark()
	{
		// Flips _bCheck and moves both the check box clip and the sheet clip to the matching
		// frames. Both clips are looked up in _afterLoad, so this needs _afterLoad to have run
		// first.
		_bCheck = !_bCheck;

		string sMark_ = (_bCheck) ? "check" : "blank";
		string sSheet_ = (_bCheck) ? "on" : "off";

		_checkMc.gotoAndStop(sMark_);
		_sheetMc.gotoAndStop(sSheet_);
	}
}
