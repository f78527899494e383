/*
 * Encounter group built from server data. setProfile resets its three monster lists and reads its
 * y range and formation. It then turns the unit monsters, the call-ally monsters and the split
 * monsters into ProfileMonster objects. The lists are null until setProfile has run.
 */
using System.Collections;

public class ProfileJourneyGroup : ProfileBase
{
	protected ArrayList _aMonster;
	public ArrayList m_aMonster {
		get { return _aMonster; }
	}

	protected float _yMin;
	public float m_yMin {
		get { return _yMin; }
	}

	protected float _yMax;
	public float m_yMax {
		get { return _yMax; }
	}

	// 陣形
	protected int _encountFormation;
	public int m_encountFormation {
		get { return _encountFormation; }
	}

	//-------------------------------------------------------------------
	// 仲間を呼ぶスキル
	//-------------------------------------------------------------------
	/// <summary>
	/// 仲間を呼ぶモンスター
	/// </summary>
	protected ArrayList _aCallMons;
	public ArrayList m_aCallMons {
		get { return _aCallMons; }
	}



	//-------------------------------------------------------------------
	// 分裂スキル
	//-------------------------------------------------------------------
	/// <summary>
	/// 分裂モンスター
	/// </summary>
	protected ArrayList _aSplitMons;
	public ArrayList m_aSplitMons {
		get { return _aSplitMons; }
	}


	public ProfileJourneyGroup()
	{
		
	}
	

	public override void setProfile( Hashtable objectData )
	{
		_aMonster = new ArrayList();
		_aCallMons = new ArrayList();
		_aSplitMons = new ArrayList();
		
		_yMin = AScomp.toFloat( objectData["y_min"] );
		_yMax = AScomp.toFloat( objectData["y_max"] );
		_encountFormation = AScomp.toInt( objectData["tact"] );

		// Monsters sit under unit.monster, so both the unit hash and its monster list must be
		// present.
		ArrayList monsters = ( objectData["unit"] as Hashtable )["monster"] as ArrayList;

		// スキルシステムがOFFになっている時はスキルデータを設定しない
		bool isSkillOff = ProfileSystem.getInstance().isSystemSwitch( 5 );
		foreach ( Hashtable monster in monsters ) {
			if ( isSkillOff ) {
				// These writes change the caller's hashtable itself, so the emptied skill lists
				// remain in the source data after this call. Call and split monsters below are not
				// stripped.
				monster["aSkill"] = new ArrayList();
				monster["aPermitSkill"] = new ArrayList();
			}

			var profileMonster = new ProfileMonster();
			profileMonster.setProfile( monster );
			_aMonster.Add( profileMonster );
		}

		// 仲間を呼ぶ
		ArrayList callMons = objectData["aCallMons"] as ArrayList;
		foreach ( Hashtable mons in callMons ) {
			var profileMonster = new ProfileMonster();
			profileMonster.setProfile( mons );
			_aCallMons.Add( profileMonster );
		}

		// 分裂スキル
		ArrayList splitMons = objectData["aSplitMons"] as ArrayList;
		foreach ( Hashtable mons in splitMons ) {
			var profileMonster = new ProfileMonster();
			profileMonster.setProfile( mons );
			_aSplitMons.Add( profileMonster );
		}
	}
}
