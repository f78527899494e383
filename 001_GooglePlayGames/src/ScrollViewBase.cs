/*
 * A vertical scrolling list. Item sprites stack inside listPartsNull under maskMc, and a
 * scrollBarMc thumb moves within scrollBarGuideMc. InputManager mouse callbacks feed a
 * CalcTouchScroll for dragging the list or the thumb. control() runs every frame: it updates each
 * item, advances the scroll, lays out the items again and moves the bar. A press records which
 * item is under the pointer, and a release that CalcTouchScroll accepts as a tap then touches that
 * item. While an item's own callback runs, this view's mouse input stays off until _cbTouchEnd
 * turns it back on.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using UnityEngine;
using System.Collections;



public class ScrollViewBase : EventDispatcherEx {
	//コールバック関数.
	public delegate void CallbackFunc(ScrollViewItemBase item);

	protected const int _ACCEL_MAX = 40;		//加速度limit
	protected const float _DEACCEL_DIV = 10.0f;	//減速度
	protected const float _DEACCEL_SUB = 0.1f;	//減速度
	protected const int _SCROLL_LENGTH = 32;	//この移動量を超えたらスクロール.
	protected const int _TOUCH_FRAME = 2;		//この時間以下よりはタッチと認識しない.

	protected const int _BAR_MIN_SIZE = 40;		//スクロールバーの最小サイズ

	/// <summary>
	/// The gap is added between items only, never before the first item.
	/// </summary>
	protected const float _LEADING_SIZE = 2f; // 項目間の行間

	//Mc.
	protected MovieClip _baseMc;				//ベースMC.

	//スクロールアイテムリスト.
	protected ArrayList _aItem;

	//ドラッグコントロール系.
	protected bool	_bEnable;			//入力操作有効.
	/// <summary>
	/// Holds the scroll position, which runs from 0 at the top down to −scrollSize at the bottom.
	/// </summary>
	protected CalcTouchScroll _calcTouchScroll;
	protected float	_barPos;			//バー座標.
	protected bool	_bDown;				//マウスを押し続けているか.
	protected bool	_bBarTouch;			//スクロールバーをタッチ中.
	/// <summary>
	/// Tells a press on the thumb apart from a press elsewhere in the guide; the latter pages the
	/// list on release.
	/// </summary>
	protected bool	_bBarButton;		//スクロールバーならtrue、その他ならfalse.

	protected CallbackFunc _cbTouch;		//タッチコールバック.
	protected CallbackFunc _cbLongTouch;	//長押しコールバック.
	protected CallbackFunc _cbTouchDown;	//押し込みコールバック.
	protected int _cbtType;			//コールバックタイプ
	protected int _inputPrio;			//入力タイプ
	/// <summary>
	/// Index of the item under the pointer at press time, or −1; release uses it to pick the item
	/// to touch.
	/// </summary>
	protected int _touchItemIdx;		//タッチしたアイテムのインデックス.

	/// <summary>
	/// デフォルトコンストラクタ.
	/// </summary>
	public ScrollViewBase() {
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="baseMc">配置するMC</param>
	/// <param name="cbTouch">タッチしたらコール.</param>
	/// <param name="cbLongTouch">長押ししたらコール.</param>
	/// <param name="cbTouchDown">押し込んだらコール.</param>
	public ScrollViewBase(DisplayObject baseMc, CallbackFunc cbTouch = null, CallbackFunc cbLongTouch = null, CallbackFunc cbTouchDown = null, int cbtType = 0) {
		// The parameterless constructor sets nothing, so a subclass using it must call construct
		// before any other member.
		construct(baseMc, cbTouch, cbLongTouch, cbTouchDown, cbtType);
	}

	/// <summary>
	/// コンストラクト.
	/// </summary>
	public virtual void construct(DisplayObject baseMc, CallbackFunc cbTouch = null, CallbackFunc cbLongTouch = null, CallbackFunc cbTouchDown = null, int cbtType = 0) {
		_baseMc = baseMc as MovieClip;
		_cbTouch = cbTouch;
		_cbLongTouch = cbLongTouch;
		_cbTouchDown = cbTouchDown;
		_cbtType = cbtType;

		//アイテムリスト.
		_aItem = new ArrayList();

		//スクロールクラス生成
		_calcTouchScroll = new CalcTouchScroll();

		//マスク設定.
		MovieClip listPartsNull = _baseMc.getChildByName("listPartsNull") as MovieClip;
		if(listPartsNull != null) {
			MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
			// The mask is set up only when listPartsNull exists, but the other methods look up
			// listPartsNull and maskMc with no null check.
			maskMc.setHalfTexelShift(true);
			listPartsNull.setMask(maskMc);
		}

		//タッチコールバックセット.
		InputManager.getInstance().addMouseCallback(
			this, _cbtType, _cbMouseMove, null, _cbMouseUP, _cbMouseDown, _inputPrio);
		_bEnable = true;
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release() {
		//タッチコールバックを消す.
		InputManager.getInstance().delMouseCallback(this);
		// Clears the exclusive-input lock if this view holds it, so other input does not stay shut
		// out after the view is gone.
		if(InputManager.getInstance().m_onlyUseMode == this) {
			InputManager.getInstance().m_onlyUseMode = null;
		}

		//配置アイテム解放.
		for(int idx = 0, num = _aItem.Count; idx < num; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			item.release();
		}

		//アイテムリスト解放.
		_aItem = null;
	}

	/// <summary>
	/// 入力操作有効を切り替え.
	/// </summary>
	public virtual void enable(bool bEnable) {
		// InputManager is called only when the state actually changes.
		if(_bEnable != bEnable) {
			_bEnable = bEnable;
			InputManager.getInstance().enableMouseCallback(this, _bEnable);
		}
	}

	/// <summary>
	/// MC制御.
	/// </summary>
	public virtual void control() {
		for(int idx = 0, num = _aItem.Count; idx < num; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			item.control();
		}
		// Items are updated first, and then scrolling and layout run.
		_dragControl();
	}

	/// <summary>
	/// 再生成
	/// </summary>
	public virtual void reset() {
		for(int idx = 0, num = _aItem.Count; idx < num; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			item.release();
		}

		//アイテムリストクリア.
		_aItem = new ArrayList();

		//座標をリセット
		_calcTouchScroll.m_scrollPos = 0;

		//アイテム配置更新
		_updateItemList();
	}

	//===========================================================================
	//内部.
	//===========================================================================

	/// <summary>
	/// アイテム追加
	/// </summary>
	/// <param name="item">項目.ScrollViewBase.Itemを継承していないとダメ.</param>
	protected virtual void _addItem(ScrollViewItemBase item) {
		// An item that is already in the list is ignored.
		if(AScomp.indexOf(_aItem, item) == -1) {
			// These hooks let the item report touches back to this view.
			item.setTouchCallback(_cbTouchStart, _cbLongTouchStart, _cbTouchDownStart, _cbTouchEnd);
			_aItem.Add(item);
			(_baseMc.getChildByName("listPartsNull") as DisplayObjectContainer).addChild(item.m_sprite);
			_updateItemList();
		}
	}

	/// <summary>
	/// アイテム削除
	/// </summary>
	/// <param name="item">項目.ScrollViewBase.Itemを継承していないとダメ.</param>
	/// <param name="bRelease">解放するならtrue,そうでないならfalse.</param>
	protected virtual void _removeItem(ScrollViewItemBase item, bool bRelease) {
		int idx = AScomp.indexOf(_aItem, item);
		// Removing an item that is not in the list does nothing.
		if(idx == -1) {
			return;
		}
		_aItem.Remove(item);
		item.removeParent();

		if(bRelease) {
			item.release();
		}
		_updateItemList();
	}

	/// <summary>
	/// アイテムリスト更新.
	/// </summary>
	protected virtual void _updateItemList() {
		// Example: items totalling 500, mask height 400 and listPartsNull at y 20 leave 380
		// visible, so scrollSize is 120. With a guide height of 300, barPer is 0.24, and the bar
		// is max(40, 300 × 0.76) = 228 high.
		float maxSize = _itemControl();

		//スクロールバー.
		float scrollSize = maxSize - (_baseMc.getChildByName("maskMc").height - _baseMc.getChildByName("listPartsNull").y);
		// Content that fits within the view gets no scroll range, and the bar fills the whole
		// guide.
		if(scrollSize <= 0) {
			scrollSize = 0;
			_baseMc.getChildByName("scrollBarMc").height = _baseMc.getChildByName("scrollBarGuideMc").height;
		} else {
			float barPer = scrollSize / maxSize;
			_baseMc.getChildByName("scrollBarMc").height = Mathf.Max(_BAR_MIN_SIZE, _baseMc.getChildByName("scrollBarGuideMc").height * (1 - barPer));
		}
		_calcTouchScroll.setScrollSize(scrollSize);

		//スクロールバーを適用(ドラッグ中の場合反映する).
		_updateScrollBar();
	}

	/// <summary>
	/// スクロールバーを更新.
	/// </summary>
	protected virtual void _updateScrollBar() {
		DisplayObject scrollBarMc = _baseMc.getChildByName("scrollBarMc");
		DisplayObject scrollBarGuideMc = _baseMc.getChildByName("scrollBarGuideMc");
		DisplayObject scrollBarBgMc = _baseMc.getChildByName("scrollBarBgMc");

		if(_calcTouchScroll.m_scrollSize > 0) {
			//スクロールバー計算.
			scrollBarMc.y = -_calcTouchScroll.m_scrollPos / _calcTouchScroll.m_scrollSize * (scrollBarGuideMc.height - scrollBarMc.height) + scrollBarGuideMc.y;
			// These two clamps keep the thumb inside the guide even when the position overshoots 0
			// or −scrollSize.
			if(scrollBarMc.y < scrollBarGuideMc.y) {
				scrollBarMc.y = scrollBarGuideMc.y;
			}
			if(scrollBarMc.y + scrollBarMc.height - scrollBarGuideMc.y >= scrollBarGuideMc.height) {
				scrollBarMc.y = scrollBarGuideMc.height - scrollBarMc.height + scrollBarGuideMc.y;
			}
			scrollBarBgMc.visible = scrollBarMc.visible = true;
		} else {
			scrollBarMc.y = scrollBarGuideMc.y;
			scrollBarBgMc.visible = scrollBarMc.visible = false;
		}
	}

	/// <summary>
	/// マウス押下.
	/// </summary>
	protected virtual bool _cbMouseDown(CEvent cevent) {
		//リストが何もなかったら入力を受け付けない.
		if(_aItem.Count > 0) {
			//スクロールバーエリア判定.
			AsPoint mousePos = InputManager.getInstance().getPoint();
			bool bBarTouch = AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarGuideMc"), mousePos.x, mousePos.y);

			//スクロールバーエリアでリストエリアなら処理開始.
			if(bBarTouch || AScomp.hitTestPoint(_baseMc.getChildByName("maskMc"), mousePos.x, mousePos.y)) {
				//ドラッグスクロール準備.
				_bDown = true;
				// Dragging starts only for a press inside the guide or the mask. Presses elsewhere
				// still set _touchItemIdx but do not scroll.
				_calcTouchScroll.touchStart(mousePos.y);

				//スクロールバー操作準備.
				_barPos = _baseMc.getChildByName("scrollBarMc").y;
				_bBarTouch = bBarTouch;
				_bBarButton = AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarMc"), mousePos.x, mousePos.y);

				//押し込み途中のボタン通知.
				_touchDown();

				//全項目のホバー解除(アイテムを動かして反応するのを防ぐため.)
				_onMouse(false);
			}

			//タッチしたアイテム予測.
			_touchItemIdx = _getTouchIdx();
		}
		// Every mouse handler here returns false.
		return false;
	}

	/// <summary>
	/// マウス移動.
	/// </summary>
	protected virtual bool _cbMouseMove(CEvent cevent) {
		AsPoint mousePos = InputManager.getInstance().getPoint();
		if(_bDown) {
			if(_bBarTouch) {
				//スクロールバータッチスクロール.
				if(_bBarButton && _calcTouchScroll.m_scrollSize != 0) {
					// The thumb follows the pointer's offset from the drag start, clamped to 0
					// through range, and that fraction is turned back into a position. Example:
					// dragPos 36 of range 72 with scrollSize 120 gives −60.
					float posDiff = mousePos.y - _calcTouchScroll.m_dragStartPos;
					float dragPos = _barPos + posDiff - _baseMc.getChildByName("scrollBarGuideMc").y;
					float guideHeight = _baseMc.getChildByName("scrollBarGuideMc").height;
					float barHeight = _baseMc.getChildByName("scrollBarMc").height;
					float range = guideHeight - barHeight;

					if(dragPos < 0) {
						dragPos = 0;
					} else if(dragPos > range) {
						dragPos = range;
					}
					_calcTouchScroll.m_scrollPos = -(dragPos / range * _calcTouchScroll.m_scrollSize);
				}
			} else {
				//アイテムドラッグスクロール.
				_bDown = _calcTouchScroll.touchMove(mousePos.y);
				_onMouse(_calcTouchScroll.m_bScroll);
			}

			//このマウスイベント以外は排除.
			InputManager.getInstance().m_onlyUseMode = this;
		}
		return false;
	}

	/// <summary>
	/// マウスアップ.
	/// </summary>
	protected virtual bool _cbMouseUP(CEvent cevent) {
		if(_bDown) {
			_bDown = false;
			_onMouse(true);
			AsPoint mousePos = InputManager.getInstance().getPoint();

			//スクロールバー処理（クリックでスクロール）．
			if(_bBarTouch) {
				//指定位置までスクロールする.
				if(!_bBarButton && AScomp.hitTestPoint(_baseMc.getChildByName("scrollBarGuideMc"), mousePos.x, mousePos.y)) {
					// The thumb's top is moved into global space and compared with the pointer's
					// y. A click above the thumb raises the position by 5% of scrollSize, which
					// scrolls back toward the top, and a click below lowers it. Example:
					// scrollSize 120 gives steps of 6.
					AsPoint pt = new AsPoint(_baseMc.localToGlobal(new AsPoint(0, _baseMc.getChildByName("scrollBarMc").y).v));
					float moveNum = _calcTouchScroll.m_scrollSize * 0.05f;
					if(pt.y > mousePos.y) {
						//上に移動ならスクロール設定をプラス.
						_calcTouchScroll.m_scrollPos += moveNum;
					} else if(pt.y + _baseMc.getChildByName("scrollBarMc").height < mousePos.y) {
						//下に移動ならスクロール設定をマイナス.
						_calcTouchScroll.m_scrollPos -= moveNum;
					}
				}
			} else {
				//アイテムドラッグスクロール終了.
				if(_calcTouchScroll.touchEnd(mousePos.y)) {
					// A tap goes to the item recorded at press time, and if its touch returns
					// false, its touchStart is called. With no recorded item, every item is
					// offered the tap.
					if(_touchItemIdx != -1) {
						ScrollViewItemBase item = _aItem[_touchItemIdx] as ScrollViewItemBase;
						if(!item.touch(InputManager.getInstance().getPoint())) {
							item.touchStart();
						}
					} else {
						_touch();
					}
				}
			}

			//このマウスイベントの排除を解く.
			InputManager.getInstance().m_onlyUseMode = null;
		}
		return false;
	}

	/// <summary>
	/// タッチ処理.
	/// </summary>
	protected virtual void _touch() {
		int itemNum = _aItem.Count;
		AsPoint mousePos = InputManager.getInstance().getPoint();
		for(int idx = 0; idx < itemNum; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			// Only the first item that accepts the touch is handled.
			if(item.touch(mousePos)) {
				break;		//1つでもタッチとったらループ終了.
			}
		}
	}

	/// <summary>
	/// 長押し.
	/// </summary>
	protected virtual void _longTouch() {
		int itemNum = _aItem.Count;
		AsPoint mousePos = InputManager.getInstance().getPoint();
		for(int idx = 0; idx < itemNum; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			if(item.longTouch(mousePos)) {
				//ドラッグ排除解除.
				InputManager.getInstance().m_onlyUseMode = null;
				break;
			}
		}
	}

	/// <summary>
	/// 押し込み中処理.
	/// </summary>
	protected virtual void _touchDown() {
		int itemNum = _aItem.Count;
		AsPoint mousePos = InputManager.getInstance().getPoint();
		for(int idx = 0; idx < itemNum; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			if(item.touchDown(mousePos)) {
				break;	//1つでもタッチとったらループ終了.
			}
		}
	}

	/// <summary>
	/// 個別タッチコールバック.
	/// </summary>
	protected virtual void _cbTouchStart(ScrollViewItemBase item) {
		if(_cbTouch != null && item.m_bCallback) {
			// This view's mouse input is turned off before the outer callback runs, and
			// _cbTouchEnd turns it back on.
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbTouch(item);
		}
	}

	/// <summary>
	/// 個別長押しコールバック.
	/// </summary>
	protected virtual void _cbLongTouchStart(ScrollViewItemBase item) {
		if(_cbLongTouch != null && item.m_bCallback) {
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbLongTouch(item);
		}
	}

	/// <summary>
	/// 個別押し込みコールバック.
	/// </summary>
	protected virtual void _cbTouchDownStart(ScrollViewItemBase item) {
		if(_cbTouchDown != null && item.m_bCallback) {
			InputManager.getInstance().enableMouseCallback(this, false);
			_cbTouchDown(item);
		}
	}

	/// <summary>
	/// 個別タッチ終了コールバック.
	/// </summary>
	protected virtual void _cbTouchEnd(ScrollViewItemBase item) {
		//表示を更新.
		_updateItemList();

		//再起動.
		InputManager.getInstance().enableMouseCallback(this, _bEnable);
	}

	/// <summary>
	/// マウスオーバー.
	/// </summary>
	/// <param name="bScroll">スクロール中ならtrue.</param>
	protected virtual void _onMouse(bool bScroll) {
		int itemNum = _aItem.Count;
		// false passes the pointer position to each item's onMouse, and true calls offMouse on
		// every item.
		if(!bScroll) {
			AsPoint mousePos = InputManager.getInstance().getPoint();
			for(int idx = 0; idx < itemNum; ++idx) {
				ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
				item.onMouse(mousePos);
			}
		} else {
			for(int idx = 0; idx < itemNum; ++idx) {
				ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
				item.offMouse();
			}
		}
	}

	/// <summary>
	/// タッチしたアイテムのインデックスを取得.
	/// </summary>
	/// <returns>アイテムのインデックス(タッチしていない場合:-1)</returns>
	protected virtual int _getTouchIdx() {
		int itemNum = _aItem.Count;
		AsPoint mousePos = InputManager.getInstance().getPoint();
		for(int idx = 0; idx < itemNum; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;
			if(item.isTouch(mousePos)) {
				// Items are checked in list order, and the first hit wins.
				return idx;	//1つでもタッチとったらループ終了.
			}
		}
		return -1;
	}

	/// <summary>
	/// ドラッグコントロール.
	/// </summary>
	protected virtual void _dragControl() {
		//計算.
		_calcTouchScroll.control();

		//長押し判定.
		if(_calcTouchScroll.m_bLongTouch) {
			_longTouch();
		}

		//リスト位置を調整.
		_itemControl();

		//スクロールバーを調整.
		_updateScrollBar();
	}

	/// <summary>
	/// リストアイテムの位置を調整.
	/// </summary>
	/// <returns>全体のサイズ</returns>
	protected virtual float _itemControl() {
		//計算.
		float maxSize = 0;
		float leadingSize = 0;
		for(int idx = 0, num = _aItem.Count; idx < num; ++idx) {
			ScrollViewItemBase item = _aItem[idx] as ScrollViewItemBase;

			maxSize += leadingSize;
			// Each item sits at the scroll position plus the height stacked above it. For items of
			// height 100, 50 and 80, the offsets are 0, 102 and 154, and the method returns 234.
			item.m_sprite.y = _calcTouchScroll.m_scrollPos + maxSize;

			//非表示
			Rectangle rect = item.m_rect;
			// m_rect is read after the y update. Items with a bottom above 0 or a top beyond 576
			// are detached from listPartsNull, and the rest are attached again.
			if(rect.bottom < 0 || rect.top > 576) {
				item.removeParent();
			} else {
				item.setParent((_baseMc.getChildByName("listPartsNull") as MovieClip));
			}

			maxSize += item.m_size;
			leadingSize = _LEADING_SIZE;
		}
		return maxSize;
	}
}
