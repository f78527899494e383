/*
 * Builds one scroll-list row per MVP. The base class calls _afterLoad, which creates the row clip,
 * fills in the MVP name and the owner's title and name, and registers a detail button. Pressing
 * that button inside the list mask opens a caption window for this MVP. The next mouse-up anywhere
 * closes the caption and removes its input callback.
 */
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class TeamMvpScrollItem : ScrollViewItemBase
{
	private float _mcHeight;
	private MovieClip _itemMc;
	private List<TeamMvpInfoDetail> _aSubjectList;
	private ButtonManager _buttonManager;
	private ButtonBase _detailBtn;
	private DisplayObject _dispMask;
	private TeamMvpPopupCaptionWindow _popupCaptionWindow;
	private TeamMvpParam _mvpParm;

	public TeamMvpParam m_mvpParm
	{
		get
		{
			return _mvpParm;
		}
	}

	public TeamMvpScrollItem(ButtonManager buttonManager, float mcHeight, TeamMvpParam mvpParm,
	                         List<TeamMvpInfoDetail> aSubjectList, DisplayObject dispMask) : base(new MovieClip())
	{
		// The constructor only stores its arguments; all display objects are created in
		// _afterLoad.
		_buttonManager = buttonManager;
		_mcHeight = mcHeight;
		_mvpParm = mvpParm;
		_aSubjectList = aSubjectList;
		_dispMask = dispMask;
	}

	public override void release()
	{
		if (_detailBtn != null) {
			_buttonManager.delButton(_detailBtn, true);
			_detailBtn.release();
			_detailBtn = null;
		}

		if (_popupCaptionWindow != null) {
			_popupCaptionWindow.release();
			_popupCaptionWindow = null;
		}

		_buttonManager = null;
		base.release();
	}

	protected override void _afterLoad()
	{
		_itemMc = ResourceManager.getInstance().createResource("questMVPBtnMc", "Team/UI_team.swf");
		_mc.addChild(_itemMc);
		TextControl.setText(_itemMc.getChildByTree("titleMc.textDt"), _mvpParm.m_name);

		// Index of the first subject whose id matches this MVP, or -1 when no one holds it.
		int ownedIndex = _searchMvpOwnedPearson(_mvpParm, _aSubjectList);
		_setNameText(ownedIndex, _aSubjectList);

		_detailBtn = new ButtonBase(_itemMc.getChildByName("DetailBtn"), null, null, null,
		                            new ZnCallback.ButtonCallback(_cbDetailBtnDown));
		_detailBtn.m_bSe = false;
		_buttonManager.addButton(_detailBtn, 0, false);

		base._afterLoad();
	}

	protected override bool _touch()
	{
		return false;
	}

	protected override bool _longTouch()
	{
		return false;
	}

	protected override bool _touchDown()
	{
		return false;
	}

	public void touchEnd()
	{
		_touchEnd(this);
	}

	/// <summary>
	/// Every row reports the same height, measured once from the template clip by the caption.
	/// </summary>
	protected override float _getScrollSize()
	{
		return _mcHeight;
	}

	private int _searchMvpOwnedPearson(TeamMvpParam mvp, List<TeamMvpInfoDetail> aMvpOwned)
	{
		for (int count = 0; count < aMvpOwned.Count; count++) {
			if (mvp.m_id == aMvpOwned[count].m_id) {
				return count;
			}
		}
		return -1;
	}

	private void _setNameText(int ownedIndex, List<TeamMvpInfoDetail> aMvpInfo)
	{
		// There are three outcomes: no holder shows message 2282; a holder without a name shows
		// message 2283 in grey 0x808080; otherwise the name is shown, plus the title when the
		// title id resolves.
		if (ownedIndex == -1) {
			TextControl.setIdText(_itemMc.getChildByTree("nameMc.noNameDt"), 2282);
		}
		else if (_aSubjectList[ownedIndex].m_userName == null || aMvpInfo[ownedIndex].m_userName.Equals(string.Empty))
		{
			string noName = TextControl.createColorTag(0x808080) + MessageManager.getInstance().getMessage(2283);
			TextControl.setText(_itemMc.getChildByTree("nameMc.noNameDt"), noName);
		}
		else {
			TitleInfo titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(aMvpInfo[ownedIndex].m_userTitleId);

			if (titleInfo != null) {
				TextControl.setText(_itemMc.getChildByTree("nameMc.titleDt"), titleInfo.m_title);
			}

			TextControl.setText(_itemMc.getChildByTree("nameMc.nameDt"), aMvpInfo[ownedIndex].m_userName);
		}
	}

	private void _cbDetailBtnDown(ButtonBase btn, AsPoint pos)
	{
		// The mask bounds are compared in stage coordinates, so presses on rows scrolled outside
		// the visible area are ignored.
		Rectangle rect = _dispMask.getBounds(_dispMask.stage);
		if (!rect.contains(pos.x, pos.y)) {
			// mask範囲外の場合は反応しない
			return;
		}
		// １つのみ表示
		if (_popupCaptionWindow == null) {
			InputManager.getInstance().addMouseCallback(this, _buttonManager.m_inputLevel, null, null, _cbMouseUp);
			_popupCaptionWindow = new TeamMvpPopupCaptionWindow(ProcessMain.getInstance().getPriority(ProcessMain.PRIORITY_TYPE.CAPTION),
			                                                    this, _detailBtn.getMc());
		}
	}

	private bool _cbMouseUp(CEvent e)
	{
		// Returning false here is the value handed back to the InputManager callback.
		if (_popupCaptionWindow != null) {
			_popupCaptionWindow.release();
			_popupCaptionWindow = null;
		}
		InputManager.getInstance().delMouseCallback(this);
		return false;
	}
}
