/*
 * Shows the expedition's appearance-probability sheet. The constructor copies the rank
 * probabilities and the monsters from the param, orders them, builds the UI, and enters the open
 * phase. control() must be called every frame. In OPEN it waits for the in-animation to reach
 * stay. EXEC then registers the cancel button. Pressing cancel moves to CLOSE, and the end of the
 * out-animation moves to PHASE_NONE, which isEnd() reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;


public class ExpeditionProbSheet {
		
	/// <summary>
	/// A local copy of one rank's probability, used to fill the sheet's rank slots.
	/// </summary>
	class aepsRank{
		public int rank;
		public float probabirity;
	};
	
	
	protected const int PHASE_NONE		= 0;
	protected const int PHASE_LOAD		= 1;
	protected const int PHASE_OPEN		= 3;
	protected const int PHASE_EXEC		= 4;
	protected const int PHASE_CLOSE		= 5;
	
	protected int _phase;
	
	protected 	DisplayObjectContainer				_parent;
	protected	ExpeditionInfoParam					_param;
	
	protected	ArrayList							_aRank;
	protected	List<ExpeditionMonsterInfoData>		_aMonster;

	protected 	MovieClip							_baseMc;
	protected	ExpeditionMonsterInfoScroll			_list;
	protected	InStayOutClip						_baseAnime;
	
	protected	ButtonBase							_cancelButton;
	
	////////////////////////////////////////
	public ExpeditionProbSheet( DisplayObjectContainer parent, ExpeditionInfoParam param ) {
		_parent	= parent;
		_param	= param;
		
		_createMonsterList();
	}
	
	public	void	release(){
		if( _list != null ){	_list.release();	}
		_list	= null;
		
		if( _baseAnime != null ){	_baseAnime.release();	}
		_baseAnime	= null;
		
		if( _cancelButton != null ) { ButtonManager.getInstance().delButton( _cancelButton, true ); _cancelButton.release(); }
		_cancelButton = null;
	}
	
	public	bool	isEnd(){
		return( _phase == PHASE_NONE );
	}
	
	////////////////////////////////////////
	protected	void	_step( int phase )	{
		// Re-entering the current phase does nothing. PHASE_NONE has no case, so reaching it only
		// records the phase.
		if( _phase != phase ) {
			_phase	= phase;
			switch( phase ) {
			case PHASE_LOAD:	_stepLoad();	break;
			
			case PHASE_OPEN:	_stepOpen();	break;
			
			case PHASE_EXEC:	_stepExec();	break;
			
			case PHASE_CLOSE:	_stepClose();	break;
			}
		}
	}


	public	void control(){
		switch( _phase ) {
		case PHASE_LOAD:	_controlLoad();		break;
		
		case PHASE_OPEN:	_controlOpen();		break;
		
		case PHASE_EXEC:	_controlExec();		break;
		
		case PHASE_CLOSE:	_controlClose();		break;
		}
		
		// The scroll list is updated in every phase, including the open and close animations.
		if( _list != null ) {	_list.control();	}
	}
	
	//======================================
	
	protected	void	_stepLoad(){
	}
	
	protected	void	_controlLoad(){
	}
	
	////////////////////////////////////////
	// Monster
	protected void _createMonsterList() {
		
		_aRank	= new ArrayList();
		foreach( ExpeditionAppearanceRank appRank in _param.m_aRank ) {
			aepsRank	rank	= new aepsRank();
			rank.rank				= appRank.m_rank;
			rank.probabirity		= appRank.m_probabirity;
			
			_aRank.Add( rank );
		}

		// ユーザーが見た時にランクの順番を降順にしておくため降順ソートし直す

		AScomp.sort( _aRank, delegate( object a, object b ) {
			// The result of this comparison is reversed by the next line, so the final order of
			// _aRank is the opposite of the one this comparator gives.
			return( Sort.CheckNUMERIC_DESC( a, b, delegate( object x ) { return(  ( x as aepsRank ).rank ); } ) < 0 );
		} );
		_aRank.Reverse();



		// モンスター		
		_aMonster	= new List<ExpeditionMonsterInfoData>();

		int rankMax	= 0;

		foreach( ExpeditionAppearanceMonster mons in _param.m_aMonster ) {
			ProfileMonsterSpecies	prof	= ProfileMonsterSpeciesManager.getInstance().getSpeciesData( mons.m_speciesId );

			// 名前
			string name	= mons.m_name;
			// An empty name in the expedition data falls back to the species profile's name.
			if( name == string.Empty ){
				name	= prof.m_name;
			}
			
			ExpeditionMonsterInfoData	data	= new ExpeditionMonsterInfoData( name, mons.m_rank, prof );
			_aMonster.Add( data );
			
			if( data.m_rank > rankMax ) {
				rankMax	= data.m_rank;
			}
		}


		List<ExpeditionMonsterInfoData>	sortMons	= new List<ExpeditionMonsterInfoData>();
		// Groups the monsters by rank from rankMax down to 0, keeping the original order within
		// each rank. For example, ranks [1,3,1,0] become [3,1,1,0]. A monster with a negative rank
		// is not added to sortMons.
		for( int i = rankMax; i >= 0; i-- ) {
			foreach( ExpeditionMonsterInfoData mons in _aMonster ) {
				if( i == mons.m_rank ) {
					sortMons.Add( mons );
				}
			}
		}
		_aMonster	= sortMons;

		// ul更新
		_initialize();
		
		// This runs from the constructor, so the sheet is already opening when the constructor
		// returns.
		_step( PHASE_OPEN );
	}
	
	protected	void	_initialize() {
		// The indicator is shown for the whole UI build and hidden again at the end of
		// _initialize.
		CommonIndicator.getInstance().show();
		
		_baseMc	= ResourceManager.getInstance().createResource( "probSheetMc", "Expedition/UI_Expedition.swf" );
		_parent.addChild( _baseMc );
		
		_baseAnime	= new InStayOutClip( _baseMc );
		
		_cancelButton	= new ButtonBase( _baseMc.getChildByTree( "infoMc.cancelBtn" ), _cbCancel ); 
	
		// The list gets the monsters already sorted by rank.
		_list	= new ExpeditionMonsterInfoScroll( _aMonster, _baseMc.getChildByTree( "infoMc.listMc" ) as DisplayObjectContainer, _cbTouch, _cbLongTouch );		
		
		// 初期化
		string symbol	= string.Empty;
		// All eight rank slots are hidden first; the loop below then shows only as many as it
		// needs.
		for( int i = 1; i <= 8; ++i ) {
			symbol	= "rank" + i;
			
			_baseMc.getChildByName( "infoMc" ).getChildByName( symbol ).visible	= false;
		}
		
		// 確率表示
		
		int index	= 1;		
		foreach( aepsRank rank in _aRank ) {
			// Ranks with zero probability take no slot, so the visible slots are packed from
			// rank1. For example, probabilities [0, 12.5, 0, 30] fill only rank1 and rank2.
			if( rank.probabirity > 0.0f ) {
				symbol	= "rank" + ( index );
				MovieClip mc	= _baseMc.getChildByName( "infoMc" ).getChildByName( symbol ) as MovieClip;
				mc.visible		= true;
				// The probability is shown with two decimals and converted with str2zenkaku.
				TextControl.setText( mc.getChildByTree( "textMc.textDt" ) as TextField, ZnUtils.str2zenkaku( Printf.printf( "%.2f%", rank.probabirity ) ), false, true );
				ZnUtils.StopLabel( mc.getChildByName( "rank" ) as MovieClip, AScomp.toString( MonsterCommon.A_LABEL_RANK[ rank.rank ] ) );
				
				++index;
			}
		}
		
		TextControl.setIdText( _baseMc.getChildByTree( "infoMc.titleMc.textDt" ) as TextField, 1420, false, true );
		TextControl.setIdText( _baseMc.getChildByTree( "infoMc.listTitleMc.textDt" ) as TextField, 1422, false, true );
		TextControl.setIdText( _baseMc.getChildByTree( "infoMc.rankTitleMc.textDt" ) as TextField,  1421, false, true );
		TextControl.setIdText( _baseMc.getChildByTree( "infoMc.cancelBtn.textMc.textDt" ) as TextField, 10, false, true );
		TextControl.setIdText( _baseMc.getChildByTree( "infoMc.warningMc.textDt" ) as TextField,  1424, false, true );
		
		CommonIndicator.getInstance().hide();
	}

	
		
		
	
	protected	void	_cbTouch( ScrollViewItemBase item ){
	}
	
	protected	void	_cbLongTouch( ScrollViewItemBase item ){
	}



	//======================================
	
	

	
	protected	void	_stepOpen(){
		_baseAnime.startIn();
	}
	
	protected	void	_controlOpen(){
		// The sheet stays in OPEN until the in-animation reports stay; only then can the cancel
		// button be used.
		if( _baseAnime.m_bStay ){
			_step( PHASE_EXEC );
		}
	}
	

	
	protected	void	_stepExec(){
		// The button is registered only after the in-animation reaches stay, so cancel cannot be
		// pressed while the sheet is still opening.
		ButtonManager.getInstance().addButton( _cancelButton, 0 );
	}
	
	protected	void	_controlExec(){
		
	}
	
	
	//======================================
	
	protected	void	_cbCancel( ButtonBase button, AsPoint pt ) {
		// The button is unregistered before the out-animation starts, so it cannot fire again
		// while the sheet is closing.
		ButtonManager.getInstance().delButton( _cancelButton, true );
		_step( PHASE_CLOSE );
	}
	
	protected	void	_stepClose(){
		_baseAnime.startOut();
	}
	
	protected	void	_controlClose(){
		// Ending in PHASE_NONE makes isEnd() true. Cleanup is left to the caller's release().
		if( _baseAnime.m_bEnd ){
			_step( PHASE_NONE );
		}
	}
}
