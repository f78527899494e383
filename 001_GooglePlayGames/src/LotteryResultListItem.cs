/**
 * ジャンボくじの結果が入っている1アイテム分のスクロールアイテム
 */
public class LotteryResultListItem : ScrollViewItemBase
{
	private LotteryResultInfo _info;
	private AreaCampFacilitiesConversation _messageSet;
	private ScrollViewBase.CallbackFunc _cbDetail;
	private ButtonBase _button;
	private ButtonBase _detailBtn;

	/// <summary>
	/// Builds the row from the "resultBtn" clip in main/fukubiki.swf.
	/// </summary>
	public LotteryResultListItem(LotteryResultInfo info,
									AreaCampFacilitiesConversation messageSet,
									ScrollViewBase.CallbackFunc cbDetail)
		: base(ResourceManager.getInstance().createResource("resultBtn", "main/fukubiki.swf"))
	{
		_info = info;
		_messageSet = messageSet;
		_cbDetail = cbDetail;

		// ボタンを作る
		pumpkin.display.DisplayObjectContainer checkMc = _mc.getChildByTree("checkMc") as pumpkin.display.DisplayObjectContainer;
		// Starts disabled; LotteryResult turns it on through setCheckBtnEnable and by registering
		// it with the ButtonManager.
		_button = new ButtonBase(checkMc, _cbCheck, null, null, null);
		_button.enable(false);

		// 各詳細データがあればボタンも作る
		_detailBtn = null;
		// A detail button is made only for monster or equipment rewards, labelled with text ID
		// 1372 or 18; other rewards hide it and open their detail by a touch on the row.
		if(info.m_info.m_monster != null || info.m_info.m_equip != null) {
			pumpkin.display.DisplayObjectContainer detailBtnMc = _mc.getChildByTree("ItemDetailsBtn") as pumpkin.display.DisplayObjectContainer;
			_detailBtn = new ButtonBase(detailBtnMc, _cbDetailButton, null, null, null);
			_addButton(_detailBtn);

			// モンスターならモンスター詳細
			if(info.m_info.m_monster != null) {
				TextControl.setIdText(_detailBtn.movie.getChildByTree("TextMc.textDt"), 1372, false, true);
				_detailBtn.movie.visible = true;
			}
			// 装備品なら装備品詳細
			else if(info.m_info.m_equip != null) {
				TextControl.setIdText(_detailBtn.movie.getChildByTree("TextMc.textDt"), 18, false, true);
				_detailBtn.movie.visible = true;
			}
		} else {
			(_mc.getChildByTree("ItemDetailsBtn") as pumpkin.display.MovieClip).visible = false;
		}

		m_bCheck = false;

		this.createBalloon();

		// Stops the grade icon clip at the label given by the reward's m_id.
		ZnUtils.StopLabel(_mc.getChildByName("gradeIconNullMc"), _info.m_info.m_id);
	}

	// ゲッター
	public LotteryResultInfo m_info { get { return _info; } }
	public ButtonBase m_button { get { return _button; } }
	/// <summary>
	/// Null for rewards with neither a monster nor equipment.
	/// </summary>
	public ButtonBase m_detailBtn { get { return _detailBtn; } }

	// 解放します
	public override void release()
	{
		base.release();
	}

	// チェックしているか
	public bool m_bCheck {
		// The check state is not stored anywhere else; it is just the visibility of the
		// "checkIconMc" clip inside the check button.
		get {
			return (_button.movie.getChildByName("checkIconMc") as pumpkin.display.DisplayObjectContainer).visible;
		}
		set {
			(_button.movie.getChildByName("checkIconMc") as pumpkin.display.DisplayObjectContainer).visible = value;
		}
	}

	// ロード後
	protected override void _afterLoad()
	{
		// 結果のメッセージを作って出す
		string gradeMessage = string.Empty;
		// ID 1 uses message 1330; any other ID shows the ID minus one in full-width digits
		// followed by message 1331. For example, ID 3 gives a full-width 2 then message 1331.
		if(_info.m_info.m_id == 1) {
			gradeMessage = MessageManager.getInstance().getMessage(1330);
		} else {
			gradeMessage =  Printf.printf(new object[] {"%d", _info.m_info.m_id - 1});
			gradeMessage = ZnUtils.str2zenkaku(gradeMessage);
			gradeMessage += MessageManager.getInstance().getMessage(1331);
		}
		TextControl.setText(_mc.getChildByTree("textDt.gradeDt"), gradeMessage, false, true);
		TextControl.setText(_mc.getChildByTree("textDt.itemNameDt"), _info.m_info.m_name, false, true);

		// 受け取れるかどうか
		_mc.getChildByName("checkMc").visible = _info.m_bSell;

		// 売却できない場合はチェックマークと場所あわせのためにロドスのあたり追加した
		if(_info.m_bSell) {
			// Rows that can be sold show the checkbox and message 47; other rows hide the checkbox
			// and clear this text.
			TextControl.setText(_mc.getChildByTree("textMc.textDt"), _messageSet.getMessage(47), false, true);
		} else {
			TextControl.setText(_mc.getChildByTree("textMc.textDt"), string.Empty, false, true);
		}

		// アイコン表示
		// アイテムの種類を取得する
		ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_info.m_info.m_item);

		// アイテムの種類からリソースのファイル取得
		string path = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(item, 0, true);
		
		// 生成
		pumpkin.display.Bitmap itemiconbaseMc = ResourceManager.getInstance().createBitmap(path);
		// After the check, iconNullMc is emptied and the bitmap is inserted at index 0, beneath
		// any children added later.
		DebugUtil.assert(itemiconbaseMc != null, "LotteryResultListItem : アイコン生成できなかったよ");

		// ここに入れてやる
		ZnUtils.removeMcAllChild(_mc.getChildByName("iconNullMc"));
		(_mc.getChildByName("iconNullMc") as pumpkin.display.MovieClip).addChildAt(itemiconbaseMc, 0); // 一番奥に突っ込む
	}
	// タッチ終了処理
	public void touchEnd()
	{
		// Lets LotteryResult end this row's touch from inside its callbacks.
		_touchEnd(this);
	}

	private void _cbDetailButton(ButtonBase btn, AsPoint pos)
	{
		// Passes this row to the owner's detail callback when one was given.
		if(_cbDetail != null) {
			_cbDetail(this);
		}
	}

	// チェックボタン押した時
	private void _cbCheck(ButtonBase button, AsPoint pt)
	{
		// Presses on a row that cannot be sold leave its check unchanged.
		if(_info.m_bSell) {
			m_bCheck = !m_bCheck;
		}
	}

	// ==============================================================
	// ■ローカル関数（オーバーライド）
	// ==============================================================
	// -------------------------------------------------------------------
	/**
	  * タッチ
	  */
	// -------------------------------------------------------------------
	protected override bool _touch()
	{
		return true;
	}

	// -------------------------------------------------------------------
	/**
	  * 長押し
	  */
	// -------------------------------------------------------------------
	protected override bool _longTouch()
	{
		return false;
	}

	// -------------------------------------------------------------------
	/**
	  * 押下
	  */
	// -------------------------------------------------------------------
	protected override bool _touchDown()
	{
		return false;
	}

	// バルーン
	private void createBalloon()
	{
		// Builds the text from the reward: a gold amount through message 1344; a monster through
		// message 1345 with its default nickname, rank name and level; otherwise the item's
		// explanation. The result is converted to full-width characters.
		string text = string.Empty;
		string balloonText = string.Empty;

		if(_info.m_info.m_gold > 0) {
			balloonText = MessageManager.getInstance().getMessage(1344);
			text = Printf.printf(new object[]{balloonText, _info.m_info.m_gold});
		}
		else if(_info.m_info.m_monster != null) {
			// モンスターならモンスターの称号
			string rankName = string.Empty;
			// Ranks 2 to 7 take the A_RANK_NAME entry at the same index; any other rank leaves the
			// name empty.
			if(_info.m_info.m_monster.m_rank == 2) {
				rankName = MonsterCommon.A_RANK_NAME[2];
			} else if(_info.m_info.m_monster.m_rank == 3) {
				rankName = MonsterCommon.A_RANK_NAME[3];
			} else if(_info.m_info.m_monster.m_rank == 4) {
				rankName = MonsterCommon.A_RANK_NAME[4];
			} else if(_info.m_info.m_monster.m_rank == 5) {
				rankName = MonsterCommon.A_RANK_NAME[5];
			} else if(_info.m_info.m_monster.m_rank == 6) {
				rankName = MonsterCommon.A_RANK_NAME[6];
			} else if(_info.m_info.m_monster.m_rank == 7) {
				rankName = MonsterCommon.A_RANK_NAME[7];
			}
			balloonText = MessageManager.getInstance().getMessage(1345);
			text = Printf.printf(new object[]{balloonText, _info.m_info.m_monster.m_bDefaultNick, rankName, _info.m_info.m_monster.m_level});
		} else {
			// それ以外ならアイテムの説明
			ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( _info.m_info.m_item );
			text = item.m_explanation;
		}

		text = ZnUtils.str2zenkaku(text);
	}
}
