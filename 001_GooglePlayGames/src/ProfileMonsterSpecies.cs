/*
 * Describes one monster species, filled once from an XML node by setXml and then read through
 * getters. Several getters return adjusted values rather than stored ones: they scale size, centre
 * and search distance, or apply the battle's attack-delay scale on each read. Resistances are kept
 * twice. The 11 display values from the XML index the label and message tables, and a 28-entry
 * table is expanded from them by _makeResists for per-resist lookups. Trait ids and their
 * removable flags are parallel lists matched by position.
 */
using System;
using System.Collections;
using UnityEngine;

public class ProfileMonsterSpecies : ProfileBase
{
	private int _speciesId;
	private int _tribe;
	private int _rank;
	private string _swfName;
	private string _swfExName;
	private int _defaultCost;
	
	private int _entryMax;
	private float _searchDistance;
	private int _attackDelay;
	private float _attackDrive;
	private float _initialScale;
	/// <summary>
	/// The getters divide initial and icon scale by this factor and multiply centerY by it; for
	/// example, a stored scale of 0.6 reads as 1.0.
	/// </summary>
	public const float SCALE_ADJUST = 0.6f;
	public const float SCALE_INV_ADJUST = 1.0f / SCALE_ADJUST;
	
	private int _tacticalForm;
	private string _aiType;
	
	/// <summary>
	/// Holds 28 values indexed by resist id. The display values in _aDispResist index
	/// _A_RESIST_LABELS and _A_RESIST_SENTENCE_MSG_ID, so each of them must be 0, 1 or 2.
	/// </summary>
	private ArrayList _aResistVal;
	private int[] _aDispResist;
	
	private string _orgName;
	private string _name;

	private float _coffinScale;
	private float _knockBackScale;
	private float _iconScale;
	private int _centerY;
	private int _attackDist;
	private float _scoutPer;

	private int _seRemote;
	private int _remoteBullet;
	private float _remoteSpeedMul;
	private bool _bRemoteHitFollow;
	private bool _bCloseRemote;
	private float _remoteRatio;

	private int _callMons;
	private int _callMonsLv;
	private int _exp;
	private int _gold;
	private int _defaultSkillId;
	
	private ArrayList _aDefaultSkillId;
	private ArrayList _aDefaultSkillLv;
	private ArrayList _aTraitId;
	private ArrayList _aCanRemoveTrait;
	private int _latentTraitId;
	private int _latentTraitOpenNum;
	private int _referenceBookNum;
	private string _trivia;
	private string _kana;
	/// <summary>
	/// Stays -1 until setXml assigns it.
	/// </summary>
	private int _passiveSkillId = -1;

	private  int _passiveSkillSelectId =-1;

	public ProfileMonsterSpecies() { }
    
	/// <summary>
	/// Both arrays are indexed by a display resist value, so they line up position by position.
	/// </summary>
	private static readonly string[] _A_RESIST_LABELS = new string[]{"weakness", "normal", "invalidity"};
	private static readonly int[] _A_RESIST_SENTENCE_MSG_ID = new int[]{ MessageConst.MONSTER000358, MessageConst.MONSTER000359, MessageConst.MONSTER000360};
	
	public struct DispResistInfo
	{
		public string title;
		public string label;
		public string value;
		
	};
	//>Getter/Setter------------------------------------------------
	//プロパティ
	public int m_speciesId{ get{ return _speciesId; } }
	public int m_tribe{ get{ return _tribe; } }
	public int m_rank{ get{ return _rank; } }
	public string m_swfName
	{
		get { return _swfName; }
		set { _swfName = value; }
	}
	public string m_swfExName
	{
		get { return _swfExName; }
		set { _swfExName = value; }
	}
	
	public int m_defaultCost{ get{ return _defaultCost; } }
	
	/// <summary>
	/// Returns 1.5 times the stored value, so 100 reads as 150.
	/// </summary>
	public float m_searchDistance{ get{ return _searchDistance*1.5f; } }
	
	public int m_attackDelay
	{ 
		get{
			// The scale is read on each access, so a change to the battle profile applies at once;
			// the product is converted back to int.
			return AScomp.toInt( _attackDelay * ProfileSystem.m_profileBattle.m_attackDelayScale );
		}
	}
	
	public float m_attackDrive{ get{ return _attackDrive; } }
	
	public float m_initialScale{ get{ return (_initialScale*SCALE_INV_ADJUST); } }

	public int m_tacticalForm
	{
		get { return _tacticalForm; }
		set { _tacticalForm = value; }
	}
	
	public string m_aiType{ get{ return _aiType; } }
	
	public string m_name{ get{ return _name; } }
	/// <summary>
	/// Forms 1, 2 and 3 give the remote, sky and huge flags; because m_tacticalForm has a setter,
	/// these flags can change after loading.
	/// </summary>
	public bool m_bSky{ get{ return m_tacticalForm==2; } }
	
	public bool m_bRemote{ get{ return m_tacticalForm==1; } }
	
	public bool m_bHuge{ get{ return m_tacticalForm==3; } }
	
	public int m_exp{ get{ return _exp; } }
	public int m_gold{ get{ return _gold; } }
	
	public ArrayList m_aDefaultSkillIds{ get{ return _aDefaultSkillId; } }
	public ArrayList m_aDefaultSkillLvs{ get{ return _aDefaultSkillLv; } }
	public ArrayList m_aTraitId{ get{ return _aTraitId; } }
	public int m_referenceBookNum{ get{ return _referenceBookNum; } }
	public string m_trivia{ get{ return _trivia; } }
	public string m_kana{ get{ return _kana; } }
	public int m_passiveSkillId{ get{ return _passiveSkillId; } }
	public int m_passiveSkillSelectId{ get{ return _passiveSkillSelectId; } }
	
	
	/// <summary>
	/// Only the ".swf" part is replaced; a name without it comes back unchanged.
	/// </summary>
	public string m_largeIconName{ get{ return m_swfName.Replace( ".swf", "_iconl.png" ); } }
	
	public string m_smallIconName{ get{ return m_swfName.Replace( ".swf", "_icons.png" ); } }
	
	/// <summary>
	/// Built from the id alone: species 12 gives "m12.png".
	/// </summary>
	public string m_imageName{ get{ return "m"+_speciesId+".png"; } }
	
	public int m_latentTraitId{ get{ return _latentTraitId; } }
	
	public int m_latentTraitOpenNum{ get{ return _latentTraitOpenNum; } }
	//>-------------------------------------------------------------
	
	
	//>Function-----------------------------------------------------
	
	public override  void setProfile( Hashtable objectData ) {}
	
	public void setXml( XMLNode xml )
	{
		_speciesId = AScomp.toInt( xml["@id"] );
		_orgName = AScomp.toString( xml["@name"] );
		// Spaces are removed, and getSpeciesDataFromName compares against this stripped name.
		_name = AScomp.replace( _orgName, " ", string.Empty );
		
		_tribe = AScomp.toInt( xml["@tribe"] );
		_rank = AScomp.toInt( xml["@rank"] );
		_swfName = AScomp.toString( xml["@swf"] );
		_swfExName = AScomp.toString( xml["@exSwf"] );
		_defaultCost = AScomp.toInt( xml["@cost"] );
		_searchDistance = AScomp.toFloat( xml["@searchDistance"] );
		_attackDelay = AScomp.toInt( AScomp.toInt( xml["@delay"] )*1.0f );
		_attackDrive = AScomp.toFloat( xml["@drive"] );
		_initialScale = AScomp.toFloat( xml["@scale"] );
		_tacticalForm = AScomp.toInt( xml["@form"] );
		_aiType = AScomp.toString( xml["@aiType"] );

		_coffinScale = AScomp.toFloat( xml["@coffinScale"] );
		_knockBackScale = AScomp.toFloat( xml["@knockBackScale"] );
		_iconScale = AScomp.toFloat( xml["@iconScale"] );
		_centerY = AScomp.toInt( xml["@centerY"] );
		_attackDist = AScomp.toInt( xml["@attackDist"] );

		_seRemote = AScomp.toInt( xml["@seRemote"] );
		_remoteBullet = AScomp.toInt( xml["@remoteBullet"] );
		_remoteSpeedMul = AScomp.toFloat( xml["@remoteSpeedMul"] );
		// A parsed 0 becomes 1, so the speed factor is never 0.
		if( _remoteSpeedMul == 0 ){ _remoteSpeedMul = 1; }
		// Convert.ToBoolean gives false for null and, for a string, accepts only "true" or "false"
		// in any letter case.
		_bRemoteHitFollow = System.Convert.ToBoolean( xml["@bRemoteHitFollow"] );
		_bCloseRemote = System.Convert.ToBoolean( xml["@bCloseRemote"] );
		_remoteRatio = AScomp.toFloat( xml["@remoteRatio"] );
		// An empty attribute is stored as -1; the value is cast to string before the comparison.
		_callMons = ((string)xml["@callMons"] == string.Empty) ? -1 : AScomp.toInt( xml["@callMons"] );
		_callMonsLv = AScomp.toInt( xml["@callMonsLv"] );
		
		// More than 11 entries would overflow this array, and fewer leave the remaining slots at
		// 0.
		_aDispResist = new int[11];
		// ","[0] is the comma character, so this splits on commas.
		string[] astrResist = AScomp.toString( xml["@resists"]).Split(","[0]);
		for( int i=0; i<astrResist.Length; i++ ){
			_aDispResist[i] = AScomp.toInt( astrResist[i] );
		}
		DebugUtil.assert( _aDispResist.Length==11, "耐性数が異なっている."+_speciesId );
		
		_aResistVal = new ArrayList(_makeResists(_aDispResist));
		
		_exp = AScomp.toInt( xml["@exp"] );
		_gold = AScomp.toInt( xml["@gold"] );
		
		_aDefaultSkillId = new ArrayList();
		// Entries that are not positive after conversion are dropped. Ids and levels are filtered
		// separately, so their positions match only when the same entries are dropped from both.
		string[] skillIds = AScomp.toString ( xml["@defSkillIds"] ).Split(","[0]);
		foreach( string skillId in skillIds ){
			if(AScomp.toInt ( skillId ) > 0)
				_aDefaultSkillId.Add( AScomp.toInt ( skillId ) );
		}
		
		_aDefaultSkillLv = new ArrayList ();
		string[] skillLvs = AScomp.toString( xml["@defSkillLvs"] ).Split(","[0]);
		foreach( string skillLv in skillLvs ){
						if(AScomp.toInt ( skillLv ) > 0 )
			_aDefaultSkillLv.Add( AScomp.toInt ( skillLv ) );
		}
		
		_aTraitId = new ArrayList ();
		string[] traits = AScomp.toString( xml["@traits"] ).Split(","[0]);
		// Trait ids are not filtered, so each keeps its position for lookups in _aCanRemoveTrait.
		foreach ( string trait in traits ){
			_aTraitId.Add( AScomp.toInt ( trait ) );
		}
		_latentTraitId = AScomp.toInt ( xml["@latentTrait"] );
		_latentTraitOpenNum = AScomp.toInt ( xml["@latentTraitOpenNum"] );
		
		_aCanRemoveTrait = new ArrayList ();
		string[] traitDels = AScomp.toString( xml["@traitDels"] ).Split(","[0]);
		foreach( string traitDel in traitDels ){
			// Only the exact text "1" counts as removable.
			_aCanRemoveTrait.Add( ((traitDel=="1") ? true : false));
		}
		
		_referenceBookNum = AScomp.toInt ( xml["@bookNum"] );
		_trivia = AScomp.toString ( xml["@trivia"] );
		_kana = AScomp.toString ( xml["@kana"] );
		_passiveSkillId = AScomp.toInt( xml["@passiveId"] );
		_passiveSkillSelectId = AScomp.toInt( xml["@passiveGroupId"] );
		
	}
	
	//全属性耐性の配列を作成
	private static int[] _makeResists(int[] dispResists)
	{
		// MonsterCommon.getDispResist maps each of the 28 resist ids to a display slot or to -1;
		// unmapped ids get 1, the value labelled "normal". Example: an id mapped to slot 3 takes
		// _aDispResist[3].
		int[] resists = new int[28];
		for( int i=0; i<resists.Length; i++ ){
			int dispId = MonsterCommon.getDispResist(i);
			resists[i] = dispId!=-1 ? dispResists[dispId] : 1;
		}
		return resists;
	}
	
	//リファレンスブックが見られるかどうかを判定
	public bool isShowReferenceBook()
	{
		// Any non-zero value, negative ones included, counts as showable.
		return (m_referenceBookNum==0)? false : true;
	}
	
	public override  void reset(){}
	
	//通常のモンようのフォームが飛び相であるか
	public bool m_bFormSky{ get{ return m_tacticalForm==2; } }
	
	public float m_coffinScale{ get{ return _coffinScale; } }
	
	public float m_knockBackScale{ get{ return _knockBackScale; } }
	
	public float m_iconScale{ get{ return (_iconScale*SCALE_INV_ADJUST); } }
	
	public int m_centerY{ get{ return AScomp.toInt( _centerY*SCALE_ADJUST ); } }
	
	public int m_attackDist{ get{ return _attackDist; } }
	
	public int m_seRemote{ get{ return _seRemote; } }
	
	public int m_remoteBullet{ get{ return _remoteBullet; } }
	
	//飛道具速度ファクター.
	public float m_remoteSpeedMul{ get{ return _remoteSpeedMul; } }
	
	//ヒットならフォローするか.
	public bool m_bRemoteHitFollow{ get{ return _bRemoteHitFollow; } }
	
	//近くを飛ばすか.
	public bool m_bCloseRemote{ get{ return _bCloseRemote; } }
	
	//飛び道具とパーティのx座標の距離に対する飛距離.
	public float m_remoteRatio{ get{ return _remoteRatio; } }

	public int m_callMons{ get{ return _callMons; } }

	public int m_callMonsLv{ get{ return _callMonsLv; } }

	public bool canRemoveTrait(int traitId)
	{
		// A trait that is not in the species list counts as removable. Otherwise the flag at the
		// same position decides, which needs _aCanRemoveTrait to be at least as long as the trait
		// list.
		int index = AScomp.indexOf( _aTraitId, traitId );
		if( index == -1 ){
			return true;
		}
		
		return System.Convert.ToBoolean( _aCanRemoveTrait[index] );
	}

	/// <summary>
	/// Fixed at 1 for every species.
	/// </summary>
	public int m_carriageDamage{ get{ return 1; } }

	public ArrayList cloneResist()
	{
		// ArrayList.Clone makes a shallow copy, so callers can change the returned list without
		// touching this species.
		return _aResistVal.Clone() as ArrayList;
	}

	public int getResistVal(int resistId)
	{
		// resistId must be 0 to 27, the range built by _makeResists.
		return AScomp.toInt (_aResistVal[resistId]);
	}
	
	public bool isDispResistType(int dispResistId, int resistType)
	{
		// Compares the raw display value in slot 0 to 10 against resistType.
		int resistVal = _aDispResist[dispResistId];
		return resistVal == resistType;
	}
	
	public DispResistInfo[] getDispResists()
	{
		DispResistInfo[] info = new DispResistInfo[_aDispResist.Length];
		for(int i = 0; i < _aDispResist.Length; i++){
			var dispResistVal = _aDispResist[i];
			// {0,-4} left-aligns the text and pads it to at least four characters; a display value
			// outside 0 to 2 throws when indexing the message and label tables.
			info[i].title = string.Format("{0,-4}", MessageManager.getInstance().getMessage( MonsterCommon.A_DISP_RESIST_TYPE_MSG_ID[i] ));
			info[i].value = string.Format("{0,-4}", MessageManager.getInstance().getMessage( _A_RESIST_SENTENCE_MSG_ID[dispResistVal] ));
			info[i].label = _A_RESIST_LABELS[dispResistVal];
		}
		return info;
	}
	
	//>-------------------------------------------------------------
}
