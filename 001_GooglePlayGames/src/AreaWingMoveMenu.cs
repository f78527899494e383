/*
 * Shows a travel menu: a scrollable list of camps the player can travel to, two alternating area
 * minimaps, an area (group) picker and a decide button. The owner calls control() every frame
 * until isDone() is true, then reads m_selectedAreaCamp, which stays null if the menu was closed
 * with the back button. A phase machine moves through resource loading, opening, idle, area picker
 * open/idle/close, closing and destroy. Each _step runs a one-time setup, and the matching
 * _control polls an animation label or load state to advance. Camps are grouped by world and area
 * in RulaCampListController, and the group chosen there decides what the list and minimaps show.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// Owns its display clips, buttons, minimaps and scroll menus; release() detaches and frees them
/// all, and _stepDestroy calls it automatically.
/// </summary>
public class AreaWingMoveMenu
{
	private const int _PHASE_NONE = 1;
	private const int _PHASE_RESOURCE_LOADING = 2;
	private const int _PHASE_IN = 3;
	private const int _PHASE_IDLE = 4;
	private const int _PHASE_OUT = 5;
	private const int _PHASE_DESTROY = 6;
	private const int _PHASE_AREA_IN = 7;
	private const int _PHASE_AREA_OUT = 8;
	private const int _PHASE_AREA_IDLE = 9;
	
	private static string _SWF_FILE_NAME = "UI_rulaList.swf";
	
	private const int _LIST_NUM = 12;
	private const int _TAB_NUM = 8;
	
	private DisplayObjectContainer 	_parent;
	private MovieClip 				_baseMc;
	private MovieClip 				_areaMc;
	private ArrayList 				_aSystemButton;
	private ButtonBase 				_decideBtn;
	
	private static int 				_MINIMAP_A = 0;
	private static int 				_MINIMAP_B = 1;
	private MovieClip 				_mapMc;
	private MiniAreaMap 			_miniMapA;
	private MiniAreaMap 			_miniMapB;
	private ScrollWingMoveMenu 		_scrollMenu;
	private ScrollWingMoveMenu 		_scrollAreaMenu;
	
	/// <summary>
	/// Current phase key; it must always be a key of both dictionaries below, because control() and
	/// _step index them directly.
	/// </summary>
	private int 					_phase = _PHASE_NONE;
	/// <summary>
	/// Per-frame handler for each phase, run by control(); the entry for the phase in _aPhaseSteps
	/// below runs once on entering it.
	/// </summary>
	private Dictionary<int, ZnCallback.DefaultCallback>		_aPhaseControls = new Dictionary<int,ZnCallback.DefaultCallback>();
	private Dictionary<int, ZnCallback.DefaultCallback>		_aPhaseSteps = new Dictionary<int,ZnCallback.DefaultCallback>();
	/// <summary>
	/// Which of the two minimaps is on screen; _dispMinimap flips it whenever the target place lies
	/// in another world/area than the shown map.
	/// </summary>
	private int						_dispNum = _MINIMAP_A;
	private RulaCampListController	_rulaCatalog = new RulaCampListController();
	/// <summary>
	/// The camp currently chosen in the list or on the map; null means nothing is chosen, and the
	/// decide button is disabled then.
	/// </summary>
	private AreaCampListParam		_selectedAreaCamp;
	private AndroidBackKey			_backkey;
	
	/// <summary>
	/// Read by the owner after isDone(); cbCloseButton clears it, so a non-null value means the
	/// player confirmed with the decide button.
	/// </summary>
	public AreaCampListParam m_selectedAreaCamp { get { return _selectedAreaCamp; } }
	
	/// <summary>
	/// Both dictionaries are filled before the first _step, because _step looks the new phase up at
	/// once; loading starts here, so construction alone begins the menu.
	/// </summary>
	public AreaWingMoveMenu(DisplayObjectContainer parent, string resourceFileName)
	{
		_parent = parent;
		
		_aPhaseControls[_PHASE_NONE] = _controlNone;
		_aPhaseControls[_PHASE_RESOURCE_LOADING] = _controlResourceDownload;
		_aPhaseControls[_PHASE_IN] = _controlIn;
		_aPhaseControls[_PHASE_IDLE] = _controlIdle;
		_aPhaseControls[_PHASE_OUT] = _controlOut;
		_aPhaseControls[_PHASE_DESTROY] = _controlDestroy;
		_aPhaseControls[_PHASE_AREA_IN] = _controlAreaIn;
		_aPhaseControls[_PHASE_AREA_OUT] = _controlAreaOut;
		_aPhaseControls[_PHASE_AREA_IDLE] = _controlAreaIdle;
		
		_aPhaseSteps[_PHASE_NONE] = _stepNone;
		_aPhaseSteps[_PHASE_RESOURCE_LOADING] = _stepResourceDownload;
		_aPhaseSteps[_PHASE_IN] = _stepIn;
		_aPhaseSteps[_PHASE_IDLE] = _stepIdle;
		_aPhaseSteps[_PHASE_OUT] = _stepOut;
		_aPhaseSteps[_PHASE_DESTROY] = _stepDestroy;
		_aPhaseSteps[_PHASE_AREA_IN] = _stepAreaIn;
		_aPhaseSteps[_PHASE_AREA_OUT] = _stepAreaOut;
		_aPhaseSteps[_PHASE_AREA_IDLE] = _stepAreaIdle;
		
		_step(_PHASE_RESOURCE_LOADING);
	}
	
	/// <summary>
	/// Releases in dependency order: input and back-key hooks first so no callback fires into
	/// half-freed state, then buttons, minimaps, clips and scroll menus. The dictionaries are
	/// nulled last, so control() must not be called again after isDone() turns true.
	/// </summary>
	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);
		if(_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		
		if(_aSystemButton != null)
		{
			if(_aSystemButton.Count > 0)
			{
				foreach (ButtonBase btn in _aSystemButton)
				{
					ButtonManager.getInstance().delButton(btn, true);
				}
			}
		}
		_aSystemButton = null;
		
		if(_decideBtn != null)
		{
			ButtonManager.getInstance().delButton( _decideBtn, true );
		}
		_decideBtn = null;
		
		if(_miniMapA != null)
		{
			_miniMapA.release();
			_miniMapA = null;
		}
		
		if(_miniMapB != null)
		{
			_miniMapB.release();
			_miniMapB = null;
		}
		
		// Clip references are only cleared when the clip is still attached; a detached clip keeps
		// its reference.
		if(_mapMc != null && _mapMc.parent != null)
		{
			_mapMc.parent.removeChild(_mapMc);
			_mapMc = null;
		}
		
		if(_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
			_baseMc = null;
		}
		
		if(_areaMc != null && _areaMc.parent != null)
		{
			_areaMc.parent.removeChild(_areaMc);
			_areaMc = null;
		}
		
		if(_scrollMenu != null)
		{
			_scrollMenu.release();
			_scrollMenu = null;
		}
		
		if(_scrollAreaMenu != null)
		{
			_scrollAreaMenu.release();
			_scrollAreaMenu = null;
		}
		
		_aPhaseControls = null;
		_aPhaseSteps = null;
		
		_parent = null;
	}

	/// <summary>
	/// Runs the current phase handler, then always drives the main scroll list, whatever the phase;
	/// the area list is only driven from _controlAreaIdle.
	/// </summary>
	public bool control()
	{
		if (_aPhaseControls[_phase] != null)
		{
			_aPhaseControls[_phase]();
		}
		
		if(_scrollMenu != null)
		{
			_scrollMenu.control();
		}
		return true;
	}
	
	public bool isDone()
	{
		return (_PHASE_DESTROY == _phase);
	}
	
//────────────────────────────────────────────────────────────────────
// Base Section
//────────────────────────────────────────────────────────────────────
	private void _stepNone()
	{
		
	}
	
	private void _controlNone() {}

	/// <summary>
	/// Disables every button while loading; _stepIdle turns them back on once the opening animation
	/// reaches "stay".
	/// </summary>
	private void _stepResourceDownload()
	{
		ButtonManager.getInstance().enable(false);
		ResourceManager.getInstance().load("main/" + _SWF_FILE_NAME);
		ResourceManager.getInstance().load("map/miniAreaMap/w01_minimap.swf");
	}
	/// <summary>
	/// Polled every frame; advances to the opening phase as soon as the resource manager reports
	/// the loads as finished.
	/// </summary>
	private void _controlResourceDownload()
	{
		if(ResourceManager.getInstance().isLoaded(string.Empty) == true)
		{
			_step(_PHASE_IN);
		}
	}

	
	/// <summary>
	/// Builds the whole screen in one pass: catalog first, because the list, title and minimaps all
	/// read the current group from it. Old scroll menus are released first, so re-entering this
	/// step does not leak them.
	/// </summary>
	private void _stepIn()
	{
		// 獲得したルラショップを追加
		ArrayList aWingMove = ProfileSystem.m_profileUser.m_aWingMove;
		// Each camp id the player has unlocked is looked up and handed to the catalog, which drops
		// camps in areas the player cannot use and groups the rest.
		foreach(int campId in aWingMove)
		{
			AreaCampListParam campParam = ProfileSystem.getInstance().m_areaCampList.getCampParam(campId);
			_rulaCatalog.add(campParam);
		}
		// Selects the group that holds the player's current place, falling back to the first
		// group; the catalog needs at least one group here.
		_rulaCatalog.updateCurrentByPlaceSpec(ProfileSystem.m_profileUser.m_placeSpec);
		
		
		if(_scrollMenu != null)
		{
			_scrollMenu.release();
			_scrollMenu = null;
		}
		
		if(_scrollAreaMenu != null)
		{
			_scrollAreaMenu.release();
			_scrollAreaMenu = null;
		}
		
		_baseMc = ResourceManager.getInstance().createResource("rulaListScrollMc", "main/" + _SWF_FILE_NAME);
		_parent.addChild(_baseMc);
		
		_scrollMenu = new ScrollWingMoveMenu( _baseMc.getChildByTree("windowAnimMc.listMc"),
			cbWingMoveItem );
		
		_aSystemButton = new ArrayList();
		// Back
        ButtonBase btn = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowAnimMc.backBtn"), cbCloseButton, null, null );
		_aSystemButton.Add( btn );
		TextControl.setIdText( _baseMc.getChildByTree("windowAnimMc.backBtn.textMc.textDt"), 10/*戻る*/, false, true );
		
		
		// The area picker is only usable when there is more than one group; with a single group
		// the button is parked on its "disable" label and gets no handler.
		if(_rulaCatalog.size() > 1)
		{
			ZnUtils.StopLabel(_baseMc.getChildByTree("windowAnimMc.areaBtn"), "offMouse");
			
			// 地域選択
	        _aSystemButton.Add( ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowAnimMc.areaBtn"), cbAreaSelectButton, null, null ) );
		}
		else
		{
			ZnUtils.StopLabel(_baseMc.getChildByTree("windowAnimMc.areaBtn"), "disable");
		}
		
		TextControl.setIdText( _baseMc.getChildByTree("windowAnimMc.areaBtn.textMc.textDt"), 1958/*地域選択*/, false, true );

		
		_mapMc = ResourceManager.getInstance().createResource("rulermapWindowMc", "main/" + _SWF_FILE_NAME );
		_parent.addChild(_mapMc);
		
		_decideBtn = ButtonManager.getInstance().createButton( _mapMc.getChildByTree("decideBtnSetMc.decideBtn"), cbDecideButton, null, null );
		TextControl.setIdText( _decideBtn.movie.getChildByTree("textMc.textDt"), 9, false, true );
		// The decide button starts disabled and is only enabled by enableDecideButton once a camp
		// is chosen.
		_decideBtn.enable(false);
		
		
		// Each map layer is clipped by its own mask clip, so the minimap content only shows inside
		// the window frame.
		MovieClip mask = _mapMc.getChildByName("MaskMc") as MovieClip;
		MovieClip clip = _mapMc.getChildByName("map2Mc") as MovieClip;
		mask.setHalfTexelShift( true );
		clip.setMask( mask );
		
		MovieClip mask2 = _mapMc.getChildByName("Mask2Mc") as MovieClip;
		MovieClip clip2 = _mapMc.getChildByName("mapMc") as MovieClip;
		mask2.setHalfTexelShift( true );
		clip2.setMask( mask2 );
		
		// Both minimaps start on the player's world and area; only A is filled here, and B is
		// filled by _dispMinimap when the view switches.
		_miniMapA = new MiniAreaMap(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);
		_miniMapA.setRulaMarkCallback(_cbMiniMapSymbolClick, _cbMiniMapSymbolOver, _cbMiniMapSymbolOut);
		
		_miniMapB = new MiniAreaMap(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId);
		_miniMapB.setRulaMarkCallback(_cbMiniMapSymbolClick, _cbMiniMapSymbolOver, _cbMiniMapSymbolOut);
		
		// Any placeholder children in the map slots are removed before the live minimaps are
		// added.
		ZnUtils.removeMcAllChild( _mapMc.getChildByTree("mapMc.miniAreaMapMc") );
		ZnUtils.removeMcAllChild( _mapMc.getChildByTree("map2Mc.miniAreaMapMc") );
		
		(_mapMc.getChildByTree("mapMc.miniAreaMapMc") as DisplayObjectContainer).addChild( _miniMapA );
		(_mapMc.getChildByTree("map2Mc.miniAreaMapMc") as DisplayObjectContainer).addChild( _miniMapB );
		
		_initMiniMap(_miniMapA, ProfileSystem.m_profileUser.m_placeSpec);
		_dispNum = _MINIMAP_A;

		_setAreaName(_rulaCatalog.selectCurrent().m_titleName);
			
		// ////////////////////////////////////////////////////////////////
		// 地域選択画面
		// ////////////////////////////////////////////////////////////////
		
		_areaMc = ResourceManager.getInstance().createResource("areaListMc", "main/" + _SWF_FILE_NAME);
		_parent.addChild(_areaMc);
		
		_scrollAreaMenu = new ScrollWingMoveMenu( _areaMc.getChildByTree("areaListSetMc.listMc"),
			cbAreaItem );
		
		_updateRulaList();
		_updateAreaList();

		ZnUtils.playLabel(_baseMc, "in");
		ZnUtils.playLabel(_mapMc, "in");
		
		// Binds the Android back key to the same back button, so pressing it goes through
		// cbCloseButton.
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton(btn);
	}
	
	/// <summary>
	/// Waits for the window's intro to reach "stay" before enabling input in the idle phase.
	/// </summary>
	private void _controlIn()
	{
		if(_baseMc.currentLabel == "stay")
		{
			_step(_PHASE_IDLE);
		}
	}
	
	/// <summary>
	//	地域選択画面IN
	/// </summary>
	private void _stepAreaIn()
	{
		// While the area picker is open, every button and the main list are disabled; they come
		// back in _stepIdle after the picker closes.
		ButtonManager.getInstance().enable(false);
		_scrollMenu.enable(false);
		
		ZnUtils.playLabel(_areaMc, "in");
		
		// Registers a touch handler so that a tap anywhere while the picker is open can close it;
		// the handler unregisters itself on the first touch.
		InputManager.getInstance().addMouseCallback( this, 0, null, _cbAreaSelectMouseTouch, null, null,
			AsCommonDefine.AS_CALLBACK_PRIORITY.NORMAL );
	}
	private void _controlAreaIn()
	{
		if(_areaMc.currentLabel == "stay")
		{
			_step(_PHASE_AREA_IDLE);
		}
	}
	
	private void _stepIdle()
	{
		ButtonManager.getInstance().enable(true);
		_scrollMenu.enable(true);
	}
	private void _controlIdle() {}
	
	/// <summary>
	//	地域選択画面IDLE
	/// </summary>
	private void _stepAreaIdle()
	{
		_scrollAreaMenu.enable(true);
	}
	private void _controlAreaIdle()
	{
		// The area list only needs per-frame updates while it is idle and open.
		_scrollAreaMenu.control();
	}
	
	/// <summary>
	//	地域選択画面破棄
	/// </summary>
	private void _stepAreaOut()
	{
		_scrollAreaMenu.enable(false);
		
		// Input stays off during the closing animation; _controlAreaOut returns to idle, and
		// _stepIdle re-enables everything.
		ButtonManager.getInstance().enable(false);
		ZnUtils.playLabel(_areaMc, "out");
	}
	private void _controlAreaOut()
	{
		if(_areaMc.currentLabel == "end")
		{
			_step(_PHASE_IDLE);
		}
	}
	
	/// <summary>
	/// Starts the closing animation and hides both minimaps and the map window at once, so they do
	/// not linger while the base clip plays "out".
	/// </summary>
	private void _stepOut()
	{
		_scrollMenu.enable(false);
		ButtonManager.getInstance().enable(false);
		ZnUtils.playLabel(_baseMc, "out");
		
		foreach (ButtonBase btn in _aSystemButton)
		{
			btn.enable(false);
		}
		_decideBtn.enable(false);
		
		if(_miniMapA != null)
		{
			_miniMapA.visible = false;
		}
		
		if(_miniMapB != null)
		{
			_miniMapB.visible = false;
		}
		
		if(_mapMc != null)
		{
			_mapMc.visible = false;
		}
	}
	private void _controlOut()
	{
		if(_baseMc.currentLabel == "end")
		{
			_step(_PHASE_DESTROY);
		}
	}
	
	/// <summary>
	/// Phases before this one leave the global button manager disabled, so it is re-enabled before
	/// the menu frees itself.
	/// </summary>
	private void _stepDestroy()
	{
		ButtonManager.getInstance().enable(true);
		release();
	}
	private void _controlDestroy() {}
	
	/// <summary>
	/// Entering the current phase again is ignored. _phase is set before the step runs, so a step
	/// that calls _step itself leaves the newer phase in place.
	/// </summary>
	private void _step(int phase)
	{
		if(_phase == phase)
		{
			return;
		}
		
		_phase = phase;
		_aPhaseSteps[_phase]();
	}
	
	/// <summary>
	/// Shows a place on whichever minimap can display it. If the shown map is on another
	/// world/area, symbols are cleared on both maps and the other map is set up and shown instead.
	/// The place is then marked with type 1 when it is the player's own base, otherwise with type
	/// 2.
	/// </summary>
	private void _dispMinimap( PlaceSpec place )
	{
		MiniAreaMap miniMap;
		if( _dispNum == _MINIMAP_A )
		{
			if( _miniMapA.isWorld(place.world, place.area) == false )
			{
				if(_miniMapA != null)
				{
					_miniMapA.clearAllSymbol();
				}
				
				if(_miniMapB != null)
				{
					_miniMapB.clearAllSymbol();
				}

				// Switching A to B makes the map2Mc layer visible and parks the window on "stay2";
				// the reverse switch hides it and uses "stay3".
				miniMap = _miniMapB;
				_dispNum = _MINIMAP_B;
				_mapMc.getChildByName("map2Mc").visible = true;
				ZnUtils.StopLabel( _mapMc, "stay2" );
				_initMiniMap( miniMap, place );
			}
			else
			{
				miniMap = _miniMapA;
			}
		}
		else
		{
			if( _miniMapB.isWorld(place.world, place.area) == false )
			{
				if(_miniMapA != null)
				{
					_miniMapA.clearAllSymbol();
				}
				
				if(_miniMapB != null)
				{
					_miniMapB.clearAllSymbol();
				}

				miniMap = _miniMapA;
				_dispNum = _MINIMAP_A;
				_mapMc.getChildByName("map2Mc").visible = false;
				ZnUtils.StopLabel( _mapMc, "stay3" );
				_initMiniMap( miniMap, place );
			}
			else
			{
				miniMap = _miniMapB;
			}
		}

		// 現在地か？
		if( miniMap.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true 
			&& place.baseId == ProfileSystem.m_profileUser.m_baseId )
		{
			// Same marking rule as _listOut, except that a chosen camp other than the player's
			// base gets type 2 rather than the type 5 used for selectable camps.
			miniMap.setSymbol( place.baseId, 1, 0 );
		}
		else
		{
			miniMap.setSymbol( place.baseId, 2, 0 );
		}
	}
	
	/// <summary>
	/// Points the minimap at the given world/area, marks every camp of the current group lying
	/// there with type 5, then draws the player's base with type 1 when it is on this map, so it
	/// ends up on top.
	/// </summary>
	private void _initMiniMap( MiniAreaMap miniMap, PlaceSpec placeSpec )
	{
		ArrayList aCampListParam = _selectCurrentCampList();
		
		miniMap.setWorldAndArea( placeSpec.world, placeSpec.area );
		
		foreach(AreaCampListParam campParam in aCampListParam)
		{
			if(miniMap.isWorld(campParam.m_place.world, campParam.m_place.area) == true
				&& _canSelectSymbolByBaseId(campParam.m_place.baseId))
			{//ルラができるキャンプ
				miniMap.setSymbol( campParam.m_place.baseId, 5, 0 );
			}
		}
		
		// 現在地
		if( miniMap.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true )
		{
			miniMap.setSymbol( ProfileSystem.m_profileUser.m_baseId, 1, 0 );
		}
	}
	
	private void _setAreaName(string areaName)
	{
		MovieClip windowMc = _baseMc.getChildByName("windowAnimMc") as MovieClip;
		TextControl.setText( windowMc.getChildByName("titleDt"), areaName, false, true, null );
	}
	
	/// <summary>
	//	一覧の更新
	/// </summary>
	private void _updateRulaList()
	{
		// Rebuilds the main list from the current group; each item's id is the camp's base id, and
		// earlier items are released first so group changes do not stack.
		ArrayList aCampListParam = _selectCurrentCampList();
		
		_scrollMenu.releaseItem();
		foreach(AreaCampListParam campParam in aCampListParam)
		{
			MovieClip ruaListBtn = ResourceManager.getInstance().createResource("rulaListBtn", "main/" + _SWF_FILE_NAME);
			ScrolWingMoveMenuItem listBtn = new ScrolWingMoveMenuItem(ruaListBtn, campParam.m_name, true, campParam.m_place);
			listBtn.setId(campParam.m_place.baseId);
			_scrollMenu.addWindowItem(listBtn);
		}
	}
	
	/// <summary>
	/// Builds the area picker once; each item's id is its index in the catalog's group list, which
	/// cbAreaItem compares with clacCurrentIndex and hands to updateCurrentByIndex.
	/// </summary>
	private void _updateAreaList()
	{
		ArrayList rulaCampList = _rulaCatalog.getGroups();
		
		for(int i = 0; i < rulaCampList.Count; ++i)
		{
			RulaCampList rula = rulaCampList[i] as RulaCampList;
			MovieClip areaListBtn = ResourceManager.getInstance().createResource("areaListBtn", "main/" + _SWF_FILE_NAME);
			ScrolWingMoveMenuItem listBtn = new ScrolWingMoveMenuItem(areaListBtn, rula.m_name, false, null);
			listBtn.setId(i);
			_scrollAreaMenu.addWindowItem(listBtn);
		}
	}
	
	// 地域選択画面を触っているかどうか
	private bool _cbAreaSelectMouseTouch( CEvent e )
	{
		// One-shot handler: it unregisters itself on the first touch and closes the picker only
		// when the touch missed every area item. Taps on items are handled by cbAreaItem instead.
		AsPoint p = InputManager.getInstance().getPoint();
		InputManager.getInstance().delMouseCallback(this);
		
		if(_scrollAreaMenu.checkTouchItem(p) == false)
		{
			_step(_PHASE_AREA_OUT);
		}
		
		return false;
	}
	
	/// <summary>
	//	現在設定中のエリアの情報にしたがい、キャンプリストを返す
	/// </summary>
	/// <returns>
	//	選択されたエリアのキャンプリストArrayList
	/// </returns>
	private ArrayList _selectCurrentCampList()
	{
		// Every list, symbol and index lookup goes through the catalog's current group, so
		// changing that group changes all of them.
		return _rulaCatalog.selectCurrent().m_camps;
	}
	
	/// <summary>
	/// Restores the symbol of a previously chosen place on the visible map: type 1 for the player's
	/// own base, otherwise the type 5 used for selectable camps, then redraws the player's base
	/// over it. Nothing happens if the visible map does not show that place's area.
	/// </summary>
	private void _listOut(PlaceSpec place)
	{
		if( _dispNum == _MINIMAP_A && _miniMapA.isWorld(place.world, place.area) == true )
		{
			// 現在地か？
			if( _miniMapA.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true
				&& place.baseId == ProfileSystem.m_profileUser.m_baseId )
			{
				_miniMapA.setSymbol( place.baseId, 1, 0 );
			}
			else
			{
				_miniMapA.setSymbol( place.baseId, 5, 0 );

				// 現在地を重ね描画
				// 現在地
				if( _miniMapA.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true )
				{
					_miniMapA.setSymbol( ProfileSystem.m_profileUser.m_baseId, 1, 0 );
				}
			}
		}
		else if( _dispNum == _MINIMAP_B && _miniMapB.isWorld(place.world, place.area) == true )
		{
			// 現在地か？
			if( _miniMapB.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true
				&& place.baseId == ProfileSystem.m_profileUser.m_baseId )
			{
				_miniMapB.setSymbol( place.baseId, 1, 0 );
			}
			else
			{
				_miniMapB.setSymbol( place.baseId, 5, 0 );
				
				// 現在地を重ね描画
				// 現在地
				if( _miniMapB.isWorld(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId) == true )
				{
					_miniMapB.setSymbol( ProfileSystem.m_profileUser.m_baseId, 1, 0 );
				}
			}
		}
	}
	
	/// <summary>
	/// Linear search of the current group by world, area and base id; when nothing matches it
	/// returns 0, so callers then get the group's first camp.
	/// </summary>
	private int _calcCampListIndexByBaseId(int worldId, int areaId, int baseId)
	{
		ArrayList aCampListParam = _selectCurrentCampList();
		
		for(int i = 0; i < aCampListParam.Count; ++i)
		{
			AreaCampListParam campListParam = aCampListParam[i] as AreaCampListParam;
			if(campListParam.m_place.world == worldId 
				&& campListParam.m_place.area == areaId 
				&& campListParam.m_place.baseId == baseId)
			{
				return i;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Matches on base id alone within the current group, ignoring world and area.
	/// </summary>
	private bool _canSelectSymbolByBaseId(int baseId)
	{
		ArrayList aCampListParam = _selectCurrentCampList();
		
		for(int i = 0; i < aCampListParam.Count; ++i)
		{
			AreaCampListParam campListParam = aCampListParam[i] as AreaCampListParam;
			if(campListParam.m_place.baseId == baseId)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A map tap behaves like choosing from the list: the old symbol is restored, the matching camp
	/// becomes the choice, the list highlights it, and the map marks it. Unlike a list tap, tapping
	/// the same symbol again does not clear the choice.
	/// </summary>
	private void _cbMiniMapSymbolClick(int worldId, int areaId, int baseId, int type)
	{
		if( _selectedAreaCamp != null )
		{
			_listOut( _selectedAreaCamp.m_place );
		}
		
		int index = _calcCampListIndexByBaseId(worldId, areaId, baseId);
		
		AreaCampListParam campInfo = _selectCurrentCampList()[index] as AreaCampListParam;
		_selectedAreaCamp = campInfo;

		// 不要なルラショップをスキップして、
		// 現在選択可能なルラのうち、baseIdが一致するものを選択のこと。
		_scrollMenu.selectItem( _selectedAreaCamp.m_place.m_placeId );

		enableDecideButton();
		_dispMinimap( _selectedAreaCamp.m_place );
	}

	private void _cbMiniMapSymbolOver(int worldId, int areaId, int baseId, int type)
	{
		int index = _calcCampListIndexByBaseId(worldId, areaId, baseId);
		
		index = index % _LIST_NUM;
	}

	// オーバー解除
	private void _cbMiniMapSymbolOut(int worldId, int areaId, int baseId, int type)
	{
		int index = _calcCampListIndexByBaseId(worldId, areaId, baseId);
		
		index = index % _LIST_NUM;
	}
	
	/// <summary>
	/// The choice in _selectedAreaCamp is kept, so the owner can read it once the menu has closed.
	/// </summary>
	private void cbDecideButton( ButtonBase btn, AsPoint pos )
	{
		_decideBtn.enable(false);
		_step(_PHASE_OUT);
	}
	
	private void cbCloseButton( ButtonBase btn, AsPoint pos )
	{
		// Clearing the choice before closing is what tells the owner the menu was cancelled.
		_selectedAreaCamp = null;
		_step(_PHASE_OUT);
	}
	
	private void cbAreaSelectButton( ButtonBase btn, AsPoint pos )
	{
		_step(_PHASE_AREA_IN);
	}
	
	/// <summary>
	/// List taps toggle: tapping a new item selects the camp with that place id, and tapping the
	/// chosen item again clears the choice and sets the highlight to -1. For example, tapping item
	/// X, then X again, leaves nothing chosen and the decide button disabled.
	/// </summary>
	private void cbWingMoveItem(ScrollViewItemBase itemBase)
	{
		ScrolWingMoveMenuItem selectItem = itemBase as ScrolWingMoveMenuItem;

		// 前回、選択していたなら、以前要素を消す
		if( _selectedAreaCamp != null )
		{
			_listOut( _selectedAreaCamp.m_place );
		}
		
		// 今回、別要素が選択されたのなら、今回要素を追加する
		if( _selectedAreaCamp == null || _selectedAreaCamp.m_place.m_placeId != selectItem.m_placeSpec.m_placeId )
		{
			// The camp is found by place id in the current group; if none matches, the choice
			// keeps its old value.
			ArrayList aCampListParam = _selectCurrentCampList();

			foreach(AreaCampListParam campListParam in aCampListParam)
			{
				if(campListParam.m_place.m_placeId == selectItem.m_placeSpec.m_placeId)
				{
					_selectedAreaCamp = campListParam;
					_decideBtn.enable(true);
					
					_scrollMenu.selectItem( _selectedAreaCamp.m_place.m_placeId );
					break;
				}
			}
		}
		// 今回、同じ要素をクリックしているなら、選択解除する
		else
		{
			_selectedAreaCamp = null;
			_scrollMenu.selectItem( -1 );
		}
		
		if( _selectedAreaCamp != null )
		{
			_dispMinimap( _selectedAreaCamp.m_place );
		}
		
		enableDecideButton();
		
		// Lets the item finish its own touch handling after the choice has been updated.
		selectItem.touchEnd();
	}
	
	/// <summary>
	/// An area tap always closes the picker. The group only changes when a different index was
	/// picked, and then the current choice is dropped, the first camp's place drives the minimap,
	/// and the list and title are rebuilt.
	/// </summary>
	private void cbAreaItem(ScrollViewItemBase itemBase)
	{
		ScrolWingMoveMenuItem selectItem = itemBase as ScrolWingMoveMenuItem;
		// 同じ値じゃないときのみ、処理を行う
		if(_rulaCatalog.clacCurrentIndex() != selectItem.m_id)
		{
			_selectedAreaCamp = null;
			
			// 今回、別要素が選択されたのなら、今回要素を追加する
			_rulaCatalog.updateCurrentByIndex(selectItem.m_id);
			ArrayList aCampListParam = _selectCurrentCampList();
			
			// The group's first camp decides which world/area the minimap shows; groups always
			// hold at least one camp, because the catalog only creates a group together with its
			// first camp.
			PlaceSpec placeSpec = (aCampListParam[0] as AreaCampListParam).m_place;
			_dispMinimap( placeSpec );
			// Resets that first camp's symbol from the chosen mark _dispMinimap just set back to
			// the normal selectable mark.
			_listOut( placeSpec );
			
			_updateRulaList();
			enableDecideButton();

			_setAreaName(_rulaCatalog.selectCurrent().m_titleName);
		}
		
		InputManager.getInstance().delMouseCallback(this);
		_step(_PHASE_AREA_OUT);
	}
	
	/// <summary>
	/// Plays the decide panel's "in" animation unless it already sits at "end", so repeated choices
	/// do not replay it; with no choice the panel is parked on "stop" and the button disabled.
	/// </summary>
	private void enableDecideButton()
	{
		if( _selectedAreaCamp != null )
		{
			if( ((_mapMc.getChildByTree("decideBtnSetMc") as MovieClip).currentLabel == "end") == false )
			{
				ZnUtils.playLabel( _mapMc.getChildByTree("decideBtnSetMc"), "in" );
			}
			_decideBtn.enable(true);
		}
		else
		{
			ZnUtils.StopLabel( _mapMc.getChildByTree("decideBtnSetMc"), "stop" );
			_decideBtn.enable(false);
		}	
	}
	
	/////////////////////////////////////////
// ルラ管理カタログクラス
/////////////////////////////////////////
	class RulaCampListController
	{
		/// <summary>
		/// The group whose camps the list and minimaps show; it is null until
		/// updateCurrentByPlaceSpec or updateCurrentByIndex has run.
		/// </summary>
		private RulaCampList		_current;
		private ArrayList			_aGroups = new ArrayList();
		
		public RulaCampListController()
		{
			
		}
		
		/// <summary>
		/// Camps in areas the player's profile does not allow are dropped. The rest join the first
		/// group whose key matches, or start a new group appended at the end, so groups keep the
		/// order in which their first camp arrived.
		/// </summary>
		public void add(AreaCampListParam camp)
		{
			// 購入できないフィールドはリストに追加しない
			if(ProfileSystem.m_profileUser.isEnableArea(camp.m_place, -1) == false)
			{
				return;
			}
			
			foreach(RulaCampList campList in _aGroups)
			{
				if(campList.isGroupByAreaCampListParam(camp))
				{
					campList.add(camp);
					return;
				}
			}
			RulaCampList rulagr = new RulaCampList();
			rulagr.add(camp);
			_aGroups.Add(rulagr);
		}
		
		public int size()
		{
			return _aGroups.Count;
		}
		
		public ArrayList getGroups()
		{			
			return _aGroups;
		}
		
		public RulaCampList selectCurrent()
		{
			return _current;
		}
		
		/// <summary>
		/// Returns the position of the current group, or the group count when none matches;
		/// cbAreaItem compares it with the tapped item's index.
		/// </summary>
		public int clacCurrentIndex()
		{
			int index = 0;
			foreach(RulaCampList campList in _aGroups)
			{
				if(campList.isGroup(_current.m_world, _current.m_area))
				{
					break;
				}
				++index;
			}
			return index;
		}
		
		/// <summary>
		/// Resets to group 0 first, so a place with no matching group still leaves a valid current
		/// group; if several groups match, the last one wins.
		/// </summary>
		public void updateCurrentByPlaceSpec(PlaceSpec current)
		{
			// ワールドリストをデフォルトの状態に戻す
			updateCurrentByIndex(0);
			
			foreach(RulaCampList campList in _aGroups)
			{
				if(campList.isGroup(current.world, current.area))
				{
					_current = campList;
				}
			}
		}
		
		/// <summary>
		/// No bounds check is made: index must be below size().
		/// </summary>
		public void updateCurrentByIndex(int index)
		{
			_current = _aGroups[index] as RulaCampList;
		}
		
		public void isCurrentBy(RulaCampList current)
		{
			
		}
	}

/////////////////////////////////////////
// ルラキャンプリスト項目クラス
/////////////////////////////////////////
	class RulaCampList
	{
		/// <summary>
		/// World and area of the group are read from its first camp, so every member shares its
		/// world, and also its area unless the world is 99.
		/// </summary>
		private string 				_name;
		private ArrayList			_aCamps = new ArrayList();
		
		public RulaCampList()
		{
		}
		
		public void add(AreaCampListParam camp)
		{
			_aCamps.Add(camp);
		}
		
		public int size()
		{
			return _aCamps.Count;
		}
		
		public int m_world { get { return (_aCamps[0] as AreaCampListParam).m_place.world; } }		 
		public int m_area { get { return (_aCamps[0] as AreaCampListParam).m_place.area; } }
		public ArrayList m_camps { get { return _aCamps; } }
		/// <summary>
		/// Builds a "world_area" key from the first camp, for example "1_3" for world 1 and area 3,
		/// and looks up its display name. Keys missing from the table come back as the raw key,
		/// such as "2_5".
		/// </summary>
		public string m_name
		{
			get
			{
				Hashtable table = new Hashtable
				{
					{"1_1", MessageManager.getInstance().getMessage(175)}, //　グラン（しんりょく草原）
					{"1_2", MessageManager.getInstance().getMessage(176)}, // バルト（かざん地帯）
					{"1_3", MessageManager.getInstance().getMessage(177)}, // ネージュ（ゆき山脈）
					{"1_4", MessageManager.getInstance().getMessage(178)}, // ビーチワッゾ（うみべのむら）
					{"1_5", MessageManager.getInstance().getMessage(179)}, // ジャングルー（はるしげるジャングル）
					{"1_6", MessageManager.getInstance().getMessage(180)}, // フルーガル（がっこう）
					{"1_7", MessageManager.getInstance().getMessage(181)}, // スクエン（おしゃれ都市）
					{"99_1", MessageManager.getInstance().getMessage(182)},  // そうぞうのつばさ
					{"99_4", MessageManager.getInstance().getMessage(182)}  // そうぞうのつばさ
				};
				// World 99 returns its name directly, so for that world the area part of the key
				// is never used.
				if(m_world == 99)
				{
					return MessageManager.getInstance().getMessage(182);
				}
				else
				{
					string value = Printf.printf("%d_%d", m_world, m_area);
					if( table[value] == null )
					{
						return value;
					}
					else
					{
						return table[value] as string;
					}
				}
			}
		}
		/// <summary>
		/// Same lookup as m_name but with the title message ids; world 99 again returns message 182
		/// directly.
		/// </summary>
		public string m_titleName
		{
			get
			{
				Hashtable table = new Hashtable
				{
					{"1_1", MessageManager.getInstance().getMessage(185)}, //　グラン（しんりょく草原）
					{"1_2", MessageManager.getInstance().getMessage(186)}, // バルト（かざん地帯）
					{"1_3", MessageManager.getInstance().getMessage(187)}, // ネージュ（ゆき山脈）
					{"1_4", MessageManager.getInstance().getMessage(188)}, // ビーチワッゾ（うみべのむら）
					{"1_5", MessageManager.getInstance().getMessage(189)}, // ジャングルー（はるしげるジャングル）
					{"1_6", MessageManager.getInstance().getMessage(190)}, // フルーガル（がっこう）
					{"1_7", MessageManager.getInstance().getMessage(191)}, // スクエン（おしゃれ都市）
					{"99_1", MessageManager.getInstance().getMessage(192)}, // そうぞうのつばさ
					{"99_4", MessageManager.getInstance().getMessage(192)}  // そうぞうのつばさ
				};
				if(m_world == 99)
				{
					return MessageManager.getInstance().getMessage(182); // そうぞうのつばさ
				}
				else
				{
					string str = Printf.printf("%d_%d", m_world, m_area);
					if( table[str] == null )
					{
						return str;
					}
					else
					{
						return table[str] as string;
					}
				}
			}
		}
		
		/// <summary>
		/// World 99 matches on world alone, so camps in 99_1 and 99_4 share one group; any other
		/// world needs world and area to match.
		/// </summary>
		public bool isGroup(int world, int area)
		{
			AreaCampListParam camp = _aCamps[0] as AreaCampListParam;
			if(camp.m_place.world == world && world == 99)
			{
				return true;
			}
			
			if(camp.m_place.world == world && camp.m_place.area == area)
			{
				return true;
			}
			return false;
		}
		
		public bool isGroupByAreaCampListParam(AreaCampListParam camp)
		{
			// Only an empty group accepts any camp; since add() always creates a group together
			// with its first camp, this case does not occur for groups held in the catalog.
			if(_aCamps.Count == 0)
			{
				// 新規作成の場合、必ず同じグループにする
				return true;
			}
			
			return isGroup(camp.m_place.world, camp.m_place.area);
		}
	}
}
