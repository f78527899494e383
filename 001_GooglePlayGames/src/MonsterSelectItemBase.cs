/*
 * Represents one row of a scrolling monster list; the row holds its data, and the clip that draws
 * it is lent to it from outside. The owning list builds the row through construct. It hands the
 * row a clip with setMc when the row scrolls into view and takes it back when it leaves, and
 * _inRange and _outOfRange report those moments through the two stored callbacks. Each row has
 * several numbered slot clips. setMonster, setStatus and setSelectStatus each find one slot by
 * name and redraw the whole slot, everything but the icon, or only the selection overlay. Icons
 * made for the slots are kept in _aMonsterIcon so they can be released when the row leaves view or
 * is released.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;

//==========================================================
// モンスター選択リストの基本クラス
// 描画ツールを肥大化させない為にデータをここに持たせる
//==========================================================
public class MonsterSelectItemBase : ScrollViewItem
{
	// モンスター情報表示スタイル
	public static string LABEL_COUNT_NORMAL = "normal";
	public static string LABEL_COUNT_REACH	= "reach";
	public static string LABEL_COUNT_FULL	= "full";

	/// <summary>
	/// Called with m_index when the row enters or leaves the visible range; either may be null, and
	/// then nothing is reported.
	/// </summary>
	private ZnCallback.IntCallback _cbInRange;
	private ZnCallback.IntCallback _cbOutRange;

	protected int			_index;
	protected MovieClip		_itemMc;
	protected int			_sortId;
	/// <summary>
	/// Icons created by _setMonsterIcon since the list was last cleared; their count also limits
	/// how many slots getMonsterIndex hit-tests.
	/// </summary>
	protected ArrayList		_aMonsterIcon;
	float					_itemHeight;
	
	/// <summary>
	/// One-based position: the row built with index 0 reports 1, and this value is what both range
	/// callbacks receive.
	/// </summary>
	public int m_index { get { return _index+1; } }
	public MovieClip m_itemMc { get { return _itemMc; } }

	protected override float _getScrollSize() {
		return _itemHeight;
	}

	/// <summary>
	/// Slot names are one-based, so slot 0 maps to "monster1Mc" and slot 2 to "monster3Mc".
	/// </summary>
	public static string getMonsterInfoMcName(int	index) {
		return Printf.printf("monster%dMc", index+1);
	}
	
	public MonsterSelectItemBase() : base(new MovieClip()) {}
	
	public MonsterSelectItemBase(
		int		index,				// 順番
		float	itemHeight,
		int		sortId,
		ZnCallback.IntCallback	cbInRange,	// 表示コールバック
		ZnCallback.IntCallback	cbOutRange	// 非表示コールバック
	) : base(new MovieClip())
	{
		construct(index, itemHeight, sortId, cbInRange, cbOutRange);
	}
	public virtual void construct(
		int		index,				// 順番
		float	itemHeight,
		int		sortId,
		ZnCallback.IntCallback	cbInRange,	// 表示コールバック
		ZnCallback.IntCallback	cbOutRange	// 非表示コールバック
	) {
		_index			= index;
		_itemHeight		= itemHeight;
		_sortId			= sortId;

		_cbInRange		= cbInRange;
		_cbOutRange		= cbOutRange;
		
		_aMonsterIcon	= new ArrayList();
	}

	/// <summary>
	/// Drops both callbacks, detaches the clip from its parent and releases every tracked icon,
	/// after which _aMonsterIcon is null.
	/// </summary>
	public override void release() {
		base.release();

		_cbInRange = null;
		_cbOutRange = null;

		if (_itemMc != null && (_itemMc.parent != null)) {
			_itemMc.parent.removeChild(_itemMc);
		}
		_itemMc = null;

		if (_aMonsterIcon != null) {
			foreach (MonsterImageIcon monImg in _aMonsterIcon) {
				monImg.release();
			}
			_aMonsterIcon = null;
		}
	}

	public void setMc(MovieClip itemMc)
	{
		// リスト項目の構成要素を制作してあるアイテムに登録する
		if (_itemMc != null) {
			// The previous clip is removed through ZnUtils.removeParent and forgotten before a new
			// one is added; passing null only takes the clip away, which is how the list reclaims
			// it.
			ZnUtils.removeParent(_itemMc);
			_itemMc = null;
		}

		if (itemMc != null) {
			_mc.addChild(itemMc);
			_itemMc = itemMc;
		}
	}
	
	/// <summary>
	/// Full redraw of one slot: a new icon, then texts and flags, then the selection overlay. A row
	/// without a clip or a missing slot clip changes nothing, and a null profile hides the slot, as
	/// happens for the empty trailing slots of the last row.
	/// </summary>
	public virtual void setMonster(int monsterIndex, ProfileMonster profMons, bool bEnable, int selectIndex, bool bShowNumber)
	{
		if (_itemMc == null) {
			return;
		}
		MovieClip	infoMc = _itemMc.getChildByName(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (infoMc == null) {
			return;
		}

		if (profMons == null) {
			infoMc.visible = false;
			return;
		}
		infoMc.visible = true;

		_setMonsterIcon(infoMc, profMons);
		_setSelect(infoMc, bEnable, selectIndex, bShowNumber);
	}

	// 選択状態を除いた表示更新処理
	public void setStatus(int monsterIndex, ProfileMonster profMons, bool bEnable, int selectIndex, bool bShowNumber)
	{
		if (_itemMc == null) {
			return;
		}
		MovieClip infoMc = _itemMc.getChildByName(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (infoMc == null) {
			return;
		}
		
		if (profMons == null) {
			infoMc.visible = false;
			return;
		}
		infoMc.visible = true;

		// Unlike setMonster, no new icon is created; the slot's texts, flags and selection overlay
		// are refreshed.
		_setStatus(infoMc, profMons);
		_setSelect(infoMc, bEnable, selectIndex, bShowNumber);
	}
	
	// 選択状態のみのアップデート処理
	public void setSelectStatus(int monsterIndex, bool bEnable, int selectIndex, bool bShowNumber)
	{
		if (_itemMc == null) {
			return;
		}
		MovieClip	infoMc = _itemMc.getChildByName(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (infoMc == null) {
			return;
		}
		
		_setSelect(infoMc, bEnable, selectIndex, bShowNumber);
	}

	/// <summary>
	/// Checks the slots in order and returns the first whose clip contains pos, or -1 when the row
	/// has no clip or nothing is hit.
	/// </summary>
	public int getMonsterIndex(AsPoint pos)
	{
		int	selectIndex = -1;
		if (_itemMc != null) {
			int		max = _aMonsterIcon.Count;
			for (int i = 0; i < max; i++) {
				MovieClip	infoMc = _itemMc.getChildByName(getMonsterInfoMcName(i)) as MovieClip;
				if ((infoMc != null) && AScomp.hitTestPoint(infoMc, pos.x, pos.y)) {
					selectIndex = i;
					break;
				}
			}
		}
		return selectIndex;
	}

	public override void control() {
		base.control();
	}

	protected virtual void _setMonsterIcon(MovieClip infoMc, ProfileMonster profMons)
	{
		MovieClip	iconMc = infoMc.getChildByName("monsters") as MovieClip;
		// The "monsters" clip is only a placeholder: it is hidden, and the new icon takes its
		// position, its width as icon size and its depth in the child list.
		iconMc.visible = false;
		// A dead monster gets a coffin icon instead of its species image.
		MonsterImageIcon monImg = profMons.m_bDead ? 
								  new MonsterImageIconCoffin() : 
								  new MonsterImageIcon(profMons.m_speciesId);
		monImg.m_x		= iconMc.x;
		monImg.m_y		= iconMc.y;
		monImg.setIconSize(AScomp.toInt(iconMc.width));
		monImg.setParent(infoMc, infoMc.getChildIndex(iconMc));
		// Recorded so that _outOfRange and release can free it.
		_aMonsterIcon.Add(monImg);
		_setStatus(infoMc, profMons);
	}

	/// <summary>
	/// Fills the slot's texts and flag icons from the profile; costMc, newMc, stamemMc, KeyiconMc
	/// and sortInfo are optional and are skipped when the slot clip lacks them.
	/// </summary>
	protected virtual void _setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		// レベル
		TextControl.setText(infoMc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%s", MessageManager.getInstance().getMessage(32), profMons.m_dispLevel), false, true, null);
		// 名前
		TextControl.setText(infoMc.getChildByTree("MonsNameMc.TextMc"), profMons.m_nick, false, true, null);
		// コスト
		MovieClip costMc = infoMc.getChildByTree("costMc") as MovieClip;
		if (costMc != null) {
			TextControl.setText(costMc.getChildByTree("textMc.textDt"), ZnUtils.int2zen(profMons.m_cost), false, true, null);
		}

		// 級アイコン
		ZnUtils.StopLabel(infoMc.getChildByName("rankMc"),	MonsterCommon.A_LABEL_RANK[profMons.m_rank]);
		// 性別
		ZnUtils.StopLabel(infoMc.getChildByName("sexMc"),	MonsterCommon.getSexLabel(profMons.m_sex, false));
		// NEWアイコン
		DisplayObject newMc	= infoMc.getChildByName("newMc");
		if (newMc != null) {
			newMc.visible = profMons.m_bNew;
		}
		// スタメン男アイコン
		DisplayObject stamMc	= infoMc.getChildByName("stamemMc");
		if (stamMc != null) {
			stamMc.visible = profMons.m_bCarriageParty;
		}
		// 鍵アイコン
		DisplayObject keyMc	= infoMc.getChildByName("KeyiconMc");
		if (keyMc != null) {
			keyMc.visible = profMons.m_bLock;
		}
		// ソート情報モンスター状態
		DisplayObject sortMc		= infoMc.getChildByName("sortInfo");
		if (sortMc != null) {
			// The extra line depends on the list's current sort: an empty string hides sortInfo,
			// and any other string is written into it.
			string	status = _getDStatusString(MonsterSorter.getSortDstatus(_sortId), profMons);
			if (status == string.Empty) {
				sortMc.visible = false;
			}
			else {
				sortMc.visible = true;
				TextControl.setText(infoMc.getChildByTree("sortInfo.textDt"), status, false, true, null);
			}
		}
	}

	// 交配必要数を表示
	public void setCoupleNum(int monsterIndex, ProfileMonster profMonster)
	{
		if ((_itemMc == null) || (profMonster == null)) {
			return;
		}
		MovieClip	infoMc = _itemMc.getChildByName(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (infoMc == null) {
			return;
		}

		_setCoupleNum(infoMc, profMonster);
	}
	
	// 交配必要数情報を表示
	protected void	_setCoupleNum(MovieClip infoMc, ProfileMonster profMonster)
	{
		// Example with openNum 3: couple 3 or more shows the full label, couple 2 the reach label
		// and couple 1 the normal label; couple 0 hides the counter, though the label and text are
		// still set.
		int		openNum = profMonster.m_profSpecies.m_latentTraitOpenNum;
		int		couple  = profMonster.m_numCouple;
		MovieClip	traitCountMc = infoMc.getChildByName("traitCountMc") as MovieClip;
		if (traitCountMc != null) {
			traitCountMc.visible = true;			
			if ( couple == 0 )
			{
				//交配されていない場合は表示しない
				traitCountMc.visible = false;
			}
			if ( couple >= openNum ) {
				ZnUtils.StopLabel(traitCountMc, LABEL_COUNT_FULL);
			}else if ( couple == openNum - 1 ) {
				ZnUtils.StopLabel(traitCountMc, LABEL_COUNT_REACH);
			}else{
				ZnUtils.StopLabel(traitCountMc, LABEL_COUNT_NORMAL);
			}
			TextControl.setText(traitCountMc.getChildByTree("textMc.textDt"),		ZnUtils.int2zen(couple),	false, true, null);	// 交配回数
		}
	}
	
	// モンスターのDステータス表示
	protected string _getDStatusString(int dstatus, ProfileMonster profMons)
	{
		// These four sort states produce no extra line, so _setStatus hides sortInfo for them.
		switch (dstatus) {
		case 11:
		case 13:
		case 1:
		case 2:
			return string.Empty;
		}

		string	status	= MonsterCommon.getDStatusTitle(dstatus);
		string	param	= MonsterCommon.getDStatusParam(dstatus, profMons);
		// A non-empty title is joined as "title:param"; with an empty title only the parameter is
		// returned.
		if (status.Length > 0) {
			param = status + ":" + param;
		}
		return param;
	}

	/// <summary>
	/// selectIndex is the zero-based place in the selection, or -1. The highlight and number frame
	/// show for any selected slot, and the impossible mark shows when bEnable is false.
	/// </summary>
	protected virtual void _setSelect(MovieClip infoMc, bool bEnable, int selectIndex, bool bVisibleNumber)
	{
		MovieClip	impossibleMc = infoMc.getChildByName("impossibleMc") as MovieClip;
		impossibleMc.visible = !bEnable;

		MovieClip	choiceRay = infoMc.getChildByName("ChoiceRay") as MovieClip;
		choiceRay.visible = !(selectIndex == -1);

		MovieClip	choiceNumMc = infoMc.getChildByName("ChoiceNumberMc") as MovieClip;
		choiceNumMc.visible = choiceRay.visible;

		MovieClip	numberMc = choiceNumMc.getChildByTree("NumberMc") as MovieClip;
		// The number is one-based, so selectIndex 0 is drawn as 1; it stays hidden when
		// bVisibleNumber is false, even for selected slots.
		if ((selectIndex != -1) && bVisibleNumber) {
			numberMc.visible = true;
			TextControl.setText(numberMc.getChildByName("textDt"), Printf.printf("%d", selectIndex+1), false, true, null);
		}
		else {
			numberMc.visible = false;
		}
	}

	protected override void _inRange()
	{
		// 範囲内に入ってきた
		if (_cbInRange != null) {
			_cbInRange(m_index);
		}
	}

	protected override void _outOfRange()
	{
		// 範囲外に入ってきた
		if (_cbOutRange != null) {
			// Icons are freed only when a leave callback exists; in the list, that callback takes
			// the clip back through setMc(null).
			_cbOutRange(m_index);
			
			// モンスターアイコンをリリース
			foreach (MonsterImageIcon monImg in _aMonsterIcon) {
				monImg.release();
			}
			_aMonsterIcon.Clear();
		}
	}

	protected override bool _touchDown()
	{
		if (_itemMc == null) {
			return false;
		}

		AsPoint	pos = InputManager.getInstance().getPoint();
		// A press counts for this row only when the current input point falls inside its clip; a
		// row without a clip never takes it.
		if ((AScomp.hitTestPoint(_itemMc, pos.x, pos.y))) {
			return true;
		}

		return false;
	}

	protected override Rectangle _getRect()
	{
		// The rect is measured relative to the priority-1 layer and then stretched by the row
		// height.
		pumpkin.geom.Rectangle	rect = AScomp.getRect(_baseSpr, ProcessMain.getInstance().getPriority(1));
		rect.height += _itemHeight;
		return rect;
	}
}
