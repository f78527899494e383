/*
 * Shows one camp icon on the area map with its name plate. For the player's current base (profile
 * id equal to ProfileSystem.m_profileUser.m_baseId) it also builds a menu, arrow buttons to
 * connected camps, a previous-location marker and destination balloons. The constructor builds the
 * icon and plate; update and verifyProfile rebuild the per-profile data; enable, _drawSetting and
 * draw attach these objects to PriorityAreaMap layers and reposition them each frame. Clicks
 * become a numeric _command that _sendClickMouse passes to the click callback. open sets condition
 * 1 and calls _step(3); _stepOpen and _controlOpen play the discovery animation, which finishes
 * with _step(4).
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// キャンプのアイコン
/// </summary>
public class AreaCamp : AreaSymbol
{
	// 拠点に入る時のコマンド（AreaMapCommand）
	protected enum eTownEnterCampParam
	{
		/// <summary>
		/// Each value equals an AreaMapCommand constant, so casting one of these to int gives that
		/// command number.
		/// </summary>
		ENTER_CAMP_COMMAND_INFIELD	= AreaMapCommand.COMMAND_IN_FIELD,
		ENTER_CAMP_COMMAND_DOOR		= AreaMapCommand.COMMAND_WARP_DOOR,
		ENTER_CAMP_COMMAND_GOTO		= AreaMapCommand.COMMAND_GOTO_CAMP,
	}

	//----------------------------------------------------------
	// 定数
	//----------------------------------------------------------
	protected static float DISABLE_ICON_SIZE = 0.7f;	// 禁止したときのアイコンの大きさ

	//----------------------------------------------------------
	// プロパティ
	//----------------------------------------------------------
	/// <summary>
	/// キャンプの情報
	/// </summary>
	public AreaCampProfile m_profile {
		get { return _profile; }
	}

	/// <summary>
	/// _bConnect is only set in _createCampData, so this stays false until update or verifyProfile
	/// has run.
	/// </summary>
	public bool isConnect(){ return _bConnect; }

	/// <summary>
	/// 詳細IDを渡す
	/// </summary>
	public override int m_id {
		// Arrow lookups and connection matching compare against this id, which is taken straight
		// from the current profile.
		get { return _profile.m_id; }
	}

	/// <summary>
	/// 移動先情報
	/// </summary>
	public AreaCampInfo m_campInfo
	{
		get { return _campInfo; }
	}



	//----------------------------------------------------------
	// メンバ変数
	//----------------------------------------------------------
	/// <summary>
	/// キャンプの情報
	/// </summary>
	protected AreaProfile _areaProf;
	protected AreaCampProfile _profile;
	protected bool _bConnect;
	/// <summary>
	/// クリック
	/// </summary>
	protected ButtonWithPriority _menuButton;
	/// <summary>
	/// 接続先ボタン
	/// </summary>
	protected ArrayList _aArrowButton;
	/// <summary>
	/// This is the arrow that the base camp created and that points at this camp, handed over
	/// through setDispArrowButton. While it is set, clicks on this icon go to that arrow, and the
	/// menu button is not registered with ButtonManager.
	/// </summary>
	protected AreaCampArrowButton _dispArrowButton;
	/// <summary>
	/// 名前
	/// </summary>
	protected MovieClip _nameMc;
	protected MovieClip _menuMc;

	/// <summary>
	/// 書き込むオブジェクト
	/// </summary>
	protected string _iconWriteName;
	protected AreaCampInfo _campInfo;
	/// <summary>
	/// 移動先吹き出し
	/// </summary>
	protected AreaCampDestination _campDestination;
	/// <summary>
	/// キャリッジ移動先吹き出し
	/// </summary>
	protected AreaCarriageDestination _carriageDestination;

	/// <summary>
	/// This is an extra gate on the menu and the menu button. The constructor and verifyProfile
	/// reset it to true, and enableCampButton changes it.
	/// </summary>
	private bool _bButtonControl;

	/// <summary>
	/// 前いた場所のアイコン
	/// </summary>
	protected MovieClip _prevMoveMc;
	/// <summary>
	/// 前いた場所の座標
	/// </summary>
	protected Vector3 _prevIconBasePos;

	//----------------------------------------------------------
	// メソッド
	//----------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AreaCamp(AreaProfile areaProf, AreaCampProfile profile, PriorityAreaMap priority, AreaIconBase.CallbackFunc cbClick, ArrayList aRegistFileName)
	{
		_areaProf = areaProf;
		_profile = profile;
		_iconType = ICON_CAMP;
		_bButtonControl = true;
		_campInfo = null;

		// ヌル座標の登録
		_nullName = Printf.printf( (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".iconMc.city%03d", profile.m_id );

		_aArrowButton = null;
		_dispArrowButton = null;

		// アイコンのオブジェクトを作る
		_iconWriteName = "IconMc";
		string path = "map/AreaMap/icon/";
		MovieClip mc;
		// During tutorial resource loading, a camp with condition 0 loads null.swf under the same
		// export name instead of the profile's icon file.
		if (ResourceManager.getInstance().m_bTutorialResourceLoad && profile.m_condition == 0) {
			mc = ResourceManager.getInstance().createResource(_iconWriteName, path + "null.swf");
		} else {
			mc = ResourceManager.getInstance().createResource(_iconWriteName, path + profile.m_iconFile);
		}
		// The lines after this read _priority and _iconMc, so this base call has to come first.
		construct( mc, priority, cbClick );
		m_scale = 0.3f;

		// プレートを作る
		_nameMc = ResourceManager.getInstance().createResource( "IconNameMc", aRegistFileName[0] as string );
		// Both markers on the plate start hidden; dispCampDestination turns flagIconMc on and off
		// later.
		_nameMc.getChildByName("questMarkMc").visible = false;
		_nameMc.getChildByName("flagIconMc").visible = false;

		// 名前を優先させる
		_priority.getPriorityMc(PriorityAreaMap.PRIO_NAME).addChild( _nameMc );

		// 名前をセット
		_changeNamePlate();


		// 条件に関する設定
		_initCondition();

		// 設定 (共通)
		_setupCamp(aRegistFileName);

		// とりあえずヌルで設定
		_menuMc = null;
		// The menu is built later by _createCampData, which update and verifyProfile call, and
		// only for the base camp.
		_menuButton = null;


		// 拠点の情報を表示するメニューを作る
		if (_profile.m_id == ProfileSystem.m_profileUser.m_baseId){
			// キャリッジの表示
			_dispCarriageDestination(true, aRegistFileName[0] as string);
		}
	}
	/// <summary>
	/// 条件を反映
	/// </summary>
	private void _initCondition()
	{
		// The icon stays visible only if at least one bit of mask 11 is set in the condition. For
		// example, 1 or 2 stays visible, while 0 or 4 (4 & 11 == 0) turns _bLook off.
		if( (_profile.m_condition & 11) == 0){
			_bLook = false;
			// Icon and plate both stop on "off". changeIconMc calls this method again because a
			// newly created clip does not have this label applied.
			ZnUtils.StopLabel( _iconMc.getChildByName("iconMc"), "off" );
			ZnUtils.StopLabel( _nameMc, "off" );
		}
	}

	/// <summary>
	/// キャリッジの移動先を出すか
	/// </summary>
	/// <param name="bVisible"></param>
	/// <param name="resFilename"></param>
	protected void _dispCarriageDestination(bool bVisible, string resFilename)
	{
		// Calling this twice with the same flag does nothing: a balloon is released only if one
		// exists and created only if none exists.
		if(bVisible == false && _carriageDestination != null){
			_carriageDestination.release();
			_carriageDestination = null;
		}
		if(bVisible == true && _carriageDestination == null){
			// The balloon sits on the icon-button layer at _orgPoint, and its click goes to
			// _cbDestination, which sends command 14.
			_carriageDestination = new AreaCarriageDestination(_priority.getPriorityMc(PriorityAreaMap.PRIO_ICON_BUTTON), _orgPoint, this, resFilename, _cbDestination);
			// The new balloon starts with the camp's current enable state.
			_carriageDestination.enable(_bEnable);
		}
	}

	/// <summary>
	/// キャンプ画面の設定
	/// </summary>
	protected virtual void _setupCamp(ArrayList aRegistFileName)
	{
		// Subclasses may override this; this version puts the icon on the ground symbol layer,
		// stops the plate on "off", and does not use aRegistFileName.
		_prioId = PriorityAreaMap.PRIO_SYMBOL_GROUND;
		ZnUtils.StopLabel( _nameMc, "off" );

	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		// 透明化アニメ
		_prevMoveMc = null;

		// 吹き出し
		if(_carriageDestination != null){
			// Balloons and info are released first, then the plate, arrows and menu; base.release
			// runs last, after everything this class added to the layers is gone.
			_carriageDestination.release();
		}
		_carriageDestination = null;
		if(_campDestination != null){
			_campDestination.release();
		}
		_campDestination = null;
		if(_campInfo != null){
			_campInfo.release();
		}
		_campInfo = null;

		// 名前を消す
		if( _nameMc != null && _nameMc.parent != null ){
			_nameMc.parent.removeChild( _nameMc );
		}
		_nameMc = null;

		// 矢印アイコンを消す
		_releaseArrowButton();

		// メニューを消す
		_releaseMenu();

		// アイコン系を消す
		base.release();
	}

	/// <summary>
	/// メニューを処分
	/// </summary>
	protected void _releaseMenu()
	{
		// ボタンを処分する
		if( _menuButton != null ){
			// The button is removed from ButtonManager before it is released, so the manager drops
			// it first.
			ButtonManager.getInstance().delButton( _menuButton, true );
			_menuButton.release();
			_menuButton = null;
		}

		// オブジェクトを消す
		if( _menuMc != null && _menuMc.parent != null ){
			_menuMc.parent.removeChild( _menuMc );
		}
		_menuMc = null;
	}

	/// <summary>
	/// 座標を指定して配置
	/// </summary>
	/// <param name="pos"></param>
	public override void setup( Vector3 pos )
	{
		// Only the carriage balloon follows the new position here; the camp destination balloon is
		// not moved.
		base.setup( pos );

		if(_carriageDestination != null){
			_carriageDestination.setPos(pos);
		}
	}
	/// <summary>
	/// プロフィール更新.
	/// </summary>
	/// <param name="aCamp"></param>
	/// <param name="aNextArea"></param>
	public virtual void update(AreaCampProfile profile, ArrayList aRegistFileName, ArrayList aCamp, ArrayList aNextArea, string nextAreaNull)
	{
		// The profile is assigned first because each of the following steps reads it. The arrow
		// step resolves target camps from aCamp and calls setDispArrowButton on them, so aCamp
		// must already hold the constructed camps.
		_profile = profile;

		// キャンプデータの作成
		_createCampData(aRegistFileName);

		// 移動経路
		_createPrevMove(aRegistFileName, aCamp);

		// 接続先ボタン作成
		_createMoveArrowButton(aRegistFileName, aCamp, aNextArea, nextAreaNull);
	}
	/// <summary>
	/// This only drops the reference. The button itself belongs to the base camp's _aArrowButton,
	/// and _releaseArrowButton releases it there.
	/// </summary>
	public virtual void clearArrow()
	{
		_dispArrowButton = null;
	}

	/// <summary>
	/// 移動先吹き出し表示
	/// </summary>
	/// <param name="bVisible"></param>
	/// <param name="resFilename">リソース名</param>
	public void dispCampDestination(bool bVisible, string resFilename = null)
	{
		// The plate's flag icon is shown or hidden together with the balloon.
		_nameMc.getChildByName("flagIconMc").visible = bVisible;

		if(bVisible == false && _campDestination != null){
			_campDestination.release();
			_campDestination = null;
		}
		if(bVisible == true && _campDestination == null){
			_campDestination = new AreaCampDestination(_priority.getPriorityMc(PriorityAreaMap.PRIO_ICON_BUTTON), _orgPoint, this, resFilename, _cbDestination);
		}
	}
	/// <summary>
	/// アイコンを変更する
	/// </summary>
	public void changeDataFromScript()
	{
		// プレイスデータ
		PlaceSpec spec = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, _profile.m_id );
		// The override is looked up by the place id of (world, area, this camp); null falls back
		// to "IconMc". If the name is unchanged, changeIconMc does nothing.
		string icon = ProfileSystem.m_profileUser.getChangeCampIcon(spec.m_placeId);
		icon = (icon == null)? "IconMc": icon;
		// アイコンを変更する
		changeIconMc(icon, "stay");

	}
	/// <summary>
	/// アイコンを変える
	/// </summary>
	public void changeIconMc(string name, string anime)
	{
		// The clip is rebuilt only when the export name changes. Its scale is read before removal
		// and written onto the new clip.
		if(_iconWriteName != name){
			// サイズを記憶
			float scale = _iconMc.scaleX;

			// 消す
			_removeParent();
			// This always uses the profile's icon file, even in the tutorial case where the
			// constructor used null.swf.
			_iconMc = ResourceManager.getInstance().createResource( name, "map/AreaMap/icon/"+_profile.m_iconFile );
			_addParent();
			_iconMc.scaleX = _iconMc.scaleY = scale;

			// エラー
			DebugUtil.assert(_iconMc != null, "AreaCamp::changeDataFromScript");

			// The new clip starts without the "off" label, so the condition is applied again.
			_initCondition();

			// Arrows that start at this icon get changeStartNull(_nullName) again after the clip
			// is replaced.
			if(_aArrowButton != null){
				foreach( AreaCampArrowButton arrow in _aArrowButton ) {
					arrow.changeStartNull( _nullName );
				}
			}

			// The name is recorded only after the swap, so a later call with the same name is
			// skipped.
			_iconWriteName = name;

			// 安定した状態
			ZnUtils.playLabel( _iconMc.getChildByName("iconMc"), anime );
		}
	}


	/// <summary>
	/// 発見
	/// </summary>
	public override void open()
	{
		// Condition 1 marks the camp as discovered before the discovery step starts.
		m_profile.m_condition = 1;
		_step(3);
	}

	protected void _cbDecide(int resultId) 
	{

	}

	/// <summary>
	/// クリック有効設定
	/// </summary>
	public override void enable(bool bEnable)
	{
		// 見えてるときのみ操作を許可する
		if (_bLook)
		{
			// 吹き出しなどの設定
			base.enable(bEnable);

			// ここから始める
			_enable();
		}
	}
	/// <summary>
	/// クリック有効設定
	/// </summary>
	protected virtual void _enable()
	{
		// For a camp that is not the base, _enableBase is skipped entirely: its arrows, menu and
		// balloons ignore enable, and only base.enable from the caller applies.
		if (_profile.m_id != ProfileSystem.m_profileUser.m_baseId) return;

		// 基底の作業
		_enableBase();

	}
	/// <summary>
	/// クリック有効設定
	/// 基底の作業
	/// </summary>
	protected virtual void _enableBase()
	{
		// The menu can only be shown while the icon is drawn, visible and enabled.
		bool bDispChange = _bDraw && _bLook && _bEnable;

		if(_bEnable == true)
		{
			// キャンプのメニュー
			if (_menuMc != null)
			{
				// The menu is attached only if _bButtonControl also allows it, and it plays "in"
				// because _bEnable is true here.
				this._enableMenuDisp(_bEnable, (bDispChange && _bButtonControl));
				// On enable, clicks are turned on only when a menu exists; on disable they are
				// turned off regardless.
				this._clickEnable(true, false);
			}
		}
		else
		{
			// メニュー
			if (_menuMc != null) { this._enableMenuDisp(false, false); }
			// クリック
			this._clickEnable(false, false);
		}

		// 接続先ボタン
		_enableArrowButton();

		// 移動先吹き出し
		if(_campDestination != null){
			_campDestination.enable(_bEnable);
		}
		// キャリッジ移動先吹き出し
		if(_carriageDestination != null){
			_carriageDestination.enable(_bEnable);
		}
	}
	/// <summary>
	/// 接続先ボタンのクリック有効設定
	/// </summary>
	protected virtual void _enableArrowButton()
	{
		// 接続先ボタン
		if( _aArrowButton != null ) {
			// The arrows use the same drawn, visible and enabled test as the menu.
			bool bDispChange = _bDraw && _bLook && _bEnable;

			// 有効設定
			if(_bEnable == true)
			{
				foreach (AreaCampArrowButton arrow in _aArrowButton) {
					// 描画先の作成
					if (bDispChange == true) {
						// Arrows move to the icon-button layer only when that test passes.
						// Otherwise they are drawn and started on whatever parent they already
						// have.
						arrow.setParent(_priority.getPriorityMc(PriorityAreaMap.PRIO_ICON_BUTTON));
					}

					// ボタンを出す
					arrow.draw(_calcFunc);

					// アクティブにする
					arrow.start(_cbClickArrow);
				}
			}else{
				foreach (AreaCampArrowButton arrow in _aArrowButton) {
					// Disabling detaches each arrow and stops it.
					arrow.setParent(null);
					arrow.stop();
				}
			}
		}
	}

	/// <summary>
	/// キャンプのメニューの表示/非表示
	/// </summary>
	/// <param name="bEnable"></param>
	/// <param name="bDisp"></param>
	private void _enableMenuDisp(bool bEnable, bool bDisp)
	{
		// メニュー
		if( _menuMc != null ){
			// 全体のオン/オフ
			if(bDisp == true){
				// Attaching and the animation are separate steps. For example,
				// _enableMenuDisp(false, false) detaches the menu and also plays "out", and draw
				// removes an attached menu once it reaches the "end" label.
				_priority.getPriorityMc(PriorityAreaMap.PRIO_UI_BACK).addChild( _menuMc );
			}else if(_menuMc.parent != null){
				_menuMc.parent.removeChild( _menuMc );
			}

			// アニメの設定
			if(bEnable == true){
				ZnUtils.playLabel( _menuMc, "in" );
			}else{
				ZnUtils.playLabel( _menuMc, "out" );
			}
		}
	}


	/// <summary>
	/// 表示非表示
	/// </summary>
	public override void visible(bool bVisible)
	{
		// もとの表示設定
		_nameMc.visible = _bNameVisible ? bVisible : false;
		// A plate with _bNameVisible false stays hidden whatever bVisible is.
		base.visible(bVisible);
	}

	/// <summary>
	/// 表示するかどうか
	/// </summary>
	protected override void _drawSetting(bool bChange)
	{
		// Nothing below runs unless bChange is true.
		base._drawSetting(bChange);

		if(bChange){
			// プレートは名前を優先させる
			bool bDisp = _bDraw && _bLook && _bEnable;

			// メニュー
			if(_menuButton != null && _dispArrowButton == null){
				// The menu button is toggled only when no incoming arrow exists; otherwise the
				// arrow handles input.
				_menuButton.enable(bDisp && _bButtonControl);
			}
			// メニュー
			if( _menuMc != null ){
				if(bDisp && _bButtonControl){
					_priority.getPriorityMc(PriorityAreaMap.PRIO_UI_BACK).addChild( _menuMc );
				}else if(_menuMc.parent != null){
					_menuMc.parent.removeChild( _menuMc );
				}
			}

			// 名前
			if(bDisp){
				_priority.getPriorityMc(PriorityAreaMap.PRIO_NAME).addChild( _nameMc );
			}else if(_nameMc.parent != null){
				_nameMc.parent.removeChild( _nameMc );
			}

			// 接続先
			if(_dispArrowButton != null){
				// Unlike the menu and the plate, the incoming arrow ignores _bDraw and depends
				// only on _bLook and _bEnable.
				if(_bLook && _bEnable){
					_dispArrowButton.setParent(_priority.getPriorityMc(PriorityAreaMap.PRIO_ICON_BUTTON));
				} else {
					_dispArrowButton.setParent(null);
				}
				_dispArrowButton.enableButton((_bLook && _bEnable));
			}
		}
	}
    /// <summary>
	/// キャンプ所持時
	/// コンディションが無い場合は表示しないように設定する
	/// </summary>
	/// <param name="bDisp">表示するかしないか</param>
	public void setDisp(bool bDisp)
	{
		// 非表示に戻す
		if(bDisp == false)
		{
			// 見えないように設定する
			_bLook = false;
			// Hiding mirrors _initCondition: _bLook off, and icon and plate stopped on "off".
			ZnUtils.StopLabel(_iconMc.getChildByName("iconMc"), "off");
			ZnUtils.StopLabel(_nameMc		, "off");
		}
		// 表示する
		else
		{
			// コンディションが解放されていて初めて表示する
			if (m_profile.m_condition != 0)
			{
				// 見えるように設定する
				_bLook = true;
				// The camp is shown only when its condition is nonzero, and the plate is restored
				// and refreshed only when m_bCamp is set.
				ZnUtils.StopLabel(_iconMc.getChildByName("iconMc"), "stay");
				// 拠点の場合のみ
				if (_profile.m_bCamp)
				{
					ZnUtils.StopLabel(_nameMc, "stay");
					// 名前プレートを変更する
					_changeNamePlate();
				}
			}
		}
	}


	/// <summary>
	/// スクリーンに合わせて描画
	/// </summary>
	public override void draw(AreaMapField field, float scale )
	{
		base.draw(field, scale );

		// 名前の大きさを直す
		DisplayObject baseNameMc = _iconMc.getChildByName("nameMc");
		// The child nameMc is counter-scaled against the icon so its size stays fixed. For
		// example, icon scaleX 0.5 gives nameMc 2 on both axes, and both axes use the icon's
		// scaleX.
		float baseScale = 1 / _iconMc.scaleX;
		_iconMc.getChildByName("nameMc").scaleY = baseScale;
		baseNameMc.scaleX = baseScale;
		// ベースアイコンの場所
		MovieClip baseIcon = _iconMc.getChildByName("baseNull") as MovieClip;
		AsPoint pt;
		// pt is the global origin of baseNull; the menu and the incoming arrow are placed there.
		pt = new AsPoint(baseIcon.localToGlobal(new AsPoint().v));

		// メニュー
		if( _menuMc != null ){
			// アイコンの座標を渡す
			_menuMc.x = pt.x;
			_menuMc.y = pt.y;

			// アニメーションが終わったら消しちゃう
			if( _menuMc.parent != null && AScomp.currentFrameLabel(_menuMc) == "end" ){
				_menuMc.parent.removeChild( _menuMc );
			}	
		}

		// アイコン登録矢印
		if(_dispArrowButton != null){
			_dispArrowButton.getArrowSpr().x = pt.x;
			_dispArrowButton.getArrowSpr().y = pt.y ;
			_dispArrowButton.draw( _calcFunc );
		}

		// 名前を合わせる
		if(_iconMc.parent != null){
			// アイコンの下の座標を渡す
			pt = new AsPoint(_iconMc.getChildByName("nameMc").localToGlobal(new AsPoint().v));
			_nameMc.x = pt.x;
			_nameMc.y = pt.y;
			_nameMc.visible = _bNameVisible;
		}
		else { _nameMc.visible = false; }

		// 移動する遅延演出の向き
		if( _prevMoveMc != null ){
			// 角度を補正する
			Vector3 pointBase_	= ASutil.GetMainDriver().getScreenPoint(_prevIconBasePos);
			Vector3 pointNow_	= ASutil.GetMainDriver().getScreenPoint(_orgPoint);

			// Both y values are mirrored about 576 before the angle is taken.
			pointBase_.y = 576 - pointBase_.y;
			pointNow_.y = 576 - pointNow_.y;

			// 角度
			float rot = Mathf.Atan2( pointBase_.x - pointNow_.x, pointNow_.y - pointBase_.y );
			// The result is atan2(dx, dy) turned into degrees. For example, base (100,300) and now
			// (100,200) give atan2(0,100) = 0°; base (200,200) and now (100,200) give atan2(100,0)
			// = 90°.
			_prevMoveMc.rotation = rot * 180 / 3.1415927f;
		}

		if(_campDestination != null){
			// 締め切りフラグアイコンも大きさを直す
			MovieClip questMark = _nameMc.getChildByName("flagIconMc") as MovieClip;
			// The flag scales by max(1/scale, 1): scale 0.5 gives 2 and scale 2 gives 1. This
			// happens only while a destination balloon exists.
			baseScale = Mathf.Max(1/scale, 1f);
			questMark.scaleX = questMark.scaleY = baseScale;

			_campDestination.draw(field);
		}
		if(_carriageDestination != null){
			_carriageDestination.draw(field);
		}
	}
	protected override void _calcScreenScale(float scale)
	{
		base._calcScreenScale( scale );

		// The plate scales by min(1, 1.5 × icon base scaleY): a base scale of 0.4 gives 0.6, and 1
		// gives 1.
		_nameMc.scaleX = _nameMc.scaleY = Mathf.Min(1f, _iconBaseMc.scaleY * 1.5f);
	}

	/// <summary>
	/// 接続アイコン矢印
	/// </summary>
	protected void _createMoveArrowButton(ArrayList aRegistFileName, ArrayList aCamp, ArrayList aNextArea, string nextAreaNull)
	{
		// The old buttons are released, and the list is then replaced by a new empty one. Camps
		// that are not the base end up with an empty list, not null, and the lookup methods
		// iterate that empty list.
		if( _aArrowButton != null && _aArrowButton.Count > 0 ){
			// 自分の持っているボタンを処分する
			_releaseArrowButton();
		}

		// 移動方向をつける
		_aArrowButton = new ArrayList();

		// 自分が拠点の場合のみ
		if (_profile.m_id != ProfileSystem.m_profileUser.m_baseId){
			return;
		}

		// 登録してあるキャンプのアイコンを探す
		foreach(AreaCampConnectProfile profile in _profile.m_aConnect){
			AreaCamp user = null;
			foreach(AreaIconBase camp in aCamp){
				// Only entries whose m_iconType is 0 are cast to AreaCamp and compared by id.
				if(camp.m_iconType == 0){
					AreaCamp campTemp = camp as AreaCamp;
					if(campTemp.m_profile.m_id == profile.m_id){
						user = campTemp;
						break;
					}
				}
			}
			// A connection gets an arrow only if it resolves to a camp in aCamp and its condition
			// is nonzero.
			if(user != null && profile.m_condition != 0){
				// 終点(ここに行くマーク)
				AreaCampArrowButton arrowButton = new AreaCampArrowButton( _areaProf, user, _nullName, user.m_nullName, string.Empty, (string)aRegistFileName[0], false, _profile.m_bCamp );
				user.setDispArrowButton(arrowButton);
				_aArrowButton.Add( arrowButton );
			}
		}
	}
	public void setDispArrowButton(AreaCampArrowButton arrowButton)
	{
		_dispArrowButton = arrowButton;
	}
	/// <summary>
	/// 次のエリア接続アイコンマーク
	/// </summary>
	protected void _releaseArrowButton()
	{
		// The targets still hold the released buttons in _dispArrowButton until their clearArrow
		// is called.
		if( _aArrowButton != null ){
			foreach(AreaCampArrowButton button in _aArrowButton){
				button.release();
			}
			_aArrowButton = null;
		}
	}

	public void enableCampButton(bool bEnable)
	{
		// This calls _enableBase directly, so it skips the _bLook check in enable and the base-id
		// check in _enable.
		_bButtonControl = bEnable;

		_enableBase();
	}

	/// <summary>
	/// 矢印ボタン使えるか
	/// </summary>
	/// <param name="toId"></param>
	public void enableArrowButton( bool bEnable, int toId )
	{
		// Every arrow with a matching id is affected: disable(true) when bEnable is false,
		// disable(false) otherwise.
		foreach( AreaCampArrowButton arrow in _aArrowButton ){
			if(arrow.m_id == toId){
				arrow.disable( bEnable == false );
			}
		}
	}
	/// <summary>
	/// 矢印ボタン使用できるか
	/// </summary>
	/// <param name="toId"></param>
	public bool isEnableArrowButton( int toId )
	{
		// This returns the state of the first arrow with a matching id, or false if none matches.
		foreach( AreaCampArrowButton arrow in _aArrowButton ){
			if(arrow.m_id == toId){
				return arrow.m_bEnable;
			}
		}
		return false;
	}

	/// <summary>
	/// ステップを進める
	/// </summary>
	/// <param name="sStep"></param>
	protected override void _step( int sStep )
	{
		base._step( sStep);
	}
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void _stepInitialize()
	{
		base._stepInitialize();
	}
	/// <summary>
	/// 発見処理開始
	/// </summary>
	protected override void _stepOpen()
	{
		// アイコンを先に表示させる
		_iconBaseMc.addChild( _iconMc );

		// The plate is attached again here, since _drawSetting may have detached it while the camp
		// was hidden.
		_priority.getPriorityMc(PriorityAreaMap.PRIO_NAME).addChild( _nameMc );

		// 発見アニメ
		ZnUtils.StopLabel(_iconMc.getChildByName("iconMc"), "in");
		// The icon stops on "in", its animeMc gets an auto mask and plays "in", and the plate
		// stops on "in".
		ZnUtils.setAutoMask(_iconMc.getChildByTree("iconMc.animeMc") as MovieClip);
		ZnUtils.playLabel( _iconMc.getChildByTree("iconMc.animeMc"), "in" );
		ZnUtils.StopLabel( _nameMc, "in" );

		// プレートの設定
		_changeNamePlate();

		// 見えるオブジェクト
		_bLook = true;

		// The discovery sound plays only for profiles with m_bCamp set.
		if( _profile.m_bCamp ){
			AsSoundManager.getInstance().playSe(41);
		}
	}
	/// <summary>
	/// 発見処理
	/// </summary>
	protected override void _controlOpen()
	{
		// 名前に連動して色が変わる
		string label = AScomp.currentFrameLabel( _iconMc.getChildByTree("iconMc.animeMc") as MovieClip );
		// This runs for each label of animeMc as it appears. "name" recolours the plate (m_bCamp
		// only), "drop" plays a sound, and "end" or a detached icon finishes discovery.
		if(label == "name" && _profile.m_bCamp ){
			// 色を変える
			ZnUtils.playLabel( _nameMc.getChildByName("nameMc"), "in" );
			_changeNamePlate();
		}

		// 着地
		if( label == "drop" ){
			AsSoundManager.getInstance().playSe( 35 );
		}

		// アニメが終わっていたら
		if( label == "end" || _iconMc.parent == null ){
			// 発見アイコンは消滅させておく
			m_profile.m_condition = 1;
			ZnUtils.StopLabel(_iconMc.getChildByName("iconMc"), "stay");
			_step(4);
		}
	}

	/// <summary>
	/// キャンプのデータ
	/// </summary>
	protected void _createCampData(ArrayList aRegistFileName)
	{
		// 接続先キャンプがあるか
		_bConnect = (_getConnectCamp() != null);

		// キャンプのメニューを作る
		if( _profile.m_id == ProfileSystem.m_profileUser.m_baseId ){
			// The base camp gets a menu and other camps get a click icon. In this class the menu
			// is an empty MovieClip and _createClickIcon does nothing.
			_createBaseCampMenu(aRegistFileName);
		}else{
			_createClickIcon(aRegistFileName);
		}
	}

	/// <summary>
	/// ベースキャンプの場合のメニューを作る.(拠点はっくつ)
	/// </summary>
	/// <param name="aRegistFileName"></param>
	protected virtual void _createBaseCampMenu(ArrayList aRegistFileName)
	{
		// メニュー
		_menuMc = new MovieClip();

	}

	/// <summary>
	/// 自分の前アイコン
	/// </summary>
	protected virtual void _createPrevMove( ArrayList aRegistFileName, ArrayList aCamp )
	{
		// 拠点の場合のみ前いた場所を作る
		if(_profile.m_id == ProfileSystem.m_profileUser.m_baseId){
			// 前いた場所のアイコンを作る
			string prevBasePath = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".enemyPoint.enemy";
			// Both name orders are tried. For example, previous base 3 and camp 7 check
			// "enemy003_007" first, then "enemy007_003".
			string prevBasePath1 = prevBasePath + Printf.printf(  "%03d_%03d", _areaProf.m_prevBaseId, _profile.m_id );
			if(MapManager.GetInstance().HasMapObject(prevBasePath1) == false){
				prevBasePath1 = prevBasePath + Printf.printf(  "%03d_%03d", _profile.m_id, _areaProf.m_prevBaseId );
			}


			if( MapManager.GetInstance().HasMapObject(prevBasePath1) == true ){
				if( _prevMoveMc == null ){
					// An existing marker clip is reused. addChildAt index 0 puts it beneath the
					// icon.
					_prevMoveMc = ResourceManager.getInstance().createResource( "BeforeCouseMc", (string)aRegistFileName[0] );
				}
				// アイコンの一番したに更新する
				_iconBaseMc.addChildAt( _prevMoveMc, 0 );
				// 座標登録
				_prevIconBasePos = MapManager.GetInstance().GetMapObjectPosition( prevBasePath1 );
			}
		}else{
			// A camp that is not the base detaches and drops its marker.
			if(_prevMoveMc != null && _prevMoveMc.parent != null){
				_prevMoveMc.parent.removeChild( _prevMoveMc );
			}
			_prevMoveMc = null;
		}
	}
	/// <summary>
	/// 透明化アニメが終わったかどうか
	/// </summary>
	public bool isAnimeBeforeMove()
	{
		if(_prevMoveMc != null){
			MovieClip anime = _prevMoveMc.getChildByName("animeMc") as MovieClip;
			// This reports true when there is no marker, or when the marker's animeMc is on
			// "stay".
			return (anime.currentLabel == "stay");
		}
		return true;
	}
	/// <summary>
	/// </summary>
	/// <param name="label"></param>
	public void animeBeforeMove(string label)
	{
		if(_prevMoveMc != null){
			ZnUtils.playLabel(_prevMoveMc.getChildByName("animeMc"), label);
		}
	}
	public Vector2 getBeforePos()
	{
		if(_prevMoveMc != null){
			// This returns the marker's carriageNull in global coordinates, or the icon's origin
			// when there is no marker.
			DisplayObject tt = _prevMoveMc.getChildByTree("animeMc.carriageNull");
			return tt.localToGlobal(new Vector2());
		}
		return _iconMc.localToGlobal(new Vector2());
	}
	/// <summary>
	/// アイコンクリックの作成.
	/// </summary>
	protected virtual void _createClickIcon(ArrayList aRegistFileName)
	{

	}

	/// <summary>
	/// 接続
	/// </summary>
	/// <returns></returns>
	protected AreaCampConnectProfile _getConnectCamp()
	{
		// 結ばれているキャンプ情報を取る
		foreach(AreaCampConnectProfile profile in _profile.m_aConnect){
			// This returns the first connection whose id is the player's base, or null if there is
			// none.
			if(profile.m_id == ProfileSystem.m_profileUser.m_baseId){
				return profile;
			}
		}
		return null;
	}
	/// <summary>
	/// アイコンクリック
	/// </summary>
	protected void _cbClickInfo( ButtonBase button, AsPoint pt ) {
		// Clicks are ignored while the icon alpha is 0.2 or below. With an incoming arrow, the
		// click is passed on to that arrow's button.
		if(_iconMc.alpha > 0.2){
			if(_dispArrowButton == null){
				_command = 5;
				_sendClickMouse();
			}else{
				_dispArrowButton.m_button.clickButton(null);
			}
		}
	}
	/// <summary>
	/// 矢印アイコンのクリック
	/// </summary>
	protected void _cbClickArrow(AreaCampArrowButton arrowButton)
	{
		// 移動モード
		_command = 4;
		// The destination id is stored before sending, so the callback can read it along with
		// command 4.
		ProfileSystem.m_profileUser.m_toBaseId = arrowButton.m_id;

		// 送信
		_sendClickMouse();
	}
	/// <summary>
	/// 送信
	/// </summary>
	protected void _sendClickMouse(object obj = null)
	{
		// Sound effect 17 plays only when the callback returns true.
		if( _cbCkick( this, obj ) ) {
			AsSoundManager.getInstance().playSe(17);
		}
	}

	/// <summary>
	/// 移動先
	/// </summary>
	/// <param name="button"></param>
	/// <param name="pt"></param>
	protected void _cbDestination(ButtonBase button, AsPoint pt)
	{
		// 移動先
		_command = 14;

		// 送信
		_sendClickMouse();
	}


	/// <summary>
	/// マウスにタッチしているかどうか
	/// </summary>
	public override bool isMouseTouch(AsPoint pt)
	{
		// Only the menu button or the incoming arrow count as touched, and only while the camp is
		// visible; pt is not used.
		if(_bLook == true){
			// メニュー
			if(_menuButton != null && _menuButton.isOnMouse()){
				return true;
			}
			// 接続
			if( _dispArrowButton != null && _dispArrowButton.m_button.isOnMouse()){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// マウスを上に置いた処理 (ボタンを消すためにオーバーライド)
	/// </summary>
	/// <param name="button"></param>
	protected override void _cbOnMouse( ButtonBase button, AsPoint pt )
	{
	}
	/// <summary>
	/// マウスを離した処理
	/// </summary>
	/// <param name="button"></param>
	protected override void _cbOffMouse( ButtonBase button, AsPoint pt )
	{
	}

	/// <summary>
	/// 透明度の変更
	/// </summary>
	/// <param name="alpha">透明度</param>
	public override void setAlpha(float alpha)
	{
		// The plate, the menu button (base camp with m_bCamp only) and the incoming arrow all take
		// the same alpha as the icon.
		base.setAlpha(alpha);

		_nameMc.alpha = alpha;

		// ボタンから開いているメニュー
		if (_profile.m_id == ProfileSystem.m_profileUser.m_baseId && _profile.m_bCamp && _menuButton != null)
		{
			_menuButton.getMc().alpha = alpha;
			if(_dispArrowButton == null){
				// The menu button is disabled while the alpha is below 1. For example, 0.5
				// disables it and 1 re-enables it, unless an incoming arrow exists.
				_menuButton.enable(!(alpha < 1));
			}
		}
		if(_dispArrowButton != null){
			_dispArrowButton.setAlpha(alpha);
		}
	}


	/// <summary>
	/// プロファイルが更新されているか
	/// </summary>
	public override void verifyProfile(AreaProfile areaProfile, ArrayList aRegistFileName)
	{
		// 再設定
		_bButtonControl = true;
		// Clicks are turned off while _menuButton still points to the old button, so that button
		// leaves ButtonManager before the reference is cleared.
		_clickEnable(false, false);
		_menuButton = null;
		// This runs before the profile lookup below, so it reads the previous _profile.
		_createCampData(aRegistFileName);

		// プロフィールの更新
		foreach(AreaCampProfile profile in areaProfile.m_aCamp){
			// The new profile is matched by id; if none matches, the old profile is kept.
			if(profile.m_id == _profile.m_id){
				_profile = profile;
				break;
			}
		}

		// キャリッジの表示
		_dispCarriageDestination(_profile.m_id == ProfileSystem.m_profileUser.m_baseId, aRegistFileName[0] as string);
	}

	/// <summary>
	/// 名前の変え方
	/// </summary>
	/// <param name="name"></param>
	public override void changeName( string name )
	{
		// 色んなところに作っているからプレートのテキストを変える
		TextControl.setText( _nameMc.getChildByTree( "nameMc.animeMc.textDt" ), name );

		// 自分のデータも変える
		m_profile.m_name = name;
	}
	/// <summary>
	/// 名前の変え方
	/// </summary>
	/// <param name="name"></param>
	public void changeArrowName( int id, string name )
	{
		// Each arrow gets the id and the new name.
		foreach(AreaCampArrowButton button in _aArrowButton)
		{
			button.changeArrowName(id, name);
		}
	}

	/// <summary>
	/// ネームプレートを変更する
	/// </summary>
	protected override void _changeNamePlate()
	{
		// プレートを変える
		ZnUtils.StopLabel( _nameMc.getChildByName("nameMc"), (_profile.m_moveFlag == 2) ? "dungeon" : "field" );

		// ダンジョンに行こうと思っていたら停止中
		if( _profile.m_moveFlag != 0 && _profile.m_condition == 1 ){
			// For example, moveFlag 1 with condition 1 shows "disable", and moveFlag 2 with
			// condition 2 shows "on".
			ZnUtils.StopLabel( _nameMc.getChildByTree("nameMc.animeMc"), "disable" );
		}else if(_profile.m_moveFlag == 2 && _profile.m_condition == 2){
			ZnUtils.StopLabel( _nameMc.getChildByTree("nameMc.animeMc"), "on" );
		}

		// ダンジョンじゃないときは対応するものを探す
		if( _profile.m_moveFlag != 2 ){
			// Outside dungeons, any wing move in the current area whose baseId is this camp sets
			// "on", which replaces "disable".
			foreach( int id in ProfileSystem.m_profileUser.m_aWingMove ){
				PlaceSpec spec = PlaceSpec.getSpecFromId(id);
				if( ProfileSystem.m_profileUser.m_placeSpec.isArea(spec) && spec.baseId == _profile.m_id ){
					ZnUtils.StopLabel( _nameMc.getChildByTree("nameMc.animeMc"), "on" );
					break;
				}
			}
		}

		// 名前を変える
		changeName( _profile.m_name );
	}
		
	/// <summary>
	/// クリックの設定
	/// </summary>
	/// <param name="bEnable"></param>
	/// <param name="bBase"></param>
	protected override void _clickEnable( bool bEnable, bool bBase )
	{
		// The value of bEnable is forced to false when bBase is true and this camp is not the
		// base, when the icon is detached, or when the camp is disabled.
		if(_menuButton != null){
			// 自分が拠点ではないとき//（親が無かったら）//見えないとき はクリックをできないようにする
			if( (bBase && ProfileSystem.m_profileUser.m_baseId != _profile.m_id) || _iconMc.parent == null || _bEnable == false){ bEnable = false; }

			// The menu button is registered only when no incoming arrow exists; the arrow receives
			// the enable state instead.
			if(bEnable && _bButtonControl && _dispArrowButton == null)
			{
				ButtonManager.getInstance().addButton( _menuButton, 0, true );
			}else{
				ButtonManager.getInstance().delButton( _menuButton, false );
			}

			// 一緒に動かす
			if(_dispArrowButton != null){
				_dispArrowButton.enableButton(bEnable);
			}
		}
	}

	/// <summary>
	/// 接続先のブリーフィング情報を取る
	/// </summary>
	/// <param name="id"></param>
	public ProfileBriefing getProfileBriefing( int id )
	{
		// This returns the briefing of the first arrow with a matching id, or null if none
		// matches.
		foreach( AreaCampArrowButton arrow in _aArrowButton ){
			if(arrow.m_id == id){
				return arrow.m_profileBriefing;
			}
		}
		return null;
	}
}
