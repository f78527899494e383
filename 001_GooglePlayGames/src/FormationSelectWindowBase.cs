/*
 * Drives the formation picker on top of the generic monster selection window. Each selection
 * change recomputes the summed cost and the entry count, animates the cost number toward the new
 * total, and revalidates the party. Revalidation shows at most one warning clip and enables the
 * decide and remove-all buttons to match. _setup must have run before any selection or enable
 * call, because the checks use the clips it looks up. control advances the cost count-up every
 * frame, and release destroys both numeric displays before the base tears down.
 */
using System.Collections;
using pumpkin.display;

public class FormationSelectWindowBase : MonsterSelectWindowBase {
	//定数定義 ------------------------.
	//.........................................................
	private const int	COUNT_TIME	= 3;

	// メンバ変数定義 ------------------.
	//.........................................................
	public static string	LABEL_NUM_OFF  = "off";
	public static string	LABEL_NUM_ADD  = "add";
	public static string	LABEL_NUM_MAX  = "max";

	protected ArrayList				_aCarriageMonster;		// 選択したモンスター FormationProfileMonster
	protected int					_cost;					// 現在のコスト
    protected MCNumeric             _costNumMc;             // コスト数値
    protected MCNumeric             _costMaxMc;             // コスト最大
	protected NumericCount			_numericCost;			// 数値アニメ
	protected MovieClip				_fixedoverMc;			// モンスター数オーバー
	protected MovieClip				_costoverMc;			// コストオーバー
	protected MovieClip				_zenmetuMc;				// 全滅
	protected MovieClip				_partyMinMc;			// 隊数不足
	protected int					_entryMax;				// エントリ可能最大数

	// プロパティ ----------------------.
	//.........................................................

	public ArrayList			m_aCarriageMonster{
		// Returns a shallow ArrayList copy, so callers can add or remove entries without changing
		// the window's list, though the elements themselves are shared.
		get { return _aCarriageMonster.Clone() as ArrayList;	}
	}
	public int					m_cost			{ get{ return _cost;					} }

	// メソッド ------------------------.
	//.........................................................
	public FormationSelectWindowBase() {}

	public FormationSelectWindowBase( DisplayObjectContainer parent, int entryMax, int cbtType = 0 ) {
		construct( parent, entryMax, cbtType ) ;
	}
	public virtual void construct( DisplayObjectContainer parent, int entryMax, int cbtType = 0 ) {
		// Assigned before base.construct, so any override reached during base construction sees
		// the entry limit and sort/icon flags; one example is _setup, which reads _entryMax.
		_setEntryMax( entryMax ) ;

		_sortSetting		= 0;			// seedID
		_bEnablePartyIcon	= false;		// PartyIconを表示しない
		_bEnableSeedButton	= true;

		base.construct( parent, cbtType ) ;
	}

	public override void release() {
		// Each display is destructed and then nulled, so a repeated release skips it.
		if( _costNumMc != null ) { _costNumMc.destruct() ; }	_costNumMc = null ;
		if( _costMaxMc != null ) { _costMaxMc.destruct() ; }	_costMaxMc = null ;
		base.release() ;
	}
	
	public override void control() {
		if( _costNumMc != null ) {
			_costNumMc.control() ;

			if( _numericCost != null ) {
				// Only when Step returns true is the shown cost redrawn, from the animation's
				// current value and with a tick sound, so the number moves in steps instead of
				// jumping straight to the total.
				if( _numericCost.Step() == true ) {
					AsSoundManager.getInstance().playSe( 32 ) ;		// 数値遷移音
					_costNumMc.SetNumeric( _numericCost.GetNumeric().toInt(), null, -1 ) ;
				}
			}
		}
		if( _costMaxMc != null ) {
			_costMaxMc.control() ;
		}

		base.control() ;
	}

	public override void enable( bool bEnable ) {
		base.enable( bEnable ) ;

		// Revalidation is skipped while _bClose is set.
		if( _bClose == false ) {
			_checkFormation();
		}
	}

	// モンスターを選択したのでコストメーターを増加
	protected override void _cbSelectMonster() {
		// Cost and count are refreshed first because _checkFormation compares _cost against the
		// profile's limit.
		_updateCost();
		_updateEntryNum();
		_checkFormation();

		// 一体も選択していない場合は「戻る」ボタンを
		// モンスターがいる時は、「全て外す」ボタンにする
		if( _aSelectMons.Count > 0 ) {
			// Message ids for the back button: 6 while anything is selected, 3 when the list is
			// empty.
			setBackBtnTestById(6);		//全て外す
		}
		else {
			setBackBtnTestById(3);		//戻る
		}
	}
	// チェック
	protected override bool _checkSelect( ProfileMonster profMons ) {
		if( profMons == null ) {
			return false ;
		}
		// 選択済み
		foreach( ProfileMonster profMonsSelect in _aSelectMons ) {	
			if( profMons.m_uniqId == profMonsSelect.m_uniqId ) {
				return true ;
			}
		}
		// エントリ数チェック
		if( _aSelectMons.Count >= _entryMax ) {
			return false ;
		}
		// 配置可能モンスター適正
		if( !profMons.m_bEnableParade ) {
			return false ;
		}
		
		return true ;
	}
	protected override void _setExtraInfo( MonsterSelectItemBase item, int monsterIndex ) {
		FormationSelectItem	formationItem = item as FormationSelectItem ;
		if( formationItem != null ) {
			// Only items that are FormationSelectItem and have a profile at that index get the
			// combination count and passive-skill icon.
			ProfileMonster	profMons = _getProfile( item, monsterIndex ) ;
			if( profMons != null ) {
				// フォーメーションコンビネーション
				formationItem.setCoupleNum( monsterIndex, profMons ) ;
				// パッシブスキルアイコン
				formationItem.setPassive( monsterIndex, profMons.hasPassiveSkill() ) ;
			}
		}
	}


	// メンバ関数 ============================.
	protected override void _setup() {
		base._setup() ;

		TextControl.setIdText( _wndMc.getChildByTree("baseMc.tilteMc.textDt"), 242, false, true ) ;		// 	配置編成
		TextControl.setIdText( _wndMc.getChildByTree("baseMc.monsCostTitleMc.textDt"), 243, false, true ) ;		// 	ㇽーンポイント
		TextControl.setIdText( _wndMc.getChildByTree("baseMc.capacityTitleMc.textDt"), 244, false, true ) ;		// 	配置ユニット

		_costNumMc = new MCNumeric( _wndMc.getChildByTree("baseMc.monsCostNumMc.numNawMc"), 999 ) ;
		_costMaxMc = new MCNumeric( _wndMc.getChildByTree("baseMc.monsCostNumMc.numMaxMc"), 999 ) ;
		// The maximum-cost number is written once here from the user profile and is not refreshed
		// later in this class.
		_costMaxMc.SetNumeric( ProfileSystem.m_profileUser.m_costMax, null, -1 ) ;
		_numericCost      = new NumericCount() ;

		// Draws _entryMax with the two-digit frame scheme of setEntryNum.
		setEntryNum( _wndMc.getChildByTree("baseMc.capacityNumMc.numMaxMc") as MovieClip, _entryMax ) ;
		_fixedoverMc      = _wndMc.getChildByTree("baseMc.fixedoverMc") as MovieClip ;
		TextControl.setIdText( _fixedoverMc.getChildByTree("textMc.textDt"), 235, false, true );	// 	配置したモンスターの数が上限を超えています。
		// Replaces the text just set from id 235 with message 241, formatted with _entryMax as
		// full-width digits.
		TextControl.setText( _fixedoverMc.getChildByTree("textMc.textDt"),
							 Printf.printf( MessageManager.getInstance().getMessage(241), ZnUtils.int2zen( _entryMax ) ), 	// パーティーにはＯＯ隊まで配置できます。
							 false, true ) ;
		_costoverMc       = _wndMc.getChildByTree("baseMc.costoverMc") as MovieClip ;
		TextControl.setIdText( _costoverMc.getChildByTree("textMc.textDt"), 236, false, true );	// 	配置したモンスターのコストが上限を超えています。
		_zenmetuMc        = _wndMc.getChildByTree("baseMc.zenmetuMc") as MovieClip ;
		TextControl.setIdText( _zenmetuMc.getChildByTree("textMc.textDt"), 237, false, true ); 	// 	戦列歩兵が全滅している為、配置できません。
		_partyMinMc        = _wndMc.getChildByTree("baseMc.partyMinMc") as MovieClip ;
		TextControl.setIdText( _partyMinMc.getChildByTree("textMc.textDt"), 237, false, true ); 	// 	パーティーを1人以上配置してください。

	}
	protected override void _createItem( int index ) {
		FormationSelectItem formationItem = new FormationSelectItem( index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange ) ;
		_addItem( formationItem ) ;
	}

	protected void _checkFormation() {
		bool	bDecide	= true ;

		// All four warnings are hidden first so that at most one is visible after the checks.
		_fixedoverMc.visible = false ;
		_costoverMc.visible  = false ;
		_zenmetuMc.visible   = false ;
		_partyMinMc.visible   = false ;

		int		num		= _aSelectMons.Count ;

		// Checks run in priority order: too many entries, then cost over the limit, then an empty
		// list, then all members dead. Only the first failure is shown.
		if( num > _entryMax ) {
			_fixedoverMc.visible = true ;
			bDecide = false ;
		}
		else if( _cost > ProfileSystem.m_profileUser.m_costMax ) {
			_costoverMc.visible = true ;
			bDecide       = false ;
		}
		// 1人もいなかったら
		else if( num == 0 ) {
			_partyMinMc.visible = true ;
			bDecide = false ;
		} else {
			// Fails only when every selected monster is dead; three selected with one alive
			// passes.
			bool	bZenmetu	= true ;
			foreach( ProfileMonster profMonster in _aSelectMons ) {
				if( profMonster.m_bDead == false ) {
					bZenmetu = false ;
					break ;
				}
			}
			if( bZenmetu ) {
				_zenmetuMc.visible = true ;
				bDecide = false ;
			}
		}

		_setDecideEnable( bDecide ) ;
	}
	/// <summary>
	/// Button slot 2 is decide and slot 1 is remove-all. Remove-all stays enabled whenever
	/// something is selected, even when decide is blocked.
	/// </summary>
	protected virtual void _setDecideEnable( bool bDecide ) {
		(_aButton[2] as ButtonBase).enable( bDecide ) ;		// 決定
		(_aButton[1] as ButtonBase).enable( _aSelectMons.Count > 0 ) ;	// 全て外す
	}

	protected void _updateCost() {
		int	cost = 0 ;

		// 計算
		foreach( ProfileMonster monster in _aSelectMons ) {
			cost += monster.m_cost ;
		}

		// コストが変わったら数値演出する
		if( cost == 0 ) {
			ZnUtils.StopLabel( _costNumMc.m_lpMC, LABEL_NUM_OFF ) ;
		} else if( cost >= ProfileSystem.m_profileUser.m_costMax ) {
			ZnUtils.StopLabel( _costNumMc.m_lpMC, LABEL_NUM_MAX ) ;	// コスト最大値
		} else {
			ZnUtils.StopLabel( _costNumMc.m_lpMC, LABEL_NUM_ADD ) ;
		}
		_cost = cost ;

		MovieClip mcEffectAnm = _wndMc.getChildByTree("baseMc.monsCostNumMc.effectAnmMc") as MovieClip;
		mcEffectAnm.visible = ( cost > ProfileSystem.m_profileUser.m_costMax );

		// The count-up is reset and restarted from the value currently on screen, so a change made
		// mid-animation continues from where the number is.
		_numericCost.ResetAnimation() ;
		_numericCost.AddAnimation( _numericCost.GetNumeric().toInt(), cost, COUNT_TIME ) ;
	}
	protected void _updateEntryNum() {
		_setEntryNum( _aSelectMons.Count ) ;
	}

	protected void _setEntryMax( int entryMax ) {
		_entryMax = entryMax ;
	}
	protected void _setEntryNum( int num ) {
		MovieClip	numMc	= _wndMc.getChildByTree("baseMc.capacityNumMc.numNawMc") as MovieClip ;
		// Same off/add/max rule as the cost, measured against _entryMax.
		if( num == 0 ) {
			ZnUtils.StopLabel( numMc, LABEL_NUM_OFF ) ;
		} else if( num >= _entryMax ) {
			ZnUtils.StopLabel( numMc, LABEL_NUM_MAX ) ;
		} else {
			ZnUtils.StopLabel( numMc, LABEL_NUM_ADD ) ;
		}

		setEntryNum( numMc, num ) ;
	}

	/// <summary>
	/// Shows a count of up to two digits, using the frame value digit+1 except that a zero digit
	/// gets 0. Example: 12 shows n2 at 2 and n1 at 3; 10 shows n2 at 2 and n1 at 0; 7 shows only
	/// n0, at 8.
	/// </summary>
	public static void setEntryNum( MovieClip numMc, int number ) {
		DisplayObject	n0	= numMc.getChildByName("n0") ;
		DisplayObject	n1	= numMc.getChildByName("n1") ;
		DisplayObject	n2	= numMc.getChildByName("n2") ;
		if( number > 9 ) {
			n0.visible = false ;
			n1.visible = true ;
			n2.visible = true ;
			ZnUtils.StopLabel( n2, ( number / 10 ) + 1 ) ;
			int num = ( number % 10 ) ;
			if( num != 0 ) {
				num++ ;
			}
			ZnUtils.StopLabel( n1, num ) ;
		} else {
			n0.visible = true ;
			n1.visible = false ;
			n2.visible = false ;
			int	num	= number ;
			if( num != 0 ) {
				num++ ;
			}
			ZnUtils.StopLabel( n0, num ) ;
		}
	}

}
