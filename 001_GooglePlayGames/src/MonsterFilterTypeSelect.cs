/*
 * Shows a sub-window of filter buttons where the user marks at most two entries, and it edits the
 * caller's two-slot array in place. The constructor builds one button per entry of aFilter, hides
 * the remaining slots up to Btn16, and keeps a copy of the incoming selection so cancel can
 * restore it. It follows the same phase pattern as its caller: in animation, base, out animation
 * and exit. The caller drives control() each frame, then calls release() once m_bEnd is true.
 */
using UnityEngine;
using System.Collections;
using static ZnCallback;

using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.net;


public class MonsterFilterTypeSelect
{
	private const int	_PHASE_NONE	= 0;
	private const int	_PHASE_IN	= 1;
	private const int	_PHASE_BASE	= 2;
	/// <summary>
	/// These share the numbering used by MonsterFilterSelect; 3 and 4 are not used here.
	/// </summary>
	private const int	_PHASE_OUT	= 5;
	private const int	_PHASE_EXIT	= 6;

	private int			_phase			= _PHASE_NONE;
	
	private MovieClip	_baseMc			= null;
	private ButtonBase	_decideBtn		= null;
	private ButtonBase	_cancelBtn		= null;
	private ArrayList	_aButton		= null;
	private bool		_bEnable		= false;
	private int[]		_aFilter		= null;
	/// <summary>
	/// _aSelect is the caller's array and _aSelectBack is a private copy taken at construction.
	/// </summary>
	private int[]		_aSelect		= null;
	private int[]		_aSelectBack		= null;
	protected AndroidBackKey _backKey	= null;

#region	プロパティ
	public bool m_bEnd
	{
		get { return _phase == _PHASE_EXIT; }
	}
#endregion


#region	パブリックメソッド
	
	// コンストラクタ
	public MonsterFilterTypeSelect(DisplayObjectContainer parent, int[] aFilter, int titleId, int[] aSelect )
	{
		// ベース作成
		_baseMc = ResourceManager.getInstance().createResource( "filteringSubWinMc", "UserInterface/UI_SystemMenu.swf" );
		parent.addChild(_baseMc);

		MovieClip wmc = _baseMc.getChildByName( "WindowMc" ) as MovieClip;

		//ボタンMc作成
		_decideBtn			= new ButtonBase( wmc.getChildByTree( "decideBtn" ), _cbDecide, null, null, null );
		_cancelBtn			= new ButtonBase( wmc.getChildByName( "backBtn" ), _cbCancel, null, null, null );
		// Pushes a new button set, so the parent window's buttons stop reacting until release()
		// pops it.
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton( _decideBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		ButtonManager.getInstance().addButton( _cancelBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		_aButton	= new ArrayList();

		// iCnt counts from 1 alongside i, so clip "Btn"+(i+1) shows aFilter[i]. With 11 filters,
		// Btn1 to Btn11 are used and Btn12 to Btn16 are hidden below.
		int	iCnt	= 1;
		for(int i=0;i<aFilter.Length;i++)
		{
			MovieClip			mc			= wmc.getChildByName( "Btn"+(iCnt) ) as MovieClip;
			ButtonBase addButton = new ButtonBase( mc, _cbFilter, null, null, null );
			ButtonManager.getInstance().addButton( addButton, ButtonManager.SE_TYPE.DECIDE,	false	);
			_aButton.Add( addButton );
			string	name		= MonsterFilterSelect.getFilterName( aFilter[iCnt-1] );
			TextControl.setText( mc.getChildByTree( "textMc.textDt" ), name );
			iCnt ++;
		}
		//未使用ボタンを非表示
		for(;iCnt<=16;iCnt++)
		{
			MovieClip			mc			= wmc.getChildByName( "Btn"+(iCnt) ) as MovieClip;
			mc.visible = false;
		}

		TextControl.setIdText( wmc.getChildByTree( "titleMc.textDt" ),	titleId );
		TextControl.setIdText( wmc.getChildByTree( "decideBtn.textMc.textDt" ), 2124 );
		TextControl.setIdText( wmc.getChildByTree( "backBtn.textMc.textDt" ), 3 );

		_backKey = new AndroidBackKey( this, 0 );
		_backKey.addBackKeyButton( _cancelBtn );
		_aSelect	= aSelect;
		_aFilter	= aFilter;
		// A copy of the starting selection that cancel writes back.
		_aSelectBack = new int[2];
		_aSelectBack[0] = _aSelect[0];
		_aSelectBack[1] = _aSelect[1];
		_enableButton( false );
		_step( _PHASE_IN );
	}

	public void release()
	{
		ButtonManager.getInstance().pop();
		InputManager.getInstance().delBackKeyCallback(this);
		if(_backKey != null)
		{
			_backKey.release();
		}
		_backKey = null;


		//ベースを親から削除
		if(_baseMc.parent != null)
			_baseMc.parent.removeChild(_baseMc);
		_baseMc = null;
	}

	private void _step( int phase )
	{
		if ( _phase != phase )
		{
			_phase = phase;
			switch ( _phase ) {
				case _PHASE_IN:		_stepIn();		break;
				case _PHASE_BASE:	_stepBase();	break;
				case _PHASE_OUT:	_stepOut();		break;
			}
		}
	}
	
	public void control()
	{
		switch ( _phase ) {
			case _PHASE_IN:		_controlIn();		break;
			case _PHASE_BASE:	_controlBase();		break;
			case _PHASE_OUT:	_controlOut();		break;
		}
	}
#endregion


#region	フェーズメソッド
	
	private void _stepIn()
	{
		ZnUtils.playLabel( _baseMc, "in" );
	}
	
	private void _controlIn()
	{
		if ( _baseMc.currentLabel == "stay" )
			_step( _PHASE_BASE );
	}
	
	private void _stepBase()
	{
		_enableButton( true );
	}
	
	private void _controlBase()
	{
	}
	
	private void _stepOut()
	{
		_enableButton( false );
		ZnUtils.playLabel( _baseMc, "out" );
	}
	
	private void _controlOut()
	{
		// After the out animation, a lone choice in slot 1 is moved to slot 0: {-1,7} becomes
		// {7,-1}, while {-1,-1} stays unchanged.
		if ( _baseMc.currentLabel == "end" )
		{
			if(_aSelect[0] == -1)
			{
				_aSelect[0] = _aSelect[1];
				_aSelect[1] = -1;
			}
			_step( _PHASE_EXIT );
		}
	}
#endregion

	
#region	privateメソッド
	
	private void _enableButton( bool bEnable )
	{
		// Check icons follow the current selection even while the buttons are disabled.
		_decideBtn.enable( bEnable );
		_cancelBtn.enable( bEnable );
		int	iCnt	= 1;
		foreach(ButtonBase b in _aButton)
		{
			b.enable( bEnable );

			b.getMc().getChildByName( "checkIconMc" ).visible = ((_aSelect[0] == _aFilter[iCnt-1]) || (_aSelect[1] == _aFilter[iCnt-1]));
			iCnt++;
		}
		// When enabling, the two-choice limit is applied on top of the blanket enable.
		if( bEnable )
		{
			_updateButton();
		}
	}

	/// <summary>
	/// When both slots are full, every button not already chosen is disabled, leaving only
	/// deselection; otherwise all are enabled. For example, with {2,5} only the buttons for ids 2
	/// and 5 stay active.
	/// </summary>
	private void _updateButton()
	{
		if( (_aSelect[0] != -1 ) && (_aSelect[1] != -1 ) )
		{
			for(int i=0;i<_aButton.Count;i++)
			{
				if((_aSelect[0] != _aFilter[i])&&(_aSelect[1] != _aFilter[i]))
				{
					(_aButton[i] as ButtonBase).enable( false );
				}
			}
		}
		else
		{
			for(int i=0;i<_aButton.Count;i++)
			{
				(_aButton[i] as ButtonBase).enable( true );
			}
		}
	}
#endregion


#region	コールバック

	private void _cbDecide( ButtonBase button, AsPoint pt )
	{
		_step( _PHASE_OUT );
	}
	
	private void _cbCancel( ButtonBase button, AsPoint pt )
	{
		// Restores the selection the window opened with before leaving.
		_aSelect[0] = _aSelectBack[0];
		_aSelect[1] = _aSelectBack[1];
		_step( _PHASE_OUT );
	}

	/// <summary>
	/// Toggles one filter. A chosen id is cleared from whichever slot holds it, and otherwise the
	/// first empty slot is filled. With both slots full nothing changes, which matches the buttons
	/// _updateButton leaves enabled.
	/// </summary>
	private void _cbFilter( ButtonBase button, AsPoint pt )
	{
		int	idx	= _aButton.IndexOf(button);
		if(_aSelect[0] == _aFilter[idx])//1番目解除
		{
			button.getMc().getChildByName( "checkIconMc" ).visible = false;
			_aSelect[0] = -1;
		}
		else if(_aSelect[1] == _aFilter[idx])//2番目解除
		{
			button.getMc().getChildByName( "checkIconMc" ).visible = false;
			_aSelect[1] = -1;
		}
		else if(_aSelect[0] == -1)//1番目選択
		{
			button.getMc().getChildByName( "checkIconMc" ).visible = true;
			_aSelect[0] = _aFilter[idx];
		}
		else if(_aSelect[1] == -1)//2番目選択
		{
			button.getMc().getChildByName( "checkIconMc" ).visible = true;
			_aSelect[1] = _aFilter[idx];
		}
		_updateButton();
	}
#endregion
}
