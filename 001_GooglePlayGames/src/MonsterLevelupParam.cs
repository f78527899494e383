/*
 * Holds per-monster state for a level-up display: the profiles, the icons, an EXP number clip, and
 * a short drop move of m_mc from m_prevPt to m_nextPt. Initialize must run after m_pLevelupProfile
 * and m_mc are set. Control is then called each frame and returns true while the move is still
 * running.
 */
using UnityEngine;

public class MonsterLevelupParam
{
	const int DROP_FRAME = 8;
	
	public ProfileMonster m_pMonsterProfile;
	public ProfileMonsterLevelup m_pLevelupProfile;
	public int m_sStartLevel = 0;
	public int m_sMaxLevel = 0;
	public int m_sLevelAdd = 0;
	public int m_maxExp = 0;
	public pumpkin.display.MovieClip m_mc = null;
	public MonsterIcon m_icon2 = null;
	public bool m_bLevelup = false;
	public bool m_bCartParty = false;
	
	public AsPoint m_prevPt = new AsPoint();
	public AsPoint m_nextPt = new AsPoint();
	public int m_sCount = 0;
	public bool m_bMove = false;
	public MonsterIcon m_pListIcon = null;
	public MCNumeric m_numericExp;
	pumpkin.display.MovieClip m_pExpAnime = null;
	int m_addExp = 0;

	public MonsterLevelupParam()
	{
	}
	public void Release()
	{
	}
	public void Initialize()
	{
		m_addExp = m_pLevelupProfile.addedExp;
		
		m_pExpAnime = ResourceManager.getInstance().createResource( "ExpNumMc", "UserInterface/UI_ParadeMenu.swf" );
		m_numericExp = new MCNumeric( m_pExpAnime.getChildByName( "ExpNam" ), 0, true, 0 );
		m_numericExp.SetShowZero( 2 );
		// With no EXP gained, the number clip is hidden, and skipAnimation also leaves it alone.
		if (m_addExp <= 0) {
			m_pExpAnime.visible = false;
		}else {
			m_numericExp.SetNumeric( m_addExp );
		}
		(m_mc.getChildByName( "exp_pos" ) as pumpkin.display.DisplayObjectContainer).addChild(m_pExpAnime);
	}
	public bool IsMove()
	{
		return m_bMove;
	}
	public bool Control()
	{
                if (m_icon2 != null)
                {
			m_icon2.control();
		}
		if (m_pListIcon != null) {
			m_pListIcon.control();
		}
		
		if( m_bMove )
		{
			if ( m_mc != null )
			{
				m_sCount++;
				// Counts calls, not elapsed time. On the 8th call the clip reaches the end point,
				// sound 35 plays and the EXP clip plays in. The shaping value is a quarter of the
				// gap, for example 25 for x moving from 0 to 100, and it is negated for y.
				m_mc.x = Interpolate.GetF( 0, DROP_FRAME, m_prevPt.x, m_nextPt.x, ( m_nextPt.x - m_prevPt.x ) / 4.0f, m_sCount );
				m_mc.y = Interpolate.GetF( 0, DROP_FRAME, m_prevPt.y, m_nextPt.y, -(m_nextPt.y - m_prevPt.y) / 4.0f, m_sCount );

				if( m_sCount == DROP_FRAME )
				{
					m_bMove = false;
                    AsSoundManager.getInstance().playSe( 35 );
					if( m_pExpAnime != null ) {
						ZnUtils.playLabel( m_pExpAnime, "in" );
					}
				}
			}
		}
		
		return m_bMove;
	}
	
	public void skipAnimation()
	{
		m_bMove = false;
		
		if( m_addExp > 0 ) {
			m_numericExp.destruct();
			m_numericExp = new MCNumeric( m_pExpAnime.getChildByName( "ExpNam" ), 0, true, 0 );
			m_numericExp.SetShowZero( 2 );
			m_numericExp.SetNumeric( m_addExp );
			ZnUtils.playLabel( m_pExpAnime, "stay" );
		}
		
		if( m_mc != null ) {
			// Skipping jumps the count to 8 and places the clip at the end point, without the
			// sound that Control would play.
			m_sCount = DROP_FRAME;
			m_mc.x = Interpolate.GetF( 0, DROP_FRAME, m_prevPt.x, m_nextPt.x, ( m_nextPt.x - m_prevPt.x ) / 4.0f, m_sCount );
			m_mc.y = Interpolate.GetF( 0, DROP_FRAME, m_prevPt.y, m_nextPt.y, -(m_nextPt.y - m_prevPt.y) / 4.0f, m_sCount );
		}
	}
}
