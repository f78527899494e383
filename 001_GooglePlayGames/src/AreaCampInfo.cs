/*
 * Drives a camp's information panel, built on a MovieClip that the constructor hides. infoStart
 * attaches the panel to a parent and fills in the name, the quest count and the facility icons
 * from the current AreaCampProfile. It then creates the return and move buttons and either plays
 * or skips the entry animation. Either button passes a bool to the callback given to infoStart:
 * true for move, false for return. infoEnd unregisters those buttons and either animates the panel
 * out and detaches it at "end", or just hides it. verifyProfile swaps the profile that the next
 * infoStart reads, and release drops all buttons and references.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class AreaCampInfo
{
	// 拠点情報の画面.
	public static int TYPE_CAMP = 0;	// 拠点情報の画面.
	/// <summary>
	/// infoStart compares its type argument with these values; briefing switches baseMc to the
	/// "briefing" label and pins the panel at the origin, and only the camp type fills in the quest
	/// count.
	/// </summary>
	public static int TYPE_BRIEFING = 1;	// ブリーフィングミッションの画面.

	private AreaCampProfile _profile;
	/// <summary>
	/// Stored on every infoStart and invoked by both panel buttons through _exitInfo.
	/// </summary>
	private ZnCallback.BoolCallback _cbExitInfo;
	/// <summary>
	/// Remembered from infoStart so infoEnd closes the panel the same way it was opened, either
	/// animated or simply hidden.
	/// </summary>
	private bool _bAnime;

	private MovieClip _infoMc;			// 拠点情報の画面.
	private bool _bRulaButton;			// ルーラボタンが有るか無いか.
	/// <summary>
	/// Buttons registered with ButtonManager during infoStart; kept so infoEnd and release can
	/// unregister each of them.
	/// </summary>
	private List<ButtonBase> _aButton;			// ボタン管理.

	public AreaCampInfo( MovieClip mc, AreaCampProfile prof, bool bRulaButton )
	{
		_infoMc = mc;
		_profile = prof;
		_bRulaButton = bRulaButton;
		// The panel stays hidden until infoStart makes it visible.
		_infoMc.visible = false;

		_aButton = new List<ButtonBase>();
	}

	public MovieClip m_infoMc { get { return _infoMc; } }
	public bool m_bRulaButton { get { return _bRulaButton; } set { _bRulaButton = value; } }

	public void release()
	{
		foreach ( ButtonBase button in _aButton )
		{
			ButtonManager.getInstance().delButton( button, true );
		}
		_aButton.Clear();

		_infoMc = null;
		_profile = null;
		_cbExitInfo = null;
	}

	public void infoStart( DisplayObjectContainer pareant, int type, ZnCallback.BoolCallback cbExitInfo, bool bRetButton, bool bAnime=true )
	{
		pareant.addChild( _infoMc );

		if ( type == TYPE_BRIEFING )
		{
			ZnUtils.StopLabel( _infoMc.getChildByName( "baseMc" ) , "briefing");
			_infoMc.x = _infoMc.y = 0;
		}
		_changeCampSetting( type );
		_infoMc.visible = true;
		_cbExitInfo = cbExitInfo;
		_bAnime = bAnime;

		// The move button needs the Rula option on, m_moveFlag 1 and m_condition 2; for example,
		// m_condition 1 gives the "one" layout with only the return button.
		bool bMoveButton = _bRulaButton && ( _profile.m_moveFlag == 1 ) && ( _profile.m_condition == 2 );
		ZnUtils.StopLabel( _infoMc.getChildByTree( "baseMc.buttonMc" ), ( bMoveButton ? "two" : "one" ) );

		if ( bRetButton )
		{
			(_infoMc.getChildByTree( "baseMc.buttonMc.retBtn" ) as MovieClip).visible = true;
			_aButton.Add( ButtonManager.getInstance().createButton( _infoMc.getChildByTree( "baseMc.buttonMc.retBtn" ),
							new ZnCallback.ButtonCallback( ( ButtonBase btn, AsPoint apt ) => { _exitInfo( false ); } ), null ) );
			TextControl.setIdText( _infoMc.getChildByTree( "baseMc.buttonMc.retBtn.textMc.textDt" ), 10, false, true );

		}
		else
		{
			(_infoMc.getChildByTree( "baseMc.buttonMc.retBtn" ) as MovieClip).visible = false;
		}

		if ( bMoveButton )
		{
			(_infoMc.getChildByTree( "baseMc.buttonMc.moveBtn" ) as MovieClip).visible = true;
			_aButton.Add( ButtonManager.getInstance().createButton( _infoMc.getChildByTree( "baseMc.buttonMc.moveBtn" ),
							new ZnCallback.ButtonCallback( ( ButtonBase btn, AsPoint apt ) => { _exitInfo( true ); } ), null ) );
		}

		//______レベル制御中はC値非表示______
		(_infoMc.getChildByTree( "baseMc.Infoboard.facTextMc" ) as MovieClip).visible = !_profile.m_bFacilities;
		// The facility text shows only when the profile reports no facilities; its text is message
		// 1131, the same message used below for a zero quest count.
		TextControl.setIdText( _infoMc.getChildByTree( "baseMc.Infoboard.facTextMc.textDt" ), 1131, false, true );
		//-------------------------------------

		if ( bAnime )
		{
			// Animated entry plays from "in"; otherwise the panel jumps straight to its resting
			// "stay" frame.
			ZnUtils.playLabel( _infoMc, "in" );
		}
		else
		{
			ZnUtils.StopLabel( _infoMc, "stay" );
		}
	}

	public void setPosition( MovieClip iconMc )
	{
		MovieClip baseNull = iconMc.getChildByName( "baseNull" ) as MovieClip;
		// Converts the icon's baseNull origin to stage coordinates.
		AsPoint pt = new AsPoint( baseNull.localToGlobal( new AsPoint().v ) );

		// An icon right of x 512 gets the "right" layout and any other icon gets "left"; for
		// example, x 600 gives right and exactly 512 gives left.
		if ( pt.x > 512 )
		{
			ZnUtils.StopLabel( _infoMc.getChildByName( "baseMc" ), "right" );
		}
		else
		{
			ZnUtils.StopLabel( _infoMc.getChildByName( "baseMc" ), "left" );
		}
	}

	protected void _exitInfo( bool bMove )
	{
		// Requires a callback stored by infoStart.
		_cbExitInfo( bMove );
	}

	public void infoEnd()
	{
		// The buttons are unregistered before the exit animation starts, so they cannot be pressed
		// while the panel closes.
		foreach ( ButtonBase button in _aButton )
		{
			ButtonManager.getInstance().delButton( button, true );
		}
		_aButton.Clear();

		// After release, _infoMc is null, so this only clears buttons.
		if ( _infoMc != null )
		{
			if ( _bAnime )
			{
				ZnUtils.playLabel( _infoMc, "out" );
				// The watcher waits for the "end" label, then releases itself and detaches the
				// panel; until then the panel stays in its parent.
				new LabelWatcher( _infoMc, "end", true, ( LabelWatcher lw ) => { lw.release(); _infoMc.parent.removeChild( _infoMc ); } );
			}
			else
			{
				// A non-animated close leaves the panel attached but hidden.
				_infoMc.visible = false;
			}
		}
	}

	public void changeName( string name )
	{
		TextControl.setText( _infoMc.getChildByTree( "baseMc.Infoboard.BaseName.textDt" ), name, false, true, null );
	}

	public void visible( bool bVisible )
	{
		_infoMc.visible = bVisible;
	}

	public void verifyProfile( AreaCampProfile profile )
	{
		_profile = profile;
	}

	private void _changeCampSetting( int type )
	{
		TextControl.setText( _infoMc.getChildByTree( "baseMc.Infoboard.BaseName.textDt" ), _profile.m_name, false, true, null );

		if ( type == TYPE_CAMP )
		{
			string name_no = MessageManager.getInstance().getMessage( 1131 );
			// The result is message 1218, a full-width colon, and either the count or message 1131
			// when the count is zero; for example, 3 gives the message followed by "：3", and
			// str2zenkaku then converts the whole string.
			string retData = MessageManager.getInstance().getMessage( 1218 ) + "：" + ( _profile.m_questNum != 0 ? _profile.m_questNum.ToString() : name_no );
			TextControl.setText( _infoMc.getChildByTree( "baseMc.Infoboard.QuestNumMc.textDt" ), ZnUtils.str2zenkaku( retData ), false, true, null );	// この地方の依頼.
		}

		(_infoMc.getChildByTree( "baseMc.Infoboard.newMc" ) as MovieClip).visible = false;

		// Indexed directly by a facility's m_id to pick a frame label for an icon slot; indices 0
		// and 11 hold empty labels.
		string[] labelList = new string[]
		{
			""
			, "ItemShop"		// 1
			, "Church"			// 2
			, "Carriage"		// 3
			, "Pub"				// 4
			, "Bazaar"			// 5
			, "Bank"			// 6
			, "Battle"			// 7
			, "Inn"				// 8
			, "fukubiki"		// 9
			, "port"			// 10
			, ""				// 11
			, "PremiumShop"		// 12
		};
		// 施設アイコンを表示.
		int iconCount = 1;
		MovieClip iconMc;
		string iconLabel;
		// Slots icon1Mc, icon2Mc and so on are filled in list order; for example, three facilities
		// fill slots 1 to 3 and the loop below hides slots 4 to 7.
		foreach ( AreaCampFacilitiesProfile prof in _profile.m_aFacilities )
		{
			iconMc = _infoMc.getChildByTree( "baseMc.Infoboard.icon" + iconCount + "Mc" ) as MovieClip;
			iconLabel = labelList[prof.m_id];
			ZnUtils.StopLabel( iconMc, iconLabel );
			++iconCount;
		}

		// 残りの不要なアイコンを消す.
		for ( ; iconCount<=7; ++iconCount )
		{
			iconMc = _infoMc.getChildByTree( "baseMc.Infoboard.icon" + iconCount + "Mc" ) as MovieClip;
			iconMc.visible = false;
		}
	}
}
