/*
 * Holds one result treasure slot: icon, box clip, item profile, opened flag, name clip, count and
 * effect type. release() detaches the box from its parent, releases the icon and clears
 * references.
 */
using pumpkin.display;
public class BattleResultTreasureParam
{
	public ItemIcon m_icon;
	public MovieClip m_treasureBox;
	public ProfileItem m_profile;
	public bool m_bOpen;
	public MovieClip m_mcItemName;
	public int m_itemCount;
	public int m_effectType;
	//--------------------------------------------------------------------------
	public BattleResultTreasureParam()
	{
		m_icon = null;
		m_treasureBox = null;
		m_profile = null;
		m_bOpen = false;
		m_itemCount = 0;
	}

	//--------------------------------------------------------------------------
	// 終了処理
	public void release()
	{
		if( m_treasureBox != null && m_treasureBox.parent != null )	{
			m_treasureBox.parent.removeChild(m_treasureBox);
		}
		m_profile = null;
		if( m_icon != null ) m_icon.Release();
		m_icon = null;
	}

	public void visible(bool bVisible)
	{
		if(!bVisible)
		{
			if(m_icon != null)
			{
				m_icon.visible = false;
			}
			if(m_treasureBox != null)
			{
				m_treasureBox.visible = false;
			}
		}
		else
		{
			// Shows only the box when there is one, or else the icon, so with neither set this
			// throws.
			if (m_treasureBox != null)
			{
				m_treasureBox.visible = true;
			}
			else
			{
				m_icon.visible = true;
			}
		}
	}
}
