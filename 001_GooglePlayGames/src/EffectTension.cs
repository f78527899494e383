/*
 * Shows a tension effect for a battle monster. Base clips named "tension" plus the value come from
 * the tension SWF, and a separate "_icon" clip is added to the monster's front sprite. updateScale
 * matches the clips to the monster's feet scale. Each display update also moves the icon to the
 * monster's m_orgGlobalPos. Setting m_pauseCount is ignored.
 */
using UnityEngine;
using pumpkin.display;

/*
	テンション漢字＋漢字背面の緑効果エフェクト
 
*/
public class EffectTension : EffectFbgBottom
{
	protected MovieClip	_iconMc;
	
	
//@@@ new @@@
	public EffectTension(BattleMonster mons, int tensionValue)
		: base(mons)
	{
		var	monsObj	= mons.m_mcMons;
		
		
		// For example, a tensionValue of 3 loads "tension3" and the icon "tension3_icon".
		string	baseName	= ( "tension" + tensionValue.ToString() );
		
		_createFbgClipForMons( getSwfPath(), baseName, _mons );

		_iconMc	= ResourceManager.getInstance().createResource( baseName + "_icon", getSwfPath() );
		monsObj.m_sprFrontNorm.addChild( _iconMc );

		updateScale();

		_updateDispPos();
	}
	
	
//@@@ release @@@
	public override void release()
	{
		// The icon is added to the monster's sprite outside the base clips, so it is removed here
		// before the base release.
		_iconMc.parent.removeChild( _iconMc );
		_iconMc			= null;
		
		base.release();
	}
	
	//##########
	//●外部に公開するｍメソッド
	//##########
	public static string getSwfPath()
	{
		return "Effect/tensionuploopEffect.swf";
	}
	

//@#@ ﾒｿｯﾄﾞの上書き　@#@
	public override int	m_pauseCount
	{
		set { ; }	// 何もしない
	}


	public void updateScale()
	{
		AsPoint	sc	= new AsPoint();
		sc.x	= sc.y	= AScomp.toFloat(_mons.m_mcMons.calcBottomPosScale(_mons.m_mcMons.parent).scale);//エフェクトが常にモンスターの足元に表示されるようにスケール保障

		setScaleFgb(sc);
	}


	protected override void _updateDispPos()
	{
		base._updateDispPos();
		
		// The global origin is converted into the icon parent's local space before it is assigned.
		var	pos	= new AsPoint(_iconMc.parent.globalToLocal(_mons.m_orgGlobalPos.v));
		_iconMc.x	= pos.x;
		_iconMc.y	= pos.y;
	}
}
