/*
 * Keeps every monster species in a hashtable keyed by species id, behind a single instance that is
 * created lazily. loadData hands the parameter XML to an XmlLoader with _cbEndLoadXml as its
 * callback, and that callback builds the table. m_bEndLoad turns true once this has happened, and
 * initialize clears the table again. The lookups read the table directly, so the data must be
 * loaded before they are called.
 */
using System.Collections;

public class ProfileMonsterSpeciesManager
{
	private static ProfileMonsterSpeciesManager _inscance = null;
	public static ProfileMonsterSpeciesManager getInstance(){
		if( _inscance == null ){
			_inscance = new ProfileMonsterSpeciesManager( new ProfileMonsterSpeciesManager.Blocker() );
		}
		return _inscance; 
	}
	
	//---------------------------

	
	protected Hashtable _oSpeciesData;
	
	public class Blocker {}
	
	public ProfileMonsterSpeciesManager(Blocker a){}
	
	public void initialize()
	{
		_oSpeciesData = null;
	}
	
	public bool m_bEndLoad{ get{ return (_oSpeciesData!=null); } }
	
	public void loadData()
	{ 
		XmlLoader loader = new XmlLoader();
		loader.load( "parameter/MonsterParameter.xml", _cbEndLoadXml );
	}


	
	public ProfileMonsterSpecies getSpeciesData( int speciesId )
	{
		// A missing id yields null from the Hashtable; the assert reports it, and null is
		// returned.
		ProfileMonsterSpecies data = _oSpeciesData[speciesId] as ProfileMonsterSpecies;
		DebugUtil.assert( data!=null, "この番号のモンスター種別はいません　speciesId = "+speciesId );
		
		return data;
	}

	
	public ProfileMonsterSpecies getSpeciesDataFromName( string name )
	{
		// Linear scan over the Hashtable values, whose enumeration order is unspecified; returns
		// null when no stripped name matches.
		foreach( ProfileMonsterSpecies data in _oSpeciesData.Values ){
			if( data.m_name == name ){
				return data;
			}
		}
		
		return null;
	} 
	
	//道場のモンスター選択画面で使用
	public ArrayList getAllSpeciesIdAry(bool bIgnoreCarriage=false)
	{
		ArrayList aIds = new ArrayList();
		foreach( ProfileMonsterSpecies aProf in _oSpeciesData.Values ){
			// Species 0 is left out only when bIgnoreCarriage is set; the order follows Hashtable
			// enumeration.
			if( bIgnoreCarriage && aProf.m_speciesId==0 ){ continue; }
			
			aIds.Add( aProf.m_speciesId );
		}
		return aIds;
	}


	
	protected void _cbEndLoadXml(XmlLoader loader)
	{
		XMLNode xml = loader.m_xml;
		_oSpeciesData = new Hashtable();
		
 		foreach( XMLNode node in xml.GetNodeList("Monster") ){
			ProfileMonsterSpecies prof = new ProfileMonsterSpecies();
			prof.setXml( node );
			
			//swf名無しはSKIP(カバーページ用は除く)
			if( prof.m_swfName != string.Empty  || prof.m_speciesId == 0 ){
				_oSpeciesData[prof.m_speciesId] = prof;
			}
		}
		// The loader is released only after every node has been copied into species objects.
		loader.release();
	}
}
