/*
 * Holds one route boss entry filled from a Hashtable by setRouteBossInfo: boss id, species id,
 * level and a shadow flag. Until that call they stay 0 and false.
 */
using UnityEngine;
using System.Collections;

public class ProfileRouteBossInfo
{
    public int m_bossId { get { return _bossId; } }
    public int m_speciesId { get { return _speciesId; } }
    public int m_level { get { return _level; } }
    public bool m_bShadow { get { return _bShadow; } }

    private int  _bossId;
    private int  _speciesId;
    private int  _level;
    private bool _bShadow;

    public ProfileRouteBossInfo()
    {
    }

    public void setRouteBossInfo( Hashtable obj )
    {
        _bossId    = AScomp.toInt( obj[ "bossId" ] );
        _speciesId = AScomp.toInt( obj[ "speciesId" ] );
        _level     = AScomp.toInt( obj[ "level" ] );
        // Convert.ToBoolean turns null into false and throws on any string other than true or
        // false.
        _bShadow   = System.Convert.ToBoolean( obj[ "bShadow" ] );
    }
}
