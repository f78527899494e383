/*
 * Map camp that sends the player on through a move entry. Its menu shows the icon and title of the
 * first move profile matching this camp with a non-empty icon, and a click sends that profile with
 * the GOTO command. It uses an empty click icon and enables only its base part, with a name plate
 * that switches between "stay" and "off".
 */
using System.Collections;

using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class AreaCampGoto : AreaCamp 
{
	protected AreaMoveProfile _moveProfile;
	
	/**
	 * コンストラクタ
	 * @param	areaProf	エリアプロフィール
	 * @param	camp	キャンププロフィール
	 * @param	priority	表示プライオリティ
	 * @param	cbClick	キャンプクリック時のコールバック関数
	 */
	public AreaCampGoto( AreaProfile areaProf , AreaCampProfile profile , PriorityAreaMap priority , AreaIconBase.CallbackFunc cbClick , ArrayList aRegistFileName  )
					:base( areaProf , profile , priority , cbClick , aRegistFileName )
	{

	}
	
	/**
	 * 《フィールド専用》
	 * ベースキャンプメニューを作成する。
	 */
	protected override void _createBaseCampMenu(ArrayList aRegistFileName)
	{
		// Releases the old menu first; without a matching entry, the button below is built on
		// whatever _menuMc holds after the base call.
		_releaseMenu();

		base._createBaseCampMenu(aRegistFileName);
		
		foreach(AreaMoveProfile mProf in _areaProf.m_aMove)
		{
			if(mProf.m_icon == string.Empty || mProf.m_id != _profile.m_id)
				continue;
			
			_moveProfile = mProf;
			//矢印の作成、フレーム移動
			_menuMc = ResourceManager.getInstance().createResource( "InCampMc" , (string)aRegistFileName[0] );
			
			ZnUtils.playLabel( _menuMc.getChildByTree( "inCityMc.baseMc" ), mProf.m_icon );
			TextControl.setText(_menuMc.getChildByTree("inCityMc.baseMc.buttonMc.BtnText1Mc.textDt"), mProf.m_title, false, true, null);
			break;
		}
		_menuButton = new ButtonWithPriority(_menuMc.getChildByTree("inCityMc.baseMc.buttonMc"),
											-1,
											new ZnCallback.ButtonCallback(_cbClickInField),
											null, null, null);
		_menuButton.m_bSe = false;
	}
	
	/**
	 * 《フィールド専用》
	 * キャンプクリック時のコールバック関数
	 * @param	ButtonBase	押されたキャンプボタン
	 */
	protected void _cbClickInField(ButtonBase but, AsPoint pt)
	{
		// Tags the click as GOTO before sending the move entry, which may be null if none matched.
		_command = (int)eTownEnterCampParam.ENTER_CAMP_COMMAND_GOTO;
		_sendClickMouse(_moveProfile);
	}
	
    protected override void _createClickIcon(ArrayList aRegistFileName)
    {
		_menuMc = new MovieClip();
    }
	
	protected override void _enable()
	{
		_enableBase();
	}
	
	/// <summary>
	/// 壁お飾りの有効・無効切り替え
	/// </summary>
	protected override void _enableBase(  )
	{
		base._enableBase();
		if(_bEnable)
		{
			ZnUtils.StopLabel(_nameMc, "stay");
			_changeNamePlate();
		}
		else
		{
			ZnUtils.StopLabel(_nameMc, "off");
		}
	}
	
	/// <summary>
	/// クリック有効・無効の切り替え
	/// </summary>
	/// <param name="bEnable">有効フラグ</param>
	protected override void _clickEnable( bool bEnable , bool bBase )
	{
		// Always forwards true for bBase.
		base._clickEnable( bEnable , true );
	}
}
