/*
 * Loads the sound tables once, in the static constructor, from sound/SoundData.xml. Each Param
 * under the first Bgm element becomes a hashtable of file name, volume and loop times. Each Param
 * under the first Se element becomes a hashtable of file name, category, index and volume. The
 * lookup methods index these lists by position, so a BGM or SE id is its zero-based order in the
 * XML.
 */
using UnityEngine;
using System.Collections;

public static class SoundData
{
	//==============================================================================
	// メンバ変数
	//==============================================================================
	public static readonly ArrayList m_aBgmData;
	public static readonly ArrayList m_aSeData;

	//==============================================================================
	// メソッド
	//==============================================================================
	static SoundData()
	{
		XMLNode soundDatas = ResourceManager.getInstance().createXml("sound/SoundData.xml");
		
		//BGMデータ
		m_aBgmData = new ArrayList();
		XMLNodeList bgmData = soundDatas.elements("Bgm").xml(0).elements("Param");

		int iCnt = bgmData.length();
		// The 1-based counter with i-1 indexing covers items 0 to count-1; an empty Param list
		// leaves the list empty.
		for(int i=1; i<=iCnt; i++) {
			m_aBgmData.Add(new Hashtable(){
							{"fileName", bgmData.xml(i-1).attribute("fileName")},
							{"volume", AScomp.toFloat(bgmData.xml(i-1).attribute("volume"))},
							{"loopStartTime", AScomp.toFloat(bgmData.xml(i-1).attribute("loopStartTime"))},
							{"loopEndTime",  AScomp.toFloat(bgmData.xml(i-1).attribute("loopEndTime"))}});
		}
		
		m_aSeData = new ArrayList();
		XMLNodeList seData = soundDatas.elements("Se").xml(0).elements("Param");
		
		iCnt = seData.length();
		for(int i=1; i<=iCnt; i++) {
			m_aSeData.Add(new Hashtable(){
							{"fileName", seData.xml(i-1).attribute("fileName")},
							{"category",  AScomp.toInt(seData.xml(i-1).attribute("category"))},
							{"idx",  AScomp.toInt(seData.xml(i-1).attribute("idx"))},
							{"volume",  AScomp.toFloat(seData.xml(i-1).attribute("volume"))}});
		}
	}
	
	/// <summary>
	/// Returns the stored path unchanged; an id outside the list makes the ArrayList indexer throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static string selectBgmBandleFileName(int bgmid)
	{
		string fileName = (string)(m_aBgmData[bgmid] as Hashtable)["fileName"];
		return fileName;
	}
	
	/// <summary>
	/// Keeps only the last segment after splitting on "/", so "a/b/c" gives "c".
	/// </summary>
	public static string selectBgmFileName(int bgmid)
	{
		string fileName = (string)(m_aBgmData[bgmid] as Hashtable)["fileName"];
		
		ArrayList res = AScomp.split(fileName, "/");
		return res[res.Count - 1] as string;
	}
	
	public static string selectSeBandleFileName(int seid)
	{
		string fileName = (string)(m_aSeData[seid] as Hashtable)["fileName"];
		return fileName;
	}
	
	public static string selectSeFileName(int seid)
	{
		string fileName = (string)(m_aSeData[seid] as Hashtable)["fileName"];
		
		ArrayList res = AScomp.split(fileName, "/");
		return res[res.Count - 1] as string;

	}
	
	public static float getBgmVolume(int bgmid)
	{
		// The unboxing cast works because the constructor stored the volume as a float from
		// AScomp.toFloat.
		float volume = (float)(m_aBgmData[bgmid] as Hashtable)["volume"];
		return volume;
	}
	
	public static float getSeVolume(int seid)
	{
		float volume = (float)(m_aSeData[seid] as Hashtable)["volume"];
		return volume;
	}
	
	public static bool isMe(int seid)
	{
		bool isMe = false;
		// True only when the SE's category attribute parsed to 0.
		if((int)(m_aSeData[seid] as Hashtable)["category"] == 0) isMe = true;
		return isMe;
	}
}
