/*
 * Map symbol (icon type 4) for a location described by an AreaDungeonProfile. The constructor
 * loads the icon, a name plate and a clickable goPointMc, and hides them when the condition bits
 * say so. _drawSetting adds or removes the name and menu clips, and draw reprojects them onto the
 * icon each frame. open sets condition 1 and step 3; _stepOpen starts the "in" animations, and
 * _controlOpen watches the animeMc labels until it moves to step 4. A click sends command 13
 * through the click callback.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class AreaCouple : AreaSymbol
{
	protected AreaDungeonProfile _profile;
	protected MovieClip _nameMc;
	protected MovieClip _menuMc;
	protected ButtonBase _menuButton;

	protected PlaceSpec _place;

	// Constructer.
	public AreaCouple( AreaDungeonProfile profile, PriorityAreaMap priority, AsPoint orgPoint, AreaIconBase.CallbackFunc cbClick, AreaCharWnd charWnd, ArrayList aRegistFileName )
	{
		_profile = profile;
		_iconType = 4;

		// Identifies this place by the user's current world and area ids plus the profile id.
		_place = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, _profile.m_id );

		string path = "map/AreaMap/icon/";
		MovieClip mc = ResourceManager.getInstance().createResource( "IconMc", path + profile.m_iconFile );
		construct( mc, priority, cbClick );

		m_scale = 0.3f;

		// Name.
		_nameMc = ResourceManager.getInstance().createResource( _resName, aRegistFileName[0] as string );
		_priority.getPriorityMc( PriorityAreaMap.PRIO_NAME ).addChild( _nameMc );
		_changeNamePlate();

		// ハイド化.
		if ( ( _profile.m_condition & ( 1<<0 | 1<<1 | 1<<3 ) ) == 0 )
		{
			_bLook = false;
			ZnUtils.StopLabel( _iconMc.getChildByName( "iconMc" ), "off" );
			ZnUtils.StopLabel( _nameMc, "off" );
		}
		_prioId = PriorityAreaMap.PRIO_SYMBOL;

		// クリック用のアイコンを作成.
		_menuMc = ResourceManager.getInstance().createResource( "goPointMc", aRegistFileName[0] as string );
		ZnUtils.StopLabel( _menuMc, "stay" );
		_menuButton = new ButtonBase( _menuMc.getChildByName( "baseMc" ), new ZnCallback.ButtonCallback( _cbClickInfo ), new ZnCallback.ButtonCallback( _cbOnMouse ), new ZnCallback.ButtonCallback( _cbOffMouse ) );
		_menuButton.m_bSe = false;
	}

	public AreaDungeonProfile m_profile { get { return _profile; } }
	public override int m_id { get { return _profile.m_id; } }

	protected string _resName { get { return "IconCoupleNameMc"; } }

	// Release.
	public override void release()
	{
		if ( _menuMc != null && _menuMc.parent != null )
		{
			_menuMc.parent.removeChild( _menuMc );
		}
		base.release();
	}


	// タッチの有効設定.
	public override void enable( bool bEnable )
	{
		if ( _bLook )
		{
			// A nonzero condition clears _bEnable before base.enable runs; hidden symbols skip all
			// of this.
			if ( _profile.m_condition != 0 )
			{
				_bEnable = false;
			}
			base.enable( bEnable );
			_clickEnable( bEnable, false );
		}
	}
	
	// オーバーライド.
	protected override void _clickEnable( bool bEnable, bool bBase )
	{
		if ( _menuButton != null )
		{
			// A detached icon never registers its menu button.
			if ( _iconMc.parent == null )
			{
				bEnable = false;
			}

			if ( bEnable )
			{
				ButtonManager.getInstance().addButton( _menuButton );
			}
			else
			{
				ButtonManager.getInstance().delButton( _menuButton );
			}
		}
	}

	// オーバーライド.
	// 表示情報が変わったら、認識情報もクリアする.
	protected override void _drawSetting( bool bChange )
	{
		base._drawSetting( bChange );

		if ( bChange )
		{
			// Name and menu clips are attached only when the symbol is drawn, looked at and
			// enabled; otherwise both are detached.
			bool bShow = ( _bDraw && _bLook && _bEnable );
			_menuButton.enable( bShow );

			if ( bShow )
			{
				_priority.getPriorityMc( PriorityAreaMap.PRIO_NAME ).addChild( _nameMc );
				if ( _menuMc != null )
				{
					_priority.getPriorityMc( PriorityAreaMap.PRIO_UI_BACK ).addChild( _menuMc );
				}
			}
			else
			{
				if ( _nameMc.parent != null )
				{
					_nameMc.parent.removeChild( _nameMc );
				}
				if ( _menuMc.parent != null )
				{
					_menuMc.parent.removeChild( _menuMc );
				}
			}
		}
	}

	// 名前を表示する.
	public override void visible( bool bVisible )
	{
		if ( _bNameVisible && _bLook )
		{
			_nameMc.visible = _bLook;
		}
		else
		{
			_nameMc.visible = false;
		}

		base.visible( bVisible );
	}

	// オーバーライド.
	// 表示位置補正.
	public override void draw( AreaMapField field, float scale )
	{
		// メニュー位置補正.
		AsPoint pt = new AsPoint( _iconMc.getChildByName( "baseNull" ).localToGlobal( new AsPoint().v ) );
		if ( _menuMc != null )
		{
			_menuMc.x = pt.x;
			_menuMc.y = pt.y;

			if ( _menuMc.parent != null )
			{
				// The menu clip is detached once its animation reaches "end".
				if ( AScomp.currentFrameLabel( _menuMc ) == "end" )
				{
					_menuMc.parent.removeChild( _menuMc );
				}
			}
		}

		// 名前位置補正.
		DisplayObject nameMc = _iconMc.getChildByName( "nameMc" );
		// Counter-scales the name node so it keeps its size; for example, an icon scaleX of 0.5
		// gives the name a scale of 2.
		float baseScale = 1 / _iconMc.scaleX;
		_iconMc.getChildByName( "nameMc" ).scaleY = baseScale;
		nameMc.scaleX = baseScale;

		if ( _iconMc.parent != null )
		{
			pt = new AsPoint( _iconMc.getChildByName( "nameMc" ).localToGlobal( new AsPoint().v ) );
			_nameMc.x = pt.x;
			_nameMc.y = pt.y;
			// The name and menu show only while the icon is attached.
			_menuMc.visible = _nameMc.visible = true;
		}
		else
		{
			_menuMc.visible = _nameMc.visible = false;
		}
	}


	// オーバーライド.
	// オープン.
	public override void open()
	{
		// Condition 1 has bit 0 set, so it passes the constructor's hide mask.
		_profile.m_condition = 1;
		_step( 3 );
	}
	protected override void _stepOpen()
	{
		// Reattaches the icon and name, starts the "in" animations and plays sound effect 41.
		_iconBaseMc.addChild( _iconMc );
		_priority.getPriorityMc( PriorityAreaMap.PRIO_NAME ).addChild( _nameMc );
		ZnUtils.StopLabel( _iconMc.getChildByName( "iconMc" ), "in" );
		ZnUtils.playLabel( _iconMc.getChildByTree( "iconMc.animeMc" ), "in" );
		ZnUtils.StopLabel( _nameMc, "in" );
		_changeNamePlate();
		_bLook = true;
		AsSoundManager.getInstance().playSe( 41 );
	}
	protected override void _controlOpen()
	{
		if ( AScomp.currentFrameLabel( _iconMc.getChildByTree( "iconMc.animeMc" ) ) == "name" )
		{
			ZnUtils.playLabel( _nameMc.getChildByName( "nameMc" ), "in" );
			_changeNamePlate();
		}
		if ( AScomp.currentFrameLabel( _iconMc.getChildByTree( "iconMc.animeMc" ) ) == "drop" )
		{
			AsSoundManager.getInstance().playSe( 35 );
		}

		// Opening ends when animeMc reaches "end" or iconMc has left "in"; the name then rests at
		// "stay", condition is set to 1 and the step advances to 4.
		if ( AScomp.currentFrameLabel( _iconMc.getChildByTree( "iconMc.animeMc" ) ) == "end" ||
			 AScomp.currentFrameLabel( _iconMc.getChildByName( "iconMc" ) ) != "in" )
		{
			_nameMc.visible = true;
			_profile.m_condition = 1;
			ZnUtils.StopLabel( _nameMc, "stay" );
			_changeNamePlate();
			_step( 4 );
		}
	}


	//-------------------------------------
	// コールバック.
	// クリック情報を送る.
	protected void _cbClickInfo( ButtonBase button, AsPoint pt )
	{
		// Clicks are ignored at alpha 0.2 or below, for example a faded icon at exactly 0.2; sound
		// effect 17 plays only if the click callback returns true.
		if ( _iconMc.alpha > 0.2 )
		{
			_command = 13;
			if ( _cbCkick( this, null ) )
			{
				AsSoundManager.getInstance().playSe( 17 );
			}
		}
	}

	// オーバーライド.
	// ワールドマップ用.
	public override bool isMouseTouch( AsPoint pt )
	{
		// Counts as touched only when the symbol is looked at and its menu button is under the
		// mouse.
		if ( _bLook && _menuButton != null && _menuButton.isOnMouse() )
		{
			return true;
		}

		return false;
	}

	// マウスオン.
	protected override void _cbOnMouse( ButtonBase button, AsPoint pt )
	{
	}
	protected override void _cbOffMouse( ButtonBase button, AsPoint pt )
	{
	}

	public override void setAlpha( float alpha )
	{
		base.setAlpha( alpha );

		// The name plate fades together with the icon.
		_nameMc.alpha = alpha;
	}

	//__________________________________________________
	// 内部処理.
	//--------------------------------------------------
	// 場所の名前プレートを変更する.
	protected override void _changeNamePlate()
	{
		TextControl.setText( _nameMc.getChildByTree( "nameMc.animeMc.textDt" ), _profile.m_name, false, true, null );
	}
}
