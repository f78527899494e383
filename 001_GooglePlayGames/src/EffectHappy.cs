/*
 * Shows a happiness effect that follows a monster. It plays a sound effect on creation and picks
 * one of three level clips by num. It repositions the effect above the monster every frame. _pause
 * is overridden with an empty body.
 */
using pumpkin.display;

public class EffectHappy : EffectOneMc
{
	private MCMonster _mcMons;
	
	
	public EffectHappy(DisplayObjectContainer parent, MCMonster mcMons, int num)
	{
		AsSoundManager.getInstance().playSe(65, 1f, 2, 0);
		_mcMons	= mcMons;
		
		construct(
					ResourceManager.getInstance().createResource(getMcName(num), getSwfPath()),
					parent,
					null,
					false
		);
		
		_updatePos();
	}
	
	public override void control()
	{
		_updatePos();
	}
	
	/// <summary>
	/// 1 and 2 select their own clips; every other value, including 0 and negatives, falls back to
	/// the level 3 clip.
	/// </summary>
	public static string getMcName(int num)
	{
		string	mcName	= string.Empty;
		switch(num)
		{
		case 1:
			mcName	= "happyEffecLv1tMc";
			break;
			
		case 2:
			mcName	= "happyEffecLv2tMc";
			break;
			
		default:
			mcName	= "happyEffecLv3tMc";
			break;
		}
		
		return mcName;
	}
	
	public static string getSwfPath()
	{
		return ("Effect/ParadeEffect.swf");
	}
	
	protected override void _pause(bool bPause)
	{
	}
	
	/// <summary>
	/// The y used is the greater of the caption y and the bottom y minus the height. Shape then
	/// decides the shift. Example: size 100, height 150 gives x plus 30, and y plus 20 only when
	/// the bottom-based value won. A wide monster instead gets x plus half its size and y plus 0.3
	/// times its height.
	/// </summary>
	protected void _updatePos()
	{
		float	collisionSize	= _mcMons.m_collisionSize;
		float	height			= _mcMons.m_collisionHeight;
		
		float	offY			= _mcMons.m_captionGlobalPos.y;
		float	offY2			= _mcMons.m_bottomGlobalPos.y - height;
		
		float	offX			= _mcMons.m_bottomGlobalPos.x;
		
		float	offsetY			= (offY < offY2) ? offY2 : offY;
		
		if(height > collisionSize)
		{
			offX	+= (collisionSize / 2.0f) * 0.6f;
			if(offY < offY2)
			{
				offsetY	+= collisionSize * 0.2f;
			}
		}
		else
		{
			offX	+= collisionSize / 2.0f;
			if(offY < offY2)
			{
				offsetY	+= height * 0.3f;
			}
		}
		
		setGlobalPos(new AsPoint(offX, offsetY));
	}
}
