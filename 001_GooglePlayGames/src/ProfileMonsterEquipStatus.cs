/*
 * Holds a monster's equipment stat bonuses and applies two defensive effects during battle. Values
 * arrive through the constructor or through setParam from a hashtable. Missing cut and guard lists
 * are replaced by zero-filled defaults of 13 and 21 entries, and the index-based lookups rely on
 * those sizes. calcEquipDamageCut tests each cut slot against the incoming skill or condition
 * through _checkValidDamageCut and applies only the largest cut. calcEquipGuardProb returns the
 * highest guard chance among the given resist ids, each one built by _getGuardProb from its own
 * slot plus a shared group slot.
 */
using System.Collections;
using UnityEngine;

public class ProfileMonsterEquipStatus
{
	private int _hp;
	private int _mp;
	private int _atk;
	private int _def;
	private int _agl;
	private int _int;
	private float _crt;
	private float _ddg;
	/// <summary>
	/// Percent reductions (0 to 100), one per damage-cut slot, read by index 0 to 12 in
	/// calcEquipDamageCut.
	/// </summary>
	private ArrayList _aDamageCut;
	/// <summary>
	/// Guard chances per slot; _getGuardProb reads indexes up to 20, so the list needs at least 21
	/// entries.
	/// </summary>
	private ArrayList _aGuardProb;

	protected static int[] _A_DISPRESIST = new int[]{ 7, 8, 9, 10 };

	public int m_hp{ get{ return _hp; } }

	public int m_mp{ get{ return _mp; } }

	public int m_atk{ get{ return _atk; } }

	public int m_def{ get{ return _def; } }

	public int m_agl{ get{ return _agl; } }

	public int m_int{ get{ return _int; } }

	public float m_crt{ get{ return _crt; } }

	public float m_ddg{ get{ return _ddg; } }

	public ArrayList m_aDamageCut{ get{ return _aDamageCut; } }

	public ArrayList m_aGuardProb{ get{ return _aGuardProb; } }

	public ProfileMonsterEquipStatus(
		int hp=0,int mp=0,int atk=0,int def=0,int agl=0,int intel=0,
		float crt=0.0f,float ddg=0.0f,
		ArrayList aDamageCut=null, ArrayList aGuardProb=null
	)
	{
		_hp = hp;
		_mp = mp;
		_atk = atk;
		_def = def;
		_agl = agl;
		_int = intel;
		
		_crt = crt;
		_ddg = ddg;
		
		// A null list becomes a zero-filled default; a non-null list is stored as it is, not
		// copied.
		_setDamageCut(aDamageCut);
		_setGuardProb(aGuardProb);
		
	}

	public void setParam(Hashtable param)
	{
		if( param == null ){ return; }
		_hp = AScomp.toInt( param["HP"]);
		_mp = AScomp.toInt( param["MP"]);
		_atk = AScomp.toInt( param["Atk"]);
		_def = AScomp.toInt( param["Def"]);
		_agl = AScomp.toInt( param["Agl"]);
		_int = AScomp.toInt( param["Int"]);
		
		_crt = AScomp.toFloat( param["Crt"]);
		_ddg = AScomp.toFloat( param["Ddg"]);
		
		// ArrayList.Clone makes a shallow copy, so later edits to the hashtable's list do not
		// reach this object; a value that is not an ArrayList makes the as cast yield null, and
		// Clone then throws.
		if( param.ContainsKey("aDamageCut") && param["aDamageCut"] != null ){
			_aDamageCut = (param["aDamageCut"] as ArrayList).Clone() as ArrayList;
		}else{
			_setDamageCut(null);
		}
		
		if( param.ContainsKey("aGuardProb") && param["aGuardProb"] != null ){
			_aGuardProb = (param["aGuardProb"] as ArrayList).Clone() as ArrayList;
		}else{
			_setGuardProb(null);
		}
		
	}

	public ProfileMonsterEquipStatus clone()
	{
		// The new object receives the same two list instances, so changing an element of either
		// list is seen by both objects.
		return new ProfileMonsterEquipStatus(
		_hp, _mp, _atk, _def, _agl, _int, _crt, _ddg, _aDamageCut, _aGuardProb);
	}

	private void _setDamageCut(ArrayList aDamageCut)
	{
		if( aDamageCut == null ){
			_aDamageCut = new ArrayList();
			for( int i=0; i<10+1+2; i++ ){
				_aDamageCut.Add(0);
			}
		}else{
			_aDamageCut = aDamageCut;
		}
	}

	private void _setGuardProb(ArrayList aGuardProb)
	{
		if( aGuardProb == null ){
			_aGuardProb = new ArrayList();
			for( int i=0; i<21; i++ ){
				_aGuardProb.Add(0);
			}
		}else{
			_aGuardProb = aGuardProb;
		}
	}

	///
	/// ダメージカット計算
	///
	public DamageInfo calcEquipDamageCut(DamageInfo dmg, AbilityParam skill)
	{
		float value = AScomp.toFloat(dmg.m_value);
		int bestIndex = -1;
		int maxCut = 0;
		
		// Only the single best slot counts and cuts are not summed; ties keep the lower index
		// because the test is strict. Example: damage 250, with 10% in slot 7 for a hierarchy-1
		// skill and 20% in slot 0 for a skill with resist 0, gives cuts of 25 and 50, so damage
		// becomes 200.
		for(int i=0; i<10+1+2; i++){
			int cutPer = AScomp.toInt(m_aDamageCut[i]);
			int cutVal = 0;
			if( cutPer > 0 && this._checkValidDamageCut(i, dmg, skill) ){
				cutVal = this._calcDamageCut(value, cutPer);
			}
			if(cutVal > maxCut){
				bestIndex = i;
				maxCut = cutVal;
			}
		}
		
		if( bestIndex != -1 ){
			// Clamped so that a cut larger than the damage leaves 0 and never a negative value.
			dmg.m_value = Mathf.Max(dmg.m_value - maxCut, 0);
		}
		
		return dmg;
	}
	
	///
	/// 相手の攻撃力と軽減率からダメージカット値を求める
	///	@param damage - 攻撃力orダメージ値
	///	@param percent - 軽減率（0～100）
	///	@return ダメージ軽減の値を返す
	///
	protected int _calcDamageCut(float damage, int percent)
	{
		// Rounded up, so any positive percent of positive damage cuts at least 1: 33 damage at 10%
		// gives ceil(3.3) = 4.
		float rate = Mathf.Ceil(damage*(AScomp.toFloat(percent)/100.0f));
		
		return AScomp.toInt(rate);
	}
	
	protected bool _checkValidDamageCut(int type, DamageInfo dmg, AbilityParam skill)
	{
		// Slots 0 to 6 match a resist id in the skill's m_aResist, in the slot order
		// 0,3,1,2,4,6,5. Slots 7 to 11 match m_hierarchy. Slot 12 applies only when there is no
		// skill and the damage's m_conditionId is 1 or 2. Any other slot returns false.
		switch(type){
		case 0:
			return skill!=null && _checkResist(skill, 0);
		case 1:
			return skill!=null && _checkResist(skill, 3);
		case 2:
			return skill!=null && _checkResist(skill, 1);
		case 3:
			return skill!=null && _checkResist(skill, 2);
		case 4:
			return skill!=null && _checkResist(skill, 4);
		case 5:
			return skill!=null && _checkResist(skill, 6);
		case 6:
			return skill!=null && _checkResist(skill, 5);
		case 7:
			return skill!=null && skill.m_hierarchy == 1;
		case 8:
			return skill!=null && skill.m_hierarchy == 3;
		case 9:
			return skill!=null && skill.m_hierarchy == 2;
		case 10:
			return skill!=null && skill.m_hierarchy == 5;
		case 11:
			return skill!=null && skill.m_hierarchy == 4;
		case 12:
			return skill==null && ( dmg.m_conditionId==1 || dmg.m_conditionId==2 );
		default:
			return false;
		}
	}
	
	///
	/// 指定スキルが指定耐性を持っているかどうかを調べる
	///	@param skill - 耐性をもっているか調べるスキル
	///	@param resist - 指定する耐性
	///	@return スキルが指定耐性を持っていたらtrue
	///
	protected bool _checkResist(AbilityParam skill,int resist)
	{
		// Linear scan that returns on the first match.
		foreach(int val in skill.m_aResist){
			if(val == resist){ return true; }
		}
		return false;
	}

	public float calcEquipGuardProb(ArrayList aResistId)
	{
		float prob = 0.0f;
		// Takes the maximum, not the sum; ids of -1 are skipped, and an empty list returns 0.
		// Example: aGuardProb[4]=10 and aGuardProb[3]=5 give 15 for id 10.
		foreach(int resistId in aResistId){
			if(resistId!=-1){
				float temp = _getGuardProb(resistId);
				if(temp > prob){
					prob = temp;
				}
			}
		}
		return prob;
	}

	protected float _getGuardProb(int type)
	{
		// Each id adds its own slot to a shared slot. Ids 10 to 13 and 22 add slot 3; ids 14 to
		// 17, 21 and 27 add slot 2; ids 19, 20 and 23 to 26 add slot 1. Id 18 reads slot 0 alone,
		// and unknown ids give 0.
		switch(type){
		case 10:
			return AScomp.toFloat(m_aGuardProb[4])+AScomp.toFloat(m_aGuardProb[3]);
		case 11:
			return AScomp.toFloat(m_aGuardProb[5])+AScomp.toFloat(m_aGuardProb[3]);
		case 12:
			return AScomp.toFloat(m_aGuardProb[6])+AScomp.toFloat(m_aGuardProb[3]);
		case 13:
			return AScomp.toFloat(m_aGuardProb[7])+AScomp.toFloat(m_aGuardProb[3]);
		case 22:
			return AScomp.toFloat(m_aGuardProb[15])+AScomp.toFloat(m_aGuardProb[3]);
		
		case 14:
			return AScomp.toFloat(m_aGuardProb[8])+AScomp.toFloat(m_aGuardProb[2]);
		case 15:
			return AScomp.toFloat(m_aGuardProb[9])+AScomp.toFloat(m_aGuardProb[2]);
		case 16:
			return AScomp.toFloat(m_aGuardProb[10])+AScomp.toFloat(m_aGuardProb[2]);
		case 17:
			return AScomp.toFloat(m_aGuardProb[11])+AScomp.toFloat(m_aGuardProb[2]);
		case 21:
			return AScomp.toFloat(m_aGuardProb[14])+AScomp.toFloat(m_aGuardProb[2]);
		case 27:
			return AScomp.toFloat(m_aGuardProb[20])+AScomp.toFloat(m_aGuardProb[2]);
		
		case 18:
			return AScomp.toFloat(m_aGuardProb[0]);
		case 19:
			return AScomp.toFloat(m_aGuardProb[12])+AScomp.toFloat(m_aGuardProb[1]);
		case 20:
			return AScomp.toFloat(m_aGuardProb[13])+AScomp.toFloat(m_aGuardProb[1]);
		
		case 23:
			return AScomp.toFloat(m_aGuardProb[16])+AScomp.toFloat(m_aGuardProb[1]);
		case 24:
			return AScomp.toFloat(m_aGuardProb[17])+AScomp.toFloat(m_aGuardProb[1]);
		case 25:
			return AScomp.toFloat(m_aGuardProb[18])+AScomp.toFloat(m_aGuardProb[1]);
		case 26:
			return AScomp.toFloat(m_aGuardProb[19])+AScomp.toFloat(m_aGuardProb[1]);
		
		default:
			return 0.0f;
		}
	}

}
