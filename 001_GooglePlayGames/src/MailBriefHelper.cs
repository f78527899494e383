/*
 * Draws one mail row in a recycled scroll list. The constructor keeps the row height and the
 * owner's in-range and out-of-range callbacks, and setup attaches a MailInfo and the click
 * callbacks. When the base scroll item reports entering view, _inRange asks the owner, which
 * passes a pooled MovieClip to inRange; that builds buttons, the icon container and texts from the
 * MailInfo. outRange drops buttons and views so the clip can go back to the pool, but keeps the
 * icon loader for reuse. release tears everything down, loader included.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// メールボックス用リストアイテム
/// </summary>
public class MailBriefHelper : ScrollViewItemBase
{
	// アイコンのラベル
	private const string _LABEL_ICON_OPERATION = "icon1";
	private const string _LABEL_ICON_QUEST = "icon2";
	private const string _LABEL_ICON_LOGIN = "icon4";
	private const string _LABEL_ICON_OTHER = "icon5";
	private const string _LABEL_ICON_CARAVAN = "icon6";
	private const string _LABEL_ICON_IMPORTANT = "important";
	private const string _LABEL_ICON_DEFAULT = _LABEL_ICON_OTHER;
	// ステータスのラベル
	private const string _LABEL_STATUS_UN_RECEIVED = "page1";
	private const string _LABEL_STATUS_RECEIVED = "page2";

	// 表示の親
	private MovieClip _baseMc;
	// チェックボタン
	private ButtonBase _checkButton;
	// ステータスボタン
	private ButtonBase _statusButton;

	// メールデータ（たんなるポインタ）
	private MailInfo _mailInfo;
	// 押したときのリスナー
	private ScrollViewBase.CallbackFunc _cbOpenButton;
	// チェックボタン押したときのリスナー
	private ScrollViewBase.CallbackFunc _cbCheckButton;
	// ステータスボタン押したときのリスナー
	private ScrollViewBase.CallbackFunc _cbStatusButton;
	// モンスターシートのアイコンコンテナ
	private Sprite _iconParent;
	// アイコンのサイズ
	private float _iconSize;
	// アイコンのローダー
	private PngImageLoader _loader;

	// スクロールの高さ
	private float _mcHeight;

	//面倒なのであらかじめ関数を保持しておく
	private MailBriefHelperList.ProfCallbackFunc _cbInRange;
	private MailBriefHelperList.ProfCallbackFunc _cbOutRange;

	/// <summary>
	/// へるパーの作成
	/// </summary>
	/// <param name="height">スクロールデータ高さ</param>
	/// <param name="cbInRange">範囲内入ったとき</param>
	/// <param name="cbOutRange">範囲外出ていったとき</param>
	public MailBriefHelper (
		float height,
		MailBriefHelperList.ProfCallbackFunc cbInRange,
		MailBriefHelperList.ProfCallbackFunc cbOutRange)
		: base(new MovieClip())
	{
		_mcHeight = height;
		_cbInRange = cbInRange;
		_cbOutRange = cbOutRange;
		// inRange and check dereference _mailInfo, so setup must run before the row first enters
		// view.
		_mailInfo = null;
	}

	/// <summary>
	/// Non-null only between inRange and outRange; MailBriefHelperList reads it to return the clip
	/// to its cache before outRange or release clears it.
	/// </summary>
	public MovieClip m_baseMc
	{
		get { return _baseMc; }
	}

	/// <summary>
	/// 開放処理
	/// </summary>
	public override void release ()
	{
		base.release ();

		_releaseButton ();
		// モンスターシートのアイコンを開放
		if (_iconParent != null)
		{
			// _iconParent is non-null only between inRange and outRange, so here it is still
			// attached to the row clip.
			_iconParent.parent.removeChild (_iconParent);
			_iconParent = null;
		}
		// ローダー開放
		if (_loader != null)
		{
			// Only release frees the loader; outRange merely detaches it.
			_loader.release ();
			_loader = null;
		}


		// リソース開放
		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild (_baseMc);
		}
		_baseMc = null;
		_cbInRange = null;
		_cbOutRange = null;
		_mailInfo = null;
	}

	/// <summary>
	/// ヘルパーセットアップ
	/// </summary>
	/// <param name="mailInfo">メール情報</param>
	/// <param name="cbClickButton">押したときのコールバック</param>
	/// <param name="cbCheckButton">チェックボタン押したときのコールバック</param>
	/// <param name="cbStatusButton">ステータスボタン押したときのコールバック</param>
	public void setup (
		MailInfo mailInfo,
		ScrollViewBase.CallbackFunc cbClickButton,
		ScrollViewBase.CallbackFunc cbCheckButton,
		ScrollViewBase.CallbackFunc cbStatusButton)
	{
		// Old buttons are released before the new callbacks are stored, so they stop calling the
		// previous handlers.
		_releaseButton ();

		_mailInfo = mailInfo;
		_cbOpenButton = cbClickButton;
		_cbCheckButton = cbCheckButton;
		_cbStatusButton = cbStatusButton;
	}

	/// <summary>
	/// 入った時
	/// </summary>
	/// <param name="itemMc">次キャッシュから引き出してきたMC</param>
	public void inRange (MovieClip itemMc)
	{
		// 表示指定
		_baseMc = itemMc;
		_mc.addChild (_baseMc);

		// Received mails get a working check button showing the stored selection; unreceived mails
		// show the receive deadline and hide the check button.
		if (_mailInfo.m_isReceived)
		{
			// 受け取り終了
			_baseMc.getChildByName ("timelimitMc").visible = false;
			// チェックボタン
			_checkButton = new ButtonBase (
				_baseMc.getChildByName ("CheckBtn"),
				_cbCheckButtonFunction);
			_checkButton.visible (true);
			_addButton (_checkButton);

			// チェック反映
			check (_mailInfo.m_selectFlag);
		}
		else
		{
			// 受け取り可能
			_baseMc.getChildByName ("timelimitMc").visible = true;
			// 日付
			TextControl.setText (
				_baseMc.getChildByTree ("timelimitMc.textDt"),
				MailboxUtility.createLimitString (_mailInfo.m_receiveValidTime));

			// チェックボックス「受取」押したの時のように見えるのでやめました
			ZnUtils.StopLabel (_baseMc.getChildByName ("CheckBtn"), "disable");
			//表示はやめます。好みの問題らしいです・・・・
			MovieClip tempBtn = _baseMc.getChildByTree ("CheckBtn") as MovieClip;
			tempBtn.visible = false;
		}

		// 花寿院のモンスター枠を表示
		bool bMonsterFrame = false;
		// The monster frame and seat are shown only for division types 6 and 7.
		if (_mailInfo.m_divtype == 6 || _mailInfo.m_divtype == 7)
		{
			bMonsterFrame = true;
		}
		_baseMc.getChildByTree("monsFrameMc").visible = bMonsterFrame;
		_baseMc.getChildByTree("monsSeatMc").visible = bMonsterFrame;



		// モンスターだったらステータスボタンをつかいます
		if (_mailInfo.m_divtype == 3)
		{
			// ボタンのテキスト更新
			TextControl.setText (
				_baseMc.getChildByTree ("strengthBth.textMc.textDt"),
				MessageManager.getInstance().getMessage(685));

			// りりーすするときのために残します
			_statusButton = new ButtonBase (
				_baseMc.getChildByName ("strengthBth"),
				_cbStatusButtonFunction);
			_statusButton.visible (true);
			// これはステータス化けするはずです
			_addButton (_statusButton);
			// The status button exists only for division type 3 rows.
			DebugUtil.assert(_statusButton != null, "MailBriefHelper.as:_statusButton");

			// 特定モンスター用のアイコン
			DisplayObject monsterDisp = _baseMc.getChildByName ("monstersIconNull");
			DisplayObject defaultDisp = _baseMc.getChildByName ("iconNull");
			monsterDisp.visible = true;
			defaultDisp.visible = false;
			// The placeholder is shown just long enough to read its width as the icon size, then
			// hidden; it only marks where and how large the icon is.
			_iconSize = monsterDisp.width;
			monsterDisp.visible = false;

			// アイコンコンテナを作る
			_iconParent = new Sprite ();
			_iconParent.x = monsterDisp.x;
			_iconParent.y = monsterDisp.y;
			// Inserting at the placeholder's index pushes the placeholder up one, so the container
			// draws just beneath it.
			_baseMc.addChildAt (_iconParent, _baseMc.getChildIndex (monsterDisp));
		}
		else
		{
			// 独自アイコンを使う場合はステータスボタンを非表示に
			(_baseMc.getChildByName ("strengthBth") as MovieClip).visible = false;

			// 通常のアイコン
			DisplayObject monsterDisp = _baseMc.getChildByName ("monstersIconNull");
			DisplayObject defaultDisp = _baseMc.getChildByName ("iconNull");
			monsterDisp.visible = false;
			defaultDisp.visible = true;
			_iconSize = defaultDisp.width;
			defaultDisp.visible = false;

			// アイコンコンテナを作る
			_iconParent = new Sprite ();
			_iconParent.x = defaultDisp.x;
			_iconParent.y = defaultDisp.y;
			_baseMc.addChildAt (_iconParent, _baseMc.getChildIndex (defaultDisp));
		}

		// アイコン読み込みを開始
		if (_loader == null) {
			string filename = MailboxUtility.getAttachmentSmallIconFilenameByMailInfo (_mailInfo);
			if (filename != null && filename.Length > 0)
			{
				_loader = new PngImageLoader (filename, _cbLoaded);
			}
		}
		// コンテナにいれておく
		if (_loader != null)
		{
			// Each entry builds a new container, so the kept loader is re-parented into it.
			_iconParent.addChild (_loader);
		}

		// 表示
		if (_mailInfo.m_isImportant)
		{
			// 大事情報
			ZnUtils.StopLabel (_baseMc.getChildByName ("mailTypeIcon"), _LABEL_ICON_IMPORTANT);
			// The important flag is checked before icon ID, so an important mail always gets the
			// important label whatever its icon ID.
			TextControl.setText (
				_baseMc.getChildByTree ("mailTypeIcon.textMc.textDt"),
				MessageManager.getInstance().getMessage(1220));
		}
		else if (_mailInfo.m_iconId == 0)
		{
			// 運営
			ZnUtils.StopLabel (_baseMc.getChildByName ("mailTypeIcon"), _LABEL_ICON_OPERATION);
			TextControl.setText (
				_baseMc.getChildByTree ("mailTypeIcon.textMc.textDt"),
				MessageManager.getInstance().getMessage(1217));
		}
		else if (_mailInfo.m_iconId == 1)
		{
			// クエスト
			ZnUtils.StopLabel (_baseMc.getChildByName ("mailTypeIcon"), _LABEL_ICON_QUEST);
			TextControl.setText (
				_baseMc.getChildByTree ("mailTypeIcon.textMc.textDt"),
				MessageManager.getInstance().getMessage(1218));
		}
		else if (_mailInfo.m_iconId == 3)
		{
			// ウサギ商隊
			ZnUtils.StopLabel (_baseMc.getChildByName ("mailTypeIcon"), _LABEL_ICON_CARAVAN);
			// Unlike the other branches, the caravan text is set by message ID; the final fallback
			// only changes the label and sets no text.
			TextControl.setIdText (
				_baseMc.getChildByTree ("mailTypeIcon.textMc.textDt"), 1783);
		}
		else
		{
			// その他
			ZnUtils.StopLabel (_baseMc.getChildByName ("mailTypeIcon"), _LABEL_ICON_OTHER);
		}

		// 新着アイコンの表示設定
		_baseMc.getChildByName ("newIconMc").visible = _mailInfo.m_isNew;

		// プレゼント表示
		_baseMc.getChildByName ("presentDt").visible = (_mailInfo.m_presentCategory != 6
			&& _mailInfo.m_presentCategory != 9
			&& _mailInfo.m_presentCategory != 10) ;
		// Categories 6, 9 and 10 hide and clear presentDt; otherwise it shows the text set once
		// when MailBriefHelperList created the pooled clip.
		if (_mailInfo.m_presentCategory == 6 ||
			 _mailInfo.m_presentCategory == 9 ||
			 _mailInfo.m_presentCategory == 10)
		{
			// プレゼントデータなし
			TextControl.setText (
				_baseMc.getChildByName ("presentDt"),
				string.Empty);
		}

		// 項目
		TextControl.setText (
			_baseMc.getChildByTree ("senderNameMc.textDt"),
			_mailInfo.m_subject);

		// 変えるかもしれない
		if (_mailInfo.m_divtype == 3)
		{
			// レベル
			string level = string.Format ("{0}{1}", MessageManager.getInstance().getMessage(212), _mailInfo.m_dispMonsLevel);
			// The level text is message 212 followed by the level number.
			TextControl.setText (
				_baseMc.getChildByTree ("LvMc.textDt"),
				level);
			// 受取内容
			TextControl.setText (
				_baseMc.getChildByTree ("mailTitleMc.textDt"),
				MailboxUtility.createAttachmentNameTextByMailInfo (_mailInfo));
			// モンスターランク
			if (_mailInfo.m_monsCapRank > 0)
			{
				// The plus value appears only for a positive cap rank, e.g. 2 becomes "+2" in full
				// width; the rank clip then stops on frame 1 + rank, so rank 0 uses frame 1.
				TextControl.setText (
					_baseMc.getChildByTree ("rankMc.rankNumMc.numDt"),
					ZnUtils.str2zenkaku ("+" + _mailInfo.m_monsCapRank));
			}
			else
			{
				// 表示しない
				TextControl.setText (
					_baseMc.getChildByTree ("rankMc.rankNumMc.numDt"),
					string.Empty);
			}
			// モンスターランク
			ZnUtils.StopLabel (
				_baseMc.getChildByName("rankMc"),
				1 + _mailInfo.m_monsRank);
			// モンスター性別
			ZnUtils.StopLabel (
				_baseMc.getChildByName("sexMc"),
				MonsterCommon.getSexLabel (_mailInfo.m_monsSex));
			// アイテム数を非表示
			_baseMc.getChildByName ("itemNumMc").visible = false;
			// モンスター系を表示
			_baseMc.getChildByName ("LvMc").visible = true;
			// Pooled clips may come from either kind of row, so both branches set visibility of
			// all four fields explicitly.
			_baseMc.getChildByName ("rankMc").visible = true;
			_baseMc.getChildByName ("sexMc").visible = true;
		}
		else
		{
			// 受取項目
			string item = MailboxUtility.createAttachmentNameTextByMailInfo (_mailInfo);
			// 受取個数
			string num = MailboxUtility.createAttachmentNumTextByMailInfo (_mailInfo, true);
			// アイテム
			TextControl.setText (
				_baseMc.getChildByTree ("mailTitleMc.textDt"),
				item);
			// 個数
			TextControl.setText (
				_baseMc.getChildByTree ("itemNumMc.textDt"),
				num);

			// アイテム個数を表示
			_baseMc.getChildByName ("itemNumMc").visible = true;
			// Monster-only fields are hidden for item rows.
			_baseMc.getChildByName ("LvMc").visible = false;
			_baseMc.getChildByName ("rankMc").visible = false;
			_baseMc.getChildByName ("sexMc").visible = false;
		}

		// いつのところ
		string sendTime = MailboxUtility.createSendDateText (_mailInfo.m_sendTime);
		// 残り期間を表示
		sendTime = MailboxUtility.createReceiveLimitString(_mailInfo.m_sendTime);

		// 受取時間
		TextControl.setText (
			_baseMc.getChildByTree ("receiptTimeMc.textDt"),
			sendTime);
	}

	/// <summary>
	/// 外に出た時
	/// </summary>
	public void outRange ()
	{
		// ボタンを解放
		_releaseButton ();

		// ローダーがいれば解放（たんに見えないよにするだけ）
		if (_loader != null && _loader.parent != null)
		{
			// The loader is detached but kept, so re-entering view shows the icon without loading
			// it again.
			_loader.parent.removeChild (_loader);
		}
		// 表示リソースを開放
		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild (_baseMc);
		}
		// The owner has already cached this clip before calling here; clearing the field keeps
		// this helper from touching it after another row takes it.
		_baseMc = null;

		// アイコンコンテナがいれば表示をおとす
		if (_iconParent != null && _iconParent.parent != null)
		{
			// The container is discarded; inRange builds a new one for the next clip.
			_iconParent.parent.removeChild (_iconParent);
		}
		_iconParent = null;
	}


	/// <summary>
	/// メール情報取得
	/// </summary>
	/// <returns>メール情報</returns>
	public MailInfo getMailInfo ()
	{
		return _mailInfo;
	}


	/// <summary>
	/// チェック表示を反映
	/// </summary>
	/// <param name="bCheck">チェックデフォルト値</param>
	public void check (bool bCheck)
	{
		// The flag lives in MailInfo so it survives recycling; the check icon is updated only
		// while the row is in view.
		_mailInfo.m_selectFlag = bCheck;
		if (_baseMc != null)
		{
			// 表示画像を変える
			MovieClip mc = _baseMc.getChildByTree ("CheckBtn.checkIcon") as MovieClip;
			mc.visible = bCheck;
		}
	}


	//----- コールバック
	/// <summary>
	/// 範囲内に入った
	/// </summary>
	protected override void _inRange ()
	{
		// 呼び出しもとに通知
		if (_cbInRange != null)
		{
			// Runs when the base item enters view; the owner responds by calling inRange with a
			// cached clip.
			_cbInRange (this);
		}
	}

	/// <summary>
	/// 範囲外に出た
	/// </summary>
	protected override void _outOfRange ()
	{
		// 呼び出しもとに通知
		if (_cbOutRange != null)
		{
			// The owner caches m_baseMc and then calls outRange.
			_cbOutRange (this);
		}
	}

	/// <summary>
	/// チェックボタンが押されたとき呼ばれる関数
	/// </summary>
	/// <param name="button">ボタン</param>
	/// <param name="pt">判定座標</param>
	private void _cbCheckButtonFunction (ButtonBase button, AsPoint pt)
	{
		// 反転
		check (!_mailInfo.m_selectFlag);

		// 呼び出しもとに通知
		_cbCheckButton (this);
	}

	/// <summary>
	/// ステータスボタンが押されたとき呼ばれる関数
	/// </summary>
	/// <param name="button">ボタン</param>
	/// <param name="pt">判定座標</param>
	private void _cbStatusButtonFunction (ButtonBase button, AsPoint pt)
	{
		// クリックしたことにする
		_cbStatusButton (this);
	}




	/// <summary>
	/// ボタン状態をすべて破棄
	/// </summary>
	private void _releaseButton ()
	{
		// release でもおなじことやってます
		if (_checkButton != null)
		{
			// Called from setup, outRange and release, so it must tolerate buttons that were never
			// created.
			_checkButton.release ();
			_checkButton = null;
		}
		if (_statusButton != null)
		{
			_statusButton.release ();
			_statusButton = null;
		}
	}



	/// <summary>
	/// ローダーが読み込み終わったら呼ばれる (MonsterPhotoより拝借・・・)
	/// </summary>
	/// <param name="loader">ローダー</param>
	private void _cbLoaded (PngImageLoader loader)
	{
		// The longer side is scaled to _iconSize and the image is centred on the container origin;
		// e.g. 100x50 with size 40: scale 0.4, drawn 40x20 at x -20, y -10.
		Bitmap bmp = loader.m_bmp;
		// フレームをだれかに計算してもらう
		float scale = 1f;
		if (bmp.width > bmp.height)
		{
			// 横の大きい
			scale = _iconSize / bmp.width;
		}
		else
		{
			// 縦の大きい
			scale = _iconSize / bmp.height;
		}
		bmp.x = 0f - bmp.width * scale / 2f;
		bmp.y = 0f - bmp.height * scale / 2f;
		bmp.scaleX = scale;
		bmp.scaleY = scale;
	}


	/// <summary>
	/// スクロールサイズ取得
	/// </summary>
	/// <returns>スクロールする高さ</returns>
	protected override float _getScrollSize ()
	{
		// The height is the template clip's height, measured by MailBriefHelperList.
		return _mcHeight;
	}
	/// <summary>
	/// タッチ用関数
	/// </summary>
	/// <returns>タッチしたか</returns>
	protected override bool _touch ()
	{
		AsPoint pt = InputManager.getInstance ().getPoint ();
		// The hit test covers the whole row container, so a tap anywhere on it opens the mail.
		if (AScomp.hitTestPoint (_mc, pt.x, pt.y))
		{
			// ブリーフ画面を開く
			_cbOpenButton (this);
			return true;
		}
		return false;
	}
	/// <summary>
	/// ロングタッチ対応のタッチ処理
	/// </summary>
	/// <returns>ロングタッチしたか</returns>
	protected override bool _longTouch()
	{
		// Long touch is never reported for mail rows.
		return false;
	}
	
	/// <summary>
	/// ロングタッチモードデフォルト以外なので、いらない
	/// </summary>
	/// <returns>ロングタッチなどのためのタッチダウンか</returns>
	protected override bool _touchDown ()
	{
		// 使いません
		return false;
	}
	/// <summary>
	/// クリックできる場所を示すRectを取得
	/// </summary>
	/// <returns>MC座標で見たRect</returns>
	protected override Rectangle _getRect ()
	{
		// オカルトなので、合わして見ました。
		Rectangle baseRect = AScomp.getRect(_baseSpr ,ProcessMain.getInstance().getPriority(1));
		// The row height is added to the height of the rect computed from _baseSpr.
		baseRect.height += _mcHeight;
		return baseRect;
	}

}
