/*
 * Lets the player drag one of six strategy icons from the battle menu onto a live monster to
 * change that monster's strategy. The constructor builds the icons and a private stack of monster
 * layers under the focus parent. The host sends input through mouseDown, mouseMove and mouseUp,
 * and calls control every frame. mouseDown records each alive monster's display parent. mouseMove
 * moves monsters into high and low layers, fades the background and pauses. mouseUp or forceCancel
 * applies or drops the drag and puts every monster back under its recorded parent. Pause changes
 * are reported through the delegate given to the constructor.
 */
using System;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;

using UnityEngine;

public class BattleRingStrategy
{
	// public ------------------------------------------------------
	public bool m_bPauseChanged { get; private set; }
	public delegate void ChangePauseDelegate(bool bPause);


	// private ------------------------------------------------------
	private enum _MODE
	{
		NONE,
		ICON_DORAG,
	};
	/// <summary>
	/// Indexes into _monsterLayer; TYPE_MAX sizes that array to four slots.
	/// </summary>
	private enum _MONSTER_LAYER_TYPE
	{
		PARENT,
		PRIO_HIGH,
		PRIO_LOW,
		PRIO_FADE,

		TYPE_MAX,
	};

	private _MODE _mode;
	/// <summary>
	/// Icons in menu slot order: index i belongs to the child iconBtnMc(i+1).
	/// </summary>
	private List<BattleRingStrategyIcon> _aIcon;
	/// <summary>
	/// Monster currently under the dragged icon, or null; forceCancel zeroes its m_skyDrop.
	/// </summary>
	private BattleMonster _lastSearchMonster;
	/// <summary>
	/// Icon last found under the cursor; it keeps being dragged after the cursor leaves every icon,
	/// and it gets a distance bonus in _searchMouseOnIcon.
	/// </summary>
	private BattleRingStrategyIcon _lastHitIcon;

	private MovieClip _mc;
	private MovieClip _operationsShortcutMc;
	private DisplayObjectContainer _focusParent;

	private Sprite _battleParamSprField;
	private Sprite[] _monsterLayer = new Sprite[(int)_MONSTER_LAYER_TYPE.TYPE_MAX];
	/// <summary>
	/// Filled in mouseDown before mouseMove moves any monster to another parent, then restored and
	/// cleared by forceCancel.
	/// </summary>
	private Dictionary<BattleMonster, DisplayObjectContainer> _defaultParentList = new Dictionary<BattleMonster, DisplayObjectContainer>();
	private Fade _fade;
	/// <summary>
	/// Set only while the background is faded out, so forceCancel starts exactly one fade-in.
	/// </summary>
	private bool _bFade;

	private bool _bEnabled;
	private bool _bMenuOpened;
	/// <summary>
	/// Open state last chosen by the button or restored at construction; release saves it, and
	/// forceClose leaves it alone, so an automatic close is not stored.
	/// </summary>
	private bool _bManualOpened;
	private ButtonBase _openCloseButton;

	private ChangePauseDelegate _cbChangePauseDelegate;
	private bool _bPaused;



    // Konstruktor
	public BattleRingStrategy(
			MovieClip mc,
			DisplayObjectContainer dragParent,
			DisplayObjectContainer focusParent,
			Sprite battleParamSprField,
			ChangePauseDelegate cbChangePause)
	{
		// 戦術アイコンの位置決めに必要な三箇所
		this._mc = mc;
		// The children iconBtnMc1 to iconBtnMc6 are read from this clip below.
		this._operationsShortcutMc = mc.getChildByTree("commandAnim.operationsShortcutMc") as MovieClip;

		// ドロップ先レイヤ
		this._focusParent = focusParent;

		// 背景フェード制御に必要
		this._battleParamSprField = battleParamSprField;
		
		// ポーズ出来ない時や状態変化を教えてくれる
		this._cbChangePauseDelegate = cbChangePause;



		// モンスターレイヤ
		this._monsterLayer[0] = new Sprite();
		this._monsterLayer[1] = new Sprite();
		this._monsterLayer[2] = new Sprite();
		this._monsterLayer[3] = new Sprite();
		// In this order the fade layer is the parent's first child, then the low layer, then the
		// high layer, which is how the hovered monster is kept above the rest.
		this.m_monsLayerParent.addChild(this.m_monsLayerFade);	// モンスターレイヤ
		this.m_monsLayerParent.addChild(this.m_monsLayerLow);
		this.m_monsLayerParent.addChild(this.m_monsLayerHigh);
		this._focusParent.addChild(this.m_monsLayerParent);

		// 戦術適用時の周辺フェードレイヤ
		this._fade = new Fade(this.m_monsLayerFade, 0.5f);
		this._bFade = false;


		// 戦術アイコン
		this._aIcon = new List<BattleRingStrategyIcon>();

		// Strategy id for each slot: slot 1 gets id 1, slot 2 gets id 0, and so on. Each id must
		// be a valid index into MonsterCommon.A_STRATEGY_ICON_LABEL, because m_strategyId reads
		// labels from it.
		var aStrategyId = new int[]{
			1,
			0,
			3,
			4,
			5,
			2,
		};

		ZnUtils.StopLabel(this._mc, "stay");		// アイコンの表示位置を決定するため、stayを呼んで表示する
		for (int i = 0; i < aStrategyId.Length; ++i)
		{
			// All six icons are created inside this same container; only their positions differ.
			var iconBaseMc = this._operationsShortcutMc.getChildByName("iconBtnMc1") as DisplayObjectContainer;	// iconBtnMc1を見本として複製する

			var iconMcName = "iconBtnMc" + (i+1);
			// The origin of slot i+1 is taken in global coordinates while _mc is at "stay". The
			// icon maps it back into iconBtnMc1's local space.
			var globalPos = new AsPoint(this._operationsShortcutMc.getChildByName(iconMcName).localToGlobal((new AsPoint()).v));	// 見本から見た該当の戦術アイコンの位置を探してIconに伝える

			var icon = new BattleRingStrategyIcon(iconBaseMc, globalPos);
			icon.m_strategyId = aStrategyId[i];		// 複製する
			this._aIcon.Add(icon);
		}
		ZnUtils.StopLabel(this._mc, "stop");		// アイコンの表示位置を特定したのでとめる

		// 開閉ボタン
		this._openCloseButton = new ButtonBase(mc.getChildByTree("commandAnim.operationsDisplayBtn"),
				this._cbOpenCloseButtonClicked);
		// Created before m_bEnabled is set below, because that setter calls enable on this button.
		ButtonManager.getInstance().addButton(this._openCloseButton, 0);

		// Must come after the icons and the button exist, because the setter calls into both.
		this.m_bEnabled = false;		// 無効状態で開始

		// 開閉状態
		this._bMenuOpened = !SavedSetting.getInstance().m_bStrategyMenuOpened;		// 一回「開く」が呼ばれるのであらかじめ逆を入れておく
		this._switchOpenClose();		// 一回開いた状態を設定
		this._bManualOpened = this._bMenuOpened;

	}
	// Destroy
	public void release()
	{
		// 閉じるの禁止
		this.forceCancel();

		// 開閉状態
		SavedSetting.getInstance().m_bStrategyMenuOpened = this._bManualOpened;

		// 開閉ボタン
		if (this._openCloseButton != null) {
			ButtonManager.getInstance().delButton(this._openCloseButton, true);
		}
		this._openCloseButton = null;

		// 戦術アイコン
		this._aIcon.ForEach(val =>
		{
			val.release();
		});
		this._aIcon.Clear();
		
		// モンスターレイヤ
		for (int i = this._monsterLayer.Length-1; 0 <= i; --i) {
			if (this._monsterLayer[i] != null && this._monsterLayer[i].parent != null) {
				this._monsterLayer[i].parent.removeChild(this._monsterLayer[i]);
			}
			this._monsterLayer[i] = null;
		}

		// ポーズしてよい時の変更を通知するやつ
		this._cbChangePauseDelegate = null;

		// Sprナントカ
		this._battleParamSprField = null;
		// めざすドロップ先
		this._focusParent = null;

		this._operationsShortcutMc = null;
	}


	// プレイ時の操作
	public bool mouseMove(CreatureManager cm)
	{
		// 一つもアイコンを表示していない場合や作業中でない
		if (this._mode == _MODE.NONE) return false;

		// どのアイコンの上にカーソルが来ているか調べる
		var hitIconList = new List<BattleRingStrategyIcon>();
		this._aIcon.ForEach(icon =>
		{
			// Tests the icon's rest rectangle, not where it is drawn, so a dragged icon counts as
			// hit only when the cursor is back over its slot.
			if (icon.mouseMove()) {
				hitIconList.Add(icon);
			}
		});
		var hitIcon = this._searchMouseOnIcon(hitIconList);
		if (hitIcon != null)	// 当たり判定でヒット
		{
			// カーソルが当たったら音鳴らす
			if (this._lastHitIcon != hitIcon) {
				// Plays only when the hovered icon changes, so resting on one icon does not repeat
				// the sound.
				AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
			}

			this._lastHitIcon = hitIcon;

			// 他のアイコンの状態を戻して、カーソルが当たったアイコンにオンカーソル状態を入れる
			this._aIcon.ForEach(icon =>
			{
				if (icon != this._lastHitIcon) {
					icon.playOnOutCursor(false);
				}
				if (icon.m_bPickuped) {
					// Moving the cursor back over any slot cancels a drag in progress.
					icon.forceCancel();
				}
			});
			this._lastHitIcon.playOnOutCursor(true);

			// カーソルが当たったアイコンを最前面へ移動
			this._lastHitIcon.doHighPriority();
		}
		else if (this._lastHitIcon != null)
		{
			// 最後にカーソルが当たっていたアイコンをカーソルのドラッグ先にする（ドロップするわけではない）
			if (!this._lastHitIcon.m_bPickuped)
			{
				// ドラッグ開始

				// 他のつかんでるアイコンをキャンセル
				this._aIcon.ForEach(icon =>
				{
					if (icon.m_bPickuped) {
						icon.forceCancel();
					}
				});

				// アイコンをカーソルにくっつける
				this._lastHitIcon.dragStart();
			}

			// モンスターレイヤをリセット（引いたら最前面へ、戻したら他レイヤへ）
			BattleMonster lastMonster = this._lastSearchMonster;
			if (lastMonster != null) {
				lastMonster.m_mcMons.m_skyDrop = 0.0f;
				lastMonster.m_mcMons.draw();
			}

			// 新しいモンスターを探す（ドロップ先）
			this._lastSearchMonster = cm.searchMouseOnMonster(this._lastHitIcon.m_catchGlobalPos, this._lastSearchMonster,
					false, false,
					false, false
			);

			// ドロップするモンスターが前と違ったらガイド表示関係を調整
			if (this._lastSearchMonster != lastMonster)
			{
				if (lastMonster != null) {
					lastMonster.openCloseStrategyGuide(false);
				}
				if (this._lastSearchMonster != null) {
					this._lastSearchMonster.openCloseStrategyGuide(true);
				}
			}
			else
			{
				// 選び直した場合はこのモンスターだけ最前面へ
				if (lastMonster != null) {
					// Same monster as before: its offset, zeroed above, is set back to
					// HIT_UP_LENGTH.
					lastMonster.m_mcMons.m_skyDrop = BattleRingStrategyIcon.HIT_UP_LENGTH;
					lastMonster.m_mcMons.draw();
				}
			}

			this._lastHitIcon.dragMove(this._lastSearchMonster);

			// モンスターレイヤのみ表示、背景フェードをしないと前後関係がごっちゃになる
			if (!this.m_bPaused) {
				this._fade.FadeOut(2, Fade.FadeType.Black);
				this._bFade = true;
			}
			this.m_bPaused = true;
		}


		// モンスターレイヤを初期化する
		{
			// Runs on every call past the mode check, including while hovering an icon, so the
			// layers follow the current target on each move.
			var cpySortList = new List<BattleMonster>();
			foreach (BattleMonster monster in cm.getAliveMonsters(0)) {
				cpySortList.Add(monster);
			}
			// SortにはComparisonが必要、ラムダ案配列でPosYをくれ
			cpySortList.Sort((a, b) => {
				if (a.m_posY == b.m_posY) {
					return 0;
				}
				return (a.m_posY < b.m_posY) ? -1 : 1;
			});

			// モンスターをもどす
			this.m_monsLayerHigh.removeAllChildren();
			this.m_monsLayerLow.removeAllChildren();
			cpySortList.ForEach(monster =>
			{
				// 上がってるモンスター
				if (this._lastSearchMonster == monster) {
					this.m_monsLayerHigh.addChild(monster.getMc());
					monster.m_mcMons.m_skyDrop = BattleRingStrategyIcon.HIT_UP_LENGTH;
				}
				else {
					// その他大勢
					this.m_monsLayerLow.addChild(monster.getMc());
					monster.m_mcMons.m_skyDrop = 0.0f;
				}
			});
		}

		// True tells the caller the move was handled here.
		return true;
	}

	public bool mouseDown(CreatureManager cm)
	{
		// Ignored while disabled, hidden or with the menu closed.
		if (!this.m_bEnabled || !this._bMenuOpened) return false;

		this._lastSearchMonster = null;

		// containsPointでアイコンがこのカーソル座標にあるか調べる
		var hitIconList = new List<BattleRingStrategyIcon>();
		this._aIcon.ForEach(icon =>
		{
			// Clears any drag left over before the new press is tested.
			icon.forceCancel();
			if (icon.mouseDown()) {
				hitIconList.Add(icon);
			}
		});
		this._lastHitIcon = this._searchMouseOnIcon(hitIconList);
		
		// 触ったらドロップ先を選ぶ
		if (this._lastHitIcon != null) {
			// Only a press on an icon enters drag mode.
			this._mode = _MODE.ICON_DORAG;
		}

		// モンスターの親子関係を記録、これから親子を変えるから、変更する前に全部
		this._defaultParentList.Clear();
		foreach (BattleMonster monster in cm.getAliveMonsters(0))
		{
			this._defaultParentList.Add(monster, monster.getMc().parent);
		}
		// Returns false even on a hit, so the press still reaches other handlers.
		return false;
	}
	public bool mouseUp(CreatureManager cm)
	{
		if (this._mode == _MODE.NONE) return false;

		// 指定したモンスターの上にドロップ
		if (this._lastHitIcon != null)
		{
			// A monster that died during the drag receives no strategy.
			if (this._lastSearchMonster != null && this._lastSearchMonster.m_bAlive)
			{
				var strategyId = this._lastHitIcon.m_strategyId;
				// 変更する
				this._lastSearchMonster.m_mcMons.m_skyDrop = 0.0f;		// 高くあがっている分を下に戻す
				this._lastSearchMonster.changeStrategy(strategyId);
				this._lastSearchMonster.decideStrategyGuide(strategyId);
				
				// 説明を半透明化(その後消える)
				this._lastSearchMonster.openCloseStrategyGuide(false);
				
				// Cleared so the forceCancel below does not touch this monster again.
				this._lastSearchMonster = null;
				AsSoundManager.getInstance().playSe(37, 1f, 2, 0);
			}
		}

		// なんかリセットして
		this._aIcon.ForEach(val =>
		{
			val.mouseUp();
			val.playOnOutCursor(false);
		});
		if (this._lastHitIcon != null) this._lastHitIcon.dragEnd();
		this.m_bPaused = false;
		this.forceCancel();

		return true;	// 戦術アイコンが押されたのでモンスター側に反応させない
	}

	/// <summary>
	/// Picks the hit icon nearest the pointer and returns null for an empty list. Example: the
	/// previous icon at 40 px scores 30 and beats another at 35, so hovering does not flip between
	/// close icons.
	/// </summary>
	private BattleRingStrategyIcon _searchMouseOnIcon(List<BattleRingStrategyIcon> hitIconList)
	{
		var mousePos = InputManager.getInstance().getPoint();
		BattleRingStrategyIcon minIcon = null;
		float minDist = Single.MaxValue;
		hitIconList.ForEach(icon =>
		{
			// カーソル位置とアイコン位置の距離を調べる
			float dist = mousePos.subtract(icon.m_globalPos).length;

			// 前回ヒットしたアイコンを優先する
			if (icon == this._lastHitIcon) dist *= 0.75f;

			// 距離が最小なら採用する
			if (dist < minDist)
			{
				minDist = dist;
				minIcon = icon;
			}
		});
		return minIcon;
	}

	/// <summary>
	/// ORs every icon without stopping early. It uses current on-stage bounds, so unlike the mouse
	/// handlers it follows a dragged icon.
	/// </summary>
	public bool hitTest()
	{
		bool bHit = false;
		this._aIcon.ForEach(val =>
		{
			bHit |= val.hitTest();
		});
		return bHit;
	}


	public void control()
	{
		// While dragging, the high and low layers copy the field sprite's position and scale, so
		// the moved monsters stay where they appeared on screen.
		if (this._mode != _MODE.NONE)
		{
			// Sprナントカに、つまりこのクラスを呼び出したクラスの位置に、モンスターを集める
			PosScale posScale = ZnUtils.transOrgPosScale(this._battleParamSprField, this.m_monsLayerParent);
			this.m_monsLayerHigh.x = this.m_monsLayerLow.x = posScale.pos.x;
			this.m_monsLayerHigh.y = this.m_monsLayerLow.y = posScale.pos.y;
			this.m_monsLayerHigh.scaleX = this.m_monsLayerLow.scaleX = posScale.scale;
			this.m_monsLayerHigh.scaleY = this.m_monsLayerLow.scaleY = posScale.scale;

			// 背景フェードは画面全部に出す
			Vector2 v2 = this.m_monsLayerFade.parent.globalToLocal(new Vector2(0.0f, 0.0f));
			this.m_monsLayerFade.x = v2.x;
			this.m_monsLayerFade.y = v2.y;
			this.m_monsLayerFade.scaleX = posScale.scale;
			this.m_monsLayerFade.scaleY = posScale.scale;
		}
		
		// Ticked outside drag mode too, so a fade-in started by forceCancel can finish.
		if (this._fade != null) {
			this._fade.Control();
		}
	}

	// 全ての激落ち君スーパー洗浄
	public void forceCancel()
	{
		// Each step checks or resets its own state, so calling this with nothing in progress
		// leaves everything as it was.
		this._mode = _MODE.NONE;

		// モンスターのカーソルに合わせて上がっているやつを押し戻す
		if (this._lastSearchMonster != null) {
			this._lastSearchMonster.m_mcMons.m_skyDrop = 0.0f;
		}

		// 背景をフェードさせていた
		if (this._bFade) {
			this._bFade = false;
			this._fade.FadeIn(2);
		}

		// モンスターを昇格させていた
		foreach (BattleMonster monster in this._defaultParentList.Keys)
		{
			// Only the parent was recorded, not the index among its siblings.
			this._defaultParentList[monster].addChild(monster.getMc());
		}
		this._defaultParentList.Clear();

		// 戦術アイコン
		this._aIcon.ForEach(val =>
		{
			val.forceCancel();
		});
		this.m_bPaused = false;
	}

	// 閉じるボタンが押された状態を指定
	public void forceClose()
	{
		// Does nothing when already closed, so it never reopens the menu.
		if (!this._bMenuOpened) {
			return;
		}

		this.forceCancel();

		this._switchOpenClose();
	}
	

	/// <summary>
	/// Hiding also disables; showing does not enable again. The getter is false once _mc is null.
	/// </summary>
	public bool m_bVisible {
		set {
			this._mc.visible = value;
			if (!this._mc.visible) {
				this.m_bEnabled = this._mc.visible;
			}
		}
		private get { return (this._mc != null && this._mc.visible == true); }
	}

	/// <summary>
	/// The effective value needs both _bEnabled and visibility. The setter passes that value to the
	/// icons and the button, so enabling while hidden leaves them disabled.
	/// </summary>
	public bool m_bEnabled {
		set {
			this._bEnabled = value;
			if (!this.m_bEnabled) this.forceCancel();

			// 戦術アイコン
			this._aIcon.ForEach(val =>
			{
				val.m_bEnabled = this.m_bEnabled;
			});

			// 開閉アイコン
			this._openCloseButton.enable(this.m_bEnabled);
		}
		private get { return (this._bEnabled && this.m_bVisible); }
	}
	/// <summary>
	/// Only a player click updates _bManualOpened.
	/// </summary>
	private void _cbOpenCloseButtonClicked(ButtonBase buttonbase, AsPoint pt) {
		this._switchOpenClose();
		this._bManualOpened = this._bMenuOpened;
	}
	private void _switchOpenClose()
	{
		this._bMenuOpened = !this._bMenuOpened;

		ZnUtils.playLabel(this._mc.getChildByTree("commandAnim.operationsBG"), this._bMenuOpened ? "in" : "out");
		ZnUtils.playLabel(this._operationsShortcutMc, this._bMenuOpened ? "in" : "out");
		TextControl.setIdText(this._mc.getChildByTree("commandAnim.operationsDisplayBtn.textMc.textDt"),
				this._bMenuOpened ? 2115 : 2114);
	}

	// 画面中央で運ぶんでいる戦術アイコンがあるか調べる
	private BattleRingStrategyIcon _findPickupedIcon()
	{
		BattleRingStrategyIcon resultIcon = null;

		this._aIcon.ForEach(icon =>
		{
			if (icon.m_bPickuped) resultIcon = icon;
		});

		return resultIcon;
	}

	// ポーズ出来ない時の処理
	public bool m_bPaused {
		get {
			return this._bPaused;
		}
		private set {
			// Setting the same value again sends no notification.
			if (this._bPaused == value) return;
			this._bPaused = value;

			// 外側にも知らせる
			if (this._cbChangePauseDelegate != null) {
				this.m_bPauseChanged = true;
				this._cbChangePauseDelegate(this._bPaused);
				this.m_bPauseChanged = false;
			}
		}
	}


	/// <summary>
	/// These getters map the layer enum to array slots; they return null after release.
	/// </summary>
	private Sprite m_monsLayerParent {
		get {
			return this._monsterLayer[(int)_MONSTER_LAYER_TYPE.PARENT];
		}
	}
	private Sprite m_monsLayerHigh {
		get {
			return this._monsterLayer[(int)_MONSTER_LAYER_TYPE.PRIO_HIGH];
		}
	}
	private Sprite m_monsLayerLow {
		get {
			return this._monsterLayer[(int)_MONSTER_LAYER_TYPE.PRIO_LOW];
		}
	}
	private Sprite m_monsLayerFade {
		get {
			return this._monsterLayer[(int)_MONSTER_LAYER_TYPE.PRIO_FADE];
		}
	}


	// ================================================================
	// ================================================================
	private class BattleRingStrategyIcon : IPickupObject
	{
		// public ---------------------------------------
		public static float HIT_UP_LENGTH = 32;

		/// <summary>
		/// Starts at the construction position and is replaced on each dragMove.
		/// </summary>
		public virtual AsPoint m_catchGlobalPos {
			get {
				return this._pos;
			}
		}
		/// <summary>
		/// The rest position in global coordinates, used to rank icons by distance.
		/// </summary>
		public virtual AsPoint m_globalPos {
			get;
			private set;
		}

		private MovieClip _mc;
		private DisplayObjectContainer _parent;
		private int _strategyId;

		private bool _bEnabled;
		private bool _bPickuped;
		private float _defaultLocalX;
		private float _defaultLocalY;
		private AsPoint _pos;

		/// <summary>
		/// Overwritten with the converted rectangle on each _hitTestDefault call.
		/// </summary>
		private Rectangle _baseGlobalRect = new Rectangle();	// バウンディングボックスに使う


		// ================================================================
		// アイコンを初期化する、帰属者、バトルフィールド位置
		public BattleRingStrategyIcon(DisplayObjectContainer parent, AsPoint globalPos) {
			
			// The global position is converted once into the parent's local space and kept as the
			// rest position, which forceCancel restores.
			this._parent = parent;
			this._mc = ResourceManager.getInstance().createResource("OperationsIconBtnMc", "UserInterface/UI_ParadeMenu.swf");
			parent.addChild(this._mc);
			
			this.m_globalPos = globalPos;
			Vector2 v2 = this._mc.parent.globalToLocal(globalPos.v);	// ドロップ先の原点情報を取得
			this._mc.x = this._defaultLocalX = v2.x;					// 影響を受けないように固定する
			this._mc.y = this._defaultLocalY = v2.y;
			
			this._pos = globalPos.clone();
		}
		public void release()
		{
			ZnUtils.removeParent(this._mc);
			this._mc = null;
		}

		// 戦術Idに応じた左上のやつIdに切り替えて上と真ん中を表示する
		public int m_strategyId {
			get {
				return this._strategyId;
			}
			set {
				this._strategyId = value;
				// The icon clip and the title clip both switch to this id's label.
				ZnUtils.StopLabel(this._mc.getChildByTree("iconBtnAnimMc.iconMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[this._strategyId]);
				ZnUtils.StopLabel(this._mc.getChildByTree("operationsTitleAnimMc"), MonsterCommon.A_STRATEGY_ICON_LABEL[this._strategyId]);
			}
		}

		// ================================================================

		// プレイ時にクリックした場合
		public bool mouseMove() {
			// All three mouse methods run the same rest-position hit test.
			return this._hitTestDefault();
		}

		public bool mouseDown() {
			return this._hitTestDefault(); // 中身は上と同じ、わざわざ分けている感じ。
		}

		public bool mouseUp() {
			return this._hitTestDefault(); // 中身は上と同じ、わざわざ分けている感じ。
		}

		// 最前面へ移動する
		public void doHighPriority() {
			DisplayObjectContainer parent = this._mc.parent;
			this._mc.parent.removeChild(this._mc);
			
			// numChildren is read after removal, so the clip goes last among its siblings.
			parent.addChildAt(this._mc, parent.numChildren);
		}

		// ================================================================

		// マウスに掴んだアイコンの移動開始
		public void dragStart() {
			// A repeated start while already picked is ignored.
			if (this.m_bPickuped) return;

			TargetCursor.getInstance().setPickupObject(this, 0, false, null);
			ZnUtils.StopLabel(this._mc, "drag");
			this.m_bPickuped = true;
		}
		public void dragMove(BattleMonster mons) {
			if (!this.m_bPickuped) return;

			// The pointer becomes both the drawn position and the catch position for the next
			// monster search.
			this._pos = InputManager.getInstance().getPoint();

			// 抑えた所とドロップ対象を表示する
			Vector2 v2 = this._mc.parent.globalToLocal(this._pos.v);
			this._mc.x = v2.x;
			this._mc.y = v2.y;

			// ドロップ先を表示する
			if (mons != null) {
				ZnUtils.StopLabel(this._mc.getChildByTree("monsNameMc.rankMc"),
						MonsterCommon.A_LABEL_RANK[mons.m_profMons.m_rank]);
				// Example: a nickname with level 12 gives "<nick> Lv:12".
				TextControl.setText(this._mc.getChildByTree("monsNameMc.nameLvMc.textDt"),
						Printf.printf("%s Lv:%d", mons.m_profMons.m_nick, mons.m_profMons.m_level));
			}
			// "monsOn" when over a monster, otherwise "drag".
			ZnUtils.StopLabel(this._mc, (mons != null) ? "monsOn" : "drag");
		}
		public void dragEnd() {
			if (!this.m_bPickuped) return;

			this.forceCancel();
		}

		// ドラッグ中かどうか
		public bool m_bPickuped {
			get {
				return this._bPickuped;
			}
			private set {
				this._bPickuped = value;
				
				// まだロードされていない場合
				if (this._mc == null) return;
				// Skipped while _mc is null, after release or before creation.
				this.playOnOutCursor(this._bPickuped);
			}
		}

		// つかんでいない場合はアイコンのオンカーソル表示を切り替える
		public void playOnOutCursor(bool bOnCursor) {
			// No hover change while dragged, and no call when the clip already sits at the target
			// label.
			if (this.m_bPickuped) {
				return;
			}
			if (bOnCursor && this._mc.currentLabel == "stay") {
				return;
			}
			if (!bOnCursor && this._mc.currentLabel == "stop") {
				return;
			}
			ZnUtils.StopLabel(
					this._mc,
					bOnCursor ? "stay" : "stop");
		}

		// 有効な状態か
		public bool m_bEnabled {
			private get {
				return this._bEnabled;
			}
			set {
				this._bEnabled = value;

				// After release _mc is null, so only the flag is stored.
				if (this._mc == null) {
					return;
				}
				ZnUtils.StopLabel(
						this._mc,
						this._bEnabled ? "stop" : "disable");
			}
		}


		// ドラッグ前状態に戻る
		public void forceCancel() {
			// ドラッグしていないので戻る必要がない
			if (!this.m_bPickuped) return;
			// Clearing the flag first lets its setter reset the hover display.
			this.m_bPickuped = false;

			// カーソルからアイコンを外す
			TargetCursor.getInstance().setPickupObject(null, 0, true, new int[]{34, -1});

			// アイコンをドラッグ前に戻す
			ZnUtils.StopLabel(this._mc, "stop");
			// Re-adding to the original parent also puts the icon last among its siblings before
			// the rest position is restored.
			this._parent.addChild(this._mc);
			this._mc.x = this._defaultLocalX;
			this._mc.y = this._defaultLocalY;
		}

		public bool hitTest() {
			// Uses the clip's current bounds on the stage, wherever it is drawn.
			if (!this._bEnabled || !AScomp.containsPoint(this._mc.getBounds(this._mc.stage), InputManager.getInstance().getPoint()))
			{
				return false;
			}
			return true;
		}
		public bool _hitTestDefault()
		{
			if (!this._bEnabled) {
				return false;
			}

			// アイコンの大きさでボックスを作り
			var sizeMc = this._mc.getChildByTree("iconBtnAnimMc.iconMc") as MovieClip;
			Rectangle bounds = sizeMc.getBounds(sizeMc);
			// A box of the icon's size centred on the rest position. Example: bounds 60x40 at
			// (100,200) give left 70, top 180, right 130, bottom 220, in parent-local coordinates
			// before conversion.
			this._baseGlobalRect.left = this._defaultLocalX - bounds.width * 0.5f;
			this._baseGlobalRect.top = this._defaultLocalY - bounds.height * 0.5f;
			this._baseGlobalRect.right = this._baseGlobalRect.left + bounds.width;
			this._baseGlobalRect.bottom = this._baseGlobalRect.top + bounds.height;

			// グローバル座標に切り替えて当たり判定をする
			this._baseGlobalRect = ZnUtils.localToGlobalRect(this._baseGlobalRect, this._mc.parent);
			if (!AScomp.containsPoint(this._baseGlobalRect, InputManager.getInstance().getPoint())) {
				return false;
			}
			return true;
		}
	}
}
