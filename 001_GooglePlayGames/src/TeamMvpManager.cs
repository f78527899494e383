/*
 * Loads MVP definitions from parameter/TeamMvp.xml at construction and serves them by id, by name
 * or as the whole list in file order. The loader callback fills all three tables together, so
 * lookups only work once that callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

// チームのMVPを管理
public class TeamMvpManager
{
	protected bool _bEndLoad;
	protected Hashtable _aTeamMvpParmObj;
	protected Hashtable _oTeamMvpNameToId;
	protected List<TeamMvpParam> _aTeamMvpParm;

	public List<TeamMvpParam> m_aTeamMvpParm
	{
		get
		{
			return _aTeamMvpParm;
		}
	}

	public TeamMvpManager()
	{
		_loadTeamMvpParam();
	}

	/// <summary>
	/// An int is used as the id; a string is first mapped to an id, giving -1 when unknown. Any
	/// other type yields null, as does an id absent from the table.
	/// </summary>
	public TeamMvpParam getTeamMvpParam(object idObj)
	{
		int id = -1;
		if (idObj is int) {
			id = AScomp.toInt(idObj);
		} else if (idObj is string) {
			id = teamMvpName2Id((string)idObj);
		} else {
			// エラー
			return null;
		}

		TeamMvpParam param = _aTeamMvpParmObj[id] as TeamMvpParam;
		return param;
	}

	public int teamMvpName2Id(string name)
	{
		if (_oTeamMvpNameToId.ContainsKey(name) == false) {
			return -1;
		}

		return AScomp.toInt(_oTeamMvpNameToId[name]);
	}

	public bool isErrorId(object idObj)
	{
		return getTeamMvpParam(idObj) == null;
	}

	/// <summary>
	/// Keeps input order and duplicates, and drops ids that don't resolve. For example, [3, 99, 3]
	/// with 99 unknown gives two entries for 3.
	/// </summary>
	public List<TeamMvpParam> getTeamMvpParmList(List<int> _aMvpId)
	{
		return _aMvpId.Where(
			(int id) => {
				return !isErrorId(id);
			}).Select(
			(int id) => {
				return getTeamMvpParam(id);
			}).ToList();
	}

	protected void _loadTeamMvpParam()
	{
		XmlLoader xLoader = new XmlLoader();
		xLoader.load("parameter/TeamMvp.xml", _cbLoadedTeamMvpParm);
	}

	protected void _cbLoadedTeamMvpParm(XmlLoader loader)
	{
		XMLNode xmlTop = loader.m_xml;

		_aTeamMvpParmObj = new Hashtable();
		_oTeamMvpNameToId = new Hashtable();
		_aTeamMvpParm = new List<TeamMvpParam>();
		foreach (XMLNode xml in xmlTop.GetNodeList("Mvp")) {
			TeamMvpParam param = new TeamMvpParam();
			param.setXmlData(xml);
			// A repeated id or name replaces the earlier table entry, but both params are still
			// appended to the list.
			_aTeamMvpParmObj[param.m_id] = param;
			_oTeamMvpNameToId[param.m_name] = param.m_id;
			_aTeamMvpParm.Add(param);
		}

		loader.release();

		_bEndLoad = true;
	}
}
