/*
 * Moves every creature of one division by startOffsetX and walks it back to where it stood over a
 * given number of frames. The constructor saves each creature's starting x in _aEndPosX and shifts
 * the creature. _control then sets each one to its saved x plus an offset that runs from
 * startOffsetX down to 0. It reads getCreatures each frame and matches creatures to saved
 * positions by index, so the division's list must keep the same order and length while this runs.
 */
using System.Collections;
using pumpkin.display;

///＊モンスターが歩いてくる演出
public class DirectMonsterWalkIn : DirectBase {
    protected CreatureManager _creatureManager;
    protected int _division;
    protected float _startOffsetX;
    protected int _endFrame;
    protected ArrayList _aEndPosX; //元々の位置
    protected int _frame;

    public DirectMonsterWalkIn(CreatureManager creatureManager, int division, float startOffsetX, int frame) {
        _creatureManager = creatureManager;
        _division = division;
        _startOffsetX = startOffsetX;
        _endFrame = frame;
        _aEndPosX = new ArrayList();
        ArrayList aMons = _creatureManager.getCreatures(_division);
        foreach (BattleMonster mons in aMons) {
            mons.setDirectMode(true);
            float posX = mons.m_posX;
            // A creature standing at 300 with a start offset of 200 starts at 500 and ends back at
            // 300.
            mons.m_posX = posX + _startOffsetX;
            _aEndPosX.Add(posX);
            mons.m_mcMons.setMotion("walk", false);
        }
        _frame = 0;
    }

    protected override void _control() {
        if (!_bEnd) {
            _frame += ASutil.GetProgressFrame();
            // Offset that goes from _startOffsetX to 0 over _endFrame frames and is added to each
            // saved position.
            float posOffsetX = Interpolate.GetF(0, _endFrame, _startOffsetX, 0f, 0f, _frame);
            ArrayList aMons = _creatureManager.getCreatures(_division);
            for (int i = 0, len = aMons.Count; i < len; i++) {
                BattleMonster mons = aMons[i] as BattleMonster;
                float posX = (float)_aEndPosX[i];
                mons.m_posX = posX + posOffsetX;
            }
            // Once the frame count is reached, each creature leaves direct mode and goes back to
            // its stay motion.
            if (_frame >= _endFrame) {
                _bEnd = true;
                aMons = _creatureManager.getCreatures(_division);
                foreach (BattleMonster mons in aMons) {
                    mons.setDirectMode(false);
                    mons.m_mcMons.setMotion("stay", false);
                }
            }
        }
    }
}
