/*
 * Menu window that loads its frame clip from the window UI resource, lays items out in a grid of
 * _horzSize columns and resizes the frame to fit them. _itemRearrangement takes a uniform cell
 * size from the largest items and stacks rows using the style's margins. It then applies any fixed
 * size and tells each item its final width and height. open can move the window so the frame stays
 * inside an adjustment area of 1024 by 576 unless changed. opened applies the same clamp without
 * converting coordinates and runs the open steps at once. A click outside the frame cancels the
 * menu.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

/// <summary>メニュー表示ウィンドウ 生成
/// </summary>
public class WindowMenu : WindowBase
{
	protected MovieClip			_windowMc;
	protected bool				_bAutoAdjust;
	protected int				_horzSize;
	/// <summary>
	/// These are the bounds that open and opened keep the frame inside. They can be set through
	/// m_adjustHeight and m_adjustWidth.
	/// </summary>
	protected int				_adjustHeight = 576;
	protected int				_adjustWidth = 1024;

	public WindowMenu(DecideCallback cbDecide = null , int sAddSpace=0 , WindowStyle windowStyle = null) : base(cbDecide , windowStyle)
	{
		_windowMc = ResourceManager.getInstance().createResource("windowBaseMc" , "UserInterface/UI_Window.swf");
		base.addChild(_windowMc);
		// sAddSpace moves the item container right. That container offset later pads the frame on
		// both sides in _itemRearrangement.
		_windowMc.getChildByName("topNullMc").x += sAddSpace;
		_baseMc = _windowMc.getChildByName("base") as MovieClip;
		_horzSize = 1;
	}

	/// <summary>ウィンドウを開放する
	/// </summary>
	override public void release()
	{
		if (_windowMc != null)
		{
			if (_windowMc.parent != null)
			{
				_windowMc.parent.removeChild(_windowMc);
			}
			_windowMc = null;
		}
		base.release();
	}

	// ウインドウ処理開始
	override public void open(float xs , float ys , int type = 1)
	{
		AsPoint pos = new AsPoint(xs , ys);
		if (_bAutoAdjust == true)
		{
			// Clamping happens in global coordinates, then the point is converted back. For
			// example, a frame 300 high at global y 400 would pass 576, so y becomes 276. A frame
			// taller than 576 is pinned to 0.
			pos = new AsPoint(localToGlobal(pos.v));
			if (_backMcSize.y + pos.y > _adjustHeight)
			{
				pos.y = UnityEngine.Mathf.Max(0, _adjustHeight - _backMcSize.y);
			}
			if (_backMcSize.x + pos.x > _adjustWidth)
			{
				pos.x = UnityEngine.Mathf.Max(0, _adjustWidth - _backMcSize.x);
			}
			pos = new AsPoint(globalToLocal(pos.v));
		}
		base.open(pos.x , pos.y , type);
	}

	// 強制オープン
	public void opened(float xs , float ys , int type = 1)
	{
		// Same clamp as open, but applied to the given coordinates directly.
		if (_backMcSize.y + ys > _adjustHeight)
		{
			ys = UnityEngine.Mathf.Max(0, _adjustHeight - _backMcSize.y);
		}
		if (_backMcSize.x + xs > _adjustWidth)
		{
			xs = UnityEngine.Mathf.Max(0, _adjustWidth - _backMcSize.x);
		}
		// Calls the three open steps back to back in one call.
		_openInit(xs , ys , type);
		_openStart();
		_openEnd();
	}

	override protected void _openInit(float xs , float ys , int type = 1)
	{
		base._openInit(xs , ys , type);
		// Shows the frame's label for the open type, and then looks up _baseMc again.
		ZnUtils.StopLabel(_windowMc, _A_TYPE_TO_LABEL[_type]);
		_baseMc = _windowMc.getChildByName("base") as MovieClip;
	}

	// 横に並べる数を変更
	public void changeHorz(int num , float margin = 0)
	{
		_horzSize = num;
		_windowStyle.m_horzMargin = margin;
		_itemRearrangement();
	}

	// 強制終了
	public void forceCancel()
	{
		// The sound plays only if the cancel handler set _bCancel and sound is on.
		_cbCancel();
		if (_bCancel == true)
		{
			if (_bSound == true)
			{
				AsSoundManager.getInstance().playSe(17, 1, 2, 0);
			}
		}
	}

	// 横幅配列取得
	public ArrayList getHorzMargins()
	{
		ArrayList arr = new ArrayList();
		float preX = 0;
		for (int ii = 0 ; ii < _aItem.Count ; ii++)
		{
			// Collects at most _horzSize gaps, one for each item that is not single-row, in list
			// order. Each gap is the x distance from the previous item, and the first is measured
			// from 0. For example, items at x 0, 120 and 240 with two columns give [0, 120].
			if (_horzSize <= arr.Count)
			{
				break;
			}
			WindowItem item = _aItem[ii] as WindowItem;
			if (item.m_bSingleHorz == true)
			{
				continue;
			}
			arr.Add(item.x - preX);
			preX = item.x;
		}
		return arr;
	}

	//-------------------------------------------------------------
	// 外側クリックコールバック
	//-------------------------------------------------------------
	override protected void _cbOuterClick()
	{
		// Cancels only when the window is on stage and the mouse is outside the frame clip.
		if (stage != null && AScomp.hitTestPoint(_windowMc , Mouse.stageX , Mouse.stageY) == false)
		{
			forceCancel();
		}
	}

	//-------------------------------------------------------------
	// アイテム位置再調整
	//-------------------------------------------------------------
	override protected void _itemRearrangement()
	{
		int num = 0;
		float ys;
		float xs = ys = 0;
		MovieClip maskMc = _windowMc.getChildByName("topNullMc") as MovieClip;
		AsPoint pos = new AsPoint(0 , 0);
		pos.x += _windowStyle.m_leftMargin;
		pos.x += _windowStyle.m_rightMargin;
		pos.y += _windowStyle.m_topMargin;
		AsPoint itemMaxSize = new AsPoint(0 , 0);

		foreach (WindowItem item in _aItem)
		{
			if (item.m_bRearrangement == false)
			{
				continue;
			}
			// First pass: the cell width comes from the widest masked item that is not single-row,
			// and the cell height from the tallest item that is not single-row. Single-row items
			// do not count.
			if (item.m_bMask == true && item.m_bSingleHorz == false && item.m_size.x > itemMaxSize.x)
			{
				itemMaxSize.x = item.m_size.x;
			}
			if (item.m_bSingleHorz == false && item.m_size.y > itemMaxSize.y)
			{
				itemMaxSize.y = item.m_size.y;
			}
		}
		foreach (WindowItem item in _aItem)
		{
			// 再調整をしない場合は無視
			if (item.m_bRearrangement == false)
				continue;

			// A single-row item first closes any partial row, advancing by that row's height plus
			// the vertical margin.
			if (item.m_bSingleHorz == true && num > 0)
			{
				pos.y += ys + _windowStyle.m_vertMargin;
				num = 0;
			}
			if (item.m_bSingleHorz == true || num == 0)
			{
				xs = ys = 0;
			}
			item.y = pos.y;
			item.x = xs;
			if (item.m_bMask == true)
			{
				// Unmasked items go directly on the window and are moved down by the container's
				// y, so they line up with masked items.
				maskMc.addChild(item);
			}
			else
			{
				addChild(item);
				item.y += maskMc.y;
			}

			// Columns advance by the uniform cell width, not by each item's own width.
			xs += itemMaxSize.x + _windowStyle.m_horzMargin;

			if (ys < item.m_size.y)
				ys = item.m_size.y;

			num++;

			// A row ends after _horzSize items or after a single-row item. For example, 5 items in
			// 2 columns give rows of 2, 2 and 1.
			if (num == _horzSize || item.m_bSingleHorz == true)
			{
				pos.y += ys;
				pos.y += _windowStyle.m_vertMargin;
				num = 0;
				ys = 0;
			}
		}

		// Content width is the number of columns times the cell width plus the gaps between them.
		// For example, a cell of 200, 2 columns and a margin of 10 give 410.
		pos.x = itemMaxSize.x * _horzSize + _windowStyle.m_horzMargin * (_horzSize - 1);
		// Replaces the vertical margin added after the last completed row with the bottom margin.
		// ys is zero when that last row was completed.
		pos.y += (_windowStyle.m_bottomMargin - _windowStyle.m_vertMargin) + ys;
		if (_windowStyle.m_fixedSize.x > 0 && pos.x < _windowStyle.m_fixedSize.x)
		{
			pos.x = _windowStyle.m_fixedSize.x;
			// When a fixed width widens the window, the cell width is recomputed so the columns
			// fill it.
			itemMaxSize.x = (pos.x - _windowStyle.m_horzMargin * (_horzSize - 1)) / _horzSize;
		}
		if (_windowStyle.m_fixedSize.y > 0 && pos.y < _windowStyle.m_fixedSize.y)
		{
			pos.y = _windowStyle.m_fixedSize.y;
		}
		//ウインドウの装飾用ムービーサイズ変更
		_windowMc.getChildByName("base").width = pos.x + maskMc.x * 2;
		//ウインドウの装飾用ムービーサイズ変更
		_windowMc.getChildByName("base").height = pos.y + maskMc.y * 2;
		//実際の外枠のサイズ
		_backMcSize.x = pos.x + maskMc.x * 2;
		// The frame size includes the container offset on both sides, and open clamps against this
		// size.
		_backMcSize.y = pos.y + maskMc.y * 2;
		//ボタンウィンドウ用にリサイズ
		foreach (WindowItem item in _aItem)
		{
			if (item.m_bRearrangement == true)
			{
				if (item.m_bSingleHorz == false)
				{
					// Items that are not single-row get the cell size, while single-row items get
					// the whole content width and height.
					item.setWidth(itemMaxSize.x);
				}
				else
				{
					item.setWidth(pos.x);
				}
				if (item.m_bSingleHorz == false)
				{
					item.setHeight(itemMaxSize.y);
				}
				else
				{
					item.setHeight(pos.y);
				}
			}
		}
		MovieClip bkMc = _windowMc.getChildByName("base") as MovieClip;
		bkMc.width = _backMcSize.x;
		bkMc.height = _backMcSize.y;
		bkMc.scaleX = 1;
		bkMc.scaleY = 1;
	}


	/// <summary>アジャストの高さ
	/// </summary>
	public int m_adjustHeight { set { _adjustHeight = value; } }

	/// <summary>アジャストの幅
	/// </summary>
	public int m_adjustWidth { set { _adjustWidth = value; } }

	/// <summary>自動補完
	/// </summary>
	public bool m_bAutoAdjust { set { _bAutoAdjust = value; } }
}
