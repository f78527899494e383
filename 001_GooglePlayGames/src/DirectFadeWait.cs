/*
 * Fades the scene while one monster plays a motion, and lets that monster steer the fade through
 * battle events. start() un-pauses the monster and listens for four fade events on it. Those
 * events set the hold time, decide whether the fade ends by itself, end it at once, or reverse it.
 * Each callback looks the monster up again by id, which may give null. _end removes the listeners,
 * pauses the monster again and then calls the optional callback.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class DirectFadeWait : DirectBaseFade {
    // The phases by this class's names for those of DirectBaseFade.
    private const int PH_FADE_IN = _PHASE_FADEIN;
    private const int PH_WAIT = _PHASE_EXEC;
    private const int PH_FADE_OUT = _PHASE_FADEOUT;
    private const int PH_END = _PHASE_WAIT_END;

    public delegate void CallbackFunc();

    /// <summary>
    /// The monster is stored by id and looked up each time through the creature manager.
    /// </summary>
    protected int _uniqId;
    protected bool _bCancel;
    protected CallbackFunc _cbEndFade;

    /// <summary>
    /// frame is used for both the fade length and the hold; the monster's events may replace the
    /// hold length.
    /// </summary>
    public DirectFadeWait(CreatureManager creatureManager, BattleMonster monster, int frame, CallbackFunc cbEndFade = null) : base(creatureManager) {
        _uniqId = monster.m_uniqId;
        _inoutFrame = frame;
        _waitFrame = frame;
        _cbEndFade = cbEndFade;
        _bPause = true;
        _bCancel = false;
    }

    public override void start() {
        base.start();
        _aIgnoreId.Add(_uniqId);
        BattleMonster mons = _creatureManager.getMonster(_uniqId);
        if (mons != null) {
            mons.m_bPause = false;
            mons.addEventListener("BATEVENT_EFFECT_FADE_IN_END", _cbEffectInEnd);
            mons.addEventListener("BATEVENT_EFFECT_FADE_IN", _cbEffectIn);
            mons.addEventListener("BATEVENT_EFFECT_FADE_END", _cbEffectEnd);
            mons.addEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEffectCancel);
        }
    }

    protected override void _startExec() {
        BattleMonster mons = _creatureManager.getMonster(_uniqId);
        if (mons != null) {
            // setDirectQue is called on the monster both when the hold starts and when the fade
            // ends.
            mons.setDirectQue();
        }
        base._startExec();
    }

    protected override void _fadeEnd() {
        BattleMonster mons = _creatureManager.getMonster(_uniqId);
        if (mons != null) {
            mons.setDirectQue();
        }
        base._fadeEnd();
    }

    /// <summary>
    /// The monster says its fade-in motion is done: the hold length comes from the event's
    /// paramSub, and the base class may end the effect by itself.
    /// </summary>
    private void _cbEffectInEnd(CEvent evt) {
        BattleEvent bevt = evt as BattleEvent;
        _bAutoEnd = true;
        _waitFrame = AScomp.toInt(bevt.paramSub);
        _startFadeOut();
    }

    private void _cbEffectIn(CEvent evt) {
        BattleEvent bevt = evt as BattleEvent;
        // Same as the fade-in-end case, except the effect does not end by itself; it waits for
        // BATEVENT_EFFECT_FADE_END, which goes to _cbEffectEnd.
        _bAutoEnd = false;
        _waitFrame = AScomp.toInt(bevt.paramSub);
        _startFadeOut();
    }

    private void _cbEffectEnd(CEvent evt) {
        // Finishes the fade at once and ends the effect, whatever the phase.
        _fadeEnd();
        _end();
    }

    private void _cbEffectCancel(CEvent evt) {
        BattleEvent bevt = evt as BattleEvent;
        _bAutoEnd = true;
        switch (_phase) {
            case PH_FADE_OUT:
                // Turns a fade-out into a fade-in from the matching point. With _fadeFrame 10 and
                // 3 frames of fade-out done, the fade-in starts at 7.
                _fadeCount = _fadeFrame - _fadeCount;
                _phase = PH_FADE_IN;
                break;
            case PH_WAIT:
                // During the hold, a cancel behaves like a fade-in-end event, using this event's
                // paramSub as the hold length.
                _cbEffectInEnd(bevt);
                break;
            case PH_FADE_IN:
                break;
            case PH_END:
                _cbEffectEnd(bevt);
                break;
        }
        _bCancel = true;
    }

    protected override void _end() {
        // Runs only while _bEnd is not yet set, so the listeners are removed and the callback
        // fires just once.
        if (!_bEnd) {
            BattleMonster mons = _creatureManager.getMonster(_uniqId);
            if (mons != null) {
                mons.removeEventListener("BATEVENT_EFFECT_FADE_IN_END", _cbEffectInEnd);
                mons.removeEventListener("BATEVENT_EFFECT_FADE_IN", _cbEffectIn);
                mons.removeEventListener("BATEVENT_EFFECT_FADE_END", _cbEffectEnd);
                mons.removeEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEffectCancel);
                mons.m_bPause = true;
            }
            base._end();
            if (_cbEndFade != null) {
                _cbEndFade();
            }
        }
    }
}
