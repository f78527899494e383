/*
 * Drives the area map view. It loads the 3D map into MapManager, places a look point and an
 * orbiting camera each frame, and turns mouse drag, inertia and pinch input into camera motion. A
 * phase value picks which _stepX runs on entering a phase and which _controlX runs in control(),
 * which the owner calls every frame; _step also runs _endExec or _endDrag when leaving those
 * phases. Moves, zooms, route openings and gimmick animations share _prevLook, _nextLook and
 * _count, so starting one overwrites what another left there. setup must run before start, control
 * or any move, and release unregisters input and unloads the map.
 */
using System;
using System.Collections;
using UnityEngine;

using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

using static ZnCallback;

public class AreaMapField
{
	/// <summary>
	/// Phase ids are consecutive from 0. _step, control and the isX queries switch on them, so a
	/// new phase needs a case in both _step and control.
	/// </summary>
	protected const int PHASE_WAIT			= 0;
	protected const int PHASE_EXEC			= PHASE_WAIT+1;
	protected const int PHASE_NEWROAD		= PHASE_EXEC+1;
	protected const int PHASE_DRAG			= PHASE_NEWROAD+1;
	protected const int PHASE_ZOOM_IN		= PHASE_DRAG+1;
	protected const int PHASE_ZOOM_OUT		= PHASE_ZOOM_IN+1;
	protected const int PHASE_MOVE			= PHASE_ZOOM_OUT+1;
	protected const int PHASE_NEWOPEN		= PHASE_MOVE+1;
	protected const int PHASE_GIMIK_ANIME	= PHASE_NEWOPEN+1;
	/// <summary>
	/// Curve selector read once by _stepMove. ADD and SUB give quarter-distance terms of opposite
	/// sign and LINER gives a zero term; the value resets to ADD after each move.
	/// </summary>
	public const int MOVE_TYPE_ADD			= 0;
	public const int MOVE_TYPE_SUB			= 1;
	public const int MOVE_TYPE_LINER		= 2;

	/// <summary>
	/// Frame count used for camp moves and zoom in and out, and the default length of a move.
	/// </summary>
	protected static readonly int SELECT_CAMP_ANIME = ASutil.Calc15FrameRateTo(15);

	/// <summary>
	/// Frames waited after every route has stopped before new-road mode returns to PHASE_WAIT;
	/// _cbCityMoved restarts this wait each time a city appears.
	/// </summary>
	protected static readonly int WAIT_FRAME = ASutil.Calc15FrameRateTo(4);

	protected const float _MINIMAP_X				= 795f;
	protected const float _MINIMAP_Y				= 412f;
	protected const float _MOUSE_MOVE_DIV			= 600f;
	/// <summary>
	/// A drag step of at least this many stage pixels on an axis feeds _mouseMoveVec; smaller steps
	/// leave the inertia vector unchanged.
	/// </summary>
	protected const float _INERTIAL_ON_THRESHOLD	= 10f;
	/// <summary>
	/// Once the summed absolute inertia drops below this, control() zeroes it.
	/// </summary>
	protected const float _INERTIAL_OFF_THRESHOLD	= 0.03f;

	/// <summary>
	/// Commands for dispGimikAnime. OFF hides and drops the gimmick, ON and END show it and call
	/// stop or end, and ANIME moves the camera to it and plays it.
	/// </summary>
	public const int GIMIK_OFF		= 0;
	public const int GIMIK_ON		= 1;
	public const int GIMIK_END		= 2;
	public const int GIMIK_ANIME	= 3;

	/// <summary>
	/// Divisors for the per-frame easing in _controlExec. While _accelNextCount runs down,
	/// Interpolate.GetF picks them between MAX and MIN; once the count ends the MIN values apply.
	/// </summary>
	protected const float ACCEL_DIV_Z_MIN	= 2f;
	protected const float ACCEL_DIV_Z_MAX	= 30f;
	protected const float ACCEL_DIV_X_MIN	= 15f;
	protected const float ACCEL_DIV_X_MAX	= 30f;
	protected const int ACCEL_DIV_COUNT		= 150;

	protected float _baseAddPoint;
	protected float _zoomAddPoint;

	protected int _iconEraseLengthMin;
	protected int _iconEraseLengthMax;

	protected Sprite		_fieldMc;
	protected Sprite		_crowdMc;
	protected MovieClip		_skyMc;
	protected MovieClip		_skyAnimeMc;
	protected MovieClip		_moveMc;
	protected ArrayList		_aSymbolMc;
	protected ArrayList		_aRoadObject;
	protected ArrayList		_aIgnoreDragMc;

	protected int			_onId;
	protected bool			_bDraw;

	/// <summary>
	/// _look3d is the point the camera aims at. _cameraSet derives _camera3d from it using the
	/// _zoom3d factors (y up, z back) times _cameraLength.
	/// </summary>
	protected Vector3 _look3d;
	protected Vector3 _camera3d;
	protected Vector3 _zoom3d;
	protected Vector3 _zoomInScale;
	/// <summary>
	/// _cameraLength is the distance factor used this frame and _cameraDefault is the value zoom
	/// and move animations start from or return to. _cameraPinch is the raw pinch value that
	/// _updatePinch maps into _cameraLength.
	/// </summary>
	protected float _cameraLength;
	protected float _cameraDefault;
	protected float _cameraPinch;
	/// <summary>
	/// _lengthScale is the on-screen length of one world unit along x, measured at setup.
	/// _screenScale is the current length divided by it and adjusted for screen width.
	/// </summary>
	protected float _lengthScale;
	protected float _screenScale;
	protected float _pinchZoomLength;
	protected float _pinchZoomLengthMax;
	protected float _pinchOverLengthMin;
	protected float _pinchOverLengthMax;

	protected ArrayList _aIcon;
	/// <summary>
	/// Shared countdown for whichever phase is running: zoom, move, the new-road wait and auto move
	/// each load it and decrement it.
	/// </summary>
	protected int _count;

	protected PriorityAreaMap	_priority;

	protected ArrayList		_aRoadAnime;
	protected AreaRoadObject	_focusRoadAnime;
	protected bool			_bFocusRoadAnime;
	protected ArrayList		_aMapAnime;
	protected ArrayList		_aGimikAnime;
	protected ArrayList		_aDrawMapAnime;
	protected ArrayList		_aDrawIcon;
	/// <summary>
	/// Camps revealed during a route opening. New-road mode waits until every one of them reports
	/// isOpen.
	/// </summary>
	protected ArrayList		_aIconIn;
	protected bool			_bNoRetArrow;
	protected bool			_bRoad;

	protected Rectangle	_mapSize;
	protected Bounds	_mapBounds;

	protected int		_phase;
	/// <summary>
	/// Phase that _controlMove steps into once the move's count runs out.
	/// </summary>
	protected int		_nextPhase;
	protected bool		_bDrag;
	protected int		_nMoveCount;
	protected bool		_bZoom;

	protected bool		_bAutoMove;

	protected AreaSymbol	_baseCampIcon;
	protected MovieClip		_carriageIconMc;
	protected MovieClip		_dragHelpMc;
	protected AsPoint		_mouse;
	/// <summary>
	/// _prevLook and _nextLook are the start and end of the current camera motion. _mouseMoveVec is
	/// the inertia velocity built up by drags and decayed in control().
	/// </summary>
	protected Vector3		_nextLook = new Vector3();
	protected Vector3		_prevLook = new Vector3();
	protected Vector3		_mouseMoveVec = new Vector3();
	protected float			_accelNum;

	protected AreaProfile	_areaProfile;
	protected ArrayList		_aNewRoad;
	protected DefaultCallback	_cbExit;

	/// <summary>
	/// _bFocusMoveEndCall makes _controlMove fire _cbExit when the move finishes. _animeFrameNum is
	/// that move's length and returns to SELECT_CAMP_ANIME afterwards.
	/// </summary>
	protected bool _bFocusMoveEndCall;
	protected int _animeFrameNum;
	protected int _animeMoveType;
	protected Vector3 _linearLook = new Vector3();
	/// <summary>
	/// _defaultZoom multiplies _cameraDefault during moves; _prevZoom and _nextZoom are its start
	/// and target.
	/// </summary>
	protected float _defaultZoom;
	protected float _nextZoom;
	protected float _prevZoom;

	protected BoolCallback	_cbEnableUI; // UI操作の入力可否

	/// <summary>
	/// Set when a press lands on an icon, a button or an ignored object instead of starting a drag.
	/// _controlExec then starts the drag only if the cursor moves far enough from _mouseDownPos.
	/// </summary>
	private bool _bMouseDownCheck;
	private AsPoint _mouseDownPos;

	private Color bgMapColor;

	protected float rot;
	protected bool _bAccelNext;
	protected int _accelNextCount;

	/// <summary>
	/// Mouse callbacks are registered here but left disabled. They are switched on only in
	/// PHASE_EXEC and PHASE_DRAG, so mouse input does nothing until start() runs.
	/// </summary>
	public AreaMapField( AreaProfile areaProfile, BoolCallback cbEnableUI ){
		_areaProfile = areaProfile;
		_cbEnableUI = cbEnableUI;

		_aMapAnime		= new ArrayList();
		_aGimikAnime	= new ArrayList();
		_aDrawMapAnime	= new ArrayList();
		_aDrawIcon		= new ArrayList();
		_aIconIn		= new ArrayList();

		_mouse			= new AsPoint();
		_aIgnoreDragMc	= new ArrayList();

		_zoomInScale	= new Vector3();
		_bNoRetArrow	= false;
		_bRoad			= false;

		_bDraw			= true;
		_nextZoom = _defaultZoom = 1f;

		InputManager.getInstance().
			addMouseCallback(
				this,
				0,
				_cbMove,
				null,
				_cbMouseUp,
				_cbMouseDown,
				2000
			);

		InputManager.getInstance().enableMouseCallback( this, false );

		InputManager.getInstance().setPinchCallback( this, 0, _cbPinch, 0 );

		bgMapColor = new Color(0, 0, 0);

		_phase	= PHASE_WAIT;
	}

	/// <summary>
	/// Switches to _zoomAddPoint while zoomed in.
	/// </summary>
	public float m_baseAddPoint {
		get{
			return (_bZoom ? _zoomAddPoint : _baseAddPoint);
		}
	}

	public bool m_bDraw{
		set{_bDraw = value;}
	}
	public Vector3 m_look{
		get{
			return _look3d;
		}
	}

	public Rectangle m_mapSize{
		get{return _mapSize;}
	}

	//--------------------------------------------------------------------------
	//	状態取得
	//--------------------------------------------------------------------------
	public bool isZoomIn(){
		// Also true during any camera move, including those started by moveSymbol or
		// startMoveToPoint, so callers waiting on a zoom-in see it through a move too.
		switch( _phase ){
			case PHASE_ZOOM_IN: return true;
			case PHASE_MOVE: return true;
		}
		return false;
	}
	public bool isZoomOut(){
		switch( _phase ){
			case PHASE_ZOOM_OUT: return true;
		}
		return false;
	}

	public bool m_bZoom{
		get{return _bZoom;}
	}

	public bool isNewRoad(){
		switch( _phase ){
			case PHASE_NEWROAD: return true;
			case PHASE_MOVE: return true;
		}
		return false;
	}
	public bool isMove(){
		switch( _phase ){
			case PHASE_MOVE: return true;
		}
		return false;
	}
	public bool isWait(){
		switch( _phase ){
			case PHASE_WAIT: return true;
		}
		return false;
	}
	public bool isExec(){
		switch( _phase ){
			case PHASE_EXEC: return true;
		}
		return false;
	}
	public bool isEnableClick(){
		// Clicks are allowed only in PHASE_EXEC, the same phase in which the mouse callbacks are
		// enabled.
		switch( _phase ){
			case PHASE_EXEC: return true;
		}
		return false;
	}
	
	//--------------------------------------------------------------------------
	//	破棄
	//--------------------------------------------------------------------------
	public virtual void release(){
		// Input callbacks are removed first, so no handler runs against the lists that are nulled
		// below.
		InputManager.getInstance().delMouseCallback( this );

		foreach( AreaRoadObject route in _aRoadObject ){
			route.release();
		}
		_aRoadObject = null;

		// _aRoadAnime exists only after a route opening has run, hence the null check.
		if( _aRoadAnime != null ) AScomp.splice( _aRoadAnime, 0, -1, null );
		_aRoadAnime = null;

		AScomp.splice( _aMapAnime, 0, -1, null );
		_aMapAnime	= null;

		// _aIcon is the caller's list handed to setup, and each of its entries is released here.
		foreach( AreaIconBase icon in _aIcon ){
			icon.release();
		}
		_aIcon		= null;

		foreach( AreaSymbol icon in _aIconIn ){
			if( icon != null )
				icon.release();
		}
		_aIconIn	= null;

		_aDrawIcon  = null; // no require
		_aDrawMapAnime  = null; // no require
		_aGimikAnime  = null; // no require

		_aIgnoreDragMc = null; // no require
		_aNewRoad = null; // no require
		_aSymbolMc = null; // no require

		if( _carriageIconMc != null ){
			if( _carriageIconMc.parent != null )
				_carriageIconMc.parent.removeChild( _carriageIconMc );
			_carriageIconMc = null;
		}

		if( _crowdMc != null && _crowdMc.parent != null ) _crowdMc.parent.removeChild( _crowdMc );
		_crowdMc = null;
		if( _fieldMc != null && _fieldMc.parent != null ) _fieldMc.parent.removeChild( _fieldMc );
		_fieldMc = null;

		_priority		= null;
		_dragHelpMc		= null;

		// After this the field cannot be controlled again, because _aIcon and the profile are now
		// null.
		MapManager.GetInstance().SetMapVisible( false );
		MapManager.GetInstance().UnloadMap();

		_areaProfile	= null;
	}

	//--------------------------------------------------------------------------
	//	初期化
	//--------------------------------------------------------------------------
	public void setup( Sprite mapSpr, ArrayList aCampIcon, PriorityAreaMap prio, MovieClip dragHelpMc, string resFile ){
		// Order matters. The map model must load before _calcMapSize reads its bounds,
		// _createBaseData needs _priority, and the base camp icon must exist to set the first look
		// point.
		_priority = prio;
		_dragHelpMc = dragHelpMc;

		_createMapModel( resFile );
		_calcMapSize();

		_createBaseData( mapSpr );
		// _createSymbol replaces this _aIcon with the caller's aCampIcon list, so later addIcon
		// and delIcon calls change that list.
		_aIcon		= new ArrayList();
		_aIconIn	= new ArrayList();

		_createSymbol( aCampIcon );
		_createRouteAnime();

		var baseResName	= ( (AreaMap)ProcessMain.getInstance().m_currentProcess ).m_areaNamePath;
		_mapObjectOff( baseResName + ".iconMc");
		_mapObjectOff( baseResName + ".enemyPoint");

		// The user's base camp must be among aCampIcon; otherwise icon is null and reading its
		// position fails. Its position becomes the starting look point.
		AreaIconBase icon = _getAreaSymbolAsIdType( ProfileSystem.m_profileUser.m_baseId, AreaSymbol.TYPE_CAMP );
		Vector3 pos = icon.m_orgPoint;
		_look3d = pos;
		_nextLook.Set( _look3d.x, _look3d.y, _look3d.z );

		_camera3d = pos;
		// At length 1.75 with this _zoom3d, the camera sits 1.75 above the look point and 1.575
		// behind it along z.
		_zoom3d = new Vector3( 0f, 1f, 0.9f );
		_cameraLength = _cameraPinch = 1.75f;
		_cameraDefault = 1.75f;
		_cameraSet();

		{
			// Measures how far one world unit along x moves on screen at this camera length.
			// _cameraSet divides its own measurement by this to get _screenScale.
			Vector3 test0 = MapManager.GetInstance().MapWorldToScreenPoint( _look3d );
			Vector3 test1 = MapManager.GetInstance().MapWorldToScreenPoint( new Vector3(_look3d.x + 1, _look3d.y, _look3d.z ));
			_lengthScale = test1.magnitude - test0.magnitude;
		}

		// The working default is 2.5, so from here on _screenScale compares each frame with the
		// 1.75 reference.
		_cameraLength = _cameraPinch = 2.5f;
		_cameraDefault = 2.5f;
	}

	void _mapObjectOff(string name) {
		// Hides a named map object if the loaded map has it; a missing object is skipped.
		var obj = MapManager.GetInstance().GetMapObject(name);
		if (obj != null) {
			obj.SetActive(false);
		}
	}
	//--------------------------------------------------------------------------
	//	モックパーツ更新
	//--------------------------------------------------------------------------
	public void iconUpdate( string resFile ){
		// Runs only when the profile flags destinations for update. Each camp first hides its
		// destination marker, then shows it if any destination's place id equals the reused
		// PlaceSpec once its baseId is set to that camp's id.
		if( ProfileSystem.m_profileUser.m_bUpdateDestination ){
			PlaceSpec	place = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, 0 );

			foreach( AreaIconBase iconBase in _aIcon ){
				if( iconBase.m_iconType == AreaCamp.TYPE_CAMP ){
					AreaCamp camp = (AreaCamp)iconBase;
					
					camp.dispCampDestination( false );

					place.baseId = iconBase.m_id;

					foreach( ProfileDestination dest in ProfileSystem.m_profileUser.m_aDestination ){
						if( dest.m_placeId == place.m_placeId ){
							camp.dispCampDestination( true, resFile );
							break;
						}
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	//	開始
	//--------------------------------------------------------------------------
	public void start(){
		// Entering PHASE_EXEC enables the mouse callbacks. A repeat call while already in EXEC
		// does nothing, because _step ignores the same phase.
		_step( PHASE_EXEC );
	}

	//--------------------------------------------------------------------------
	//	停止
	//--------------------------------------------------------------------------
	public void stop(){
		// Leaving EXEC or DRAG runs their end handlers, which disable the mouse callbacks.
		_step( PHASE_WAIT );
	}

	public void setPosition(Vector3 pt){
		// Sets both the current and target look, so neither the EXEC easing nor inertia pulls the
		// camera back.
		_look3d.x = _nextLook.x = pt.x;
		_look3d.y = _nextLook.y = pt.y;
		_look3d.z = _nextLook.z = pt.z;
		_cameraSet();
	}

	//--------------------------------------------------------------------------
	//	拠点位置設定
	//--------------------------------------------------------------------------
	public void setIconPosition( AreaIconBase icon ){
		//	マップ中心点更新
		Vector3 pos = icon.m_orgPoint;
		_look3d.x = _nextLook.x = pos.x;
		_look3d.y = _nextLook.y = icon.m_orgPoint.y;
		_look3d.z = _nextLook.z = pos.z;
		_cameraSet();
	}

	//--------------------------------------------------------------------------
	//	拠点非表示
	//--------------------------------------------------------------------------
	public void setDispCamp( int campId, bool bDisp ){
		// campId is a full place id; only its baseId part selects the camp. The camp's condition
		// is set to NEW and its icon is hidden.
		PlaceSpec	place = PlaceSpec.getSpecFromId( campId );
		AreaCamp camp = (AreaCamp)_getAreaSymbolAsIdType( place.baseId, AreaSymbol.TYPE_CAMP );
		camp.m_profile.m_condition = AreaSymbolProfile.CONDITION_NEW;
		camp.setDisp( false );
	}

	//--------------------------------------------------------------------------
	//	新しい街を表示
	//--------------------------------------------------------------------------
	public void dispNewRoadCamp( bool bCamera, ArrayList aRoad ){
		// aRoad must hold at least one AreaRoiuteListParam. The camera first travels to the first
		// camp of the first route, then PHASE_NEWROAD opens every listed route. bCamera makes the
		// look follow the first opened route while it animates.
		_bFocusRoadAnime	= bCamera;
		_aNewRoad	= aRoad;

		AreaRoiuteListParam	param		= (AreaRoiuteListParam)aRoad[0];
		PlaceSpec			place		= PlaceSpec.getSpecFromId( AScomp.toInt( param.m_aCamp[0] ) );
		AreaIconBase		destIcon	= _getAreaSymbolAsIdType( place.baseId, AreaSymbol.TYPE_CAMP );
		_moveStart( PHASE_NEWROAD, false, _look3d, destIcon.m_orgPoint );
	}

	//--------------------------------------------------------------------------
	//	ギミック処理
	//--------------------------------------------------------------------------
	public void dispGimikAnime (string map, string name, int anime ){
		// Gimmicks are keyed by map and name joined with an underscore. An existing entry is
		// reused, otherwise a new one is created.
		string		key		= map + "_" + name;
		AreaMapGimikAnime		gimikAnime = null;

		foreach(AreaMapGimikAnime anim in _aGimikAnime){
			if( anim.m_name == key ){
				gimikAnime = anim;
				break;
			}
		}

		if( gimikAnime == null )
			gimikAnime = new AreaMapGimikAnime( key );

		_aGimikAnime.Insert(0,gimikAnime);	// last in

		switch(anime){
			// Moves the camera to the gimmick's point. When the move ends, PHASE_GIMIK_ANIME
			// starts every gimmick in the list.
			case GIMIK_ANIME:
				_animeFrameNum = SELECT_CAMP_ANIME;
				_moveStart( PHASE_GIMIK_ANIME, false, _look3d, gimikAnime.m_pt );
				gimikAnime.visible(true);
				gimikAnime.initStart();
				break;
			case GIMIK_OFF:
				// Rebuilds the list without this gimmick and hides each matching entry as it is
				// dropped.
				ArrayList		aCull = new ArrayList();
				foreach(AreaMapPartsAnime anim in _aGimikAnime){
					if( anim != gimikAnime )
						aCull.Add( anim );
					else
						_eraseMapAnime( new ArrayList(){gimikAnime} );
				}
				_aGimikAnime = aCull;
				break;

			case GIMIK_ON:
				gimikAnime.visible(true);
				gimikAnime.stop();
				_step( PHASE_WAIT );
				break;
			case GIMIK_END:
				gimikAnime.visible(true);
				gimikAnime.end();
				_step( PHASE_WAIT );
				break;
		}
	}

	//--------------------------------------------------------------------------
	//	拠点を開く
	//--------------------------------------------------------------------------
	public void openSymbol( AreaSymbol symbol, DefaultCallback cbExit=null ){
		// bCall is false, so the end callback fires from _controlNewOpen once the symbol has
		// opened, not when the camera arrives.
		_aNewRoad = new ArrayList();
		_aNewRoad.Add( symbol );
		_moveSymbol( symbol, PHASE_NEWOPEN, false, cbExit );
	}

	//--------------------------------------------------------------------------
	//	指定拠点へ移動（画面中心へ拠点を移動）
	//--------------------------------------------------------------------------
	public void moveSymbol( AreaSymbol symbol, DefaultCallback cbExit=null ){
		// Ends in PHASE_WAIT and fires cbExit when the camera arrives.
		_moveSymbol( symbol, PHASE_WAIT, true, cbExit );
	}

	//--------------------------------------------------------------------------
	//	指定拠点へ移動 ---
	//--------------------------------------------------------------------------
	protected void _moveSymbol( AreaSymbol symbol, int phase, bool bCall, DefaultCallback cbExit=null ){
		_animeFrameNum = SELECT_CAMP_ANIME;
		_moveStart( phase, bCall, _look3d, symbol.m_orgPoint );
		// Replaces any pending callback, even with null. It is read only once control() finishes
		// the move, so storing it after _moveStart is enough.
		_cbExit = cbExit;
	}
	//--------------------------------------------------------------------------
	//	触っても大丈夫なパーツ
	//--------------------------------------------------------------------------
	public void addIgnoreDragMc( DisplayObject dispObj ){
		// Adding an object that is already present is ignored.
		foreach( DisplayObject disp in _aIgnoreDragMc ){
			if( disp == dispObj ){
				return;
			}
		}

		_aIgnoreDragMc.Add( dispObj );
	}

	//--------------------------------------------------------------------------
	//	触ってダメなパーツ
	//--------------------------------------------------------------------------
	public void delIgnoreDragMc( DisplayObject dispObj ){
		// Removes every occurrence by rebuilding the list.
		ArrayList	a = new ArrayList();
		foreach( DisplayObject disp in _aIgnoreDragMc ){
			if( disp != dispObj ){
				a.Add( disp );
			}
		}
		_aIgnoreDragMc = a;
	}

	//--------------------------------------------------------------------------
	//	座標へズームイン
	//--------------------------------------------------------------------------
	public void startZoomAnimeToPoint( Vector3 pt ){
		// The current look is saved in _prevLook so endZoomAnime can return there. Inertia is
		// zeroed so it cannot shift the look during the animation.
		_prevLook.Set( _look3d.x, _look3d.y, _look3d.z );
		_nextLook.Set( pt.x, pt.y, pt.z );
		_mouseMoveVec.Set(0f, 0f, 0f);
		_step( PHASE_ZOOM_IN );
	}

	//--------------------------------------------------------------------------
	//	拠点へズームイン
	//--------------------------------------------------------------------------
	public void startZoomAnimeToIcon( AreaIconBase icon ){
		_prevLook.Set( _look3d.x, _look3d.y, _look3d.z );
		_nextLook.Set( icon.m_orgPoint.x, icon.m_orgPoint.y, icon.m_orgPoint.z );
		_mouseMoveVec.Set(0f, 0f, 0f);
		_step( PHASE_ZOOM_IN );
	}

	//--------------------------------------------------------------------------
	//	移動してズームアウト
	//--------------------------------------------------------------------------
	public void endZoomAnime( bool bResumeLook=true ){
		// With bResumeLook the target is the look saved when zooming began; otherwise the camera
		// zooms out where it is. Either way the current look becomes the start, the target is
		// clamped to the map, and nothing starts unless the view is zoomed in.
		if( ! bResumeLook ) _prevLook.Set( _look3d.x, _look3d.y, _look3d.z );
		_nextLook.Set( _prevLook.x, _prevLook.y, _prevLook.z );
		//	ズームした瞬間の位置を設定
		_prevLook.Set( _look3d.x, _look3d.y, _look3d.z );
		_mouseMoveVec.Set(0f, 0f, 0f);
		_nextLook = limitMove( _nextLook );

		if( _bZoom ) _step( PHASE_ZOOM_OUT );
	}

	//--------------------------------------------------------------------------
	//	座標へ移動
	//--------------------------------------------------------------------------
	public void startMoveToPoint( Vector3 pt, DefaultCallback cbExit ){
		// Defaults to zoom factor 1 and SELECT_CAMP_ANIME frames.
		startMoveToPoint( pt, cbExit, 1f, SELECT_CAMP_ANIME );
	}
	public void startMoveToPoint( Vector3 pt, DefaultCallback cbExit, float zoom, int frame ){
		startMoveToPoint( pt, cbExit, zoom, frame, MOVE_TYPE_ADD );
	}
	/// <summary>
	/// zoom is the target for _defaultZoom, which multiplies _cameraDefault during the move. type
	/// picks the curve and applies to this move only.
	/// </summary>
	public void startMoveToPoint( Vector3 pt, DefaultCallback cbExit, float zoom, int frame, int type ){
		_animeFrameNum = frame;
		_animeMoveType = type;
		_nextZoom = zoom;
		_moveStart( PHASE_WAIT, true, _look3d, pt );
		_cbExit = cbExit;
	}

	//--------------------------------------------------------------------------
	//	拠点へ移動
	//--------------------------------------------------------------------------
	public void startMoveToIcon( AreaIconBase icon, DefaultCallback cbExit = null ){
		startMoveToIcon( icon, cbExit, 1f, SELECT_CAMP_ANIME );
	}
	public void startMoveToIcon( AreaIconBase icon, DefaultCallback cbExit, float zoom, int frame ){
		startMoveToIcon( icon, cbExit, zoom, frame, MOVE_TYPE_ADD );
	}
	public void startMoveToIcon( AreaIconBase icon, DefaultCallback cbExit, float zoom, int frame, int type ){
		_animeFrameNum = frame;
		_animeMoveType = type;
		_nextZoom = zoom;
		_moveStart( PHASE_WAIT, true, _look3d, icon.m_orgPoint );
		_cbExit = cbExit;
	}

	//--------------------------------------------------------------------------
	//	移動開始
	//--------------------------------------------------------------------------
	protected void _moveStart( int phase, bool bCall, Vector3? start=null, Vector3? end=null ){
		// start and end are optional: a null keeps the existing _prevLook or _nextLook, which
		// _stepZoomIn relies on when it turns into a plain move. Entering PHASE_MOVE runs
		// _stepMove, which reads _animeMoveType and _animeFrameNum, so callers set those first.
		_mouseMoveVec.Set(0f, 0f, 0f);
		if( start != null ){ var pos = (Vector3)start; _prevLook.Set( pos.x, pos.y, pos.z ); }
		if( end != null ){ var pos = (Vector3)end; _nextLook.Set( pos.x, pos.y, pos.z ); }
		_bFocusMoveEndCall	= bCall;
		_nextPhase			= phase;
		_step( PHASE_MOVE );
	}
	
	public MovieClip getSymbolNull( string name ){
		// Searches _aSymbolMc by clip name and returns null when none matches.
		foreach( MovieClip mc in _aSymbolMc ){
			if( mc.name == name ){
				return mc;
			}
		}
		return null;
	}

	public MovieClip getIconNullMc( string name ){
		return null;
	}

	public void addIcon( AreaIconBase icon ){
		// The icon is placed at its named map object before it joins the list that _cameraSet
		// updates and draws.
		icon.setup( MapManager.GetInstance().GetMapObjectPosition( icon.m_nullName ));
		_aIcon.Add( icon );
	}

	public void delIcon( AreaIconBase icon ){
		// Two icons match when they share the same icon clip. After a removal, the index and
		// length step back so the element that moved into that slot is checked next; this removes
		// every match.
		int		i2;
		int		ln = _aIcon.Count;
		for( i2 = 0; i2 < ln; ++i2 ){
			AreaIconBase _icon = (AreaIconBase)_aIcon[ i2 ];
			if( _icon.getIconMc() == icon.getIconMc() ){
				AScomp.splice( _aIcon, i2, 1, null );
 				_icon.release();
				--i2;
				--ln;
			}
		}
	}
	//--------------------------------------------------------------------------
	//	基本データ作成
	//--------------------------------------------------------------------------
	protected virtual void _createBaseData( Sprite mapSpr ){
		// The cart icon stops at its cartNull label. _cameraSet later inserts it into the base
		// camp icon.
		_carriageIconMc	= ResourceManager.getInstance().createResource( "CartIconMc", "UserInterface/CartIcon.swf" );
		ZnUtils.StopLabel( _carriageIconMc, "cartNull");

		_fieldMc		= new Sprite();
		_crowdMc		= new Sprite();

		_priority.getPriorityMc( PriorityAreaMap.PRIO_MAP ).addChild( _fieldMc );
	}

	//--------------------------------------------------------------------------
	//	マップサイズ設定
	//--------------------------------------------------------------------------
	protected void _calcMapSize(){
		// Bounds come from getBound in world space. _mapSize takes the x extent as width and the z
		// extent as height, and its x and y hold those same extents.
		Bounds pkConfRect = getBound();
		_mapSize		= new Rectangle();
		_mapSize.x		= pkConfRect.max.x - pkConfRect.min.x;
		_mapSize.y		= pkConfRect.max.z - pkConfRect.min.z;
		_mapSize.width	= pkConfRect.size.x;
		_mapSize.height	= pkConfRect.size.z;

		_mapBounds = pkConfRect;
	}

	public void changeLimit(string name){
	}


	public Color getBgMapColor(){
		return bgMapColor;
	}
	//--------------------------------------------------------------------------
	//	マップモデル作成
	//--------------------------------------------------------------------------
	protected virtual void _createMapModel( string res ){
		var areaName = ( (AreaMap)ProcessMain.getInstance().m_currentProcess ).m_areaNamePath;
		// Tries the area's prefab asset first and falls back to loading from Resources under the
		// same Map/ path.
		var go = ResourceManager.getInstance().createMapPrefabAsset("Map/"+areaName+".prefab", areaName+".prefab") as GameObject;
		if (go != null)
		{
			MapManager.GetInstance().LoadMapFromGameObject(go);
		}
		else
		{
			MapManager.GetInstance().LoadMapFromResources("Map/" + (( AreaMap ) ProcessMain.getInstance().m_currentProcess).m_areaNamePath);
		}
		MapManager.GetInstance().SetMapVisible(true);

		// 背景色指定
		var backColorMc = ResourceManager.getInstance().createResource("backColor", res).getChildByName("color") as MovieClip;
		bgMapColor  = new Color(backColorMc.colorTransform.colorOffset.r, backColorMc.colorTransform.colorOffset.g, backColorMc.colorTransform.colorOffset.b);
		MapManager.GetInstance().SetBackColor(bgMapColor);
	}

	//--------------------------------------------------------------------------
	//	拠点作成
	//--------------------------------------------------------------------------
	protected void _createSymbol( ArrayList aCampIcon ){
		// _aIcon becomes the caller's list itself. A type 0 icon whose id equals the user's base
		// id becomes _baseCampIcon, which carries the cart icon.
		_aIcon = aCampIcon;
		foreach( AreaIconBase icon in aCampIcon ){
			if( icon.m_iconType == 0 ){

				if( icon.m_id == ProfileSystem.m_profileUser.m_baseId ){
					_baseCampIcon = (AreaCamp)icon;
				}
			}

			icon.setup( MapManager.GetInstance().GetMapObjectPosition( icon.m_nullName));
			// m_baseVec is the screen projection of the icon's map object at creation time.
			icon.m_baseVec = calcIconPoint( icon );

		}
	}
	protected void _createRouteAnime(){
		// Creates one AreaRoadObject per road profile, each given the full camp profile list.
		ArrayList	a = new ArrayList();
		foreach( AreaRoadProfile profile in _areaProfile.m_aRoadCamp ){

			a.Add(
				new AreaRoadObject(
					profile,
					_areaProfile.m_aCamp
				)
			);
		}
		_aRoadObject	= a;
	}

	//--------------------------------------------------------------------------
	//	ソート
	//--------------------------------------------------------------------------
	protected void _sortIcon(){
		// For each slot, the entry that started there is compared by base clip y against each
		// later entry, and the two slots are swapped whenever the later y is smaller.
		int	i1, i2;
		int	ln = _aIcon.Count;
		AreaIconBase	icon1, icon2;
		for( i1 = 0; i1 < ln - 1; i1++ ){
			icon1 = (AreaIconBase)_aIcon[ i1 ];
			for( i2 = i1; i2 < ln; i2++ ){
				icon2 = (AreaIconBase)_aIcon[ i2 ];
				if( icon1.getIconBaseMc().y > icon2.getIconBaseMc().y ){
					object	temp = _aIcon[ i1 ];
					_aIcon[ i1 ] = _aIcon[ i2 ];
					_aIcon[ i2 ] = temp;
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	//	新しいルートを開く
	//--------------------------------------------------------------------------
	protected bool _openRoadId( ArrayList aIds ){
		// _aRoadAnime is rebuilt from the given ids and its first route becomes the focus, so at
		// least one id must match a road. If any id was given, one _controlNewRoad pass runs at
		// once, a sound effect plays and _bRoad is set.
		_aRoadAnime	= new ArrayList();
		bool	bExistMove = _setNewRoadId( aIds );
		_focusRoadAnime		= (AreaRoadObject)_aRoadAnime[ 0 ];
		if( bExistMove ){
			_controlNewRoad();
			AsSoundManager.getInstance().playSe( 40, 1f, 2, 0 );
			_bRoad	= true;
		}

		return _bRoad;
	}

	//--------------------------------------------------------------------------
	//	新しく街が表示される事になるルート取得
	//--------------------------------------------------------------------------
	public ArrayList getNewRoadIds( int campId ){
		// Returns an empty list when the camp itself is still NEW; otherwise it returns the ids of
		// connected camps flagged NEW. campId and every connected id must have a profile.
		ArrayList	a			= new ArrayList();
		AreaCampProfile	profile		= _getCampProfile( campId );
		if( ( profile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ) return a;
		foreach( AreaCampConnectProfile cprofile in profile.m_aConnect ){
			if( ( cprofile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ){
				AreaCampProfile cpSource	= _getCampProfile( cprofile.m_id );
				a.Add( cpSource.m_id );
			}
		}
		return a;
	}

	//--------------------------------------------------------------------------
	//	新しいルートにするIDをセットし、ルートのロード開始
	//--------------------------------------------------------------------------
	protected bool _setNewRoadId( ArrayList aRoadId ){
		// For each param, the matching road is opened toward the camp in its first m_aCamp entry
		// and added to _aRoadAnime once. The result is true whenever aRoadId is non-empty, whether
		// or not any road matched.
		bool	bExist = false;
		foreach( AreaRoiuteListParam param in aRoadId ){
			foreach( AreaRoadObject route in _aRoadObject ){
				if( route.m_id == param.m_id ){
					PlaceSpec	place = PlaceSpec.getSpecFromId( AScomp.toInt( param.m_aCamp[ 0 ] ) );
					route.open( _aIcon, place.baseId );
					if( AScomp.indexOf(_aRoadAnime, route ) == -1 ){
						_aRoadAnime.Add( route );
					}
					break;
				}
			}
			bExist = true;
		}
		return bExist;
	}

	//--------------------------------------------------------------------------
	//	ステップ移行
	//--------------------------------------------------------------------------
	protected void _step( int phase ){
		// A call for the current phase does nothing, so a phase's setup never reruns. Only EXEC
		// and DRAG have exit handlers; these turn input off, and _stepExec or _stepDrag turn it
		// back on.
		if( _phase != phase ){
			switch( _phase ){
				case PHASE_EXEC: _endExec(); break;
				case PHASE_DRAG: _endDrag(); break;
			}
			_phase = phase;
			switch( _phase ){
				case PHASE_EXEC: _stepExec(); break;
				case PHASE_NEWROAD: _stepNewRoad(); break;
				case PHASE_DRAG: _stepDrag(); break;
				case PHASE_ZOOM_IN: _stepZoomIn(); break;
				case PHASE_ZOOM_OUT: _stepZoomOut(); break;
				case PHASE_MOVE: _stepMove(); break;
				case PHASE_NEWOPEN: _stepNewOpen(); break;
				case PHASE_GIMIK_ANIME: _stepGimikAnime(); break;
			}
		}
	}

	//--------------------------------------------------------------------------
	//	コントロール
	//--------------------------------------------------------------------------
	public bool control(){
		// Called once per frame. The phase handler runs first, then inertia, pinch recovery and
		// camera placement; the result is always true.
		switch( _phase ){
			case PHASE_EXEC: _controlExec(); break;
			case PHASE_NEWROAD: _controlNewRoad(); break;
			case PHASE_DRAG: _controlDrag(); break;
			case PHASE_ZOOM_IN: _controlZoomIn(); break;
			case PHASE_ZOOM_OUT: _controlZoomOut(); break;
			case PHASE_MOVE: _controlMove(); break;
			case PHASE_NEWOPEN: _controlNewOpen(); break;
			case PHASE_GIMIK_ANIME: _controlGimikAnime(); break;
		}

		// Inertia decays by 0.8 each frame and applies only while not dragging. Example: x of 20
		// becomes 16 and moves _nextLook.x by 0.016. The look jumps straight to the clamped target
		// without the EXEC easing, and the vector is zeroed once |x|+|y|+|z| drops below 0.03.
		if( Mathf.Abs(_mouseMoveVec.x) + Mathf.Abs(_mouseMoveVec.y) + Mathf.Abs(_mouseMoveVec.z) < _INERTIAL_OFF_THRESHOLD ){
			_mouseMoveVec.Set(0f, 0f, 0f);
		}else{
			_mouseMoveVec.x = _mouseMoveVec.x*0.8f;
			_mouseMoveVec.y = _mouseMoveVec.y*0.8f;
			_mouseMoveVec.z = _mouseMoveVec.z*0.8f;
			if( ! _bDrag ){
				_nextLook.x += _mouseMoveVec.x/1000;
				_nextLook.y -= _mouseMoveVec.y/1000;
				_nextLook.z -= _mouseMoveVec.z/1000;
				_nextLook = limitMove( _nextLook );

				_look3d.x = _nextLook.x;
				_look3d.y = _nextLook.y;
				_look3d.z = _nextLook.z;
			}
		}

		// Pinch overshoot recovery runs before the camera is placed, so any change in length shows
		// this frame.
		_controlPinch();
		_cameraSet();

		return true;
	}
	//--------------------------------------------------------------------------
	//	カメラ位置設定
	//--------------------------------------------------------------------------
	protected void _cameraSet(){
		//--- 座標更新
		foreach( AreaIconBase icon in _aIcon ){
			// Icons update before the camera moves and are drawn afterwards with the new scale.
			icon.control();
		}

		if( _baseCampIcon != null ){
			// The cart icon is inserted at the child index of the base camp's CarriageNull clip on
			// every camera update.
			_baseCampIcon.getIconMc().addChildAt(
					_carriageIconMc,
					_baseCampIcon.getIconMc().getChildIndex(
						_baseCampIcon.getIconMc().getChildByName( "CarriageNull" )
					)
			);
		}

		// The camera sits above and behind the look point. With _zoom3d (0, 1, 0.9) and length
		// 2.5, it is 2.5 higher and 2.25 back along z.
		_camera3d.x = _look3d.x;
		_camera3d.z = _look3d.z - ( _zoom3d.z * _cameraLength );
		_camera3d.y = _look3d.y + ( _zoom3d.y * _cameraLength );

		// The look-at target is moved 0.12 forward in z from the look point.
		_tempCamera.Set( _look3d.x, _look3d.y, _look3d.z + 0.12f);
		MapManager.GetInstance().SetMapCameraPosition( _camera3d );
		MapManager.GetInstance().SetMapCameraLookAt(_tempCamera);

		_tempCamera.Set(_look3d.x + 1, _look3d.y, _look3d.z);
		Vector3 pt0 = ASutil.GetMainDriver().getScreenPoint( _look3d );
		Vector3 pt1 = ASutil.GetMainDriver().getScreenPoint( _tempCamera );
		// Example: if one x unit now spans 40 pixels, it spanned 20 at setup, and the screen is
		// twice the base width, the scale is 40 / 20 * 2 = 4.
		_screenScale = (pt1.magnitude - pt0.magnitude) / _lengthScale * (UnityEngine.Screen.width / Const.BaseResolution.x);

		foreach( AreaIconBase icon in _aIcon ){
			icon.draw( this, _screenScale );
		}
	}

	//--------------------------------------------------------------------------
	//	実行開始
	//--------------------------------------------------------------------------
	protected void _stepExec(){
		InputManager.getInstance().enableMouseCallback( this, true );
	}

	//--------------------------------------------------------------------------
	//	実行
	//--------------------------------------------------------------------------
	protected void _controlExec(){
		float	ACCEL_X;
		float	ACCEL_Z;

		// Each frame the look moves by the remaining gap divided by the divisor and snaps to the
		// target once the gap is under 0.1. Example: a gap of 5 on x with divisor 15 moves 0.333.
		if( _accelNextCount > 0 ){
			_accelNextCount -= ASutil.GetProgressFrame();
			ACCEL_X = Interpolate.GetF(ACCEL_DIV_COUNT, 0, ACCEL_DIV_X_MAX, ACCEL_DIV_X_MIN, 0, _accelNextCount );
			ACCEL_Z = Interpolate.GetF(ACCEL_DIV_COUNT, 0, ACCEL_DIV_Z_MAX, ACCEL_DIV_Z_MIN, 0, _accelNextCount );
		}
		else{
			ACCEL_X = ACCEL_DIV_X_MIN;
			ACCEL_Z = ACCEL_DIV_Z_MIN;
		}

		if( _look3d.x != _nextLook.x ){
			float	a	= _nextLook.x - _look3d.x;
			_look3d.x += ( a / ACCEL_X );
			if( AScomp.Abs( a ) < 0.1 ){
				_look3d.x = _nextLook.x;
			}
		}

		if( _look3d.z != _nextLook.z ){
			float	a	= _nextLook.z - _look3d.z;
			_look3d.z += ( a / ACCEL_Z );
			if( AScomp.Abs( a ) < 0.1 ){
				_look3d.z = _nextLook.z;
			}
		}

		// A press on an icon or button becomes a drag only when the cursor's length differs from
		// that of the press position by more than 8.
		if( _bMouseDownCheck == true ){
			AsPoint cursorPos = TargetCursor.getInstance().m_cursorPos;
			if( Mathf.Abs( cursorPos.length - _mouseDownPos.length ) > 8 ){
				_bMouseDownCheck = false;
				_step( PHASE_DRAG );
			}
		}
	}

	//--------------------------------------------------------------------------
	//	実行終了
	//--------------------------------------------------------------------------
	protected void _endExec(){
		InputManager.getInstance().enableMouseCallback( this, false );
	}

	//--------------------------------------------------------------------------
	//	新しいルート開始
	//--------------------------------------------------------------------------
	protected void _stepNewRoad(){
		// _openRoadId runs one _controlNewRoad pass, which may step to PHASE_WAIT while _count is
		// still stale. The phase is then set back directly, without _step, so no step or end
		// handler runs again.
		_openRoadId( _aNewRoad );
		_accelNum		= .5f;
		_count			= WAIT_FRAME;
		_phase			= PHASE_NEWROAD;
	}

	//--------------------------------------------------------------------------
	//	新しいルート
	//--------------------------------------------------------------------------
	protected void _controlNewRoad(){
		//--- アニメ処理
		_drawMapAnime( _aRoadAnime );

		//--- ２Ｄ車動作
		var deleteRoad = new ArrayList();
		// deleteRoad ends up holding only the routes still moving or animating: each route is
		// added, then popped again when it is neither.
		foreach( AreaRoadObject route in _aRoadAnime ){
			deleteRoad.Add(route);
			//--- ロード中
			if( route.m_bMoveAnime ){
				//--- 街の表示
				AreaCamp	camp = route.m_animeMoveIcon;
				// A NEW camp reached by a moving route is revealed through _cbCityMoved, which
				// also restarts the wait count.
				if( camp != null && camp.m_profile.m_condition == AreaSymbolProfile.CONDITION_NEW ) _cbCityMoved( camp );

				//--- 最初に開いたルートにピントを合わせる
				if( _bFocusRoadAnime ){
					_look3d.Set( _focusRoadAnime.m_dispTopPoint.x, _focusRoadAnime.m_dispTopPoint.y, _focusRoadAnime.m_dispTopPoint.z );
				}
			}
			else if( !route.m_bAnime ){
				AScomp.pop( deleteRoad );
			}
		}
		//--- 全部のルートが終了していたら、
		bool	isOpend = true;
		// Every city revealed during this opening must also finish opening.
		foreach( AreaSymbol icon in _aIconIn ){
			if( ! icon.isOpen() ){
				isOpend = false;
			}
		}
		// With no active route and every city open, WAIT_FRAME frames run down. The target is then
		// pinned to the current look so the EXEC easing does not pull back, and the profile's init
		// flag is cleared.
		if( deleteRoad.Count == 0 && isOpend ){
			_count -= ASutil.GetProgressFrame();
			if( _count <= 0 ){
				_nextLook.Set( _look3d.x, _look3d.y, _look3d.z );
				_step( PHASE_WAIT );
				_areaProfile.m_bInit	= false;
			}
		}
	}

	//--------------------------------------------------------------------------
	//	ドラッグ開始
	//--------------------------------------------------------------------------
	protected void _stepDrag(){
		_bDrag = true;
		// Buttons are reset and disabled for the whole drag; _endDrag re-enables them.
		ButtonManager.getInstance().reset();
		ButtonManager.getInstance().enable( false );

		InputManager.getInstance().enableMouseCallback( this, true );
		TargetCursor.getInstance().setCatch( true );

		_priority.getPriorityMc( PriorityAreaMap.PRIO_HELP ).addChild( _dragHelpMc );
	}

	//--------------------------------------------------------------------------
	//	ドラッグ
	//--------------------------------------------------------------------------
	protected void _controlDrag(){
		// The drag help clip follows the cursor; _cbMove moves the camera itself.
		AsPoint	c = TargetCursor.getInstance().m_cursorPos;
		_dragHelpMc.x = c.x;
		_dragHelpMc.y = c.y;
	}

	//--------------------------------------------------------------------------
	//	ドラッグ終了
	//--------------------------------------------------------------------------
	protected void _endDrag(){
		_bDrag = false;
		ButtonManager.getInstance().enable( true );

		InputManager.getInstance().enableMouseCallback( this, false );
		TargetCursor.getInstance().setCatch( false );
		if( _dragHelpMc.parent != null )
			_dragHelpMc.parent.removeChild( _dragHelpMc );
	}

	//--------------------------------------------------------------------------
	//	ズームイン開始
	//--------------------------------------------------------------------------
	protected void _stepZoomIn(){
		// The first zoom-in sets _bZoom and starts the count. When already zoomed, it becomes a
		// plain move to the caller's _nextLook that ends in PHASE_WAIT.
		if( ! _bZoom ){
			_bZoom = true;
			_count = SELECT_CAMP_ANIME;
		}
		else{
			_moveStart( PHASE_WAIT, false );
		}
	}

	//--------------------------------------------------------------------------
	//	ズームイン
	//--------------------------------------------------------------------------
	protected void _controlZoomIn(){
		// Look, camera tilt and length all follow the same count over SELECT_CAMP_ANIME frames.
		// The look goes from _prevLook to _nextLook, the tilt from (1, 0.9) to _zoomInScale, and
		// the length from _cameraDefault to 1.25; each last-but-one argument is a quarter of the
		// span.
		if( _count > 0 ){
			_count -= ASutil.GetProgressFrame();
			_look3d.x			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.x, _nextLook.x, ( _nextLook.x - _prevLook.x ) / 4f, _count );
			_look3d.z			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.z, _nextLook.z, ( _nextLook.z - _prevLook.z ) / 4f, _count );
			float	centerY			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, 1f, _zoomInScale.y, ( _zoomInScale.y - 1f ) / 4f, _count );
			float	centerZ			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, 0.9f, _zoomInScale.z, ( _zoomInScale.z - 0.9f ) / 4f, _count );
			float	cameraZoom	    = Interpolate.GetF( SELECT_CAMP_ANIME, 0, _cameraDefault, 1.25f, ( 1.25f - _cameraDefault ) / 4f, _count );
			calcCameraZoom( centerY, centerZ, cameraZoom );
		}
		else{
			_step( PHASE_WAIT );
		}
	}

	//--------------------------------------------------------------------------
	//	ズームアウト開始
	//--------------------------------------------------------------------------
	protected void _stepZoomOut(){
		_count			= SELECT_CAMP_ANIME;
	}

	//--------------------------------------------------------------------------
	//	ズームアウト実行
	//--------------------------------------------------------------------------
	protected void _controlZoomOut(){
		// Mirrors the zoom-in with start and end swapped; _bZoom clears only when the count runs
		// out.
		if( _count > 0 ){
			_count -= ASutil.GetProgressFrame();
			_look3d.x			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.x, _nextLook.x, ( _prevLook.x - _nextLook.x ) / 4f, _count );
			_look3d.z			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.z, _nextLook.z, ( _prevLook.z - _nextLook.z ) / 4f, _count );
			float	centerY			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _zoomInScale.y, 1f, -( 1f - _zoomInScale.y ) / 4f, _count );
			float	centerZ			= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _zoomInScale.z, 0.9f, -( 0.9f - _zoomInScale.z ) / 4f, _count );
			float	cameraZoom	    = Interpolate.GetF( SELECT_CAMP_ANIME, 0, 1.25f, _cameraDefault, -( _cameraDefault - 1.25f ) / 4f, _count );
			calcCameraZoom( centerY, centerZ, cameraZoom );
		}
		else{
			_bZoom = false;
			_step( PHASE_WAIT );
		}
	}

	//--------------------------------------------------------------------------
	//	移動
	//--------------------------------------------------------------------------
	protected void _stepMove(){
		// Computes the curve term passed to _controlMove. Example: prev.x 0 and next.x 8 give -2
		// for ADD, 2 for SUB and 0 for LINER. The type then resets to ADD so the next move does
		// not inherit it.
		switch( _animeMoveType ){
			case MOVE_TYPE_LINER:   _linearLook = Vector3.zero; break;
			case MOVE_TYPE_ADD:
				_linearLook.x = ( _prevLook.x - _nextLook.x ) / 4f;
				_linearLook.z = ( _prevLook.z - _nextLook.z ) / 4f;
				break;
			case MOVE_TYPE_SUB:
				// SUB uses the negated ADD terms for x and z.
				_linearLook.x = -( _prevLook.x - _nextLook.x ) / 4f;
				_linearLook.z = -( _prevLook.z - _nextLook.z ) / 4f;
			break;
		}
		// _prevZoom starts from the current _defaultZoom, so zoom animates only when the caller
		// set a different _nextZoom.
		_prevZoom = _defaultZoom;
		_count		= _animeFrameNum;
		_animeMoveType = MOVE_TYPE_ADD;
	}

	//--------------------------------------------------------------------------
	//	移動
	//--------------------------------------------------------------------------
	protected void _controlMove(){
		if( _count > 0 ){
			_count -= ASutil.GetProgressFrame();
			_look3d.x = Interpolate.GetF( _animeFrameNum, 0, _prevLook.x, _nextLook.x, _linearLook.x, _count );
			_look3d.z = Interpolate.GetF( _animeFrameNum, 0, _prevLook.z, _nextLook.z, _linearLook.z, _count );
			// When zoom changes, the camera length becomes _cameraDefault times the animated
			// factor while the current tilt is kept.
			if (_prevZoom != _nextZoom) {
				_defaultZoom = Interpolate.GetF( _animeFrameNum, 0, _prevZoom, _nextZoom, 0, _count );
				calcCameraZoom( _zoom3d.y, _zoom3d.z, _cameraDefault * _defaultZoom );
			}
		}
		else{
			// The frame count resets before stepping, so the next move gets the default length
			// unless it sets its own. The callback fires after the step, so it sees the new phase.
			_animeFrameNum = SELECT_CAMP_ANIME;
			_step( _nextPhase );
			//--- 終了コールバック
			if( _bFocusMoveEndCall ) _exitCallback();
		}
	}

	//--------------------------------------------------------------------------
	//	新しい拠点
	//--------------------------------------------------------------------------
	protected void _stepNewOpen(){
		// _aNewRoad holds AreaSymbol objects here, set by openSymbol.
		foreach( AreaSymbol symbol in _aNewRoad )
			symbol.open();
	}
	protected void _controlNewOpen(){
		// Waits until every symbol reports open, then returns to PHASE_WAIT and fires the pending
		// callback.
		bool	bOpen = true;
		foreach( AreaSymbol symbol in _aNewRoad )
			if( ! symbol.isOpen() )	bOpen = false;

		if( bOpen ){
			_step( PHASE_WAIT );
			_exitCallback();
		}
	}

	//--------------------------------------------------------------------------
	//	終了コールバック
	//--------------------------------------------------------------------------
	protected void _exitCallback(){
		// The callback is cleared before it runs, so a callback that starts another move can
		// install its own cbExit without losing it.
		DefaultCallback	cb = _cbExit;
		_cbExit = null;
		if( cb != null ) cb();
	}

	//--------------------------------------------------------------------------
	//	ギミック処理
	//--------------------------------------------------------------------------
	protected void _stepGimikAnime(){
		// Starts every gimmick in the list, not only the one just requested.
		foreach( AreaMapGimikAnime anime in _aGimikAnime ){
			anime.start();
		}
	}
	protected void _controlGimikAnime(){
		// Stays in this phase until every gimmick reports isEnd.
		_drawMapAnime( new ArrayList() );
		foreach( AreaMapGimikAnime anime in _aGimikAnime ){
			if( ! anime.isEnd() )	return;
		}
		_step( PHASE_WAIT );
	}

	//--------------------------------------------------------------------------
	//	ルート開始時のプロフィール更新
	//--------------------------------------------------------------------------
	protected void _changedRouteProfile( AreaRoadObject route ){
		// For each camp on the route that is still NEW, only its VISIBLE bit is kept, and a result
		// equal to HIDE becomes CLOSE. That camp's connections that lie on the route and are NEW
		// become CLOSE.
		foreach( AreaCampProfile profile in _areaProfile.m_aCamp ){
			//--- ルートIDからの接続都市チェック
			if( route.isID( profile.m_id ) ){
				if( ( profile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ){
					profile.m_condition &= AreaSymbolProfile.CONDITION_VISIBLE;
					if( profile.m_condition == AreaSymbolProfile.CONDITION_HIDE ) profile.m_condition = AreaSymbolProfile.CONDITION_CLOSE;
				}
				//--- 都市IDからの接続都市チェック
				foreach( AreaCampConnectProfile cprofile in profile.m_aConnect ){
					if( route.isID( cprofile.m_id ) ){
						if( ( cprofile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ) cprofile.m_condition = AreaSymbolProfile.CONDITION_CLOSE;
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	//	都市が作られた時のプロフィール更新
	//--------------------------------------------------------------------------
	protected void _changeIconProfile( int id, int type ){
		// Applies the same condition rule as _changedRouteProfile to one camp or dungeon by id;
		// other types are ignored.
		if( type == AreaIconBase.TYPE_CAMP ){
			foreach( AreaCampProfile profile in _areaProfile.m_aCamp ){
				if( id == profile.m_id && ( profile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ){
					profile.m_condition &= AreaSymbolProfile.CONDITION_VISIBLE;
					if( profile.m_condition == AreaSymbolProfile.CONDITION_HIDE )
						profile.m_condition = AreaSymbolProfile.CONDITION_CLOSE;
				}
			}
		}else if( type == AreaIconBase.TYPE_DUNGEON ){
			foreach( AreaDungeonProfile profile in _areaProfile.m_aDungeon ){
				if( id == profile.m_id && ( profile.m_condition & AreaSymbolProfile.CONDITION_NEW ) != 0 ){
					profile.m_condition &= AreaSymbolProfile.CONDITION_VISIBLE;
					if( profile.m_condition == AreaSymbolProfile.CONDITION_HIDE )
						profile.m_condition = AreaSymbolProfile.CONDITION_CLOSE;
				}
			}
		}
	}

	//--------------------------------------------------------------------------
	//
	//--------------------------------------------------------------------------
	protected void _cbCityMoved( AreaCamp camp ){
		//--- 都市が認識された時
		if( ( camp.m_profile.m_condition & AreaSymbolProfile.CONDITION_VISIBLE ) == 0 ){
			// Only a camp without the VISIBLE bit is opened, placed on the symbol layer and
			// tracked in _aIconIn. Icons are reordered and the wait count restarts either way.
			camp.open();
			_priority.getPriorityMc( PriorityAreaMap.PRIO_SYMBOL ).addChild( camp.getIconBaseMc() );
			_aIconIn.Add( camp );
		}
		_sortIcon();
		_count = WAIT_FRAME;
	}

	//--------------------------------------------------------------------------
	//	カメラズームイン
	//--------------------------------------------------------------------------
	public void calcCameraZoom( float zoomY, float zoomZ, float cameraZoom ){
		// Only stores the values; _cameraSet applies them on its next run.
		_zoom3d.y		= zoomY;
		_zoom3d.z		= zoomZ;
		_cameraLength	= cameraZoom;
	}

	//--------------------------------------------------------------------------
	//	自動カメラ移動
	//--------------------------------------------------------------------------
	protected void _autoMoveLook(){
		// While _bAutoMove is set, eases the look from _prevLook to _nextLook over
		// SELECT_CAMP_ANIME frames, then clears the flag.
		if( _bAutoMove ){
			if( _count > 0 ){
				_count -= ASutil.GetProgressFrame();
				_look3d.x	= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.x, _nextLook.x, ( _prevLook.x - _nextLook.x ) / 4f, _count );
				_look3d.z	= Interpolate.GetF( SELECT_CAMP_ANIME, 0, _prevLook.z, _nextLook.z, ( _prevLook.z - _nextLook.z ) / 4f, _count );
			}
			else{
				_bAutoMove	= false;
			}
		}
	}

	//--------------------------------------------------------------------------
	//	都市プロフィール取得
	//--------------------------------------------------------------------------
	protected AreaCampProfile _getCampProfile( int id ){
		// Linear search; returns null when no camp has the id.
		foreach( AreaCampProfile profile in _areaProfile.m_aCamp ){
			if( profile.m_id == id ) return profile;
		}
		return null;
	}

	//--------------------------------------------------------------------------
	//	接続プロフィール取得
	//--------------------------------------------------------------------------
	protected AreaCampConnectProfile _getConnectProfile( int id, ArrayList aConnect ){
		foreach( AreaCampConnectProfile profile in aConnect ){
			if( profile.m_id == id ) return profile;
		}
		return null;
	}

	protected void _controlPinch(){

		// Runs only after the fingers lift. A pinch beyond either limit eases back to that limit,
		// and the lower limit is checked first.
		if( ! InputManager.getInstance().m_bPinch ){
			if( _cameraPinch < _pinchZoomLength ){
				_reversePinch( _pinchZoomLength ); return;
			}
			if( _cameraPinch > _pinchZoomLengthMax ){
				_reversePinch( _pinchZoomLengthMax ); return;
			}
		}
	}

	private int _pinchReverse = 0;
	protected void _reversePinch( float reverse ){
		// The countdown starts at CAMERA_OVER_RET_FRAME on the first recovery frame. _cbPinch
		// zeroes it, so each new release starts over.
		if( _pinchReverse == 0 ) _pinchReverse = AreaMapFieldConfig.CAMERA_OVER_RET_FRAME;
		_pinchReverse -= ASutil.GetProgressFrame();
		_cameraPinch   = Interpolate.GetF( AreaMapFieldConfig.CAMERA_OVER_RET_FRAME, 0, _cameraPinch, reverse, 0, _pinchReverse );
		_updatePinch();
	}

	protected bool _cbPinch( CEvent cevent ){
		var mouseEvent = cevent as MouseEvent;

		// A pinch first ends any drag through _cbMouseUp. Example: a pinch of 50 lowers
		// _cameraPinch by 0.5.
		_cbMouseUp( cevent );

		_pinchReverse = 0;
		_cameraPinch -= mouseEvent.pinch / 100f;
		_updatePinch();
		return true;
	}

	protected void _updatePinch() {
		// Inside the limits _cameraPinch is used as is. Beyond them, _cameraLength takes a damped
		// value from Interpolate.GetF between the limit and its overshoot bound, keyed by the
		// pinch in hundredths. _cameraDefault follows, so later zoom and move animations start
		// from the pinched length.
		var frame = (int)( _cameraPinch * 100 );
		if( _cameraPinch < _pinchZoomLength ){
			_cameraLength = Interpolate.GetF( 1024 + (int)_pinchZoomLength*100, 0,
				_pinchZoomLength,
				_pinchOverLengthMin,
				( _pinchOverLengthMin - _pinchZoomLength ) * 0.25f,
				frame + 1024
			);
		} else if( _cameraPinch > _pinchZoomLengthMax ){
			_cameraLength = Interpolate.GetF( 0, 1024,
				_pinchZoomLengthMax,
				_pinchOverLengthMax,
				( _pinchOverLengthMax - _pinchZoomLengthMax ) * 0.25f,
				frame - (int)_pinchZoomLengthMax * 100
			);
		} else {
			_cameraLength = _cameraPinch;
		}

		_cameraDefault = _cameraLength;
	}

	//--------------------------------------------------------------------------
	//	マウス移動
	//--------------------------------------------------------------------------
	protected	int		_debugnum;
	protected bool _cbMove( CEvent cevent ){
		MouseEvent me = (MouseEvent)cevent;

		// Deltas are previous minus current, so dragging right gives a negative dX.
		float	dX	= _mouse.x - me.stageX;
		float	dY	= _mouse.y - me.stageY;

		if( _bDrag ){
			// Steps of 10 pixels or more are averaged into the inertia vector: a previous value of
			// 10 and a dX of 30 give 20.
			if( AScomp.Abs( dX ) >= _INERTIAL_ON_THRESHOLD ){
				_mouseMoveVec.x = ( _mouseMoveVec.x + dX ) / 2f;
			}
			if( AScomp.Abs( dY ) >= _INERTIAL_ON_THRESHOLD ){
				_mouseMoveVec.z = ( _mouseMoveVec.z + dY ) / 2f;
			}

			MapManager mapMgr = MapManager.GetInstance();
			// The look point is projected to screen, shifted by the drag delta scaled from a 1024
			// by 576 base to the real screen and by the stage scale, then projected back and
			// clamped. Example: on a 2048-wide screen with stage scale 1, a dX of 10 shifts the
			// center 20 pixels.
			Vector3 mcCenter = mapMgr.MapWorldToScreenPoint(_look3d);

			var scaleX = Convert.ToSingle(UnityEngine.Screen.width) / Convert.ToSingle(1024);
			var scaleY = Convert.ToSingle(UnityEngine.Screen.height) / Convert.ToSingle(576);
			var stageScale = ASutil.GetMainDriver().StageScale;

			mcCenter.x += dX * scaleX * stageScale;
			mcCenter.y -= dY * scaleY * stageScale;

			_nextLook = mapMgr.ScreenToMapWorldPoint(mcCenter);
			_nextLook	= limitMove( _nextLook );

			_look3d.x = _nextLook.x + 0.00001f /* 強制的に値更新する用 */;
			_look3d.z = _nextLook.z + 0.00001f /* 強制的に値更新する用 */;
		}

		// _nMoveCount records that the pointer moved, which makes _cbClickIcon refuse clicks.
		if( dX + dY > 2 ) _nMoveCount = 2;

		_mouse.x	= me.stageX;
		_mouse.y	= me.stageY;

		// Restarts the _controlExec easing countdown once, when _bAccelNext is set.
		if( _bAccelNext ){
			_accelNextCount = ACCEL_DIV_COUNT;
			_bAccelNext = false;
		}
		return false;
	}

	public Vector3 limitMove( Vector3 pt ){
		// Clamps each axis to the map bounds. Example: with x bounds from -5 to 5, an x of 7
		// becomes 5.
		pt.x = Mathf.Max(_mapBounds.min.x, Mathf.Min(_mapBounds.max.x, pt.x));
		pt.y = Mathf.Max(_mapBounds.min.y, Mathf.Min(_mapBounds.max.y, pt.y));
		pt.z = Mathf.Max(_mapBounds.min.z, Mathf.Min(_mapBounds.max.z, pt.z));

		return pt;
	}

	//--------------------------------------------------------------------------
	//	マウスダウン
	//--------------------------------------------------------------------------
	protected bool _cbMouseDown( CEvent cevent ){
		MouseEvent me = (MouseEvent)cevent;

		//--- 距離やタイミングによるクリックチェック用Point
		_mouse.x	= me.stageX;
		_mouse.y	= me.stageY;

		// A press on an icon, an ignored object or a button does not start a drag at once;
		// _controlExec decides later from cursor travel. Any other press starts dragging
		// immediately.
		if( _isIgnoreTouch( _mouse ) ){
			_mouseDownPos = TargetCursor.getInstance().m_cursorPos;
			_bMouseDownCheck = true;
			return false;
		}

		_step( PHASE_DRAG );
		return true;
	}

	//--------------------------------------------------------------------------
	//	マウスアップ
	//--------------------------------------------------------------------------
	protected bool _cbMouseUp( CEvent me ){
		// A release during a drag returns to EXEC; otherwise it cancels any pending press check.
		if( _phase == PHASE_DRAG ){
			_step( PHASE_EXEC );
			return true;
		}
		_bMouseDownCheck = false;
		return false;
	}

	//--------------------------------------------------------------------------
	//	カメラの移動が終わった時、
	//--------------------------------------------------------------------------
	protected void _cbFieldCameraMoveEnd(){
		// Resumes EXEC and re-enables general input once the camera has arrived.
		start();
		InputManager.getInstance().inputEnable( true, 0 );
	}

	protected bool _cbClickIcon( AreaSymbol symbol ){
		// Clicks are accepted only while no pointer movement is recorded.
		if( _nMoveCount == 0 ){
			return true;
		}
		return false;
	}

	//--------------------------------------------------------------------------
	//	触っても平気なアイコンかどうか
	//--------------------------------------------------------------------------
	protected bool _isIgnoreTouch( AsPoint pt ){
		// Icons are checked first, then registered objects, then any button at that point.
		foreach( AreaIconBase icon in _aIcon ){
			if( icon.isMouseTouch( pt ) ) return true;
		}
		foreach( DisplayObject disp in _aIgnoreDragMc ){
			if( AScomp.hitTestPoint( disp, pt.x, pt.y ) ) return true;
		}
		return ButtonManager.getInstance().isButton( pt.x, pt.y );
	}

	//--------------------------------------------------------------------------
	//	アイコン特定
	//--------------------------------------------------------------------------
	protected AreaSymbol _getAreaSymbolAsIdType( int id, int type ){
		// Considers only icons flagged as symbols and returns null when no id and type pair
		// matches.
		foreach( AreaIconBase icon in _aIcon ){
			if( icon.m_bSymbolType ){
				AreaSymbol symbol = (AreaSymbol)icon;
				if( symbol.m_id == id && symbol.m_iconType == type ) return symbol;
			}
		}
		return null;
	}

	//--------------------------------------------------------------------------
	//	接続ルート取得
	//--------------------------------------------------------------------------
	protected ArrayList _getRouteIds( GameObject obj ){
		// Looks up the road entry by the GameObject's name and returns its camp id list as is.
		var findRoad = _areaProfile.getRoadData(obj.name);

		var ids = findRoad.m_aCampId;
		return ids;
	}

	//--------------------------------------------------------------------------
	//	状態アニメ
	//--------------------------------------------------------------------------
	protected void _controlAnime(){
	}

	protected void _drawMapAnime( ArrayList aAnime ){
		ArrayList aGimmick = (ArrayList)_aDrawMapAnime.Clone();
		aGimmick.AddRange( _aGimikAnime );

		// Each route in the given list is advanced one step.
		foreach( AreaRoadObject route in aAnime ){
			route.control();
		}
	}
	protected void _eraseMapAnime( ArrayList aAnime ){
		foreach( AreaMapPartsAnime anim in aAnime ){
			anim.visible(false);
		}
	}

	public Vector3 calcIconPoint( AreaIconBase icon ){
		// Screen position of the icon's named map object; calcReverseIconPoint maps a screen point
		// back to the map.
		return MapManager.GetInstance().GetMapObjectScreenPoint(icon.m_nullName);
	}
	public Vector3 calcReverseIconPoint( Vector3 pt ){
		return MapManager.GetInstance().ScreenToMapWorldPoint(pt);
	}

	public void initLookPoint(){
		_cameraSet();
	}

	public MovieClip getRouteInstance( ArrayList aId ){
		return null;
	}

	public Vector3 getLocalLookPoint(){
		// Normalizes the look point to 0..1 per axis inside the map bounds: a look at min.x plus
		// half of size.x gives x = 0.5. An axis of zero size yields an infinite or NaN value.
		return new Vector3{
			x = ( _look3d.x - _mapBounds.min.x ) / _mapBounds.size.x,
			y = ( _look3d.y - _mapBounds.min.y ) / _mapBounds.size.y,
			z = ( _look3d.z - _mapBounds.min.z ) / _mapBounds.size.z,
		};
	}

	public Vector3 getLocalIconPoint( string name ){
		// Applies the same normalization to a named map object's position.
		var pt = MapManager.GetInstance().GetMapObjectPosition(name);

		return new Vector3{
			x = ( pt.x - _mapBounds.min.x ) / _mapBounds.size.x,
			y = ( pt.y - _mapBounds.min.y ) / _mapBounds.size.y,
			z = ( pt.z - _mapBounds.min.z ) / _mapBounds.size.z,
		};
	}

	/// <summary>
	/// Scratch vector that _cameraSet reuses for the look-at target and for the one-unit probe.
	/// </summary>
	private Vector3 _tempCamera = new Vector3();
	private Bounds getBound()
	{
		// When limitA or limitB exists under limitMc, the bounds are grown to enclose whichever
		// were found; otherwise the whole map's bounding box is used.
		bool ret = false;
		Vector3 p0;
	Vector3 p1;
		Bounds boundme;
		p0 = p1 = new Vector3();
		boundme = new Bounds();

		string baseResName	= ( (AreaMap)ProcessMain.getInstance().m_currentProcess ).m_areaNamePath;
		string resname0 = baseResName + ".limitMc.limitA";
		string resname1 = baseResName + ".limitMc.limitB";

		var bound = MapManager.GetInstance().GetMapBoundingBox();

		if (MapManager.GetInstance().HasMapObject(resname0))
		{
			p0 = MapManager.GetInstance().GetMapObjectPosition(resname0);
			boundme.Encapsulate(p0);
			ret = true;
		}
		if (MapManager.GetInstance().HasMapObject(resname1))
		{
			p1 = MapManager.GetInstance().GetMapObjectPosition(resname1);
			boundme.Encapsulate(p1);
			ret = true;
		}

		if(ret) {
			DebugUtil.printf("#use new Bound");
			return boundme;
		}

		return bound;
	}

}
