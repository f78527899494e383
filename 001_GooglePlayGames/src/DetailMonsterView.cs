/*
 * Shows the detail page of one monster entry from a reference-book catalog, and lets the user step
 * to the previous or next entry with a slide of the monster icon. The constructor registers two
 * extra phases and loads the monster's resource through _loadMonster. Once the load finishes, it
 * runs update to fill the texts and create the icon, then plays the in motion. A flick or side
 * button pauses popups, moves _catalogIndex with wraparound and loads the next resource. The
 * left-in and right-in phases then call iconMove each frame, which moves the old and new icons
 * together, swaps them, unloads the old resource and returns to idle. _speciesId tracks which
 * species' resource _monsterMc holds, so release and the swap know what to unload.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.geom;



//----------------------------------------------------------------
// 詳細画面クラス.
//----------------------------------------------------------------
public class DetailMonsterView : DetailBaseView
{
	// 定数宣言.
	protected const int _MONS_ICON_SIZE = 170;
	/// <summary>
	/// Gap between the outgoing and incoming icons during a slide. _beforeMonster uses +300 and
	/// _nextMonster uses -300 as _moveEndX.
	/// </summary>
	protected const float _MOVE_X = 300;				// モンスターアイコン移動距離.
	/// <summary>
	/// Length of a slide in the units _animFrame counts; iconMove finishes the swap once _animFrame
	/// reaches this value.
	/// </summary>
	protected readonly static int _MOVE_FRAME = ASutil.Calc15FrameRateTo(8);	// モンスターアイコン移動フレーム数.

	// フェーズ定義.
	protected const int _PHASE_MONSTER_LOAD = 29;
	/// <summary>
	/// Phase numbers used as indexes into _aPhaseSteps and _aPhaseControls; the constructor
	/// registers handlers for both.
	/// </summary>
	protected const int _PHASE_INIT_UPDATE = 30;

	// モンスターロード用データ.
	private int _nextPhase;

	/// <summary>
	/// Icon currently shown. It is created lazily by _updateDisplay and replaced by _moveMc at the
	/// end of each slide.
	/// </summary>
	private MonsterIcon _monsterMc;
	/// <summary>
	/// Species id of _monsterMc, read by release and iconMove to rebuild the resource path to
	/// unload.
	/// </summary>
	private int _speciesId = 0;
	/// <summary>
	/// Incoming icon; non-null only while a slide is in progress.
	/// </summary>
	private MonsterIcon _moveMc;
	/// <summary>
	/// Signed slide distance set by _beforeMonster or _nextMonster; createNextMonster also uses its
	/// negation as a new icon's start X.
	/// </summary>
	private float _moveEndX;

	// 公開メソッド.
	//----------------------------------------------------------
	// コンストラクタ.
	//----------------------------------------------------------
	public DetailMonsterView(ReferenceBookCatalog catalog, int currentIndex) : base()
	{
		// カタログの初期化.
		_catalog = catalog;
		_catalogIndex = currentIndex;
		_currentInfo = _catalog.selectByIndex(_catalogIndex);

		// ベースMCの作成.
		_baseMc = ResourceManager.getInstance().createResource("MonsterReference",ReferenceBookMain._SWF_FILE_NAME);
		addChild(_baseMc);

		// ボタン初期化.
		initializeButton(_baseMc.getChildByTree("deitleBarMc.backBtn") as MovieClip, _baseMc.getChildByTree("monsterReferenceMc.nextbutton_l") as MovieClip, _baseMc.getChildByTree("monsterReferenceMc.nextbutton_r") as MovieClip);

		// Buttons stay off until _controlIn sees the stay label, so nothing can be pressed while
		// the resource loads and the in motion plays.
		ButtonManager.getInstance().enable(false);

		MovieClip moveMonsterMc = (MovieClip)_baseMc.getChildByTree("monsterReferenceMc");
		// createNextMonster parents every icon under monsterNull, so this mask clips the icons
		// while they slide.
		moveMonsterMc.getChildByName("monsterNull").setMask(moveMonsterMc.getChildByName("maskMonster"));

		// フェーズ初期化.
		_aPhaseSteps[_PHASE_MONSTER_LOAD] = _stepMonsterLoad;
		// Registering into the phase tables lets the base class's _step reach these handlers by
		// phase number.
		_aPhaseControls[_PHASE_MONSTER_LOAD] = _controlMonsterLoad;
		_aPhaseSteps[_PHASE_INIT_UPDATE] = _stepInitUpdate;
		_aPhaseControls[_PHASE_INIT_UPDATE] = _controlInitUpdate;

		// アイコン作成含めて内容更新.
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, _PHASE_INIT_UPDATE);
	}

	// モンスターリソース開放.
	public override void release()
	{
		// Unloads only when an icon exists, using a path rebuilt from _speciesId with the same
		// "Monster/" prefix used for loading. The icon is released before its resource is
		// unloaded.
		if (_monsterMc != null)
		{
			ProfileMonsterSpecies data = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
			string path = "Monster/" + data.m_swfName;
			_monsterMc.release();
			ResourceManager.getInstance().unload(path);
		}
		_monsterMc = null;

		base.release();
	}

	//---------------------------------------------------------------------------

	// モーション完了チェック.
	protected override void _controlIn()
	{
		// Buttons and flicks are enabled only once the in motion has reached its stay label.
		if (AScomp.currentFrameLabel(_baseMc) == "stay")
		{
			// _PHASE_IDLE is the idle phase; the flick handlers act only there.
			_step(_PHASE_IDLE);
			ButtonManager.getInstance().enable(true);
			_bFlick = true;
		}
	}
	public override bool control()
	{
		// Both icons need a control call every frame; _moveMc only exists during a slide.
		if (_monsterMc != null) _monsterMc.control();
		if (_moveMc != null) _moveMc.control();
		return base.control();
	}

	// モンスター別ステップ.
	//---------------------------------------------------------------------------
	protected override void _stepIn()
	{
		base._stepIn();
	}

	// 左へ出る.
	protected override void _stepLeftOut()	{}
	/// <summary>
	/// The out phases and their end phases have no behavior in this view.
	/// </summary>
	protected override void _controlLeftOut(){}
	// 左へ出る（終了）.
	protected override void _stepLeftOutEnd()	{}
	protected override void _controlLeftOutEnd(){}

	// 左へ入る.
	protected override void _stepLeftIn()
	{
		// Input stays off for the whole slide, and iconMove turns it back on when the swap
		// finishes. _animFrame restarts at 0 so the slide position starts from the beginning.
		InputManager.getInstance().inputEnable(false, 0);
		_animFrame	= 0;
	}
	protected override void _controlLeftIn()
	{
		// ボタン演出コントロール.
		iconMove();
	}
	// 左へ入る（終了）.
	protected override void _stepLeftInEnd()	{}
	protected override void _controlLeftInEnd(){}

	// 右へ出る.
	protected override void _stepRightOut()	{}
	protected override void _controlRightOut(){}
	// 右へ出る（終了）.
	protected override void _stepRightOutEnd()	{}
	protected override void _controlRightOutEnd(){}

	// 右へ入る.
	protected override void _stepRightIn()
	{
		// Same setup as _stepLeftIn: input off and the slide frame counter reset.
		InputManager.getInstance().inputEnable(false, 0);
		_animFrame	= 0;
	}
	protected override void _controlRightIn()
	{
		// ボタン演出コントロール.
		iconMove();
	}

	//---------------------------------------------------------------------------
	// モンスターロード設定.
	protected void _loadMonster(int speciesId, int nextPhase)
	{
		// The phase to enter after loading is kept in _nextPhase. The constructor passes
		// _PHASE_INIT_UPDATE, and the navigation methods pass their own phase numbers.
		_nextPhase = nextPhase;
		string path = "Monster/";
		ProfileMonsterSpecies data = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
		// The path built here must match the one release and iconMove build when unloading.
		ResourceManager.getInstance().load(path + data.m_swfName);
		_step(_PHASE_MONSTER_LOAD);
	}
	protected void _stepMonsterLoad() { }
	protected void _controlMonsterLoad()
	{
		// Polled every frame while in _PHASE_MONSTER_LOAD; once the check passes, it moves on to
		// the phase saved by _loadMonster.
		if (ResourceManager.getInstance().isLoaded(""))
		{
			_step(_nextPhase);
		}
	}
	// 初期化用のアップデート演出.
	protected void _stepInitUpdate()
	{
		// Fills the page. On this first pass it also creates _monsterMc, because that field is
		// still null.
		update(_catalog, _catalogIndex);
	}
	protected void _controlInitUpdate()
	{
		// _PHASE_IN plays the "in" motion of the detail screen.
		_step(_PHASE_IN);
	}

	// 能力値タブ更新.
	protected void _updateDisplaySkill()
	{
		_updateDsplayInfoPage2();
	}


	//---------------------------------------------------------------------------
	// 表示情報更新
	//---------------------------------------------------------------------------
	public override void update(ReferenceBookCatalog catalog, int currentIndex)
	{
		// カタログの初期化.
		_catalogIndex = currentIndex;
		// Only the index is taken from the arguments; _currentInfo is read from the stored
		// _catalog.
		_currentInfo = _catalog.selectByIndex(_catalogIndex);

		// 表示情報を更新する.
		_updateDisplay();
		_updatePageButton();
	}
	protected override void _updateDisplay()
	{
		// モンスターアイコンの作成.
		if (_monsterMc == null)
		{
			// The icon is made here only once. Later icons come from iconMove, which installs its
			// own before calling update.
			ReferenceBookInfoBase baseInfo = _catalog.selectByIndex(_catalogIndex);
			_monsterMc = createNextMonster(baseInfo);
			_speciesId = baseInfo.m_id;
		}

		// 表示情報を更新する.
		MovieClip mc = _baseMc.getChildByName("monsterReferenceMc") as MovieClip;
		ReferenceBookInfoMonster monsterInfo = _currentInfo as ReferenceBookInfoMonster;

		// スカウトアイコン.
		mc.getChildByName("sdcoutIcon").visible = monsterInfo.m_bIsScout;

		// New表示.
		_baseMc.getChildByTree("deitleBarMc.newIconMc").visible = monsterInfo.m_bIsNew;

		// 図鑑No.
		_setZenText((TextField)_baseMc.getChildByTree("deitleBarMc.detailNumberMc.textDt"),monsterInfo.m_number.ToString(), string.Empty, false, true);

		// モンスター名.
		_setZenText((TextField)_baseMc.getChildByTree("deitleBarMc.detailNameTextMc.textDt"), monsterInfo.m_name, string.Empty, false, true);

		// 種族名.
		_setZenText((TextField)_baseMc.getChildByTree("deitleBarMc.monsSystemNameMc.textDt"), MonsterCommon.getTribeName(monsterInfo.m_tribe) + MessageManager.getInstance().getMessage(1147), string.Empty, false, true);

		// ランク.
		ZnUtils.StopLabel(_baseMc.getChildByTree("deitleBarMc.rankMc"), MonsterCommon.A_LABEL_RANK[monsterInfo.m_rank]);

		// ページ2.
		// 豆知識・ちなみに.
		_setZenText((TextField)mc.getChildByTree("commentTitleMc.textDt"), MessageManager.getInstance().getMessage(1175), string.Empty, false, true);
		// Trivia unlocks after at least one kill. Otherwise the lock mark is shown, with message
		// 1152 whose %d is replaced by 1.
		if (monsterInfo.m_killNum > 0)
		{
			mc.getChildByTree("LockMarkMc1").visible = false;
			_setZenText((TextField)mc.getChildByTree("commentTextMc.textDt"), AScomp.replace(monsterInfo.m_trivia, "[br]", "\n"), string.Empty, false, true);
		}
		else
		{
			mc.getChildByTree("LockMarkMc1").visible = true;
			_setZenText((TextField)mc.getChildByTree("commentTextMc.textDt"), string.Empty, string.Empty, false, true);
			string textNotEnough = MessageManager.getInstance().getMessage(1152);
			_setZenText((TextField)mc.getChildByTree("LockMarkMc1.textMc.textDt"), textNotEnough.Replace("%d", AScomp.toString(1)), string.Empty, false, true);
		}

		// 基礎能力値.
		_setZenText((TextField)mc.getChildByTree("statusTitleMc.textDt"), MessageManager.getInstance().getMessage(1173), string.Empty, false, true);

		// ページ2初期化.
		_updateDisplaySkill();
	}

	//---------------------------------------------------------------------------
	// モンスターアイコン移動演出
	private void iconMove()
	{
		// _animFrame accumulates the frames elapsed since the slide started; the in step reset it
		// to 0.
		_animFrame	+= ASutil.GetProgressFrame();

		// モンスターアイコンの作成.
		if (_moveMc == null)
		{
			// On the first call of a slide, the incoming icon is built for the entry _catalogIndex
			// now points to, placed at -_moveEndX.
			_moveMc = createNextMonster(_catalog.selectByIndex(_catalogIndex));
		}

		// モンスターアイコンの座標を更新.
		float posX = Interpolate.GetF(0, _MOVE_FRAME, 0, _moveEndX, _moveEndX / 4f, _animFrame);
		// The old icon sits at posX and the new one at posX - _moveEndX, so the pair keeps a fixed
		// gap. For the next monster, _moveEndX is -300, so the new icon is created at +300 and is
		// always kept 300 to the right of the old one.
		_monsterMc.m_posX = posX;
		_moveMc.m_posX = posX - _moveEndX;

		// 既存アイコンの破棄.
		if (_animFrame >= _MOVE_FRAME)
		{
			// Order matters here. The old icon is released and the old species' resource unloaded
			// using _speciesId, before _speciesId is switched to the new entry.
			_monsterMc.release();
			_monsterMc = _moveMc;
			_moveMc = null;

			// モンスターのリソースを開放する.
			ProfileMonsterSpecies data = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
			string path = "Monster/" + data.m_swfName;
			ResourceManager.getInstance().unload(path);

			// 表示情報を更新する.
			ReferenceBookInfoBase baseInfo = _catalog.selectByIndex(_catalogIndex);
			_speciesId = baseInfo.m_id;
			// update finds _monsterMc already set, so it only refreshes the texts for the new
			// entry.
			update(_catalog, _catalogIndex);

			// ボタンの操作ガードを解除する.
			InputManager.getInstance().inputEnable(true, 0);
			// Pairs with the toPopupPause call made when the slide was requested.
			fromPopupRestart();

			// ステップ終了.
			_step(_PHASE_IDLE);
		}
	}


	// 開閉チェック.
	protected override bool _isProfileOpened()
	{
		// The page counts as open once the base clip's label is stay.
		if (AScomp.currentFrameLabel(_baseMc) == "stay")
		{
			return true;
		}
		return false;
	}
	// ページ数テキストフィールドを取得する.
	protected override TextField _getPageNumTextField()
	{
		return _baseMc.getChildByTree("monsterReferenceMc.pageNumMc.textDt") as TextField;
	}


	// ページ2情報更新
	private void _updateDsplayInfoPage2()
	{
		MovieClip mc = _baseMc.getChildByName("monsterReferenceMc") as MovieClip;
		ReferenceBookInfoMonster monsterInfo = _currentInfo as ReferenceBookInfoMonster;

		SkillManager skillManager = SkillManager.getInstance();

		// 固有スキル.
		_setZenText(mc.getChildByTree("noSkillMc.textDt") as TextField, string.Empty, string.Empty, false, true);
		// noSkillMc is cleared first, and gets message 63 only when the monster has no default
		// skills.
		if (monsterInfo.m_aDefaultSkillId.Count == 0)
		{
			_setZenText(mc.getChildByTree("noSkillMc.textDt") as TextField, MessageManager.getInstance().getMessage(63), string.Empty, false, true);
		}
		// Four skill rows are always written, and rows past the skill count are blanked. A hidden
		// entry (m_bIsHatena) shows message 1151 only. Otherwise a row reads message 212, then the
		// level formatted with %2d, two spaces, and the skill name.
		for (int i = 0; i < 4; i++)
		{
			// まずは固有表示.
			string prefix = MessageManager.getInstance().getMessage(212);
			if (monsterInfo.m_aDefaultSkillId.Count > i)
			{
				int skillId = AScomp.toInt(monsterInfo.m_aDefaultSkillId[i]);
				int skillLv = AScomp.toInt(monsterInfo.m_aDefaultSkillLv[i]);

				if (monsterInfo.m_bIsHatena)
				{
					prefix = MessageManager.getInstance().getMessage(1151);
					_setZenText(mc.getChildByTree("skillName" + (i + 1) + "Mc.textDt") as TextField, prefix, string.Empty, false, true);
				}
				else
				{
					SkillParam sParam = skillManager.getSkillParam(skillId);
					prefix += Printf.printf("%2d", skillLv) + "  " + sParam.m_name;
					_setZenText(mc.getChildByTree("skillName" + (i + 1) + "Mc.textDt") as TextField, prefix, string.Empty, false, true);
				}
			}
			else
			{
				_setZenText(mc.getChildByTree("skillName" + (i + 1) + "Mc.textDt") as TextField, string.Empty, string.Empty, false, true);
			}
		}

		// 固有特性（レベル表示）
		string txt = MessageManager.getInstance().getMessage(1127) + ZnUtils.str2zenkaku(" " + monsterInfo.m_killNum) + MessageManager.getInstance().getMessage(110);
		TextControl.setText(mc.getChildByTree("subdueNumMc.textDt"), txt, false, true);

		// 特性.
		bool bLatentTrait = false;
		// A latent trait takes the first trait row; the loop below then starts at the second row.
		if (monsterInfo.m_latentTraitId > 0)
		{
			TraitParam tParam = skillManager.getTraitParam(monsterInfo.m_latentTraitId);
			_setZenText(mc.getChildByTree("characteristicName1Mc.textDt") as TextField, tParam.m_name, string.Empty, false, true);
			bLatentTrait = true;
		}
		int aCnt = 0;
		for (int i = 0; i < 4; i++)
		{
			// Skips row 1 once when a latent trait is shown, while aCnt still starts at 0. With a
			// latent trait, rows 2 to 4 show m_aTraitId[0] to [2]; without one, rows 1 to 4 show
			// [0] to [3].
			if (bLatentTrait)
			{
				i++;
				bLatentTrait = false;
			}
			// Stops early if the layout has fewer trait rows than the loop allows.
			if (mc.getChildByTree("characteristicName" + (i + 1) + "Mc") == null)
			{
				break;
			}

			string prefix = string.Empty;
			string txt2 = string.Empty;
			int traitId = AScomp.toInt(monsterInfo.m_aTraitId[aCnt]);
			if (monsterInfo.m_bIsHatena)
			{
				txt2 += MessageManager.getInstance().getMessage(1151);
			}
			else if (0 < traitId)
			{
				TraitParam tParam = skillManager.getTraitParam(traitId);
				txt2 += tParam.m_name;
			}
			else
			{
				// For entries that are not hidden, a trait id of 0 or less shows message 64 with a
				// color tag prefix.
				txt2 = MessageManager.getInstance().getMessage(64);
				prefix = TextControl.createColorTag(0x808080);
			}
			_setZenText(mc.getChildByTree("characteristicName" + (i + 1) + "Mc.textDt") as TextField, txt2, prefix, false, true);

			aCnt++;
		}

		// 属性耐性.
		if (monsterInfo.m_bIsScout)
		{
			// Resistance grades are revealed only for scouted monsters. Otherwise a lock mark is
			// shown, with message 1153 whose %d is replaced by 1.
			mc.getChildByTree("LockMarkMc2").visible = false;
		}
		else
		{
			mc.getChildByTree("LockMarkMc2").visible = true;
			string textNotEnough = MessageManager.getInstance().getMessage(1153);
			_setZenText(mc.getChildByTree("LockMarkMc2.textMc.textDt") as TextField, textNotEnough.Replace("%d", AScomp.toString(1)), string.Empty, false, true);
		}

		// Walks resist1Mc, resist2Mc and so on until a clip is missing. The same index i reads
		// m_aResistText, once for every clip present.
		for (int i = 0; ; i++)
		{
			MovieClip resistMc = mc.getChildByName("resist" + (i + 1) + "Mc") as MovieClip;
			if (resistMc == null)
			{
				break;
			}

			// Scouted monsters get the label from the resist text and fixed grade texts 360 and
			// 358; others get the normal label and blank grades. The title is written either way.
			if (monsterInfo.m_bIsScout)
			{
				ZnUtils.StopLabel(resistMc, monsterInfo.m_aResistText[i].label);
				TextControl.setIdText(resistMc.getChildByName("grade1Dt"), 360, false, true);
				TextControl.setIdText(resistMc.getChildByName("grade2Dt"), 358, false, true);
			}
			else
			{
				ZnUtils.StopLabel(resistMc, "normal");
				TextControl.setText(resistMc.getChildByName("grade1Dt"),string.Empty, false, true);
				TextControl.setText(resistMc.getChildByName("grade2Dt"),string.Empty, false, true);
			}

			TextControl.setText(resistMc.getChildByName("textDt"), monsterInfo.m_aResistText[i].title, false, true);
		}
	}

	//---------------------------------------------------------------------------
	// プロファイル前後画面移動
	//---------------------------------------------------------------------------
	// モンスターを１つ前に戻す
	private void _beforeMonster()
	{
		// カタログインデックスを減らす.
		_catalogIndex = ((_catalogIndex - 1) < 0) ? _catalog.calcSize() - 1 : _catalogIndex - 1;
		// Moving back wraps from index 0 to the last entry: with 10 entries, 0 becomes 9. The
		// incoming icon then starts at -300, left of the current one.
		_moveEndX = _MOVE_X;
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, 25);
	}
	// モンスターを１つ先へ
	private void _nextMonster()
	{
		// カタログインデックスを増やす.
		_catalogIndex = (_catalog.calcSize() <= (_catalogIndex + 1)) ? 0 : _catalogIndex + 1;
		// Moving forward wraps from the last index to 0: with 10 entries, 9 becomes 0. The
		// incoming icon then starts at +300.
		_moveEndX = -_MOVE_X;
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, 21);
	}

	// インフォ情報を元にモンスターアイコンを新規作成.
	private MonsterIcon createNextMonster(ReferenceBookInfoBase info)
	{
		MovieClip moveMonsterMc = (MovieClip)_baseMc.getChildByName("monsterReferenceMc");

		ReferenceBookInfoMonster mInfo = info as ReferenceBookInfoMonster;
		MonsterIcon icon = new MonsterIcon(mInfo.m_id);
		icon.m_iconSize		= _MONS_ICON_SIZE;
		icon.m_bIcon		= true;
		icon.m_bIconCenter	= true;
		icon.setMotion("stay", false, false);
		icon.setParent(moveMonsterMc.getChildByName("monsterNull") as DisplayObjectContainer);
		// New icons start at -_moveEndX. At construction _moveEndX is still 0, so the first icon
		// is placed at X 0.
		icon.m_posX			= -_moveEndX;
		icon.m_posY			= 0;
		icon.control();
		return icon;
	}


	//---------------------------------------------------------------------------
	//-- スワイプコールバック.

	// 完全にstayに入ってから.
	protected override void _stepIdle()
	{
		// Re-arms flicks each time idle is entered, including after a slide.
		_bFlick = true;
	}
	// フリック（右+：戻る）.
	protected override bool _cbFlickR(CEvent cevent)
	{
		// _bFlick is cleared on the first accepted flick, so further flicks are ignored until
		// _stepIdle re-arms it. The handler always returns false.
		if (_bFlick == false) return false;
		if (_phase == _PHASE_IDLE)
		{
			_bFlick = false;
			toPopupPause();
			_beforeMonster();
		}
		return false;
	}
	// フリック（左-：次へ）.
	protected override bool _cbFlickL(CEvent cevent)
	{
		if (_bFlick == false) return false;
		if (_phase == _PHASE_IDLE)
		{
			_bFlick = false;
			toPopupPause();
			_nextMonster();
		}
		return false;
	}


	//-- ボタンイベント.
	protected override void _cbClickLeft(ButtonBase buttonMc, AsPoint pt)
	{
		// Button presses take the same route as flicks (pause popups, then change entry) but
		// without the _bFlick or phase check.
		toPopupPause();
		_beforeMonster();
	}
	protected override void _cbClickRight(ButtonBase buttonMc, AsPoint pt)
	{
		toPopupPause();
		_nextMonster();
	}
}
