/*
 * Runs a trait-picking screen for a breeding pair. The constructor turns the female and male
 * parents' trait lists into the traits to show, then calls the base construct, which adds the
 * clip, creates the reset, cancel and decide buttons and calls the _initialize override before any
 * phase starts. The player clicks parent traits to fill numbered slots, and traits that cannot be
 * removed are placed in the first slots automatically. _aList, _aButton and _aCheck are parallel
 * by index, while _aSelect, _aSelectButton and _aSelectDetailBtn are parallel by slot. control()
 * must be called each frame to move the base state machine through in, select, out and exit. A
 * mouse down over a detail button opens a trait window, and the next mouse up closes it.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/*************************************************
	賢い子選択クラス
	
	継承
		MonsterSelectBase
**************************************************/
public class MonsterPreTraitSelect : MonsterSelectBase
{
	//-----------------------------------------------
	//* 定数
	//-----------------------------------------------
	private static int BASE_MAX = 4;
	/// <summary>
	/// Upper bound on the number of selection slots, applied to _selectMax in _initialize whatever
	/// value the constructor computes.
	/// </summary>
	private static int SELECT_MAX = 4;

	/// <summary>
	/// Frame labels that _setCount stops the counter clip on, depending on how the count compares
	/// with the species limit.
	/// </summary>
	private static string _LABEL_COUNT_NORMAL = "normal";
	private static string _LABEL_COUNT_REACH = "Reach";
	private static string _LABEL_COUNT_FULL = "Full";

	/// <summary>
	/// Added to the x position of the detail window for a filled slot, so the window opens to the
	/// left of that slot instead of to its right.
	/// </summary>
	private static float _SELECT_DETAIL_POS_X = -800f;
	
	//-----------------------------------------------
	//* メンバ変数
	//-----------------------------------------------
	private int _noSelect;					//選択肢ではないもの
	/// <summary>
	/// Set in _initialize when no parent trait ended up clickable; read through m_bNoneSelect.
	/// </summary>
	private bool _bNoneSelect;				//選択できる特性が無い
	private ProfileMonster _monster;		//生き物

	private ProfileMonster _femaleProf;		//♀達の情報
	private ProfileMonster _maleProf;		//♂達の情報

	/// <summary>
	/// True while the parent trait at the same index in _aList and _aButton is marked with its
	/// check icon as chosen.
	/// </summary>
	private ArrayList _aCheck;				//選択可能な特性ならtrue

	public bool m_bNoneSelect { get { return _bNoneSelect; } }

	/// <summary>
	/// Distinct ids of FIX traits from each parent that is not egg-born. Used to drop the non-FIX
	/// copies of those traits and to choose the trait type shown in the detail window.
	/// </summary>
	private ArrayList _aFixTrait;			//確定特性

	/// <summary>
	/// One detail button per shown parent trait. These have no click callback and are hit-tested in
	/// _cbMouseDown.
	/// </summary>
	private ArrayList _aDetailBtn;			//選択肢の特性ボタン
	/// <summary>
	/// Indexed by selection slot and null when the slot has no trait. It is pre-filled with nulls
	/// in _initialize so _selectTrait can assign by index.
	/// </summary>
	private ArrayList _aSelectDetailBtn;	//選択肢の特性ボタン
	
	//-----------------------------------------------
	//* コンストラクタ
	//-----------------------------------------------
	public MonsterPreTraitSelect(DisplayObjectContainer parent, ProfileMonster female, ProfileMonster male, ProfileMonster monster, ZnCallback.DefaultCallback cbWarning)
	{
		_monster = monster;

		_femaleProf = female;
		_maleProf = male;

		_aCheck = new ArrayList();

		_aDetailBtn = new ArrayList();
		_aSelectDetailBtn = new ArrayList();

		// max starts at one less than the slot count and gains one for each distinct FIX id from a
		// released parent. Example: m_traitSlotNum 5, a released female with fixed A and a
		// released male with fixed A and B gives 4 + 2 = 6, which _initialize later clamps to
		// SELECT_MAX.
		int max = _monster.m_traitSlotNum-1;//最初と最後の性格以外は潜在解放しか選択出来ない

		//確定特性＆潜在解放した確定特性
		ArrayList changedFixTrait = new ArrayList();
		_aFixTrait = new ArrayList();
		
		ArrayList changedFemaleTrait = new ArrayList();
		foreach(ProfileMonsterTrait t in _femaleProf.m_aTrait)
		{
			if( ProfileMonster.MonsterTraitType.FIX == t.m_type )
			{//どちらの種でも出てきていない
				// An egg-born parent's FIX traits are skipped entirely, so they also never reach
				// changedFemaleTrait below.
				if( _femaleProf.m_bEggMons ) continue;//卵からの生まれた子供は獲得特性持ってないｗ

				if( !_aFixTrait.Contains(t.m_id) ) _aFixTrait.Add(t.m_id);

				// A FIX trait from a parent that is not released is still recorded and kept in the
				// list, but it does not raise max.
				if( !_femaleProf.isTraitRelease() ) continue;

				if( !changedFixTrait.Contains(t.m_id) )
				{
					changedFixTrait.Add(t.m_id);
					max++;
				}
			}
			// Non-FIX traits, and FIX traits that passed the egg check, go on to the display
			// filter.
			changedFemaleTrait.Add(t);
		}
		
		// Same rules for the male. It shares _aFixTrait and changedFixTrait, so an id fixed on
		// both parents raises max only once.
		ArrayList changedMaleTrait = new ArrayList();
		foreach(ProfileMonsterTrait t in _maleProf.m_aTrait)
		{
			if( ProfileMonster.MonsterTraitType.FIX == t.m_type )
			{
				if( _maleProf.m_bEggMons ) continue;

				if( !_aFixTrait.Contains(t.m_id) ) _aFixTrait.Add(t.m_id);

				if( !_maleProf.isTraitRelease() ) continue;

				if( !changedFixTrait.Contains(t.m_id) )
				{
					changedFixTrait.Add(t.m_id);
					max++;
				}
			}
			changedMaleTrait.Add(t);
		}
		
		//表示必要な性格
		ArrayList listFemaleTrait = new ArrayList();
		foreach( ProfileMonsterTrait t in changedFemaleTrait )
		{
			// Drops a non-FIX trait whose id is fixed on either parent, so that trait appears only
			// in its FIX form.
			if( !_aFixTrait.Contains(t.m_id) || t.m_type == ProfileMonster.MonsterTraitType.FIX )
			{
				listFemaleTrait.Add(t);
			}
		}
		
		ArrayList listMaleTrait = new ArrayList();
		foreach( ProfileMonsterTrait t in changedMaleTrait )
		{
			if( !_aFixTrait.Contains(t.m_id) || t.m_type == ProfileMonster.MonsterTraitType.FIX )
			{
				listMaleTrait.Add(t);
			}
		}

		// Mouse callbacks are registered at HIGH priority so the detail window can react. release
		// removes them.
		InputManager.getInstance().addMouseCallback(this, InputManager.Priority.HIGH, null, null, _cbMouseUp, _cbMouseDown);
		
		//ベース
		MovieClip baseMc = ResourceManager.getInstance().createResource("skillSelectMc", AScomp.toString(MonsterCoupleProcess.getRegistFileNameArray()[0]) );
		// Must run last. construct calls the _initialize override, which relies on _aCheck,
		// _aDetailBtn and _aSelectDetailBtn already being allocated above.
		construct(parent, baseMc, listFemaleTrait, listMaleTrait, max , cbWarning);
	}

	public override void release()
	{
		// The base release pops the button layer if exit was not reached and detaches the clip.
		base.release();

		InputManager.getInstance().delMouseCallback(this);

		_aDetailBtn = null;
		_aSelectDetailBtn = null;
		_aFixTrait = null;
	}

	public void restart()
	{
		// Goes back to picking. _step ignores the call if the phase is already PHASE_SELECT;
		// otherwise _stepSelect re-enables the buttons.
		_bSelect = false;
		_step(PHASE_SELECT);
	}
	
	//-----------------------------------------------
	//* 制御
	//-----------------------------------------------
	//制御
	public override void control()
	{
		base.control();
	}
	

	//トレイトのmc取得
	private MovieClip _getTraicMc(MovieClip mc, int num)
	{
		// num is zero-based while clip names are one-based, so 0 maps to "skill1Mc".
		return mc.getChildByName("skill"+(num+1)+"Mc") as MovieClip;
	}
	
	//初期化
	protected override void _initialize(ArrayList aFemaleTrait, ArrayList aMaleTrait)
	{
		// Both titles are formatted with the parent's nickname, and the counters follow.
		TextControl.setText(_mc.getChildByTree("baseMc.skillFemaleTitleDt"), Printf.printf(MessageManager.getInstance().getMessage(1530), _femaleProf.m_nick), false, true);
		TextControl.setText(_mc.getChildByTree("baseMc.skillMaleTitleDt"), Printf.printf(MessageManager.getInstance().getMessage(1529), _maleProf.m_nick), false, true);
		TextControl.setIdText(_mc.getChildByTree("baseMc.skillSelectTitleDt"), 1533);//選ぶ特性

		TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text1Mc.textDt"), 1527);
		TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text2Mc.textDt"), 1528);
		
		//カウント
		_setCount(_mc.getChildByTree("baseMc.TraitCount1Mc") as MovieClip, _femaleProf.m_numCouple);
		_setCount(_mc.getChildByTree("baseMc.TraitCount2Mc") as MovieClip, _maleProf.m_numCouple);

		// The third counter shows both parents' counts plus one, capped at 999. For example, 3 and
		// 5 show 9.
		int total = Mathf.Min(_femaleProf.m_numCouple + _maleProf.m_numCouple + 1, 999);
		_setCount(_mc.getChildByTree("baseMc.TraitCount3Mc") as MovieClip, total);

		int i;
		// Slots with index _selectMax or above stay hidden, through the loop after the parent
		// setup.
		_selectMax = Mathf.Min(_selectMax, SELECT_MAX);
		//選択された子
		for ( i = 0; i < _selectMax; i++ )
		{
			MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getSkillMc") as MovieClip, i);
			TextControl.setText(traitMc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true);
			(traitMc.getChildByName("DetailsBtnMc") as MovieClip).visible = false;
			// Pre-sizes the per-slot detail list. _aSelect and _aSelectButton instead grow through
			// _addSelect.
			_aSelectDetailBtn.Add(null);
		}

		//親オス・親メス
		_settingTrait(_mc.getChildByTree("baseMc.skillFemaleMc") as MovieClip, aFemaleTrait, BASE_MAX);
		_settingTrait(_mc.getChildByTree("baseMc.skillMaleMc") as MovieClip, aMaleTrait, BASE_MAX);
		
		//慣れない奴
		_noSelect = _aSelect.Count;

		//残りのmc
		for ( ; i < SELECT_MAX; i++ )
		{
			MovieClip mc = _getTraicMc(_mc.getChildByTree("baseMc.getSkillMc") as MovieClip, i);
			mc.visible = false;
		}
		
		// With no clickable trait, the reset button is hidden and _bNoneSelect is raised.
		if ( _aButton.Count == 0 ){
			_resetBtn.visible(false);
			//全性格選択されていた場合は気を効かせてグレイアウト
			_bNoneSelect=true;
		}
	}
	
	//カウント表示
	protected void _setCount(MovieClip mc, int count)
	{
		TextControl.setIdText(mc.getChildByTree("TitleTextMc.textDt"), 1537);//現在解放数
		// The display value is capped at 999 and formatted with ZnUtils.int2zen.
		int vCount = ZnUtils.min(count, 999);
		TextControl.setText(mc.getChildByTree("NumTextMc.textDt"), ZnUtils.int2zen(vCount));

		// The limit comes from the female's species unless she is egg-born, in which case it comes
		// from the male's species.
		int max = !_femaleProf.m_bEggMons ? _femaleProf.m_profSpecies.m_latentTraitOpenNum : _maleProf.m_profSpecies.m_latentTraitOpenNum;
		// Example with a limit of 5: a count of 5 or more shows Full, 4 shows Reach, and anything
		// lower shows normal.
		if(count >= max)
		{
			ZnUtils.StopLabel(mc, _LABEL_COUNT_FULL);
		} else if(count == max-1)
		{
			ZnUtils.StopLabel(mc, _LABEL_COUNT_REACH);
		} else {
			ZnUtils.StopLabel(mc, _LABEL_COUNT_NORMAL);
		}
	}
	
	//トレイト設定
	private void _settingTrait(MovieClip mc, ArrayList aTrait, int num)
	{
		for ( int i = 0; i < num; i++ )
		{
			// Only the first num traits are shown, and the remaining positions are hidden.
			ProfileMonsterTrait trait = (i < aTrait.Count) ? aTrait[i] as ProfileMonsterTrait : null;
			
			MovieClip skillMc = _getTraicMc(mc, i);
			
			if ( trait != null ){
				_setTrait(skillMc, trait);
				// A trait becomes a clickable button only if the monster can remove it and it is
				// not FIX. Otherwise it is forced into a slot and its clip is stopped on
				// "disable".
				if ( _monster.canRemoveTrait(trait.m_id) && !(ProfileMonster.MonsterTraitType.FIX == trait.m_type) )
				{//生まれつき変わらない特性は選択禁止ですよ ※潜在解放は変える
					// The button, trait and check flag are appended together, keeping the three
					// lists aligned by index.
					ButtonBase button = new ButtonBase(skillMc, _cbTraitClick);
					_aButton.Add(button);
					_aList.Add(trait);
					_aCheck.Add(false);
					
					ButtonManager.getInstance().addButton(button, 0);
				} else {
					_noSelect++;
					
					_selectTrait(trait);
					
					ZnUtils.StopLabel(skillMc, "disable");
				}
				(skillMc.getChildByName("checkIcon") as MovieClip).visible = false;
				
				// Every shown trait gets a detail button whether or not it is clickable.
				ButtonBase btnDetail = new ButtonBase(skillMc.getChildByName("DetailsBtnMc"));
				btnDetail.setId(trait.m_id);
				_aDetailBtn.Add(btnDetail);
			} else {
				skillMc.visible = false;
			}
		}
	}
	
	//トレイト表示設定
	private void _setTrait(MovieClip traitMc, ProfileMonsterTrait trait)
	{
		TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
		// If there is no parameter for the id, the clip's text is left unchanged.
		if ( param != null ){
			traitMc.visible = true;
			TextControl.setText(traitMc.getChildByTree("textMc.textDt"), param.m_name);
		}
	}
	
	//リセット時
	protected override void _cbReset(ButtonBase btn, AsPoint pt)
	{
		// Clears slots from _noSelect up to 4 and keeps the forced traits in the lower slots.
		// _resetSelectMc takes a one-based number.
		for ( int i = _noSelect; i < 4; i++ )
		{
			_resetSelectMc(i+1);

			// These bounds checks are needed because _aSelect and _aSelectDetailBtn can be shorter
			// than 4.
			if ( i < _aSelect.Count )
			{
				_aSelect[i] = null;
			}
			if( i < _aSelectDetailBtn.Count )
			{
				_aSelectDetailBtn[i] = null;
			}
		}
		
		//ボタンをもとに戻す
		foreach( ButtonBase b in _aButton )
		{
			b.enable(true);
			(b.movie.getChildByName("checkIcon") as MovieClip).visible = false;
		}
		
		for ( int i = 0; i < _aCheck.Count; i++ )
		{
			_aCheck[i] = false;
		}
		
		//特性が無いので削除ボタンで何か出来ないようにする
		if( _noSelect == 0 )
		{
			AScomp.splice(_aSelect, 0, -1, null);
		}

		// Deletes every remove button. Slots holding forced traits already have null here.
		for ( int i = 0; i < _aSelectButton.Count; i++ )
		{
			ButtonBase button = _aSelectButton[i] as ButtonBase;
			if ( button != null ){
				ButtonManager.getInstance().delButton(button, true);
			}
			_aSelectButton[i] = null;
		}
		
		// Re-enables or disables the parent buttons based on how many slots are still filled.
		_checkSelectButton();
	}
	//個々のリセット
	protected override void _resetSelectMc(int num)
	{
		MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getSkillMc") as MovieClip, num - 1);
		
		TextControl.setText(traitMc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true);
		(traitMc.getChildByName("DetailsBtnMc") as MovieClip).visible = false;
	}


	//コールバック(トレイトのクリック)
	private void _cbTraitClick(ButtonBase button, AsPoint pt)
	{
		// Counts only slots that have a remove button, so forced traits are left out of this limit
		// check.
		int i = 0;
		foreach( ButtonBase b in _aSelectButton )
		{
			if( b != null ) i++;
		}
		
		if ( i >= _selectMax ) return;
		
		int index = _aButton.IndexOf(button);
		(button.movie.getChildByName("checkIcon") as MovieClip).visible = true;
		_aCheck[index] = true;
		ProfileMonsterTrait trait = _aList[index] as ProfileMonsterTrait;
		
		_selectTrait(trait);
		i++;
		// Reaching the limit with this click disables all parent buttons.
		if ( i == _selectMax ){
			foreach( ButtonBase b in _aButton )
			{
				b.enable(false);
			}
		}
	}

	//特性の選択
	private void _selectTrait(ProfileMonsterTrait trait)
	{
		// A trait already in a slot is added again only if its parameter allows duplication.
		foreach( ProfileMonsterTrait t in _aSelect )
		{
			if ( t != null && t.m_id == trait.m_id )
			{//覚えられる特性
				TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
				bool bDupli = (param != null) && param.m_bDuplication;
				if ( !bDupli )
				{//重複じゃなければ
					return;
				}
			}
		}
	
		// _addSelect reuses the first empty slot or appends one. For example, with slots [A, null,
		// C], B goes to index 1.
		int selectIndex = _addSelect(trait);
		
		MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getSkillMc") as MovieClip, selectIndex);
		_setTrait(traitMc, trait);
		
		// A removable trait gets a remove button at the same slot index. A fixed one is shown
		// disabled, and its slot has no remove button.
		if ( _monster.canRemoveTrait(trait.m_id) && !(ProfileMonster.MonsterTraitType.FIX == trait.m_type) )
		{//生まれつき変わらない特性は選択禁止ですよ ※潜在解放は変える
			ButtonBase button = new ButtonBase(traitMc, _cbRemoveClick);
			_aSelectButton[selectIndex] = button;

			ButtonManager.getInstance().addButton(button, 0);
		} else {
			_aSelectButton[selectIndex] = null;
			ZnUtils.StopLabel(traitMc, "disable");
		}

		// Reapplies the count limit and the per-trait disabling after the slot change.
		_disableSelectButton();

		//特性詳細ボタン
		ButtonBase buttonSelectDetail = new ButtonBase( traitMc.getChildByName("DetailsBtnMc"));
		buttonSelectDetail.setId(trait.m_id);
		buttonSelectDetail.visible(true);
		_aSelectDetailBtn[selectIndex]= buttonSelectDetail;
	}
	
	//選択ボタンの確認
	private void _checkSelectButton()
	{
		// Counts every filled slot, forced ones included, against _selectMax.
		int i = 0;
		foreach( ProfileMonsterTrait t in _aSelect )
		{
			if ( t != null ) i++;
		}
		foreach( ButtonBase b in _aButton )
		{
			b.enable( i < _selectMax);
		}
	}

	//選択済の特性はボタン押せないように
	protected override void _disableSelectButton()
	{
		// The count rule runs first, and each list entry can then be disabled again below.
		_checkSelectButton();
		
		//既にセットしている初期のトレイトなど
		for ( int i = 0; i < _aList.Count; i++ )
		{
			ButtonBase button = _aButton[i] as ButtonBase;
			
			//選択済で、選べないようにする
			if ( (bool)_aCheck[i] ){
				button.enable(false);
				continue;
			}
			
			//一緒に性格が選択されていた場合にはダメかも
			ProfileMonsterTrait t = _aList[i] as ProfileMonsterTrait;
			// A trait that is already in any slot, such as a forced one, is disabled unless it
			// allows duplication.
			foreach( ProfileMonsterTrait selectTrait in _aSelect )
			{
				if ( selectTrait != null && t.m_id == selectTrait.m_id )
				{//覚えられる特性
					TraitParam param = SkillManager.getInstance().getTraitParam(t.m_id);
					bool bDupli = (param != null) && param.m_bDuplication;
					if ( !bDupli ){
						button.enable(false);
						continue;
					}
				}
			}
		}
	}

	//選択が外された
	protected override void _cbRemoveClick(ButtonBase button, AsPoint pt)
	{
		// The base clears the slot, resets its clip and deletes its remove button.
		base._cbRemoveClick(button, pt);

		//特性詳細削除
		for( int i = 0;i < _aSelect.Count; i++ )
		{
			if( null == _aSelect[i] ) {
				ButtonBase selectButtonStatus = _aSelectDetailBtn[i] as ButtonBase;
				if( null != selectButtonStatus ) {
					ButtonManager.getInstance().delButton(selectButtonStatus, true);
					selectButtonStatus.release();
				}

				_aSelectDetailBtn[i] = null;
			}
		}

		// Works on a copy so each duplicable slot can be used up by one list entry. Example:
		// duplicable A is listed twice and chosen once; the first entry matches and nulls the
		// copy, and the second finds no match and is re-enabled. A non-duplicable slot is not used
		// up, so both entries stay checked.
		ArrayList aSelect = _aSelect.Clone() as ArrayList;
		
		for ( int i = 0; i < _aList.Count; i++ )
		{
			ProfileMonsterTrait tList = _aList[i] as ProfileMonsterTrait;
			bool bOn = true;		//このトレイトはどこにも選択されていないか？
			
			for ( int j = 0; j < aSelect.Count; j++ )
			{
				ProfileMonsterTrait tSelect = aSelect[j] as ProfileMonsterTrait;
				if ( tSelect != null && tList.m_id == tSelect.m_id ){
					//覚えられる特性
					TraitParam param = SkillManager.getInstance().getTraitParam(tList.m_id);
					bool bDupli = ( param != null ) && ( param.m_bDuplication );
					if(bDupli){
						aSelect[j] = null;	//selectで参照してるので、どっちか無くせば良いいはず
					}
					bOn = false;
					break;
				}
			}
			
			// Rebuilds each button's enabled state, check icon and _aCheck flag from the matching
			// result.
			ButtonBase b = _aButton[i] as ButtonBase;
			b.enable(bOn);
			(b.movie.getChildByName("checkIcon") as MovieClip).visible = !bOn;
			_aCheck[i] = !bOn;
		}
		
		// Runs the count limit and duplication rules again on the rebuilt state.
		_disableSelectButton();
	}
	
	//-----------------------------------------------
	//* マウスイベント
	//-----------------------------------------------
	private bool _cbMouseDown(CEvent cevent)
	{
		// Hit-tests the stage point against the detail buttons' stage bounds. A later match
		// overwrites an earlier one.
		AsPoint pos = InputManager.getInstance().getPoint();

		int id = -1;
		AsPoint selectTraitSettingPoint = new AsPoint();

		// 左上
		foreach( ButtonBase btnDetail in _aDetailBtn )
		{
			MovieClip mcStatus = btnDetail.getMc();
			Rectangle rect = mcStatus.getBounds(mcStatus.stage);
			if( rect.contains(pos.x, pos.y) )
			{
				Vector2 position = mcStatus.parent.localToGlobal(new Vector2(mcStatus.x, mcStatus.y));
				id  = btnDetail.m_id;
				selectTraitSettingPoint = new AsPoint(position);
				selectTraitSettingPoint.x += mcStatus.width;
			}
		}

		//選択
		foreach( ButtonBase btnSelectDetail in _aSelectDetailBtn )
		{
			if ( null == btnSelectDetail )
			{
				continue;
			}

			MovieClip mcStatus = btnSelectDetail.getMc();
			Rectangle rect = mcStatus.getBounds(mcStatus.stage);
			if( rect.contains(pos.x, pos.y) )
			{
				Vector2 position = mcStatus.parent.localToGlobal(new Vector2(mcStatus.x, mcStatus.y));
				id  = btnSelectDetail.m_id;
				selectTraitSettingPoint = new AsPoint(position);
				selectTraitSettingPoint.x += _SELECT_DETAIL_POS_X;
			}
		}

		//特性の情報
		if(id != -1){
			if ( _abilityWindow == null )
			{
				if( null != _abilityWindow )
				{
					_abilityWindow.release();
				}
				_abilityWindow = new MonsterAbilityDetailWindow(ProcessMain.getInstance().getPriority(1), 
																selectTraitSettingPoint,
																_cbTraitSetPosition);

				// The trait is shown as FIX if its id is one of the parents' fixed ids, and as
				// NORMAL otherwise.
				_abilityWindow.setTrait( new ProfileMonsterTrait(id, _aFixTrait.Contains(id) ? ProfileMonster.MonsterTraitType.FIX : ProfileMonster.MonsterTraitType.NORMAL) );
				return true;
			}
		}

		return false;
	}

	/**
		特性説明の座標設定
	*/ 
	private AsPoint _cbTraitSetPosition(AsPoint pos, MovieClip mc)
	{
		// Centres the window vertically on pos and then clamps it to the 0 to 576 range. Example:
		// with a height of 100, pos.y 20 gives -30, which becomes 0, and pos.y 560 gives 510,
		// which becomes 476.
		AsPoint resultSetPoint = pos.clone();

		float mcHight = mc.height;
		resultSetPoint.y -= mcHight / 2;

		if(resultSetPoint.y < 0){
			resultSetPoint.y = 0f;
		}

		if(resultSetPoint.y + mc.height > 576f){
			resultSetPoint.y = 576f - mc.height;
		}

		return resultSetPoint;
	}

	private MonsterAbilityDetailWindow _abilityWindow;
	/// <summary>
	/// Closes the window opened on mouse down and returns true only when there was one to close.
	/// </summary>
	private bool _cbMouseUp(CEvent cevent)
	{
		if(null != _abilityWindow){

			_abilityWindow.release();
			_abilityWindow = null;

			return true;
		}

		return false;
	}
	//-----------------------------------------------
	//* ゲッター
	//-----------------------------------------------
	//選択されている特性
	public ArrayList getSelectTrait()
	{
		// Collects the filled slots in slot order, skipping empty ones.
		ArrayList array = new ArrayList();
		foreach( ProfileMonsterTrait t in _aSelect )
		{
			if ( t != null ) array.Add( t );
		}
		return array;
	}

	//現在選択した数を返す
	protected override int _getSelectedNum()
	{
		// Counts filled slots, forced ones included, unlike the base, which counts _aSelectButton
		// entries.
		return getSelectTrait().Count;
	}

	//選べる数
	protected override int _getSelectedListMax()
	{
		// Counts selectable traits by distinct id, counts a duplicable trait once per entry, then
		// adds the forced slots. Example: a list of A, A, B with A not duplicable gives 2 +
		// _noSelect.
		ArrayList orverlap = new ArrayList();
		foreach( ProfileMonsterTrait t in _aList )
		{
			//重複チェック
			TraitParam param = SkillManager.getInstance().getTraitParam(t.m_id);
			bool bDupli = param != null ? param.m_bDuplication : false;
			if ( bDupli || orverlap.IndexOf(t.m_id) == -1 )
				orverlap.Add(t.m_id);
				
		}
		return orverlap.Count + _noSelect;
	}
}

/*************************************************
	選択肢クラス
**************************************************/
public class MonsterSelectBase 
{
	//-----------------------------------------------
	//* 定数
	//-----------------------------------------------
	protected const int PHASE_NONE = 0;
	/// <summary>
	/// Phase values dispatched by _step and control.
	/// </summary>
	protected const int PHASE_IN = 1;
	protected const int PHASE_SELECT = 2;
	protected const int PHASE_OUT = 3;
	protected const int PHASE_EXIT = 4;
	/// <summary>
	/// Entered after a decide with slots still open, and left only through decide(bool).
	/// </summary>
	protected const int PHASE_WAIT = 5;	//選びきれていなかったのでストップ
	
	protected const int DEFAULT_SELECT_NUM = 4;
	
	//-----------------------------------------------
	//* メンバ変数
	//-----------------------------------------------
	protected int _phase;										//フェイズ
	protected DisplayObjectContainer _parent;					//モニターのベース
	protected MovieClip _mc;									//ベースmc
	protected ArrayList _aButton;								//選択のボタン
	protected ArrayList _aList;									//選択可能アイテムの一覧
	protected ArrayList _aSelect;								//選択されたアイテムの一覧
	protected ArrayList _aSelectButton;							//選択されたアイテムのボタン(削除で使用)
	protected bool _bEnd;										//終了したか
	/// <summary>
	/// Set by _decideNext so the caller can tell a confirmed close from a cancel.
	/// </summary>
	protected bool _bSelect;									//更新したか(これを見て処理内容を判定する)
	protected bool _bCancel;									//リセットしたのか
	
	protected ButtonBase _resetBtn;								//リセットボタン
	protected ButtonBase _cancelBtn;							//キャンセルボタン
	protected ButtonBase _decideBtn;							//決定ボタン
	
	/// <summary>
	/// Maximum number of slots that can be filled.
	/// </summary>
	protected int _selectMax;									//EDでは4つ
	protected bool _bDecideEnable;								//決定が出来るか
	
	protected ZnCallback.DefaultCallback _cbWarning;

	protected AndroidBackKey _backkey = null;					//backkey用デリゲート
	
	//コンストラクタ
	public MonsterSelectBase()
	{
	}
	
	
	/// <summary>
	/// Builds everything at once. The derived class uses the empty constructor instead and calls
	/// construct itself after preparing its lists.
	/// </summary>
	public MonsterSelectBase(DisplayObjectContainer parent, MovieClip baseMc, ArrayList aListA, ArrayList aListB, int max, ZnCallback.DefaultCallback cbWarning)
	{
		construct(parent, baseMc, aListA, aListB, max, cbWarning);
	}
	
	public bool bEnd
	{
		get{ return _bEnd; }
	}
	public bool bSelect
	{
		get{ return _bSelect; }
	}
	public bool bCancel
	{
		get{ return _bCancel; }
	}
	
	//生成処理
	public void construct(DisplayObjectContainer parent, MovieClip baseMc, ArrayList aListA, ArrayList aListB, int max, ZnCallback.DefaultCallback cbWarning)
	{
		_parent = parent;
		_mc = baseMc;
		parent.addChild(_mc);
		
		_selectMax = max;
		_cbWarning = cbWarning;

		// The button layer pushed here is popped in _stepExit, or in release if exit was never
		// reached.
		ButtonManager.getInstance().push();

		//言語設定
		TextControl.setIdText(_mc.getChildByTree("baseMc.resetBtn.textMc.textDt"), 1551);
		TextControl.setIdText(_mc.getChildByTree("baseMc.cancelBtn.textMc.textDt"), 5);
		TextControl.setIdText(_mc.getChildByTree("baseMc.decideBtn.textMc.textDt"), 9);
		
		//ボタン追加
		_resetBtn = new ButtonBase(_mc.getChildByTree("baseMc.resetBtn"), _cbReset);				//リセットボタン
		_cancelBtn = new ButtonBase(_mc.getChildByTree("baseMc.cancelBtn"), _cbCancel);				//キャンセルボタン
		_decideBtn = new ButtonBase(_mc.getChildByTree("baseMc.decideBtn"), _cbDecide);				//決定ボタン
		
		ButtonManager.getInstance().addButton(_resetBtn, 0);	//リセットボタン
		ButtonManager.getInstance().addButton(_cancelBtn, 0);	//キャンセルボタン
		ButtonManager.getInstance().addButton(_decideBtn, 0);	//決定ボタン
		
		_aSelect = new ArrayList();
		_aSelectButton = new ArrayList();

		_aList = new ArrayList();
		_aButton = new ArrayList();
		
		// Runs after the lists and the three buttons exist, but before buttons are disabled for
		// the in animation.
		_initialize(aListA, aListB);
		
		_bDecideEnable = true;
		
		// Buttons stay off while the in animation plays and are enabled by _stepSelect.
		_enableButton(false);
		
		// The Android back key is bound to the cancel button.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton( _cancelBtn );


		_step(PHASE_IN);
	}
	
	//解放
	public virtual void release()
	{
		if (null != _backkey) {
			_backkey.release();
		}
		_backkey = null;

		_parent = null;
		// Avoids a second pop when _stepExit has already popped.
		if ( !_bEnd ){
			ButtonManager.getInstance().pop();
		}
		if ( _mc.parent != null )
			_mc.parent.removeChild(_mc);
	}
	//初期化
	protected virtual void _initialize(ArrayList aListA, ArrayList aListB){}
	//閉じる
	public virtual void close()
	{
		_step(PHASE_OUT);
	}
	//フェイズ間の処理
	protected virtual void _step(int phase)
	{
		// Entering the current phase again does nothing, so the step handlers run once per change.
		if ( phase == _phase ) return;
		_phase = phase;
		
		switch ( _phase )
		{
			case PHASE_IN:
				_stepIn();
				break;
			case PHASE_SELECT:
				_stepSelect();
				break;
			case PHASE_OUT:
				_stepOut();
				break;
			case PHASE_EXIT:
				_stepExit();
				break;
			case PHASE_WAIT:
				_stepWait();
				break;
		}
	}
	
	//制御
	public virtual void control()
	{
		// Called each frame; the in and out phases advance by polling animation labels.
		switch ( _phase )
		{
			case PHASE_IN:
				_controlIn();
				break;
			case PHASE_SELECT:
				_controlSelect();
				break;
			case PHASE_OUT:
				_controlOut();
				break;
			case PHASE_EXIT:
				_controlExit();
				break;
			case PHASE_WAIT:
				_controlWait();
				break;
		}
	}
	
	//in段階
	protected virtual void _stepIn()
	{
		ZnUtils.playLabel(_mc, "in");
	}
	//in中の制御
	protected virtual void _controlIn()
	{
		// Selection starts once the in animation reaches its "stay" label.
		if ( AScomp.currentFrameLabel(_mc) == "stay" ){
			_step(PHASE_SELECT);
		}
	}

	//select段階
	protected virtual void _stepSelect()
	{
		_enableButton(true);
	}
	//select中の制御
	protected virtual void _controlSelect()
	{
	}
	
	//out段階
	protected virtual void _stepOut()
	{
		ZnUtils.playLabel(_mc, "out");
	}
	protected virtual void _controlOut()
	{
		// Reaching the "end" label moves to exit, which sets _bEnd for callers to poll.
		if ( AScomp.currentFrameLabel(_mc) == "end" ){
			_step(PHASE_EXIT);
		}
	}
	
	//exit段階
	protected virtual void _stepExit()
	{
		ButtonManager.getInstance().pop();
		_bEnd = true;
	}
	//exit中の制御
	protected virtual void _controlExit()
	{
	}
	
	//wait段階
	protected virtual void _stepWait()
	{
	}
	//wait中の制御
	protected virtual void _controlWait()
	{
	}
	
	//コールバック(リセット)
	protected virtual void _cbReset(ButtonBase button, AsPoint pt)
	{
	}
	//コールバック(キャンセル)
	protected virtual void _cbCancel(ButtonBase button, AsPoint pt)
	{
		// Marks the close as a cancel and plays the out animation with the buttons off.
		_bCancel = true;
		_enableButton(false);
		_step(PHASE_OUT);
	}
	//コールバック(決定)
	protected virtual void _cbDecide(ButtonBase button, AsPoint pt)
	{
		// Buttons are turned off first. If the selection is incomplete, the warning callback runs
		// and the phase waits for decide(bool).
		_decideSelect();
		if ( isSelectAll() ){
			_decideNext();
		} else {
			_cbWarning.Invoke();
			_step(PHASE_WAIT);
		}
	}
	protected virtual void _decideSelect()
	{
		_enableButton(false);
		foreach( ButtonBase b in _aSelectButton )
		{
			if( b != null ) b.setControl(false);
		}
	}
	public virtual void decide(bool bCancel)
	{
		// decide(false) accepts the incomplete selection. decide(true) restores the remove buttons
		// and returns to selection.
		if ( !bCancel ){
			_decideNext();
		} else {
			foreach( ButtonBase b in _aSelectButton )
			{
				if( b != null ) b.setControl(true);
			}
			_step(PHASE_SELECT);
		}
	}
	
	protected virtual void _decideNext()
	{
		_bSelect = true;
		close();
	}
	
	//選択さた内容の解除
	protected virtual void _cbRemoveClick(ButtonBase button, AsPoint pt)
	{
		// num is the slot index, while _resetSelectMc takes a one-based number.
		int num = _aSelectButton.IndexOf(button);
		_aSelect[num] = null;
		
		_resetSelectMc(num + 1);

		ButtonManager.getInstance().delButton(_aSelectButton[num] as ButtonBase, true);
		_aSelectButton[num] = null;
	}

	//ボタンを有効無効時する
	protected virtual void _enableButton(bool bEnable)
	{
		_resetBtn.enable(bEnable);
		_cancelBtn.enable(bEnable);
		// The decide button also requires _bDecideEnable.
		_decideBtn.enable(bEnable && _bDecideEnable);
		
		foreach( ButtonBase b in _aButton )
		{
			b.enable(bEnable);
		}
		// After everything is enabled, the subclass disables the entries that cannot be chosen.
		if ( bEnable ) _disableSelectButton();
	}
	protected virtual void _disableSelectButton(){}
	
	//選択される物を格納
	protected virtual int _addSelect(object selectObj)
	{
		// Fills the first empty slot before growing the list.
		for( int i = 0; i < _aSelect.Count; i++ )
		{
			if ( _aSelect[i] == null )
			{
				_aSelect[i] = selectObj;
				return i;
			}
		}
		
		_aSelect.Add(selectObj);
		// Keeps _aSelectButton the same length as _aSelect.
		_aSelectButton.Add(null);
		
		return _aSelect.Count - 1;
	}
	
	//個々のリセット
	protected virtual void _resetSelectMc(int num)
	{
	}
	
	
	//リセット
	protected virtual void _resetSelect()
	{
		// Empties every slot and deletes any remove buttons, keeping both lists at their current
		// length.
		for( int i = 0; i < _aSelect.Count; i++ )
		{
			_aSelect[i] = null;
		}
		
		for( int i = 0; i < _aSelectButton.Count; i++ )
		{
			ButtonBase button = _aSelectButton[i] as ButtonBase;
			if ( button != null ){
				ButtonManager.getInstance().delButton(button, true);
			}
			_aSelectButton[i] = null;
		}
	}

	//すべての項目の選択を終了したかを返します
	public virtual bool isSelectAll()
	{
		// Complete when the filled count equals _selectMax or equals the number of items
		// available. For example, with _selectMax 4 but only 3 items, 3 filled counts as complete.
		int selected = _getSelectedNum();

		//現在選択しているアイテム数が最大数と同じ場合はtrue
		if (selected == _selectMax) return true;
		
		//現在選択しているアイテム数が全項目数と等しい場合もtrue
		if (selected == _getSelectedListMax()) return true;
		
		//それ以外は、falseを返す
		return false;
	}

	//選択アイテムの一覧の数を返す
	protected virtual int _getSelectedListMax()	{return _aList.Count;}
	//選択されているアイテム数を返す
	protected virtual int _getSelectedNum()		{return _aSelectButton.Count;}
}
