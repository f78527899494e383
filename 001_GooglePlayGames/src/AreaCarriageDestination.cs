/*
 * Carriage destination marker that loads its guide from "CarriageGuideMc" and attaches or detaches
 * the guide sprite in _setParent.
 */
using UnityEngine;

/*-----------------------------------------------------------
	馬車の行先.
 ------------------------------------------------------------*/
public class AreaCarriageDestination : AreaCampDestination
{
	public AreaCarriageDestination( pumpkin.display.Sprite parentMc, Vector3 pos, AreaCamp camp, string resFileName, ZnCallback.ButtonCallback cbDestination )
	: base( parentMc, pos, camp, resFileName, cbDestination)
	{
	}

	public override void release()
	{
	}

	protected override void _createMc( string resFileName )
	{
		_guideMc = ResourceManager.getInstance().createResource( "CarriageGuideMc", resFileName );
	}

	protected override void _setParent( bool bAdd )
	{
	 	// True detaches _guideSpr if it has a parent; false inserts it at index 0 of _parentMc,
	 	// behind existing children, only when it is detached.
	 	if ( bAdd )
	 	{
			if ( _guideSpr.parent != null )
			{
				 _guideSpr.parent.removeChild( _guideSpr );
			}
 		}
	 	else
	 	{
 			if ( _guideSpr.parent == null )
 			{
 				_parentMc.addChildAt( _guideSpr, 0 );
 			}
 		}
	}
}
