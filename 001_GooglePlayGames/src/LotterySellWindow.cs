using System.Collections;
using pumpkin.display;
using static ZnCallback;
/// カクレクマバン売却窓
///
/// 作成日：2014/08/05
///
public class LotterySellWindow
{

	// 表示コンテナ
	MovieClip _baseMc;
	// inOutクリップ
	InStayOutClip _isoMc;
	// スクロールリスト
	LotterySellScroll _scrollList;
	// yes時に呼ぶコールバック
	DefaultCallback _cbYesButton;
	// 会話用メッセージセット
	AreaCampFacilitiesConversation _messageSet;

	/// <summary>
	/// Both buttons share _cbSystemButton, which tells them apart by reference comparison against
	/// these fields.
	/// </summary>
	ButtonBase _yesBtn;
	ButtonBase _noBtn;

	// 売却物一覧データ
	private ArrayList _aSellItem;
	// キャンセル押したかどうか
	bool _bCancel = false;

	//バックキー
	// バックキー登録用
	private const int _BACKBUTTON_YES = 0;
	/// <summary>
	/// Only the No button is registered, so the Android back key acts as a cancel and never
	/// confirms the sale.
	/// </summary>
	private AndroidBackKey _backkey;
	
	//----------------------------------------------
	// public method
	//----------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">表示を親側に入れるコンテナ</param>
	/// <param name="aLotteryListItem">引き換えたくじのリスト</param>
	/// <param name="sellPrice">売却価格</param>
	/// <param name="cbYesButton">yesボタンが押されたときのコールバック</param>
	/// <param name="messageSet">会話メッセージ用セット</param>
	public LotterySellWindow(DisplayObjectContainer parent, ArrayList aLotteryListItem, int sellPrice, DefaultCallback cbYesButton, AreaCampFacilitiesConversation messageSet)
	{
		//----データ初期化
		// リソース読み込み
		_baseMc = ResourceManager.getInstance().createResource("ItemSellWinMc", "main/fukubiki.swf");
		// 表示コンテナにいれておく
		parent.addChild(_baseMc);

		// inOutを作成
		_isoMc = new InStayOutClip(_baseMc);
		// 会話用メッセージセットを保存
		_messageSet = messageSet;
		// 売却物一覧データを保存しておく
		_aSellItem = aLotteryListItem;

		// yesボタン時に呼ばれるコールバック
		_cbYesButton = cbYesButton;

		// スクロールリストを初期化
		_scrollList = new LotterySellScroll(_baseMc.getChildByTree("SellWinMc.listMc"));
		//------ボタン初期化
		_yesBtn = ButtonManager.getInstance().createButton(
			_baseMc.getChildByTree("SellWinMc.YesBtn"),
			new ButtonCallback(_cbSystemButton),
			null, null);	//Yesボタン
		// Buttons start disabled through setEnable(false) below and are enabled only once the in
		// animation finishes in cbStartIn.
		_noBtn = ButtonManager.getInstance().createButton(
			_baseMc.getChildByTree("SellWinMc.NoBtn"),
			new ButtonCallback(_cbSystemButton),
			null, null);	//Noボタン

		//------ 削除確認画面
		// ボタン名
		TextControl.setIdText(_yesBtn.movie.getChildByTree("textMc.textDt"), 1, false);	//「はい」ボタンテキスト
		TextControl.setIdText(_noBtn.movie.getChildByTree("textMc.textDt"), 2, false);	//「いいえ」ボタンテキスト
		// タイトル文字
		TextControl.setText(_baseMc.getChildByTree("SellWinMc.titleMc.titleDt"), _messageSet.getMessage(50), false);
		// メッセージ
		TextControl.setText(_baseMc.getChildByTree("SellWinMc.MessageMc.textDt"), Printf.printf(
					_messageSet.getMessage(52), sellPrice), false);

		//----------------
		// ボタンなどを操作できないように
		setEnable(false);



		//-----
		// バックキー処理登録
		_backkey = new AndroidBackKey(this, _BACKBUTTON_YES);
		// ボタン登録（いいえのみ）
		_backkey.addBackKeyButton(_noBtn);
		
		// 売却アイテムをセットする
		createListItem();

		// 演出を開始
		_isoMc.startIn(cbStartIn);

	}

	/// <summary>
	/// 開放処理
	/// </summary>
	public void release()
	{
		// バックキーリリース
		if (_backkey != null)
		{
			// Each release step null-checks and then clears its field, so calling release twice
			// does nothing the second time.
			_backkey.release();
		}
		_backkey = null;


		//--------------------------
		// ボタンを解放
		if (_yesBtn != null)
		{
			ButtonManager.getInstance().delButton(_yesBtn);
		}
		_yesBtn = null;
		if (_noBtn != null)
		{
			ButtonManager.getInstance().delButton(_noBtn);
		}
		_noBtn = null;
		
		//---------------------------
		// スクロールリスト開放
		if (_scrollList != null)
		{
			_scrollList.release();
		}
		_scrollList = null;

		//-----
		// InStayOutクリップを開放
		if (_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc = null;
		// 表示リソースを開放
		if (_baseMc != null && _baseMc.parent != null)
		{
			// The base clip is detached only if it still has a parent; a clip already removed
			// elsewhere is just dropped.
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		if (_scrollList != null)
		{
			_scrollList.control();
		}
	}

	/// <summary>
	/// 取得：演出終了
	/// </summary>
	/// <returns>演出終了したか</returns>
	public bool m_bEnd
	{
		// This throws once release has cleared _isoMc, so the caller should read it before
		// releasing.
		get { return _isoMc.m_bEnd; }
	}

	/// <summary>
	/// 取得：キャンセル押したかどうか
	/// </summary>
	public bool m_bCancel
	{
		get { return _bCancel; }
	}

	//----------------
	// private method

	/// <summary>
	/// スクロールアイテムを作成
	/// </summary>
	private void createListItem()
	{
		// 値をセットしたものをアイテムリストに格納
		foreach (LotteryResultListItem itemData in _aSellItem)
		{
			// Every entry of _aSellItem must be a LotteryResultListItem, or the foreach cast
			// throws InvalidCastException.
			LotterySellScrollItem scrollItem = new LotterySellScrollItem(itemData.m_info, _messageSet);
			_scrollList.createListItem(scrollItem);
		}
	}


	/// <summary>
	/// 選択を許可するかどうかをセットする
	/// </summary>
	/// <param name="bEnable">選択を許可するか</param>
	private void setEnable(bool bEnable)
	{
		if (_scrollList != null)
		{
			_scrollList.enable(bEnable);
		}
		if (_yesBtn != null)
		{
			_yesBtn.enable(bEnable);
		}
		if (_noBtn != null)
		{
			_noBtn.enable(bEnable);
		}
	}



	/// <summary>
	/// 演出開始処理終了のコールバック
	/// </summary>
	/// <param name="iso">対象クリップ</param>
	private void cbStartIn(InStayOutClip iso)
	{
		// 選択できるようにする
		setEnable(true);
	}

	/// <summary>
	/// 画面システムボタン押下時処理
	/// </summary>
	/// <param name="btn">押下したボタンインスタンス</param>
	/// <param name="pos">判定座標</param>
	private void _cbSystemButton(ButtonBase btn, AsPoint pos)
	{
		// 操作を不可に
		setEnable(false);

		//------
		// 演出開始
		_isoMc.startOut(null);

		//---
		// yesが押されたら
		if (btn == _yesBtn)
		{
			// yesコールバックを呼ぶ
			_cbYesButton();
			// キャンセルフラグ戻し
			_bCancel = false;
		}
		// A press is handled only once, because setEnable(false) above stops any second button
		// from reacting while the out animation plays.
		if (btn == _noBtn)
		{
			// キャンセルフラグ立て
			_bCancel = true;
		}

	}
}
