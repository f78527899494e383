/*
 * Shows a row of status panels for the placed monsters, reusing a pool of eight panels. The row
 * slides in and out, and the hovered panel scales up. showStatus fills the pool and starts a slide
 * lasting STATUS_FRAME progress frames; hideStatus reverses the slide and, with bClear, empties
 * the row once the slide finishes. control must run every frame. It tracks which panel is under
 * the cursor or holds the picked-up monster, moves outlines between monsters, and eases both the
 * row and the balance-top clip, which showStatus without bDown lowers by 50.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class FormationStatus {
	private const int _STATUS_MAX					= 8 ;									///.<ステータス表示最大数

	// ステータスバーの座標、スケール変更
	private const float _STATUS_X					= 470.0f ;								///.<モンスターのステータス表示Ｘ座標
	private const float _STATUS_Y					= 2.0f ;								///.<モンスターのステータス表示Ｙ座標
	private const float _STATUS_MARGIN_X			= 1.0f ;								///.<モンスターのステータス表示のマージン

	private const float _STATUS_SELECTED_SCALE		= 1.0f ;								///.<ステータス表示選択状態の拡大率
	private const float _STATUS_NOT_SELECTED_SCALE	= 0.7f ;								///.<ステータス表示非選択状態の拡大率

    /// <summary>
    /// Length of each slide, counted down by ASutil.GetProgressFrame in control.
    /// </summary>
    private const int STATUS_FRAME = 18;

	private bool					_bStatus ;
	private ArrayList				_aStatus ;
	/// <summary>
	/// -1 means no panel is active.
	/// </summary>
	private int						_activeStatusIdx ;
	/// <summary>
	/// Number of pool panels filled by the last showStatus; only these are laid out and hit-tested.
	/// </summary>
	private int						_numStatus ;
	private float					_balanceTopStartPos ;
	private float					_balanceTopEndPos ;
	private MovieClip				_balanceTopMc ;
	private float					_statusStartPos ;
	private float					_statusEndPos ;
	/// <summary>
	/// Counts down from STATUS_FRAME. While it is above zero the row is mid-slide, and it may end
	/// below zero.
	/// </summary>
	private int						_statusPosCount ;
	private bool					_bStatusClear ;
	private bool					_bSelectMode ;				// アクティブステータスを選択状態にする
	private bool					_bEnable ;
	private bool					_bPause ;
	private Sprite					_parentSpr ;
	private float					_balanceTopDefaultPosY ;
	private float					_balanceTopDownPosY ;
	private bool					_bDown ;
	private MonsterFormation		_selectMonster ;			// 直前にselectしたモンスターを保持し、モンスターを移動してものボーダーを表示することを防ぐ
	private FormationProcessBase	_formationBase ;

	public FormationStatus( DisplayObject parentSpr, DisplayObject monsterInfoMc, DisplayObject balanceTop, FormationProcessBase formationBase ) {
		this._formationBase = formationBase ;

		this._balanceTopMc = balanceTop as MovieClip ;

		this._parentSpr		  = parentSpr as Sprite ;
		this._balanceTopDefaultPosY = this._balanceTopMc.y ;
		// Lowered position is 50 below wherever the clip sat at construction.
		this._balanceTopDownPosY    = this._balanceTopDefaultPosY + 50.0f ;

		this._aStatus = new ArrayList() ;
		// The pool is created once. showStatus fills it in order and never grows it.
		for( int i = 0 ; i < _STATUS_MAX ; i++ ) {
			FormationMenuStatus	status = new FormationMenuStatus() ;
			this._aStatus.Add( status ) ;
		}
		this._activeStatusIdx = -1 ;
	}

	public bool m_bSelectMode {
		get { return this._bSelectMode ;	}
		set { this._bSelectMode = value ;	}
	}
	public void release() {
	}

	public void enable( bool bEnable ) {
		this._bEnable = bEnable ;
	}

	public void pause( bool bPause ) {
		this._bPause = bPause ;
	}

	public void releaseStatus() {
		foreach( FormationMenuStatus status in this._aStatus ) {
			status.release() ;
		}
		// Leaves the pool empty; showStatus takes panels only from this list.
		this._aStatus = new ArrayList() ;
	}

	public void showStatus( ArrayList aArrengeMonster, bool bDown = false ) {
		// Detaches every panel and clears its monster before refilling, so stale panels from a
		// longer previous list don't remain.
		this.clearStatus() ;

		this._bStatus = true ;

		this._numStatus = 0 ;
		foreach( MonsterFormation mons in aArrengeMonster ) {
			FormationMenuStatus	status	= this._aStatus[this._numStatus] as FormationMenuStatus ;
			if( status != null ) {
				status.setMonster( mons ) ;
				// New panels start at the unselected scale, and _updateStatusPosScale eases the
				// hovered one up.
				status.scaleX = status.scaleY = _STATUS_NOT_SELECTED_SCALE ;

				this._parentSpr.addChild( status ) ;
				this._numStatus++ ;
			}
		}

		// With bDown false the balance-top clip is lowered. With bDown true its animation targets
		// stay as they were.
		if( !bDown ) {
			this._balanceTopStartPos = this._balanceTopDefaultPosY ;
			this._balanceTopEndPos   = this._balanceTopDownPosY ;
			this._bDown      = true ;
		}
		// The row slides from y -98 down to _STATUS_Y.
		this._statusStartPos = -98.0f ;
		this._statusEndPos   = _STATUS_Y ;
		this._statusPosCount = STATUS_FRAME ;
		this._updateStatusPosScale() ;
	}

	public void hideStatus( bool bClear = false ) {
		this._bStatusClear = bClear ;

		// The balance-top clip is sent back only if showStatus lowered it.
		if( this._bDown ) {
			this._balanceTopStartPos = this._balanceTopDownPosY ;
			this._balanceTopEndPos   = this._balanceTopDefaultPosY ;
		}
		this._bDown = false ;

		this._statusStartPos = _STATUS_Y ;
		this._statusEndPos   = -98.0f ;
		this._statusPosCount = STATUS_FRAME ;
	}

	public void clearStatus() {
		foreach( FormationMenuStatus status in this._aStatus ) {
			status.setMonster( null ) ;
			if( status.parent != null ) {
				status.parent.removeChild( status ) ;
			}
		}

		this._bStatus      = false ;
		this._bStatusClear = false ;
	}

	public void addOutLine( MonsterFormation monster ) {
		if( monster != null ) {
			// Only one monster is outlined at a time. A different monster is ignored until
			// delOutLine clears _selectMonster.
			if( _selectMonster != null &&
				monster != _selectMonster ) {
				return ;
			}
			monster.m_bSelected = true ;
			setArrangeMonsterStatusVisible( monster, true ) ;
			_selectMonster = monster ;
		}
	}

	public void delOutLine( MonsterFormation monster, bool bForce = false ) {
		if( monster != null ) {
			int	activeStatusIdx = this._activeStatusIdx ;

			// The hovered index is recomputed only when no button is under the cursor. Otherwise
			// the stored index is compared with itself and nothing clears unless bForce is set.
			if( ButtonManager.getInstance().getMouseTarget() == null ) {
				activeStatusIdx = this._getActiveStatusByMouse() ;
			}
			if( activeStatusIdx != this._activeStatusIdx || bForce ) {	// モンスター判定内をドラッグしてもボーダが消えないようにする
				_selectMonster = null ;
				this.setArrangeMonsterStatusVisible( monster, false ) ;
				monster.m_bSelected = false ;
				this._activeStatusIdx = -1 ;
			}
		}
	}

	// モンスターカーソル上モンスターを返す
	public MonsterFormation onMouseMonster() {
		// Returns the panel's monster even while it is mid-slide.
		int				idx		= _getActiveStatusByMouse() ;
		if( idx != -1 ) {
			FormationMenuStatus	status	= _aStatus[idx] as FormationMenuStatus ;
			return status.m_mons ;
		}
		return null ;
	}

	public bool isStatusListMonster( MonsterFormation mons ) {
		if( mons != null ) {
			foreach( FormationMenuStatus status in _aStatus ) {
				// Matches by the profile's m_uniqId, not by object identity.
				if( status.m_mons != null &&
					status.m_mons.m_profMons.m_uniqId == mons.m_profMons.m_uniqId ) {
					return true ;
				}
			}
		}
		return false ;
	}

	/// 配置モンスター周辺のステータス表示のON/OFFを設定
	public void setArrangeMonsterStatusVisible( MonsterFormation mons, bool bVisible, bool bPickup=false ) {
		if( mons != null ) {
			// Name, HP and party always show at the monster's foot; level, cost and skill level
			// never do.
			bool	bDispFootName	= true ;
			bool	bDispFootLv		= false ;
			bool	bDispFootHp		= false ;
			bool	bDispFootCost		= false ;
			bool	bDispFootParty		= false ;
			bool	bDispFootSkillLv	= false ;
			// The pick-up mode takes precedence over bVisible.
			if( bPickup ) {	// 仮配置
				mons.m_bDispNameLv		= false ;		// 名前＆レベル表示ON/OFF
				mons.m_bEnableNewIcon	= false ;		// NEWアイコン
				mons.m_bEnablePassiveIcon = false ;
				bDispFootHp		 = true ;
				bDispFootCost	 = false ;
				bDispFootParty	 = true ;
				bDispFootSkillLv = false ;
			} else if( bVisible ) {
				mons.m_bDispNameLv		= true ;		// 名前＆レベル表示ON/OFF
				mons.m_bEnableNewIcon	= true ;		// NEWアイコン
				mons.m_bEnablePassiveIcon = true ;
				mons.m_bEnableLockIcon = true ;			// ロックアイコン(装飾のみ)
				bDispFootHp		 = true ;
				bDispFootCost	 = false ;
				bDispFootParty	 = true ;
				bDispFootSkillLv = false ;
			} else {
				mons.m_bDispNameLv		= true ;		// 名前＆レベル表示ON/OFF
				mons.m_bEnableNewIcon	= false ;		// NEWアイコン
				mons.m_bEnablePassiveIcon = false ;
				bDispFootHp		 = true ;
				bDispFootCost	 = false ;
				bDispFootParty	 = true ;
				bDispFootSkillLv = false ;
			}
			mons.setFootDisp( bDispFootName, bDispFootLv, bDispFootHp, bDispFootCost, bDispFootParty, bDispFootSkillLv ) ;
		}
	}

	// ステータス選択中か
	public bool isSelectStatus() {
		return this._activeStatusIdx >= 0 ;
	}

	// ステータス選択していた場合、アクティブなステータスのモンスターを返す
	public MonsterFormation getSelectMonster() {
		// Valid only while isSelectStatus is true; with index -1 the ArrayList indexer throws.
		FormationMenuStatus	status	= this._aStatus[this._activeStatusIdx] as FormationMenuStatus ;
		return status.m_mons ;
	}

	public void update() {
		foreach( FormationMenuStatus status in this._aStatus ) {
			status.updateMonsParam() ;
		}
	}

	public bool control() {
		// Hover tracking pauses while disabled or paused, but the slide and scale animations keep
		// running.
		if( this._bStatus ) {
			if( this._bEnable && !this._bPause ) {
				this._controlStatus() ;
			}
			if( this._statusPosCount > 0 ) {
				this._statusPosCount -= ASutil.GetProgressFrame() ;
			}
			this._updateStatusPosScale() ;
		}

		// 外部スコープ画像移動
		if( _balanceTopEndPos != _balanceTopMc.y ) {
			// Eases from the start to the end position over STATUS_FRAME, driven by the same
			// _statusPosCount as the row.
			_balanceTopMc.y = Interpolate.GetF( STATUS_FRAME, 0, _balanceTopStartPos, _balanceTopEndPos, ( _balanceTopEndPos - _balanceTopStartPos ) / 4f, _statusPosCount ) ;

			MovieClip statusBarMc = _balanceTopMc.getChildByName( "statusBarMc" ) as MovieClip;
			// Offsets the child by the parent's displacement, so statusBarMc keeps its original
			// height while the rest of the clip moves.
			statusBarMc.y = _balanceTopDefaultPosY - _balanceTopMc.y;
		}
		return true ;
	}

	private void _controlStatus() {
		if( InputManager.getInstance().isEnable() ) {
			int	activeIdx = -1 ;
			if( ButtonManager.getInstance().getMouseTarget() == null ) {
				activeIdx = _getActiveStatusByMouse() ;
			}
			// Outline changes happen only when the active index changes: the old panel's monster
			// loses its outline before the new one gains it.
			if( this._activeStatusIdx != activeIdx ) {
				this._setStatusSelected( this._activeStatusIdx, false ) ;
				this._activeStatusIdx = activeIdx ;
				this._setStatusSelected( this._activeStatusIdx, true ) ;
			}
		}
	}

	private void _setStatusSelected( int idx, bool bSelected ) {
		if( idx != -1 ) {
			FormationMenuStatus status = this._aStatus[idx] as FormationMenuStatus ;
			if( status != null ) {
				if( bSelected ) {
					this.addOutLine( status.m_mons ) ;
				} else {
					this.delOutLine( status.m_mons ) ;
				}
			}
		}
	}

	private void _updateStatusPosScale() {
		FormationMenuStatus status ;

		for( int i = 0 ; i < this._numStatus ; i++ ) {
			status = this._aStatus[i] as FormationMenuStatus ;
			// Each frame the scale eases toward 1.0 for the active panel and 0.7 for the others,
			// and Y mirrors X.
			float	scale = (i == this._activeStatusIdx) ? _STATUS_SELECTED_SCALE : _STATUS_NOT_SELECTED_SCALE ;
			status.scaleX = Interpolate.getDeceleration2N( status.scaleX, scale, 0.5f, 0.2f, -1.0f ) ;
			status.scaleY = status.scaleX ;
		}

		// Total row width is the sum of panel widths plus a 1-unit margin between panels. Three
		// panels 100 wide give 302, so the row starts at 470 - 151 = 319.
		float	width = 0.0f ;
		for( int i = 0 ; i < this._numStatus ; i++ ) {
			status = this._aStatus[i] as FormationMenuStatus ;
			width += status.width ;
			if( i < this._numStatus - 1 ) {			// 間隔
				width += _STATUS_MARGIN_X ;
			}
		}

		// The row is centred on x 470.
		float	x = _STATUS_X - width * 0.5f ;
		float	y = this._statusEndPos ;
		if( this._statusPosCount > 0 ) {
			// Once the count reaches zero, y stays fixed at the end position.
			y = Interpolate.GetF( STATUS_FRAME, 0, this._statusStartPos, this._statusEndPos, ( this._statusEndPos - this._statusStartPos ) / 4f, this._statusPosCount ) ;
		}
		// A hide with bClear empties the row only after its slide-out finishes.
		if( this._bStatus && this._statusPosCount <= 0 && this._bStatusClear ) {
			clearStatus() ;
		}

		for( int i = 0 ; i < this._numStatus ; i++ ) {
			status = this._aStatus[i] as FormationMenuStatus ;
			// Only x is rounded; y keeps fractional values during the slide.
			status.x = Mathf.Round( x ) ;
			status.y = y ;
			x += status.width + _STATUS_MARGIN_X ;
		}
	}

	private int _getActiveStatusByMouse() {
		int				idx	 = -1 ;
		// Returns -1 while the row is hidden or waiting to be cleared.
		if( this._bStatus && !this._bStatusClear ) {
			AsPoint	lpMousePos	= InputManager.getInstance().getPoint() ;

			FormationMenuStatus	status ;

			for( int i = 0 ; i < this._numStatus ; i++ ) {
				status = this._aStatus[i] as FormationMenuStatus ;
				// The first panel hit wins, in row order.
				if( AScomp.hitTestPoint( status, lpMousePos.x, lpMousePos.y ) ) {
					idx = i ;
					break ;
				}
			}

			// When nothing is under the cursor, the panel showing the formation's pick-up monster
			// becomes active instead.
			if( idx == -1 ) {	// ピックアップ中のモンスターがあればそのモンスターをアクティブにする
				MonsterFormation	mons = this._formationBase.getPickupMonster() ;
				for( int i = 0 ; i < this._numStatus ; i++ ) {
					status = this._aStatus[i] as FormationMenuStatus ;
					if( status.m_mons == mons ) {
						idx = i ;
						break ;
					}
				}
			}
		}
		return idx ;
	}
}
