/*
 * Shows a damage hit effect. _selectEffectParam picks the clip and sound effect from the hit kind,
 * and the constructor writes the damage number. For hitType 0 or slayer hits that are not
 * reflected, the number can later count from the base damage to the final damage. The effect is
 * scaled by the share of max HP dealt.
 */
using System.Collections;
using pumpkin.display;

public class EffectHit : EffectHitBase
{
	private int _changeFrame;
	private int _baseDamage;
	private int _nextDamage;
	
	private MCNumeric _mcNum;
	private MCNumeric _mcRate;
	
	public static ArrayList getSwfPath()
	{
		ArrayList	paths	= new ArrayList();
		
		paths.Add("Effect/ParadeEffect.swf");
		
		return paths;
	}
	
	public EffectHit(	DisplayObjectContainer parent,
						AsPoint pos,
						int damage,
						int hitType,
						int hpMax,
						int division,
						bool bFinish,
						bool bCritical,
						int tension,
						bool bMp,
						int baseDamage,
						bool bSlayer,
						int bonusRate,
						bool bReflect
					)
	{
		string		linkage;
		int			seId;
		bool		bNumLabel;
		
		_selectEffectParam(	out linkage,
							out seId,
							out bNumLabel,
							hitType,
							bMp,
							bCritical,
							bFinish,
							tension,
							division,
							bSlayer,
							bReflect
						);
		
		MovieClip	mc	= ResourceManager.getInstance().createResource(linkage, "Effect/ParadeEffect.swf");
		construct(mc, parent, pos);
		
		// Only non-reflected hits with hitType 0, or slayer hits, get the two-stage number.
		if(
			(!bReflect) &&
			((hitType == 0) ||
			 (bSlayer == true))
		)
		{
			_baseDamage	= baseDamage;
			_nextDamage	= damage;
			
			if(
				_mcEffect.getChildByName("hiteffect") != null &&
				_mcEffect.getChildByTree("damagenumWeak.damagenumPosMc") != null
			){
				// The final damage goes into the damagenumWeak digits; the main digits below show
				// _baseDamage until the change label.
				_setValueBase(_nextDamage, division == 0 ? "player" : "enemy", bNumLabel, _mcEffect.getChildByName("hiteffect") as MovieClip, _mcEffect.getChildByTree("damagenumWeak.damagenumPosMc") as MovieClip);
			}else{
				// Without the second number clip, base equals final, so the later change shows no
				// difference.
				_baseDamage	= _nextDamage;
			}
			
			_mcNum		= _setValue(_baseDamage, division, bNumLabel);
		}
		else
		{
			_setValue(damage, division, bNumLabel);
		}
		
		if( _mcEffect.getChildByTree("bonusEffectMc") != null )
		{
			string	columnLabel	= "1column";
			// Integer division: a bonusRate of 5 gives "1column", while 15 gives "2column".
			if(bonusRate / 10 > 0)
			{
				columnLabel	= "2column";
			}
			(_mcEffect.getChildByTree("bonusEffectMc") as MovieClip).StopLabel(columnLabel);
			
			_mcRate	= new MCNumeric(_mcEffect.getChildByTree("bonusEffectMc"), bonusRate, true, 0, null);
		}
		
		AsSoundManager.getInstance().playSe(seId, 1f, 1, 0);
		
		
		const float	MIN	= 0.8f;
		const float	MAX	= 1.2f;
		
		float	rate	= MIN;
		// rate is 0.8 plus 0.4 times damage over hpMax, clamped by ZnUtils.limitNumber. For
		// example, 250 of 1000 gives 0.9. A hpMax of 0 leaves 0.8.
		if(0 < hpMax)
		{
			float	percent	= (AScomp.toFloat(damage) / AScomp.toFloat(hpMax));
			rate			+= (MAX - MIN) * percent;
		}
		rate	= ZnUtils.limitNumber(rate, MIN, MAX);
		
		_mcEffect.scaleX	= _mcEffect.scaleY	= rate;
	}
	
	public override void release()
	{
		_mcNum	= null;
		_mcRate	= null;
		
		base.release();
	}
	
	public override void control()
	{
		base.control();
		
		MovieClip	mcFigure	= _mcEffect.getChildByTree("damagenum.damagenumPosMc") as MovieClip;
		if(mcFigure != null)
		{
			// Once the digits reach "change", the first frame seen is recorded. The number is then
			// updated each frame from the elapsed frames over the span between "change" and
			// "changeEnd".
			if(mcFigure.currentLabel == "change")
			{
				if(_mcNum != null)
				{
					if(_changeFrame == 0)
					{
						_changeFrame = mcFigure.currentFrame;
					}
					int		setFrame	= mcFigure.getFrameLabel("changeEnd") - mcFigure.getFrameLabel("change");
					_mcNum.SetNumeric(	Interpolate.Get(0, setFrame, _baseDamage, _nextDamage, 0, mcFigure.currentFrame - _changeFrame),
										null,
										-1
									);
				}
			}
		}
	}
	
	/// <summary>
	/// The row is chosen as MP damage, critical (also used for a finish with tension above 0),
	/// finish, or normal. The column is 1 for hitType 0, 2 for slayer, and 0 for reflected and all
	/// other hits. Critical hits switch the sound effect and drop the number label.
	/// </summary>
	protected virtual void _selectEffectParam(	out string linkage,
												out int seId,
												out bool bNumLabel,
												int hitType,
												bool bMpDamage,
												bool bCritical,
												bool bFinish,
												int tension,
												int division,
												bool bSlayer,
												bool bReflect
											)
	{
		seId	= (division == 0) ? 
					18
				:	19;
		
		bNumLabel	= true;
		
		const int	ID_HIT_NORMAL		= 0;
		const int	ID_HIT_CRITICAL		= 1;
		const int	ID_HIT_FINISH		= 2;
		const int	ID_HIT_MPDAMAGE		= 3;
		
		int	nEffectId	= ID_HIT_NORMAL;
		if(bMpDamage == true)
		{
			nEffectId	= ID_HIT_MPDAMAGE;
		}
		else
		{
			if(bCritical == true)
			{
				nEffectId	= ID_HIT_CRITICAL;
			}
			else if(bFinish == true)
			{
				nEffectId	= (0 < tension) ? ID_HIT_CRITICAL : ID_HIT_FINISH;
			}
			
			if(nEffectId == ID_HIT_CRITICAL)
			{
				seId	= (division == 0) ? 
							21
						:	20;
				bNumLabel	= false;
			}
		}
		
		string[][]	aaLinkageTbl	= new string[][]{
			new string[]{
				"HitNormalEffectMc",
				"HitWeakEffectMc",
				"HitBonusEffectMc",
			},
			new string[]{
				"HitPowerfulEffectMc",
				"HitPowerfulWeakEffectMc",
				"HitPowerfulBonusEffectMc",
			},
			new string[]{
				"HitfinishEffectMc",
				"HitfinishWeakEffectMc",
				"HitfinishBonusEffectMc",
			},
			new string[]{
				"mpDamageEffectMc",
				"mpDamagePowerfuEffectMc",
				"mpDamageEffectMc",
			},
		};
		
		const int	 ID_EFFECT_TYPE_REFLECT	= 0;
		const int	 ID_EFFECT_TYPE_NORMAL	= 1;
		const int	 ID_EFFECT_TYPE_BONUS	= 2;
		
		int	nEffectTypeId	= ID_EFFECT_TYPE_REFLECT;
		if(bReflect)
		{
			nEffectTypeId	= ID_EFFECT_TYPE_REFLECT;
		}
		else if(hitType == 0)
		{
			nEffectTypeId	= ID_EFFECT_TYPE_NORMAL;
		}
		else if(bSlayer)
		{
			nEffectTypeId	= ID_EFFECT_TYPE_BONUS;
		}
		
		// Example: critical with hitType 0 selects row 1, column 1, giving
		// "HitPowerfulWeakEffectMc".
		linkage	= aaLinkageTbl[nEffectId][nEffectTypeId];
		
		// ナイトメアは回復と被ダメで番号を区別するようにした為、
		// 被ダメージが数値を出していたら数値を出さないようにする
		if((nEffectId == ID_HIT_MPDAMAGE) && (hitType == 0))
		{	
			bNumLabel	= false;
		}
	}
}
