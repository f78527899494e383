/*
 * Consumable item read from XML and applied to a target through useItem. setXml fills the common
 * fields through the base class, then reads the effect parameters, the usage flags and the list of
 * Condition ids. useItem must come after setXml, because it branches on the consume category and
 * damage type read there. Each branch computes one amount and passes it to the matching heal,
 * cure, tension or revival call on the target, together with the use count and the effect objects.
 */
using System.Collections;

/// <summary>
/// 消費系アイテム（薬草、兵糧丸）.
/// </summary>
public class ProfileItemConsume : ProfileItemData
{
	//----------------------
	// 回復効果
	private int			_resist1         = 0;		// 異常耐性効果1
	private int			_resist2         = 0;		// 異常耐性効果2
	private int			_consumeCategory = 0;		// 消費カテゴリ (2:体力回復, 3:気力回復)
	private ArrayList	_aConditionId;					// 治療ID
	private int			_damage;						// 回復スキル計算値（固定）
	private int			_damageMax;						// 回復スキル計算値（最大）
	private float		_damageNumber;					// 回復スキル計算値（固定）
	private float		_damageMaxNumber;				// 回復スキル計算値（最大）
	private int			_damageType;					// 回復タイプ；Ｒａｎｄｏｍ、Ｆｉｘｅｄ
	//----------------------

	public ProfileItemConsume()
	{
	}
	
	public int			m_resist1			{ get { return _resist1; } }		// 異常耐性効果1
	public int			m_resist2			{ get { return _resist2; } }		// 異常耐性効果2
	public int			m_consumeCategory	{ get { return _consumeCategory; } } // 消費カテゴリ (2:体力回復, 3:気力回復)
	public ArrayList	m_aConditionId		{ get { return _aConditionId; } }	// 治療ID
	public int			m_damage			{ get { return _damage; } }			// 回復スキル計算値（固定）
	public int			m_damageMax			{ get { return _damageMax; } }		// 回復スキル計算値（最大）
	public float		m_damageNumber		{ get { return _damageNumber; } }			// 回復スキル計算値（固定）
	public float		m_damageMaxNumber	{ get { return _damageMaxNumber; } }		// 回復スキル計算値（最大）
	public int			m_damageType		{ get { return _damageType; } }		// 回復タイプ；Ｒａｎｄｏｍ、Ｆｉｘｅｄ
	
	public bool	m_bUseCourse { get { return _bUseCourse; } } // コースで使用できる
	public bool	m_bUseFormation { get { return _bUseFormation; } } // 陣形で使用できる
	public bool	m_bUseFarm { get { return _bUseFarm; } }
	
	////////////////////////////////////////////////////////////////////////////////
	
	private bool _bUseCourse;
	private bool _bUseFormation;
	private bool _bUseFarm;
	
	/// <summary>
	/// 個別の部分をコンセプト通りXMLから取得 
	/// </summary>
	/// <param name="dataXml">Data xml.</param>
	public override void				setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );
		
		_resist1 = AScomp.toInt(dataXml["@resist1"]); // 異常耐性効果1
		_resist2 = AScomp.toInt(dataXml["@resist2"]); // 異常耐性効果2
		_consumeCategory = AScomp.toInt(dataXml["@category"]); // 消費カテゴリ (2:体力回復, 3:気力回復)
		
		_damage = AScomp.toInt(dataXml["@damage"]); // 回復スキル計算値（固定）
		_damageMax = AScomp.toInt(dataXml["@damageMax"]); // 回復スキル計算値（最大）
		_damageNumber = AScomp.toFloat(dataXml["@damage"]); // 回復スキル計算値（固定）
		_damageMaxNumber = AScomp.toFloat(dataXml["@damageMax"]); // 回復スキル計算値（最大）
		_damageType = AScomp.toInt(dataXml["@damageType"]); // 回復タイプ；Ｒａｎｄｏｍ、Ｆｉｘｅｄ
		// Any nonzero value enables these flags, so 2 counts as true just as 1 does.
		_bUseCourse         = AScomp.toInt( dataXml["@useCourse"]         ) == 0 ? false : true; // コースで使用できる
		_bUseFormation      = AScomp.toInt( dataXml["@useFormation"]      ) == 0 ? false : true; // 陣形で使用できる
		_bUseFarm           = AScomp.toInt( dataXml["@useFarm"]           ) == 0 ? false : true;
		
		// Rebuilt on every call. Only child elements named Condition add their @id, in document
		// order.
		_aConditionId = new ArrayList();
		
		XMLNodeList xmlList = dataXml.elements();
		foreach (XMLNode cond in xmlList) {
			XMLNode condXml = cond as XMLNode;
			if (condXml.localName().ToString() != "Condition") {
				continue;
			}
			_aConditionId.Add( AScomp.toInt(condXml["@id"]) );
		}
	}

	////////////////////////////////////////////////////////////////////////////
	
	public override void	useItem( IItemUsable mons, int numUse, pumpkin.display.DisplayObjectContainer effParent, EffectManager effMng, IParadeRule paradeRule )
	{
		// Stays 0 when the damage type matches no branch of its category, so the target is still
		// called, with an amount of 0.
		int		val = 0;
		switch (m_consumeCategory) {
		case 2:	//ITEM_CONSUME_HP
			if (m_damageType == 0) {
				// Both bounds pass through the rule's herb adjustment and are rounded up before
				// the random pick between them.
				int		val1 = (int)UnityEngine.Mathf.Ceil( paradeRule.calcHerbHeal( m_spec, m_damage    ) );
				int		val2 = (int)UnityEngine.Mathf.Ceil( paradeRule.calcHerbHeal( m_spec, m_damageMax ) );
				val = ZnRandom.globalInstance().getRange16( val1, val2 );
			}
			else if (m_damageType == 3) {
				float	heal = paradeRule.calcHerbHeal( m_spec, m_damageNumber );
				// The heal is a ratio of max HP, rounded up: with max HP 130 and a heal factor of
				// 0.25, Ceil(32.5) gives 33.
				val = AScomp.toInt( UnityEngine.Mathf.Ceil( mons.getHpMax() * heal ) );
			}
			mons.useItemHealHp( val, numUse, effParent, effMng );
			break;
		case 3:	//ITEM_CONSUME_SP
			if (m_damageType == 0) {
				// The SP range uses the raw values, with no parade rule adjustment.
				val = ZnRandom.globalInstance().getRange16( m_damage, m_damageMax );
			}
			else if (m_damageType == 4) {
				val = AScomp.toInt( UnityEngine.Mathf.Ceil( mons.getMpMax() * m_damageNumber ) );
			}
			mons.useItemHealMp( val, numUse, effParent, effMng );
			break;
		case 6:	//ITEM_CONSUME_CONDITION_CURE
			// A ratio of 0 or less means no HP is restored and -1 is passed. Otherwise the amount
			// is either fixed or a ratio of max HP, converted without Ceil.
			if (m_damageNumber > 0) {
				if (m_damageType == 0) {
					val = m_damage;
				}
				else if (m_damageType == 3) {
					val = AScomp.toInt( mons.getHpMax() * m_damageNumber );
				}
			}
			else {
				val = -1;
			}
			mons.useItemCure( m_aConditionId, val, numUse, effParent, effMng );
			break;
		case 4:	//ITEM_CONSUME_TENSION_UP
			// Capped at Config.TENSION_UP_VAL_MAX, so a larger damage value gives the cap instead.
			val = UnityEngine.Mathf.Min( m_damage, Config.TENSION_UP_VAL_MAX );
			mons.useItemTensionUp( val, numUse, effParent, effMng );
			break;
		case 5:	//ITEM_CONSUME_REVIVAL
			val = AScomp.toInt( mons.getHpMax() * m_damageNumber );
			mons.useItemRevival( val, numUse, effParent, effMng );
			break;
			
		default:
			DebugUtil.assert( false, "未実装カテゴリ " + m_consumeCategory );
			break;
		}
	}
}
