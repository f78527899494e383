/*
 * Sets up a caravan battle from an encounter hashtable. The player side keeps only monsters
 * flagged as carriage party members, and the enemy side is a TeamOtherPlayerProfile built from
 * enemyCaravan.
 */
using System.Collections;

public class ProfileCaravanBattle
{
    protected ArrayList _aPlayerMons;
    protected TeamOtherPlayerProfile _status;

    public ProfileCaravanBattle()
    {
        this._aPlayerMons = null;
    }

    /// <summary>
    /// _aPlayerMons is null until setNetEncount runs. After that each read returns a shallow clone.
    /// </summary>
    public ArrayList m_aPlayerMons
    {
        get
        {
            return this._aPlayerMons.Clone() as ArrayList;
        }
    }

    /// <summary>
    /// Builds a new shallow ArrayList from the enemy monster list on every read, so m_status must
    /// already be set.
    /// </summary>
    public ArrayList m_aEnemyMons
    {
        get
        {
            return new ArrayList(this.m_status.m_aMonsterProf);
        }
    }

    public TeamOtherPlayerProfile m_status
    {
        get
        {
            return this._status;
        }
    }

    public void setNetEncount(Hashtable encount)
    {
        this._aPlayerMons = new ArrayList();
        foreach (Hashtable hashObject in encount["aMonsterList"] as ArrayList)
        {
            // Null entries in aMonsterList are skipped rather than read.
            if (hashObject != null)
            {
                ProfileMonster profileMonster = new ProfileMonster();
                profileMonster.setProfile(hashObject);
                // Monsters outside the carriage party are parsed but dropped.
                if (profileMonster.m_bCarriageParty)
                    this._aPlayerMons.Add((object)profileMonster);
            }
        }
        this._status = new TeamOtherPlayerProfile();
        this._status.setProfile(encount["enemyCaravan"] as Hashtable);
    }
}
