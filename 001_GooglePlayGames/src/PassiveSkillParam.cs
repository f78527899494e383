/*
 * Builds passive skills from XML and applies them to monster numbers. Each PassiveSkillParam reads
 * its id, name and explanation, then turns every Effect child into a PassiveSkillBase subclass
 * chosen by its category attribute: SkillStatus for profile stats, SkillAction for damage, and
 * SkillSpecial for tension, experience, gold and MP cost. The public calc methods pass one number
 * through the effect list in XML order. Each effect returns the number unchanged unless its
 * filters match and its type code fits the requested CALCTYPE. A matching effect either adds a
 * fixed value or multiplies by a percentage and rounds up.
 */
using UnityEngine;
using System.Collections;

public class PassiveSkillParam
{
	private int						_id;
	private string					_name;
	private string					_explanation;
	/// <summary>
	/// Effects are kept in XML order. The calc methods depend on this order because each effect's
	/// output is the next effect's input.
	/// </summary>
	private ArrayList				_aEffect = new ArrayList();

	public PassiveSkillParam(XMLNode skillXml)
	{
		_id					= AScomp.toInt(skillXml["@id"]);
		_name				= (string)skillXml["@name"];
		_explanation		= (string)skillXml["@explanation"];
		// Effect children are optional. With none, the list stays empty, isEffectTarget returns
		// false and every calc method returns its input unchanged.
		if( skillXml.ContainsKey("Effect") == true )
		{
			foreach( XMLNode effectXml in skillXml.GetNodeList("Effect") )
			{
				// The order here fixes the calc order. With a +10 effect followed by a 150 percent
				// scale, 100 becomes 110 and then 165; in the reverse order it becomes 150 and
				// then 160.
				_aEffect.Add( PassiveSkillBase.generatePassiveSkill(effectXml) );
			}
		}
	}

	public int		m_id			{ get { return _id; } }
	public string	m_name			{ get { return _name; } }
	public string	m_explanation	{ get { return _explanation; } }

	/// <summary>
	/// Returns true when at least one effect's owner filters (sex, form, tribe, selection id) match
	/// the monster. It checks only isEnable, so an effect's type, target and category play no part
	/// here.
	/// </summary>
	public bool isEffectTarget(ProfileMonster profMons)
	{
		bool bRet = false;
		foreach( PassiveSkillBase effect in _aEffect )
		{
			// Every effect is still visited after a match, but once bRet is true the || operator
			// skips the isEnable call.
			bRet = bRet || effect.isEnable(profMons);
		}
		return bRet;
	}

	/// <summary>
	/// Passes the profile stat named by methodType through every effect. Only SkillStatus overrides
	/// these hooks, so action and special effects leave the value as it is. A CALCTYPE not listed
	/// here also leaves the value unchanged.
	/// </summary>
	public int calcStatus(PassiveSkillHelper.CALCTYPE methodType, int value, ProfileMonster profMons)
	{
		foreach( PassiveSkillBase effect in _aEffect )
		{
			switch( methodType )
			{
			case PassiveSkillHelper.CALCTYPE.STATUS_HP:		value = effect.calcStatusHp(value, profMons);		break;
			case PassiveSkillHelper.CALCTYPE.STATUS_MP:		value = effect.calcStatusMp(value, profMons);		break;
			case PassiveSkillHelper.CALCTYPE.STATUS_ATK:	value = effect.calcStatusAtk(value, profMons);		break;
			case PassiveSkillHelper.CALCTYPE.STATUS_DEF:	value = effect.calcStatusDef(value, profMons);		break;
			case PassiveSkillHelper.CALCTYPE.STATUS_AGL:	value = effect.calcStatusAgl(value, profMons);		break;
			case PassiveSkillHelper.CALCTYPE.STATUS_INT:	value = effect.calcStatusInt(value, profMons);		break;
			// Critical and dodge use the integer variants, so they get the whole-number rounding
			// of _calcInt and not the two-decimal rounding of _calcNumber.
			case PassiveSkillHelper.CALCTYPE.STATUS_CRT:	value = effect.calcStatusCrtByInt(value, profMons);	break;
			case PassiveSkillHelper.CALCTYPE.STATUS_DDG:	value = effect.calcStatusDdgByInt(value, profMons);	break;
			}
		}
		return value;
	}

	/// <summary>
	/// Passes a damage figure through every effect for one kind of attack. Only SkillAction
	/// overrides these hooks, and each hook decides for itself which of the attacker and defender
	/// it checks. An unlisted CALCTYPE returns the damage unchanged.
	/// </summary>
	public int calcDamageOffense(PassiveSkillHelper.CALCTYPE methodType, int damage, BattleMonster attackMons, BattleMonster damageMons)
	{
		foreach( PassiveSkillBase effect in _aEffect )
		{
			switch( methodType )
			{
			case PassiveSkillHelper.CALCTYPE.OFFENCE_PHYSICAL:	damage = effect.calcPhysicalDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_SPELL:		damage = effect.calcSpellDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_HEAL:		damage = effect.calcHealDamage(damage, attackMons, damageMons);			break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_RIHOIMI:	damage = effect.calcRihoimiDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_BREATH:	damage = effect.calcBreathDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_ZANGEKI:	damage = effect.calcZangekiDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_TAIGI:		damage = effect.calcTaigiDamage(damage, attackMons, damageMons);		break;
			case PassiveSkillHelper.CALCTYPE.OFFENCE_POISON:	damage = effect.calcPoisonDamage(damage, attackMons, damageMons);		break;
			}
		}
		return damage;
	}

	/// <summary>
	/// Handles only DEFENCE_DAMAGE_CUT. The hook matches its filters against the damaged monster's
	/// profile, not the attacker's.
	/// </summary>
	public int calcDamageDefence(PassiveSkillHelper.CALCTYPE methodType, int damage, BattleMonster attackMons, BattleMonster damageMons)
	{
		foreach( PassiveSkillBase effect in _aEffect )
		{
			switch( methodType )
			{
			case PassiveSkillHelper.CALCTYPE.DEFENCE_DAMAGE_CUT:	damage = effect.calcDamageCut(damage, attackMons, damageMons);			break;
			}
		}
		return damage;
	}

	/// <summary>
	/// Passes a battle value (tension, experience, gold or MP cost) through every effect. Only
	/// SkillSpecial overrides these hooks.
	/// </summary>
	public int calcSpecial(PassiveSkillHelper.CALCTYPE methodType, int value, BattleMonster battleMons, ArrayList aPartyBattleMons)
	{
		foreach( PassiveSkillBase effect in _aEffect )
		{
			switch( methodType )
			{
			case PassiveSkillHelper.CALCTYPE.SP_ENCOUNT_TENSION:value = effect.calcEncountTension(value, battleMons);						break;
			case PassiveSkillHelper.CALCTYPE.SP_KAISIN_TENSION:	value = effect.calcKaisinTenstion(value, battleMons);						break;
			case PassiveSkillHelper.CALCTYPE.SP_TUKON_TENSION:	value = effect.calcTukonTension(value, battleMons);							break;
			case PassiveSkillHelper.CALCTYPE.SP_EXP:			value = effect.calcExp(value, battleMons);									break;
			case PassiveSkillHelper.CALCTYPE.SP_GOLD:			value = effect.calcGold(value, battleMons);									break;
			case PassiveSkillHelper.CALCTYPE.SP_MP:				value = effect.calcExpendMp(value, battleMons);								break;
			}
		}
		return value;
	}

	// ============================================================
	// Private methods
	// ============================================================

	private int _eachEffectAction(string methodName, int damage, BattleMonster attackMons, BattleMonster damageMons)
	{
		return damage;
	}

	private Type _eachEffectSpecial<Type>(string methodName, Type value, BattleMonster battleMons)
	{
		return value;
	}

	// ============================================================
	// Private class
	// ============================================================
	
	private class PassiveSkillBase
	{
		protected bool	_bScale;								//!< 一つしか使用しない値を用意するためフラグで切り替える
		protected int	_sex		= -1;
		protected int	_tribe		= -1;
		protected int	_selectId	= -1;
		protected int	_form		= -1;
		protected int	_category	= -1;
		protected int	_type		= -1;
		protected int	_target		= -1;
		protected int	_target_form= -1;
		/// <summary>
		/// _value and _scale both start at -1, and only the one selected by _bScale is ever read by
		/// _calcInt and _calcNumber.
		/// </summary>
		protected int	_value		= -1;
		protected float	_scale		= -1;

		/// <summary>
		/// category, type and target are read without a presence check, so every Effect node must
		/// carry them. Every other filter is optional.
		/// </summary>
		public PassiveSkillBase(XMLNode skillXml)
		{
			// 引数で未設定(-1)のままな場合は対象外を意味し、共通の設定オプション
			if( skillXml.ContainsKey("@sex") == true )
			{
				_sex = AScomp.toInt(skillXml["@sex"]);
			}
			if( skillXml.ContainsKey("@tribe") == true )
			{
				_tribe = AScomp.toInt(skillXml["@tribe"]);
			}
			if( skillXml.ContainsKey("@selectId") == true )
			{
				_selectId = AScomp.toInt(skillXml["@selectId"]);
			}
			if( skillXml.ContainsKey("@form") == true )
			{
				_form = AScomp.toInt(skillXml["@form"]);
			}
			_category = AScomp.toInt(skillXml["@category"]);
			_type = AScomp.toInt(skillXml["@type"]);
			// hasAction という要素で処理するためtargetは必ず記述が必要
			_target = AScomp.toInt(skillXml["@target"]);
			if( skillXml.ContainsKey("@target_form") == true )
			{
				_target_form = AScomp.toInt(skillXml["@target_form"]);
			}
			// 固定値 or 倍率設定
			if( skillXml.ContainsKey("@value") == true )
			{
				_value = AScomp.toInt(skillXml["@value"]);
			}
			else
			{
				// Without @value the effect is a percentage. For example, @scale 120 becomes 1.2
				// after the division below, and _calcInt then multiplies by it.
				_scale = AScomp.toFloat(skillXml["@scale"]);
				_bScale		= true;
				_scale		/= 100.0f;
			}
		}

		public static PassiveSkillBase generatePassiveSkill(XMLNode skillXml)
		{
			int category = AScomp.toInt(skillXml["@category"]);
			if( category == 0 )		return new SkillStatus(skillXml);
			if( category == 1 )		return new SkillAction(skillXml);
			if( category == 2 )		return new SkillSpecial(skillXml);
			DebugUtil.assert(false, "登録されていないカテゴリのパッシブスキル." + category);
			return null;
		}
		
		/// <summary>
		/// Every hook in the base class returns its input unchanged. Each subclass overrides only
		/// the hooks for its own category, so the other hooks do nothing when PassiveSkillParam
		/// calls them.
		/// </summary>
		public virtual int calcStatusHp(int hp, ProfileMonster profMons)															{ return hp; }
		public virtual int calcStatusMp(int mp, ProfileMonster profMons)															{ return mp; }
		public virtual int calcStatusAtk(int atk, ProfileMonster profMons)															{ return atk; }
		public virtual int calcStatusDef(int def, ProfileMonster profMons)															{ return def; }
		public virtual int calcStatusAgl(int agl, ProfileMonster profMons)															{ return agl; }
		public virtual int calcStatusInt(int inte, ProfileMonster profMons)															{ return inte; }
		public virtual float calcStatusDdg(float ddg, ProfileMonster profMons)														{ return ddg; }
		public virtual int calcStatusDdgByInt(int ddg, ProfileMonster profMons)														{ return ddg; }
		public virtual float calcStatusCrt(float crt, ProfileMonster profMons)														{ return crt; }
		public virtual int calcStatusCrtByInt(int crt, ProfileMonster profMons)														{ return crt; }

		public virtual int calcPhysicalDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ return damage; }
		public virtual int calcSpellDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }
		public virtual int calcHealDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }
		public virtual int calcRihoimiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ return damage; }
		public virtual int calcBreathDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }
		public virtual int calcZangekiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ return damage; }
		public virtual int calcTaigiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }
		public virtual int calcPoisonDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }
		public virtual int calcDamageCut(int damage, BattleMonster attackMons, BattleMonster damageMons)							{ return damage; }

		public virtual int calcEncountTension(int tension, BattleMonster battleMons)												{ return tension; }
		public virtual int calcKaisinTenstion(int tension, BattleMonster battleMons)												{ return tension; }
		public virtual int calcTukonTension(int tension, BattleMonster battleMons)													{ return tension; }
		public virtual int calcExp(int exp, BattleMonster battleMons)																{ return exp; }
		public virtual int calcGold(int gold, BattleMonster battleMons)																{ return gold; }
		public virtual int calcExpendMp(int damage, BattleMonster battleMons)														{ return damage; }

		/// <summary>
		/// Matches the owner's profile against every filter that is set, and all of them must hold.
		/// An effect with none of sex, form, tribe or selectId set never matches, so every effect
		/// that should apply needs at least one of them.
		/// </summary>
		public virtual bool isEnable(ProfileMonster profMons)
		{
			if( _sex == -1 && _form == -1 && _tribe == -1 && _selectId == -1 )		return false;
			// A selection id only has meaning together with a tribe, because it is compared only
			// in the tribe 0 branch below.
			DebugUtil.assert(_tribe != -1 || _selectId == -1, "個別識別IDの設定方法が間違ってます");
			if( _sex != -1 && _sex != profMons.m_sex )								return false;
			if( _form != -1 && _form != profMons.m_profSpecies.m_tacticalForm )		return false;

			if( _tribe != -1 )
			{
				// Tribe 0 switches from matching by tribe to matching a single species by its
				// passive-skill selection id.
				if( _tribe == 0 )
				{
					// 個別識別
					DebugUtil.assert(_selectId != -1, "個別識別用IDが設定されていません");
					if( _selectId != profMons.m_profSpecies.m_passiveSkillSelectId )	return false;
				}
				else
				{
					if( _isEffectTribe(profMons) == false )								return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Translates the XML tribe code through a fixed table before comparing it with the
		/// profile's tribe. For example, _tribe 5 maps to 2 and _tribe 3 maps to 4. isEnable calls
		/// this only for nonzero tribes.
		/// </summary>
		protected virtual bool _isEffectTribe(ProfileMonster profMons)
		{
			// The table is rebuilt on every call and holds only the codes 1 to 8.
			Hashtable tribeHash = new Hashtable();
			tribeHash[1] = 0;
			tribeHash[2] = 1;
			tribeHash[5] = 2;
			tribeHash[4] = 3;
			tribeHash[3] = 4;
			tribeHash[6] = 5;
			tribeHash[7] = 6;
			tribeHash[8] = 7;
			if( _tribe == 0 )
			{
				DebugUtil.assert(false, "個別IDしていは未対応です。実装する必要があります。");
			}
			else
			{
				int effectTribe = AScomp.toInt(tribeHash[_tribe]);
				if( effectTribe != profMons.m_profSpecies.m_tribe )						return false;
			}
			return true;
		}

		protected virtual bool _isTargetValid(BattleMonster attackMons, BattleMonster damageMons)
		{
			Hashtable tribeHash = new Hashtable();
			tribeHash[1] = 0;
			tribeHash[2] = 1;
			tribeHash[5] = 2;
			tribeHash[4] = 3;
			tribeHash[3] = 4;
			tribeHash[6] = 5;
			tribeHash[7] = 6;
			tribeHash[8] = 7;
			if( _target == 0 )
			{
				// The null check is part of the target 0 rule, so a missing attacker makes the
				// effect not apply instead of reaching m_division.
				if( attackMons == null || attackMons.m_division != damageMons.m_division )	return false;
			}
			else
			{
				int need = AScomp.toInt(tribeHash[_target]);
				if( damageMons.m_profMons.m_profSpecies.m_tribe != need )					return false;
				// 指定可能なら判定
				if( _target_form != -1 )
				{
					if( damageMons.m_profMons.m_profSpecies.m_tacticalForm != _target_form )	return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Fixed effects add _value. Scaled effects multiply, print the product to three decimals
		/// and round that up, so 45 at scale 1.1 gives 49.5 and then 50. Printing first removes
		/// float error below the third decimal, which Ceil would otherwise push up to the next
		/// whole number.
		/// </summary>
		protected virtual int _calcInt(int value)
		{
			if( _bScale == true )										value = AScomp.toInt( Mathf.Ceil( AScomp.toFloat(Printf.printf("%.3f", value * _scale)) ) );
			else														value += _value;
			return value;
		}

		protected virtual float _calcNumber(float value)
		{
			// This float version rounds up to two decimals. For example, 0.123 at scale 1.5 gives
			// 0.1845, which becomes 18.45, then 19, then 0.19. Fixed effects simply add _value.
			if( _bScale == true )										value = Mathf.Ceil(value * 100.0f * _scale) / 100.0f;
			else														value += _value;
			return value;
		}
	}

	// ============================================================
	// Private class
	// ============================================================
	
	private class SkillStatus : PassiveSkillBase
	{
		/// <summary>
		/// Status effects compare _type with a code for each stat: 0 HP, 1 MP, 2 attack, 3 defence,
		/// 4 agility, 5 intelligence, 6 critical and 7 dodge.
		/// </summary>
		public SkillStatus(XMLNode skillXml):base(skillXml)
		{
		}
		
		public override int calcStatusHp(int hp, ProfileMonster profMons)														{ if( _isEnable(profMons) == false || _type != 0 ) { return hp; } return _calcInt(hp); }
		public override int calcStatusMp(int mp, ProfileMonster profMons)														{ if( _isEnable(profMons) == false || _type != 1 ) { return mp; } return _calcInt(mp); }
		public override int calcStatusAtk(int atk, ProfileMonster profMons)														{ if( _isEnable(profMons) == false || _type != 2 ) { return atk; } return _calcInt(atk); }
		public override int calcStatusDef(int def, ProfileMonster profMons)														{ if( _isEnable(profMons) == false || _type != 3 ) { return def; } return _calcInt(def); }
		public override int calcStatusAgl(int agl, ProfileMonster profMons)														{ if( _isEnable(profMons) == false || _type != 4 ) { return agl; } return _calcInt(agl); }
		public override int calcStatusInt(int inte, ProfileMonster profMons)													{ if( _isEnable(profMons) == false || _type != 5 ) { return inte; } return _calcInt(inte); }
		public override int calcStatusDdgByInt(int ddg, ProfileMonster profMons)												{ if( _isEnable(profMons) == false || _type != 7 ) { return ddg; } return _calcInt(ddg); }
		public override int calcStatusCrtByInt(int crt, ProfileMonster profMons)												{ if( _isEnable(profMons) == false || _type != 6 ) { return crt; } return _calcInt(crt); }
		
		/// <summary>
		/// Status hooks have no second monster, so only the owner filters are checked. _target is
		/// asserted to be 0 but is never compared.
		/// </summary>
		private bool _isEnable(ProfileMonster profMons)
		{
			// 個体数値は自分にしか使わない予定なのでそれに併せて作っている
			if( isEnable(profMons) == false )																					return false;
			DebugUtil.assert(_target == 0, "現在、味方以外は非対応です");
			return true;
		}
	}
	
	// ============================================================
	// Private class
	// ============================================================
	
	private class SkillAction : PassiveSkillBase
	{
		/// <summary>
		/// Action effects use these type codes: 0 physical, 1 spell, 2 heal and Rihoimi, 3 breath,
		/// 4 Taigi, 5 Zangeki, 6 poison and 7 damage cut. Most hooks require both the attacker's
		/// filters and the target rule, while Rihoimi, poison and damage cut each relax this.
		/// </summary>
		public SkillAction(XMLNode skillXml):base(skillXml)
		{
		}
		public override int calcPhysicalDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)					{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 0 ) { return damage; } return _calcInt(damage); }
		public override int calcSpellDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 1 ) { return damage; } return _calcInt(damage); }
		public override int calcHealDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 2 ) { return damage; } return _calcInt(damage); }
		/// <summary>
		/// This hook never checks the attacker's own filters and accepts a null attacker. With an
		/// attacker, only the target rule applies; without one, only target 0 passes. It shares
		/// type code 2 with heal damage.
		/// </summary>
		public override int calcRihoimiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)					{
			if( attackMons != null )
			{
				if( _isTargetValid(attackMons, damageMons) == false )															{ return damage; }
			}
			else
			{
				if( _target != 0 )																								{ return damage; }
			}
			if( _type != 2 ) { return damage; } return _calcInt(damage);
		}
		public override int calcBreathDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)					{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 3 ) { return damage; } return _calcInt(damage); }
		public override int calcZangekiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)					{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 5 ) { return damage; } return _calcInt(damage); }
		public override int calcTaigiDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ if( _isEnable(attackMons, damageMons) == false ) { return damage; } if( _type != 4 ) { return damage; } return _calcInt(damage); }
		/// <summary>
		/// Poison checks only the target rule and skips the attacker's filters, so the attacker may
		/// be null for any target other than 0.
		/// </summary>
		public override int calcPoisonDamage(int damage, BattleMonster attackMons, BattleMonster damageMons)					{ if( _isTargetValid(attackMons, damageMons) == false ) { return damage; } if( _type != 6 ) { return damage; } return _calcInt(damage); }
		/// <summary>
		/// Damage cut matches the filters against the damaged monster's profile and ignores the
		/// target rule entirely.
		/// </summary>
		public override int calcDamageCut(int damage, BattleMonster attackMons, BattleMonster damageMons)						{ if( isEnable(damageMons.m_profMons) == false ) { return damage; } if( _type != 7 ) { return damage; } return _calcInt(damage); }

		/// <summary>
		/// attackMons must be non-null here, because its profile is read before the target rule
		/// runs.
		/// </summary>
		private bool _isEnable(BattleMonster attackMons, BattleMonster damageMons)
		{
			// 操作モンスターが設定を持っていない場合は処理無し
			if( isEnable(attackMons.m_profMons) == false )																		return false;
			// 攻撃対象が対象でない場合はダメージ変化無し
			if( _isTargetValid(attackMons, damageMons) == false )																return false;
			return true;
		}
	}
	
	// ============================================================
	// Private class
	// ============================================================
	
	private class SkillSpecial : PassiveSkillBase
	{
		/// <summary>
		/// Special effects use these type codes: 0 MP cost, 1 encounter tension, 2 Kaisin tension,
		/// 3 Tukon tension, 4 experience and 5 gold. Like status effects, they check only the
		/// holder's own filters.
		/// </summary>
		public SkillSpecial(XMLNode skillXml):base(skillXml)
		{
		}

		public override int calcEncountTension(int tension, BattleMonster battleMons)											{ if( _isEnable(battleMons) == false || _type != 1 ) { return tension; } return _calcInt(tension); }
		public override int calcKaisinTenstion(int tension, BattleMonster battleMons)											{ if( _isEnable(battleMons) == false || _type != 2 ) { return tension; } return _calcInt(tension); }
		public override int calcTukonTension(int tension, BattleMonster battleMons)												{ if( _isEnable(battleMons) == false || _type != 3 ) { return tension; } return _calcInt(tension); }
		public override int calcExp(int exp, BattleMonster battleMons)															{ if( _isEnable(battleMons) == false || _type != 4 ) { return exp; } return _calcInt(exp); }
		public override int calcGold(int gold, BattleMonster battleMons)														{ if( _isEnable(battleMons) == false || _type != 5 ) { return gold; } return _calcInt(gold); }
		public override int calcExpendMp(int mp, BattleMonster battleMons)														{ if( _isEnable(battleMons) == false || _type != 0 ) { return mp; } return _calcInt(mp); }


		/// <summary>
		/// battleMons must be non-null, because its profile is read directly.
		/// </summary>
		private bool _isEnable(BattleMonster battleMons)
		{
			// 個体数値は自分にしか使わない予定なのでそれに併せて作っている
			if( isEnable(battleMons.m_profMons) == false )																		return false;
			DebugUtil.assert(_target == 0, "現在、味方以外は非対応です");
			return true;
		}
	}
}
