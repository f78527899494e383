/*
 * Loads item master data from seven XML files and serves lookups from a table of tables, category
 * to (id to item). loadData starts one XmlLoader per file. Each completion callback parses its
 * Item nodes through ProfileItemData.createProfile, installs the finished table under a fixed
 * category, and decrements a counter that sets m_bEndLoad when it reaches zero. Lookups should
 * wait for m_bEndLoad, since a category table exists only once its file has loaded or was
 * pre-created empty. Helpers turn items into names, icon paths, per-category lists, and specs of
 * items with a reference book.
 */
using System;
using System.Collections;


/// <summary>
/// アイテムデータのマネージャ
/// </summary>
public class ProfileItemDataManager
{
	public const int	SIZE_S = 0;
	/// <summary>
	/// Marked obsolete with the error flag set, so any use of SIZE_L fails to compile; icons always
	/// resolve to the S file.
	/// </summary>
	[Obsolete("指定してもSで表示されるので、Sを指定するようにして下さい。", true)]
	public const int	SIZE_L = 1;

	private bool		_bEndLoad;
	private Hashtable	_aaItemData;
	/// <summary>
	/// Number of files still outstanding. It is set before any load starts, so a callback that runs
	/// early still counts down from the full number.
	/// </summary>
	private	int			_numLoad;

	public ProfileItemDataManager()
	{
		_bEndLoad = false;
	}

	public bool m_bEndLoad
	{
		get { return _bEndLoad;}
	}

	/// <summary>
	/// データのロード 
	/// </summary>
	public void	loadData()
	{
		ArrayList	aLoadReqList = new ArrayList();

		// A new table replaces any previous one, so a second call drops the earlier data until the
		// files load again.
		_aaItemData	= new Hashtable();
		string		path = "item/";
		//------------------------------
		// 消費系
		//------------------------------
		ItemDataLoadRequest	reqConsume = new ItemDataLoadRequest( path+"item_consumed.xml", new XmlLoader.CallbackFunc(_cbConsumedLoaded) );
		aLoadReqList.Add( reqConsume );
		
		//------------------------------
		// 装備
		//------------------------------
		ItemDataLoadRequest	reqEquip = new ItemDataLoadRequest( path+"item_equip.xml", new XmlLoader.CallbackFunc(_cbEquipLoaded) );
		aLoadReqList.Add( reqEquip );
		// These four categories have no file of their own, so empty tables are inserted and
		// lookups in them find nothing instead of a missing table.
		_aaItemData[ (int)ITEM_CATEGORY.CHARACTER ] = new Hashtable();
		
		//------------------------------
		// 護送車
		//------------------------------
		ItemDataLoadRequest	reqCart = new ItemDataLoadRequest( path+"item_cart.xml", new XmlLoader.CallbackFunc(_cbCartLoaded) );
		aLoadReqList.Add( reqCart );
		
		//------------------------------
		// 種・お米
		//------------------------------
		ItemDataLoadRequest	reqSeed = new ItemDataLoadRequest( path+"item_seed.xml", new XmlLoader.CallbackFunc(_cbSeedLoaded) );
		aLoadReqList.Add( reqSeed );
		_aaItemData[ (int)ITEM_CATEGORY.FOOD ] = new Hashtable();
		
		//------------------------------
		// 肉
		//------------------------------
		ItemDataLoadRequest	reqMeat = new ItemDataLoadRequest( path+"item_meat.xml", new XmlLoader.CallbackFunc(_cbMeatLoaded) );
		aLoadReqList.Add( reqMeat );
		_aaItemData[ (int)ITEM_CATEGORY.MATERIAL ] = new Hashtable();
		
		//------------------------------
		// 仮想
		//------------------------------
		ItemDataLoadRequest	reqVirtualSynthe = new ItemDataLoadRequest( path+"item_virtual.xml", new XmlLoader.CallbackFunc(_cbVirtualSyntheLoaded) );
		aLoadReqList.Add( reqVirtualSynthe );
		_aaItemData[ (int)ITEM_CATEGORY.RAIDBOSS ] = new Hashtable();
		
		//------------------------------
		// 重要
		//------------------------------
		ItemDataLoadRequest	reqImportant = new ItemDataLoadRequest( path+"item_important.xml", new XmlLoader.CallbackFunc(_cbImportantLoaded) );
		aLoadReqList.Add( reqImportant );

		// Seven requests are queued above, so the counter starts at 7.
		_numLoad = aLoadReqList.Count;

		foreach (ItemDataLoadRequest req in aLoadReqList) {
			XmlLoader	_xmlLoader = new XmlLoader();
			_xmlLoader.load( req.m_filename, req.m_cbLoaded );
			// Releasing only clears the request's callback field; the loader has already received
			// the callback as an argument.
			req.release();
		}
	}

	/// <summary>
	/// アイテムの現在
	/// </summary>
	/// <returns>The item object.</returns>
	/// <param name="pProfile">P profile.</param>
	public ProfileItemData getItemObject( ProfileItem pProfile )
	{
		return getItemObjectFromId( pProfile.m_category, pProfile.m_id );
	}

	public ProfileItemData	getItemObjectFromSpec( ItemSpec itemSpec )
	{
		return getItemObjectFromId( itemSpec.m_category, itemSpec.m_id );
	}

	/// <summary>
	/// アイテムの持つ値からXMLから取得した先のアイテムを返す。
	/// </summary>
	/// <returns>The item object from identifier.</returns>
	/// <param name="category">Category.</param>
	/// <param name="id">Identifier.</param>
	public ProfileItemData getItemObjectFromId( int category, int id )
	{
		// Negative ids, including the -1 placeholder, return null before the table is touched. A
		// missing id also returns null, because Hashtable's indexer gives null for unknown keys.
		if (id < 0) {
			return null;
		}
		Hashtable	hashObj = _aaItemData[ category ] as Hashtable;
		return hashObj[ id ] as ProfileItemData;
	}

	/// <summary>
	/// アイテムの持つ値からXMLから取得した先のアイテムの名前を返す。
	/// </summary>
	/// <returns>The item name.</returns>
	/// <param name="pProfile">P profile.</param>
	public string getItemName( ProfileItem pProfile )
	{
		return getItemNameFromId( pProfile.m_category, pProfile.m_id );
	}

	public string getItemNameFromSpec( ItemSpec itemSpec )
	{
		// A null spec gives an empty string here, while the other name helpers expect a non-null
		// argument.
		return (itemSpec == null) ? string.Empty : getItemNameFromId( itemSpec.m_category, itemSpec.m_id );
	}

	/// <summary>
	/// アイテムの持つ値から名前（日本語名称）を返す。
	/// </summary>
	/// <returns>The item name from identifier.</returns>
	/// <param name="category">Category.</param>
	/// <param name="id">Identifier.</param>
	public string getItemNameFromId( int category, int id )
	{
		ProfileItemData	dataObj = getItemObjectFromId( category, id );
		// An unknown item gives an empty string, not null.
		return (dataObj != null ) ? dataObj.m_name : string.Empty;
	}

	/// <summary>
	/// size is accepted but not used: every path resolves to the S icon.
	/// </summary>
	public string getFileNameFromSpec( ItemSpec itemSpec, int size = 0, bool bPath = true )
	{
		return _getFileName( getItemObjectFromSpec( itemSpec), size, bPath );
	}

	public string getFileNameFromItemBase( ProfileItem pProfile     , int size, bool bPath = true )
	{
		return _getFileName( getItemObject( pProfile                ), size, bPath );
	}
	public string getFileNameFromId( int category, int id, int size = 0, bool bPath = true )
	{
		return _getFileName( getItemObjectFromId( category, id ), size, bPath );
	}

	public ArrayList getFileNameAryInCategory( int category, int size, bool bPath = true )
	{
		ArrayList	aFileName = new ArrayList();
		Hashtable	hashData  = _aaItemData[ category ] as Hashtable;
		// Null entries are skipped; the order follows the Hashtable and is not defined.
		foreach(ProfileItemData data in hashData.Values) {
			if (data == null)
				continue;
			aFileName.Add( _getFileName( data, size, bPath ) );
		}
		return aFileName;
	}

	/// <summary>
	/// カテゴリからアイテムのアレイを返す
	/// </summary>
	/// <returns>アイテムのアレイ</returns>
	/// <param name="category">カテゴリ</param>
	public ArrayList getItemObjectAryFromCategory( int category )
	{
		ArrayList	result = new ArrayList();
		Hashtable	hashData  = _aaItemData[ category ] as Hashtable;
		// Unlike the file-name list, this one keeps null entries.
		foreach( object key in hashData.Values ) {
			result.Add( key );
		}
		return result;
	}

	public ProfileItemData getItemFromName( string name )
	{
		// Searches every category and returns the first name match, in no defined order. The
		// result is a fresh base-class copy, so it is not the stored object and it lacks subclass
		// fields.
		foreach(Hashtable hash in _aaItemData.Values) {
			foreach(ProfileItemData item in hash.Values) {
				if (item == null) {
					continue;
				}
				if (item.m_name == name) {
					ProfileItemData resultItem = new ProfileItemData();

					resultItem.copy( item );

					return resultItem;
				}
			}
		}
		return null;
	}

	// 引用符号本アイテムを取った時に見ることができる書籍 を 全検索。
	public ArrayList searchReferenceBookItemAll()
	{
		ArrayList referenceBookItemList = new ArrayList();

		foreach( Hashtable hash in _aaItemData.Values ) {
			foreach( ProfileItemData item in hash.Values ) {
				if( item==null ) continue;
				if( !item.m_bIsShowReferenceBook ) continue;

				// m_spec returns a clone, so the list holds independent specs.
				referenceBookItemList.Add( item.m_spec );
			}
		}

		return referenceBookItemList;

	}

	////////////////////////////////////////////////////////////////////////////////

	private string	_getFileName( ProfileItemData pItem, int size, bool bPath )
	{
		// With icon "herb", bPath gives "item/Icon/herbs.png" and no path gives "herbs.png"; a
		// null item gives an empty string.
		if (pItem != null) {
			string		path     = string.Empty;
			string		fileName = pItem.m_iconFileS;
			if (bPath) {
				path = "item/Icon/";
			}
			return path + fileName;
		}
		return string.Empty;
	}

	
	/// <summary>
	/// xml内のデータを解析/保存
	/// </summary>
	public void _cbConsumedLoaded( XmlLoader loader )
	{
		XMLNode	rootXml = loader.m_xml;

		Hashtable	hashData = new Hashtable();

		XMLNodeList	xmlList = rootXml.elements();
		foreach (XMLNode childXml in xmlList) {
			// Only direct children named Item are parsed; other elements are skipped.
			if (childXml.localName().ToString() == "Item") {
				ProfileItemData	item = ProfileItemData.createProfile( childXml );
				// Keyed by the item's id, so a repeated id keeps the later node.
				hashData[ item.m_id ]  = item;
			}
		}
		// The table is stored under CONSUME whatever @Category each node carries; each node's
		// subclass still comes from its own @Category.
		_aaItemData[ (int)ITEM_CATEGORY.CONSUME ] = hashData;

		loader.release();
		// The count goes down only after the table is stored, so m_bEndLoad turns true only once
		// the last table is in place.
		_checkLoaded();
	}

	public void _cbEquipLoaded( XmlLoader loader )
	{
		XMLNode	rootXml = loader.m_xml;

		Hashtable	hashData = new Hashtable();
		
		XMLNodeList	xmlList = rootXml.elements();
		foreach (XMLNode childXml in xmlList) {
			if (childXml.localName().ToString() == "Item") {
				ProfileItemData	item = ProfileItemData.createProfile( childXml );
				hashData[ item.m_id ]  = item;
			}
		}
		// Parsed the same way as the consume file; this table goes under EQUIP.
		_aaItemData[ (int)ITEM_CATEGORY.EQUIP ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	public void _cbCartLoaded( XmlLoader loader )
	{
		XMLNode	rootXml = loader.m_xml;
		
		Hashtable	hashData = new Hashtable();
		
		XMLNodeList	xmlList = rootXml.elements();
		foreach (XMLNode childXml in xmlList) {
			if (childXml.localName().ToString() == "Item") {
				ProfileItemData	item = ProfileItemData.createProfile( childXml );
				hashData[ item.m_id ]  = item;
			}
		}
		_aaItemData[ (int)ITEM_CATEGORY.CARRIAGE ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	public void _cbSeedLoaded( XmlLoader loader )
	{
		XMLNode	rootXml = loader.m_xml;
		
		Hashtable	hashData = new Hashtable();
		
		XMLNodeList	xmlList = rootXml.elements();
		foreach (XMLNode childXml in xmlList) {
			if (childXml.localName().ToString() == "Item") {
				ProfileItemData	item = ProfileItemData.createProfile( childXml );
				hashData[ item.m_id ]  = item;
			}
		}
		_aaItemData[ (int)ITEM_CATEGORY.SEED ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	public void _cbMeatLoaded( XmlLoader loader )
	{
		XMLNode		rootXml  = loader.m_xml;
		Hashtable	hashData = new Hashtable();
		
		// GetNodeList("Item") selects the Item nodes here, in place of the localName filter used
		// above.
		foreach (XMLNode childXml in rootXml.GetNodeList( "Item" )) {
			ProfileItemData	item = ProfileItemData.createProfile( childXml );
			hashData[ item.m_id ]  = item;
		}
		_aaItemData[ (int)ITEM_CATEGORY.MEAT ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	private void _cbVirtualSyntheLoaded( XmlLoader loader )
	{
		XMLNode		rootXml  = loader.m_xml;
		Hashtable	hashData = new Hashtable();
		
		foreach (XMLNode childXml in rootXml.GetNodeList( "Item" )) {
			ProfileItemData	item = ProfileItemData.createProfile( childXml );
			hashData[ item.m_id ]  = item;
		}
		// Every item from this file is stored under VIRTUAL, whatever category its node names.
		_aaItemData[ (int)ITEM_CATEGORY.VIRTUAL ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	private void _cbImportantLoaded( XmlLoader loader )
	{
		XMLNode		rootXml  = loader.m_xml;
		Hashtable	hashData = new Hashtable();
		
		foreach (XMLNode childXml in rootXml.GetNodeList( "Item" )) {
			ProfileItemData	item = ProfileItemData.createProfile( childXml );
			hashData[ item.m_id ]  = item;
		}
		_aaItemData[ (int)ITEM_CATEGORY.IMPORTANT ] = hashData;
		
		loader.release();
		_checkLoaded();
	}

	private void _checkLoaded()
	{
		_numLoad--;
		if (_numLoad == 0) {
			_bEndLoad = true;
		}
	}
}

/// <summary>
/// Pairs an XML file name with the callback that parses it; release clears the callback reference.
/// </summary>
public class ItemDataLoadRequest
{
	private	string					_filename;
	private	XmlLoader.CallbackFunc	_cbLoaded;
	
	public ItemDataLoadRequest( string filename, XmlLoader.CallbackFunc cbLoaded )
	{
		_filename = filename;
		_cbLoaded = cbLoaded;
	}
	public void release()
	{
		_cbLoaded = null;
	}
	
	public string				m_filename { get { return _filename; } }
	public XmlLoader.CallbackFunc	m_cbLoaded { get { return _cbLoaded; } }
}
