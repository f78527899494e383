/*
 * Turns an existing movie clip into an area map icon of type ICON_PARTS, ordered at billboard
 * priority.
 */
using pumpkin.display;

//----------------------------------------------------------------------
// @ エリアマップ　パーツ
//----------------------------------------------------------------------
public class AreaParts : AreaIconBase
{
	//----------------------------------------------------------------------
	// @ エリアマップ　パーツ
	//----------------------------------------------------------------------
	public AreaParts(MovieClip mc, PriorityAreaMap priority, AsPoint orgPoint) :
		base(mc, priority)
	{
		_iconType = ICON_PARTS;
		_prioId = PriorityAreaMap.PRIO_BILLBOARD;
	}
}
