/*
 * Runs a filter window where the user picks up to two resistance filters and up to two skill
 * filters, and it is driven by a caller that calls control() each frame. A phase machine steps it
 * through the in animation, a base phase with live buttons, a resist or skill sub-window, the out
 * animation and exit. The resist and skill buttons each open a MonsterFilterTypeSelect on the same
 * parent and hand it the matching two-slot array, which the sub-window edits in place. When the
 * sub-window ends, the condition labels and _bSelect are refreshed. The caller polls m_bEnd, reads
 * the arrays and m_bSelect, then calls release().
 */
using UnityEngine;
using System.Collections;
using static ZnCallback;

using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.net;


public class MonsterFilterSelect
{
	/// <summary>
	/// Phase values used by _step and control(); _PHASE_NONE and _PHASE_EXIT have no handler, so
	/// control() does nothing in them.
	/// </summary>
	private const int	_PHASE_NONE	= 0;
	private const int	_PHASE_IN	= 1;
	private const int	_PHASE_BASE	= 2;
	private const int	_PHASE_RESIST	= 3;
	private const int	_PHASE_SKILL	= 4;
	private const int	_PHASE_OUT	= 5;
	private const int	_PHASE_EXIT	= 6;

	/// <summary>
	/// Filter ids; ids below FILTER_HEAL (0 to 10) get their names from
	/// MonsterCommon.getDispResistTypeName in getFilterName, and 11 to 14 use fixed names.
	/// </summary>
	public const int FILTER_MERA = 0;
	public const int FILTER_HYADO = 1;
	public const int FILTER_IO = 2;
	public const int FILTER_BAGI = 3;
	public const int FILTER_DEIN = 4;
	public const int FILTER_GIRA = 5;
	public const int FILTER_DORUMA = 6;
	public const int FILTER_ZAKI = 7;
	public const int FILTER_AILMENT = 8;
	public const int FILTER_DEBUFF = 9;
	public const int FILTER_SEAL = 10;
	public const int FILTER_HEAL = 11;
	public const int FILTER_RECOVERY = 12;
	public const int FILTER_RESURRECT = 13;
	public const int FILTER_BUFF = 14;

	private int			_phase				= _PHASE_NONE;
	
	private MovieClip	_baseMc				= null;
	private ButtonBase	_decideBtn			= null;
	private ButtonBase	_cancelBtn			= null;
	private ButtonBase	_resistBtn			= null;
	private ButtonBase	_skillBtn			= null;
	private bool		_bEnable			= false;
	/// <summary>
	/// Two-slot arrays where -1 marks an empty slot; the sub-window writes into these same arrays.
	/// </summary>
	private int[]		_aResistFilter		= null;
	private int[]		_aSkillFilter		= null;
	/// <summary>
	/// True when any of the four slots holds a filter; the decide button is enabled only while this
	/// is true.
	/// </summary>
	private bool		_bSelect			= false;
	private MonsterFilterTypeSelect	_filter	= null;
	protected AndroidBackKey _backKey		= null;
	
	
	/// <summary>
	/// Listed in id order so that index equals id; the resist window takes the first FILTER_HEAL
	/// entries and the skill window takes all of them.
	/// </summary>
	private ArrayList	_aFilterList		= new ArrayList(new int[]
			{
				FILTER_MERA,
				FILTER_HYADO,
				FILTER_IO,
				FILTER_BAGI,
				FILTER_DEIN,
				FILTER_GIRA,
				FILTER_DORUMA,
				FILTER_ZAKI,
				FILTER_AILMENT,
				FILTER_DEBUFF,
				FILTER_SEAL,
				FILTER_HEAL,
				FILTER_RECOVERY,
				FILTER_RESURRECT,
				FILTER_BUFF,
			});


#region	プロパティ

	/// <summary>
	/// Returns the field's own array, so later edits by this window show through it.
	/// </summary>
	public int[] m_aResustFileter
	{
		get { return _aResistFilter; }
	}

	public int[] m_aSkillFilter
	{
		get { return _aSkillFilter; }
	}

	public bool m_bSelect
	{
		get { return _bSelect; }
	}

	public bool m_bEnd
	{
		get { return _phase == _PHASE_EXIT; }
	}
	
#endregion


#region	パブリックメソッド
	
	// コンストラクタ
	public MonsterFilterSelect(DisplayObjectContainer parent)
	{
		// ベース作成
		_baseMc = ResourceManager.getInstance().createResource( "filteringWinMc", "UserInterface/UI_SystemMenu.swf" );
		// The window is added to the caller's parent, and sub-windows are later added to that same
		// parent.
		parent.addChild(_baseMc);
		MovieClip wmc = _baseMc.getChildByName( "WindowMc" ) as MovieClip;

		//ボタンMc作成
		_decideBtn			= new ButtonBase( wmc.getChildByTree( "decideBtnSetMc.decideBtn" ), _cbDecide, null, null, null );
		_cancelBtn			= new ButtonBase( wmc.getChildByName( "backBtn" ), _cbCancel, null, null, null );
		_resistBtn			= new ButtonBase( wmc.getChildByName( "Btn2" ), _cbResist, null, null, null );
		_skillBtn			= new ButtonBase( wmc.getChildByName( "Btn1" ), _cbSkill, null, null, null);
		
		_resistBtn.getMc().getChildByName( "checkIconMc" ).visible = false;
		_skillBtn.getMc().getChildByName( "checkIconMc" ).visible = false;

		TextControl.setIdText( wmc.getChildByTree( "SortContentsTextMc.TextDt" ),					2116 );
		TextControl.setIdText( wmc.getChildByTree( "decideBtnSetMc.decideBtn.textMc.textDt" ),		2119 );
		TextControl.setIdText( wmc.getChildByTree( "backBtn.textMc.textDt" ),						3 );
		TextControl.setIdText( wmc.getChildByTree( "Btn1.textMc.textDt" ),							2118 );
		TextControl.setIdText( wmc.getChildByTree( "Btn2.textMc.textDt" ),							2117 );
		TextControl.setText( wmc.getChildByTree( "conditionText1Mc.text1Dt" ), "－－－－－－－－－－－－" );
		TextControl.setText( wmc.getChildByTree( "conditionText1Mc.text2Dt" ), "－－－－－－－－－－－－" );
		TextControl.setText( wmc.getChildByTree( "conditionText2Mc.text1Dt" ), "－－－－－－－－－－－－" );
		TextControl.setText( wmc.getChildByTree( "conditionText2Mc.text2Dt" ), "－－－－－－－－－－－－" );

		// Pushes a fresh button set so only these four buttons react; release() pops it.
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton( _decideBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		ButtonManager.getInstance().addButton( _cancelBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		ButtonManager.getInstance().addButton( _resistBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		ButtonManager.getInstance().addButton( _skillBtn,			ButtonManager.SE_TYPE.DECIDE,	false	);
		
		_backKey = new AndroidBackKey( this, 0 );
		_backKey.addBackKeyButton( _cancelBtn );

		// Both slots start at -1, so the labels show the dash placeholder and decide stays
		// disabled.
		_aResistFilter	= new int[2];
		_aResistFilter[0] = -1;
		_aResistFilter[1] = -1;
		_aSkillFilter	= new int[2];
		_aSkillFilter[0] = -1;
		_aSkillFilter[1] = -1;
		_bSelect	= false;

		// Buttons stay disabled until the in animation reaches its "stay" label.
		_enableButton( false );
		_step( _PHASE_IN );
	}

	/// <summary>
	/// Closes any open sub-window first, then undoes the constructor's button push and back-key
	/// registration and detaches the window.
	/// </summary>
	public void release()
	{
		if(_filter != null)
		{
			_filter.release();
		}
		_filter = null;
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

	/// <summary>
	/// The entry action runs only when the phase actually changes; asking again for the current
	/// phase does nothing.
	/// </summary>
	private void _step( int phase )
	{
		if ( _phase != phase )
		{
			_phase = phase;
			switch ( _phase ) {
				case _PHASE_IN:		_stepIn();		break;
				case _PHASE_BASE:	_stepBase();	break;
				case _PHASE_RESIST:	_stepResist();	break;
				case _PHASE_SKILL:	_stepSkill();	break;
				case _PHASE_OUT:	_stepOut();		break;
			}
		}
	}
	
	/// <summary>
	/// Per-frame update that polls animation labels or the open sub-window, depending on the phase.
	/// </summary>
	public void control()
	{
		switch ( _phase ) {
			case _PHASE_IN:		_controlIn();		break;
			case _PHASE_BASE:	_controlBase();		break;
			case _PHASE_RESIST:	_controlResist();	break;
			case _PHASE_SKILL:	_controlSkill();	break;
			case _PHASE_OUT:	_controlOut();		break;
		}
	}
#endregion


#region	フェーズメソッド
	
	private void _stepIn()
	{
		ZnUtils.playLabel( _baseMc, "in" );
		ZnUtils.playLabel( _baseMc.getChildByTree( "WindowMc.decideBtnSetMc" ), "end" );
	}
	
	private void _controlIn()
	{
		// Waits for the in animation to reach "stay" before enabling input.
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

	/// <summary>
	/// Disables this window's buttons while the sub-window owns input.
	/// </summary>
	private void _stepResist()
	{
		_enableButton( false );

		// Only the first FILTER_HEAL ids are offered for resistance, so this array holds 0 to 10,
		// eleven entries.
		int[] aFilter = new int[MonsterFilterSelect.FILTER_HEAL];
		for(int i=0;i<MonsterFilterSelect.FILTER_HEAL;i++)
		{
			aFilter[i] = (int)_aFilterList[i];
		}

		// Passes _aResistFilter itself, so the sub-window's selection lands here without a copy
		// back.
		_filter = new MonsterFilterTypeSelect( _baseMc.parent, aFilter, 2120, _aResistFilter );
	}
	
	private void _controlResist()
	{
		_filter.control();

		// Once the sub-window has finished, it is released, and its result is shown in the resist
		// labels.
		if(_filter.m_bEnd)
		{
			_filter.release();
			_filter = null;
			MovieClip wmc = _baseMc.getChildByName( "WindowMc" ) as MovieClip;
			TextControl.setText( wmc.getChildByTree( "conditionText2Mc.text1Dt" ), getFilterName(_aResistFilter[0]) );
			TextControl.setText( wmc.getChildByTree( "conditionText2Mc.text2Dt" ), getFilterName(_aResistFilter[1]) );
			// Recomputed from all four slots. For example, resist {3,-1} with skill {-1,-1} gives
			// true, which lets _stepBase enable decide.
			_bSelect = ((_aResistFilter[0] != -1) || (_aResistFilter[1] != -1) ||(_aSkillFilter[0] != -1) || (_aSkillFilter[1] != -1));
			_step( _PHASE_BASE );
		}
	}

	private void _stepSkill()
	{
		_enableButton( false );

		// The skill list uses every filter id, all 15 entries.
		int[] aFilter = new int[_aFilterList.Count];
		for(int i=0;i<_aFilterList.Count;i++)
		{
			aFilter[i] = (int)_aFilterList[i];
		}

		_filter = new MonsterFilterTypeSelect( _baseMc.parent, aFilter, 2121, _aSkillFilter );
	}
	
	private void _controlSkill()
	{
		_filter.control();

		if(_filter.m_bEnd)
		{
			_filter.release();
			_filter = null;
			MovieClip wmc = _baseMc.getChildByName( "WindowMc" ) as MovieClip;
			TextControl.setText( wmc.getChildByTree( "conditionText1Mc.text1Dt" ), getFilterName(_aSkillFilter[0]) );
			TextControl.setText( wmc.getChildByTree( "conditionText1Mc.text2Dt" ), getFilterName(_aSkillFilter[1]) );
			// Recomputed the same way as after the resist window, so either window can turn decide
			// on or off.
			_bSelect = ((_aResistFilter[0] != -1) || (_aResistFilter[1] != -1) ||(_aSkillFilter[0] != -1) || (_aSkillFilter[1] != -1));
			_step( _PHASE_BASE );
		}
	}
	
	private void _stepOut()
	{
		// Disables buttons before the out animation so no second press can change the phase.
		_enableButton( false );
		ZnUtils.playLabel( _baseMc, "out" );
	}
	
	private void _controlOut()
	{
		// The window counts as ended, and m_bEnd turns true, only after the out animation reaches
		// "end".
		if ( _baseMc.currentLabel == "end" )
			_step( _PHASE_EXIT );
	}
#endregion

	
#region	privateメソッド
	
	private void _enableButton( bool bEnable )
	{
		// Decide needs both the enable request and at least one chosen filter.
		_decideBtn.enable( bEnable && _bSelect);
		_cancelBtn.enable( bEnable );
		_resistBtn.enable( bEnable );
		_skillBtn.enable( bEnable );
	}
	
#endregion


#region	コールバック

	private void _cbDecide( ButtonBase button, AsPoint pt )
	{
		_step( _PHASE_OUT );
	}
	
	/// <summary>
	/// Cancel clears only _bSelect and leaves both arrays as they were chosen.
	/// </summary>
	private void _cbCancel( ButtonBase button, AsPoint pt )
	{
		_bSelect = false;
		_step( _PHASE_OUT );
	}

	private void _cbSkill( ButtonBase button, AsPoint pt )
	{
		_step( _PHASE_SKILL );
	}

	private void _cbResist( ButtonBase button, AsPoint pt )
	{
		_step( _PHASE_RESIST );
	}
	
	/// <summary>
	/// Maps a filter id to display text. -1 and unknown ids give the dash placeholder, ids below
	/// FILTER_HEAL get the resistance type name plus a suffix, and ids 11 to 14 get fixed names;
	/// for example, 12 gives "治癒系".
	/// </summary>
	public static string getFilterName(int id)
	{
		if(id == -1)
		{
			return "－－－－－－－－－－－－";
		}
		else if(id < MonsterFilterSelect.FILTER_HEAL)
		{
			return MonsterCommon.getDispResistTypeName(id)+"系";
		}
		else switch(id)
		{
			case MonsterFilterSelect.FILTER_HEAL:
				return "回復系";
			case MonsterFilterSelect.FILTER_RECOVERY:
				return "治癒系";
			case MonsterFilterSelect.FILTER_RESURRECT:
				return "蘇生系";
			case MonsterFilterSelect.FILTER_BUFF:
				return "強化系";				
		}
		return "－－－－－－－－－－－－";
	}
#endregion
}
