/*
 * Loads and sets up the area map screen, then runs its entry and exit transitions. _stepLoading
 * picks and queues the map's resources from the area profile, the tutorial flag and the user
 * profile: swf files, the map prefab, icons, boss and coffin art, BGM and SEs. _controlLoading
 * polls the resource manager each frame until everything has loaded, then builds the layers,
 * icons, field, menus and carriage and goes to step 3. _initialStart chooses an entry phase from
 * the destruct flag and AreaMap.mapInMode. The script starters then check system, first-arrival
 * and area-entry events in turn, moving through steps 6, 7 and 8. The other step/control pairs
 * animate raster wipes, ship arrival and departure, the bird dive and the boss encounter, sharing
 * counters such as _count, _shipAnimeCount and _raster_count.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;
using pumpkin.events;
using UnityEngine;

/// <summary>
/// タウン/フィールドマップ
/// </summary>
public partial class AreaMap : ProcessBase {

	///====================================================================================================
	/// ローディング制御
	///====================================================================================================
	void _stepLoading()
	{
		// Area type 0 removes loading-tip filter 16 and any other type adds it, so the tips shown
		// depend on the area type.
		if( _areaProfile.m_areaType == 0 )
		{
			// ここはシティマップです
			LoadingTipsManager.getInstance().delFilterStatus( 16 );
		}
		else
		{
			// ここはフィールドマップです
			LoadingTipsManager.getInstance().addFilterStatus( 16 );
		}
		// A dungeon list that is null or empty skips this branch, and this code only ever adds
		// 128, never removes it.
		if( _areaProfile.m_aDungeon != null && _areaProfile.m_aDungeon.Count > 0 )
		{
			// ダンジョン登場エリア
			LoadingTipsManager.getInstance().addFilterStatus( 128 );
		}
		// Filter changes are applied in one update before the loading display opens.
		LoadingTipsManager.getInstance().updateFilterStatus();
		LoadingDisp.getInstance().show(true,true);
		
		// areaMapMenu.swf等の登録を開始する
		WorldAreaInfo w = AreaMapFlagManager.getInstance().getWorldAreaInfo( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId );
		// Every world uses the w01 minimap except the two unique names checked below, which each
		// get their own file.
		string wmMapData = "miniAreaMap/w01_minimap.swf";
		if( w.m_uniqueName == "w99_slimeMc" ) { wmMapData = "miniAreaMap/w99_slime.swf"; }
		else if( w.m_uniqueName == "w99_turtleMc" ) { wmMapData = "miniAreaMap/w99_turtle.swf"; }
		string areaMapMenuPath = "map/AreaMap/";
		bool bTut = ResourceManager.getInstance().m_bTutorialResourceLoad;
		// The order of this list matters: index 0 (areaMapMenu.swf) supplies dragHelp in
		// _controlLoading, index 1 is the minimap path passed to _field.setup, and index 3
		// (ship_normal.swf) is where _createShip builds the ship, so inserting entries ahead of
		// these shifts every reader.
		_aRegistFileName = new ArrayList();
		_aRegistFileName.Add( areaMapMenuPath+"areaMapMenu.swf" );
		_aRegistFileName.Add( "map/miniAreaMap/"+_areaProfile.m_areaFile );
		// Keeps the area file name up to its first dot, e.g. "a01.swf" becomes "a01". _createShip
		// uses it to build map object names.
		_areaNamePath = _areaProfile.m_areaFile.Split( '.' )[0];
		// In the tutorial, slots that would hold the camp image, the mask and the minimap are
		// filled with areaMapBtn.swf instead of being skipped, so later indices keep their
		// positions.
		_aRegistFileName.Add( ( bTut )? areaMapMenuPath+"areaMapBtn.swf" : areaMapMenuPath+_areaProfile.m_campImage );
		_aRegistFileName.Add( "map/AreaMap/icon/ship_normal.swf" );
		_aRegistFileName.Add( areaMapMenuPath+"areaMapBtn.swf" );
		_aRegistFileName.Add( ( bTut )? areaMapMenuPath+"areaMapBtn.swf" : areaMapMenuPath+"areaMapEtcMask.swf" );
		_aRegistFileName.Add( "Map/" + (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".prefab" );
		_aRegistFileName.Add( ( bTut )? areaMapMenuPath+"areaMapBtn.swf" : "map/"+wmMapData );
		// The caption image is the only optional entry and comes last, so its index varies and
		// nothing reads it by position.
		if( _areaProfile.m_captionImage != string.Empty )
		{
			_aRegistFileName.Add( areaMapMenuPath+_areaProfile.m_captionImage );
		}
		ResourceManager.getInstance().loadArray( _aRegistFileName );

		// 今がカートマネジメントかどうかに関わらず登録しておく
		ResourceManager.getInstance().load("UserInterface/CartIcon.swf");

		// 店に入っている時は基底の店の情報、外にいる時は前回いた店の情報
		_profileDataLoad( ProfileSystem.m_profileUser.m_baseId );

		// エリアアイコンの登録
		ArrayList aIconRegistFileName = new ArrayList();
		// In the tutorial, only camps and dungeons with a nonzero condition get icons, plus
		// null.swf. Otherwise every camp and dungeon icon is queued regardless of condition.
		if( bTut )
		{
			// チュートリアルの場合はチュートリアルで使うアイコンのみ登録する
			foreach( AreaCampProfile c in _areaProfile.m_aCamp )
			{
				if( c.m_condition != 0 )
				{
					aIconRegistFileName.Add( "map/AreaMap/icon/"+c.m_iconFile );
				}
			}
			foreach( AreaDungeonProfile c in _areaProfile.m_aDungeon )
			{
				if( c.m_condition != 0 )
				{
					aIconRegistFileName.Add( "map/AreaMap/icon/"+c.m_iconFile );
				}
			}
			aIconRegistFileName.Add( "map/AreaMap/icon/null.swf" );
		}
		else
		{
			// チュートリアルでない場合はエリアマップで使用するアイコンを全て登録する
			foreach( AreaCampProfile c in _areaProfile.m_aCamp )
			{
				aIconRegistFileName.Add( "map/AreaMap/icon/"+c.m_iconFile );
			}
			foreach( AreaDungeonProfile c in _areaProfile.m_aDungeon )
			{
				aIconRegistFileName.Add( "map/AreaMap/icon/"+c.m_iconFile );
			}
		}
		// Icons go in their own batch, separate from _aRegistFileName, so the fixed indices of
		// that list are not disturbed.
		ResourceManager.getInstance().loadArray( aIconRegistFileName );

		// 乗り物キャリッジアイコンの登録
		ResourceManager.getInstance().loadArray( CarriageBase.getRegistFileNameArray() );

		//ボススイング移動があるならそこも登録
		ArrayList bossResource = new ArrayList();
		// Only routes that carry boss info add a monster swf, and an empty result skips the load
		// call.
		foreach( AreaRouteProfile route in _areaProfile.m_aRoute )
		{
			if( route.m_bossInfo != null )
			{
				bossResource.Add( MonsterCommon.getMonsterSwfPathBySpeciesId(route.m_bossInfo.m_speciesId) );
			}
		}
		if( bossResource.Count > 0 )
		{
			ResourceManager.getInstance().loadArray(bossResource);
		}

		//EquestデータとIconの登録
		EquestManager.getInstance().loadEquestData(null);

		// The first party monster that is both in the carriage party and dead triggers the coffin
		// and icon-profile loads. The break keeps them from being queued more than once.
		foreach( ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			if( mons.m_bCarriageParty && mons.m_bDead )
			{
				ResourceManager.getInstance().load( MonsterCommon.getCoffinSwfPath(), null, null, false );
				ResourceManager.getInstance().loadArray( MCMonsterIconProf.getSwfPath() );
				break;
			}
		}

		// この辺はよくわからないけど全部登録しておけばおｋ
		ResourceManager.getInstance().load( "map/miniAreaMap/minimapBase.swf", null, null, false );
		ResourceManager.getInstance().load( "main/UI_QuestList.swf", null, null, false );
		ResourceManager.getInstance().load( "UserInterface/UI_SystemMenu.swf", null, null, false );

		// 登録されているBGMの登録
		AsSoundManager.getInstance().loadBgmResource( _areaProfile.m_bgm );
		// A destroyed area queues both the area BGM and the BGM of the camp at the current base
		// id.
		if( _areaProfile.m_bDestruct )
		{
			// 崩壊したエリアの場合必ず別途惨劇後のBGMが必要
			AreaCampProfile campProfile = _getCampProfile(ProfileSystem.m_profileUser.m_baseId);
			AsSoundManager.getInstance().loadBgmResource( campProfile.m_bgm );
		}

		// TUTの時はマップインのSEを登録しない
		if( !bTut )
		{
			// ここから通常時
			ResourceManager.getInstance().load( "UserInterface/UI_Function.swf", null, null, false );
			// The boss encounter caption queued here is what _stepBossStart creates. In the
			// tutorial it is not loaded by this method.
			ResourceManager.getInstance().load( "boss/CaptionBossEncount.swf", null, null, false );

			// マップ画面のSE登録
			AsSoundManager.getInstance().loadSeResource( 41, false );
			// Registers each map-screen SE by id. These ids are not explained in this code, so
			// they are left as they are.
			AsSoundManager.getInstance().loadSeResource( 35, false );
			AsSoundManager.getInstance().loadSeResource( 29, false );
			AsSoundManager.getInstance().loadSeResource( 25, false );
			AsSoundManager.getInstance().loadSeResource( 89, false );
			AsSoundManager.getInstance().loadSeResource( 88, false );
			AsSoundManager.getInstance().loadSeResource( 109, false );
			AsSoundManager.getInstance().loadSeResource( 76, false );
			AsSoundManager.getInstance().loadSeResource( 33, false );
			AsSoundManager.getInstance().loadSeResource( 40, false );
			AsSoundManager.getInstance().loadSeResource( 93, false );
			AsSoundManager.getInstance().loadSeResource( 94, false );
			AsSoundManager.getInstance().loadSeResource( 63, false );

			// For each id listed, the sound bundle file chosen by SoundData.selectSeBandleFileName
			// is loaded. The list overlaps the SEs registered above and also covers ids that are
			// only registered after this block.
			int[] seFilter = new int[]{
					41,
					84,
					63,
					69,
					68,
					35,
					76,
					64,
					29,
					55,
					25,
					88,
					89,
					31,
					40,
					109,
					33,
					46,
					93,
					94
			};
			foreach( var item in seFilter )
			{
				ResourceManager.getInstance().load( SoundData.selectSeBandleFileName(item), null, null, false );
			}

			// SEは説明抜きしていたため、以下のファイルがロード対象にならない為ロードしておく
			string[] ResourceList = new string[]
			{
					"UserInterface/UI_MonsIconProf.swf",
					"UserInterface/longtapMeter.swf",
					"Monster/kanoke.swf",
					"Effect/mystifyEffect.swf",
					"UserInterface/UI_MonsIconProf.swf",
					"UserInterface/UI_SystemMenu.swf",
					"UserInterface/UI_Window.swf",
					"Carriage/carriage_avatar.swf",
					"Carriage/carriage_base.swf",
					"Carriage/carriage_normal.swf",
			};

			// Each listed path goes through the same no-callback load. Some entries repeat paths
			// that are also queued elsewhere in this method.
			foreach( var resource in ResourceList )
			{
				ResourceManager.getInstance().load( resource, null, null, false );
			}
		}

		// 入店SE
		AsSoundManager.getInstance().loadSeResource( 31, false );
		// The store-entry SEs are registered whether or not this is the tutorial.
		AsSoundManager.getInstance().loadSeResource( 84, false );
		AsSoundManager.getInstance().loadSeResource( 17, false );
		AsSoundManager.getInstance().loadSeResource( 68, false );
		AsSoundManager.getInstance().loadSeResource( 69, false );
		AsSoundManager.getInstance().loadSeResource( 64, false );

		// 各種クリエイトで使用するSEはローディング時にロードしておく
		foreach( int seType in ParadeBriefing.getSoundResourceList() )
		{
			// Registers every SE id that ParadeBriefing lists, so the create screens have their
			// sounds before the map starts.
			AsSoundManager.getInstance().loadSeResource( seType, false );
		}
	}

	///====================================================================================================
	/// ローディング完了待ち
	///====================================================================================================
	void _controlLoading()
	{
		// 主に音楽データのロードが完了したら（SEが存在しないエリアもあるので音楽フォルダでロードが終了したかどうかを見る）
		if( ResourceManager.getInstance().isLoaded( string.Empty ) )
		{
			// Runs once, on the first frame the resource manager reports loading done. Until then
			// this method does nothing and the step stays here.
			LoadingDisp.getInstance().hide();
			_bDefaultBGM = true;
			_bArribalMessage = true;

			// 店入店時のキャラメッセージ初期化
			AreaMapCityMenu.g_townInCharId = -1;
			// Clears the character and message for entering a town, so none carries over from an
			// earlier visit.
			AreaMapCityMenu.g_townInMessage = null;

			// 優先順位管理クラス
			_priority = new PriorityAreaMap();
			// The priority container has to exist before the character window below, which is
			// attached to its menu layer.
			this.addChild( _priority );

			// 地図表示用空MC
			_mapSpr = new Sprite();
			_charWnd = new AreaCharWnd( _priority.getPriorityMc(PriorityAreaMap.PRIO_MENU) );

			// マップアイコンリスト
			_aIcon = new ArrayList();
			// Camp and other icons are created into _aIcon before _field.setup, which receives
			// that list.
			_createCampIcon();
			_createEtcAreaIcon();
			// Area type 0 gets an island field and any other type gets a dungeon field, matching
			// the city/field split in _stepLoading.
			if( _areaProfile.m_areaType == 0 )
			{
				_field = new AreaMapFieldIsland( _areaProfile, _cbEnableUI );
			}
			else
			{
				_field = new AreaMapFieldDungeon( _areaProfile, _cbEnableUI );
			}

			// Reads indices 0 and 1 of _aRegistFileName, which depends on the order that list was
			// built in.
			_field.setup( _mapSpr, _aIcon, _priority, ResourceManager.getInstance().createResource("dragHelp", _aRegistFileName[0] as string), _aRegistFileName[1] as string );
			// Camp icon setup runs after the field has received the icons and the sprite.
			_setupCampIcon();
			_createSystemMenu();
			_createCarriage();
			_createMonster();
			_createBoss();
			_createEquest();
			// The look point is set only after all icons, carriage, monsters, boss and events
			// exist.
			_field.initLookPoint();

			// For an entry by wing, the camp icon is positioned and a wing-move effect starts in
			// now, stored in _direct, before the step moves on.
			if( ProfileSystem.getInstance().m_bWingMoveIn )
			{
				// 羽移動でのイン時は移動方式が変わるので先にセットを行う
				AreaCamp camp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
				_field.setIconPosition( camp );
				AreaEffectWingMove move = new AreaEffectWingMove( _field, _carriageIconMc, camp, camp, null );
				move.startMovementIn();
				_direct = move;
			}

			// The back-key handler is only registered after the map has finished building.
			_step(3,true);

			// バックキー処理の登録
			_backkey = new AndroidBackKey( this, 0 );
			_backkey.addBackKeyFunc( _cbBackKey );
		}
	}

	/// <summary>
	/// Queues the hand swf and the character swf of the camp found for baseId. If there is no camp
	/// profile for that id, nothing is loaded.
	/// </summary>
	void _profileDataLoad( int baseId )
	{
		ArrayList resourceList = new ArrayList();
		AreaCampProfile areaCampProfile = _areaProfile.findCampProfile( baseId );
		if( areaCampProfile != null )
		{
			resourceList.AddRange( new ArrayList(new string[]
				{
				"Event/Chr/Hand.swf",
				}) );
			
			resourceList.AddRange( new ArrayList(new string[]
				{
					"Event/Chr/" + CharaWnd.getCharSwf( areaCampProfile.m_chrNum ),
				}) );

			ResourceManager.getInstance().loadArray( resourceList );
		}
	}

	///====================================================================================================
	/// 初期スタート時の共有フェーズ
	/// _stepInitialControl
	///====================================================================================================
	void _initialStart()
	{
		// Places the view on the camp icon for the current base id and runs one field control pass
		// before any branch.
		_field.setIconPosition(_getAreaIconAsIdType(ProfileSystem.m_profileUser.m_baseId, 0));
		_field.control();
		// 崩壊後の入店時、ドロップアウト後のリロード復帰初動ここで抜ける
		if( _areaProfile.m_bDestruct == true )
		{
			// A destroyed area goes to step 50 no matter which entry mode is set.
			_step(50);
		}
		else
		{
			// イン方式によって分岐
			switch( AreaMap.mapInMode )
			{
			// 地上から入島時、ここにくる
			case 1:
				// Mode 1 starts the raster wipe in.
				_step(PHASE_RASTER_IN);
				break;
			// 入店（ラスター移動）はしてすぐににくる
			case 2:
				// Mode 2 starts the ship arrival. _controlShipOut sets this mode, so leaving by
				// ship makes the next map load arrive by ship.
				_step(PHASE_SHIP_IN_START);
				break;
			// 船でたび立つのはここ
			case 3:
				// Mode 3 starts the bird dive in.
				_step(PHASE_DIVE_IN);
				break;
			default:
				// 他のビューから戻ってきた場合、元のスクロール位置に戻す。
				if( AreaMap.bReturnScroll )
				{
					// Scrolls back to the saved point when returning from another view. In this
					// branch no step change is made here.
					_field.startMoveToPoint( AreaMap.returnPoint, null, 1, 1 );
					_field.control();
				}
				else
				{
					_step(4);
				}
				break;
			}
		}
		// The return-scroll flag is cleared on every path, so a saved point is used at most once.
		AreaMap.bReturnScroll = false;
	}

	///====================================================================================================
	/// システム会話用イベントスクリプト
	/// _stepInitialControl
	///====================================================================================================
	void _startSystemInfo()
	{
		// Checks event type 230 with a filter that accepts every event. If a script starts, the
		// phase becomes the event-script phase, otherwise step 6.
		if( EventScriptManager.getInstance().checkStart( 
			_cbSystemInfoScriptEnd,
			230,
			delegate(uint eventId, ArrayList aParam) {
				return true;
			},
			null ) )
		{
			_step(PHASE_EVENT_SCRIPT);
		}
		else
		{
			_step(6);
		}
	}

	void _cbSystemInfoScriptEnd( int result )
	{
		// Does nothing more when _exitEventScript returns false.
		if( _exitEventScript() == false ) return;
		
		// A nonzero result with no pending end call runs the check again, so system scripts play
		// one after another until none starts and step 6 is reached. A zero result leaves the step
		// unchanged here.
		if( result != 0 && _scriptEndCall == 0 )
		{
			_startSystemInfo();
		}
	}

	///====================================================================================================
	/// 初見っぽい場所に到着した時に発動させる
	/// _stepInitialControl
	///====================================================================================================
	void _startInFirst()
	{
		//初見っぽい場所に到着設定イベントを探す
		if( EventScriptManager.getInstance().checkStart( 
			_cbInFirstScriptEnd,
			224,
			delegate(uint eventId, ArrayList aParam) {
				// A first parameter of -1 matches any place. Otherwise the event matches only when
				// the user's place spec is inside the area given by that id.
				if( AScomp.toInt(aParam[0]) == -1 )
				{
					return true;
				}

				//現在地のスペックを取得し、初見条件に当てはまらないスペックならスルー
				PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[0] ) );
				return ProfileSystem.m_profileUser.m_placeSpec.isArea( spec );
			},
			null ) )
			{
				// A matching first-arrival event turns off the arrival message and the login flag
				// before the script phase begins.
				_bArribalMessage = false;	// 自身のエリアでそこに止まる予定があったら開始時のメッセージは止める
				ProfileSystem.getInstance().m_bLogin = false; //ログインフラグを下ろす
				_step(PHASE_EVENT_SCRIPT);
			}
		else
		{
			// With no first-arrival event, goes straight to the area-entry check at step 7.
			_step(7);
		}
	}

	void _cbInFirstScriptEnd( int result )
	{
		// Unlike the system-info callback, this ignores what _exitEventScript returns and decides
		// only from result and _scriptEndCall.
		_exitEventScript();
		if( result != 0 && _scriptEndCall == 0 )
		{
			_step(7);
		}
	}

	void _startInEvent()
	{
		// When area-map entry events are disabled, no event is checked and only the arrival
		// message is turned off.
		if( AreaMap.bDisableAreaMapInEvent == false )
		{
				if( EventScriptManager.getInstance().checkStart( 
				_cbInEventScriptEnd,
				202,
				delegate(uint eventId, ArrayList aParam) {
					// Matches when any parameter's place spec equals the user's current place
					// exactly. Clearing the login flag happens inside the filter, as the match is
					// found.
					for( int i=0; i < aParam.Count; i++ )
					{
						PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[i] ) );
						if( spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec ) )
						{
							//ログインフラグを下ろす
							ProfileSystem.getInstance().m_bLogin = false;
							return true;
						}

					}
					return false;
				},
				null ) )
			{
				_bArribalMessage = false;	// 自身のエリアでそこに止まる予定があったら開始時のメッセージは止める
				// Buttons are turned back on before the entry script phase starts.
				ButtonManager.getInstance().enable( true );
				_step(PHASE_EVENT_SCRIPT);
				return;
			}
		}
		else
		{
			_bArribalMessage = false;	// 開始時のメッセージは止める
		}
		// With entry events disabled or none started, goes to step 8.
		_step(8);
	}

	void _cbInEventScriptEnd( int result )
	{
		_exitEventScript();
		if( result != 0 && _scriptEndCall == 0 )
		{
			// A nonzero result with no pending end call continues at step 8, the same step reached
			// when no entry event starts.
			_step(8);
		}
	}

	void _stepLoadWindow()
	{
		// Turns off buttons and stops the field while the loading window is shown.
		_enableButton(false);
		_field.stop();
		LoadingDisp.getInstance().show(false,true);
	}
	
	void _controlLoadWindow()
	{
		// Polls the same loaded check as _controlLoading, then hides the loading display and goes
		// to step 8.
		if( ResourceManager.getInstance().isLoaded( string.Empty ) )
		{
			LoadingDisp.getInstance().hide();
			_step(8);
		}
	}

	void _stepHint()
	{
		// Starts an event of type 700 with no end callback. If nothing starts, the phase is not
		// changed here.
		if( EventScriptManager.getInstance().checkStart( null, 
			700,
			delegate(uint eventId, ArrayList aParam) {
				return true;
			},
			null ) )
		{
			_step(PHASE_EVENT_SCRIPT);
			_field.stop();
			_enableButton(false);
		}
	}

	void _controlHint()
	{
		// The hint step's control pass only calls _stepRestart.
		_stepRestart();
	}

	///====================================================================================================
	/// ラスター移動イン
	///====================================================================================================
	void _stepRasterIn()
	{
		AsSoundManager.getInstance().playSe( 89, 1, 2, 0 );
		// Resets the entry mode so a later _initialStart does not repeat the raster-in.
		AreaMap.mapInMode = 0; // modeをリセット
		_field.m_bDraw = true;
		_raster = new Raster();
		// _raster_count counts calls, not progress frames, so the stages below depend on how many
		// times the control runs.
		_raster_count = 0;
	}

	void _controlRasterIn()
	{
		// Call 2 starts the fade-in immediately and turns on the raster request.
		if( _raster_count == 2 )
		{
			ProcessMain.getInstance().fadeIn( 0 );
			_raster.setRequest( true, true );
		}
		// Call 3 hides the field, sets the raster parameters and starts the change. Calls from 4
		// on wait for that change to finish.
		if( _raster_count == 3 )
		{
			_raster.resumeSkip();
			ProcessMain.getInstance().fadeIn( 120 );
			_field.m_bDraw = false;
			_raster.setParam( (float)80.0, (float)3.0 );
			// The mode-3 branch of the screen-fade call is made just after the wipe starts, so the
			// raster and the screen fade run together.
			_raster.change( (float)0.0, (float)0.0, 180 );
			_raster.setRequest( false, false );
		}
		if( _raster_count >= 4 )
		{
			if( _raster != null )
			{
				// When the raster change finishes, the raster is released and the field is drawn
				// again. The step moves on only once the raster is gone and the wipe has stopped.
				if( _raster.m_bChange() == false )
				{
					_raster.release();
					_raster = null;
					_field.m_bDraw = true;
				}
			}
			else if( ProcessMain.getInstance().isWipeStop() )
			{
				_step(PHASE_AREA_NAME_BEFORE);
			}
		}

		_raster_count += 1;
	}

	///====================================================================================================
	/// ラスター移動アウト
	///====================================================================================================
	void _stepRasterOut()
	{
		AsSoundManager.getInstance().playSe( 88, 1, 2, 0 ); // 「町から移動」
		_enableAllUI(false); // UI機能一時停止
		_count = 0;
		// Hides the field and clears both one-shot flags, so the raster and the fade-out each
		// start once in _controlRasterOut.
		_field.m_bDraw = false;
		_bRasterAccel = false;
		_bRasterFadeOut = false;
	}

	void _controlRasterOut()
	{
		// _count adds up progress frames, so the timing follows the frame counter rather than the
		// number of calls.
		_count += ASutil.GetProgressFrame();
		if( _count >= 10 && _bRasterAccel == false )
		{
			// The raster is created at 10 counted frames and accelerated once, guarded by
			// _bRasterAccel.
			_bRasterAccel = true;
			_raster = new Raster();
			_raster.accel( ASutil.Calc15FrameRateToFloat2(0.2f), ASutil.Calc15FrameRateToFloat2(0.03f) );
		}
		// The fade-out starts at frame 90 and lasts 90 frames, and the step only ends after the
		// fade stops.
		if( _count >= 90 && _bRasterFadeOut == false )
		{
			_bRasterFadeOut = true;
			ProcessMain.getInstance().fadeOut( 90, Fade.FadeType.Black, null );
		}
		if( _count > 90 && ProcessMain.getInstance().isFadeStop() == true )
		{
			// Releases the raster created at frame 10. This relies on _count passing 10 before 90.
			_raster.release();
			_raster = null;

			_step(PHASE_END);
		}
	}
	
	///====================================================================================================
	/// 船 たびだち	
	///====================================================================================================
	void _stepShipInStart()
	{
		// Passing false makes _createShip swap the start and end points, so the ship runs from the
		// end object back toward the start on arrival.
		if( _createShip( false ) == true )
		{
			_carriageIcon.m_bVisible = false;
			ZnUtils.StopLabel( _shipMc.getChildByName("iconMc"), "move" );
			ProcessMain.getInstance().fadeIn( 120 );
			_bInCarriage = false;
			// _count holds the 5-frame (15 fps based) wait before the carriage starts toward the
			// camp, and _shipAnimeCount holds the 120 frames of ship travel.
			_count = ASutil.Calc15FrameRateTo(5);
			_shipAnimeCount = 120;
			AsSoundManager.getInstance().playSe( 109, 1, 2, 0 );
		}
		else
		{
			// With no ship object for this base, arrival falls back to the raster wipe in.
			_step(PHASE_RASTER_IN);
		}
	}

	void _controlShipInStart()
	{
		// The ship keeps moving each frame while the fade-in runs.
		_shipMoveAnime( 120 );
		if( ProcessMain.getInstance().isFadeStop() == true )
		{
			if( EventScriptManager.getInstance().checkStart( 
				delegate( int result ) {
					// When the arrival script ends, the callback continues at step 58.
					_step(58);// 船から降りるアニメ中継点へ
				},
				214,
				delegate(uint eventId, ArrayList aParam) {
					PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[0] ) );
					return spec.isEqual( ProfileSystem.m_profileUser.m_placeSpec );
				},
				null ) == true )
			{
				_step(PHASE_EVENT_SCRIPT);
			}
			else
			{
				// Sets _phase to 58 directly instead of calling _step.
				_phase = 58;
			}
		}
	}
	
	///====================================================================================================
	/// 船 おりる	to _stepControl
	///====================================================================================================
	void _stepShipInNext()
	{
		
	}

	void _controlShipInNext()
	{
		// Looks up the camp and its map position every frame. Both stages below use them.
		AreaCamp camp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
		Vector3 destination = MapManager.GetInstance().GetMapObjectPosition(camp.m_nullName);
		
		if( _bInCarriage == false )
		{
			Vector3 thisPos = _shipMoveAnime( 120 );
			// Once the ship run is over, the carriage is shown next to the ship and the 5-frame
			// wait counts down.
			if( _shipAnimeCount <= 0 )
			{
				_carriageIcon.m_bVisible = true;
				_carriageMoveAnime( thisPos, camp );
				_count -= ASutil.GetProgressFrame();
				if( _count <= 0 )
				{
					ZnUtils.StopLabel( _shipMc.getChildByName("iconMc"), "out" );
					_count = ASutil.Calc15FrameRateTo(15);
					_bInCarriage = true;
					// The carriage icon is flipped when the ship is to the right of the camp. The
					// flip is undone when the move ends.
					if( thisPos.x > camp.m_orgPoint.x )
					{
						_carriageIconMc.scaleX *= -1;
					}
				}
			}
		}
		else
		{
			if (0 < _count) {
				_count -= ASutil.GetProgressFrame();
			}
			Vector3 moveFieldPoint = new Vector3();

			// Moves the field from the ship's end point to the camp position as _count runs down
			// from 15 frames (15 fps based).
			moveFieldPoint.x = Interpolate.GetF(SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo(5), 0, _shipMovePointNext.x, destination.x, 0, _count);
			moveFieldPoint.y = Interpolate.GetF(SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo(5), 0, _shipMovePointNext.y, destination.y, 0, _count);
			moveFieldPoint.z = Interpolate.GetF(SHIP_ANIME_FRAME - ASutil.Calc15FrameRateTo(5), 0, _shipMovePointNext.z, destination.z, 0, _count);

			_field.setPosition( moveFieldPoint );
			_carriageMoveAnime( moveFieldPoint, camp );
			if( _count <= 0 )
			{
				// 終了
				_shipMc.parent.removeChild(_shipMc);
				_shipMc = null;
				if( _carriageIconMc.scaleX < 0 )
				{
					_carriageIconMc.scaleX *= -1;
				}
				AreaMap.mapInMode = 0;
				_controlFadeIn();
				foreach( MonsterIconProf monster in _aMonsterIcon )
				{
					monster.m_bVisible = true;
				}
				_controlMonster();
			}
		}
	}

	/// 船作成
	bool _createShip( bool bNext )
	{
		// Builds the map object name from the area name and the base id padded to three digits,
		// e.g. "a01.iconMc.ship007" for base 7.
		string shipMapObjectName = Printf.printf("%s.iconMc.ship%03d", _areaNamePath, ProfileSystem.m_profileUser.m_baseId);
		// Returns false without changing anything when the map has no ship object for this base.
		if( MapManager.GetInstance().HasMapObject(shipMapObjectName) )
		{
			_shipMovePointPrev = MapManager.GetInstance().GetMapObjectPosition(shipMapObjectName);
			_shipMovePointNext = MapManager.GetInstance().GetMapObjectPosition(shipMapObjectName+"end");
			if( bNext == false )
			{
				// Arrival swaps the points and reads the "end" object's children, so the ship
				// travels from the end point back toward the start.
				Vector3 tmp = _shipMovePointNext;
				_shipMovePointNext = _shipMovePointPrev;
				_shipMovePointPrev = tmp;
				shipMapObjectName += "end";
			}
			if( _shipMc == null )
			{
				// The ship clip is built once from index 3 and reused. It is re-added to the icon
				// layer on each call.
				_shipMc = ResourceManager.getInstance().createResource( "IconMc", _aRegistFileName[3] as string );
			}
			
			_priority.getPriorityMc(PriorityAreaMap.PRIO_ICON).addChild(_shipMc);

			GameObject shipObject = MapManager.GetInstance().GetMapObject( shipMapObjectName );

			// Stops the ship clip on the label named by the first space-separated word of each
			// child's name on the map object.
			int childCount = shipObject.transform.childCount;
			for ( int i = 0; i < childCount; i++)
			{
				var childName = shipObject.transform.GetChild(i).name;
				var lavelSplited = childName.Split(' ');
				ZnUtils.StopLabel( _shipMc, lavelSplited[0] );
			}

			// 船の位置がカメラからオーバーしないよう調整
			AreaSymbol symbol = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaSymbol;
			// The ship is drawn at 1.5 times the base icon's scale and kept at a fixed screen
			// position, half its height below y 288.
			_shipMc.scaleX = _shipMc.scaleY= symbol.getIconBaseMc().scaleX * 1.5f;
			_shipMc.x = 512;
			_shipMc.y = 288 + _shipMc.height/2;

			foreach( MonsterIconProf monster in _aMonsterIcon )
			{
				// Monster icons are hidden while the ship is out. _controlShipInNext shows them
				// again after arrival.
				monster.m_bVisible = false;
			}
			return true;
		}
		return false;
	}

	Vector3 _shipMoveAnime( int totalFrame )
	{
		// The counter stops at zero or below, so later calls keep returning the end position.
		if( _shipAnimeCount > 0 )
		{
			_shipAnimeCount -= ASutil.GetProgressFrame();
		}

		Vector3 placePos = new Vector3();
		placePos.x = Interpolate.GetF(totalFrame, 0, _shipMovePointPrev.x, _shipMovePointNext.x, 0, _shipAnimeCount);
		placePos.y = Interpolate.GetF(totalFrame, 0, _shipMovePointPrev.y, _shipMovePointNext.y, 0, _shipAnimeCount);
		placePos.z = Interpolate.GetF(totalFrame, 0, _shipMovePointPrev.z, _shipMovePointNext.z, 0, _shipAnimeCount);

		// The field moves while the ship clip stays fixed on screen, so the map scrolls underneath
		// the ship.
		_field.setPosition( placePos );
		_shipMc.x = 512;
		_shipMc.y = 288 + _shipMc.height/2;

		return placePos;
	}

	void _carriageMoveAnime( Vector3 pos, AreaCamp iconCamp )
	{
		Vector3 destination = MapManager.GetInstance().GetMapObjectPosition(iconCamp.m_nullName);
		pos = ASutil.GetMainDriver().getScreenPoint( pos );
		destination = ASutil.GetMainDriver().getScreenPoint( destination );
		
		// Both points are screen positions. The offset is divided by the camp icon's scale, and y
		// subtracts in the opposite order from x.
		_carriageIconMc.x = (pos.x - destination.x)/iconCamp.getIconBaseMc().scaleX;
		_carriageIconMc.y = (destination.y - pos.y)/iconCamp.getIconBaseMc().scaleX;
	}

	///====================================================================================================
	/// 船 しゅっぱつ
	///====================================================================================================
	void _stepShipOut()
	{
		// Passing true keeps the start and end points in their map order.
		if( _createShip( true ) == true )
		{
			_bReadyShipOut = false;
			AreaSymbol icon = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaSymbol;
			// When the view reaches the camp symbol, the callback turns off the UI, loads
			// SHIP_ANIME_FRAME into _count and sets _bReadyShipOut. The control pass waits until
			// then.
			_field.moveSymbol( icon, delegate() {
				_enableAllUI( false );
				_count = SHIP_ANIME_FRAME;
				_bInCarriage = true;
				_bReadyShipOut = true;
				// The carriage icon is flipped when the ship's start point is left of the camp.
				if( _shipMovePointPrev.x < icon.m_orgPoint.x )
				{
					_carriageIconMc.scaleX *= -1;
				}
			});
		}
		else
		{
			_step(PHASE_RASTER_OUT);
		}
	}

	void _controlShipOut()
	{
		if( _bReadyShipOut == false )
		{
			return;
		}

		if( _bInCarriage == true )
		{
			if (0 < _count) {
				_count -= ASutil.GetProgressFrame();
			}
			AreaCamp camp = _getAreaIconAsIdType( ProfileSystem.m_profileUser.m_baseId, 0 ) as AreaCamp;
			Vector3 destination = MapManager.GetInstance().GetMapObjectPosition(camp.m_nullName);
			Vector3 moveFieldPoint = new Vector3();

			// Moves the field from the camp toward the ship's start point as _count runs down from
			// SHIP_ANIME_FRAME.
			moveFieldPoint.x = Interpolate.GetF(SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo(5), destination.x, _shipMovePointPrev.x, 0, _count);
			moveFieldPoint.y = Interpolate.GetF(SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo(5), destination.y, _shipMovePointPrev.y, 0, _count);
			moveFieldPoint.z = Interpolate.GetF(SHIP_ANIME_FRAME, ASutil.Calc15FrameRateTo(5), destination.z, _shipMovePointPrev.z, 0, _count );

			_field.setPosition( moveFieldPoint );
			_carriageMoveAnime( moveFieldPoint, camp );
			if( _count <= 0 )
			{
				// When the carriage reaches the ship, it is hidden and a 60-frame ship run starts
				// together with a 60-frame fade to black.
				_carriageIcon.m_bVisible = false;
				ZnUtils.StopLabel( _shipMc.getChildByName("iconMc"), "move" );
				_shipAnimeCount = 60;
				_bInCarriage = false;
				ProcessMain.getInstance().fadeOut( 60, Fade.FadeType.Black, null );
			}
		}
		else
		{
			_shipMoveAnime( 60 );
			if( ProcessMain.getInstance().isFadeStop() == true )
			{
				// Mode 2 makes the next _initialStart begin the ship arrival.
				AreaMap.mapInMode = 2; // 店インエフェクトで出る為、Mode設定
				_step(PHASE_END);
			}
		}
	}

	///====================================================================================================
	/// VSボス戦
	///====================================================================================================
	void _stepBossStart()
	{
		_enableAllUI(false); // UI機能一時停止
		_field.m_bDraw = false;
		// Sets the next process to the boss battle, fades out the BGM and plays ME 16 under the
		// encounter caption.
		_nextProcess = PROCESS_ID_EVENT_BOSS_BATTLE;
		AsSoundManager.getInstance().fadeOutBgm( 21, false );
		AsSoundManager.getInstance().playMe( 16, 1f, false, false );
		Sprite parent = ProcessMain.getInstance().getPriority(1);
		_bossEffect = ResourceManager.getInstance().createResource("bossEncountMc", "boss/CaptionBossEncount.swf");
		_bossEffect.x = 512;
		_bossEffect.y = 288;
		parent.addChild(_bossEffect);
	}

	void _controlBossStart()
	{
		// Ends only after the caption reaches its "end" label and the ME has stopped, then cuts to
		// black at once.
		if( _bossEffect.currentLabel == "end" && AsSoundManager.getInstance().isPlayMe() == false )
		{
			ProcessMain.getInstance().fadeOut( 0, Fade.FadeType.Black, null ); // 暗転
			_step(PHASE_END);
		}
	}

	void _stepBossStartMove()
	{
		_nextProcess = PROCESS_ID_EVENT_BOSS_BATTLE;

		PlaceSpec spec = PlaceSpec.getSpecFromId( _bossMoveCampId );
		// The target icon comes from the base id in the place spec for _bossMoveCampId.
		_selectIcon = _getAreaIconAsIdType( spec.baseId, 0 );

		_moveFieldStatus = MOVEFIELD_STATUS_NORMAL;
		_moveCource( _selectIcon );
		_count = 0;
	}

	void _controlBossStartMove()
	{
		_count += ASutil.GetProgressFrame();
		// Goes to the fade-out phase once _fadeFrame progress frames have passed and no ME is
		// playing.
		if( _count >= _fadeFrame && AsSoundManager.getInstance().isPlayMe() == false )
		{
			_step(PHASE_FADE_OUT);
		}
	}

	///====================================================================================================
	/// 鳥　ダイブイン
	///====================================================================================================
	void _stepDiveIn()
	{
		ProcessMain.getInstance().fadeIn( 30 );
		// Puts the carriage at the screen point (0, -288) converted into its parent's coordinates,
		// so the dive starts from above.
		AsPoint p = new AsPoint(0, -288);
		p = new AsPoint( _carriageIconMc.parent.globalToLocal(p.v) );
		_carriageIconMc.y = p.y;
		AreaMap.mapInMode = 0; // modeをリセット
		_field.m_bDraw = false;
	}

	void _controlDiveIn()
	{
		AsPoint p = new AsPoint(0, -288);
		p = new AsPoint( _carriageIconMc.parent.globalToLocal(p.v) );
		_count += ASutil.GetProgressFrame();
		// Moves the carriage's y from that start point to 0 over 16 frames (15 fps based). The
		// start point is recomputed each frame.
		_carriageIconMc.y = Interpolate.GetF( 0, ASutil.Calc15FrameRateTo(16), p.y, 0, p.y/4, _count );
		// Once the dive frames pass, the field is drawn again and _controlFadeIn runs. This check
		// repeats on every later call.
		if( _count >= ASutil.Calc15FrameRateTo(16) )
		{
			_field.m_bDraw = true;
			_controlFadeIn();
		}
	}

	///====================================================================================================
	/// 鳥　ダイブアウト
	///====================================================================================================
	void _stepDiveOut()
	{
		AsSoundManager.getInstance().playSe( 76, 1, 2, 0 );
		_enableAllUI(false); // UI機能一時停止
		// Turns off the UI and hides the carriage during a 30-frame fade to black. The step ends
		// when the fade stops.
		ProcessMain.getInstance().fadeOut( 30, Fade.FadeType.Black, null );
		_carriageIconMc.visible = false;
	}

	void _controlDiveOut()
	{
		if( ProcessMain.getInstance().isFadeStop() == true )
		{		
			_step(PHASE_END);
		}
	}

	///====================================================================================================
	/// 初期スクリプトイベント
	///====================================================================================================
	void _stepInitScript()
	{
		_iconButtonInfoEnable(false);
		_enableButton(false); // ボタン機能の初期化
		// 登録処理
		_aInitEventId = new List<uint>();
		_aControlEventId = new List<uint>();
		_aMoveHelpEventId = new List<uint>();
		_scriptWingMove = -1;
		// Cuts to black at once and resets the user's camp icon changes.
		ProcessMain.getInstance().fadeOut( 0, Fade.FadeType.Black, null );
		ProfileSystem.m_profileUser.resetChangeCampIcon();
	}
}
