/*
 * Lets the player pick a monster on the formation dish, choose from a shortcut menu whether to
 * drag it, and drop it back onto the dish. The constructor registers mouse handlers with
 * InputManager. Mouse-down opens the menu. The menu's answer starts or cancels the drag.
 * Mouse-move updates the drag target or the hover mark, and mouse-up places the monster through
 * _setDish. control() must run every frame to advance placement animations, push overlapping
 * ground monsters apart and re-sort monsters by depth. calcMonsterDishRect must run before any
 * placement or calcFormationPos, and release() unregisters the handlers.
 */
using UnityEngine;
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


/// <summary>
/// フォーメーション用ドラッグ機能
/// </summary>
public class FormationDrag {

	//================================================================================
	// プロパティ
	//================================================================================

	// モンスターの移動時間(単位：フレーム)
	protected static int MOVE_FRAME = ASutil.Calc15FrameRateTo(8);

	// 皿の当たり判定台形
	private Sprite _dishSpr;
	/// <summary>
	/// Initialised from the shrunk dish rectangle in calcMonsterDishRect.
	/// </summary>
	protected DepthField _depthField;
	protected Rectangle _dishRect;

	public Rectangle m_dishRect {
		get { return _dishRect.clone(); }
	}

	// 配置モンスター移動アニメ情報
	private ArrayList _aMonsterMove;

	// 編成処理基底
	protected FormationProcessBase _process;

	// 配置モンスターリスト
	protected ArrayList _aArrangement;

	/// <summary>
	/// Shallow copy of the list: editing the copy leaves the arrangement unchanged, but its
	/// elements are the same monster objects.
	/// </summary>
	public ArrayList m_aArrangement {
		get { return _aArrangement.Clone() as ArrayList; }
	}

	public int m_numArrengement {
		get { return _aArrangement.Count; }
	}

	// 編成状況
	protected FormationStatus _formationStatus;

	// 操作有効か
	protected bool _bEnable;

	public bool m_bEnable {
		get { return _bEnable; }
	}

	// ドラッグ中か
	protected bool _bDrag;

	public bool m_bDragMonster {
		get { return _bDrag; }
	}

	// ドラッグ開始時座標
	protected AsPoint _dragStartPos;
	// ドラッグ開始マウス座標
	protected AsPoint _pickupPos;
	// ドラッグ親
	protected Sprite _dragParent;
	/// <summary>
	/// Also used as the shadow layer for monsters on the dish (see _addMonsterLayer), not only for
	/// the held one.
	/// </summary>
	protected Sprite _dragShadow;

	/// <summary>
	/// 道具メニューを表示する親
	/// </summary>
	protected DisplayObjectContainer _menuParent;
	
	/// <summary>
	/// 選択されたモンスター
	/// </summary>
	protected MonsterIconProf _selectMonster;

	// モンスターメニュー
	protected MonsterShortCutMenu _monsterMenu;

	// モンスターのコールバック
	public delegate void ProfCallbackFunc(MonsterIconProf prof);
	/// <summary>
	/// Called with the selected monster when a drag starts, after a drop, and when status is chosen
	/// from the menu; each may be null and is checked before use.
	/// </summary>
	protected ProfCallbackFunc _cbDrag;
	protected ProfCallbackFunc _cbDrop;
	protected ProfCallbackFunc _cbStatus;
	// マウスオンモンスター
	protected MonsterIconProf _mouseOnMonster;

	private MonsterIconProf _lastDropMonster;


	/// <summary>
	/// モンスターアイコン用ドラッグ
	/// </summary>
	/// <param name="process"></param>
	/// <param name="formationStatus"></param>
	/// <param name="depthField"></param>
	/// <param name="dragParent"></param>
	/// <param name="dragShadow"></param>
	/// <param name="dishSpr"></param>
	/// <param name="cbDrag"></param>
	/// <param name="cbDrop"></param>
	/// <param name="cbStatus"></param>
	public FormationDrag(FormationProcessBase process, FormationStatus formationStatus, DepthField depthField, DisplayObject dragParent, DisplayObject dragShadow,
		DisplayObject dishSpr, ProfCallbackFunc cbDrag, ProfCallbackFunc cbDrop, ProfCallbackFunc cbStatus) {
		// 編成処理基底
		_process = process;

		// 編成状況
		_formationStatus = formationStatus;

		// 配置位置チェック
		_depthField = depthField;

		// 移動アニメコンテナー
		_aMonsterMove = new ArrayList();

		// 配置モンスターリスト
		_aArrangement = new ArrayList();

		// ドラッグ親
		_dragParent = dragParent as Sprite;
		// Both casts yield null when the argument is not a Sprite.
		_dragShadow = dragShadow as Sprite;

		// 皿
		_dishSpr = dishSpr as Sprite;

		// コールバック
		_cbDrag = cbDrag;
		_cbDrop = cbDrop;
		_cbStatus = cbStatus;

		// Starts disabled, so mouse input has no effect until enable(true) is called.
		_bEnable = false;
		_bDrag = false;
		_monsterMenu = new MonsterShortCutMenu();
		_monsterMenu.m_bDragSelect = false;

		// マウスコールバック
		InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, null, _cbMouseUp, _cbMouseDown, 0);
	}
	
	/// <summary>
	/// Clears every reference and unregisters the mouse handlers; control() would then fail on the
	/// null lists, so the object must not be driven afterwards.
	/// </summary>
	public virtual void release() {
		_process = null;
		_formationStatus = null;
		_depthField = null;
		_aMonsterMove = null;
		_dragParent = null;
		_dragShadow = null;
		_dishSpr = null;
		_cbDrag = null;
		_cbDrop = null;
		_cbStatus = null;
		_aArrangement = null;

		if (_monsterMenu != null)
			_monsterMenu.release();
		_monsterMenu = null;

		// マウスコールバックの削除
		InputManager.getInstance().delMouseCallback(this);
	}

	protected virtual void _setupMonster(MonsterIconProf monster) {
	}

	/// <summary>
	/// コントロール処理を行うかの設定
	/// </summary>
	/// <param name="bEnable">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public virtual void enable(bool bEnable) {
		// _enable runs only on a real change of state.
		if (_bEnable != bEnable)
			_enable(bEnable);
	}
	protected virtual void _enable(bool bEnable) {
		// Disabling also hides the look cursor and removes this object's pointed position, so no
		// hover mark is left behind.
		TargetCursor.getInstance().setCatchStandby(bEnable);
		_bEnable = bEnable;
		if (!_bEnable) {
			TargetCursor.getInstance().setLookCursor(false);
			TargetCursor.getInstance().removePointedPos(this);
		}
	}

	/// <summary>
	/// 配置スペースから皿の座標などを計算する
	/// </summary>
	/// <param name="rect">
	/// A <see cref="Rectangle"/>
	/// </param>
	public void calcMonsterDishRect(Rectangle rect) {
		// Shrinks the given space by 16 at top and bottom and 32 at left and right: x 0..320, y
		// 0..200 becomes x 32..288, y 16..184.
		_dishRect = rect.clone();
		// 1パネル分ずつ狭める
		_dishRect.top += 16f;
		_dishRect.bottom -= 16f;
		_dishRect.left += 32f;
		_dishRect.right -= 32f;

		// The depth field is reinitialised from the shrunk rectangle each time this runs.
		_depthField.initialize(_dishRect, 0.75f, 1f);
	}

	/// <summary>
	/// 編成操作
	/// </summary>
	public virtual void control() {
		// Animations whose control() returns false are dropped; the survivors form the new list.
		if (_aMonsterMove.Count > 0) {
			ArrayList aWork = new ArrayList();
			foreach (FormationMoveMonster fmMons in _aMonsterMove) {
				if (fmMons.control()) {
					aWork.Add(fmMons);
				}
			}
			_aMonsterMove = aWork;
		}

		// Order: animations, monster updates and the menu first, then rebound pushes, then depth
		// sorting of the resulting positions.
		foreach (MonsterFormation monster in _aArrangement) {
			monster.control();
		}

		if (_monsterMenu != null) {
			_monsterMenu.control();
		}

		// 接触跳ね返りの計算
		_reboundMoveMonster();

		// ソート
		_zsortMonster();
	}

	protected void _zsortMonster() {
		// Sorts a copy, so the arrangement list keeps its insertion order.
		ArrayList work = _aArrangement.Clone() as ArrayList;
		
		// モンスターを奥行きでソート
		AScomp.sort(work, (a, b) => {
			IDepthObject aDepth = a as IDepthObject;
			IDepthObject bDepth = b as IDepthObject;
			int ret = AScomp.toInt(aDepth.getDepth() - bDepth.getDepth());
			return ret > 0;
		});

		int numWork = work.Count;
		// Re-parents each monster to the dish in the sorted order.
		for (int i = 0; i < numWork; ++i) {
			MonsterFormation monster = work[i] as MonsterFormation;
			if (monster != null) {
				_addMonsterLayer(monster);
			}
		}
		
		// ドラッグ中は、ドラッグ親に戻す
		if (_selectMonster != null) {
			_selectMonster.setParent(_dragParent);
			_selectMonster.m_shadowLayer = _dragShadow;
		}
	}

	protected void _addMonsterLayer(MonsterFormation monster) {
		monster.setParent(_dishSpr);
		monster.m_shadowLayer = _dragShadow;
		monster.m_bSlotMark = true;
	}
	
	/// <summary>
	/// Separates overlapping ground monsters by adding equal and opposite pushes to their
	/// m_reboundAccel.
	/// </summary>
	private void _reboundMoveMonster() {
		// 跳ね返り対象リストにモンスターを格納する
		ArrayList rebound = new ArrayList();
		Hashtable hitRebound = new Hashtable();

		foreach (MonsterFormation monster in _aArrangement) {
			// Dragged and dead monsters are left out, so they neither push nor get pushed.
			if (!monster.m_bDrag && !monster.m_bDead) {
				MonsterCollisionHitParam hitData = new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(
					monster.m_collisionGlobalRect, _dishSpr));
				// Keyed by unique id; two monsters with the same id share one entry, and the later
				// one overwrites it.
				hitRebound[monster.m_profMons.m_uniqId] = hitData;
				
				hitData.setCollision(monster.m_globalPos.x, monster.m_globalPos.y, monster.m_collisionSize);
				rebound.Add(monster);
			}
		}
		
		float scale = 0.9f;
		foreach (MonsterFormation monster in rebound) {
			MonsterCollisionHitParam hitsM = hitRebound[monster.m_profMons.m_uniqId] as MonsterCollisionHitParam;
			if (hitsM == null)
				continue;
			
			foreach (MonsterFormation monsterP in rebound) {
				if (monster == monsterP)
					continue;
				
				MonsterCollisionHitParam hitsP = hitRebound[monsterP.m_profMons.m_uniqId] as MonsterCollisionHitParam;
				if (hitsP == null)
					continue;
				
				float power = 1f;
				AsPoint work = hitsM.m_pos.subtract(hitsP.m_pos);
				float len = work.length;
				// Contact distance: sizes 20 and 20 give 40 × 0.9 × 0.6 = 21.6.
				float size = (hitsM.m_size + hitsP.m_size) * scale;
				// 調整
				size *= 0.6f;
				
				// Pairs of two flying monsters are skipped, and mixed flying/ground pairs fall
				// through with no effect, so only ground–ground pairs interact.
				if (monster.m_bSky && monsterP.m_bSky)
					continue;

				if (!monster.m_bSky && !monsterP.m_bSky) {
						
					// 2.5D
					if (work.x > 0)
						continue;
					// The x > 0 skip means each ground pair is handled once, from the monster
					// whose x is not greater; pairs with equal x are handled from both sides.
					// Dividing y by 0.5 doubles the vertical gap, so monsters apart in depth count
					// as farther apart.
					work.y /= 0.5f;
					len = work.length;
					
					// 両方が地
					if (len < size) {
						// Touch数を上げる
						hitsM.m_touchNum++;
						hitsP.m_touchNum++;
						// The push grows with the square of the overlap. With size 21.6 and len
						// 10.8: leg = (1 − 0.5) × 10.8 = 5.4, and normalize sets the offset vector
						// to that length.
						float leg = 1f - len / size;
						leg = leg * (size - len) * power;
						work.normalize(leg);
						
						// Monsters at exactly the same spot have no direction, so an unscaled
						// random vector with components between -1 and 1 is used.
						if (len == 0) {
							work.x = (Random.value * 2f) - 1f;
							work.y = (Random.value * 2f) - 1f;
						}
						
						const float my_power = 1f;
						const float your_power = 1f;
						// The first monster gains the vector and the second loses it; both powers
						// are 1, so the x factors change nothing.
						monster.m_reboundAccel = monster.m_reboundAccel.add(
							new AsPoint(work.x * my_power, work.y));
						//                                  //     ↓2.5D対策
						monsterP.m_reboundAccel = monsterP.m_reboundAccel.subtract(
							new AsPoint(work.x * your_power, work.y));
					}
				}
			}
		}

		foreach (MonsterFormation monster in rebound) {
			MonsterCollisionHitParam hits = hitRebound[monster.m_profMons.m_uniqId] as MonsterCollisionHitParam;
			if (hits == null)
				continue;
			
			// With several contacts, the summed push is scaled to the average: length 9 after
			// three contacts becomes 3.
			if (hits.m_touchNum > 1) {
				monster.m_reboundAccel.normalize(monster.m_reboundAccel.length / hits.m_touchNum);
			}
		}
	}

	/// <summary>
	/// マウスオンモンスターをキャッシュ
	/// </summary>
	/// <param name="nowOnMons">
	/// A <see cref="MonsterIconProf"/>
	/// </param>
	protected void _setMouseOnMonster(MonsterIconProf nowOnMons) {
		if (_mouseOnMonster != nowOnMons) {
			_mouseOnMonster = nowOnMons;
		}
	}
	
	/// <summary>
	/// 共通のドラッグ開始処理を行う
	/// </summary>
	/// <param name="pickupMons"></param>
	/// <param name="pickupPos"></param>
	protected virtual void _startDragCommon(MonsterIconProf pickupMons, AsPoint pickupPos) {
		// A null monster does nothing and leaves _bDrag false.
		if (pickupMons != null) {
			// 選択モンスター
			_selectMonster = pickupMons;
			_pickupPos = pickupPos;

			// アイコン中心表示のずれ
			float offsetY = 0f;
			// The icon-centre offset is folded into the start position and into m_posY before
			// centring is turned off, so the drag starts from where the icon was drawn.
			if (_selectMonster.m_bIconCenter) {
				offsetY = _selectMonster.calcNowIconCenterOffsetY();
			}

			// ドラッグ開始座標を記録
			_dragStartPos = _selectMonster.m_globalPos;
			_dragStartPos.y += offsetY;

			// Lifts the monster onto the drag parent; _zsortMonster repeats this every frame while
			// the monster is held.
			_selectMonster.setParent(_dragParent);
			_selectMonster.m_shadowLayer = _dragShadow;
			_selectMonster.startDragPhase();
			
			_selectMonster.m_bDispStatus = false;
			_selectMonster.m_bDispNameLv = false;
			_selectMonster.m_bIconCenter = false;
			_selectMonster.m_posY += offsetY;
			_selectMonster.m_dragTargetPos = _dragStartPos;
			
			// ターゲットカーソルにドラッグ中モンスターを渡す
			AsPoint mousePos = InputManager.getInstance().getPoint();
			// The target is the start position moved by the pointer's travel since pickup: start
			// (100, 200), pickup (110, 205) and pointer (130, 215) give (120, 210).
			AsPoint dragPos = new AsPoint();
			dragPos.x = _dragStartPos.x + mousePos.x - _pickupPos.x;
			dragPos.y = _dragStartPos.y + mousePos.y - _pickupPos.y;
			_selectMonster.m_dragTargetPos = dragPos;
			TargetCursor.getInstance().setPickupObject(_selectMonster, 0, true, null);
			
			// Must be set before _dragMonster, whose _cbMouseMove call updates the drag target
			// only while dragging.
			_bDrag = true;
			
			_dragMonster(_selectMonster);
		}
	}

	/// <summary>
	/// マウス移動リスナー
	/// </summary>
	/// <param name="cevent"></param>
	/// <returns></returns>
	protected virtual bool _cbMouseMove(CEvent cevent) {
		// Input is ignored while disabled; the handler always returns false.
		if (_bEnable) {
			AsPoint mousePos = InputManager.getInstance().getPoint();

			// モンスタドラッグ中
			if (_bDrag) {
				// ドラッグ位置移動
				AsPoint dragPos = new AsPoint();
				dragPos.x = _dragStartPos.x + mousePos.x - _pickupPos.x;
				dragPos.y = _dragStartPos.y + mousePos.y - _pickupPos.y;
				
				if (_selectMonster != null) {
					_selectMonster.m_dragTargetPos = dragPos;
				}
			} else {
				// マウスオンチェック
				if (!_checkHitMonster(mousePos)) {
					// With nothing under the pointer, this object's hover mark is removed; a hit
					// adds one in _checkHitMonster.
					TargetCursor.getInstance().removePointedPos(this);
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// マウスアップリスナー
	/// </summary>
	/// <param name="cevent"></param>
	/// <returns></returns>
	protected virtual bool _cbMouseUp(CEvent cevent) {
		// マウス押されてたら
		if (_bDrag) {
			if (_selectMonster != null) {
				_dropMonster(_selectMonster);
				// Clearing the selection lets the next mouse-down pick a monster again, since
				// _checkStartDragMonster requires it to be null.
				_selectMonster = null;
			}
			
			_bDrag = false;
		}
		return false;
	}

	/// <summary>
	/// マウスダウンリスナー
	/// </summary>
	/// <param name="cevent"></param>
	/// <returns></returns>
	protected virtual bool _cbMouseDown(CEvent cevent) {
		// Presses over a UI button, while disabled, or during a drag are ignored.
		if (ButtonManager.getInstance().m_bOnButton || !_bEnable || _bDrag) {
			return false;
		}

		AsPoint mousePos = InputManager.getInstance().getPoint();

		// Mouse-down never starts a drag directly: it opens the shortcut menu, and the drag begins
		// only if the menu answers 1.
		_checkStartDragMonster(mousePos);
		
		return false;
	}

	/// <summary>
	/// モンスタメニューを開く
	/// </summary>
	protected void _openMonsterMenu(MonsterIconProf monster, AsPoint pos) {
		// Stored here for _cbDragMonster to use when the menu answers.
		_selectMonster = monster;
		_pickupPos = pos;

		// ショートカットメニュー表示
		_monsterMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterIconMenu, true, 1);
	}

	/// <summary>
	/// モンスターツールメニューのコールバック
	/// </summary>
	/// <param name="select"></param>
	protected virtual void _cbMonsterIconMenu(int select) {
		// Choice 2 shows status through _cbStatus. Below, choice 1 starts the drag, and every
		// other value, including 2, cancels it.
		switch (select) {
		case 2:
			if (_cbStatus != null) {
				_cbStatus(_selectMonster);
			}
			break;
		}

		_cbDragMonster(select == 1);
	}

	/// <summary>
	/// モンスターをドラッグする時の処理
	/// </summary>
	/// <param name="monster"></param>
	protected virtual void _dragMonster(MonsterIconProf monster) {
		// Passes _selectMonster, which _startDragCommon has just set to this same monster.
		if (_cbDrag != null)
			_cbDrag(_selectMonster);
			
		// Buttons stay disabled until _dropMonster re-enables them.
		ButtonManager.getInstance().enable(false);
		_setMouseOnMonster(null);
		// Hover is cleared and the move handler runs at once, so the drag target follows the
		// pointer without waiting for a move event.
		_cbMouseMove(null);

		monster.changeIconImage(false);
	}

	/// <summary>
	/// モンスターをドラッグ中にドロップする時の処理
	/// </summary>
	/// <param name="monster"></param>
	protected virtual void _dropMonster(MonsterIconProf monster) {
		// _setDish dereferences the cast result, so the dropped monster must be a
		// MonsterFormation.
		MonsterFormation formation = monster as MonsterFormation;
		// The drag target is saved before _setDish, which runs the monster's control(), and a copy
		// is put back afterwards.
		AsPoint dragTargetPos = monster.m_dragTargetPos;
		_setDish(formation);
		formation.m_dragTargetPos = dragTargetPos.clone();
		monster.endDragPhase();
		monster.m_bSelected = false;
		TargetCursor.getInstance().setPickupObject(null, 0, true, null);
		ButtonManager.getInstance().enable(true);
		// The release that ends the drag is not treated as a click.
		InputManager.getInstance().bIgnoreNextClick = true;

		if (_cbDrop != null)
			_cbDrop(monster);
	}
	
	/// <summary>
	/// モンスターが落下したときなど
	/// </summary>
	public void landing() {
		// Re-runs the move handler with the current pointer, so hover or the drag target catches
		// up after a monster lands.
		_cbMouseMove(null);
	}

	/// <summary>
	/// 皿の座標から配置座標を計算する
	/// </summary>
	/// <param name="dishPos">
	/// A <see cref="AsPoint"/>
	/// </param>
	/// <returns>
	/// A <see cref="AsPoint"/>
	/// </returns>
	public AsPoint calcFormationPos(AsPoint dishPos) {
		AsPoint pos = new AsPoint();
		
		// x moves left by 110. y becomes its fraction of the way from dish top to bottom, mapped
		// onto 317..512: with top 16 and bottom 184, y 100 gives 0.5 and so 195 × 0.5 + 317 =
		// 414.5.
		pos.x = dishPos.x - 110f;
		pos.y = ((dishPos.y - _dishRect.top) / (_dishRect.bottom - _dishRect.top));
		pos.y = 195f * pos.y + 317f;
		
		return pos;
	}

	/// <summary>
	/// 配置リストにモンスターを追加する
	/// </summary>
	/// <param name="monster">
	/// A <see cref="MonsterFormation"/>
	/// </param>
	public virtual void addMonster(MonsterFormation monster) {
		// Once m_entryMax monsters are arranged, further additions are silently ignored.
		if (m_numArrengement < _process.m_entryMax) {
			_aArrangement.Add(monster);
			monster.m_bIcon = false;
		}
	}

	/// <summary>
	/// 配置リストからモンスターを外す
	/// </summary>
	/// <param name="remove">
	/// A <see cref="MonsterFormation"/>
	/// </param>
	public virtual void removeMonster(MonsterFormation remove) {
		// Matches by unique id, so every entry with that id is removed. The list is replaced
		// rather than edited.
		int id = remove.m_profMons.m_uniqId;
		ArrayList work = new ArrayList();
		foreach (MonsterFormation monster in _aArrangement) {
			if (monster.m_profMons.m_uniqId != id) {
				work.Add(monster);
			}
		}
		_aArrangement = work;
	}

	/// <summary>
	/// 指定したモンスターの座標をいじって皿に配置する
	/// </summary>
	/// <param name="monster">
	/// A <see cref="MonsterFormation"/>
	/// </param>
	protected void _setDish(MonsterFormation monster) {
		// The dish-local position serves as the current position, the placement animation target
		// and the formation position.
		AsPoint local = new AsPoint(_dishSpr.globalToLocal(monster.m_globalPos.v));
		// 皿の座標(ローカル)に移動する
		monster.m_pos = local;
		_addMoveMonster(monster, _dishSpr, local);
		monster.control();
		monster.m_formationPos.x = local.x;
		monster.m_formationPos.y = local.y;

		// 今までチェック
		if (_aArrangement.IndexOf(monster) == -1) {
			// 配列に追加
			_aArrangement.Add(monster);
		}
		// The add above only avoids duplicates and, unlike addMonster, does not check m_entryMax.
		monster.m_bIcon = false;
	}
	
	/// <summary>
	/// モンスターを特定場所に配置するアニメ開始
	/// </summary>
	/// <param name="monster"></param>
	/// <param name="parentMc"></param>
	/// <param name="pt"></param>
	protected void _addMoveMonster(MonsterFormation monster, DisplayObjectContainer parentMc, AsPoint pt) {
		// 同じモンスターの古い移動アニメを停止
		_delMoveMonster(monster);
		// 新規登録
		_aMonsterMove.Add(new FormationMoveMonster(monster, parentMc, pt, MOVE_FRAME));			
	}
	
	/// <summary>
	/// 指定モンスター関連の移動中アニメをストップ
	/// </summary>
	/// <param name="monster">
	/// A <see cref="MonsterFormation"/>
	/// </param>
	protected void _delMoveMonster(MonsterFormation monster) {
		// _addMoveMonster calls this first, so each monster has at most one running placement
		// animation.
		ArrayList aWork = new ArrayList();
		foreach (FormationMoveMonster fmMons in _aMonsterMove) {
			if (!fmMons.isMonster(monster)) {
				aWork.Add(fmMons);
			}
		}
		_aMonsterMove = aWork;
	}

	protected virtual bool _checkHitMonster(AsPoint pos) {
		// Passing the current hover monster as the cache favours it when hits overlap.
		MonsterIconProf hitMonster = _searchMouseOnMonster(pos, _mouseOnMonster, false);
		_setMouseOnMonster(hitMonster);
		if (hitMonster != null) {
			TargetCursor.getInstance().addPointedPos(this, 0, hitMonster.m_collisionGlobalPos, 0);
		}
		
		return (hitMonster != null);
	}
	
	protected virtual void _checkStartDragMonster(AsPoint pos) {
		MonsterIconProf pickupMons = _searchMouseOnMonster(pos, _mouseOnMonster, false);
		// Nothing starts while a selection exists, for example while another monster's menu is
		// open.
		if (pickupMons != null && _selectMonster == null) {
			pickupMons.startDragPhase();
			TargetCursor.getInstance().setPickupObject(pickupMons, 0, true, null);
			
			_openMonsterMenu(pickupMons, pos);
		}
	}

	/// <summary>
	/// ドラッグ開始またはキャンセル
	/// </summary>
	/// <param name="bDrag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	protected void _cbDragMonster(bool bDrag) {
		// The cancel path relies on _selectMonster being set, as it is after _openMonsterMenu.
		if (bDrag) {
			if (_pickupPos != null) {
				_startDragCommon(_selectMonster, _pickupPos);
			}
		} else {
			_selectMonster.endDragPhase();
			_selectMonster = null;
			TargetCursor.getInstance().setPickupObject(null, 0, true, null);
			_bDrag = false;
		}
	}

	/// <summary>
	/// マウスオンチェックを行う
	/// </summary>
	/// <param name="pos">
	/// A <see cref="AsPoint"/>
	/// </param>
	/// <param name="casheMons">
	/// A <see cref="MonsterIconProf"/>
	/// </param>
	/// <param name="bIgnoreCollision">
	/// A <see cref="System.Boolean"/>
	/// </param>
	/// <returns>
	/// A <see cref="MonsterIconProf"/>
	/// </returns>
	public MonsterIconProf _searchMouseOnMonster(AsPoint pos, MonsterIconProf casheMons, bool bIgnoreCollision) {
		// Exact hits are tried first; only if none is found is the search repeated with a 30-unit
		// assist margin.
		MonsterIconProf ret = null;

		// 座標にずれのないもの
		ret = _searchMouseOnMonsterDistance(casheMons, bIgnoreCollision, pos, 0f);
		if (ret == null) {
			// 移動中の座標にずれのあるモンスタータッチ探索
			ret = _searchMouseOnMonsterDistance(casheMons, bIgnoreCollision, pos, 30f);
		}
		
		return ret;
	}
	
	/// <summary>
	/// マウスオンとずれ
	/// </summary>
	/// <param name="pos">
	/// A <see cref="AsPoint"/>
	/// </param>
	/// <returns>
	/// A <see cref="MonsterIconProf"/>
	/// </returns>
	protected MonsterIconProf _searchMouseOnMonsterDistance(MonsterIconProf casheMons, bool bIgnoreCollision, AsPoint pos, float assistLen) {
		// Among monsters hit at pos, picks the one whose collision centre is nearest.
		MonsterIconProf ret = null;
		float distance = AScomp.getMaxValue();
		
		foreach (MonsterIconProf monster in _aArrangement) {
			// 当たり判定はここだけ特殊に直接計算で
			if (monster.isHitGlobalPos(pos, bIgnoreCollision, assistLen)) {
				AsPoint work = pos.subtract(monster.m_collisionGlobalPos);
				float length = work.length;
				// マウスオン中のモンスターを優先する
				if (monster == casheMons) {
					// The cached monster's distance is cut to 75%: cached at 20 and another at 16
					// gives 15 against 16, so the cached one wins. Because the comparison is
					// strict, ties go to the earlier list entry.
					length *= 0.75f; 
				}

				if (distance > length) {
					distance = length;
					ret = monster;
				}
			}
		}
		
		return ret;
	}

	public MonsterFormation getMouseOnMonster() {
		return _mouseOnMonster as MonsterFormation;
	}

	public virtual void updateMonsDstatus() {
		// Every arranged monster gets the same display status, derived from sort setting 0.
		int dstatus = MonsterSorter.getSortDstatus(SavedSetting.getInstance().getSort(0));
		foreach(MonsterIconProf monster in _aArrangement) {
			if (monster != null)
				monster.m_dstatus = dstatus;
		}
	}
}
