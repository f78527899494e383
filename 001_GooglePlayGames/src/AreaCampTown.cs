/*
 * Town variant of AreaCamp that owns an AreaCampInfo panel and keeps it in step with renames,
 * enable changes and profile refreshes. Depending on the profile it also builds either an
 * enter-town menu or a clickable point icon. infoStart pushes a ButtonManager layer, positions the
 * panel, opens it on the menu layer and aligns it with _menuMc. When a panel button fires,
 * _exitInfo pops that layer and forwards the move flag to the caller, with false as the first
 * argument. draw also shows a quest mark on the name plate while quests are pending.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class AreaCampTown : AreaCamp
{
	/// <summary>
	/// Callback given to infoStart; _exitInfo passes false as bExist and the button's move flag as
	/// bMove.
	/// </summary>
	public delegate void ExitInfoCallback( bool bExist, bool bMove );

	// 拠点情報の画面.
	protected ExitInfoCallback _cbExitInfo;
	protected MovieClip _infoMc;
	protected bool _bInfoVisibe;


	// コンストラクタ.
	public AreaCampTown( AreaProfile areaProf, AreaCampProfile profile, PriorityAreaMap priority, AreaIconBase.CallbackFunc cbClick, System.Collections.ArrayList aRegistFileName )
	: base ( areaProf, profile, priority, cbClick, aRegistFileName )
	{
	}

	// 解放処理. 
	public override void release()
	{
		// 拠点情報画面.
		if ( _infoMc != null && _infoMc.parent != null )
		{
			_infoMc.parent.removeChild( _infoMc );
		}

		_infoMc = null;
		_cbExitInfo = null;

		// 親.
		base.release();
	}

	// override. 
	// 建物をセットアップ.
	protected override void _setupCamp( System.Collections.ArrayList aRegistFileName )
	{
		// The panel is created after base setup, using the first registered file as its resource
		// source, and starts with the Rula button enabled.
		base._setupCamp( aRegistFileName );

		// 最初の記録内容を表示するもの.
		_infoMc = ResourceManager.getInstance().createResource( "BaseInfoMc", aRegistFileName[0] as string );	// ステージ上にある拠点の詳細情報.
		_campInfo = new AreaCampInfo( _infoMc, _profile, true );
		_prioId = PriorityAreaMap.PRIO_SYMBOL;
	}

	// override.
	/** 名前を変更する. */
	public override void changeName( string name )
	{
		base.changeName( name );

		if ( _campInfo != null )
		{
			_campInfo.changeName( name );
		}
	}

	// 有効 or 無効.
	protected override void _enable()
	{
		// Runs the shared enable logic, then forces the info panel visible.
		_enableBase();

		if ( _campInfo != null )
		{
			_campInfo.visible( true );
		}
	}

	// 有効 or 無効.
	protected override void _enableBase()
	{
		base._enableBase();

		// An enabled town shows its name plate at "stay" and refreshes the text; a disabled one
		// switches the plate to "off".
		if ( _bEnable )
		{
			ZnUtils.StopLabel( _nameMc, "stay" );
			_changeNamePlate();
		}
		else
		{
			ZnUtils.StopLabel( _nameMc, "off" );
		}
	}

	// オーバーライド.
	// データを更新する.
	public override void update( AreaCampProfile profile, System.Collections.ArrayList aRegistFileName, System.Collections.ArrayList aCamp, System.Collections.ArrayList aNextArea, string nextAreaNull )
	{
		// The old menu button is unregistered and released before base.update, since the
		// menu-building methods replace _menuButton.
		if ( _menuButton != null )
		{
			ButtonManager.getInstance().delButton( _menuButton, true );
			_menuButton.release();
			_menuButton = null;
		}

		base.update( profile, aRegistFileName, aCamp, aNextArea, nextAreaNull );
	}

	/** 情報を見る状態を開始 */
	public void infoStart( ExitInfoCallback cbExitInfo )
	{
		_cbExitInfo = cbExitInfo;
		// Puts the panel's buttons on a new ButtonManager layer; the matching pop happens in
		// _exitInfo when a panel button is pressed.
		ButtonManager.getInstance().push();
		// setPosition runs before infoStart so the left or right layout follows where the icon
		// sits on screen.
		_campInfo.setPosition( _iconMc );
		_campInfo.infoStart( _priority.getPriorityMc( PriorityAreaMap.PRIO_MENU ), AreaCampInfo.TYPE_CAMP, _exitInfo, true );

		// 情報画面の位置修正.
		if ( _campInfo != null && _menuMc != null )
		{
			MovieClip infoMc = _campInfo.m_infoMc;

			// 一瞬、知ったかHUDが残るのを消去.
			if ( !_bInfoVisibe && infoMc.visible )
			{
				if ( AScomp.currentFrameLabel( infoMc ) == "end" )
				{
					infoMc.visible = false;
				}
			}

			// Moves the panel onto the menu clip's position.
			infoMc.x = _menuMc.x;
			infoMc.y = _menuMc.y;
		}
	}

	protected void _exitInfo( bool bMove )
	{
		ButtonManager.getInstance().pop();
		_cbExitInfo( false, bMove );
	}

	/** 情報を見る状態を終了 */
	public void infoEnd()
	{
		_bInfoVisibe = false;
		_campInfo.infoEnd();
	}

	/** 場の情報表示ボタンを有効にする */
	public void enableInfoButton( bool bEnable )
	{
		// Takes effect at the next infoStart, which decides whether the move button appears.
		_campInfo.m_bRulaButton = bEnable;
	}
	public bool isEnableRula() { return _campInfo.m_bRulaButton; }

	public override void draw( AreaMapField field, float scale )
	{
		base.draw( field, scale );
		if ( _profile.m_questNum > 0 )
		{
			// The quest mark shows only when quests are pending, the name plate rests on "stay"
			// and the name is visible.
			_nameMc.getChildByName( "questMarkMc" ).visible = ( AScomp.currentFrameLabel( _nameMc ) == "stay" ) && _bNameVisible;
		}
		else
		{
			_nameMc.getChildByName( "questMarkMc" ).visible = false;
		}
	}


	//__________________________________________________
	// コールバック.
	//--------------------------------------------------
	// 街に入る.
	protected void _cbClickInCity( ButtonBase but, AsPoint pt )
	{
		// Command 3 is sent through the click path to open the camp information.
		_command = 3;// 拠点情報表示を出す!
		_sendClickMouse( null );
	}

	//--------------------------------------------------



	// 拠点メニューの作成.
	protected override void _createBaseCampMenu( ArrayList aRegistFileName )
	{
		// Any previous menu is released before the new one is built.
		_releaseMenu();

		// 親も作成する.
		base._createBaseCampMenu( aRegistFileName );

		// Only towns with facilities get the enter-town menu; its button uses priority -1 and
		// caption message 173, and plays no built-in sound effect.
		if ( _profile.m_bFacilities )
		{// 街に入る.
			_menuMc = ResourceManager.getInstance().createResource( "InCampMc", aRegistFileName[0] as string );
			MovieClip inCity = _menuMc.getChildByName( "inCityMc" ) as MovieClip;
			MovieClip baseMc = inCity.getChildByName( "baseMc" ) as MovieClip;

			ZnUtils.playLabel( baseMc, "city" );
			MovieClip button = baseMc.getChildByName( "buttonMc" ) as MovieClip;
			TextControl.setIdText( button.getChildByTree( "BtnText1Mc.textDt" ), 173, false, true );
			_menuButton = new ButtonWithPriority( button, -1, new ZnCallback.ButtonCallback( _cbClickInCity ), null, null, null );
			(_menuButton as ButtonWithPriority).m_bSe = false;		// SEは独自に指定する.
		}
	}

	// アイコンのクリック化.
	protected override void _createClickIcon( ArrayList aRegistFileName )
	{
		// 前のメニューを削除.
		_releaseMenu();

		// クリック用のアイコンを作成.
		if ( _profile.m_bFacilities || _profile.m_moveFlag == 1 )
		{
			// Built when the town has facilities or m_moveFlag is 1, with priority -5 and click
			// and hover callbacks.
			_menuMc = ResourceManager.getInstance().createResource( "goPointMc", aRegistFileName[0] as string );
			_menuButton = new ButtonWithPriority( _menuMc.getChildByName( "baseMc" ), -5,
							new ZnCallback.ButtonCallback( _cbClickInfo ),
							new ZnCallback.ButtonCallback( _cbOnMouse ),
							new ZnCallback.ButtonCallback( _cbOffMouse ),
							null );
			(_menuButton as ButtonWithPriority).m_bSe = false;		// SEは独自に指定する.
		}
	}

	public override void verifyProfile( AreaProfile areaProfile, System.Collections.ArrayList aRegistFileName )
	{
		base.verifyProfile( areaProfile, aRegistFileName );

		// After the base refresh, the updated _profile is passed on so the next infoStart reads
		// current data.
		_campInfo.verifyProfile( _profile );
	}






}
