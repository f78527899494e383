/*
 * Holds a snapshot of one parent monster's nickname, sex, level and rank. It can be filled from a
 * resume hashtable with setObject or from a live ProfileMonster with setProfile. Until one of the
 * two is called, the fields keep their default values: null and zeros.
 */
using System.Collections;

//=========================================================
/** 配合で生まれてくる子モンスターに影響を及ぼす親モンスターのステータス情報.
 */

//=========================================================
class MonsterCoupleParentData
{
//=========================================================
//	メソッド

	// 	親個体のステータス情報を合成したオブジェクトの作成.
	public MonsterCoupleParentData() { }

//=========================================================
//	プロパティ

	public string m_nick	{ get { return _nick; } }
	public int m_sex		{ get { return _sex; } }
	public int m_level		{ get { return _level; } }
	public int m_rank		{ get { return _rank; } }


//=========================================================
//	メソッド

	// ステータス情報を渡して初期化.
	public void setObject( Hashtable resume )
	{
		// Unlike the other three values, this is a plain cast rather than an AScomp conversion, so
		// the stored value must already be a string or null.
		_nick	= (string)resume[ "nick" ];
		_sex	= AScomp.toInt( resume[ "sex" ] );
		_level	= AScomp.toInt( resume[ "level" ] );
		_rank	= AScomp.toInt( resume[ "rank" ] );
	}

	// プロファイルから初期化.
	public void setProfile( ProfileMonster profile )
	{
		_nick	= profile.m_nick;
		_sex	= profile.m_sex;
		_level	= profile.m_level;
		_rank	= profile.m_rank;
	}

//=========================================================
//	変数

	string		_nick;
	int			_sex;
	int 		_level;
	int			_rank;
}
