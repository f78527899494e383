/// <summary>
/// Builds a filtered monster picker. The constructor stores two resist and two skill filter values,
/// where -1 means unset, and creates one selection slot per entry. open() then splits the shown
/// monsters into groups, from the strictest match to the loosest, and each monster goes only into
/// the first group that takes it. _setMonsterGroupList turns the groups into scroll rows, each a
/// header followed by rows of monsters, and _getProfile maps a tapped cell in a row back to its
/// monster. Taps on the starting slots in _cbMouseUP change _aSelectMons and renumber the slots and
/// the list items. The ButtonManager push in the constructor is paired with the pop in release.
/// </summary>
public class FormationFilterResultWindow : FormationSelectWindowBase
{
	protected const int _BUTTON_FILTER_BACK = 0;
	protected const int _BUTTON_FILTER_DECIDE = 1;
	
	
// 変数

	protected System.Collections.ArrayList	_aMonsterGroup		= null;				/// モンスターグループデータ
	protected System.Collections.ArrayList	_aSelectedItem		= null;				/// モンスターセレクトアイテム
	/// <summary>
	/// Only indexes 0 and 1 are read; -1 in either means that resist slot has no filter.
	/// </summary>
	protected int[]							_aResist			= null;				/// 状態耐性
	/// <summary>
	/// Only indexes 0 and 1 are read; -1 in either means that skill slot has no filter.
	/// </summary>
	protected int[]							_aSkill				= null;				/// スキル
	/// <summary>
	/// Every FormationFilterResultItem made by _createGroupItem, so _cbMouseUP can search all list
	/// rows for a monster.
	/// </summary>
	protected System.Collections.ArrayList	_aGroupItem			= null;				/// グループアイテム
	/// <summary>
	/// True when only one kind, resist or skill, is filtered; it is passed to each group header.
	/// </summary>
	protected bool							_bSingleFilter;
	
	
// メソッド
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	FormationFilterResultWindow() {}
	public	FormationFilterResultWindow( pumpkin.display.DisplayObjectContainer parent, int entryMax, int[] aResist, int[] aSkill, int cbtType=0 )
	{
		ButtonManager.getInstance().push();

		this._aResist = aResist;
		this._aSkill = aSkill;
		this._aGroupItem = new System.Collections.ArrayList();
		this._aSelectedItem = new System.Collections.ArrayList();
		// Slots are made before construct, so _updateSelectMonster can index them from 0 to
		// entryMax-1.
		for(int i = 0; i < entryMax; ++i){
			FormationSelectItem item = new FormationSelectItem();
			this._aSelectedItem.Add( item );
		}
		
		this.construct( parent, entryMax, cbtType);
	}
	
	public override void construct( pumpkin.display.DisplayObjectContainer parent, int entryMax, int cbtType=0 )
	{
		this._aMonsterGroup = new System.Collections.ArrayList();
		
		this._listSymbolName		= "MonsListFilteringMc";
		this._itemSymbolName		= "ListPartsFiltering";
		this._listInstanceName		= "baseMc.monsterListMc.listMc";
		this._decideBtnInstanceName	= "baseMc.fix_btn";
		this._backBtnInstanceName	= "baseMc.backBtn.backBtn";
		// _topMargin and _bottomMargin become the spacer rows placed before and after the group
		// list in _setMonsterGroupList.
		this._topMargin				= 10.0f;
		this._bottomMargin			= -50.0f;
		
		base.construct( parent, entryMax, cbtType);
	}
	
/// <summary>
/// 開放
/// </summary>
	public override void release()
	{
		ButtonManager.getInstance().pop();

		// Each group is released before the list reference is dropped.
		foreach(FormationFilterGroup mg in this._aMonsterGroup)
		{
			mg.release();
		}
		this._aMonsterGroup = null;
		
		base.release();
	}
	
/// <summary>
/// 制御
/// </summary>
	public override void control()
	{
		base.control();
	}

	public void open( System.Collections.ArrayList aSelectMons, System.Collections.ArrayList aDispMons)
	{
		// A shallow copy, so slot taps change this window's list and not the caller's.
		this._aSelectMons = (System.Collections.ArrayList)aSelectMons.Clone();
		_updateSelectMonster();
		
		// This is the caller's list itself, so the removals in _addFilterGroup shrink aDispMons.
		System.Collections.ArrayList aMonster = aDispMons;
		
		// 1-2-3段階フィルタリング

		this._aMonsterGroup = new System.Collections.ArrayList();
		
		// Example: resist {5,-1} and skills unset take the inner else. (t,t,f,f) returns because
		// only one resist is set, (t,f,f,f) groups on resist 5, and (f,t,f,f) has empty filters
		// and adds nothing.
		if( this._aResist[0] != -1 || this._aResist[1] != -1 )
		{
			// With both kinds set, the tiers run from a full match, through dropping one value, to
			// one resist plus one skill. Earlier tiers take their monsters first.
			if( this._aSkill[0] != -1 || this._aSkill[1] != -1 )
			{
				// 完全一致（耐性2つ＆スキル2つ）
				this._addFilterGroup( aMonster, true, true, true, true );
				
				// 緩和0（耐性2つスキル1つ／耐性1つスキル2つ）
				this._addFilterGroup( aMonster, true, true, true, false );
				this._addFilterGroup( aMonster, true, true, false, true );
				this._addFilterGroup( aMonster, true, false, true, true );
				this._addFilterGroup( aMonster, false, true, true, true );
				
				// 緩和１（耐性1つ・スキル１つ）
				this._addFilterGroup( aMonster, true, false, true, false );
				this._addFilterGroup( aMonster, true, false, false, true );
				this._addFilterGroup( aMonster, false, true, true, false );
				this._addFilterGroup( aMonster, false, true, false, true );
				
				this._bSingleFilter = false;
			}
			else
			{
				// 完全一致（耐性2つ）
				this._addFilterGroup( aMonster, true, true, false, false );
				
				// 緩和1（耐性1つ）
				this._addFilterGroup( aMonster, true, false, false, false );
				this._addFilterGroup( aMonster, false, true, false, false );
				this._bSingleFilter = true;
			}
		}
		else if( this._aResist[0] == -1 && this._aResist[1] == -1 )
		{
			if( this._aSkill[0] != -1 || this._aSkill[1] != -1 )
			{
				// 完全一致（スキル2つ）
				this._addFilterGroup( aMonster, false, false, true, true );
				
				// 緩和1（スキル1つ）
				this._addFilterGroup( aMonster, false, false, true, false );
				this._addFilterGroup( aMonster, false, false, false, true );
				this._bSingleFilter = true;
			}
		}
		
		// The groups must exist before the list rows are built. _updateSelectStatus then runs
		// _updateSelectMonster again.
		this._setMonsterGroupList();
		
		this._updateSelectStatus();
		this._updateCost();
		
		// Both cost displays get the same value before the counter animation is reset.
		this._numericCost.SetNumeric( this._cost );
		this._costNumMc.SetNumeric( this._cost, null, -1 );
		this._numericCost.ResetAnimation();
		
		this._updateEntryNum();
		this._checkFormation();
		setBackBtnTestById(3);
		
		base.open();
	}
	
	/// <summary>
	/// フィルター条件で抽出したのグループを作成
	/// </summary>
	protected void _addFilterGroup( System.Collections.ArrayList aMosnter, bool bResist1, bool bResist2, bool bSkill1, bool bSkill2 )
	{
		// A flag pair that is both true needs both values set. Mixing kinds needs at least one
		// value of each kind. Only a non-empty group is kept.
		System.Collections.ArrayList	resistFilter = new System.Collections.ArrayList();
		System.Collections.ArrayList	skillFilter = new System.Collections.ArrayList();
		
		if( bResist1 == true && this._aResist[0] != -1 )
		{
			resistFilter.Add( this._aResist[0] );
		}
		
		if( bResist2 == true && this._aResist[1] != -1 )
		{
			resistFilter.Add( this._aResist[1] );
		}
		
		// Example: both resist flags true with _aResist {5,-1} gives a count of 1, so the
		// two-resist tier is skipped.
		if( bResist1 == true && bResist2 == true )
		{
			if( resistFilter.Count < 2 )
			{
				return;
			}
		}
		
		if( bSkill1 == true && this._aSkill[0] != -1 )
		{
			skillFilter.Add( this._aSkill[0] );
		}
		
		if( bSkill2 == true && this._aSkill[1] != -1 )
		{
			skillFilter.Add( this._aSkill[1] );
		}
		
		if( bSkill1 == true && bSkill2 == true )
		{
			if( skillFilter.Count < 2 )
			{
				return;
			}
		}
		
		// Example: (t,f,t,f) with resist {5,-1} and skill {-1,8} gives resistFilter [5] and an
		// empty skillFilter, so it returns.
		if( bSkill1 == true || bSkill2 == true )
		{
			if( bResist1 == true || bResist2 == true )
			{
				if( resistFilter.Count == 0 || skillFilter.Count == 0 )
				{
					return;
				}
			}
		}
		
		// This is false when every flag is off or every chosen slot holds -1.
		if( resistFilter.Count > 0 || skillFilter.Count > 0 )
		{
			FormationFilterGroup group = new FormationFilterGroup( skillFilter, resistFilter, aMosnter );
			
			if( group.m_aMonster.Count > 0 )
			{
				this._aMonsterGroup.Add( group );
				
				foreach( ProfileMonster prof in group.m_aMonster )
				{
					// The loop walks the group's list, not aMosnter, so removing from aMosnter
					// does not disturb it, and later looser tiers never repeat these monsters.
					aMosnter.Remove( prof );
				}
			}
		}
	}
	
	/// <summary>
	/// モンスター選択数とキャラが変わってたら登録しなおし
	/// </summary>
	protected void _updateSelectMonster()
	{
		// Monsters already shown in a slot come first, in _aSelectMons order, then the rest are
		// added. Example: [A,B,C] with slots holding C and A gives [A,C,B].
		System.Collections.ArrayList	aNewSelect = new System.Collections.ArrayList();
		
		foreach(ProfileMonster prof in this._aSelectMons)
		{
			foreach( FormationSelectItem m in this._aSelectedItem )
			{
				if( m.m_proMons == prof )
				{
					aNewSelect.Add( prof );
				}
			}
		}
		
		foreach(ProfileMonster prof in this._aSelectMons)
		{
			if( !aNewSelect.Contains( prof ) )
			{
				aNewSelect.Add( prof );
			}
		}
		
		this._aSelectMons = aNewSelect;
		
		int selectNum = 0;
		
		// Indexing _aSelectedItem needs _aSelectMons.Count to be at most the number of slots;
		// otherwise ArrayList throws ArgumentOutOfRangeException.
		foreach(ProfileMonster prof in this._aSelectMons)
		{
			FormationSelectItem item = this._aSelectedItem[selectNum] as FormationSelectItem;
			// Slot clips are named startingMons1 to startingMonsN, one-based, while slot indexes
			// are zero-based.
			pumpkin.display.MovieClip targetMc = this._wndMc.getChildByTree( "baseMc.startingMons" + (selectNum+1) ) as pumpkin.display.MovieClip;
			
			item.setMonster( targetMc, prof, selectNum );
			selectNum++;
		}
		
		// Slots past the selected count are cleared and their clips hidden.
		for( ; selectNum<this._entryMax; selectNum++ )
		{
			FormationSelectItem item = this._aSelectedItem[selectNum] as FormationSelectItem;
			item.resetMonster();
			
			pumpkin.display.MovieClip targetMc = this._wndMc.getChildByTree( "baseMc.startingMons" + (selectNum+1) ) as pumpkin.display.MovieClip;
			targetMc.visible = false;
		}
	}
	
	/// <summary>
	/// モンスターグループ一覧の作成
	/// </summary>
	protected void _setMonsterGroupList()
	{
		// The clip of each existing result row is collected into _aItemMc before reset() clears
		// the list.
		foreach(ScrollViewItemBase item in _aItem)
		{
			FormationFilterResultItem gitem = item as FormationFilterResultItem;
			
			if( gitem != null )
			{
				if(gitem.m_itemMc != null) {
					this._aItemMc.Add( gitem.m_itemMc );
				}
			}
		}
		
		reset();
		this._addItem( new ScrollViewMargin( _topMargin ) );
		for( int i=0; i<_aMonsterGroup.Count; ++i )
		{
			FormationFilterGroup group = this._aMonsterGroup[i] as FormationFilterGroup;
			this._addItem( new FormationFilterGroupItem(ResourceManager.getInstance().createResource("ListPartsFilteringLineMc", MonsterSelectListBase.SWF_NAME), group.m_skillFilterTitle, group.m_resistFilterTitle, this._bSingleFilter ) );
			
			// Example: 7 monsters with _itemMonsterNum 3 gives Ceil(7/3) = 3 rows. A per-row count
			// of 0 gives no rows.
			int itemNum = this._itemMonsterNum > 0 ? (int)UnityEngine.Mathf.Ceil((float)group.m_monsterNum / (float)this._itemMonsterNum)  : 0;
			
			for( int ii=0; ii<itemNum; ++ii )
			{
				// The last argument is the index of the last item already added, taken before this
				// row is added.
				this._createGroupItem( i, ii, this._aItem.Count-1 );
			}
		}
		
		// The no-monster text depends on whether any result row exists, not on the group count.
		if( this._aGroupItem.Count > 0 )
		{
			( this._wndMc.getChildByTree("baseMc.noMonsTextMc") as pumpkin.display.MovieClip ).visible = false;
		}
		else
		{
			( this._wndMc.getChildByTree("baseMc.noMonsTextMc") as pumpkin.display.MovieClip ).visible = true;
			TextControl.setIdText(this._wndMc.getChildByTree("baseMc.noMonsTextMc.textDt"), 2123, false, true);
		}
		
		this._addItem( new ScrollViewMargin( _bottomMargin ) );
	}
	
	/// <summary>
	/// ステータスを更新します
	/// </summary>
	protected override void _updateSelectStatus()
	{
		// After the base update, the slot display is rebuilt from _aSelectMons.
		base._updateSelectStatus();
		
		this._updateSelectMonster();
	}
	
	/// <summary>
	/// ステータスウィンドウ生成
	/// </summary>
	protected override void _openStatusWindow( ProfileMonster profMons )
	{
		// 擬似ドラッグバグ回避
		this.enable(false);
		
		this._statusWindow = new MonsterStatusWindow( ProcessMain.getInstance().getPriority(1) );

		this._statusWindow.addEventListener( "APPEVENT_WND_END_CLOSE", this._onEndCloseStatusWnd );
		
		// The groups are flattened in list order, so the status window pages through monsters in
		// the order the list shows them.
		System.Collections.Generic.List<ProfileMonster> aMonster = new System.Collections.Generic.List<ProfileMonster>();
	
		foreach( FormationFilterGroup group in this._aMonsterGroup )
		{
			foreach( ProfileMonster prof in group.m_aMonster)
			{
				aMonster.Add( prof );
			}
		}
		
		this._statusWindow.open(
			profMons, 
			this._bEnableGrandMenu, 
			this._bEnablePartyIcon, 
			this._bEnableStrategyButton, 
			this._bEnableSeedButton, 
			aMonster ,
			this._bChangeName,
			this._bEquipChange,
			true
		);
		
		// The status phase stays on while the status window is open; _onEndCloseStatusWnd returns to
		// the stay phase.
		this._setPhase( _PHASE_STATUS );
	}
	protected override void _onEndCloseStatusWnd( pumpkin.events.CEvent cevent )
	{
		// Status is refreshed before the listener is removed and the window released.
		this._updateStatus();
		
		this._statusWindow.removeEventListener( "APPEVENT_WND_END_CLOSE", this._onEndCloseStatusWnd );
		
		this._statusWindow.release();
		this._statusWindow = null;

		// 通常に戻す
		this._setPhase( _PHASE_STAY );
	}
	
	protected override ProfileMonster _getProfile(MonsterSelectItemBase item, int monsterIndex)
	{
		// 中央用のアイテムが選ばれた場合（仕様上ここには来ないはずだが一応処理が入っている）
		if( monsterIndex == -1 )
		{
			return null;
		}
		
		FormationFilterResultItem groupItem = item as FormationFilterResultItem;
		
		// Row index times monsters per row plus column. Example: row 2, 3 per row, column 1 gives
		// 7.
		int index = groupItem.m_listIndex * this._itemMonsterNum + monsterIndex;
		
		// m_groupIndex is the group's position in _aMonsterGroup, set in _createGroupItem from the
		// loop in _setMonsterGroupList.
		FormationFilterGroup group = this._aMonsterGroup[groupItem.m_groupIndex] as FormationFilterGroup;
		
		ProfileMonster prof = group.getProfile( index );
	
		return prof;
	}
	
	protected override void _setup()
	{
		base._setup();
	}
	
	/// <summary>
	/// Button 1 follows bDecide, while button 0 is always enabled.
	/// </summary>
	protected override void _setDecideEnable(bool bDecide)
	{
		(this._aButton[1] as ButtonBase).enable( bDecide );
		(this._aButton[0] as ButtonBase).enable(true);
	}
	
	protected void _createGroupItem( int groupIndex, int listIndex, int index )
	{
		FormationFilterResultItem item = new FormationFilterResultItem( groupIndex, listIndex, index, this._itemHeight, this._sortId, this._cbItemInRange, this._cbItemOutRange );
		this._addItem( item );
		this._aGroupItem.Add( item );
	}
	
	protected override bool _cbMouseUP( pumpkin.events.CEvent cevent ) 
	{
		// 選択
		UnityEngine.Vector2 pos = InputManager.getInstance().getPos();
		
		// This counts slots, not groups; it is the zero-based slot index matching
		// startingMons(groupIndex+1).
		int groupIndex = 0;
		foreach( FormationSelectItem selectItem in this._aSelectedItem)
		{
			pumpkin.display.MovieClip mc = this._wndMc.getChildByTree("baseMc.startingMons"+(groupIndex+1)) as pumpkin.display.MovieClip;
		
			if( AScomp.hitTestPoint(mc, pos.x, pos.y) != false )
			{
				ProfileMonster prof = selectItem.m_proMons;
				
				if( prof != null )
				{
					// 選択ページのデータに反映する
					if( selectItem.m_bSelect == false )
					{
						// An unselected monster is put back at its slot position, or added at the
						// end if the list is shorter than that.
						if( groupIndex < this._aSelectMons.Count )
						{
							this._aSelectMons.Insert( groupIndex, prof );
						}
						else
						{
							this._aSelectMons.Add( prof );
						}
					}
					else
					{
						this._aSelectMons.Remove( prof );
					}
					
					selectItem.setSelect( mc, groupIndex );
					
					// 登録リストの更新
					foreach( FormationFilterResultItem gitem in this._aGroupItem)
					{
						// Only the first result row that reports a match is updated.
						if( gitem.selectMonster( prof, selectItem.m_bSelect, groupIndex ) )
						{
							break;
						}
					}
					
					// 入れ替えたモンスターも更新しておく
					int resultGroupNum = 0;
					// Selected slots are renumbered in order from 0, and the matching list row
					// gets the same number.
					foreach(FormationSelectItem updateItem in this._aSelectedItem)
					{
						if( updateItem.m_bSelect )
						{
							updateItem.setNumber( resultGroupNum );
							
							foreach( FormationFilterResultItem gitem in this._aGroupItem)
							{
								if( gitem.selectMonster( updateItem.m_proMons, updateItem.m_bSelect, resultGroupNum ) )
								{
									break;
								}
							}
							
							resultGroupNum++;
						}
					}
					
					
					// 選択フレームの更新
					foreach( FormationFilterResultItem gitem in this._aGroupItem)
					{
						// The first argument tells each row whether the party still has room for
						// more entries.
						gitem.updateSelect( this._aSelectMons.Count < this._entryMax, this._aSelectMons );
					}
					
					// ステータスの更新
					this._updateCost();
					this._updateEntryNum();
					this._checkFormation();
					setBackBtnTestById(6);
				}
				
				// The loop stops at the first slot hit, whether or not that slot holds a monster.
				break;
			}
			
			groupIndex++;
		}
	
		// The base handler runs for every release, hit or not.
		return base._cbMouseUP(cevent);
	}
}
