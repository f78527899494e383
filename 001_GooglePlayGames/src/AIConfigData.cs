/*
 * Holds the tuning knobs that steer one creature's target search and skill choice, plus shared
 * numbers and per-strategy skill tables read from an XML parameter file. Each instance starts from
 * fixed defaults in its constructor and can then be changed through its property pairs. The static
 * side hands every read to one lazily created AIConfigXml, whose asynchronous load must have
 * finished before any of those values are read. The instance constructor also reads
 * AI_APPROACH_SKILL_RATE from that table, so creating an instance needs the load to be done as
 * well.
 */
using System.Collections;
using System.Collections.Generic;



public class AIConfigData {
	/// <summary>
	/// Target-choice modes for m_aimTarget; the constructor starts every instance on
	/// AICONFIG_AIM_NEAR.
	/// </summary>
	public const int	AICONFIG_AIM_NEAR = 0;
	public const int	AICONFIG_AIM_FAR = 1;
	public const int	AICONFIG_AIM_LOWHP = 2;
	public const int	AICONFIG_AIM_HIGHHP = 3;
	public const int	AICONFIG_AIM_GROUP = 4;
	public const int	AICONFIG_AIM_NOGROUP = 5;
	public const int	AICONFIG_AIM_PREFER = 6;
	public const int	AICONFIG_AIM_DAMAGE = 7;
	public const int	AICONFIG_AIM_RANDOM = 8;


	protected bool	_searchTarget;
	protected bool	_searchTargetForStadium;
	protected bool	_collisionTarget;
	protected bool	_changeTarget;
	protected bool	_againstTarget;
	protected bool	_forceTargetCarriage;
	protected bool	_searchCarriage;
	protected bool	_searchBackward;
	protected bool	_searchFriend;
	protected bool	_searchGroundFromSky;
	protected bool	_ignoreBackwardDistance;
	protected int	_cureFriendRate;
	/// <summary>
	/// Keyed by skill category, with keys 0 to 5 set to 100 by the constructor; setAdjustSkillRate
	/// can add any other key.
	/// </summary>
	protected Hashtable _adjustSkillRate;
	protected int	_adjustFullThinkRate;
	protected int	_adjustApproachSkillRate;
	protected int	_aimTarget;
	protected bool	_allowEscape;
	protected bool	_denyMultiSkillAttack;


	/// <summary>
	/// Booleans set in the constructor switch searching on and backward or friend searching off.
	/// _searchTargetForStadium is left at false, and _adjustFullThinkRate starts at 0.
	/// </summary>
	public AIConfigData() {
		_collisionTarget = true;
		_changeTarget = true;
		_againstTarget = true;
		_forceTargetCarriage = false;
		_searchTarget = true;
		_searchCarriage = false;
		_searchBackward = false;
		_searchFriend = false;
		_searchGroundFromSky = true;
		_allowEscape = true;

		_ignoreBackwardDistance = false;
		_denyMultiSkillAttack = false;

		_cureFriendRate = 100;

		//Hashtableの初期化
		_adjustSkillRate = new Hashtable();
		_adjustSkillRate[0] = 100;
		_adjustSkillRate[1] = 100;
		_adjustSkillRate[2] = 100;
		_adjustSkillRate[3] = 100;
		_adjustSkillRate[4] = 100;
		_adjustSkillRate[5] = 100;

		_adjustFullThinkRate = 0;

		// Reads the loaded value table, so this throws KeyNotFoundException if the XML has not
		// finished loading or has no AI_APPROACH_SKILL_RATE record.
		_adjustApproachSkillRate = AIConfigData.AI_APPROACH_SKILL_RATE;
		_aimTarget = AIConfigData.AICONFIG_AIM_NEAR;
	}



	/// <summary>
	/// Starts the load and returns at once; poll isLoaded to know when the values are there.
	/// </summary>
	static public void load() {
		AIConfigXml.getInstance().load();
	}

	static public bool isLoaded() {
		return AIConfigXml.getInstance().isLoaded();
	}



	public bool m_searchTarget {
		get { return _searchTarget; }
		set { _searchTarget = value; }
	}

	public bool m_searchTargetForStadium {
		get { return _searchTargetForStadium; }
		set { _searchTargetForStadium = value; }
	}

	public bool m_collisionTarget {
		get { return _collisionTarget; }
		set { _collisionTarget = value; }
	}

	public bool m_changeTarget {
		get { return _changeTarget; }
		set { _changeTarget = value; }
	}

	public bool m_againstTarget {
		get { return _againstTarget; }
		set { _againstTarget = value; }
	}

	public bool m_forceTargetCarriage {
		get { return _forceTargetCarriage; }
		set { _forceTargetCarriage = value; }
	}

	public bool m_searchCarriage {
		get { return _searchCarriage; }
		set { _searchCarriage = value; }
	}

	public bool m_searchBackward {
		get { return _searchBackward; }
		set { _searchBackward = value; }
	}

	public bool m_searchFriend {
		get { return _searchFriend; }
		set { _searchFriend = value; }
	}

	public bool m_searchGroundFromSky {
		get { return _searchGroundFromSky; }
		set { _searchGroundFromSky = value; }
	}

	public bool m_ignoreBackwardDistance {
		get { return _ignoreBackwardDistance; }
		set { _ignoreBackwardDistance = value; }
	}

	public int m_cureFriendRate {
		get { return _cureFriendRate; }
		set { _cureFriendRate = value; }
	}

	/// <summary>
	/// The Hashtable returns the stored value boxed, and AScomp.toInt turns it back into an int.
	/// </summary>
	public int getAdjustSkillRate(int skillcategory) {
		return AScomp.toInt(_adjustSkillRate[skillcategory]);
	}

	public void setAdjustSkillRate(int skillcategory, int i) {
		_adjustSkillRate[skillcategory] = i;
	}

	public int m_adjustFullThinkRate {
		get { return _adjustFullThinkRate; }
		set { _adjustFullThinkRate = value; }
	}

	public int m_adjustApproachSkillRate {
		get { return _adjustApproachSkillRate; }
		set { _adjustApproachSkillRate = value; }
	}

	public int m_aimTarget {
		get { return _aimTarget; }
		set { _aimTarget = value; }
	}

	public bool m_allowEscape {
		get { return _allowEscape; }
		set { _allowEscape = value; }
	}

	public bool m_denyMultiSkillAttack {
		get { return _denyMultiSkillAttack; }
		set { _denyMultiSkillAttack = value; }
	}



	//-----------------------------------------------
	//■XMLファイルAIConfigDataバージョンここから
	//-----------------------------------------------


	//wwwロードがバックグラウンドで勝手に行うのでブロックに使わない

	private class AIConfigXml {
		/// <summary>
		/// Created on the first getInstance call and shared by every static accessor below, so all
		/// instances read the same tables.
		/// </summary>
		private static AIConfigXml _instance = null;
		private bool _bLoaded;

		/// <summary>
		/// Filled only inside the load callback, so it stays empty until the first load completes.
		/// </summary>
		private Dictionary<string, float> _valueTable = new Dictionary<string, float>();
		/// <summary>
		/// Has six slots, one per strategy number 0 to 5, which matches the indices the
		/// aLotteryTable properties ask for.
		/// </summary>
		private AIStrategyTable[] _aAIStrategyTable = new AIStrategyTable[6];

		private AIConfigXml() {
		}

		public static AIConfigXml getInstance() {
			if ( _instance == null ) {
				_instance = new AIConfigXml();
			}
			return _instance;
		}

		/// <summary>
		/// Clears the loaded flag first, so isLoaded stays false from this call until the callback
		/// below has filled both tables.
		/// </summary>
		public void load() {
			_bLoaded = false;

			XmlLoader xml = new XmlLoader();

			xml.load("parameter/aiConfig.xml", (XmlLoader xl) => {
				// The value table is cleared before refilling, but the strategy array is not. A
				// slot that a later file leaves out keeps its table from the earlier load.
				_valueTable.Clear();
				// Only the first Values element is read, and each of its Rec children gives one
				// key and value pair.
				XMLNode valuesNode = (XMLNode)xl.m_xml.elements( "Values" )[0];
				foreach (XMLNode node in valuesNode.GetNodeList("Rec")) {
					// Dictionary.Add throws ArgumentException on a repeated key, so two Rec
					// entries with the same key stop the callback before _bLoaded is set.
					_valueTable.Add(node.attribute("key"), AScomp.toFloat(node.attribute("val")));
				}

				XMLNode aiNode = (XMLNode)xl.m_xml.elements( "AITables" )[0];
				foreach (XMLNode node in aiNode.GetNodeList("AIStrategy")) {
					// The ai attribute is the slot index. A value outside 0 to 5 throws
					// IndexOutOfRangeException, and a repeated value replaces the earlier table.
					_aAIStrategyTable[AScomp.toInt(node.attribute("ai"))] = new AIStrategyTable(node);
				}

				_bLoaded = true;
			} );
		}

		public bool isLoaded() {
			return _bLoaded;
		}

		/// <summary>
		/// No fallback: a key missing from the table throws KeyNotFoundException.
		/// </summary>
		public float selectValue(string key) {
			return _valueTable[key];
		}

		/// <summary>
		/// Returns the stored array itself, not a copy; a slot that no load has filled gives a
		/// NullReferenceException here.
		/// </summary>
		public int[] selectAIStrategyUseSkillLotteryTable(int aiStrategy) {
			return _aAIStrategyTable[aiStrategy].m_usePerList;
		}


		/// <summary>
		/// Six use weights read from Rec children, where the id attribute picks the slot and val
		/// gives the weight. An id not listed stays 0, so Rec id=2 val=40 alone gives
		/// [0,0,40,0,0,0].
		/// </summary>
		private class AIStrategyTable {
			public int[] m_usePerList {get; private set;}

			public AIStrategyTable(XMLNode xn) {
				m_usePerList = new int[6];

				foreach (XMLNode node in xn.GetNodeList("Rec")) {
					m_usePerList[AScomp.toInt(node.attribute("id"))] = AScomp.toInt(node.attribute("val"));
				}
			}
		}
	}




	/// <summary>
	/// The int accessors cast the stored float, which truncates toward zero, so 2.9 gives 2 and
	/// -1.5 gives -1. Each read is a fresh dictionary lookup.
	/// </summary>
	public static int	AI_SKILL_USE_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_USE_ADJUST"); }
	}

	public static int	AI_SKILL_USE_ADJUST_ENEMY {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_USE_ADJUST_ENEMY"); }
	}

	public static int	AI_SKILL_HEAL_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_HEAL_ADJUST"); }
	}

	public static int	AI_SKILL_HEAL_ADJUST2 {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_HEAL_ADJUST2"); }
	}

	public static int	AI_SKILL_MP0_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_MP0_ADJUST"); }
	}

	public static float	AI_REMOTE_CARRIAGE_ADJUST {
		get { return AIConfigXml.getInstance().selectValue("AI_REMOTE_CARRIAGE_ADJUST"); }
	}

	public static int	AI_MIN_CARRIAGE_DIST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MIN_CARRIAGE_DIST"); }
	}

	public static int	AI_APPROACH_SKILL_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_APPROACH_SKILL_RATE"); }
	}

	public static int	AI_SKILL_ATTACK_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_SKILL_ATTACK_ADJUST"); }
	}

	public static float	AI_GANGAN_ATTACK_ADJUST {
		get { return AIConfigXml.getInstance().selectValue("AI_GANGAN_ATTACK_ADJUST"); }
	}

	public static int	AI_MAHOTORA_MP_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOTORA_MP_RATE"); }
	}

	public static int	AI_MAHOTORA_USE_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOTORA_USE_ADJUST"); }
	}

	public static int	AI_MAHOTORA_NORMAL_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOTORA_NORMAL_ADJUST"); }
	}

	public static int	AI_MAHOYARU_MY_MP_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOYARU_MY_MP_RATE"); }
	}

	public static int	AI_MAHOYARU_TARGET_MP_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOYARU_TARGET_MP_RATE"); }
	}

	public static int	AI_MAHOYARU_MY_USE_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOYARU_MY_USE_ADJUST"); }
	}

	public static int	AI_MAHOYARU_TARGET_MP2_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOYARU_TARGET_MP2_RATE"); }
	}

	public static int	AI_MAHOYARU_NORMAL_ADJUST {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_MAHOYARU_NORMAL_ADJUST"); }
	}

	public static int	AI_CONFUSION_ATTACK_RATE {
		get { return (int)AIConfigXml.getInstance().selectValue("AI_CONFUSION_ATTACK_RATE"); }
	}



	/// <summary>
	/// Each read wraps the strategy array in a new ArrayList, which copies its items. Changing the
	/// returned list leaves the loaded table as it was.
	/// </summary>
	public static ArrayList	aLotteryTable_ganngann {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(1) ); }
	}

	public static ArrayList	aLotteryTable_bacchiri {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(0) ); }
	}

	public static ArrayList	aLotteryTable_inochiwo {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(2) ); }
	}

	public static ArrayList	aLotteryTable_support {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(3) ); }
	}

	public static ArrayList	aLotteryTable_senryoku {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(4) ); }
	}

	public static ArrayList	aLotteryTable_mptsukauna {
		get { return new ArrayList( AIConfigXml.getInstance().selectAIStrategyUseSkillLotteryTable(5) ); }
	}

	//-----------------------------------------------
	//■XMLファイルAIConfigDataバージョンここまで
	//-----------------------------------------------

}
