/*
 * Builds several team-screen UI pieces from movie clip resources: a status bar for a viewed
 * player's profile, a formation power gauge, a treasure box with a tap-prompt icon, and a
 * scrolling quest detail window. Each owner drives its object by calling control() once per frame,
 * which polls the clip's current frame label or the phase and reacts when it changes. Button
 * presses are forwarded to callbacks the caller supplies. Buttons are registered with the
 * ButtonManager singleton, and release() tears down child objects, unregisters buttons and
 * detaches the clips from their parents.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using UnityEngine;

//自分TOP_プレイヤー
public class TeamOtherStatusBar {
	/// <summary>
	/// Frame labels in the bar's base clip; open() stops on one of them depending on whether the
	/// profile shown belongs to the current user.
	/// </summary>
	private const string	_LABEL_HOME_MY = "my";
	private const string	_LABEL_HOME_OTHER	= "other";


	private DeviceState _deviceState;
	private	StatusLvCounter	_lvCounter;
	private StatusUserName _userName;
	private	PngImageLoader	_icon;

	private ButtonBase	_backBtn;
	private	ButtonBase	_battleBtn;
	private	ButtonBase	_prevBtn;
	private	ButtonBase	_nextBtn;
	private ZnCallback.DefaultCallback	_cbBackBtn	= null;
	private	ZnCallback.DefaultCallback	_cbBattleFunc	= null;
	private	ZnCallback.DefaultCallback	_cbPrevFunc	= null;
	private	ZnCallback.DefaultCallback	_cbNextFunc	= null;
	private	bool	_bInit	= false;

	private	pumpkin.display.MovieClip _baseMc;

	//常に開いた状態にして使うプレイヤーステータス
	//デバイス・戦力はこの時点では取得できないので表示しない
	public TeamOtherStatusBar(pumpkin.display.DisplayObjectContainer parent, TeamOtherPlayerProfile playerProfile, ZnCallback.DefaultCallback cbBack, ZnCallback.DefaultCallback cbBattleFunc, ZnCallback.DefaultCallback cbPrevFunc, ZnCallback.DefaultCallback cbNextFunc)
	{
		// The bar is added to the parent before open() fills it in, so open() can look up its
		// child clips by name.
		_baseMc = ResourceManager.getInstance().createResource("othersStatusBarMc", "UserInterface/UI_Function.swf");
		parent.addChild(_baseMc);

		_cbBackBtn		= cbBack;
		_cbBattleFunc	= cbBattleFunc;
		_cbPrevFunc		= cbPrevFunc;
		_cbNextFunc		= cbNextFunc;
		
		// bMine is true when the profile's inquiry id equals the signed-in user's, which selects
		// the "my" layout and message 2162 instead of 2161.
		open(playerProfile.m_otherName, playerProfile.m_otherLv, playerProfile.m_otherIconId, playerProfile.m_otherInquiryId == ProfileSystem.getInstance().m_inquiryId);
	}

	/// <summary>
	/// Every field is null-checked before release and nulled after, so calling release() a second
	/// time does nothing harmful.
	/// </summary>
	public void release() {
		if (_lvCounter != null) {
			_lvCounter.release();
		}
		_lvCounter = null;

		if (_userName != null) {
			_userName.release();
		}
		_userName = null;
		
		if (_deviceState != null) {
			_deviceState.release();
		}

		_deviceState = null;
		if(_icon != null)
		{
			_icon.release();
		}
		_icon = null;

		if (_backBtn != null) {
			ButtonManager.getInstance().delButton(_backBtn);
		}
		_backBtn = null;

		if (_battleBtn != null) {
			ButtonManager.getInstance().delButton(_battleBtn);
		}
		_battleBtn = null;

		if (_prevBtn != null) {
			ButtonManager.getInstance().delButton(_prevBtn);
		}
		_prevBtn = null;

		if (_nextBtn != null) {
			ButtonManager.getInstance().delButton(_nextBtn);
		}
		_nextBtn = null;
		

		if (_baseMc != null && _baseMc.parent != null) {
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
		
		_cbBackBtn	= null;
		_cbBattleFunc	= null;
	}

	public void control() {
	}

	/// <summary>
	/// The null checks let this run before open() has created the buttons or after release() has
	/// cleared them.
	/// </summary>
	public void enable(bool bEnable) {
		if (_backBtn != null) {
			_backBtn.enable(bEnable);
		}
		if (_battleBtn != null) {
			_battleBtn.enable(bEnable);
		}
		if (_prevBtn != null) {
			_prevBtn.enable(bEnable);
		}
		if (_nextBtn != null) {
			_nextBtn.enable(bEnable);
		}
	}

	/// <summary>
	/// The button fields are kept, so unpausing can add the same four objects back. There are no
	/// null checks here, so call this only between open() and release().
	/// </summary>
	public void pauseButton(bool bPause) {
		if (bPause) {
			ButtonManager.getInstance().delButton(_backBtn, false);
			ButtonManager.getInstance().delButton(_battleBtn, false);
			ButtonManager.getInstance().delButton(_prevBtn, false);
			ButtonManager.getInstance().delButton(_nextBtn, false);
		}
		else {
			ButtonManager.getInstance().addButton(_backBtn, 0, false);
			ButtonManager.getInstance().addButton(_battleBtn, 0, false);
			ButtonManager.getInstance().addButton(_prevBtn, 0, false);
			ButtonManager.getInstance().addButton(_nextBtn, 0, false);
		}
	}

	//ステータスパネルを開く
	private void open(string name, int lv, int charaIconId, bool bMine)
	{
		pumpkin.display.MovieClip mc = _baseMc;
		
		ZnUtils.StopLabel( mc, (bMine ? _LABEL_HOME_MY : _LABEL_HOME_OTHER) );

		string buffer = string.Empty;

		if ( bMine )	{	buffer = MessageManager.getInstance().getMessage(2162);	}
		else			{	buffer = MessageManager.getInstance().getMessage(2161);	}

		// 文言情報
		TextControl.setText(mc.getChildByTree("textMc.textDt"), buffer, false, true);

		pumpkin.display.MovieClip myLvLayNull = mc.getChildByName("myLvLayNull") as pumpkin.display.MovieClip;
		// The counter is created only when the placeholder clip exists and no counter exists yet.
		// The user name below follows the same guard.
		if(myLvLayNull != null && _lvCounter == null) {
			_lvCounter = new StatusLvCounter(myLvLayNull, lv);
		}
		
		pumpkin.display.MovieClip imageNameLayNull = mc.getChildByName("myNameNull") as pumpkin.display.MovieClip;
		if(imageNameLayNull != null && _userName == null){
			_userName	= new StatusUserName(imageNameLayNull, name);
		}

		// The icon container is masked by maskMc with bilinear filtering, so the loaded PNG is
		// clipped to the mask's shape.
		mc.getChildByTree("imageIconBtn.maskMc").setMaskTextureFilterMode(FilterMode.Bilinear);
		mc.getChildByTree("imageIconBtn.iconNull").setMask(mc.getChildByTree("imageIconBtn.maskMc"));
		CharacterIconBase icon = CharacterIconTable.GetCharacterIcon(charaIconId);
		// The image path joins the big-icon folder with the file name that the icon table gives
		// for charaIconId.
		_icon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + icon.m_fileName);
		pumpkin.display.DisplayObjectContainer iconNull = mc.getChildByTree("imageIconBtn.iconNull") as pumpkin.display.DisplayObjectContainer;
		iconNull.addChild(_icon);

		_backBtn = ButtonManager.getInstance().createButton( mc.getChildByName("returnBtn"), new ZnCallback.ButtonCallback(cbBackButton) );
		TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), 2160, false, true);
		_battleBtn = ButtonManager.getInstance().createButton( mc.getChildByName("battleBtn"), new ZnCallback.ButtonCallback(_cbBattleButton) );
		
		_prevBtn = ButtonManager.getInstance().createButton( mc.getChildByName("arrowLBtn"), new ZnCallback.ButtonCallback(_cbPrevButton) );
		_nextBtn = ButtonManager.getInstance().createButton( mc.getChildByName("arrowRBtn"), new ZnCallback.ButtonCallback(_cbNextButton) );
		ProfileTeamInfo team = ProfileSystem.m_profileUser.m_team;
		// The arrows are hidden only when m_aGotoPlayInquiryId holds exactly one entry. With zero
		// or several entries they stay visible.
		if(team.m_aGotoPlayInquiryId.Count == 1){
			//矢印を非表示
			_prevBtn.visible(false);
			_nextBtn.visible(false);
		}
	}
	
	private	void	cbBackButton(ButtonBase btn, AsPoint pos)
	{
		// All four buttons are disabled before the callback runs, so a second tap during the
		// transition cannot fire another action. The caller must re-enable them through
		// enable(true).
		enable(false);
		_cbBackBtn.Invoke();
	}

	private	void	_cbBattleButton(ButtonBase btn, AsPoint pos)
	{
		enable(false);
		_cbBattleFunc.Invoke();
	}

	private	void	_cbPrevButton(ButtonBase btn, AsPoint pos)
	{
		enable(false);
		_cbPrevFunc.Invoke();
	}
	
	private	void	_cbNextButton(ButtonBase btn, AsPoint pos)
	{
		enable(false);
		_cbNextFunc.Invoke();
	}
	

}
//パーティ正面用戦力ゲージ
public class TeamStatusParadePower : StatusParadePower {
	/// <summary>
	/// Starting the power at 0 and animating from 0 to 0 makes the gauge begin empty until
	/// updateMonsterList is called.
	/// </summary>
	public TeamStatusParadePower(pumpkin.display.DisplayObjectContainer parent, AsPoint pos)
	:
	base(parent, pos){
		m_bFormation = true;
		_pow = 0;
		_updateFrameAnim(0, 0);
	}
	
	/// <summary>
	/// Sums _getPower over the list and animates the gauge from the previously stored total to the
	/// new one. For example, a previous total of 1200 and monsters worth 500 and 800 animate 1200
	/// to 1300. An empty list animates to 0. Elements that are not ProfileMonster make the foreach
	/// cast throw.
	/// </summary>
	public void updateMonsterList(System.Collections.ArrayList aMonster){
		int newPow = 0;
		foreach(ProfileMonster m in aMonster){
			newPow += _getPower(m);
		}
		_updateFrameAnim(_pow, newPow);
		_pow = newPow;
	}

}

public class TeamTreasureBox : IDepthObject
{
	/// <summary>
	/// Frame labels of the box clip. control() watches for entry into seOpen and seItem to play
	/// sounds, and into "in" to dismiss the tap prompt.
	/// </summary>
	private const	string	_LABEL_STOP			= "stop";
	private const	string	_LABEL_IN			= "in";
	private const	string	_LABEL_SE_OPEN		= "seOpen";
	private const	string	_LABEL_SE_GET		= "seItem";
	private const	string	_LABEL_STAY			= "stay";
	private const	string	_LABEL_CLOSE		= "close";
	private const	string	_LABEL_CLOSE_STAY	= "stay2";
	private const	string	_LABEL_OUT			= "out";
	private const	string	_LABEL_END			= "end";
		
	public const	string	RESOURCE_PATH		= "item/tresureBox.swf";

	public const	int	SE_TAP			= 17;
	public const	int	SE_OPEN			= 25;
	public const	int	SE_ITEM_GET		= 29;
	public const	int	SE_GOLD_GET		= 136;

	private	MovieClip	_mc;
	private	string		_label;
	/// <summary>
	/// -1 means no sound is played when the clip reaches the seItem label.
	/// </summary>
	private	int			_getSe;
	private	DepthField	_depthField;
	
	private	TeamTreasureBoxTouchIcon	_touchIcon;
	
	public TeamTreasureBox()
	{
		_getSe		= -1;

		_mc		= ResourceManager.getInstance().createResource("tresureBoxBlueMc", RESOURCE_PATH);
	}

	public	int	m_getSe		{	get { return _getSe; }		set { _getSe	= value; }	}
	/// <summary>
	/// m_bOpen holds only while the clip sits on "stay". m_bEnd also counts "stay2", the label
	/// reached after closing.
	/// </summary>
	public	bool	m_bOpen		{	get { return _label == _LABEL_STAY; }	}
	public	bool	m_bEnd		{	get { return _label == _LABEL_END || _label == _LABEL_CLOSE_STAY;	}	}

	#region IDepthObject
	public virtual MovieClip getMc() {
		return _mc;
	}

	public virtual float getDepth() {
		// While waiting on "stop" or when finished, the box sorts by its y position. During any
		// other animation it reports 9999 instead of a y-based depth.
		return _label == _LABEL_STOP || m_bEnd ? _mc.y : 9999f;
	}
	#endregion

	public DepthField m_depthField	{	get { return _depthField; }		set { _depthField	= value; }	}
	public void release() {
		if (_touchIcon != null) {
			_touchIcon.release();
		}
		_touchIcon = null;
		_depthField	= null;
		
		ZnUtils.removeParent(_mc);
		_mc		= null;
	}

	/// <summary>
	/// The touch icon is advanced first and released as soon as it reports its end. _label
	/// remembers the last label seen, so each sound fires once per entry into its label rather than
	/// every frame. _draw needs m_depthField to be set before the first call.
	/// </summary>
	public void control() {
		if (_touchIcon != null) {
			_touchIcon.control();
			if (_touchIcon.m_bEnd) {
				_touchIcon.release();
				_touchIcon = null;
			}
		}

		string	curLabel	= _mc.currentLabel;
		if(curLabel != _label) {
			_label	= curLabel;
			
			if(curLabel == _LABEL_SE_OPEN)
				AsSoundManager.getInstance().playSe(SE_OPEN, 1, 2, 0);
			if (curLabel == _LABEL_SE_GET && _getSe != -1) {
				AsSoundManager.getInstance().playSe(_getSe, 1f, 2, 0);
			}
			if (_touchIcon != null && curLabel == _LABEL_IN) {
				_touchIcon.close();
			}
		}
		
		_draw();
	}
	
	private void _draw() {
		// The box is scaled uniformly according to its y position through the depth field, so its
		// size follows its height on screen.
		float	sc	= _depthField.calcDepthScale(_mc.y);
		_mc.scaleX	= sc;
		_mc.scaleY	= sc;
	}
	
	public void setParent(pumpkin.display.DisplayObjectContainer parent) {
		parent.addChild(_mc);
	}
	public void setPosition(AsPoint pos) {
		_mc.x	= pos.x;
		_mc.y	= pos.y;
	}
	
	public bool hitTestPoint(float xx, float yy) {
		if (AScomp.hitTestPoint(_mc, xx, yy))
		{
			return true;
		}
		if (_touchIcon != null && _touchIcon.hitTestPoint(xx, yy)) {
			return true;
		}
		
		return	false;
	}
	
	/// <summary>
	/// The item image goes into itemMc before "in" plays, so it is already present during the
	/// opening animation.
	/// </summary>
	public void openBox(pumpkin.display.DisplayObject itemImage) {
		MovieClip itemMc	= _mc.getChildByName("itemMc") as MovieClip;
		itemMc.addChild(itemImage);
		
		ZnUtils.playLabel(_mc, _LABEL_IN);
	}
	public void closeBox() {
		ZnUtils.playLabel(_mc, _LABEL_CLOSE);
	}
	public void vanishBox() {
		ZnUtils.playLabel(_mc, _LABEL_OUT);
	}
	public void openedBox() {
		ZnUtils.playLabel(_mc, _LABEL_END);
	}
	/// <summary>
	/// The prompt icon is placed at the box's position in the box's own parent, so setParent must
	/// have been called first.
	/// </summary>
	public void waitBox() {
		ZnUtils.playLabel(_mc, _LABEL_STOP);
		
		//宝箱のアイコンをタップ促進用に
		_touchIcon = new TeamTreasureBoxTouchIcon(_mc.x, _mc.y);
		_touchIcon.setParent(_mc.parent);
	}
}

public class TeamTreasureBoxTouchIcon

{
	private const	string	_LABEL_STOP		= "stop";
	private const	string	_LABEL_IN		= "in";
	private const	string	_LABEL_LOOP		= "loop";
	private const	string	_LABEL_STAY		= "stay";
	private const	string	_LABEL_OUT		= "out";
	private const	string	_LABEL_END		= "end";
	
	private	MovieClip	_mc;
	private	string		_label;
	private	bool		_bEnd;
	
	/// <summary>
	/// The icon starts playing its "in" animation as soon as it is built.
	/// </summary>
	public TeamTreasureBoxTouchIcon(float xx, float yy) {
		_mc		= ResourceManager.getInstance().createResource("treasureBoxIconMc", TeamTreasureBox.RESOURCE_PATH);
		_mc.x	= xx;
		_mc.y	= yy;
		
		ZnUtils.playLabel(_mc, _LABEL_IN);
		_bEnd	= false;
	}
	
	public bool m_bEnd	{	get { return _bEnd; }		}
	
	public void release() {
		ZnUtils.removeParent(_mc);
		_mc		= null;
	}

	/// <summary>
	/// The null check covers calls made after release(). _bEnd flips once, when the clip first
	/// reaches "end", and the owning box then releases the icon.
	/// </summary>
	public void control() {
		if(_mc == null)
			return;

		string	curLabel	= _mc.currentLabel;
		if(curLabel != _label) {
			_label	= curLabel;
			
			if(_label == _LABEL_END)
				_bEnd	= true;
		}
		
		// Moving the icon to the last child index every frame keeps it drawn above anything added
		// to the same parent later.
		_mc.parent.setChildIndex(_mc, _mc.parent.numChildren-1);

	}
	
	public void setParent(pumpkin.display.DisplayObjectContainer parent) {
		parent.addChild(_mc);
	}
	
	/// <summary>
	/// Playing "out" is skipped when the clip is already on "out" or "end", so repeated calls don't
	/// restart the animation.
	/// </summary>
	public void close() {
		if(_mc != null && (_mc.currentLabel != _LABEL_OUT) && (_mc.currentLabel != _LABEL_END))
			ZnUtils.playLabel(_mc, _LABEL_OUT);
	}
	
	public bool hitTestPoint(float xx, float yy) {
		if (AScomp.hitTestPoint(_mc, xx, yy))
		{
			return true;
		}

		return	false;
	}
}
//パーティ：募集：クエスト成功条件・達成状況  

public class TeamQuestDetailWindow : ScrollViewBase  {
	
	/// <summary>
	/// Phases run NONE, IN, STAY, OUT, END in that order. Only IN, STAY and OUT have entry and
	/// per-frame handlers.
	/// </summary>
	private const int	_PHASE_NONE		= 0;
	private const int	_PHASE_IN		= 1;
	private const int	_PHASE_STAY		= 2;
	private const int	_PHASE_OUT		= 3;
	private const int	_PHASE_END		= 4;

	private	int		_phase;

	private	MovieClip	_windowMc;
	private	InStayOutClip	_windowIsoc;
	private ButtonBase _backBtn;
	private	AndroidBackKey		_backkey;

	/// <summary>
	/// The close button starts disabled and is enabled only on reaching STAY. It is also registered
	/// with the Android back key helper.
	/// </summary>
	public TeamQuestDetailWindow(DisplayObjectContainer parent)
	{
		_windowMc		= ResourceManager.getInstance().createResource("questDetailMc", "Team/UI_team.swf");
		parent.addChild(_windowMc);
		_windowIsoc = new InStayOutClip(_windowMc);
		
		construct(_windowMc.getChildByTree("windowMc.listMc"));
		

		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode(FilterMode.Bilinear);
		
		_backBtn = new ButtonBase(_windowMc.getChildByTree("windowMc.cancelBtn"), this._cbCloseBtn);
		ButtonManager.getInstance().addButton(_backBtn, 0);
		TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), 10, false, true);
		
		_backBtn.enable(false);
		_backkey	= new AndroidBackKey(this);
		_backkey.addBackKeyButton(_backBtn);
	}

	/// <summary>
	/// True once the out animation has finished; the owner can then call release().
	/// </summary>
	public bool		m_bClosed	{	get { return _phase == _PHASE_END;	}		}

	#region ScrollViewBase
	
	/// <summary>
	/// The window clip is detached first, then the animation helper, button and back key are
	/// released, and base.release() runs last.
	/// </summary>
	public override void release() {
		ZnUtils.removeParent(_windowMc);
		_windowMc = null;
		
		if (_windowIsoc != null) {
			_windowIsoc.release();
			_windowIsoc = null;
		}
		
		if (_backBtn != null) {
			ButtonManager.getInstance().delButton(_backBtn);
			_backBtn = null;
		}
		
		if ( _backkey	!= null )	{
			_backkey.release();
		}
		_backkey	= null;
		
		base.release();
	}

	#endregion

	/// <summary>
	/// The content is filled in before the in animation starts, so the window slides in already
	/// populated.
	/// </summary>
	public void open(ProfileTeamQuest profQuest, TeamQuestInfo questInfo, ProfileTeamQuestManager questMgr) {
		_setQuest(profQuest, questInfo, questMgr);
		_step(_PHASE_IN);
	}
	/// <summary>
	/// The close button is disabled before "out" starts, so further taps during the exit cannot
	/// call close() again.
	/// </summary>
	public void close() {
		_backBtn.enable(false);
		_step(_PHASE_OUT);
	}
	
	/// <summary>
	/// Requests for the current phase are ignored, so each entry handler runs once per phase
	/// change. END has no handler; it only makes m_bClosed true.
	/// </summary>
	private void _step(int phase) {
		if (_phase != phase) {
			_phase = phase;
			
			switch(phase) {
			case _PHASE_IN:		_stepIn();		break;
			case _PHASE_STAY:	_stepStay();	break;
			case _PHASE_OUT:	_stepOut();		break;
			}
		}
	}
	/// <summary>
	/// Polls the current phase: IN moves to STAY once the in animation stays, and OUT moves to END
	/// once the out animation ends. base.control() runs after the phase logic.
	/// </summary>
	public override void control() {
		switch(_phase) {
		case _PHASE_IN:		_controlIn();		break;
		case _PHASE_STAY:	_controlStay();		break;
		case _PHASE_OUT:	_controlOut();		break;
		}
		
		base.control();
	}
	private void _stepIn() {
		_windowIsoc.startIn(null, false);

	}
	private void _controlIn() {
		if (_windowIsoc.m_bStay) {
			_step(_PHASE_STAY);
		}
	}
	private void _stepStay() {
		_backBtn.enable(true);
	}
	private void _controlStay() {
	}
	private	void	_stepOut()	{
		_windowIsoc.startOut(null, false);

	}
	private	void	_controlOut()	{
		if (_windowIsoc.m_bEnd) {
			_step(_PHASE_END);
		}
	}

	private void _setQuest(ProfileTeamQuest profQuest, TeamQuestInfo questInfo, ProfileTeamQuestManager questMgr) {
		// With a missing quest, the window keeps the clip's default contents but can still be
		// opened and closed.
		if (profQuest == null || questInfo == null) {
			return;
		}
		
		// クリア状態(左上に置いてあるエンブレムです）
		MovieClip clearMc = _windowMc.getChildByTree("windowMc.clearMc") as MovieClip;
		clearMc.visible = questInfo.m_bClear;
		
		// クエストタイトル
		MovieClip descMc = _windowMc.getChildByTree("windowMc.questTitleMc") as MovieClip;
		ZnUtils.StopLabel(descMc.getChildByName("iconMc"), profQuest.m_iconType);
		
		TextControl.setText(descMc.getChildByTree("titleMc.textDt"), 
			TeamUtils.getQuestMessage(questInfo.m_name, profQuest.m_targetType, questInfo, questMgr),
			false, true);

		// Centers the title from its source width. For example, srcWidth 400 and width 300 give x
		// = 50.
		descMc.x = (descMc.srcWidth - descMc.width) * 0.5f;
		
		// 説明
		TextControl.setText(_windowMc.getChildByTree("windowMc.textMc.textDt"), 
			TeamUtils.getQuestMessage(profQuest.m_explanation, profQuest.m_targetType, questInfo, questMgr),
			false, true);
		_adjustPosition(_windowMc.getChildByTree("windowMc.textMc") as DisplayObjectContainer,
						_windowMc.getChildByTree("windowMc.textMc.textDt"));
		
		// 経験値（報酬）
		TextControl.setIdText(_windowMc.getChildByTree("windowMc.rewardExpMc.titleDt"), 2151);
		// The experience value is formatted into message 2152 and then converted by str2zenkaku
		// before display.
		string	exp = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(2152), questInfo.m_exp));
		TextControl.setText(_windowMc.getChildByTree("windowMc.rewardExpMc.textDt"), exp, false, true);

		
		System.Collections.ArrayList	aMemberNameId	= questInfo.m_aJoinMemberNameId;
		// An empty member list shows message 2318 instead of rows. Otherwise each id becomes one
		// row, and only the first row gets the 2314 header text.
		if ( aMemberNameId.Count == 0 ) {
			TextControl.setIdText(_windowMc.getChildByTree("windowMc.noTextMc.textDt"), 2318);
		}
		else {
			bool	bFirst	= true;
			foreach ( int alterId in aMemberNameId ) {
				_addItem(_createItem(alterId, questInfo, bFirst));
				bFirst = false;
			}
		}
	}
	
	//説明文章の幅に合わせてMCを移動する
	private void _adjustPosition(DisplayObjectContainer textMc, DisplayObject textDt){
		// Shifts the container by half the difference between the text width and its own width.
		// For example, x 100, container width 200 and text width 260 give x = 130.
		float width = textDt.width - textMc.width;
		float posX = textMc.x + width / 2.0f;
		textMc.x = posX;
	}
	
	// リスト追加
	private ScrollViewItem _createItem(int alterId, TeamQuestInfo questInfo, bool bFirst) {
		MovieClip mc = ResourceManager.getInstance().createResource("questDetailBtnMc", "Team/UI_team.swf");
		
		if (bFirst) {
			TextControl.setIdText(mc.getChildByTree("textMc.textDt"), 2314);
		}
		
		// The member name is looked up from the user's team by alter id, and the MVP icon shows
		// only when questInfo.isMvp returns true for that id.
		string name = ProfileSystem.m_profileUser.m_team.getMemberNameFromAlterId(alterId);
		TextControl.setText(mc.getChildByTree("textMc.nameDt"), name, false, true);
		(mc.getChildByName("mvpIconMc")).visible = questInfo.isMvp(alterId);
		
		return new ScrollViewItem(mc);
	}
	
	/// <summary>
	/// Clicking the close button runs the same close path as calling close() directly.
	/// </summary>
	protected	void	_cbCloseBtn(ButtonBase btn, AsPoint pos)	{
		close();
	}

}
