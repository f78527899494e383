/*
 * Town camp variant whose menu button is built from the first move profile matching this camp with
 * a non-empty icon. A click sends that profile with the INFIELD command. Unlike the door and goto
 * camps, it keeps the town's click icon and passes false for bBase.
 */
using System.Collections;

using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class AreaCampInField : AreaCampTown 
{
	protected AreaMoveProfile _moveProfile;
	
	/**
	 * コンストラクタ
	 * @param	areaProf	エリアプロフィール
	 * @param	camp	キャンププロフィール
	 * @param	priority	表示プライオリティ
	 * @param	cbClick	キャンプクリック時のコールバック関数
	 */
	public AreaCampInField( AreaProfile areaProf , AreaCampProfile profile , PriorityAreaMap priority , AreaIconBase.CallbackFunc cbClick , ArrayList aRegistFileName  )
					:base( areaProf , profile , priority , cbClick , aRegistFileName )
	{
	}
	
	/**
	 * 《フィールド専用》
	 * ベースキャンプメニューを作成する。
	 */
	protected override void _createBaseCampMenu(ArrayList aRegistFileName)
	{
		// Drops the previous menu and runs the base setup before replacing _menuMc with the move
		// entry's InCampMc.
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
		// Tags the click as INFIELD before sending the move entry, which stays null if no entry
		// matched.
		_command = (int)eTownEnterCampParam.ENTER_CAMP_COMMAND_INFIELD;
		_sendClickMouse(_moveProfile);
	}
	
    protected override void _createClickIcon(ArrayList aRegistFileName)
    {
		base._createClickIcon( aRegistFileName );
    }
	
	protected override void _enable()
	{
		_enableBase();
	}
	
	/// <summary>
	/// クリック有効・無効の切り替え
	/// </summary>
	/// <param name="bEnable">有効フラグ</param>
	protected override void _clickEnable( bool bEnable , bool bBase )
	{
		// Always forwards false for bBase, whatever the caller gave.
		base._clickEnable( bEnable , false );
	}
	/// <summary>
	/// フィールド上に配置するお飾りの描画処理
	/// </summary>
	/// <param name="bDraw">The b draw.</param>
	public override void enableDraw( bool bDraw )
	{
		// Adds nothing to the base draw toggle.
		base.enableDraw(bDraw);
	}
}
