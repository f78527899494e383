/*
 * Loads icon records from parameter/IconList.xml into one static list shared by all instances,
 * then answers lookups by id or name with linear scans. LoadData passes _cbEndLoadXml to
 * XmlLoader, and m_isEnd becomes true only once that callback builds the list. The static lookups
 * enumerate _aIconTable directly, so calling them before loading finishes throws on null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterIconTable
{
	// アイコン未選択（IconList.xml の id は 0 から）
	public const int INVALID_ID = -1;

	#region iDATA定義

	private static ArrayList _aIconTable;
	#endregion
	
	
	#region メソッド

	public CharacterIconTable()
	{
		// Creating any instance clears the shared table, so m_isEnd reads false until the next
		// load completes.
		_aIconTable = null;
	}
	
	
	// 初期化済みか.
	public static bool m_isEnd { get { return (_aIconTable != null); } }
	public static string m_characterBigIconPath { get { return ("UserSymbol/symbol_L/"); } } // ユーザーアイコンパス
	// データをロード
	public void LoadData()
	{
		XmlLoader loader = new XmlLoader();
		loader.load ("parameter/IconList.xml", new XmlLoader.CallbackFunc(_cbEndLoadXml));
	}

	// リストにあるすべてのiconIdを取得
	public static List<int> GetCharacterIconIdAll()
	{
		List<int> idList = new List<int>();
		foreach (CharacterIconBase data in _aIconTable) {
			idList.Add(data.m_Id);
		}
		return idList;
	}
	// Icon情報
	public static CharacterIconBase GetCharacterIcon(int iconId)
	{
		// If ids repeat, the first match in XML order wins.
		foreach (CharacterIconBase _iconBase in _aIconTable) {
			if (_iconBase.m_Id == iconId) {
				return _iconBase;
			}			
		}
		// An unknown id gives null here, while GetIconFileName gives an empty string.
		return null;
	}
	// Icon情報（フレンドリスト用
	public static CharacterIconBase GetCharacterIconByName(string name)
	{
		foreach (CharacterIconBase _iconBase in _aIconTable) {
			if (_iconBase.m_name == name) {
				return _iconBase;
			}			
		}
		return null;
	}

	// ユーザーIconファイル名のみ取得
	public static string GetIconFileName(int iconId)
	{
		foreach (CharacterIconBase _iconBase in _aIconTable) {
			if (_iconBase.m_Id == iconId) {
				return _iconBase.m_fileName;
			}			
		}
		return string.Empty;
	}
	
	// データ受け取り
	protected void _cbEndLoadXml( XmlLoader loader ){
		XMLNode xml = loader.m_xml;
		
		// A new list replaces the old one, so reloading discards earlier entries instead of
		// appending.
		_aIconTable = new ArrayList();
		XMLNodeList itemList = xml.elements();
		foreach ( XMLNode item in itemList ){
			CharacterIconBase _iconBase = new CharacterIconBase();
			_iconBase.setObject(_xmlToObject(item) as Hashtable);
			_aIconTable.Add(_iconBase);
		}
	}
	protected object _xmlToObject( XMLNode xml ){
		Hashtable item = new Hashtable();
		item["id"] = xml["@id"];
		item["iconName"] = xml["@iconName"];
		item["fileName"] = xml["@fileName"];
		item["listName"] = xml["@listName"];
		item["kana"] = xml["@kana"];
		
		return item;
	}

	#endregion
}
