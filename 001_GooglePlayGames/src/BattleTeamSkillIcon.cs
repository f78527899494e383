/*
 * Shows the team skill icons during battle. The constructor adds a special-skill icon, a normal
 * one, or both according to its flags, in that order. startIn shows them and enters PROCESSING;
 * reserveOut only sets a flag, and the next control call in PROCESSING hides the icons and enters
 * OUT, where the object stays. pause swaps the icons to the "paradePose" position label and back.
 * control ticks every icon before running the phase step.
 */
using UnityEngine;
using System.Collections.Generic;

using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

public sealed class BattleTeamSkillIcon
{
	#region const定数系

	private const string _MCLABEL_DEFAULT = "parade";
	private const string _MCLABEL_PAUSE = "paradePose";


	#endregion /*const定数系*/

	#region field
	private _PHASE _phase;
	private bool _bOrderedClose;
	private List<TeamSkillIcon> _aSkillIcon = new List<TeamSkillIcon>();
	#endregion /*field*/

	#region getter/setter

	private bool m_bPause
	{
		get { return _phase == _PHASE.PAUSE; }
	}
	#endregion /*getter/setter*/

	#region 関数

	#region Create & Release
	public BattleTeamSkillIcon( DisplayObjectContainer parent, bool bTeamSkill, bool bTeamSpecialSkill )
	{
		// TeamSpecialSkillIcon goes into a TeamSkillIcon list, so it derives from TeamSkillIcon.
		if( bTeamSpecialSkill )	_aSkillIcon.Add( new TeamSpecialSkillIcon( parent, _MCLABEL_DEFAULT ) );
		if( bTeamSkill )		_aSkillIcon.Add( new TeamSkillIcon( parent, _MCLABEL_DEFAULT ) );
	}
	#endregion // Create & Release

	public static readonly string SWF_RESOURCE_PATH = TeamSkillIcon.SWF_RESOURCE_PATH;

	public void startIn()
	{
		_aSkillIcon.ForEach( (p) => { p.show(true); } );
		_step( _PHASE.PROCESSING );
	}

	public void reserveOut()
	{
		_bOrderedClose = true;
	}

	public void pause( bool bEnable )
	{
		// Once in OUT, both pausing and unpausing are ignored.
		if( _phase == _PHASE.OUT ){   return;   }

		if( bEnable )
		{
			// A pause is refused once a close is requested; a close requested during a pause runs
			// after pause(false) brings the phase back to PROCESSING.
			if( !m_bPause  &&  !_bOrderedClose ){   _step( _PHASE.PAUSE );   }
		}
		else
		{
			if( m_bPause ){			_step( _PHASE.PAUSE_END );   }
		}
	}

	public void release()
	{
		_aSkillIcon.ForEach( (p)=>{ p.release(); } );
		_aSkillIcon.Clear();
	}


	private void _step( _PHASE phase )
	{
		// Asking for the current phase again does not rerun its entry step.
		if( _phase == phase ){   return;   }
		
		_phase = phase;

		switch( _phase ){
		case _PHASE.NONE:		break;
		case _PHASE.PROCESSING:	_stepProcessing();		break;
		case _PHASE.PAUSE:		_stepPause();			break;
		case _PHASE.PAUSE_END:	_stepPauseEnd();		break;
		case _PHASE.OUT:		_stepOut();				break;
		}
	}

	public void control()
	{
		_aSkillIcon.ForEach( (p)=>{ p.control(); } );

		switch( _phase ){
		case _PHASE.NONE:		break;
		case _PHASE.PROCESSING:	_controlProcessing();	break;
		case _PHASE.PAUSE:		_controlPause();		break;
		case _PHASE.PAUSE_END:	_controlPauseEnd();		break;
		case _PHASE.OUT:		_controlOut();			break;
		}
	}


	private void _stepProcessing()
	{	/*nop*/	}
	private void _controlProcessing()
	{
		if( _bOrderedClose ){
			_step( _PHASE.OUT );
		}   
	}

	private void _stepPause()
	{
		_aSkillIcon.ForEach( (p)=>{ p.changePositionMcLabel( _MCLABEL_PAUSE ); } );
	}
	private void _controlPause()
	{}

	private void _stepPauseEnd()
	{
		_aSkillIcon.ForEach( (p)=>{
			p.changePositionMcLabel( _MCLABEL_DEFAULT );
			// Returning to the default label also stops the icons on "stay".
			p.stopLabel( "stay" );
		} );
	}
	private void _controlPauseEnd()
	{
		// PAUSE_END lasts exactly one control call.
		_step( _PHASE.PROCESSING );
	}

	private void _stepOut()
	{
		_aSkillIcon.ForEach( (p)=>{ p.show(false); } );
	}
	private void _controlOut()
	{}
	#endregion /*関数*/

	#region enum
	enum _PHASE {
		  NONE
		, PROCESSING
		, PAUSE
		, PAUSE_END
		, OUT
	}
	#endregion /*enum*/
}
