/*
 * Runs the screen where the player picks one equipment and ticks which of its up to three augment
 * slots to remove, at 500 gold per ticked slot. Tapping a list item goes through cbTouch, which
 * selects the item, fills the slot buttons and moves to PHASE_DECIDE. Each slot button flips a 0/1
 * flag in _deletIndex, and setPriceText recounts those flags to set the price, the caption and
 * whether the decide button is enabled. The decide button checks gold and ends the phase. The
 * caller then reads m_bDecide-style flags, m_deleteIndex, m_price and m_selectEquip.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

// 対象装備選択クラス
public class EquipSynthesisDeleteSelectWindow : EquipSynthesisBaseSelectWindow
{
	private ProfileEquip						_selectEquip;		// 選択中の合成対象装備
	private EquipSynthesisScrollItem			_selectItem;		// 選択中の合成対象装備
	private ArrayList							_aAgumentBtn;
	private bool								_bDecideEnable;
	private	bool								_bChancel;
	private	int									_price;
	/// <summary>
	/// One 0/1 flag per augment slot, indexed the same as the slot button ids. cbDeleteButton
	/// toggles it, resetPriceResult clears it, and setPriceText and m_deleteIndex read it.
	/// </summary>
	private	int[]								_deletIndex = new int[3];

	// コンストラクタ
	public EquipSynthesisDeleteSelectWindow(DisplayObjectContainer parent, ZnCallback.IntCallback cbTopbarBackBtn) : base(parent, ResourceManager.getInstance().createResource("itemDeleteMc", EquipSynthesizeMain.fileName), cbTopbarBackBtn)
	{
		// The preview clip must be assigned before setLabel and createButton, because both look up
		// children inside it.
		_previewMc				= _baseMc.getChildByTree("windowSetMc.deletePreviewMc") as MovieClip;
		setLabel();
		createButton();
		setEnable(false);
		setPreviewEnable(false);
	}

	// 破棄
	public override void release()
	{
		foreach(ButtonBase btn in _aAgumentBtn)
		{
			ButtonManager.getInstance().delButton(btn, true);
		}
		_aAgumentBtn			= null;

		base.release();
	}

	// 対象装備選択の開始
	public void deleteOpen(ArrayList aEquipData)
	{
		// When the window is still on screen, the current selection and ticked slots are kept and
		// the screen returns straight to PHASE_DECIDE; otherwise everything is cleared and the list is
		// reopened.
		if(!_isoMc.m_bStay)
		{
			_selectItem			= null;
			_selectEquip		= null;
			resetPriceResult();
			setPreviewEnable(false);
			_scrollView.checkEquipSelect(-1);
			ZnUtils.StopLabel(_listMc, "stop");
		    base.open(aEquipData, false);
		}
		else
		{
			setPreviewEnable(true);
			setPhase(PHASE_DECIDE);
		}
		setPriceText();
		setTopbarBackButtontext();
		_bChancel				= false;
		_bDecide				= false;
		_bNotGold				= false;
		setEnable(true);
	}

	// 対象装備選択の終了
	public override void close()
	{
		_bChancel				= false;
		_bDecide				= false;

		base.close();
	}

	// 選択キャンセル
	public bool m_bChancel { get { return _bChancel; } }
	// 使用ゴールド
	public int m_price { get { return _price; } }
	/// <summary>
	/// Returns the slot indices whose flag is 1. For example, flags {1,0,1} give [0, 2].
	/// </summary>
	public ArrayList m_deleteIndex()
	{
		ArrayList aEquip = new ArrayList();
		for(int i=0; i<3; ++i)
		{
			int deletFlg			= _deletIndex[i];
			if(deletFlg == 1)
			{
				aEquip.Add(i);
			}
		}
		return aEquip;
	}

	// プレビューの表示設定
	public override void setPreviewEnable(bool bEnable)
	{
		_previewMc.getChildByTree("deleteItemMc.arrowMc").visible	= bEnable;
		if(bEnable)
		{
			ZnUtils.playLabel(_previewMc.getChildByTree("deleteItemMc.arrowMc"), "in");
		}
		else
		{
			ZnUtils.StopLabel(_previewMc.getChildByTree("deleteItemMc.arrowMc"), "stop");
		}

		// A slot button stays hidden and disabled when the selected equipment has no augment at
		// that index. So with two augments, the third button is never shown, whatever bEnable is.
		for(int i=0; i<3; ++i)
		{
			ButtonBase btn			= _aAgumentBtn[i] as ButtonBase;
			ProfileEquipAugment augment = null;
			if((_selectEquip != null)&&(_selectEquip.m_aAugments.Count > i))
			{
				augment				= _selectEquip.m_aAugments[i] as ProfileEquipAugment;
			}

			if(augment != null)
			{
				btn.enable(bEnable);
				btn.visible(true);
			}
			else
			{
				btn.enable(false);
				btn.visible(false);
			}
		}
	}

	// 戻るボタン
	public override void backButton()
	{
		// Clears the selection, the ticked slots, the price and the slot labels before the base
		// class handles going back.
		_selectEquip			= null;
		_selectItem				= null;
		resetPriceResult();
		setPriceText();
		setAgument();
		setPreviewEnable(false);

		base.backButton();
	}
	// 戻るボタンのエネーブル判定
	public override bool isBackKey()
	{
		if((_equipDetail != null)&&(_equipDetail.m_bStay))
		{
		    return false;
		}

		// Back is only allowed in PHASE_BASE_SELECT and PHASE_ADD_SELECT, and never while the detail view is open.
		if(_phase != PHASE_BASE_SELECT && _phase != PHASE_ADD_SELECT)
		{
			return false;
		}

		return base.isBackKey();
	}

	// 決定
	override public void reDecide()
	{
		// Reapplies the enabled state cached by setPriceText, so the decide button reflects
		// whether any slot is ticked.
		_decideBtn.enable(_bDecideEnable);

		base.reDecide();
	}

	// 合成アイテムデータ
	public ProfileEquip m_selectEquip { get { return _selectEquip; } }

	// フェーズ：ベースになる装備選択
	protected override void phaseBaseSelect()
	{
		base.phaseBaseSelect();

		_selectItem				= null;
		_selectEquip			= null;
		_scrollView.checkEquipSelect(-1);
		setAgument();
		setEnable(true);
		setPreviewEnable(false);
	}
	// 制御：ベースになる装備選択
	protected override void controlBaseSelect()
	{
	}

	// フェーズ：装備合成
	protected override void phaseDecide()
	{
		_bDecide	=	false;
		setEnable(true);
		setPreviewEnable(true);
	}
	// 制御：装備合成
	protected override void controlDecide()
	{
	}

	// フェーズ：並び替え
	protected override void phaseSort()
	{
		base.phaseSort();
		// After sorting, the selection is matched by unique id and _selectItem is reassigned to
		// the matching entry in the sorted list, which also gets the select icon again.
		foreach(EquipSynthesisScrollItem item in _scrollView.m_aItem)
		{
			if((null != _selectItem)&&(_selectItem.m_equipData.m_uniqueId == item.m_equipData.m_uniqueId))
			{
				item.setSelectIcon(true);
				item.touchEnd();
				_selectItem			= item;
				break;
			}
		}
	}

	// フェーズ：詳細
	protected override void phaseDetail()
	{
		base.phaseDetail();

		setPreviewEnable(false);
	}
	// 制御：詳細
	protected override void controlDetail()
	{
		if(_equipDetail.m_bEnd)
		{
			_equipDetail.release();
			_equipDetail		= null;
			_detailEquip		= null;
			// The decide button's state is restored from the cached flag when the detail view
			// closes, and control returns to the phase stored before the detail opened.
			_decideBtn.enable(_bDecideEnable);
			setPhase(_nextPhase);
		}
	}

	// ボタンの作成
	private void createButton()
	{
		_aAgumentBtn			= new ArrayList();

		for(int i=0; i<3; ++i)
		{
		    // Buttons are named delete1Btn to delete3Btn, and each gets id i so that
		    // cbDeleteButton can index _deletIndex directly.
		    string mcName		= "delete" + (i+1) + "Btn";
		    MovieClip mc		= _previewMc.getChildByTree("deleteItemMc." + mcName) as MovieClip;
		    ButtonBase btn		= ButtonManager.getInstance().createButton(mc, cbDeleteButton, null, null);
		    btn.setId(i);
		    _aAgumentBtn.Add(btn);
	    }
	}

	// アグメントのセットアップ
	private void setAgument()
	{
		for(int i=0; i<_aAgumentBtn.Count; ++i)
		{
		    ButtonBase btn		= _aAgumentBtn[i] as ButtonBase;
		    btn.enable(true);
			// Check icons are hidden on every setup, so a fresh selection starts with nothing
			// ticked. Callers clear _deletIndex separately to keep the two in step.
			MovieClip checkMc	= (btn.getMc().getChildByName("checkIcon") as MovieClip);
			checkMc.visible		= false;
			if((_selectEquip != null)&&(_selectEquip.m_aAugments.Count > i))
			{
				ProfileEquipAugment augment = _selectEquip.m_aAugments[i] as ProfileEquipAugment;
				TextControl.setText(btn.getMc().getChildByTree("textMc.textDt"), EquipCommon.statusNameAndParam(augment.m_type, augment.m_valaue));
		    }
		    else
		    {
			    btn.enable(false);
				TextControl.setText(btn.getMc().getChildByTree("textMc.textDt"), string.Empty);
		    }
		}
	}

	// テキスト設定
	protected override void setLabel()
	{
		base.setLabel();

		string str				= MessageManager.getInstance().getMessage(1998);
		// The attention text uses the fixed per-slot cost of 500, converted to full-width digits,
		// in place of the /price/ placeholder.
		str						= str.Replace("/price/", ZnUtils.str2zenkaku(500.ToString()));

		TextControl.setIdText(_previewMc.getChildByTree("captionTextMc.textDt"), 1997, false, true);
		TextControl.setIdText(_previewMc.getChildByTree("deleteItemMc.titleMc.textDt"), 1999, false, true);
		TextControl.setIdText(_previewMc.getChildByTree("deleteItemMc.goldNumSetMc.textDt"), 2003, false, true);
		TextControl.setText(_previewMc.getChildByTree("deleteItemMc.attentionTextMc.textDt"), str);
	}

	// トップバー戻るボタンテキストの更新
	private void setTopbarBackButtontext()
	{
		if(null != _selectItem)
		{
			_cbTopbarBackBtn(6);
		}
		else
		{
			_cbTopbarBackBtn(3);
		}
	}

	// 合成費用テキストの更新
	private void setPriceText()
	{
		int num					= 0;
		for(int i=0; i<3; ++i)
		{
			int deletFlg		= _deletIndex[i];
			if(deletFlg == 1)
			{
				num++;
			}
		}
		// The decide button is enabled only when at least one slot is ticked. The list clip plays
		// "in" only if it is currently stopped, so repeated toggles don't restart it.
		_bDecideEnable			= (num > 0);
		_decideBtn.enable(_bDecideEnable);
		if(_bDecideEnable)
		{
			TextControl.setIdText(_previewMc.getChildByTree("captionTextMc.textDt"), 1991, false, true);
			if(_listMc.currentLabel == "stop")
			{
				ZnUtils.playLabel(_listMc, "in");
			}
		}
		else
		{
			TextControl.setIdText(_previewMc.getChildByTree("captionTextMc.textDt"), 1997, false, true);
			ZnUtils.StopLabel(_listMc, "stop");
		}

		// For example, two ticked slots give a price of 1000. When that exceeds the user's gold,
		// the amount is prefixed with a red colour tag.
		_price				= 500 * num;

		string colorBefore		= string.Empty;
		if(_price > ProfileSystem.m_profileUser.m_gold)
		{
			colorBefore					= TextControl.createColorTag(0xFF0000u);
		}
		string text				= colorBefore + ZnUtils.str2zenkaku(_price.ToString() + "G");
		TextControl.setText(_previewMc.getChildByTree("deleteItemMc.goldNumSetMc.numDt"), text);
	}

	// 削除情報をリセット
	private void resetPriceResult()
	{
		for(int i=0; i<3; ++i)
		{
			_deletIndex[i]		= 0;
		}
	}

	// 対象装備選択クリック
	override protected void cbDecideButton(ButtonBase btn, AsPoint pos)
	{
		// Does nothing when no slot is ticked.
		if(_price <= 0)
		{
			return;
		}

		_decideBtn.enable(false);

		// ゴールド足りてるかチェック
		if(ProfileSystem.m_profileUser.m_gold - _price >= 0)
		{
			_bDecide		= true;
			_bChancel		= false;
			_bNotGold		= false;
		}
		else
		{
			_bChancel		= false;
			_bDecide		= false;
			_bNotGold		= true;
		}

		// For mounted equipment, a confirmation message id is set for the caller to show.
		if(_selectItem.m_bMount)
		{
			_checkMessageID	= 2018;
		}
		else
		{
			_checkMessageID	= -1;
		}

		setPreviewEnable(false);
		setEnable(false);
		// In both the enough-gold and not-enough-gold cases the window ends here; the flags tell
		// the caller which outcome applies.
		setPhase(PHASE_END);
	}

	// 削除ボタンクリック
	private void cbDeleteButton(ButtonBase btn, AsPoint pos)
	{
		// Toggles between 0 and 1, then recomputes the price before flipping the slot's check icon
		// to match.
		_deletIndex[btn.m_id]	= (_deletIndex[btn.m_id] == 0 ? 1 : 0);
		setPriceText();

	    bool flg				= (btn.getMc().getChildByName("checkIcon") as MovieClip).visible;
	    (btn.getMc().getChildByName("checkIcon") as MovieClip).visible = !flg;
	}

	// タブボタンクリック
	override protected void cbTabButton(ButtonBase btn, AsPoint pos)
	{
		base.cbTabButton(btn, pos);
		// Changing tab drops the ticked slots and the selection and returns to base selection.
		resetPriceResult();
		setPriceText();
		setPhase(PHASE_BASE_SELECT);
	}

	// スクロールビュータッチ処理
	override protected void cbTouch(ScrollViewItemBase item)
	{
		EquipSynthesisScrollItem tmpItem	= item as EquipSynthesisScrollItem;
		tmpItem.touchEnd();
		if(tmpItem.m_bTouchOk)
		{
			// Every accepted touch clears the ticked slots, whichever branch follows.
			resetPriceResult();
			setPriceText();
			// There are three cases. Tapping an item that cannot be selected drops the current
			// selection while deciding. Tapping the selected item again deselects it. Tapping any
			// other item during base selection or deciding selects it.
			if(!tmpItem.m_bSelectOk)
			{
				if(_phase == PHASE_DECIDE)
				{
					if(null != _selectItem)
					{
						_selectItem.resetSelect();
					}
					setPhase(PHASE_BASE_SELECT);
				}
			}
			else if((null != _selectItem)&&(_selectItem == tmpItem))
			{
				_selectItem.resetSelect();
				_scrollView.checkEquipSelect(-1);
				setPhase(PHASE_BASE_SELECT);
			}
			else if((_phase == PHASE_BASE_SELECT)||(_phase == PHASE_DECIDE))
			{
				if(null != _selectItem)
				{
					_selectItem.resetSelect();
				}
				_selectItem			= tmpItem;
                _selectEquip		= _selectItem.m_equipData;
				_selectItem.setSelectIcon(true);
				setPreviewEnable(true);
				setAgument();
				setPhase(PHASE_DECIDE);
			}
			setTopbarBackButtontext();
		}
	}

	// 装備詳細を開く
	override protected void cbDetailOpen(ProfileEquip equip)
	{
		base.cbDetailOpen(equip);
		setPreviewEnable(false);
	}

	// 装備リスト設定枠バスへの参照
	override protected MovieClip m_itemListSetMc { get { return _baseMc.getChildByTree("windowSetMc.itemListSetMc") as MovieClip; } }
}
