/*
 * Wraps an MCMonsterIcon clip as a field piece that can be positioned, parented, depth-sorted,
 * picked up and dropped. Most properties pass straight through to that clip. The class itself owns
 * two things: the layer-local position _pos, and a four-step drag cycle of none, drag, drop and
 * landing. Each frame, control() runs the current drag phase, which may move _pos and the clip's
 * sky height, then copies _pos onto the clip, runs the clip and the effect manager, and draws.
 * Phase changes go through _setDragPhase, which calls the matching _changeDragPhases* hook once,
 * while _controlDragPhase calls the matching _controlDragPhases* hook every frame.
 */
using UnityEngine;

using System.Collections;
public class MonsterIcon : EventDispatcherEx, IDepthObject, IPickupObject
{
    /// <summary>
    /// Leaves every field unset, so a subclass using this constructor must call construct itself
    /// before the icon is used.
    /// </summary>
    public MonsterIcon() { }

    /// <summary>
    /// Everything is built through construct, which is virtual, so a subclass's overrides run
    /// during this call, before that subclass's own constructor body.
    /// </summary>
    public MonsterIcon(
        int speciesId
        , bool bDispCoffin = false
    ) {
        construct(speciesId, bDispCoffin);
    }

	/// <summary>
	/// The usual cycle is DRAG on startDragPhase, DROP on endDragPhase, LANDING when the sky height
	/// falls to zero, and back to NONE when the landing squash ends.
	/// </summary>
	protected const int _DRAG_PHASE_NONE = 0;
	protected const int _DRAG_PHASE_DRAG	= 1;
	protected const int _DRAG_PHASE_DROP = 2;
	protected const int _DRAG_PHASE_LANDING = 3;

	/// <summary>
	/// Float tuning values, converted by ASutil from 15 fps based figures: the upward start speed,
	/// the pull on it while held, the stronger pull while falling, and the length of the landing
	/// squash.
	/// </summary>
	protected static readonly float _DRAG_UP_START_SPEED = ASutil.Calc15FrameRateToFloat2( 6.0f );
	protected static readonly float _DRAG_UP_ACCEL = ASutil.Calc15FrameRateToFloat2( -0.5f );
	protected static readonly float _DRAG_DOWN_ACCEL = ASutil.Calc15FrameRateToFloat2( -9.0f );
	protected static readonly int _LANDING_FRAME = ASutil.Calc15FrameRateTo( 4 );

	/// <summary>
	/// The drawn clip that nearly every property forwards to; _createMCMonsterIcon must set it
	/// before anything else reads it.
	/// </summary>
	protected MCMonsterIcon _mcMons;
	protected EffectManager _effectManager;
	/// <summary>
	/// Position in the coordinate space of the clip's parent; _controlAft copies it onto the clip
	/// every frame.
	/// </summary>
	protected AsPoint	_pos;
	protected bool		_bShadow;
	protected pumpkin.display.DisplayObjectContainer _mcShadow;
	protected int _dragPhase;
	protected int		_dragPhaseFrame;
	/// <summary>
	/// _dragSpeed is the horizontal drag velocity in layer units, _dragSpeedH the vertical float
	/// speed added to the clip's sky height, and _dragPhaseFrame the progress frames gathered since
	/// the last phase change or acceleration step.
	/// </summary>
	protected AsPoint	_dragSpeed;
	/// <summary>
	/// Held in global coordinates, unlike _pos.
	/// </summary>
	protected AsPoint	_dragTargetPos;
	protected float		_dragSpeedH;
	/// <summary>
	/// Motion label played both when the icon is dropped and when it lands; construct sets it to
	/// walk.
	/// </summary>
	protected string	_landingMotion;
	protected pumpkin.display.Sprite _bmpImage;

	//========================================================================
	///	ファイルパス取得.
	//========================================================================
	public static ArrayList getSwfPath()
	{
		// Builds a new list on each call, holding the asset path of EffectMystify, the effect this
		// class adds on landing.
		ArrayList pathList = new ArrayList();

		// エフェクトmc.
		pathList.Add(EffectMystify.getSwfPath());

		return pathList;
	}

	public virtual void construct(
        int speciesId
        , bool bDispCoffin
    ) {
        // _pos must exist before _createMCMonsterIcon runs. _mcMons must exist before
        // _setDragPhase, because that call writes the clip's adjust scale.
        _pos = new AsPoint();

        _createMCMonsterIcon( speciesId, bDispCoffin );

        // [CBA]
        _effectManager = new EffectManager();

        _dragTargetPos = new AsPoint();

        _landingMotion = "walk";
        // Forced because _dragPhase already defaults to NONE; without bForce the switch would be
        // skipped and the initial scale reset would not run.
        _setDragPhase( _DRAG_PHASE_NONE, true );
    }

	//========================================================================
	///	開放処理.
	//========================================================================
	public override void release()
	{
		// Effects are released before the clip, and both fields are nulled so a second release
		// skips them.
		if (_effectManager != null) {
			_effectManager.release();
			_effectManager = null;
		}
		
		if (_mcMons != null) {
			_mcMons.release();
			_mcMons = null;
		}

		base.release();
	}
	
	//========================================================================
	///	座標.
	//========================================================================
    public virtual AsPoint m_pos {
        // Returns a copy, so editing the result does not move the icon; the setter copies
        // components into the existing _pos object.
        get { return _pos.clone(); }
		set
		{
			this._pos.x = value.x;
			this._pos.y = value.y;
		}
    }

    public virtual float m_posX {
        get { return _pos.x; }
        set { _pos.x = value; }
    }

    public virtual float m_posY {
        get { return _pos.y; }
        set { _pos.y = value; }
    }

    public virtual bool m_bFlipX {
        get { return _mcMons.m_bFlipX; }
        set { _mcMons.m_bFlipX = value; }
    }

    public virtual bool m_bVisible
    {
        get
        {
            return _mcMons.visible;
        }

        set
        {
            _mcMons.visible = value;
        }
    }

    public virtual bool m_bIcon
    {
        get
        {
            return _mcMons.m_bIcon;
        }

        set
        {
            _mcMons.m_bIcon = value;
        }
    }

    public virtual bool m_bIconCenter
    {
        get
        {
            return _mcMons.m_bIconCenter;
        }

        set
        {
            _mcMons.m_bIconCenter = value;
        }
    }

    public virtual bool m_bSkyGround {
        set { _mcMons.m_bSkyGround = value; }
    }

    public virtual float m_iconSize {
        get { return _mcMons.m_iconSize; }
        set { _mcMons.m_iconSize = value; }
    }

    public virtual float m_iconScale {
        set { _mcMons.m_iconScale = value; }
    }

    public virtual float m_iconScaleMax {
        get { return _mcMons.m_iconScaleMax; }
        set { _mcMons.m_iconScaleMax = value; }
    }

    public virtual float m_baseScale {
        get { return _mcMons.m_baseScale; }
        set { _mcMons.m_baseScale = value; }
    }

    public virtual void updateDrawScale() {
        _mcMons.updateDrawScale();
    }

	//------------------------------------------------------------------------
	///	logicalPosを元にした物理位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_logicalGlobalPos {
        // Converts _pos through the clip's parent, so it reflects the logical position even before
        // control() has copied it onto the clip; it needs the clip to be attached.
        get { return layerToGlobal(this._pos); }
    }

    //========================================================================
    ///	原点のglobal座標取得.
    //========================================================================
    public virtual AsPoint m_globalPos {
        get {
			// Maps the clip's own origin to global space, so unlike m_logicalGlobalPos it follows
			// the clip's current x and y as last written.
			AsPoint loc = new AsPoint();
			return new AsPoint(_mcMons.localToGlobal(loc.v));
		}
    }

    public virtual AsPoint m_orgGlobalPos {
        get {
			return _mcMons.m_orgGlobalPos;
		}
    }

    public virtual AsPoint m_collisionGlobalPos {
        get {
			return _mcMons.m_collisionGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	当たり範囲.
	//------------------------------------------------------------------------
    public virtual pumpkin.geom.Rectangle m_collisionGlobalRect {
        get {
			return _mcMons.m_collisionGlobalRect;
		}
    }

	//------------------------------------------------------------------------
	///	追従影の当たり判定矩形.
	//------------------------------------------------------------------------
    public virtual pumpkin.geom.Rectangle m_globalFixShadowRect {
        get {
			return _mcMons.m_globalFixShadowRect;
		}
    }

	//------------------------------------------------------------------------
	///	キャプション用の位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_captionGlobalPos {
        get {
			return _mcMons.m_captionGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	魔法用の位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_magicGlobalPos {
        get {
			return _mcMons.m_magicGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	吐息用の位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_breathGlobalPos {
        get {
			return _mcMons.m_breathGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	捕獲用の位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_catchGlobalPos {
        get {
			return _mcMons.m_catchGlobalPos;
		}
    }

    //------------------------------------------------------------------------
    ///	当たり幅.
    //------------------------------------------------------------------------
    public virtual float m_collisionSize {
        get {
			return _mcMons.m_collisionSize;
		}
    }

	//------------------------------------------------------------------------
	///	影とかの基準となる位置.
	//------------------------------------------------------------------------
    public virtual AsPoint m_bottomGlobalPos {
        get {
			return _mcMons.m_bottomGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	当たり判定の中央.
	//------------------------------------------------------------------------
    public virtual AsPoint m_drawCenterGlobalPos {
        get {
			return _mcMons.m_drawCenterGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	当たり判定の中央(高さの補正無しver).
	//------------------------------------------------------------------------
    public virtual AsPoint m_drawCollisionGlobalPos {
        get {
			return _mcMons.m_drawCollisionGlobalPos;
		}
    }

	//------------------------------------------------------------------------
	///	グローバル位置をこのレイヤーのローカル位置に変換.
	//------------------------------------------------------------------------
	public virtual AsPoint globalToLayer(AsPoint pos)
	{
			// Both conversions go through the clip's parent, so they only work while the clip has
			// one.
			return new AsPoint( _mcMons.parent.globalToLocal(pos.v) );
	}
	
	//------------------------------------------------------------------------
	///	このレイヤーのローカル位置をグローバル位置に変換.
	//------------------------------------------------------------------------
	public virtual AsPoint layerToGlobal(AsPoint pos)
    {
		return new AsPoint(_mcMons.parent.localToGlobal(pos.v));
    }

	
	//========================================================================
	///	影.
	//========================================================================
    public virtual pumpkin.display.DisplayObjectContainer m_shadowLayer{
        set {
            _mcMons.m_shadowLayer = value;
		}
    }

	//========================================================================
	///	現在モーションラベル.
	//========================================================================
    public virtual string m_motionLabel {
        get { return _mcMons.m_motionLabel; }
	}

	//========================================================================
	///	モーションが終わっているかどうか.
	//========================================================================
    public virtual bool m_bEndMotion {
        get { return _mcMons.m_bEndMotion; }
	}

	//========================================================================
	///	地上/空中 戦術状態取得.
	//========================================================================
    public virtual int m_tacticalForm {
		// Species data comes from _profSpecies, which subclasses may override. m_bSky treats form
		// 2 as flying.
		get { return _profSpecies.m_tacticalForm; }
    }
    public virtual bool m_bSky {
		get { return _profSpecies.m_tacticalForm == 2; }
    }

	//========================================================================
	///	選択中かどうかセット.
	//========================================================================
	public virtual bool m_bSelected {
		get { return _mcMons.m_bSelected; }
		set { _mcMons.m_bSelected = value; }
	}

	//========================================================================
	///	ダメージ表示.
	//========================================================================
	public virtual pumpkin.display.Sprite m_sprDamMark {
		get { return _mcMons.m_sprDamMark; }
	}

	//========================================================================
	///	ドラッグ中かどうか.
	//========================================================================
    public virtual bool m_bDrag {
        // True through drag, drop and landing, not only while the icon is held.
        get { return (_dragPhase != _DRAG_PHASE_NONE); }
    }

	//========================================================================
	///	ドラッグ座標.
	//========================================================================
    public virtual AsPoint m_dragTargetPos {
        // Callers steer a drag through this property, in global coordinates.
        // _controlDragPhasesDrag pulls _pos toward it each frame.
        get { return _dragTargetPos.clone(); }
		set
		{
			_dragTargetPos.x = value.x;
			_dragTargetPos.y = value.y;
		}
    }

	//======================================================
	///	着地モーション.
	//======================================================
    public virtual string m_landingMotion {
		set
		{
			_landingMotion = value;
		}
    }

	//========================================================================
	///	当たっているかどうか.
	//========================================================================
    public virtual bool isHitGlobalPos(AsPoint pos, bool bIgnoreCollision=false, float assistLen=0)
    {
		return _mcMons.isHitGlobalPos(pos, bIgnoreCollision, assistLen);
	}

	//========================================================================
	///	デプスを取得.
	//========================================================================
	public virtual float getDepth()
	{
		// Only the DRAG phase and the selected state get the fixed depth 576. During drop and
		// landing, depth already falls back to the layer y, so an icon lower on screen gets a
		// larger depth.
		if( this._dragPhase == _DRAG_PHASE_DRAG ){ // フィールドに運んだら手前に表示する処理.
			return 576f;
		}
		else if( _mcMons.m_bSelected ) {
            return 576f;
		}
		return _pos.y;
	}

	//========================================================================
	///	mcを取得.
	//========================================================================
	public virtual pumpkin.display.MovieClip getMc()
	{
		return _mcMons;
	}

	//========================================================================
	///	毎フレームの処理.
	//========================================================================
	public virtual void control()
    {
        // Order matters. The drag step updates _pos and the sky height first, _controlAft then
        // writes _pos to the clip, and only then is it drawn, so a move shows in the same frame.
        _controlDragPhase();
        _controlAft();
		_draw();
	}

	//========================================================================
	///	モーションセット.
	//========================================================================
    public virtual void setMotion(string label,
        bool bForce = false, bool bRandom = false) {
		_mcMons.setMotion(label, bForce, bRandom);
	}

	//========================================================================
	///	モノカラー.
	//========================================================================
    public virtual pumpkin.geom.ColorTransform m_monsColorTransform {
        set {
			_mcMons.m_monsColorTransform = value;
		}
    }

	//========================================================================
	///	ドラッグ開始.
	//========================================================================
	public virtual void startDragPhase()
	{
        // From any other phase, including drop or landing, this restarts the drag; while already
        // dragging it does nothing.
        _setDragPhase( _DRAG_PHASE_DRAG );
	}

	//========================================================================
	///	ドラッグ終了(ドロップ).
	//========================================================================
    public virtual void endDragPhase()
    {
        // Only a drag in progress can be dropped, so calls during none, drop or landing are
        // ignored.
        if( this._dragPhase == _DRAG_PHASE_DRAG ) {
			_setDragPhase( _DRAG_PHASE_DROP );
		}
	}

	//========================================================================
	///	コフィン表示.
	//========================================================================
	public virtual void setDispCoffin(bool bDispCoffin)
	{
		// Acts only when the coffin state really changes, and then clears any running effects.
		if( _mcMons.m_bCoffin != bDispCoffin )
		{
			_mcMons.setDispCoffin(bDispCoffin);
            _effectManager.clearEffect();
        }
	}

	//========================================================================
	///	表示オブジェクトに追加.
	//========================================================================
	public virtual void setParent(pumpkin.display.DisplayObject dispObj)
	{
        pumpkin.display.DisplayObjectContainer dispObjCont = dispObj as pumpkin.display.DisplayObjectContainer;
        // The sprite actually placed in the display list is _bmpImage when it is set, otherwise
        // the clip.
        AsPoint pos = null;
        pumpkin.display.Sprite s = this._bmpImage != null ? this._bmpImage : _mcMons;
        if (s.parent != null) {
            // 現在の親の座標系を座標に保存.
            pos = this.layerToGlobal(_pos);
        }
        // A DisplayObject that is not a container fails the cast and is handled like null, which
        // detaches the sprite.
        if (dispObjCont != null) {
            dispObjCont.addChild(s);
            if (pos != null) {
                // 新しい親に追加された事だし新しい親座標系に座標を復元.
                _pos = this.globalToLayer(pos);
            }
        } else if (s.parent != null) {
            // After detaching, the global position captured above becomes _pos, so the icon keeps
            // its screen position with no parent left to be local to.
            s.parent.removeChild(s);
            _pos = pos.clone();
        }
        // The sprite is placed at _pos in every branch, including when it had no parent and
        // nothing was added.
        s.x = _pos.x;
        s.y = _pos.y;
	}

	//========================================================================
	///	現在モーションのためのオフセットY計算
	//========================================================================
	public virtual float calcNowIconCenterOffsetY()
	{
		return _mcMons.calcNowIconCenterOffsetY();
	}

	//========================================================================
	///	BMP化.
	//========================================================================
	public virtual void changeBmp(bool bBmp)
	{
	}

	//========================================================================
	///	モンスター種族.
	//========================================================================
    protected virtual ProfileMonsterSpecies _profSpecies {
		// Here the species comes from the clip; MonsterIconProf overrides this to read its profile
		// instead.
		get { return _mcMons.m_profSpecies; }
    }

	//========================================================================
	///	モンスターアイコンクラス生成.
	//========================================================================
    virtual protected void _createMCMonsterIcon(
        int speciesId
        , bool bDispCoffin
    ) {
		// Virtual so subclasses can build a different clip type. It runs inside construct, before
		// a subclass constructor body has finished.
		_mcMons = new MCMonsterIcon(speciesId, bDispCoffin);
	}


	//========================================================================
	///	ドラッグフェーズ変更.
	//========================================================================
    protected virtual void _setDragPhase(int phase, bool bForce = false)
    {
		// Unless forced, setting the current phase again does nothing, so each entry hook runs
		// once per real change. Every real change resets the adjust scale, which ends any landing
		// squash.
		if( _dragPhase != phase || bForce )
		{
			// スケールを元に戻す.
			_mcMons.m_adjustScale = new AsPoint(1, 1);

			// The phase is stored before its hook runs, so a hook can switch phase again, as
			// landing does for flying monsters.
			_dragPhase = phase;
			switch( _dragPhase )
			{
			case _DRAG_PHASE_NONE:
                _changeDragPhasesNone();
				break;
			case _DRAG_PHASE_DRAG:
                _changeDragPhasesDrag();
				break;
			case _DRAG_PHASE_DROP:
                _changeDragPhasesDrop();
				break;
			case _DRAG_PHASE_LANDING:
                _changeDragPhasesLanding();
				break;
			}
		}
	}

	//========================================================================
	///	ドラッグフェーズ制御.
	//========================================================================
    protected virtual void _controlDragPhase()
    {
		switch( _dragPhase )
		{
		case _DRAG_PHASE_NONE:
            _controlDragPhasesNone();
			break;
		case _DRAG_PHASE_DRAG:
            _controlDragPhasesDrag();
			break;
		case _DRAG_PHASE_DROP:
            _controlDragPhasesDrop();
			break;
		case _DRAG_PHASE_LANDING:
            _controlDragPhasesLanding();
			break;
		}
	}

	//========================================================================
	///	ドラッグフェーズ_なし切り替え時処理.
	//========================================================================
    protected virtual void _changeDragPhasesNone()
    {
	}

	//========================================================================
	///	ドラッグフェーズ_なし毎フレーム制御.
	//========================================================================
    protected virtual void _controlDragPhasesNone()
    {
	}

	//========================================================================
	///	ドラッグフェーズ_ドラッグ切り替え時処理.
	//========================================================================
    protected virtual void _changeDragPhasesDrag()
    {
		_mcMons.setMotion("catch");

        // ドラッグ開始時に移動目標座標をグローバル座標で記録.
        _dragTargetPos = new AsPoint(_mcMons.parent.localToGlobal(_pos.v));

        // The target was just set to the current position, so the first drag frames have a zero
        // offset and the icon holds still until m_dragTargetPos changes. Velocity, sky height and
        // the float counter all restart from zero.
        _dragSpeed = new AsPoint();
        _mcMons.m_skyHeight = 0.0f;          // 浮遊高さクリア.
        _dragSpeedH = _DRAG_UP_START_SPEED; // 浮遊させるための高さ方向の初速度をセット.
        _dragPhaseFrame = 0;
    }

	//========================================================================
	///	ドラッグフェーズ_ドラッグ毎フレーム制御.
	//========================================================================
    protected virtual void _controlDragPhasesDrag()
    {
        // Gathers progress frames, which _dragOrDropAccel uses to decide when to apply the float
        // pull.
        _dragPhaseFrame += ASutil.GetProgressFrame();

        AsPoint move = this._dragTargetPos.clone();

		// 現在位置を取得.
        AsPoint now = new AsPoint(_mcMons.parent.localToGlobal(_pos.v));

		// move becomes the global offset from the icon to the target.
		move.x -= now.x;
		move.y -= now.y;

		if( move.x != 0.0f || move.y != 0.0f )
		{
			// フレームレートと移動量にらみの補正.
			float moveLen = Mathf.Min(move.length, 300.0f);
			// For a 150 unit gap, moveLen is 150, air is 150 / 3 - 1 = 49 and airRate is 0.35 -
			// 0.25 = 0.1. Gaps of 300 or more cap at moveLen 300, air 99 and airRate -0.15. Gaps
			// of 3 or less give an air of zero or below.
			float air = Mathf.Min((moveLen / 3.0f) - 1.0f, 100.0f);
			float airRate = 0.35f - (moveLen / 600.0f);

			move.normalize(air * 1.0f);

			this._dragSpeed.x += move.x;
			this._dragSpeed.y += move.y;

			this._pos.x += this._dragSpeed.x;
			this._pos.y += this._dragSpeed.y;

			// 1フレーム毎に速度を下げる.
			this._dragSpeed.x *= airRate;
			this._dragSpeed.y *= airRate;
		}

		// 浮遊させる処理.
		if( this._dragSpeedH > 0.0f )
		{
            // Runs only while the upward speed is positive. Once the pull takes it to zero or
            // below, the icon stops rising and keeps its height for the rest of the drag.
            this._dragOrDropAccel(_DRAG_UP_ACCEL);
		}
	}

	//========================================================================
	///	ドラッグフェーズ_ドロップ切り替え時処理.
	//========================================================================
    protected virtual void _changeDragPhasesDrop()
    {
		// The landing motion starts as soon as the icon is released, before it reaches the ground.
		_mcMons.setMotion(_landingMotion);

		// ドロップ時の上昇処理をキャンセル.
		this._dragSpeedH = 0.0f;
        _dragPhaseFrame = 0;
	}

	//========================================================================
	///	ドラッグフェーズ_ドロップ毎フレーム制御.
	//========================================================================
    protected virtual void _controlDragPhasesDrop()
    {
        _dragPhaseFrame += ASutil.GetProgressFrame();

		// 降下させる処理.
        _dragOrDropAccel(_DRAG_DOWN_ACCEL);
		
		// Height is clamped to zero when the fall overshoots, so landing always starts at ground
		// level.
		if( this._mcMons.m_skyHeight <= 0.0f )
		{
			this._mcMons.m_skyHeight = 0.0f;
			
			_setDragPhase( _DRAG_PHASE_LANDING );
		}
	}

	//========================================================================
	///	上昇させる/降下させる共通処理
	//========================================================================
    protected void _dragOrDropAccel(float accel)
    {
        // Height grows by speed times elapsed progress frames, so a longer frame moves the icon
        // further.
        _mcMons.m_skyHeight += _dragSpeedH * ASutil.GetProgressFrame();

		// 一定フレーム毎に加速度をかける.
		if( _dragPhaseFrame >= ASutil.Calc15FrameRateTo( 1 ) )
		{
			// Both operands are integers, so the quotient drops any remainder. For example, if one
			// 15 fps frame is 2 units and 5 have gathered, accel is added twice and the counter
			// restarts from 0.
			this._dragSpeedH += accel*(this._dragPhaseFrame/ASutil.Calc15FrameRateTo( 1 ));
            this._dragPhaseFrame = 0;
        }
	}

	//========================================================================
	///	ドラッグフェーズ_着地 切り替え時処理.
	//========================================================================
    protected virtual void _changeDragPhasesLanding()
    {
		// The nested _setDragPhase takes effect because _dragPhase already reads LANDING, so NONE
		// counts as a change.
		if( this.m_bSky ){ // 空を飛ぶモンスターは着地フェーズを使わない.
            _setDragPhase(_DRAG_PHASE_NONE);
			return;
		}
		
		// [CBA] 着地時エフェクト.
		_addEffectMystify();
		
		_mcMons.setMotion(_landingMotion);
		
		// Resetting the counter starts the _LANDING_FRAME window for the squash.
		_dragPhaseFrame = 0;
	}

	//========================================================================
	///	ドラッグフェーズ_着地毎フレーム制御.
	//========================================================================
    protected virtual void _controlDragPhasesLanding()
    {
        _dragPhaseFrame += ASutil.GetProgressFrame();

		// Scale is rewritten only inside the landing window. When the window ends, switching to
		// NONE puts the scale back to 1,1 through _setDragPhase.
		if( _dragPhaseFrame < _LANDING_FRAME )
		{
			AsPoint scale = new AsPoint();

			// 着地時のエフェクトに合わせてアイコンを上下させる処理.
			scale.x = Interpolate.GetF( 0, _LANDING_FRAME, 1.0f, 1.0f, +0.2f, _dragPhaseFrame );
			scale.y = Interpolate.GetF( 0, _LANDING_FRAME, 1.0f, 1.0f, -0.1f, _dragPhaseFrame );

			// アイコンコンテナのスケーリング.
			_mcMons.m_adjustScale = scale;
		}
		else {
            _setDragPhase(_DRAG_PHASE_NONE);
		}
	}

	//========================================================================
	///	[CBA] カードと重ねる時のエフェクト表示のため.
	//========================================================================
    protected virtual void _addEffectMystify()
    {
		// Only the scale from the bottom position result is used, to size the effect on the clip's
		// front sprite.
		PosScale ps = _mcMons.calcBottomPosScale(_mcMons.m_sprFrontNorm);

		_effectManager.addEffect( new EffectMystify(_mcMons.m_sprFrontNorm, ps.scale, 0) );
	}

	//========================================================================
	///	影とかに使うフレームで最下位置情報を作る.
	//========================================================================
public virtual PosScale calcBottomPosScale(pumpkin.display.DisplayObjectContainer baseClass)
{
	return _mcMons.calcBottomPosScale(baseClass);
}

	//========================================================================
	///	ユーザー制御後処理.
	//========================================================================
    protected virtual void _controlAft()
    {
        // _pos is pushed to the clip before the clip's own control, so the clip works from this
        // frame's position.
        _mcMons.x = _pos.x;
        _mcMons.y = _pos.y;
		_mcMons.control(false);

		_effectManager.control();
	}

	//========================================================================
	///	描画.
	//========================================================================
    protected virtual void _draw()
    {
		_mcMons.draw();
	}


    public virtual void changeIconImage( bool bChange )
    {
		_mcMons.changeImageIcon(bChange);

    }
}
