/*
 * Builds a one-level selection window. The SingleWin symbol is chosen by item count (2 to 6)
 * unless _changeSymbolName is set. The clip is centred on a 1024 by 576 screen and wrapped in a
 * WindowSelectDisplay that closes on an outside click or the back key. Each click runs the sort,
 * filter and select handlers, and that display's close notice sets _bClose.
 */
using System.Collections.Generic;

abstract public class WindowSelectSingleWindowBase : WindowSelectWindowBase
{
	// コンストラクタ
	public WindowSelectSingleWindowBase() : base()
	{}
	
	// 初期化
	override public void construct(pumpkin.display.DisplayObjectContainer parent, string title, System.Collections.ArrayList aSort, List<WindowSelectButtonBase> aButtonItem)
	{
		// ボタン数でウィンドウ種類変更
		int buttonNum = aButtonItem.Count;
		DebugUtil.assert(buttonNum >= 2 && buttonNum <= 6, "ソートウィンドウを作成するためのボタン数を2～6個にしてください");
		string symbolName = "SingleWin" + buttonNum + "BtnMc";

		// 特別なウィンドウ生成を行いたい場合に変更処理を行う
		if(_changeSymbolName.Length > 0)
		{
			symbolName = _changeSymbolName;
		}

		base.construct(parent, symbolName, aSort, aButtonItem);
		
		// The clip is centred on 512 by 288. For example, a width of 400 gives x = 512 - 200 =
		// 312.
		_mc.x = (float)(512d - _mc.width * 0.5d);
		_mc.y = (float)(288d - _mc.height * 0.5d);

		// ウィンドウタイトル
		TextControl.setText(_mc.getChildByTree("WindowMc.TitleTextMc.textDt"), title);
		// 選択状態
		_window = new WindowSelectDisplay(_mc, aButtonItem, this._cbButtonClick, this._cbClose,true);
		_resultLabel = string.Empty;
	}
	
	// 項目をクリック
	override protected void _cbButtonClick(WindowSelectButtonBase item,ButtonBase btn)
	{
		// ソート
		_callFuncSort(item);
		// フィルター
		_callFuncFilter(item);
		// 選択
		_callFuncSelect(item);
	}
	
	// ウィンドウのイネーブル
	override protected void _enableWindow(bool sw)
	{
		_window.enableWindow(sw);
	}

	// クローズ通知
	override protected void _cbClose(WindowSelectDisplay wnd)
	{
		if (_window.Equals(wnd))
			_bClose = true;
	}
}
