/*
 * Builds a camp facility's data from a Hashtable row. setProfile reads the common fields, then
 * uses the facility id to fill item, lottery or move lists and default background and character
 * swf names. Last, it prefixes those names with the event asset folders. addItem and delItem then
 * edit the item list, which only id 1 creates, so they need a profile that was set up with that
 * id.
 */
using System.Collections;
public class AreaCampFacilitiesProfile : ProfileBase
{
	//-----------------------------------
	// メンバー変数
	//-----------------------------------
	int		_id;
	string	_backSwf;
	string	_charSwf;
	string	_charName;
	int		_messageSetNo;
	int		_seMessage;
	/// <summary>
	/// setProfile sets _aItem, _aLotoSchedule and _aaLoto to null on every call and fills them only
	/// for ids 1 and 9. Their cloning getters therefore need a profile with a matching id.
	/// </summary>
	ArrayList	_aItem;
	ArrayList	_aLotoSchedule;
	ArrayList	_aaLoto;
	ArrayList	_aMove;

	//-----------------------------------
	// アクセッサ
	//-----------------------------------
	public int m_id{
		get{ return _id; }
	}
	public string m_backSwf{
		get{ return _backSwf; }
	}
	public string m_charSwf{
		get{ return _charSwf; }
	}
	public string m_charName{
		get{ return _charName; }
	}
	public int m_messageSetNo{
		get{ return _messageSetNo; }
	}
	public int m_seMessage{
		get{ return _seMessage; }
	}
	public ArrayList m_aItem
	{
		// Returns a shallow copy, so callers can add or remove entries without changing this list,
		// but the item objects themselves are the same instances.
		get{ return _aItem.Clone() as ArrayList; }
	}
	public ArrayList m_aLotoSchedule
	{
		get{ return _aLotoSchedule.Clone() as ArrayList; }
	}
	public ArrayList m_aaLoto
	{
		get{ return _aaLoto.Clone() as ArrayList; }
	}
	public ArrayList m_aMove
	{
		// Unlike the other list getters, this one hands out the stored list itself, so changes
		// made by a caller show up here.
		get{ return _aMove; }
	}
	
	
	
	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public AreaCampFacilitiesProfile()
	{
	}
	
	
	
	//プロファイルセット
	public override  void setProfile(Hashtable objectData)
	{
		
		_id		        = AScomp.toInt( objectData["id"] );
		_backSwf		= (string)objectData["backSwf"];
		_charSwf		= (string)objectData["charSwf"];
		_charName		= (string)objectData["charName"];
		_messageSetNo	= AScomp.toInt( objectData["messageSetNo"] );
		_seMessage = AScomp.toInt( objectData["seMessage"] );
		// A value of 0 is replaced by 56, so 0 is never kept as the sound number.
		if(_seMessage == 0)
		{
			_seMessage = 56;	// 指定が無ければ施設基本SEを再生する
		}
		
		_aItem = null;
		_aLotoSchedule = null;
		_aaLoto = null;
		
		// 施設別
		switch(_id)
		{
		case 1:
			DebugUtil.assert(objectData["aItem"] != null, "AreaCampFacilitiesProfile.as:101");
			_aItem = new ArrayList();
			foreach(Hashtable item in objectData["aItem"] as ArrayList)
			{	// 装備アイテムリスト
				// Looks the item up by name, using the "id" value, first. Only if that returns
				// null does it fall back to a lookup by numeric category and id.
				ProfileItemData profile = (ProfileSystem.m_pItemDataManager.getItemFromName(item["id"] as string) != null) ? ProfileSystem.m_pItemDataManager.getItemFromName(item["id"] as string) : ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(item["category"]),AScomp.toInt( item["id"] ) );
				// A price of -1 keeps the item's own buy price; any other value overwrites m_buy
				// on the item that was returned.
				if(AScomp.toInt( item["price"] ) != -1) profile.m_buy = AScomp.toInt( item["price"]);
				_aItem.Add(profile);
			}
			
			// Defaults only fill names the data left null; a name that was given is kept.
			if(_backSwf == null) _backSwf = "EventBG_ItemShop001.swf";
			if(_charSwf == null) _charSwf = "Merchant.swf";
			
			break;
			
		case 2:	// 宿屋
			
			break;
			
		case 4:	// 酒場
			
			if(_backSwf == null) _backSwf = "Pub.swf";
			if(_charSwf == null) _charSwf = "Bartender.swf";
			
			break;
			
		case 9://宝くじ
			Hashtable lotoInfo = objectData["lotoInfo"] as Hashtable;
			
			// aaLoto is a list of lists. Each inner ArrayList of Hashtables becomes an ArrayList
			// of LotteryInfo, so the nesting is kept.
			_aaLoto = new ArrayList();
			if(lotoInfo["aaLoto"] != null)
			{
				foreach(ArrayList aLoto in lotoInfo["aaLoto"] as ArrayList)
				{
					ArrayList alist2 = new ArrayList();
					foreach(Hashtable item in aLoto)
					{
						LotteryInfo inf = new LotteryInfo();
						inf.setProfile(item);
						alist2.Add(inf);
					}
					_aaLoto.Add(alist2);
				}
			}
			
			_aLotoSchedule = new ArrayList();
			if(lotoInfo["aSchedule"] != null)
			{
				foreach(Hashtable sec in lotoInfo["aSchedule"] as ArrayList)
				{
					// Constructed with -1 for all three arguments, then setNetData fills it from
					// the schedule entry.
					LotterySchedule l = new LotterySchedule(-1,-1,-1);
					l.setNetData(sec);
					_aLotoSchedule.Add(l);
				}
			}
			
			if(_backSwf == null) _backSwf = "EventBG_Bar001.swf";
			if(_charSwf == null) _charSwf = "Arakure.swf";
			break;
			
		case 10:	// 移動
			DebugUtil.assert(objectData["aMove"] != null, "AreaCampFacilitiesProfile.as:190");
			_aMove = new ArrayList();
			foreach(Hashtable moveItem in objectData["aMove"] as ArrayList)
			{	// 移動アイテムリスト
				// Move entries are stored as the raw Hashtables, with no conversion.
				_aMove.Add( moveItem );
			}
			
			if(_backSwf == null) _backSwf = "EventBG_Bar001.swf";
			if(_charSwf == null) _charSwf = "Arakure.swf";
			break;
		}
		
		// Prefixing runs after the defaults, so given and default names both get the folder, e.g.
		// "Pub.swf" becomes "Event/Bg/Pub.swf". Null names stay null.
		if(_backSwf != null) _backSwf = "Event/Bg/" + _backSwf;
		if(_charSwf != null) _charSwf = "Event/Chr/" + _charSwf;
	}
	
	/// <summary>
	/// Sets only the id; every other field keeps its current value.
	/// </summary>
	public void setProfileId(Hashtable objectData)
	{
		_id		        = AScomp.toInt( objectData["id"] );
	}
	
	//アイテム追加
	public void addItem(ProfileItemData item)
	{
		// Skips the item if any existing entry's spec is equal by isEqual. Otherwise it inserts
		// the item at index 0, so the newest item comes first.
		foreach(ProfileItemData data in _aItem)
		{
			if(data.m_spec.isEqual(item.m_spec))
			{
				return;
			}
		}
		_aItem.Insert(0, item);
	}
	
	//アイテム削除
	public void delItem( int itemId )
	{
		// Builds a new list of the items whose m_itemId differs, which removes every match, not
		// just the first.
		ArrayList aItemSlot = new ArrayList();
		foreach(ProfileItemData data in _aItem)
		{
			if(data.m_spec.m_itemId != itemId)
			{
				aItemSlot.Add(data);
			}
		}
		_aItem = aItemSlot;
	}
}
