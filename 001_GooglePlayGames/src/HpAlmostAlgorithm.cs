/*
 * Estimates how many herbs (item id 0) would bring every living monster to at least 90% HP. The
 * greedy pass heals the lowest-ratio monster in a copy of HP values, adding what
 * `rule.calcHerbHeal` gives per herb. It stops when herbs run out or none qualifies. It then sets
 * the two flags from the monsters' current HP and returns the herb count, which `m_numUseHerb`
 * also exposes.
 */
using System.Collections;
using System.Collections.Generic;

public class HpAlmostAlgorithm
{
	protected const float _HP_RATIO = 0.9f;

	protected int _numUseHerb;
	protected bool _bMax;
	protected bool _bMaxAlmost;

	protected Dictionary<int, int> _numUseHerbDic = new Dictionary<int, int>();

	public HpAlmostAlgorithm()
	{
		_bMax = false;
		_bMaxAlmost = false;
	}
	
	public void release()
	{
	}

	public int m_numUseHerb
	{
		get {
			return _numUseHerb;
		}
	}

	public Dictionary<int, int> m_numUseHerbDic
	{
		get {
			return _numUseHerbDic;
		}
	}

	public bool m_bMax
	{
		get {
			return _bMax;
		}
	}

	public bool m_bMaxAlmost
	{
		get {
			return _bMaxAlmost;
		}
	}

	public int simulationHpAlmost(ArrayList aMons, IParadeRule rule)
	{
		ItemSpec specItemHerb = ItemSpec.getSpecFromId(0);
		ProfileItemConsume pItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(specItemHerb) as ProfileItemConsume;
		int numItem = ProfileSystem.m_profileUser.getItemNumBySpec(specItemHerb);

		int numMon = aMons.Count;

		int i;
		IMonsterHp monh;

		Dictionary<int, int> hpTempList = new Dictionary<int, int>();
		_numUseHerb = 0;

		_numUseHerbDic.Clear();
		for(i = 0; i < numMon; ++i) {
			// Keys are list indices, so each monster starts at zero herbs.
			_numUseHerbDic[i] = 0;
			monh = aMons[i] as IMonsterHp;

			hpTempList[i] = monh.getHpNow();
		}

		while(numItem > _numUseHerb) {
			int iMonMin = -1;
			float rateMin = _HP_RATIO;
			for(i = 0; i < numMon; ++i) {
				monh = aMons[i] as IMonsterHp;
				// The cutoff uses the shrinking `rateMin`, so later monsters must beat the best
				// ratio found so far; with max 100 it starts at 90.
				int iHpMax = AScomp.toInt(monh.getHpMax() * rateMin);
				if(monh.getAlive() && hpTempList[i] < iHpMax) {
					// An int divided by a float gives a fractional ratio.
					float rateTemp = hpTempList[i] / AScomp.toFloat(monh.getHpMax());
					if(rateMin > rateTemp) {
						iMonMin = i;
						rateMin = rateTemp;
					}
				}
			}

			if(iMonMin < 0) {
				break;
			}

			++_numUseHerbDic[iMonMin];
			++_numUseHerb;

			hpTempList[iMonMin] = ZnUtils.min(hpTempList[iMonMin] + rule.calcHerbHeal(specItemHerb, pItemData.m_damage), (aMons[iMonMin] as IMonsterHp).getHpMax());
		}

		// 洙晉ﾄ｣ﾤｦ
		_bMax = true;
		// Checks the live HP, not the simulated HP, so it describes the state before any herb;
		// dead monsters never clear a flag.
		_bMaxAlmost = true;
		for(i = 0; i < numMon; ++i) {
			monh = aMons[i] as IMonsterHp;
			if(_bMax && monh.getAlive() && monh.getHpNow() < monh.getHpMax()) {
				_bMax = false;
			}

			int iHpMax = AScomp.toInt(monh.getHpMax() * _HP_RATIO);
			if(monh.getAlive() && monh.getHpNow() < iHpMax) {
				_bMaxAlmost = false;
			}

			// Once both flags are false, no later monster can change them.
			if((_bMax == false) && (_bMaxAlmost == false)) {
				break;
			}
		}

		return _numUseHerb;
	}

}
