/*
 * Shows an icon above a monster through an InStayOutClip. setDisp switches it on, with a sound
 * effect, or off. The icon follows the monster until the clip ends.
 */
using UnityEngine;
using pumpkin.display;

public class EffectHomete : EffectOneMc
{
	protected BattleMonster	_mons;
	protected InStayOutClip	_effectIsoc;
	protected bool			_bDisp;
	
	
	public static string getSwfPath()
	{
		return "Effect/ParadeEffect.swf";
	}
	
	public EffectHomete(BattleMonster mons, DisplayObjectContainer parent)
	: base(
						ResourceManager.getInstance().createResource("hometeIconMc", getSwfPath()),
						parent,
						null,
						false
	)
	{
		_mons		= mons;
		_effectIsoc	= new InStayOutClip(_mcEffect, false);
		_bDisp		= false;
	}
	
	/// <summary>
	/// Always false, so this effect is not requested for release and lives until released
	/// explicitly.
	/// </summary>
	public override bool m_bRequestRelease
	{
		get{ return false; }
	}
	
	public bool		m_bDisp
	{
		get
		{
			// True only when display is requested and the clip is in its stay state, so it stays
			// false while the icon is still coming in.
			return (_bDisp && _effectIsoc.m_bStay);
		}
	}
	
	public void setDisp(bool bDisp)
	{
		// Repeated requests are ignored, so the sound effect plays only when the icon is switched
		// from off to on.
		if(_bDisp == bDisp)
		{
			return;
		}
		_bDisp	= bDisp;
		
		if(_bDisp == true)
		{
			AsSoundManager.getInstance().playSe(141, 1f, 2, 0);
			_effectIsoc.m_bOn	= true;
		}
		else
		{
			_effectIsoc.m_bOn	= false;
		}
	}
	
	public override void control()
	{
		_updatePos();
	}
	
	protected override void _pause(bool bPause)
	{
	}
	
	protected void _updatePos()
	{
		if(_effectIsoc.m_bEnd)
		{
			return;
		}
		
		AsPoint	topPos	= _mons.m_captionGlobalPos;
		// Places the icon 20 units below the monster's caption point on y.
		topPos.y		+= 20.0f;
		
		setGlobalPos(topPos);
	}
}
