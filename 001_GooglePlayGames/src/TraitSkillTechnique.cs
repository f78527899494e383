/// <summary>
/// Lowers the MP a skill needs by the percentage from _calcDamageRange. If no resist entry is 0 or
/// more, only category 2 skills qualify. Otherwise a skill qualifies when its resist list contains
/// one of the non-negative entries. calcNeedMp marks that a reduction happened; calcExpendMp
/// notifies timing for it and clears the mark.
/// </summary>
public class TraitSkillTechnique : TraitBase
{
	private bool	_bNotifyTiming;
    public TraitSkillTechnique(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

	public override int calcNeedMp(int needMp, SkillBase skill)
	{
		if (!_checkExecuteType() || needMp == 0)return needMp;

		bool forAny = true;
		foreach (int res in m_param.m_aResist)
		{
			if (0 <= res)forAny = false;
		}

		// Example: a range of 25 gives 0.75, so 10 MP becomes floor(7.5) = 7. Results are at least
		// 1, while a need of 0 is returned unchanged.
		float mpScale = (100 - (_calcDamageRange())) / 100f;
		float calcScale = 1;
		if (forAny)
		{
			if (skill.m_skillParam.m_category == 2)
			{
				calcScale = mpScale;
                _bNotifyTiming = true;
			}
		}
		else
		{
			foreach (int res in m_param.m_aResist)
			{
				if (res == -1 || AScomp.indexOf (skill.m_skillParam.m_aResist, res) == -1)
				{
					continue;
				}
				calcScale = mpScale;
                _bNotifyTiming = true;
				break;
			}
		}

		return AScomp.toInt (UnityEngine.Mathf.Max(1, UnityEngine.Mathf.Floor(needMp * calcScale)));
	}

	public override int calcExpendMp(int expendMp, SkillBase skill)
	{
		expendMp = calcNeedMp (expendMp, skill);
        if (_bNotifyTiming)
        {
            notifyHitTiming();
            notifyStartTiming();
        }
        _bNotifyTiming = false;
		return expendMp;
	}
}
