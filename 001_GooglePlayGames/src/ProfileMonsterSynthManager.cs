/*
 * Loads monster synthesis parameters from parameter/monsterSynth.xml into a lazily created
 * singleton: a rate, a bonus percentage and a per-rank experience list. The constructor starts the
 * load with _cbLoaded as the callback. That callback fills the fields through _createObject,
 * releases the loader, and only then sets the flag that isLoaded returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileMonsterSynthManager
{
    private static ProfileMonsterSynthManager _instance = null;

    public float m_expRate { get; private set; }
    
    private int m_expBonusPer { get; set; }

    private  bool _bLoad;
    private List<float> _aRank = new List<float>();
    private ProfileMonsterSynthManager()
    {
        XmlLoader loader = new XmlLoader();
        loader.load( "parameter/monsterSynth.xml", _cbLoaded );

        _bLoad = false;
    }

    public static ProfileMonsterSynthManager getInstance()
    {
        if ( _instance == null ) {
            _instance = new ProfileMonsterSynthManager();
        }
        return _instance;
    }

    public float getRankExp( int rank )
    {
        return AScomp.toFloat( _aRank[rank] );
    }


    public float selectExpBonusProb( int num )
    {
        if ( 0 == num ) return 1.0f;
        // Any nonzero num applies the bonus: sameBonus 25 gives 1.25, while num 0 gives 1.0.
        return 1.0f + m_expBonusPer / 100.0f;
    }

    public bool isLoaded()
    {
        return _bLoad;
    }

    private void _cbLoaded( XmlLoader loader )
    {
        _createObject( loader.m_xml );
        loader.release();
        _bLoad = true;
    }

    private void _createObject( XMLNode xml )
    {
        XMLNodeList nodeList;

        // base data
        nodeList = xml.elements( "base" );
        m_expRate = AScomp.toInt( nodeList.attribute( "expRate" ) );
        m_expBonusPer = AScomp.toInt( nodeList.attribute( "sameBonus" ) );

        // rank exp
        {
            XMLNode node = xml.elements( "rankExp" )[0] as XMLNode;
            XMLNodeList nodeParam = node.elements( "param" );
            int maxElement = nodeParam.Count;
            // Params are added in document order, so _aRank[0] holds the first param's exp, and
            // getRankExp throws for a rank outside 0 to Count-1.
            for ( int i = 1; i <= maxElement; ++i ) {
                XMLNode elm = nodeParam[i-1] as XMLNode;
                _aRank.Add( AScomp.toInt( elm.attribute( "exp" ) ) );
            }
        }
    }
}
