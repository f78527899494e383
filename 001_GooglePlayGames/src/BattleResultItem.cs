/*
 * Drives the item-reward part of the battle result screen. The constructor turns the obtained
 * items into display params, pairing each treasure-box item in order with the next treasure item
 * and effect type, and then starts the OPEN_TREASURE phase. Each frame, control runs the method
 * that the current phase selects from a delegate table. The first phase opens the treasure boxes
 * one after another. GET_ITEM then drops item icons onto randomly chosen, non-repeating anchor
 * clips at timed intervals. When every drop has ended, the phase becomes DESTROY_WAIT, which isEnd
 * reports. A mouse press skips the current phase, and mouse movement is passed on to each dropped
 * item.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

/**
 * 獲得アイテムリザルト画面用クラス
 */
public class BattleResultItem
{
	/// <summary>
	/// The enum values index _stepList and _controlList, so the order of these members must match
	/// the order of the two delegate lists.
	/// </summary>
	private enum STEP_ID
	{
		BLANK = 0,		//空白
		OPEN_TREASURE,	//宝箱
		GET_ITEM,		//アイテム
		DESTROY_WAIT,	//メモリ解放可能
	};
	private delegate void phaseDelegate();

	// 親MC
	DisplayObjectContainer					_parent				= null;
	// 状態
	STEP_ID									_phase;
	// アイテム獲得タイトルMC
	MovieClip								_itemTitle			= null;
	// 獲得なし
	MovieClip								_itemNull			= null;
	// phaseが切り替わった時に実行するメソッドのリスト
	List<phaseDelegate>						_stepList			= null;
	// phaseごとに続けて実行するメソッドのリスト
	List<phaseDelegate>						_controlList		= null;
	// 宝箱演出
	BattleResultTreasure					_resultTreasure		= null;
	// まだ演出されていない宝箱のリスト
	List<BattleResultTreasureParam>	_treasureList		= null;
	// アイテム落下演出
	List<DirectItemDrop>					_itemDropList		= new List<DirectItemDrop>();
	// まだ演出されていないアイテムのリスト
	List<BattleResultTreasureParam>	_itemList			= null;
	// アイテム落下パターン
	List<int>								_itemDropPos		= null;
	// 次に落すアイテムのインデックス
	int										_nextDropItemIndex	= 0;
	// 次に落下演出をする時間
	int										_nextDropWait		= 0;

	/**
	 * コンストラクタ
	 */
	public BattleResultItem(
				DisplayObjectContainer	parent,
				MovieClip				itemTitle,
				MovieClip				itemNull,
				ArrayList				aGetItem,
				ArrayList				aTreasure,
				ArrayList				aTreasureEffect)
	{
		// 初期化
		_parent         = parent;
		_itemTitle      = itemTitle;
		_itemNull       = itemNull;
		_resultTreasure = new BattleResultTreasure();
		_itemList       = new List<BattleResultTreasureParam>();
		_treasureList   = new List<BattleResultTreasureParam>();
		// Each list is ordered the same way as STEP_ID: BLANK and DESTROY_WAIT have null entries,
		// so they do nothing on entry or per frame.
		_itemDropPos    = new List<int>();

		// phaseが切り替わった時に実行するメソッドの設定
		_stepList = new List<phaseDelegate>() {
			null,
			_stepOpenTreasure,
			_stepGetItemTreasure,
			null
		};
		// 実行するメソッドの設定
		_controlList = new List<phaseDelegate>() {
			null,
			_controlOpenTreasure,
			_controlGetItemTreasure,
			null
		};
		// 獲得したアイテムのリスト作成
		_initializeItemList(aGetItem, aTreasure, aTreasureEffect);
		// マウスイベント設定
		InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, _cbMouseSkip, null, null, 0);
		// ステータス変更
		_step(STEP_ID.OPEN_TREASURE);
	}

	/**
	 * 使用するswfファイル名のリスト
	 */
	public static ArrayList getRegistFileNameArray()
	{
		ArrayList aPath = new ArrayList(new string[] {
			"main/UI_OpenTreasureBox.swf",
		});
		// The treasure animation's own swf files are appended after this class's swf.
		aPath.AddRange(BattleResultTreasure.getRegistFileNameArray());
		return aPath;
	}

	/**
	 * 解放
	 */
	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);
		if (_itemDropList != null) {
			// Only the drop animations are released here; the item icons were handed to them when
			// they dropped.
			_itemDropList.ForEach(v => { v.release(); });
			_itemDropList = null;
		}
		_resultTreasure = null;
		_itemTitle = null;
		_itemNull = null;
	}

	/**
	 * コントロール
	 */
	public void control()
	{
		//関数テーブルで処理を振り分け
		if (_controlList[(int)_phase] != null)
		{
			// Runs the per-frame method for the current phase; BLANK and DESTROY_WAIT have no
			// entry and do nothing.
			_controlList[(int)_phase]();
		}
	}

	/**
	 * 解放可能かどうかを返す
	 */
	public bool isEnd()
	{
		return _phase == STEP_ID.DESTROY_WAIT;
	}
	
	/**
	 * 全部のアイテムドロップにおいて、カーソルヘルプ表示可能状態を設定
	 */
	public void enableOnCursorHelp(bool enable)
	{
		if (_itemDropList != null) {
			_itemDropList.ForEach(v => { v.m_enabled = enable; });
		}
	}

	/**
	 * 獲得アイテムのプロフィールリスト
	 */
	public ArrayList getItemList()
	{
		ArrayList aItem = new ArrayList();
		foreach( BattleResultTreasureParam param in _itemList  )
		{
			aItem.Add(param.m_profile);
		}
		return aItem;
	}

	/**
	 * チュートリアル用座標取得
	 */
	public virtual AsPoint getItemPosition(int itemCategory)
	{
		foreach( BattleResultTreasureParam param in _itemList  )
		{
			if( param.m_profile.m_category == itemCategory )
			{
				// Converts the icon's local origin to screen coordinates for the first item of the
				// category; the method returns null when no item matches.
				return new AsPoint( param.m_icon.localToGlobal(new AsPoint().v) );
			}
		}
		
		return null;
	}

	public virtual bool isExistCategoryInTreasure(int itemCategory)
	{
		foreach( BattleResultTreasureParam param in _itemList  )
		{
			if( param.m_profile.m_category == itemCategory )
			{
				return true;
			}
		}
		return false;
	}

	public virtual bool isExistItemInTreasure(int itemId)
	{
		foreach( BattleResultTreasureParam param in _itemList  )
		{
			if( param.m_profile.m_spec.m_itemId == itemId )
			{
				return true;
			}
		}
		return false;
	}
	private void _step(STEP_ID phase)
	{
		// Re-entering the current phase does nothing, which is why _controlOpenTreasure calls
		// _stepOpenTreasure directly to open the next box.
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;

		//関数テーブルで処理を振り分け
		if (_stepList[(int)_phase] != null)
		{
			_stepList[(int)_phase]();
		}
	}

	/**
	 * ランダム配置するアイテムのリスト初期化
	 * 引数のリスト→プロパティのリストにコピー
	 * アイテム配置MCのリスト作成
	 */
	private void _initializeItemList(ArrayList aGetItem, ArrayList aTreasure, ArrayList aTreasureEffect)
	{
		// アイテムプロフィールのリスト
		List<ProfileItem> aItemProfile = new List<ProfileItem>();
		foreach (ProfileItem getItem in aGetItem)
		{
			aItemProfile.Add(getItem);
		}
		// 宝箱から得たアイテム
		List<ProfileItem> aTreasureProfile = new List<ProfileItem>();
		foreach (ProfileItem treasure in aTreasure)
		{
			aTreasureProfile.Add(treasure);
		}
		// 宝箱のスキン種類
		List<int> aTreasureEffectList = new List<int>();
		foreach (int effect in aTreasureEffect)
		{
			aTreasureEffectList.Add(effect);
		}
		// ゲットしたすべてのアイテムを取得し、ランダム演出クラスを格納
		foreach (ProfileItem getItem in aItemProfile)
		{
			// Each treasure-box item takes the front entry of both aTreasure and aTreasureEffect,
			// so those lists must be in box order and hold at least as many entries as there are
			// boxes.
			BattleResultTreasureParam param = new BattleResultTreasureParam();
			// 宝箱の場合
			if (getItem.isTreasureBox())
			{
				// 演出についてる宝箱
				param.m_treasureBox = ResourceManager.getInstance().createResource(getItem.getTreasureBoxMcName(), "main/UI_OpenTreasureBox.swf");
				// 演出についてるアイテム
				param.m_icon = new ItemIcon(aTreasureProfile[0].m_spec, 0);
				param.m_profile = aTreasureProfile[0];
				aTreasureProfile.RemoveAt(0);
				// 演出についてるスキン種類
				param.m_effectType = aTreasureEffectList[0];
				aTreasureEffectList.RemoveAt(0);
				_treasureList.Add(param);
			} else {
				// 通常のアイテム描画用
				param.m_icon = new ItemIcon(getItem.m_spec, 0);
				param.m_profile = getItem;
			}
			// Every param goes into _itemList, boxes included, so item drops later cover treasure
			// contents as well as plain items.
			_itemList.Add(param);
		}
		// 獲得アイテムがないかどうか
		MovieClip itemNotText = _itemTitle.getChildByName("itemNotText") as MovieClip;
		if (itemNotText != null)
		{
			//アイテム獲得なしの表示
			if (aItemProfile.Count == 0 && aTreasureProfile.Count == 0)
			{
				MovieClip textMc = itemNotText.getChildByName("textAnimMc") as MovieClip;
				if (textMc != null)
				{
					TextControl.setIdText(textMc.getChildByTree("textMc.textDt"), 713);
					itemNotText.gotoAndPlay("start");
				}
			}
			else
			{
				itemNotText.visible = false;
			}
		}
	}

	/**
	 * 宝箱を表示する演出
	 */
	private void _stepOpenTreasure()
	{
		// 宝箱がない場合はアイテム演出へ
		if (_treasureList.Count == 0)
		{
			_step(STEP_ID.GET_ITEM);
			return;
		}

		// Always opens the front box; _controlOpenTreasure removes it once its animation ends and
		// calls back here for the next one.
		BattleResultTreasureParam param = _treasureList[0];
		_parent.addChild(_resultTreasure);
		Sprite iconSprite = new Sprite();
		// The box sprite is placed at (512, 288) in the parent's coordinates.
		iconSprite.x = 512;
		iconSprite.y = 288;
		iconSprite.addChild(param.m_treasureBox);
		_parent.addChild(iconSprite);

		_resultTreasure.start(
			param.m_treasureBox,
			param.m_icon,
			ProfileSystem.m_pItemDataManager.getItemObject(param.m_profile),
			param.m_effectType
		);
	}

	/**
	 * 宝箱演出のコントロール
	 */
	private void _controlOpenTreasure()
	{
		// Control returns true while the box animation is still playing.
		if (_resultTreasure.Control() == true)
		{
			// まだ演出中
			return;
		}

		// 演出終了
		BattleResultTreasureParam param = _treasureList[0];
		_treasureList.RemoveAt(0);

		// 演出に使ったものを解放
		param.m_bOpen = true;
		// The box, the item icon and the treasure animation are all detached from their parents
		// before the next box is shown.
		param.m_treasureBox.parent.removeChild(param.m_treasureBox);
		param.m_icon.parent.removeChild(param.m_icon);
		_resultTreasure.parent.removeChild(_resultTreasure);

		// 違う宝箱を開ける
		_stepOpenTreasure();
	}

	/**
	 * アイテム演出
	 */
	private void _stepGetItemTreasure()
	{
		// With no items, the phase goes straight to DESTROY_WAIT and the screen can be freed.
		if (_itemList.Count == 0)
		{
			_step(STEP_ID.DESTROY_WAIT);
			return;
		}

		// 即落下
		_nextItemDrop();

		// 次の落下までの待ち時間
		_nextDropWait = ASutil.Calc15FrameRateTo(8);
	}

	/**
	 * アイテム演出のコントロール
	 */
	private void _controlGetItemTreasure()
	{
		// 落下の更新
		_itemDropList.ForEach(v => v.control());

		// 全部表示し終わったか判定
		int endCount = _itemDropList.Where(v => v.isEnd()).Count();
		// The phase ends when the number of finished drops equals the total number of items.
		if (_itemList.Count == endCount)
		{
			// 全部完了
			_step(STEP_ID.DESTROY_WAIT);
		}

		// 次の出力判定
		_nextDropWait -= ASutil.GetProgressFrame();
		if (_nextDropWait <= 0)
		{
			_nextItemDrop();
			_nextDropWait = ASutil.Calc15FrameRateTo(8);
		}
	}

	/**
	 * 次のアイテムをランダム座標に演出表示
	 * 演出済みだったらfalseを返す
	 */
	private bool _nextItemDrop()
	{
		// Returns false once every item has been dropped; the skip loop relies on this to stop.
		if (_itemList.Count <= _nextDropItemIndex)
		{
			return false;
		}

		// 原点、で子供を追加してから原点の計算をすればちょうど良い
		MovieClip pos = _getItemDropPosMc();
		_itemList[_nextDropItemIndex].m_icon.x = 0;
		_itemList[_nextDropItemIndex].m_icon.y = 0;
		_itemList[_nextDropItemIndex].m_icon.defaultSize();
		pos.addChild(_itemList[_nextDropItemIndex].m_icon);

		// 座標の計算
		float x = 0;
		// The icon is placed at the anchor's origin first, so the negated global y gives the
		// offset the drop starts from, with an x offset of 0.
		float y = -_itemList[_nextDropItemIndex].m_icon.localToGlobal(new UnityEngine.Vector2()).y;

		_itemDropList.Add(
			new DirectItemDrop(
				_parent,
				_itemList[_nextDropItemIndex].m_icon,
				_itemList[_nextDropItemIndex].m_profile,
				x,
				y));
		
		_nextDropItemIndex++;
		return true;
	}

	/**
	 * ランダムにアイテムポジションMCを返す
	 * 被りなしで返す
	 */
	private MovieClip _getItemDropPosMc()
	{
		// When the pool is empty it is refilled with 1..numChildren, so anchors do not repeat
		// until every one has been used.
		if (_itemDropPos.Count == 0)
		{
			// 1〜Childの数までの数値を格納
			for (int i = 1; i <= _itemNull.numChildren ; i++ )
			{
				_itemDropPos.Add(i);
			}
		}

		// 毎回インデックスが被らないように数値を消しながら探す
		int index = UnityEngine.Random.Range(0, _itemDropPos.Count - 1);
		int selectIndex = _itemDropPos[index];
		_itemDropPos.RemoveAt(index);
		// Anchor children are looked up by the name "itemNull" followed by the drawn number.
		return _itemNull.getChildByTree("itemNull" + selectIndex) as MovieClip;
	}

	/**
	 * スキップ(マウスイベント呼び出し)
	 */
	private bool _cbMouseSkip(CEvent e)
	{
		switch (_phase)
		{
		case STEP_ID.OPEN_TREASURE:
			// Tears down the box that is currently open and jumps to GET_ITEM; boxes that have not
			// been opened are not animated.
			BattleResultTreasureParam param = _treasureList[0];
			param.m_treasureBox.parent.removeChild(param.m_treasureBox);
			param.m_icon.parent.removeChild(param.m_icon);
			_resultTreasure.skipStep();
			_resultTreasure.parent.removeChild(_resultTreasure);
			_step(STEP_ID.GET_ITEM);
			break;
		case STEP_ID.GET_ITEM:
			// 残りのアイテムを演出なしで表示
			while (_nextItemDrop()) {}
			// すでに落ちているアイテムを強制配置
			_itemDropList.ForEach(v => v.skip());
			break;
		default:
			// In other phases the press is not consumed.
			return false;
		}
		return true;
	}

	/**
	 * マウス位置更新
	 * 返り値は使用していない
	 */
	private bool _cbMouseMove(CEvent e)
	{
		bool result = false;

		float x = InputManager.getInstance().getPoint().x;
		float y = InputManager.getInstance().getPoint().y;

		// 全てのアイテムドロップに対してマウス座標を送る
		// （バグが起こるかもしれないので最初にtrueになったアイテムだけを送るという手もある…※後方から処理するのを前から処理とはまた違うので、結果変わってくる）
		foreach (DirectItemDrop item in _itemDropList)
		{
			// Once an item reports true, the coordinates are replaced with float.MinValue, so
			// later items get a point far away and at most one item responds. The value returned
			// is the last item's result.
			result = item.mouseControl(x, y);
			if (result)
			{
				// falseでもバグ起きるかもしれないので、起きても起こらなくても誤差にしかならないxとyの最小値を設定しとく
				x = float.MinValue;
				y = float.MinValue;
			}
		}
		return result;
	}
}
