/*
 * Variant of MonsterImageIcon that shows the coffin movie clip, with its collision child hidden,
 * instead of a species PNG; releasing it detaches the clip, so the next attach creates a new one.
 */
using UnityEngine;

public class MonsterImageIconCoffin : MonsterImageIcon
{
	public MonsterImageIconCoffin() : base(-1){
	}
	
	pumpkin.display.MovieClip _coffinMc;
	
	protected override void _loadImage()
	{
		if( _coffinMc == null )
		{
			_coffinMc = ResourceManager.getInstance().createResource( "MonsterMc", MonsterCommon.getCoffinSwfPath() );
			_coffinMc.getChildByName("collision").visible = false;
			_spr.addChild( _coffinMc );
		}
	}
	
	protected override void _releaseImage()
	{
		if( _coffinMc != null )
		{
			if( _coffinMc.parent != null )
			{
				_coffinMc.parent.removeChild( _coffinMc );
			}
		}
		
		_coffinMc = null;
	}
}
