/*
 * Loads passive skill parameters from parameter/passiveSkill.xml into a table keyed by skill id
 * and serves them through a lazily created shared instance.
 */
using UnityEngine;
using System.Collections;

public class PassiveSkillManager
{
    public class Blocker { }
    public PassiveSkillManager(Blocker a) {}
    private static PassiveSkillManager _instance = null;
    public static PassiveSkillManager getInstance() {
        if (_instance == null) { _instance = new PassiveSkillManager(new Blocker()); }
        return _instance;
    }

    private bool _bLoadFinished = false;
    private Hashtable _passiveSkillParamHash = new Hashtable();

    /// <summary>
    /// m_bLoadFinished becomes true only after the callback has filled the table; until then, and
    /// for unknown ids, getPassiveSkillParam returns null.
    /// </summary>
    public void load() {
        XmlLoader loader = new XmlLoader();
        loader.load("parameter/passiveSkill.xml", _cbLoad);
    }
    public bool m_bLoadFinished { get { return _bLoadFinished; } }
    public PassiveSkillParam getPassiveSkillParam(int id) { return _passiveSkillParamHash[id] as PassiveSkillParam; }

    private void _cbLoad(XmlLoader loader)
    {
        XMLNode xml = loader.m_xml;
        foreach (XMLNode xmlskill in xml.GetNodeList("PassiveSkill"))
        {
            XMLNode _xml = xmlskill;
            PassiveSkillParam param = new PassiveSkillParam(_xml);
            // A later entry with the same id replaces the earlier one.
            _passiveSkillParamHash[param.m_id] = param;
        }
        loader.release();
        _bLoadFinished = true;
    }
}
