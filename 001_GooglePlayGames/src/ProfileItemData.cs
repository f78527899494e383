/*
 * Master data for one item, read from an XML node. createProfile reads the node's @Category,
 * builds the matching subclass and calls its setXml, which fills the shared fields here before the
 * subclass reads its own. Several categories throw, and an unknown one asserts and yields null.
 * copy duplicates the shared fields into another instance, and useItem is an empty hook that
 * subclasses override.
 */
using System;
using System.Collections;


/// <summary>
/// アイテムデータのプロフィール.
/// 該当アイテムマスタの値として使用する。
/// </summary>
public class ProfileItemData : ProfileItem
{
	//----------------------
	// アイテム共通
	//----------------------
	protected	string	_explanation;	// キャラ調で喋らせるメッセージとしても利用
	protected	string	_iconFile;		// 画像ファイル名 (getter.m_iconFileSでS付き, getter.m_iconFileLでL付き)
	protected	string	_name;			// 日本語名称
	protected	int		_sell;			// 売却価格
	protected	int		_buy;			// 購入価格
	protected   int     _buyMax;        // 購入上限数
	protected	int		_referenceBookNum;	// 参考書籍番号
	protected	string	_trivia;		// 小ネタ
	protected	string	_kana;
	protected	int		_bound;			// 加入時全体(-1), 加入時部隊(0), 加入時陣営(1)
	protected	int		_distance;		// 射程
	protected	bool    _bIsCanSell = false;// アイテム売却可能フラグ
	protected	bool    _bIsCanSynthe = false;// アイテム合成可能フラグ

	protected	int		_expire			= 0;			// expire

	protected	bool    _bIsCanDestroy = false;// アイテム破棄可能フラグ

	public ProfileItemData() : base(){
	}

	public string		m_explanation { get { return _explanation; } }
	public string		m_iconFile    { get { return _iconFile; } }
	public string		m_name        { get { return _name; } }
	public int			m_sell        { get { return _sell; } set { _sell = value; } }
	public int			m_buy         { get { return _buy;  } set { _buy  = value; } }
	public int			m_buyMax      { get { return _buyMax;  } set { _buyMax  = value; } }
	/// <summary>
	/// Appends "s.png" to the base name, so "herb" becomes "herbs.png"; m_iconFileL appends "l.png"
	/// the same way.
	/// </summary>
	public string		m_iconFileS   { get { return _iconFile + "s.png"; } }
    public string       m_iconFileL
    {
        get
        {
            return _iconFile + "l.png";
        }
    }
	public int			m_referenceBookNum { get { return _referenceBookNum; } set { _referenceBookNum = value; } }
	public string		m_trivia { get { return _trivia; } set { _trivia = value; } }
	public string		m_kana   { get { return _kana;   } set { _kana = value;   } }
	public int			m_bound  { get { return _bound;  } }
	public int			m_distance { get { return _distance; } }

    /// <summary>
    /// アイテム売却可能かどうか
    /// </summary>
	public bool			m_bIsCanSell { get { return _bIsCanSell; } }
    
	/// <summary>
    /// アイテム合成可能かどうか
    /// </summary>
    public bool m_bIsCanSynthe { get { return _bIsCanSynthe; } }

	/// <summary>
    /// 参考URLを表示するかどうか
    /// </summary>
	public bool m_bIsShowReferenceBook { get { return 0 < _referenceBookNum ? true : false; } }

	public	int			m_expire { get { return _expire; } }		// expire	

	public bool m_bIsCanDestroy { get { return _bIsCanDestroy;} }

	////////////////////////////////////////////////////////////////////////////////
	
	public override void	setProfile( Hashtable objectData )
	{
		// Items of this kind are built only from XML; the Hashtable path asserts and leaves the
		// spec as it was constructed.
		DebugUtil.assert(false, "ItemData.SetProdile は、未実装なので使用禁止！");
	}
	
	/// <summary>
	/// 個別の部分をコンセプト通りXMLから取得 
	/// </summary>
	/// <param name="dataXml">Data xml.</param>
	public virtual void setXml( XMLNode dataXml ) {
        //----------------------
        // アイテム共通
        //----------------------
        _spec = new ItemSpec(AScomp.toInt(dataXml["@Category"]), AScomp.toInt(dataXml["@id"]));
		// The spec above comes from @Category with a capital C, the same attribute createProfile
		// switches on, so the chosen subclass and the stored spec agree.
		_iconFile         = AScomp.toString( dataXml["@icon"] );
		_name             = AScomp.toString( dataXml["@name"] );
		// A missing @message gives an empty string; each [br] marker becomes a newline.
		_explanation      = dataXml.ContainsKey("@message") ? dataXml["@message"].ToString().Replace("[br]", "\n") : string.Empty;
		_buy              = AScomp.toInt(dataXml["@buy"]            );
		_sell             = AScomp.toInt(dataXml["@sell"]           );
		m_referenceBookNum= AScomp.toInt(dataXml["@bookNum"]        );
		m_trivia          = dataXml.ContainsKey("@trivia")  ? dataXml["@trivia"].ToString()  : string.Empty;
		m_kana            = dataXml.ContainsKey("@kana")    ? dataXml["@kana"].ToString()    : string.Empty;
		// A missing or empty @bound falls back to -1, so only an explicit value selects 0 or 1.
		_bound            = ( dataXml.ContainsKey("@bound") && dataXml["@bound"].ToString() != string.Empty ) ? AScomp.toInt( dataXml["@bound"] ) : -1; // 加入時全体(-1), 加入時部隊(0), 加入時陣営(1)
		_distance         = AScomp.toInt( dataXml["@distance"]      ); // 射程
		// Only exactly 1 enables selling or synthesis; 0, 2 or any other value leaves the flag
		// off.
		_bIsCanSell = AScomp.toInt(dataXml["@canSell"]) == 1 ? true : false;
        _bIsCanSynthe = AScomp.toInt(dataXml["@canSynthe"]) == 1 ? true : false;

		_expire           = AScomp.toInt( dataXml["@expire"] );		// expire

		_bIsCanDestroy     = ( AScomp.toInt( dataXml["@canDestroy"] ) == 1 ) ? true : false;

        // The purchase cap is fixed at 99 for every item, whatever the XML holds; copy sets the
        // same value.
        _buyMax = 99;
	}

	/// <summary>
	/// アイテムデータのコピーを行います。
	/// </summary>
	public void copy(ProfileItemData item) {
		// The spec is cloned so the copy and the source do not share one ItemSpec, while strings
		// are shared because they are immutable. Only this class's fields are copied, so subclass
		// data such as consume effects is not carried over.
		_spec              = item._spec.clone();
		_iconFile          = item._iconFile;
		_name              = item._name;
		_explanation       = item._explanation;
		_buy               = item.m_buy;
		_sell              = item.m_sell;
		m_referenceBookNum = item.m_referenceBookNum;
		m_trivia           = item.m_trivia;
		m_kana             = item.m_kana;
		_bound             = item.m_bound;
		_distance          = item.m_distance;
		_bIsCanSell        = item.m_bIsCanSell;
		_bIsCanSynthe      = item.m_bIsCanSynthe;
		_expire            = item.m_expire;
		_bIsCanDestroy     = item.m_bIsCanDestroy;
        _buyMax = 99;
	}

	////////////////////////////////////////////////////////////////////////////
	
	public static ProfileItemData createProfile( XMLNode itemDataXml ) {
		// The subclass is chosen from this attribute alone, not from the file the node came from.
		int		category = AScomp.toInt( itemDataXml["@Category"] );
		ProfileItemData		instance = null;
		switch (category) {
		case (int)ITEM_CATEGORY.CONSUME: {
				ProfileItemConsume	item = new ProfileItemConsume();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.CHARACTER: {
				// Character, food, material and raid boss items cannot be loaded as master data;
				// reaching any of them ends the load with an exception.
				throw new Exception( "無効なアイテム読み込み(ITEM_CATEGORY_CHARACTER)" );
			}
		case (int)ITEM_CATEGORY.CARRIAGE: {
				ProfileItemCarriage	item = new ProfileItemCarriage();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.SEED: {
				ProfileItemSeed	item = new ProfileItemSeed();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.FOOD: {
				throw new Exception( "無効なアイテム読み込み(ITEM_CATEGORY_FOOD)" );
			}
		case (int)ITEM_CATEGORY.MEAT: {
				ProfileItemMeat	item = new ProfileItemMeat();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.MATERIAL: {
				throw new Exception( "無効なアイテム読み込み(ITEM_CATEGORY_MATERIAL)" );
			}
		case (int)ITEM_CATEGORY.VIRTUAL: {
				ProfileItemVirtual	item = new ProfileItemVirtual();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.RAIDBOSS: {
				throw new Exception( "無効なアイテム読み込み(ITEM_CATEGORY_RAIDBOSS)" );
			}
		case (int)ITEM_CATEGORY.IMPORTANT: {
				ProfileItemImportant	item = new ProfileItemImportant();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		case (int)ITEM_CATEGORY.EQUIP: {
				ProfileItemEquip		item = new ProfileItemEquip();
				item.setXml( itemDataXml );
				instance = item as ProfileItemData;
			}
			break;
		default:
			// An unknown category only asserts, so null is returned and the caller gets no item.
			DebugUtil.assert( false, "不明なアイテムカテゴリ " + category );
			break;
		}
		return instance;
	}
	
	/// <summary>
	/// Unlike m_bIsShowReferenceBook, which needs a positive number, any nonzero value counts here,
	/// so -1 returns true.
	/// </summary>
	public bool	isShowReferenceBook()
	{
		return (m_referenceBookNum == 0) ? false : true;
	}
	
	/// <summary>
	/// Base items do nothing when used; ProfileItemConsume overrides this with the actual effects.
	/// </summary>
	public virtual void useItem( IItemUsable mons, int numUse, pumpkin.display.DisplayObjectContainer effParent, EffectManager effMng, IParadeRule paradeRule ) {
	}
}
