/*
 * A monster icon for the pairing screen: it turns the sex icon off and the lock icon on, and
 * exposes the base class's effect manager and a settable m_bStamenCheck flag. landingMotion puts
 * the icon into its drop drag phase, passing false.
 */
using pumpkin.display;

public class MonsterCoupleIcon : MonsterIconProf
{
        private bool _bStamenCheck;

        public MonsterCoupleIcon(ProfileMonster prof)
                : base(prof)
        {
                _mcMonsIconProf.m_bEnableSexIcon = false;
                _mcMonsIconProf.m_bEnableLockIcon = true;
        }

        public EffectManager m_effectManager { get { return _effectManager; } }
        public bool m_bStamenCheck { get { return _bStamenCheck; } set { _bStamenCheck = value; } }

        // update
        public override void control()
        {
                base.control();
        }

        public void landingMotion()
        {
                // 着地モーション
                _setDragPhase(_DRAG_PHASE_DROP, false);
        }
}
