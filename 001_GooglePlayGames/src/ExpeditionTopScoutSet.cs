//--------------------------------------------------------------------------
//	説明	探検情報付き発見方法ボタン
//--------------------------------------------------------------------------
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 発見ボタンセット
/// </summary>
public class ExpeditionTopScoutSet:Sprite {
	//--------------------------------------------------------------------------
	//	変数
	//--------------------------------------------------------------------------
	private int _selectId;
	/// <summary>
	/// A value of -1 means no monster info request is pending.
	/// </summary>
	private int _selectMonsterInfoId;

	private MovieClip _mc;

	private ExpeditionInfoParam _expeditionInfo;

	private List<ButtonBase> _aButton;
	
	private bool _bTutorial;
	
	/// <summary>
	/// The tutorial arrow is created once and kept for later tutorial updates.
	/// </summary>
	private MovieClip _mcExpeditionArrow;
	
	//--------------------------------------------------------------------------
	//	セッター/ゲッター
	//--------------------------------------------------------------------------
	public int m_selectId {get{return _selectId;}}
	public int m_selectMonsterInfoId {get{return _selectMonsterInfoId;}}
	/// <summary>
	/// This returns both selections to their "none" values.
	/// </summary>
	public void resetSelect () {
		_selectId = ExpeditionProcess.SELECT_SCOUT_NON;
		_selectMonsterInfoId = -1;
	}

	public ExpeditionInfoParam m_expeditionInfo {get{return _expeditionInfo;}}
	/// <summary>
	/// Setting the flag reapplies the tutorial button rule at once.
	/// </summary>
	public bool m_bTutorial {set{_bTutorial = value; _updateButton();}}

	//--------------------------------------------------------------------------
	//	クラス定義	
	//--------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ExpeditionTopScoutSet (DisplayObjectContainer parent, ExpeditionInfoParam expeditionInfoParam) {
		// The list must exist before _createButton adds to it.
		_aButton = new List<ButtonBase>();
		
		resetSelect();
		_expeditionInfo = expeditionInfoParam;
		
		// 親追加
		parent.addChild(this);
		
		string scoutTitle = string.Empty;
		
		// 探検の種類
		switch (_expeditionInfo.m_id) {
		// The gold set creates probabilityBtn first, so in _aButton scout01Btn is at index 1 and
		// scout02Btn at index 2. The gem set has no probability button, so its scout buttons are
		// at indexes 0 and 1.
		case 2:
			// ゴールド探検
			_mc = ResourceManager.getInstance().createResource("ScoutSetAMc", "Expedition/UI_Expedition.swf");
			
			// 無料期間
			if (ProfileSystem.getInstance().m_profileExpedition.m_bFree) {
				// When the free run is active, the clip is stopped on its "onceFree" frame.
				ZnUtils.StopLabel(_mc, "onceFree");
			}

			TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("infoMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1434), expeditionInfoParam.m_price));
			((DisplayObjectContainer)_mc).getChildByTree("infoMc.iconGold").visible = false;

			// 発生アイテム
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("probabilityBtn.textMc.textDt"), 1432);
			_createButton(((DisplayObjectContainer)_mc).getChildByName("probabilityBtn") as MovieClip, _cbMonsterInformation);
			
			// コクーン発見
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("scout01Btn.textMc.textDt"), 1427);
			// 発見モンスター数
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("scout02Btn.textMc.textDt"), 1428);
			//	スキル発見
			scoutTitle = MessageManager.getInstance().getMessage(1419);

			// The coupon display is filled at construction time, and again when the gem shop
			// closes.
			_updateCoupon();
			break;
		case 1:
			// ジェム探検
			_mc = ResourceManager.getInstance().createResource("ScoutSetBMc", "Expedition/UI_Expedition.swf");
			TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("infoMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1433), expeditionInfoParam.m_price));
			((DisplayObjectContainer)_mc).getChildByTree("infoMc.iconJem").visible = false;
			
			// コクーン発見
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("scout01Btn.textMc.textDt"), 1429);
			// 発見モンスター数
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("scout02Btn.textMc.textDt"), 1430);
			//	トレイト発見
			scoutTitle = MessageManager.getInstance().getMessage(1418);
			break;
		}
		
		// Only id 2 and id 1 set the title; any other id leaves it empty.
		TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("titleMc.textDt"), scoutTitle);
		
		// ボタン
		_createButton(((DisplayObjectContainer)_mc).getChildByName("scout01Btn") as MovieClip, _cbScout);	
		_createButton(((DisplayObjectContainer)_mc).getChildByName("scout02Btn") as MovieClip, _cbScoutRepeat);	
		
		// 表示
		base.addChild(_mc);
		
		// The listener refreshes the coupon display when the gem shop closes. release removes it.
		ProcessMain.getInstance().addEventListener("APPEVENT_GEMSHOP_CLOSE", _cbGemshopClose);
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release () {
		// The listener is removed first so no refresh runs against a released clip.
		ProcessMain.getInstance().removeEventListener("APPEVENT_GEMSHOP_CLOSE", _cbGemshopClose);
		
		foreach(var button in _aButton) {
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton.Clear();
		
		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

	//----------------------------------------
	//	コールバック
	//----------------------------------------
	/// <summary>
	/// 探検開始
	/// </summary>
	private void _cbScout (ButtonBase btn, AsPoint pos) {
		// These are polled by ExpeditionTop.control and cleared through resetSelect.
		_selectId = ExpeditionProcess.SELECT_SCOUT_ONE;
	}

	/// <summary>
	/// 探検開始
	/// </summary>
	private void _cbScoutRepeat (ButtonBase btn, AsPoint pos) {
		_selectId = ExpeditionProcess.SELECT_SCOUT_REPEAT;
	}

	/// <summary>
	/// モンスター情報
	/// </summary>
	private void _cbMonsterInformation (ButtonBase btn, AsPoint pos) {
		// The expedition id is stored as the monster info request.
		_selectMonsterInfoId = _expeditionInfo.m_id;
	}

	/// <summary>
	/// ボタン作成
	/// </summary>
	private void _createButton (MovieClip mc, ZnCallback.ButtonCallback func) {
		// Each button is registered with ButtonManager at level 0 and stored so that enable and
		// release can reach it.
		ButtonBase btn = new ButtonBase(mc, func);
		ButtonManager.getInstance().addButton(btn, 0);
		
		_aButton.Add(btn);
	}

	/// <summary>
	/// 使用可能化
	/// </summary>
	public void enable (bool sw) {
		foreach(var btn in _aButton) {
			btn.enable(sw);
		}

		// The tutorial rule is reapplied after the plain enable, so it overrides it.
		_updateButton();
	}

	private void _updateButton () {
		// In a tutorial every button is disabled. The gold set then enables only _aButton[1], its
		// scout01Btn, because index 0 is the probability button.
		if (_bTutorial) {
			foreach(var btn in _aButton) {
				btn.enable(false);
			}
			if (_expeditionInfo.m_id == 2) {
				var btn = _aButton[1];
				btn.enable(true);
				
				// The arrow is created once, stopped on "down", and added beside the button in the
				// button's parent.
				if (_mcExpeditionArrow == null) {
					_mcExpeditionArrow = ResourceManager.getInstance().createResource("directionArrowMc", "Event/howToWindow.swf");
					
					ZnUtils.StopLabel(_mcExpeditionArrow, "down");
					ZnUtils.playLabel(((DisplayObjectContainer)_mcExpeditionArrow).getChildByName("arrowAnimMc"), "in");
					
					btn.movie.parent.addChild(_mcExpeditionArrow);
					// The arrow sits at the button's top centre: a button at x 200 with width 120
					// places it at 260.
					_mcExpeditionArrow.x = btn.movie.x + btn.movie.width * 0.5f;
					_mcExpeditionArrow.y = btn.movie.y;
				}
			}
		}
	}

	//------------------------------
	//	ショップから戻った
	//------------------------------
	private void _cbGemshopClose (CEvent e) {
		_updateCoupon();
	}
	
	private void _updateCoupon () {
		// coupon
		if (_expeditionInfo.m_id == 2) {
			// The day check runs before the coupon flags are read.
			ProfileSystem.getInstance().m_profileExpedition.checkNexyDay();
			MovieClip couponMc = ((DisplayObjectContainer)_mc).getChildByName("ticketCountMc") as MovieClip;
			
			ZnUtils.StopLabel(couponMc, ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "normal" : "disable");
			// The ticket counter uses "normal" when a coupon is in use and "disable" otherwise. It
			// is visible if a coupon is in use or at least one ticket is held.
			couponMc.visible = ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon || (ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0);
			
			TextControl.setText(couponMc.getChildByTree("textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1425), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon));
			
			MovieClip ssGetIconMc = ((DisplayObjectContainer)_mc).getChildByName("ssGetIconMc") as MovieClip;
			// The icon is shown only when m_campaignId is 1, and only if the clip contains it.
			if (ssGetIconMc != null) {
				ssGetIconMc.visible = ProfileSystem.getInstance().m_profileExpedition.m_campaignId == 1;
			}
			
			// While the free run is active, scout01Btn's icon is left as it is. scout02Btn's icon
			// always follows the coupon flag.
			if(!ProfileSystem.getInstance().m_profileExpedition.m_bFree) {
				ZnUtils.StopLabel(((DisplayObjectContainer)_mc).getChildByTree("scout01Btn.iconMc"), ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "useTicket" : "normal");
			}
			ZnUtils.StopLabel(((DisplayObjectContainer)_mc).getChildByTree("scout02Btn.iconMc"), ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "useTicket" : "normal");
		}
	}
}
