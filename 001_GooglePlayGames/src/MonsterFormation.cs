/*
 * Represents a monster on the formation screen that can be dragged, pushed by accumulated rebound
 * force, held inside a slanted field and marked with a slot icon. Each frame `_controlAft` either
 * runs the entry drop-in or applies and clears rebound, then eases the monster toward its limited
 * position before the base class draws it. The drag-phase overrides share `_bLimitOff` and
 * `_reboundAccel` with that loop: a drop switches limiting off and a return to no phase switches
 * it back on. The slot mark follows the ground point and is always clamped, even while limiting is
 * off.
 */
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

public class MonsterFormation : MonsterIconProf
{
	public AsPoint m_formationPos {
		get { return _formationPos; }
		set { _formationPos = value; }
	}
	private AsPoint _formationPos;
	public AsPoint m_orgPos {
		get { return _orgPos; }
		set { _orgPos = value; }
	}
	private AsPoint _orgPos;
	private DepthField _depthField;
	private MovieClip _slotMark;
	private DisplayObjectContainer _mcSlotParent;
	private bool _bMoveLimitOff;
	private AsPoint _reboundAccel;
	private EffectHerbHeal _effectHeal;
	private bool _bLimitOff;
	private bool _bSelectUseMark;

	public static int RESERVE_SIZE = 150;
	public static float LEFT_LIMIT = 90;
	public static float RIGHT_LIMIT = 56;
	public static float SLANT_SIZE = 96;
	public static float BOTTOM_LIMIT = 386;
	protected static float _USE_ICON_OFS_Y = -30;

    public MonsterFormation(ProfileMonster prof, DepthField depthField, DisplayObjectContainer useMarkParent)
		: base(prof)
	{
		_depthField = depthField;
		_mcMons.m_depthField = depthField;
		resetPosition();
        _effectPinch = new EffectPinch(_mcMons.m_sprDamMark);
		_effectManager.addEffect(_effectPinch);
		_bPinchFilter = false;

		// The slot mark is loaded from the first file name that FormationProcessBase registers; it
		// has no parent until `m_bSlotMark` is set with a parent already given.
		_slotMark = ResourceManager.getInstance().createResource("SlotMc", FormationProcessBase.getRegistFileNameArray()[0] as string);
		_bMoveLimitOff = false;
		_reboundAccel = new AsPoint();
		_effectHeal = null;
		_formationPos = _pos.clone();
		_bEnablePinch = true;
		_bEntry = false;
		_mcMonsIconProf.m_bEnablePassiveIcon = true;
		_mcMonsIconProf.m_bEnableLockIcon = true;
	}

	public void setSlotMarkParent(DisplayObjectContainer parentMc) {
		_mcSlotParent = parentMc;
	}
	public bool m_bSlotMark {
		set { _slotMarkVisible(value); }
	}

	public bool m_bDead {
		get { return _profMons.m_bDead; }
	}
	public bool m_bMoveLimitOff {
		get { return _bMoveLimitOff; }
		set { _bMoveLimitOff = value; }
	}
	public AsPoint m_reboundAccel {
		get { return _reboundAccel; }
		set { _reboundAccel = value; }
	}

	public bool m_bArrangeField
	{
		get
		{
			Rectangle fieldRect = _depthField.m_fieldRect;
			AsPoint mcPos = new AsPoint(_mcMons.m_sprGroundNorm.localToGlobal(new AsPoint().v));

			if (mcPos.y < fieldRect.top)
				return false;
			if (mcPos.y > fieldRect.bottom)
				return false;

			// yAvg runs from 0 at the field top to 1 at the bottom, and both side bounds shift
			// right by (1-yAvg)*SLANT_SIZE, giving a leaning parallelogram; e.g. top 0, bottom
			// 200, y 100 gives offsets of 48, so x must lie in [left+48, right+48).
			float yAvg = (mcPos.y - fieldRect.top) / (fieldRect.bottom - fieldRect.top);
			float offLeft = (1f - yAvg) * SLANT_SIZE;
			float offRight = yAvg * SLANT_SIZE;
			if (mcPos.x >= fieldRect.right + SLANT_SIZE - offRight)
				return false;
			if (mcPos.x < fieldRect.left + offLeft)
				return false;
			return true;
		}
	}

	public override void release()
	{
		//参加スロットマーク解放
		if (_slotMark.parent != null) {
			_slotMark.parent.removeChild(_slotMark);
		}

		base.release();
	}

	//薬草回復中かチェック
	public bool isEffectHeal()
	{
		return _effectManager.isExist(_effectHeal);
	}

	public void resetPosition()
	{
		// The default position is made relative to the field's left edge and then shifted 110
		// right; the constructor runs this before copying `_pos` into `_formationPos`.
		this._pos = _depthField.calcDefaultRangePosition(this.m_profMons.m_formationPos);
		this._pos.x -= _depthField.m_fieldRect.left;
		this._pos.x += 110f;
		this._orgPos = _pos.clone();
	}

	public bool m_bEntry {
		get { return _bEntry; }
	}

	protected override void _changeDragPhasesNone() {
		_bLimitOff = false;
		base._changeDragPhasesNone();
	}
	protected override void _changeDragPhasesDrag() {
		//反発力消去
		_reboundAccel.x = _reboundAccel.y = 0;
		base._changeDragPhasesDrag();
	}
	protected override void _changeDragPhasesDrop() {
		//離した後の位置補正は_controlAftで行う
		_bLimitOff = true;
		base._changeDragPhasesDrop();
	}
	protected override void _changeDragPhasesLanding() {
		base._changeDragPhasesLanding();
		_mcMons.setMotion("stay");
		//反発力消去
		_reboundAccel.x = _reboundAccel.y = 0;
	}

	protected override void _controlAft()
	{
		if (_bEntry) {
			_controlEntry();
		}
		else {
			//反発力
			if ((_pos.x + _reboundAccel.x > 921.6f - m_collisionSize) && (_reboundAccel.x > 0)) {
				_reboundAccel.x = 0;
			}
			if (_reboundAccel.length > 0) {
				// Each frame moves 10% of the gathered push, capped at half the collision size;
				// e.g. length 40 with size 60 moves 4, while length 400 is capped at 30. The push
				// is then zeroed, so it must be rebuilt every frame.
				float speed = _reboundAccel.length * 0.1f;
				if (speed > m_collisionSize * 0.5f) {
					speed = m_collisionSize * 0.5f;
				}
		
				_reboundAccel.normalize(speed);
				_pos = _pos.add(_reboundAccel);
				_reboundAccel.x = _reboundAccel.y = 0;
			}

			//位置制限
			if (!m_bDrag && _mcMons.parent != null) {
				// The monster closes half the gap to its clamped position each frame, so one 20 px
				// outside eases back by 10, 5, 2.5 and so on instead of snapping.
				AsPoint orgPos = _limitPositionSub(false);
				orgPos = orgPos.subtract(_pos);
				_pos.x += orgPos.x / 2;
				_pos.y += orgPos.y / 2;
			}
		}

		//モンスター描画
		base._controlAft();

		//アイコン（立ち位置）位置更新
		AsPoint ctrlUseIconPos;
		if (m_bIcon) {
			ctrlUseIconPos = new AsPoint(_mcMons.localToGlobal(new AsPoint(0, -_mcMons.m_iconSize).v));
		}
		else {
			ctrlUseIconPos = _mcMons.m_captionGlobalPos;
		}
		ctrlUseIconPos.y += _USE_ICON_OFS_Y;
		ctrlUseIconPos = new AsPoint(_mcMons.m_sprGroundNorm.localToGlobal(new AsPoint().v));

		//参加スロットマーク表示位置更新
		_LimitPosition(ctrlUseIconPos, true);
		if (_slotMark.parent != null) {
			ctrlUseIconPos = new AsPoint(_slotMark.parent.globalToLocal(ctrlUseIconPos.v));
		}
		_slotMark.x = ctrlUseIconPos.x;
		_slotMark.y = ctrlUseIconPos.y;
	}
	protected AsPoint _limitPositionSub(bool bMark=false)
	{
		// The field rectangle is global, so `_pos` goes to global space, is clamped, and comes
		// back to the parent's local space; `_mcMons.parent` must not be null.
		AsPoint ret = new AsPoint(_mcMons.parent.localToGlobal(_pos.clone().v));
		_LimitPosition(ret, bMark);
		return new AsPoint(_mcMons.parent.globalToLocal(ret.v));
	}
	protected void _slotMarkVisible(bool bVisible)
	{
		if (bVisible && _mcSlotParent != null) {
			// If bVisible is true but no parent was set, this falls through and detaches the mark.
			_mcSlotParent.addChild(_slotMark);
			return;
		}
		if (_slotMark.parent != null) {
			_slotMark.parent.removeChild(_slotMark);
		}
	}
	protected void _LimitPosition(AsPoint pos, bool bMark=false) {
		// When limiting is off, only a mark position is still clamped.
		if (_profMons == null || m_bMoveLimitOff || _bLimitOff) {
			if (!bMark) {
				return;
			}
		}

		Rectangle fieldRect = _depthField.m_fieldRect;

		// Dragged monsters and the mark may go down to BOTTOM_LIMIT; placed monsters stop at the
		// field bottom.
		if (m_bDrag || bMark) {
			//ドラッグ中は画面内に収める
			if (pos.y < fieldRect.top) {
				pos.y = fieldRect.top;
			}
			if (pos.y > BOTTOM_LIMIT) {
				pos.y = BOTTOM_LIMIT;
			}
		}
		else {
			//配置時はフィールド下端まで可能
			if (pos.y < fieldRect.top) {
				pos.y = fieldRect.top;
			}
			if (pos.y > fieldRect.bottom) {
				pos.y = fieldRect.bottom;
			}
		}
		// The slant is applied only when the floored y is not below the field bottom, so a point
		// dragged under it keeps its x.
		if (Mathf.Floor(pos.y) <= fieldRect.bottom) {
			float yAvg = (pos.y - fieldRect.top) / (fieldRect.bottom - fieldRect.top);
			float offLeft = (1f - yAvg) * SLANT_SIZE;
			float offRight = yAvg * SLANT_SIZE;
			if (pos.x >= fieldRect.right + SLANT_SIZE - offRight) {
				pos.x = fieldRect.right + SLANT_SIZE - offRight;
			}
			if (pos.x < fieldRect.left + offLeft) {
				pos.x = fieldRect.left + offLeft;
			}
		}
	}

    protected MonsterSyntheEffectFbg _effect;
    public void startEffect(string swf, string name)
    {
        // Any running effect is released first, so at most one is held in `_effect`.
        releaseEffect();
        _effect = new MonsterSyntheEffectFbg(this, swf, name);
        _effectManager.addEffect(_effect);
    }
    public void releaseEffect()
    {
        if (_effect != null)
        {
            _effectManager.releaseEffect(_effect);
            _effect = null;
        }
    }
	
	/*
		出現演出
	 */
	private bool _bEntry;
	private float _entryStartPosY;
	private float _entryEndPosY;
	private int _entryWaitCount;
	private int _entryCount;
	private int _entryEndCount;
	/// <summary>
	/// The monster waits waitCount frames, then over endCount frames moves from startPos to its
	/// current y, which is saved as the target before y is reset.
	/// </summary>
	public void entry(int endCount, int waitCount, float startPos) {
		_bEntry = true;
		_slotMark.visible = false;
		_entryCount = 0;
		_entryWaitCount = waitCount;
		_entryEndCount = endCount;
		_entryStartPosY = startPos;
		_entryEndPosY = m_posY;
		m_posY = _entryStartPosY;
	}
	private void _controlEntry() {
		if (_entryWaitCount > 0) {
			_entryWaitCount -= ASutil.GetProgressFrame();
			return;
		}
		//カウントから位置を計算
		m_posY = Interpolate.GetF(
							0,
							_entryEndCount,
							_entryStartPosY,
							_entryEndPosY,
							-(_entryEndPosY-_entryStartPosY)/4,
							_entryCount);
		// The count advances by the elapsed frames, so the timing holds when frames are skipped.
		_entryCount += ASutil.GetProgressFrame();
		if (_entryCount > _entryEndCount) {
			_bEntry = false;
			_slotMark.visible = true;
			// A passive-skill effect starts only outside tutorial resource loading, for a living
			// monster that has a passive skill.
			if (!ResourceManager.getInstance().m_bTutorialResourceLoad && m_profMons.hasPassiveSkill() && !m_bDead) {
	            AsSoundManager.getInstance().playSe(67);//パッシブスキル発動
	            startEffect("Effect/passiveEffect.swf", "effect");
			}
			
			_setDragPhase(_DRAG_PHASE_DROP);
			AsSoundManager.getInstance().playSe(35);//フィーバー
		}
    }
}
