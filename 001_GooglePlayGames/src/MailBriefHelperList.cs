using System.Collections;
using pumpkin.display;
using pumpkin.events;

// メールボックス用リストアイテムリスト
public class MailBriefHelperList : ScrollViewBase
{

	//---------------------
	/// 定数宣言

	/// <summary>
	/// 一度に作成するMCの数
	/// </summary>
	protected const int _CREATE_MC_NUM = 5;

	//------------------
	/// 変数宣言
	//-- キャッシュリスト
	protected ArrayList _aItemMc;
	// 1項目の高さ
	private float _itemHeight;

	//---- コンストラクタ
	/// <summary>
	/// メールボックスリスト作成
	/// </summary>
	/// <param name="baseMc">どのコンテナに追加するか</param>
	public MailBriefHelperList (DisplayObjectContainer baseMc)
		: base(baseMc)
	{
		//--
		// 初期化
		_aItemMc = new ArrayList ();
		
		// 項目の高さ
		MovieClip basemc = ResourceManager.getInstance().createResource ("mailListBtn", MailboxMenu.UI_MAILBOX_SWF);
		// This clip is created only to measure the item height; it is never added to the display
		// or to the pool.
		_itemHeight = basemc.height;
	}

	/// <summary>
	/// 開放処理
	/// </summary>
	public override void release ()
	{
		base.release ();

		if (_aItemMc != null)
		{
			// 追加している表示リソースを開放
			foreach (MovieClip mc in _aItemMc)
			{
				// 親から除く
				if (mc.parent != null)
				{
					mc.parent.removeChild (mc);
				}
			}
			// Pooled clips are detached here; any clips still lent out are removed by their
			// helpers' release.
			_aItemMc = null;
		}
	}

	/// <summary>
	/// 項目を追加
	/// </summary>
	/// <param name="aMailInfo">追加したいメールデータリスト</param>
	/// <param name="cbClickButton">メール選択時のコールバック</param>
	/// <param name="cbCheckButton">チェックボタンが押されたときのコールバック</param>
	/// <param name="cbStatusButton">ステータスボタンが押されたときのコールバック</param>
	public void addItem (
		ArrayList aMailInfo,
		ScrollViewBase.CallbackFunc cbClickButton,
		ScrollViewBase.CallbackFunc cbCheckButton,
		ScrollViewBase.CallbackFunc cbStatusButton)
	{
		// いらないかもしれないけど、今のところ精査に消しておこう
		clearItem ();

		// 追加する
		for (int i = 0, j = aMailInfo.Count; i < j; ++i)
		{
			// メールヘルパー作る
			MailBriefHelper mailItemHelper = new MailBriefHelper (
				_itemHeight,
				_cbItemInRange,
				_cbItemOutRange);

			// これでヘルパーが作られます
			mailItemHelper.setup (
				aMailInfo[i] as MailInfo,
				cbClickButton,
				cbCheckButton,
				cbStatusButton);
			// 存在するので入らせます
			mailItemHelper.enable (true);

			// 入れる
			_addItem (mailItemHelper);
		}
	}


	/// <summary>
	/// すべてのアイテムを消す
	/// </summary>
	public void clearItem ()
	{
		// 必要なくなったリソースは保持しておく
		for (int i = 0, j = _aItem.Count; i < j; ++i)
		{
			// Before release clears it, the helper's clip is reclaimed into the pool, so clips are
			// reused across addItem calls.
			MailBriefHelper tmpItem = _aItem[i] as MailBriefHelper;
			if (tmpItem.m_baseMc != null)
			{
				_aItemMc.Add (tmpItem.m_baseMc);
			}
			// 開放
			tmpItem.release ();
		}
		// 解放をすると配列がおかしくなるようです
		_aItem = new ArrayList ();

		// 表示もさせておいて解放するとこまで面倒に見ようよ！
		reset ();
	}

	/// <summary>
	/// すべてのメールにチェック
	/// </summary>
	public void checkAll ()
	{
		// Off-screen items are checked too, because check writes the flag to MailInfo even when no
		// clip is attached.
		for (int i = 0, j = _aItem.Count; i < j; ++i)
		{
			MailBriefHelper tmpItem = _aItem[i] as MailBriefHelper;
			// チェックする
			tmpItem.check (true);
		}
	}

	//-----
	//----- コールバック
	//-----
	/// <summary>
	/// 項目が範囲内に入ったときのコールバック
	/// </summary>
	/// <param name="mail">対象ヘルパー</param>
	protected void _cbItemInRange (MailBriefHelper mail)
	{
		// アイテムをキャッシュから引いてきて、見てもらう
		mail.inRange (_getItemMc());
	}

	/// <summary>
	/// 項目が範囲外に行ったときのコールバック
	/// </summary>
	/// <param name="mail">対象ヘルパー</param>
	protected void _cbItemOutRange (MailBriefHelper mail)
	{
		// キャッシュ戻す
		if (mail.m_baseMc != null)
		{
			// The clip goes back into the pool before outRange clears the helper's reference to
			// it.
			_aItemMc.Add (mail.m_baseMc);
		}

		mail.outRange ();
	}



	/// <summary>
	/// MCをキャッシュから引いてくる
	/// </summary>
	/// <returns>キャッシュから取り出したMC</returns>
	protected MovieClip _getItemMc ()
	{
		// When the pool is empty, _CREATE_MC_NUM (5) clips are created at once, so the index 0
		// read below always succeeds.
		if (_aItemMc.Count == 0)
		{
			// キャッシュがなかったら
			_createItemMc ();
		}
		MovieClip tmpItem = _aItemMc[0] as MovieClip;
		// Removing from the front makes the pool hand out clips first in, first out.
		_aItemMc.RemoveAt (0);
		return tmpItem;
	}

	/// <summary>
	/// 必要なとき以外では作成しないリストアイテムを作成
	/// </summary>
	protected void _createItemMc ()
	{
		// The present text is set only here, at creation. Helpers blank it for some categories,
		// and a reused clip keeps that blank.
		for (int i = 0; i < _CREATE_MC_NUM; ++i)
		{
			// リソース作成
			MovieClip itemMc = ResourceManager.getInstance().createResource (
				"mailListBtn",
				MailboxMenu.UI_MAILBOX_SWF);
			// プレゼント取得メッセージはここだけでかいていいの？
			TextControl.setText (
				itemMc.getChildByName ("presentDt"),
				MessageManager.getInstance().getMessage(1214));
			// キャッシュにいれておく
			_aItemMc.Add (itemMc);
		}
	}

	/// <summary>
	/// ヘルパー通知用のコールバック
	/// </summary>
	/// <param name="mail">対象ヘルパー</param>
	public delegate void ProfCallbackFunc (MailBriefHelper mail);

}
