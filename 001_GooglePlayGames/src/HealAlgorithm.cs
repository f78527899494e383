/*
 * Simulates spending the user's stock of one item on a list of monsters, without changing them.
 * Each pass picks the living monster with the lowest HP ratio below `rate`, counts one use for it
 * and adds `recovery` to its simulated HP. The per-monster counts, the total and whether any use
 * happened stay in fields for the getters until the next `simulation` call.
 */
using System.Collections;
using System;

public class HealAlgorithm
{
	protected bool _bHeal;

	protected int _numItem;
	protected int _numUseItem;
	protected ArrayList _aNumUseItem;

	protected int _recovery;

	public HealAlgorithm()
	{
		_numItem = 0;

		_bHeal = false;	// ﾎｼﾊ｣ﾔｪ

		_numUseItem = 0;
		_aNumUseItem = new ArrayList();
	}
	
	public void release()
	{
	}

	public bool m_bHeal
	{
		get {
			return _bHeal;
		}
	}

	public int m_numUseItem
	{
		get {
			return _numUseItem;
		}
	}

	public ArrayList m_aNumUseItem
	{
		get {
			return _aNumUseItem;
		}
	}

	public int m_numItem
	{
		get {
			return _numItem;
		}
	}

	public void simulation(ArrayList aMons, int itemId, double rate, int recovery)
	{
		int numMon = aMons.Count;

		_recovery = recovery;

		_numUseItem = 0;
		_bHeal = false;		// ﾎｼﾊ｣ﾔｪ

		_numItem = ProfileSystem.m_profileUser.getItemNumBySpec(ItemSpec.getSpecFromId(itemId));

		int i;
		IMonsterHp monh;

		ArrayList hpTempList = new ArrayList();
		ArrayList hpMaxTempList = new ArrayList();
		ArrayList alivTemp = new ArrayList();

		// Every monster gets a zero entry, so the list of counts lines up with `aMons` by index.
		_aNumUseItem.Clear();
		for(i = 0; i < numMon; ++i) {
			monh = aMons[i] as IMonsterHp;

			_aNumUseItem.Add(0);

			alivTemp.Add(monh.getAlive());

			if(itemId == 0) {
				hpTempList.Add(monh.getHpNow());
				hpMaxTempList.Add(monh.getHpMax());
			} else {
				hpTempList.Add(0);
				hpMaxTempList.Add(0);
			}
		}

		// Stops when simulated uses reach the owned count or no monster qualifies; with zero items
		// owned, nothing is counted.
		while(_numItem > _numUseItem) {

			int iMonMin = -1;

			// Only ratios strictly below `rate` qualify; with rate 0.5, HP 40/100 (0.4) wins over
			// 45/100, and ties keep the lower index.
			double rateMin = rate;

			for(i = 0; i < numMon; ++i) {
				int iHpMax = AScomp.toInt(hpMaxTempList[i]);
				if(Convert.ToBoolean(alivTemp[i]) && (AScomp.toInt(hpTempList[i]) < iHpMax)) {
					double rateTemp = (double)AScomp.toInt(hpTempList[i]) / iHpMax;
					if(rateMin > rateTemp) {
						iMonMin = i;
						rateMin = rateTemp;
					}
				}
			}

			if(iMonMin < 0) {
				break;
			}

			_aNumUseItem[iMonMin] = AScomp.toInt(_aNumUseItem[iMonMin]) + 1;
			_numUseItem = _numUseItem + 1;

			hpTempList[iMonMin] = ZnUtils.min(AScomp.toInt(hpTempList[iMonMin]) + _recovery, AScomp.toInt(hpMaxTempList[iMonMin]));
		}

		if(_numUseItem > 0) {
			_bHeal = true;
		}
	}

}
