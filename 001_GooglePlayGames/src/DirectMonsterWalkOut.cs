/*
 * Walks every creature of one division off by _moveSpeed each control call and can fade it out
 * over a set number of frames. Movement is applied once per call rather than scaled by elapsed
 * frames. Only living creatures move, while fading applies to all of them. When the frame count is
 * reached, the creatures leave direct mode and several battle layers are made fully transparent.
 */
using System.Collections;
using pumpkin.display;

///＊モンスターが歩いて去っていく演出
public class DirectMonsterWalkOut : DirectBase {
    protected CreatureManager _creatureManager;
    protected int _division;
    /// <summary>
    /// Added to m_posX on every _control call, so 4 over 10 calls moves a creature 40 units.
    /// </summary>
    protected float _moveSpeed;
    protected bool _bFadeOut;
    protected int _endFrame;
    protected int _frame;

    public DirectMonsterWalkOut(CreatureManager creatureManager, int division, float moveSpeed, bool bFadeOut, int frame) {
        _creatureManager = creatureManager;
        _division = division;
        _moveSpeed = moveSpeed;
        _bFadeOut = bFadeOut;
        _endFrame = frame;
        ArrayList aMons = _creatureManager.getCreatures(_division);
        foreach (BattleMonster mons in aMons) {
            mons.setDirectMode(true);
            // With a speed of 0 the creatures keep their current motion and stay where they are.
            if (_moveSpeed != 0f) {
                mons.m_mcMons.setMotion("walk", false);
            }
        }
        _frame = 0;
    }

    protected override void _control() {
        if (!_bEnd) {
            _frame += ASutil.GetProgressFrame();
            // Goes from 1 to 0 over _endFrame frames and is only used when _bFadeOut is set.
            float alpha = Interpolate.GetF(0, _endFrame, 1f, 0f, 0f, _frame);
            ArrayList aMons = _creatureManager.getCreatures(_division);
            foreach (BattleMonster mons in aMons) {
                if (mons.m_bAlive) {
                    mons.m_posX = mons.m_posX + _moveSpeed;
                }
                if (_bFadeOut) {
                    mons.m_mcMons.alpha = alpha;
                    // A creature is hidden once its alpha reaches 0.
                    if (alpha <= 0) {
                        mons.m_mcMons.visible = false;
                    }
                }
            }
            
            if (_frame >= _endFrame) {
                _bEnd = true;
                foreach (BattleMonster mons in aMons) {
                    mons.setDirectMode(false);
                }
                // The shadow, ground and effect layers are set to alpha 0 when the walk-out ends,
                // whether or not _bFadeOut was set.
                _creatureManager.m_battleParam.m_depthField.m_sprShadow.alpha = 0;
                _creatureManager.m_battleParam.m_sprGround.alpha = 0;
                _creatureManager.m_battleParam.m_sprEffectBack.alpha = 0;
                _creatureManager.m_battleParam.m_sprEffect.alpha = 0;
                _creatureManager.m_battleParam.m_sprEffectFront.alpha = 0;
            }
        }
    }
}
