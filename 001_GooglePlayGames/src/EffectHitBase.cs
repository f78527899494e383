/*
 * Provides the shared base for hit effects. construct sets scroll handling, and _setValueBase
 * writes a damage number into a digit clip, shifted left for short values. The base clip is
 * stopped at the player or enemy label when it exists. mcDamageNum must be non-null.
 */
using UnityEngine;
using pumpkin.display;

public class EffectHitBase : EffectOneMc
{
	protected const int _MC_FIGURE_	= 6;
	
	public EffectHitBase()
	{}
	
	public EffectHitBase(MovieClip mc, DisplayObjectContainer parent, AsPoint pos)
	{
		construct(mc, parent, pos);
	}
	
	public void construct(DisplayObject mc, DisplayObject parent, AsPoint pos = null)
	{
		base.construct(mc, parent, pos, true);
		
		_bScrollFollow	= false;
		_bAdjustScroll	= true;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public MCNumeric _setValue(int value, int division, bool bNumLabel)
	{
		string		divisionLabel	= (division == 0) ? "player" : "enemy";
		MovieClip	mcBase			= _mcEffect.getChildByName("hiteffect") as MovieClip;
		MovieClip	mcDamageNum		= _mcEffect.getChildByTree("damagenum.damagenumPosMc") as MovieClip;
		return _setValueBase(value, divisionLabel, bNumLabel, mcBase, mcDamageNum);
	}
		
	public MCNumeric _setValueBase(int value, string divisionLabel, bool bNumLabel, MovieClip mcBase, MovieClip mcDamageNum)
	{
		
		if(mcBase != null)
		{
			mcBase.StopLabel(divisionLabel);
		}
		
		mcDamageNum.x	= ( _centerDamageNum(value, _MC_FIGURE_, mcDamageNum.width) );
		return new MCNumeric(mcDamageNum, value, false, 0, (bNumLabel ? divisionLabel : null));
	}
	
	/// <summary>
	/// Each leading empty slot of the figure-digit field moves the clip left by half a slot. With
	/// width 120 (slot 20), 250 has three empty slots and gives -30. A value of 0 or below gives
	/// -60, and 100000 or more gives 0.
	/// </summary>
	protected float _centerDamageNum(int num, int figure, float mcWidth)
	{
		float basePos = mcWidth / ((float)figure);
		float retPos = 0.0f;
		
		int mul = 1;
		for(int i = 1; i < figure;i++)
		{
			mul *= 10;
		}
		
		for(int i = 0;i < figure; i++)
		{
			if(num >= mul)
			{
				break;
			}
			
			retPos -= (basePos * 0.5f);
			
			mul /= 10;
		}		
		return retPos;		
	}
}
