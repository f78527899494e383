/*
 * Shows a detail window for one owned equipment item: its icon, rank, name with augment level,
 * class, sex restriction, description, nonzero stats, special skill and synthesis effects. The
 * window's resource loads asynchronously, so open() only records the request, and the load
 * callback replays it once the clip exists. Opening and closing run through an in/stay/out
 * animation, and the buttons stay disabled until the window is shown. Button presses are not
 * pushed to the owner: they set a select id that the owner polls through m_selectId. The close
 * button instead plays the out animation and then calls the optional close callback.
 */
using System.Collections.Generic;
using pumpkin.display;

public class EquipItemDetail
{
	public const string RESOURCE_PATH = "UserInterface/UI_EquipItemDetail.swf";

	/// <summary>
	/// Virtual, so a subclass can build a different symbol from the same resource file;
	/// _createResourceAfter is the matching hook that runs right after the base build.
	/// </summary>
	protected virtual string RESOURCE_LABEL
	{
		get { return "equipItemDetailMc"; }
	}

	private pumpkin.display.DisplayObjectContainer _parent;
	private bool _bEquipIcon;
	private bool _bFitting;
	
	private bool _bLoaded;
	private bool _bOpen;
	private ProfileEquip _openProfEquip;
	
	
	private List<pumpkin.display.MovieClip> _aNormalMc;
	private List<pumpkin.display.MovieClip> _aSynthesisMc;
	private List<pumpkin.display.MovieClip> _aNewIconMc;
	
	
	protected pumpkin.display.MovieClip _baseMc;
	protected InStayOutClip _isoMc;
	private ItemIcon _icon;
	
	private ProfileEquip _selectEquip;
	
	private ButtonBase _closeBtn;
	private ButtonBase _fittingBtn;
	private ButtonBase _buyBtn;

	private bool _bNewIcon;
	private int _selectId;
	private bool _bDisplayEquipIcon;
	private ZnCallback.DefaultCallback _cbClose;
	
	public EquipItemDetail (pumpkin.display.DisplayObjectContainer parent, bool bNewIcon = false, bool bFitting = false, bool bEquipIcon = false, ZnCallback.DefaultCallback cbClose = null)
	{
		
	
		_bNewIcon = bNewIcon;
		_cbClose = cbClose;
		_bEquipIcon = bEquipIcon;
		_bFitting = bFitting;
		
		_parent = parent;
		_bLoaded = false;
		
		// The load finishes later through _cbLoaded; until then _baseMc, _isoMc and every button
		// field are null.
		ResourceManager.getInstance ().load (RESOURCE_PATH, _cbLoaded);
		
	}
	
	private void _cbLoaded (ResourceManager.IResourceLoader loader)
	{
		// release() nulls _parent, so a load that finishes after release builds nothing.
		if (_parent == null) {
			return;
		}
		
		_bLoaded = true;
		_createResource ();
		_createResourceAfter();
		
		
		// Replays an open() that arrived before loading finished, using the equipment it stored.
		if (_bOpen) {
			_open (_openProfEquip);
		}
	}
	
	protected virtual void _createResourceAfter() {
	}
	
	private void _createResource ()
	{
		_baseMc = ResourceManager.getInstance ().createResource (RESOURCE_LABEL, RESOURCE_PATH);
		_parent.addChild (_baseMc);


		_isoMc = new InStayOutClip (_baseMc, false);
		
		_bDisplayEquipIcon = _bEquipIcon;

		_aNormalMc = new List<MovieClip> ()
		{ _baseMc.getChildByTree("windowSetMc.equipEffectText1Mc") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.equipEffectText2Mc") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.equipEffectText3Mc") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.equipEffectText4Mc") as MovieClip
		};
		
		_aSynthesisMc = new List<MovieClip> ()
		{ _baseMc.getChildByTree("windowSetMc.synthesisEffectText1Mc") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.synthesisEffectText2Mc") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.synthesisEffectText3Mc") as MovieClip
		};
		
		_aNewIconMc = new List<MovieClip> ()
		{ _baseMc.getChildByTree("windowSetMc.newIcon1") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.newIcon2") as MovieClip
		, _baseMc.getChildByTree("windowSetMc.newIcon3") as MovieClip
		};
		
		// Without fitting, only the close button is live and the try and buy clips are hidden;
		// with fitting, the close clip is hidden and try and buy become buttons, and those lookups
		// are not null-checked, so the clip must contain all three.
		if (!_bFitting) {
			if(_baseMc.getChildByTree("windowSetMc.closeBtn") != null) {
				_closeBtn = ButtonManager.getInstance ().createButton (_baseMc.getChildByTree ("windowSetMc.closeBtn"),
					cbSystemButton);
				TextControl.setIdText (_baseMc.getChildByTree ("windowSetMc.closeBtn.textMc.textDt"), 10);
			}
			
			if(_baseMc.getChildByTree("windowSetMc.TryBtn") != null) {
				_baseMc.getChildByTree ("windowSetMc.TryBtn").visible = false;
			}
			if(_baseMc.getChildByTree("windowSetMc.BuyBtn") != null) {
				_baseMc.getChildByTree ("windowSetMc.BuyBtn").visible = false;
			}
		} else {
			_baseMc.getChildByTree ("windowSetMc.closeBtn").visible = false;
			
			_fittingBtn = ButtonManager.getInstance ().createButton (_baseMc.getChildByTree ("windowSetMc.TryBtn"),
				cbSystemButton);
			TextControl.setIdText (_baseMc.getChildByTree ("windowSetMc.TryBtn.textMc.textDt"), 1976);
			
			_buyBtn = ButtonManager.getInstance ().createButton (_baseMc.getChildByTree ("windowSetMc.BuyBtn"),
				cbSystemButton);
			TextControl.setIdText (_baseMc.getChildByTree ("windowSetMc.BuyBtn.textMc.textDt"), 558);

		}
		// Buttons start disabled; _open or cbStartIn enables them once the window is shown.
		systemEnableButton (false);
		
		setLabel ();
	}
	
	public virtual void release ()
	{
		ButtonManager.getInstance ().delButton (_closeBtn, true);
		
		if (_aNormalMc != null) {
			_aNormalMc.Clear ();
		}
		if (_aSynthesisMc != null) {
			_aSynthesisMc.Clear ();
		}
		if (_aNewIconMc != null) {
			_aNewIconMc.Clear ();
		}
		
		
		if (_icon != null) {
			_icon.Release ();
		}
		
		_icon = null;
		
		
		if (_isoMc != null) {
			_isoMc.release ();
		}
		
		_isoMc = null;
		
		
		if (_baseMc != null && _baseMc.parent != null) {
			_baseMc.parent.removeChild (_baseMc);
		}
		
		_baseMc = null;
		
		
		_parent = null;
		_openProfEquip = null;
	}
	
	public void open (ProfileEquip profEquip)
	{
		// Stored even before loading so _cbLoaded can open it later; close() clears it again.
		_openProfEquip = profEquip;
		_bOpen = true;
		
		if (_bLoaded) {
			_open (_openProfEquip);
		}
	}
	
	private void _open (ProfileEquip profEquip)
	{
		// Reopening with the same equipment reference skips rebuilding the icon and texts; only a
		// different reference refreshes them.
		if (_selectEquip == null || _selectEquip != profEquip) {
			_selectEquip = profEquip;
			setParameter ();
			setEffectParameter();
		}
		
		// Clears any earlier button result so the owner's poll does not read a stale choice.
		_selectId = -1;
		
		// The labels "stop" and "end" mean the window is off screen, so the in animation plays and
		// cbStartIn enables the buttons; in any other state the window is already showing and the
		// buttons are enabled at once.
		if (_isoMc.m_mc.currentLabel == "stop" || _isoMc.m_mc.currentLabel == "end") {
			_isoMc.startIn (cbStartIn, false);
		} else {
			systemEnableButton (true);
		}
	}
	
	public void close (InStayOutClip.EndCallback cbClose = null)
	{
		// The out animation starts only from the stay state; otherwise close() just drops the
		// pending open request, which also keeps _cbLoaded from opening the window later.
		if (_isoMc != null && _isoMc.m_bStay) {
			systemEnableButton (false);

			_selectId = -1;
			_isoMc.startOut (cbClose, true);
		}
		
		_openProfEquip = null;
		_bOpen = false;
	}

	/// <summary>
	/// Values reported through m_selectId; -1 means nothing is selected. Callers poll this value
	/// instead of receiving a callback.
	/// </summary>
	public static int SELECT_BUTTON_CLOSE = 1;
	public static int SELECT_BUTTON_BACK = 2;
	public static int SELECT_BUTTON_FITTING = 3;
	public static int SELECT_BUTTON_BUY = 4;
	
	public void backButton ()
	{
		// Buttons are disabled so that no later press can overwrite the back result before the
		// owner reads it.
		systemEnableButton(false);
		_selectId = SELECT_BUTTON_BACK;
	}
	
	public bool m_bEnd {
		get {
			// Both report false until the resource has loaded and the animation clip exists.
			return (_isoMc == null) ? false : _isoMc.m_bEnd;
		}
	}
	
	public bool m_bStay {
		get {
			return (_isoMc == null) ? false : _isoMc.m_bStay;
		}
	}
	
	public int m_selectId {
		get {
			return _selectId;
		}
	}
	
	protected void setLabel ()
	{
		var _windowSetMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;
		TextControl.setIdText (_windowSetMc.getChildByTree ("equipEffectTitleMc.textDt"), 1973);
		TextControl.setIdText (_windowSetMc.getChildByTree ("equipSkillTitleMc.textDt"), 1974);
		TextControl.setIdText (_windowSetMc.getChildByTree ("synthesisEffectTitleMc.textDt"), 1975);
	}
	
	protected void setParameter ()
	{
		var _windowSetMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;
		(_windowSetMc.getChildByTree ("itemNull") as MovieClip).removeAllChildren ();
		
		// A new icon is built from the equipment spec each time the selection changes; the
		// container is emptied first so that only one icon shows.
		_icon = new ItemIcon (_selectEquip.m_equip.m_spec, 0);
		(_windowSetMc.getChildByTree ("itemNull") as MovieClip).addChild (_icon);
		
		_windowSetMc.getChildByTree ("itemKiraMc").visible = false;
		
		// An m_spType of -1 means no special skill; any other value shows itemKiraMc here and, in
		// setEffectParameter, the skill text.
		if (_selectEquip.m_equip.m_spType != -1) {
			_windowSetMc.getChildByTree ("itemKiraMc").visible = true;
		}
		
		(_windowSetMc.getChildByTree ("equipIcon") as MovieClip).visible = ProfileSystem.m_profileUser.equipMountCheck (_selectEquip.m_uniqueId) != null && _bDisplayEquipIcon;

		// The rank indexes EquipCommon.A_LABEL_RANK to pick one frame label for both the
		// background clip and the rank clip.
		ZnUtils.StopLabel (_windowSetMc.getChildByTree ("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_selectEquip.m_equip.m_rank]);
		ZnUtils.StopLabel (_windowSetMc.getChildByTree ("itemRankMc"), EquipCommon.A_LABEL_RANK[_selectEquip.m_equip.m_rank]);
		
		var strAugment = string.Empty;
		// Only a positive augment level adds a suffix: m_plus 3 passes "+3" through
		// ZnUtils.str2zenkaku and appends the result to the name, while 0 leaves the name bare.
		if (_selectEquip.m_plus > 0) {
			strAugment = ZnUtils.str2zenkaku ("+" + _selectEquip.m_plus);				
		}
		
		TextControl.setText (_windowSetMc.getChildByTree ("equipItemNameMc.textDt"), _selectEquip.m_equip.m_name + strAugment);
		
		var equipClass = EquipCommon.equipTypeName (_selectEquip.m_equip.m_type);
		TextControl.setText (_windowSetMc.getChildByTree ("itemClassTextMc.textDt"), equipClass);
		
		// With no sex rule, the sex clip and the limit text are hidden; otherwise the clip stops
		// on frame 1 for male and frame 2 in every other case.
		if (!_selectEquip.m_equip.m_bEquipRuleSex) {
			(_windowSetMc.getChildByTree ("itemLimitMc.sexMc") as MovieClip).visible = false;
			TextControl.setText (_windowSetMc.getChildByTree ("itemLimitMc.textDt"), string.Empty);
			
		} else {
			(_windowSetMc.getChildByTree ("itemLimitMc.sexMc") as MovieClip).visible = true;
			(_windowSetMc.getChildByTree ("itemLimitMc.sexMc") as MovieClip).gotoAndStop(_selectEquip.m_equip.m_bEquipRuleSexIsMale ? 1 : 2);
			TextControl.setIdText (_windowSetMc.getChildByTree ("itemLimitMc.textDt"), 1978);
		}
		
		TextControl.setText (_windowSetMc.getChildByTree ("exTextMc.textDt"), _selectEquip.m_equip.m_explanation);
	}
	
	private void setEffectParameter ()
	{
		var _windowSetMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;
		
		int cnt = 0;
		
		// Resetting first clears text left from the previous equipment, since the loops below
		// write only the slots they use.
		resetDetailText ();
		float[] statusValue = new float[8];
		statusValue = EquipCommon.getEquipParams (_selectEquip.m_equip);
		
		// Nonzero stats are packed into the text slots in order, skipping zeros: values {0, 5, 0,
		// -2, 0, 0, 0, 0} put stat 1 in slot 0 and stat 3 in slot 1, and the other slots stay
		// empty.
		for (int i = 0; i < 8; i++) {
			float val = statusValue [i];
			
			if (val != 0) {
				var mc = _aNormalMc [cnt];
				TextControl.setText (mc.getChildByName ("textDt"), EquipCommon.statusNameAndParam (i, val));
				
				cnt++;
			}
			
		}
		
		// Without a special skill, the skill name keeps the placeholder text that resetDetailText
		// set.
		if (_selectEquip.m_equip.m_spType != -1) {
			TextControl.setText (_windowSetMc.getChildByTree ("equipSkillNameMc.textDt"),
				EquipCommon.statusNameAndParamForSP (_selectEquip.m_equip.m_spType, _selectEquip.m_equip.m_spValue));
		}
		
		cnt = 0;
		// Augments fill the synthesis slots in list order; a null slot clip is skipped but still
		// advances the counter.
		foreach (ProfileEquipAugment augment in _selectEquip.m_aAugments) {
			var mc = _aSynthesisMc [cnt];
			if (mc != null) {
				TextControl.setText (mc.getChildByName ("textDt"),
					EquipCommon.statusNameAndParam (augment.m_type, augment.m_valaue));
				// The new icon marks only the last augment, and only when the window was created
				// with bNewIcon: with two augments it appears on newIcon2, because cnt 1 equals
				// Count - 1.
				if (_bNewIcon && _selectEquip.m_aAugments.Count - 1 == cnt) {
					var newIconMc = _aNewIconMc [cnt];
					newIconMc.visible = true;
				}
			}
			
			
			cnt++;
		}
	}
	
	private void resetDetailText ()
	{
		foreach (var mc in _aNormalMc) {
			TextControl.setText (mc.getChildByName ("textDt"), string.Empty);
		}
		// The skill name and every synthesis slot fall back to text id 1977, and all new icons are
		// hidden, so unused slots show that text instead of old values.
		TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.equipSkillNameMc.textDt"), 1977);
		
		foreach (var mc in _aSynthesisMc) {
			TextControl.setIdText (mc.getChildByName ("textDt"), 1977);
		}
		foreach (var mc in _aNewIconMc) {
			mc.visible = false;
		}
	}
	
	/// <summary>
	/// A button is null when the current mode does not build it, so only the buttons that exist are
	/// toggled.
	/// </summary>
	private void systemEnableButton (bool bEnable)
	{
		if (_closeBtn != null) {
			_closeBtn.enable (bEnable);
		}
		if (_fittingBtn != null) {
			_fittingBtn.enable (bEnable);
		}
		if (_buyBtn != null) {
			_buyBtn.enable (bEnable);
		}
	}
	
	protected virtual void cbStartIn (InStayOutClip iso)
	{
		systemEnableButton (true);
	}
	
	private void cbWindowClose (InStayOutClip iso)
	{
		if (_cbClose != null) {
			_cbClose ();
		}
	}
	
	private void cbSystemButton (ButtonBase btn, AsPoint pos)
	{
		// Disabling first keeps a second press from registering before the owner acts; the buttons
		// are enabled again only by a later open.
		systemEnableButton (false);
		
		if (btn == _closeBtn) {
			// The close button is deleted and the out animation plays; cbWindowClose then calls
			// the owner's close callback, and m_selectId stays -1.
			ButtonManager.getInstance ().delButton (_closeBtn, true);
			
			_selectId = -1;
			_isoMc.startOut (cbWindowClose, false);
		
		} else if (btn == _fittingBtn) {
			// 試着
			_selectId = SELECT_BUTTON_FITTING;
			
		} else if (btn == _buyBtn) {
			_selectId = SELECT_BUTTON_BUY;
			
		}
	}
}
