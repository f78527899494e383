/*
 * Shows a target icon centered on a battle monster's collision rectangle, turned on and off
 * through an InStayOutClip when setDisp changes. The marker reports that it never wants release
 * and ignores pause. It keeps following the monster on each control call until the in-stay-out
 * clip has ended.
 */
using pumpkin.display;

/*
	モンスター選択時、モンスターにつけるエフェクト
*/
public class EffectTargetMarker : EffectOneMc
{
	protected MCBattleMonster	_mcMons;
	protected InStayOutClip	_effectIsoc;

	protected bool	_bDisp;


//@@@ new @@@
	public EffectTargetMarker(MCBattleMonster mcMons, DisplayObjectContainer parent)
		:base(ResourceManager.getInstance().createResource("TargetIconMc", getSwfPath())
				, parent)
	{
		_mcMons			= mcMons;
		_effectIsoc		= new InStayOutClip(_mcEffect);
		_bDisp			= false;
	}


//@@@ getSwfPath @@@
	public static string getSwfPath()
	{
		return "Caption/CaptionParadeTargetIcon.swf";
	}
		
//##########
//●外部に公開するメソッド
//##########
	public bool	m_bDisp
	{	get { return _bDisp; }
	}


	public void	setDisp(bool bDisp)
	{
		// Only a real change is forwarded, so repeated calls with the same value leave the clip
		// alone.
		if (_bDisp != bDisp) {
			_bDisp	= bDisp;
			_effectIsoc.m_bOn	= _bDisp;
		}
	}
	

	public override bool	m_bRequestRelease
	{
		get { return false; }
	}
	

//@#@ ﾒｿｯﾄﾞの上書き　@#@
	
//@@@ update @@@
	public override void control()
	{
		_updatePos();
	}


	protected void _updatePos()
	{
		if (_effectIsoc.m_bEnd) {
			return;
		}

		var	globalRect	= _mcMons.m_collisionGlobalRect;
		
		// Center of the rectangle: for example, x 100 with width 40 gives globalX 120.
		var	globalX	= globalRect.x + globalRect.width * 0.5f;
		var	globalY	= globalRect.y + globalRect.height * 0.5f;
		
		setGlobalPos( new AsPoint(globalX, globalY) );
	}

	
	protected override void _pause(bool bPause)
	{
		// Overriding pause with nothing keeps the marker running while the battle is paused.
		return;// カーソルが表示している時は変に止めない
	}
}
