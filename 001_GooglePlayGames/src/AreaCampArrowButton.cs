/*
 * Builds and drives one map arrow that leads from the player's current base toward a connected
 * camp. With no camp, it is a yellow arrow named after an area. The constructor searches the camp
 * graph through _getNextCamp and _isTextAreaCampConnect for the nearest real camp to build the
 * route title. It also gathers route, boss and quest data into _briefingInfo, which
 * m_profileBriefing turns into a ProfileBriefing. Each frame the owner calls draw to place the
 * arrow. start, stop, enable, disable and enableButton combine three flags that decide both the
 * in/out animation and the button's ButtonManager registration.
 */
using System.Collections;

using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;

/**
 *	《アリア》エリア間を移動するための矢印ボタン
 */
public class AreaCampArrowButton
{
	/// <summary>
	/// Receives the arrow itself, so one handler can serve several arrows and tell them apart by
	/// m_id or m_connectCamp.
	/// </summary>
	public delegate void CallbackFunc(AreaCampArrowButton a);
	
	
	private Sprite _arrowSpr;
	private MovieClip _arrowMc;
	private MovieClip _guideMc;
	/// <summary>
	/// Bounds of inCityMc in its own coordinates; draw adds these edges to the arrow position to
	/// test whether any part lies inside the 0–1024 by 0–576 area.
	/// </summary>
	private Rectangle _arrowRect;
	/// <summary>
	/// Extra vertical offset added only to the top and bottom edges in draw's visibility test.
	/// </summary>
	private float _adjustY;
	private ButtonWithPriority _button;
	/// <summary>
	/// The connected camp's id, or -1 when the arrow has no camp.
	/// </summary>
	private int _id;
	private CallbackFunc _cbDecide;
	private string _nextCampName;
	/// <summary>
	/// Set by stop; draw detaches the sprite once the inCityMc clip reaches the "end" label, then
	/// clears this flag.
	/// </summary>
	private bool _bOut;
	/// <summary>
	/// _bEnable is set by enable and _bEnableButton by enableButton, which enable also calls; both
	/// must be true, and _bDisable false, for the button to be registered.
	/// </summary>
	private bool _bEnable;
	private bool _bEnableButton;
	
	/// <summary>
	/// True between start and stop; _enable only switches the animation while this is set.
	/// </summary>
	private bool _bRunning;
	private AreaCamp _connectCamp;
	
	private bool _bTrans;
	private bool _bDisable;
	private bool _bBoss;
	
	private string _routeTitle;
	/// <summary>
	/// Id of the camp found by the route search and the message id appended to its name; they keep
	/// -1 and 0 unless a real camp was reached, and changeArrowName reuses both.
	/// </summary>
	private int _nextCampId;
	private int _nextCampMesType;
	
	/// <summary>
	/// プロフィール用情報
	/// </summary>
	private BriefingInfo _briefingInfo;
	private ProfileBriefing _profileBriefing;
	
	/// <summary>
	/// 親のボタン表示状態
	/// </summary>
	private bool _bInnerEnable = false;
	
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="areaProf">エリアプロフィール</param>
	/// <param name="nextCampName">次のキャンプ名</param>
	/// <param name="bTrans">変換</param>
	public AreaCampArrowButton(AreaProfile areaProf, AreaCamp camp, string nowCampName, string nextCampName , string areaName , string resFileName , bool bTrans , bool bCamp)
	{
		_connectCamp = camp;
		if(camp != null)
		{
			_id = camp.m_id;
		}
		else
		{
			_id = -1;
		}
		
		_cbDecide = null;
		_nextCampName = nextCampName;
		_bOut = false;
		_bEnable = true;
		_bEnableButton = true;
		
		_bInnerEnable = false;
		
		_bRunning = false;
		_bTrans = bTrans;
		_bBoss = false;
		ProfileRouteBossInfo bossInfo = null;

		_nextCampId = -1;
		_nextCampMesType = 0;
		// Route profile for the route from the user's base to this camp; null when there is no
		// camp, and then no briefing info is built.
		AreaRouteProfile prof = (camp != null) ? areaProf.getRouteProfileFormToBaseId( ProfileSystem.m_profileUser.m_baseId , camp.m_id ) : null;
		string baseMc;
		if( camp != null )
		{
			baseMc = "blue";
			// The search starts at the user's current base camp with length 0, and that node goes
			// into the visited list so later steps can never re-enter it.
			TempAreaCampConnect start = new TempAreaCampConnect( _getCampProfile( areaProf.m_aCamp , ProfileSystem.m_profileUser.m_baseId ) , 0 , null);
			ArrayList aStart = new ArrayList(new TempAreaCampConnect[]{start});
			// Walks from the connected camp, at length 1, through waypoints until a real camp is
			// reached, keeping the shortest route; when no camp is reachable the returned length
			// is 999.
			TempAreaCampConnect connectStart = _getNextCamp(areaProf , camp.m_profile , aStart , 1 , start.m_camp );
			AreaCampProfile connect = connectStart.m_camp;
			
			// Marks a boss route when one of the camp's connections leads to the user's base over
			// a route that carries boss info; break leaves only the inner route loop.
			foreach( AreaCampConnectProfile acc in camp.m_profile.m_aConnect)
			{
				if( acc.m_id == ProfileSystem.m_profileUser.m_baseId )
				{
					foreach( AreaRouteProfile arp in areaProf.m_aRoute)
					{
						if( arp.m_id == acc.m_routeId && arp.m_bossInfo != null )
						{
							_bBoss = true;
							bossInfo = arp.m_bossInfo;
							break;
						}
					}
				}
			}
			
			// A real camp was reached: the title is its name plus message 145 when it is directly
			// adjacent (length 1), otherwise message 146; e.g. base → waypoint → camp gives length
			// 2 and uses 146.
			if(connect.m_bCamp == true)
			{
				_routeTitle = connect.m_name;
				int endMes = (connectStart.m_leng == 1)?145:146;
				_routeTitle += MessageManager.getInstance().getMessage(endMes);
				_nextCampId = connect.m_id;
				_nextCampMesType = endMes;
			}
			else
			{
				// No real camp reached, so the title is built from messages 148 and 145.
				_routeTitle = MessageManager.getInstance().getMessage( 148 );
				_routeTitle = _routeTitle + MessageManager.getInstance().getMessage( 145 );
			}
		}
		else
		{
			baseMc = "yellow";
			_routeTitle = areaName + MessageManager.getInstance().getMessage(147);
		}
		
		
		_arrowSpr = new Sprite();
		_arrowMc = ResourceManager.getInstance().createResource( "MoveCampMc", resFileName );
		_arrowSpr.addChild( _arrowMc );
		
		MovieClip subMc = (_arrowMc.getChildByName("inCityMc")) as MovieClip;
		_arrowRect = subMc.getBounds( subMc );
		_adjustY = -52;
		
		// Shows the blue or yellow base frame chosen above.
		ZnUtils.StopLabel( _arrowMc.getChildByTree( "inCityMc.baseMc") , baseMc );
		MovieClip button = (_arrowMc.getChildByTree( "inCityMc.baseMc.buttonMc" )) as MovieClip;
		// Priority -2; clicks go to _cbClickArrow, which forwards to the callback given to start.
		_button = new ButtonWithPriority(
			button , -2 ,
			new ZnCallback.ButtonCallback( _cbClickArrow ) ,
			null , null , null);
			
		_button.m_bSe = false;
		
	    TextControl.setIdText( button.getChildByTree("BtnText1Mc.textDt") , 144 , false , true );
		
		// Sets the boss or quest icon on the button; start runs the same check again.
		_checkQuest();
		
		if(prof != null)
		{
			// Copies the route's level, needed points, wave count and average level; the hunt,
			// delivery and parade fields are then set to null.
			_briefingInfo = new BriefingInfo();
		
			_briefingInfo.m_routeTitle = _routeTitle;
			_briefingInfo.m_level = prof.m_level;
			_briefingInfo.m_needPoint = prof.m_needPoint;
			_briefingInfo.m_waveNum = prof.m_waveNum;
			_briefingInfo.m_averageLv = prof.m_averageLv;
			//ボス情報初期化
			_briefingInfo.m_bossData = null;
			
			string baseName = string.Empty;
			
			if( bossInfo != null )
			{
				//ボス名称取得
				if( !bossInfo.m_bShadow )
				{
					// Non-shadow bosses take the species name; shadow bosses use message 1863
					// instead.
					ProfileMonsterSpecies monsterProfile
						= ProfileMonsterSpeciesManager.getInstance().getSpeciesData(bossInfo.m_speciesId);

					baseName = monsterProfile.m_name;
				}
				else
					baseName = MessageManager.getInstance().getMessage(1863);//プリミティブデビルボス…？
				
				_briefingInfo.m_bossData = new BriefingBossData(bossInfo.m_level , baseName , bossInfo.m_bossId );
			}
			
			//狩猟情報初期化
			_briefingInfo.m_huntData = null;
				
			//持ち込まれた狩猟情報初期化
			_briefingInfo.m_deliveryHuntData = null;
		
			_briefingInfo.m_paradeRule = null;			
		}
	}
	/// <summary>
	/// アローのスプライトを返す
	/// </summary>
	/// <returns>アローのスプライト</returns>
	public Sprite getArrowSpr()
	{
		return _arrowSpr;
	}
	/// <summary>
	/// ボタンを返す
	/// </summary>
	/// <value>The m_button.</value>
	public ButtonBase m_button
	{
		get
		{
			return _button;
		}
	}
	/// <summary>
	/// 繋がっているIDを返す
	/// </summary>
	/// <value>The m_id.</value>
	public int m_id{
		get{ return _id; } }
	/// <summary>
	/// 有効フラグを返す
	/// </summary>
	/// <value>The m_b enable.</value>
	public bool m_bEnable{
		get{ return _bEnable;} }
	
	public AreaCamp m_connectCamp{
		get{ return _connectCamp;}
	}
	
	/// <summary>
	/// プロフィール用情報の取得
	/// </summary>
	/// <value>The m_profile briefing.</value>
	public ProfileBriefing m_profileBriefing
	{
		get
		{
			// Each read builds a new ProfileBriefing from the current _briefingInfo, so hunt data
			// set later by _checkQuest is included; the leading 0 and the -1 boss count are fixed.
			_profileBriefing = new ProfileBriefing(0,									//出撃・編成画面でない時用、無効は0
													_briefingInfo.m_routeTitle,			//ルート名
													_briefingInfo.m_level,					//推奨レベル
													_briefingInfo.m_needPoint,			//所持クエストポイント
													false,							//襲撃情報
													_briefingInfo.m_averageLv,			//平均レベル
													_briefingInfo.m_waveNum,				//WAVE数
													-1,									//ボスのIDの数だけ作る。ボスがいないなら-1;
													_briefingInfo.m_bossData,			//ボスデータ
													_briefingInfo.m_huntData,			//狩猟情報(ブリーフィング画面のエリアに従って)
													_briefingInfo.m_deliveryHuntData,	//持ち込まれた狩猟情報(ブリーフィング画面のエリアに従って)
													_briefingInfo.m_paradeRule,		//パレード情報(ブリーフィング画面のエリアに従って)
													null );
			
			return _profileBriefing;
		}
	}
	
	
	/// <summary>
	/// リリース
	/// </summary>
	public void release()
	{
		// Unregisters the button before detaching the sprite and releasing the button.
		ButtonManager.getInstance().delButton( _button , true );
		if( _arrowSpr.parent != null )
			_arrowSpr.parent.removeChild( _arrowSpr );
		_button.release();
	}
	/// <summary>
	/// 有効・無効を切り替え
	/// </summary>
	/// <param name="bEnable">有効フラグ</param>
	public void enable( bool bEnable )
	{
		// Also sets _bEnableButton to the same value, so enable(true) undoes an earlier
		// enableButton(false).
		_bEnable = bEnable;
		enableButton( bEnable );
	}
	/// <summary>
	/// ディスエイブルを切り替え
	/// </summary>
	/// <param name="bDisable">ディスエイブルフラグ</param>
	public void disable( bool bDisable )
	{
		// Re-applies the current _bEnable so registration and animation reflect the new disable
		// flag.
		_bDisable = bDisable;
		enableButton( _bEnable );
	}
	/// <summary>
	/// ボタンの有効・無効を切り替え
	/// </summary>
	/// <param name="bEnable">ボタンの有効フラグ</param>
	public void enableButton( bool bEnable )
	{
		_bEnableButton = bEnable;
		
		// Syncs the in/out animation first, then adds the button to ButtonManager only if all
		// three flags allow it, otherwise removes it.
		_enable();
		if(_bEnableButton && _bEnable && !_bDisable)
		{
			ButtonManager.getInstance().addButton( _button , 0 , true );
		}
		else
		{
			ButtonManager.getInstance().delButton( _button , false );
		}
	}
	
	public void _enable()
	{
		// Arrows whose connected camp has condition 0 never animate; the same guard returns early
		// from draw, start, stop and setAlpha.
		if(_connectCamp != null && _connectCamp.m_profile.m_condition == 0 )
		{
			return;
		}
		
		bool bInnerEnable = _bEnable && _bEnableButton && !_bDisable;
		
		// Plays "in" or "out" only when the combined state changes while running; otherwise
		// _bInnerEnable keeps its old value and the next call made while running compares against
		// it.
		if(_bInnerEnable != bInnerEnable && _bRunning == true)
		{
			if(bInnerEnable)
			{
				_start();
			}
			else
			{
				_stop();
			}
			_bInnerEnable = bInnerEnable;
		}
	}
	
	/// <summary>
	/// 親変更
	/// </summary>
	/// <param name="parent">親</param>
	public void setParent( DisplayObjectContainer parent = null )
	{
		// A null parent detaches the sprite; either way _bOut is cleared, so a pending stop no
		// longer detaches it in draw.
		if( parent != null )
		{
			parent.addChild( _arrowSpr );
		}
		else
		{
			if( _arrowSpr.parent != null )
				_arrowSpr.parent.removeChild( _arrowSpr );
		}
		_bOut = false;
	}
	public void changeStartNull( string nowMc )
	{
	}
	
	/// <summary>
	/// アローボタンの描画
	/// </summary>
	/// <param name="calcFunc">変換関数</param>
	public void draw( ZnCallback.Vector3Callback calcFunc )
	{
		if(_connectCamp != null && _connectCamp.m_profile.m_condition == 0 )
		{
			return;
		}
		
		Vector3 pos;
		// Without a target name the arrow starts at the origin before any transform.
		if( _nextCampName != null )
		{
			// Projects the target map object to screen coordinates and flips y as 576 minus y,
			// e.g. a projected y of 100 becomes 476.
			pos = ASutil.GetMainDriver().getScreenPoint( MapManager.GetInstance().GetMapObjectPosition( _nextCampName ));
			pos.y = 576 - pos.y;
		}
		else
			pos = new Vector3();
		if( _bTrans )
		{
			// calcFunc is applied only when the arrow was built with bTrans.
			pos = calcFunc( pos );
		}
		
		// Turns the button off when the arrow rectangle, shifted by pos and vertically by
		// _adjustY, lies wholly outside 0–1024 by 0–576. E.g. pos.x 1100 with a left edge of -40
		// gives 1060 ≥ 1024, so it is off. This toggles the button itself, not its ButtonManager
		// registration.
		if( 0 > pos.x + _arrowRect.right || 1024 <= pos.x + _arrowRect.left
			|| 0 > pos.y + _arrowRect.bottom + _adjustY || 576 <= pos.y + _arrowRect.top + _adjustY )
		{
			_button.enable(false);
		}
		else
		{
			_button.enable(true);
		}
		
		_arrowSpr.x = pos.x;
		_arrowSpr.y = pos.y;
		
		// Completes stop: once the clip has reached "end", the sprite is removed and _bOut
		// cleared.
		if( _arrowSpr.parent != null && true == _bOut
			&& "end" == _arrowMc.getChildByName( "inCityMc" ).currentFrameLabel() )
		{
			_arrowSpr.parent.removeChild( _arrowSpr );
			_bOut = false;
		}
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="cbDecide">決定時のコールバック関数</param>
	public void start(CallbackFunc cbDecide)
	{
		if(_connectCamp != null && _connectCamp.m_profile.m_condition == 0 )
		{
			return;
		}
		// Stores the callback and marks the arrow running before enabling, so _enable sees
		// _bRunning and plays "in"; _checkQuest then refreshes the icon and briefing data.
		_cbDecide = cbDecide;
		_bRunning = true;
		enable( true );
		
		_checkQuest();
	}
	/// <summary>
	/// アニメーション開始
	/// </summary>
	private void _start()
	{
		// The button becomes clickable only if the sprite is already attached.
		if( _arrowSpr.parent != null )
			_button.enable(true);
		ZnUtils.playLabel( _arrowMc , "in" );
	}
	/// <summary>
	/// 停止
	/// </summary>
	public void stop()
	{
		if(_connectCamp != null && _connectCamp.m_profile.m_condition == 0 )
		{
			return;
		}
		
		// Only a running arrow whose clip is not on "end" is stopped; _bRunning is cleared after
		// enable(false) because _enable ignores changes once it is false.
		if( _arrowMc.currentFrameLabel() != "end" && _bRunning == true )
		{
			
			_bOut = true;
			enable( false );
			_bRunning = false;
		}
	}
	
	/// <summary>
	/// アニメーション停止
	/// </summary>
	private void _stop()
	{
		_button.enable(false);
		// "out" plays only while _bEnable is still true.
		if( _bEnable )
			ZnUtils.playLabel( _arrowMc , "out" );
	}
	
	/// <summary>
	/// アローボタンクリック時コールバック
	/// </summary>
	/// <param name="but">押されたボタン</param>
	public void _cbClickArrow( ButtonBase but , AsPoint pt )
	{
		// Clicks on a detached arrow are ignored.
		if( _arrowMc.parent == null )
			return;
		if( _cbDecide != null ) _cbDecide( this );
	}
	/// <summary>
	/// エリアプロフィールから引数のパラメータのキャンププロフィールを探して返す
	/// </summary>
	/// <param name="aCamp">キャンププロフィールの配列</param>
	/// <param name="id">探すキャンプID</param>
	/// <returns>キャンププロフィール</returns>
	private AreaCampProfile _getCampProfile( ArrayList aCamp , int id )
	{
		// Linear search returning the first camp profile with the id, or null.
		foreach( AreaCampProfile aProf in aCamp )
		{
			if( id == aProf.m_id )
				return aProf;
		}
		return null;
	}
	
	public void setAlpha( float alpha )
	{
		if(_connectCamp != null && _connectCamp.m_profile.m_condition == 0 )
		{
			return;
		}
		
		_arrowSpr.alpha = alpha;
		bool bButton = alpha > 0 && _bEnableButton && _bEnable;
		_button.enable( bButton );
	}
	
	public void verifyProfile( AreaProfile areaProfile )
	{
		foreach( AreaCampProfile campProf in areaProfile.m_aCamp )
		{
			if(_connectCamp.m_profile.m_id == campProf.m_id)
			{
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Search node: a camp, the number of routes taken to reach it, and the camp it was reached
	/// from.
	/// </summary>
	class TempAreaCampConnect
	{
		public TempAreaCampConnect( AreaCampProfile camp , int leng , AreaCampProfile prev )
		{
			m_camp = camp;
			m_leng = leng;		//経由したルートの数
			m_prev = prev;		//直前
		}
		public AreaCampProfile m_camp = null;
		public int m_leng = -1;
		public AreaCampProfile m_prev = null;
	}
	/// <summary>
	/// Depth-first search that records each visit in aPrev, which the whole search shares and never
	/// prunes. A real camp (m_bCamp) ends the branch with the current level. A waypoint recurses
	/// into every connection with nonzero condition that _isTextAreaCampConnect allows, keeping the
	/// result with the smallest length; 999 is the starting worst value.
	/// </summary>
	private TempAreaCampConnect _getNextCamp( AreaProfile areaProf , AreaCampProfile nextCamp , ArrayList aPrev , int level , AreaCampProfile prevCamp )
	{
		aPrev.Add( new TempAreaCampConnect( nextCamp , level , prevCamp ) );
		
		//エラー返し(999ならどこも行けない)
		TempAreaCampConnect result = new TempAreaCampConnect( nextCamp , 999 , null );
		
		// A node with condition 0 cannot be passed, so the 999 result is returned.
		if( nextCamp.m_condition == 0 )
			return result;
		
		if( nextCamp.m_bCamp == false )
		{			
			foreach( AreaCampConnectProfile acp in nextCamp.m_aConnect)
			{
				if(acp.m_condition != 0)
				{
					AreaCampProfile connect = _getCampProfile( areaProf.m_aCamp , acp.m_id );
					if( _isTextAreaCampConnect( connect , level + 1 , nextCamp , aPrev ) )
					{
						TempAreaCampConnect tmp = _getNextCamp( areaProf , connect , aPrev , level+1 , nextCamp );
						// Strict < keeps the first of equally short routes.
						if(tmp.m_leng < result.m_leng)
							result = tmp;
					}
				}
			}
			return result;
		}
		return new TempAreaCampConnect( nextCamp , level , prevCamp );
	}
	/// <summary>
	/// キャンプへの経由をこれまでルートにないか確認
	/// </summary>
	/// <param name="camp">Camp.</param>
	/// <param name="aPrev">A previous.</param>

	private bool _isTextAreaCampConnect( AreaCampProfile camp , int level , AreaCampProfile prevCamp , ArrayList aPrev )
	{
		// Rejects a camp already recorded with a shorter length, or with the same length from the
		// same previous camp. The start base sits at length 0, so it is rejected at any level. A
		// camp recorded at length 2 is rejected at level 3, allowed at level 2 from another camp,
		// and allowed at level 1.
		foreach( TempAreaCampConnect taac in aPrev )
		{
			if(taac.m_camp.m_id == camp.m_id)
			{
				if(level > taac.m_leng)
					return false;
				if(level == taac.m_leng && taac.m_prev == prevCamp)
					return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Chooses the icon label: "boss" for boss routes, otherwise "noIcon" unless an active hunt
	/// quest's field matches both the user's current place and the connected camp, which gives
	/// "questCourse".
	/// </summary>
	private void _checkQuest()
	{
 		//クエストルートアイコン表示
		string _labelId = (_bBoss)?"boss" : "noIcon";
		if(!_bBoss && _connectCamp != null)
		{
			// Scans accepted quests from getAcceptEquestAry(1), skipping cleared ones and those in
			// state 3.
			ArrayList ary = EquestManager.getInstance().getAcceptEquestAry(1);
			foreach(Equest quest in ary)
			{
				if(quest.m_clearFlag == true || quest.m_state == 3)
					continue;
				
				EquestPhaseData phaseData = quest.m_currentPhaseData;
				EquestAttainData aData = phaseData.m_attainData;
				if(aData != null)
				{
					if(aData.m_attainType == (int)EquestData.ATTAIN_TYPE.ATTAIN_TYPE_HUNT)
					{
						EquestAttainHuntData attainData = aData as EquestAttainHuntData;
						// The clone leaves the user's place spec untouched while baseId is swapped
						// to the connected camp, so a field must match both places.
						PlaceSpec spec = ProfileSystem.m_profileUser.m_placeSpec.clone();
						spec.baseId = _connectCamp.m_profile.m_id;
						
						foreach( FieldSpec f in attainData.m_aFieldSpec)
						{
							if(f.isBase(ProfileSystem.m_profileUser.m_placeSpec) && f.isBase(spec))
							{
								_labelId = "questCourse";
								// Remaining count is m_numMons minus m_phaseProgress, e.g. 5 and 2
								// give 3.
								_briefingInfo.m_huntData = new BriefingHuntData(attainData.m_monsId, attainData.m_numMons - quest.m_phaseProgress, attainData.m_numMons);
								break;
							}
						}
					}
					// Delivery quests add delivery data only after some progress
					// (m_phaseProgressNow > 0) and never change the icon label.
					if(aData.m_attainType == (int)EquestData.ATTAIN_TYPE.ATTAIN_TYPE_DELIVERY)
					{
						EquestAttainDeliveryData attainData = aData as EquestAttainDeliveryData;
						PlaceSpec spec = ProfileSystem.m_profileUser.m_placeSpec.clone();
						spec.baseId = _connectCamp.m_profile.m_id;
							
						foreach( FieldSpec f in attainData.m_aHuntField)
						{
							if(f.isBase(ProfileSystem.m_profileUser.m_placeSpec) && f.isBase(spec))
							{
								if(quest.m_phaseProgressNow > 0)
									_briefingInfo.m_deliveryHuntData = new BriefingDeliveryHuntData(attainData.m_huntMonsId, attainData.m_dropItem);
								break;
							}
						}
					}
				}
				
				// Stops at the first quest that marks the route as a quest course.
				if(_labelId == "questCourse")
					break;
			}			
		}
		else
		{
			// For boss routes or arrows without a camp, only the route title is refreshed.
			_briefingInfo.m_routeTitle = _routeTitle;
		}
		ZnUtils.StopLabel(_arrowMc.getChildByTree("inCityMc.baseMc.buttonMc.courseSetMc") , _labelId);
		
		return;
	}
	
	/// <summary>
	/// 矢印の名称を変更する
	/// </summary>
	/// <param name="id">照合用id</param>
	/// <param name="name">変更する文言</param>
	public void changeArrowName(int id , string name)
	{
		// Only the arrow whose route search found this camp id is renamed, keeping the suffix
		// message (145 or 146) chosen in the constructor.
		if(_nextCampId == id)
		{
			TextControl.setText(_arrowMc.getChildByTree("inCityMc.baseMc.buttonMc.BtnText1Mc.textDt"),
								name + MessageManager.getInstance().getMessage(_nextCampMesType), false, true, null);
		}
	}
	
}
