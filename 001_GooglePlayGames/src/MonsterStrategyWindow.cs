/*
 * Builds a popup for picking a monster's strategy: one check-button per strategy id, with the
 * current one pre-checked and the last tapped id kept in `_selectId`. Pressing a button's details
 * area opens a `MonsterStrategyWindowDetail` panel, and releasing anywhere removes it, so the
 * panel shows only while held. The detail panel loads its UI resource on demand and builds itself
 * once that resource is ready. It then places itself beside the pressed button.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

public class MonsterStrategyWindow : WindowSelectSingleWindowBase {
	/// <summary>
	/// Stays -1 until a button callback fires, so readers of `m_selectId` can tell "no choice made"
	/// from a real id.
	/// </summary>
	protected int						_selectId;
	private MonsterStrategyWindowDetail	_strategyWindowDetail;

	// *********************************************************************
	//	コンストラクタ
	// *********************************************************************
	public MonsterStrategyWindow(DisplayObjectContainer parent, int strategyId) {
		_selectId = -1;

		var btnList = new System.Collections.Generic.List<WindowSelectButtonBase>();
		// Button order follows `A_STRATEGY_ID`, and that order must match the "Btn1".."BtnN" movie
		// clips that `setStrategyIcon` and `_cbMouseDown` index by position.
		foreach (var id in MonsterCommon.A_STRATEGY_ID) {
			var button = new WindowSelectButtonSelect(
				MessageManager.getInstance().getMessage(MonsterCommon.A_STRATEGY_MSG_ID[id]),
				new IntCallback(_cbSelect), id);
			button.m_bCheck = (id == strategyId);
			btnList.Add(button);
		}

		// 作戦画面作成
		_changeSymbolName = "OperationsSelectWinMc";
		// The base `construct` must run before `setStrategyIcon`, because `_mc` and its button
		// clips only exist afterwards.
		construct( parent, MessageManager.getInstance().getMessage(688), new System.Collections.ArrayList() , btnList );

		setStrategyIcon(btnList);

		// タップ処理登録
		InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbMouseUp, _cbMouseDown);
	}

	// *********************************************************************
	//	プロパティ
	// *********************************************************************
	public int m_selectId{ get { return _selectId; } }

	// *********************************************************************
	//	イベント
	// *********************************************************************
	protected void _cbSelect(int retId) {
		_selectId = retId;
	}

	// *********************************************************************
	//	public function
	// *********************************************************************
	public override void release() {
		// The mouse callback is removed first so no press or release can open or touch a detail
		// panel while teardown is in progress.
		InputManager.getInstance().delMouseCallback(this);

		if (_strategyWindowDetail != null) {
			_strategyWindowDetail.release();
		}
		_strategyWindowDetail = null;
		base.release();
	}

	// *********************************************************************
	//	操作アイコン設定
	// *********************************************************************
	void setStrategyIcon(System.Collections.Generic.List<WindowSelectButtonBase> btnList) {
		// The count is fixed at six rather than taken from `btnList.Count`, so the list must hold
		// at least six entries; each icon is stopped on the label for the id its button carries.
		for (int ii=0; ii<6; ++ii) {
			var button = btnList[ii] as WindowSelectButtonSelect;
			var strategyMc = _mc.getChildByTree("WindowMc.Btn" + (ii + 1)) as MovieClip;
			ZnUtils.StopLabel(strategyMc.getChildByTree("iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[button.m_selectId]);
		}
	}

	// *********************************************************************
	//	タップ時処理
	// *********************************************************************
	bool	_cbMouseDown(CEvent e) {
		var pt = InputManager.getInstance().getPoint();
		// Only the first details button under the touch point counts; any open panel is released
		// before a new one replaces it, so at most one exists at a time.
		for (int ii=0; ii<MonsterCommon.A_STRATEGY_ID.Length; ++ii) {
			var detailBtnMc = _mc.getChildByTree("WindowMc.Btn" + (ii + 1) + ".DetailsBtnMc") as MovieClip;
			if (detailBtnMc != null &&
				AScomp.hitTestPoint(detailBtnMc, pt.x, pt.y)) {
				if (_strategyWindowDetail != null) {
					_strategyWindowDetail.release();
				}
				_strategyWindowDetail = new MonsterStrategyWindowDetail(_parent, MonsterCommon.A_STRATEGY_ID[ii], detailBtnMc);
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Closing on every release, wherever it happens, is what makes the detail panel a
	/// press-and-hold preview.
	/// </summary>
	bool	_cbMouseUp(CEvent e) {
		if (_strategyWindowDetail != null) {
			_strategyWindowDetail.release();
		}
		_strategyWindowDetail = null;
		return false;
	}
}

/// <summary>
/// Popup showing one strategy's name and description, built from "abilityWindowMc" in the status UI
/// resource and optionally positioned against a reference object.
/// </summary>
class MonsterStrategyWindowDetail {
	private MovieClip		_mc;
	private DisplayObjectContainer	_parent;
	private int				_strategyId;
	private DisplayObject	_mcPosCorrection;

	public MonsterStrategyWindowDetail(DisplayObjectContainer parent, int strategyId, DisplayObject mcPosCorrection = null) {
		_parent			= parent;
		_strategyId		= strategyId;
		_mcPosCorrection = mcPosCorrection;

		// If the resource is not loaded yet, creation is deferred to the load callback, so `_mc`
		// stays null until then.
		if (!ResourceManager.getInstance().isLoaded("UserInterface/UI_Status.swf")) {
			ResourceManager.getInstance().load("UserInterface/UI_Status.swf", _cbLoaded);
		} else {
			_createWindow();
		}
	}

	public MovieClip	m_mc				{ get { return _mc; } }

	void	_cbLoaded(ResourceManager.IResourceLoader loader) {
		_createWindow();
	}

	void	_createWindow() {
		// `release` nulls `_parent`, so a load that finishes after the panel was released creates
		// nothing here.
		if (_parent == null) {
			return;
		}

		_mc = ResourceManager.getInstance().createResource("abilityWindowMc", "UserInterface/UI_Status.swf");
		_parent.addChild(_mc);
		TextControl.setIdText(_mc.getChildByTree("TypeTextMc.textDt"),		59, false, true);

		TextControl.setIdText(_mc.getChildByTree("NameTextMc.textDt"),		MonsterCommon.A_STRATEGY_MSG_ID[_strategyId], false, true);
		TextControl.setIdText(_mc.getChildByTree("DetailsTextMc.textDt"),	MonsterCommon.A_STRATEGY_DETAIL_MSG_ID[_strategyId], false, true);

		// 表示座標調整
		if (_mcPosCorrection != null) {
			var pos = new AsPoint();
			// The panel sits to the left of the reference object and is clamped to 0. Example: tx
			// 300, width 200 gives x 100; tx 150 gives -50, clamped to 0.
			pos.x = _mcPosCorrection.getFullMatrix().tx - _mc.width;
			if (pos.x < 0.0f) {
				pos.x = 0.0f;
			}
			// Vertically centres the panel on the reference object. Example: ty 400, object height
			// 40, panel height 120 gives 400 + 20 - 60 = 360.
			pos.y = _mcPosCorrection.getFullMatrix().ty + _mcPosCorrection.height / 2 - _mc.height / 2;
			if (pos.y < 0.0f) {
				pos.y = 0.0f;
			}
			setPos(pos);
		}
	}

	/// <summary>
	/// Removing `_mc` from its parent and nulling `_parent` also cancels any creation still pending
	/// on the load callback.
	/// </summary>
	public void release() {
		ZnUtils.removeParent(_mc);
		_mc = null;
		_mcPosCorrection = null;

		_parent = null;
	}

	public void setPos(AsPoint pos) {
		_mc.x = pos.x;
		_mc.y = pos.y;
	}
}
