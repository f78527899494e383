/*
 * Builds the result of a coupling decision from a resume hashtable: the newborn child's monster
 * profile, the lists of inherited and newly added traits, whether a latent trait awakened, and a
 * status snapshot of each parent. The child profile is looked up in the user profile by the "id"
 * inside "newMonster". Each parent is either passed in by the caller or rebuilt from
 * "parentFemale" or "parentMale" through MonsterCoupleParentData.setObject. All state is set once
 * in the constructor and is only read afterwards through getters.
 */
using System.Collections;

//=========================================================
/** 配合決定時に渡されるデータ.
 *
 *	親個体はボックスから消えてしまうのでダミーでも持っておく.
 */

//=========================================================
class MonsterCoupleDecideData
{
//=========================================================
//	メソッド

	// 指定したオブジェクトで初期化.
	public MonsterCoupleDecideData( Hashtable resume,
			MonsterCoupleParentData	female = null, MonsterCoupleParentData male = null )
	{
		// ※誕生前の子なのでオブジェクトを作る.
		_profile = ProfileSystem.m_profileUser.getMonsterProfile(
						AScomp.toInt( ( resume[ "newMonster" ] as Hashtable )[ "id" ] ) );
		// If that id is not yet in the user's profile, the child is added from the "newMonster"
		// table and then fetched again by the same id.
		if ( _profile == null ) {
			ProfileSystem.m_profileUser.addMonster( resume[ "newMonster" ] as Hashtable );
			_profile = ProfileSystem.m_profileUser.getMonsterProfile(
						AScomp.toInt( ( resume[ "newMonster" ] as Hashtable )[ "id" ] ) );
		}

		// 遺伝する性質の配列
		_aInheritTrait = resume[ "aInheritTrait" ] as ArrayList;

		// 新しにつく性質の配列
		_aNewTrait = resume[ "aNewTrait" ] as ArrayList;

		// True only when the resume flag is set and the child's species has a latent trait id
		// other than -1; this reads _profile, so the lookup above must have succeeded.
		_bNewFixTrait = AScomp.toBoolean( resume[ "bAwakeLatentTrait" ] )
					&& _profile.m_profSpecies.m_latentTraitId != -1;

		// 親
		if ( female == null ) {
			_female = new MonsterCoupleParentData();
			_female.setObject( resume[ "parentFemale" ] as Hashtable );
		} else {
			_female = female;
		}

		if ( male == null ) {
			_male = new MonsterCoupleParentData();
			_male.setObject( resume[ "parentMale" ] as Hashtable );
		} else {
			_male = male;
		}
	}


//=========================================================
//	プロパティ

	public MonsterCoupleParentData	m_female	{ get { return _female; } }
	public MonsterCoupleParentData	m_male		{ get { return _male; } }
	public ProfileMonster			m_profile	{ get { return _profile; } }

	/// <summary>
	/// Each read returns a new shallow copy, so a caller that adds or removes entries does not
	/// change the stored list.
	/// </summary>
	public ArrayList				m_aInheritTrait	{ get { return _aInheritTrait.Clone() as ArrayList; } }
	public ArrayList				m_aNewTrait		{ get { return _aNewTrait.Clone() as ArrayList; } }

	// 潜在能力が新たなに開花した時 true
	public bool						m_bNewFixTrait	{ get { return _bNewFixTrait; } }


//=========================================================
//	変数

	MonsterCoupleParentData	_female;
	MonsterCoupleParentData	_male;
	ProfileMonster			_profile;

	ArrayList				_aInheritTrait;
	ArrayList				_aNewTrait;
	bool					_bNewFixTrait;
}
