/*
 * Holds one lottery entry read from a server Hashtable, exposed through read-only properties.
 * setProfile reads the scalar fields first, then picks the item spec in a fixed order: the item
 * block, then gold, then monster, then equip. Each present block overwrites _item, so the last one
 * present decides m_item.
 */
using System.Collections;


public class LotteryInfo {

	// ID
	protected int		_category;
	protected string	_name;
	protected string	_title;
	protected int		_id;
	protected ItemSpec	_item;
	protected int		_itemNum;
	protected int		_gold;
	protected ProfileMonster	_mons;
	protected ProfileEquip		_equip;
	protected float		_rate;

	public static int MAX_ID = 7;


	/// <summary>
	/// Until setProfile runs, the entry has id -1 and a spec built from -1, -1.
	/// </summary>
	public LotteryInfo() {
		_id = -1;
		_item = new ItemSpec( -1, -1 );
	}

	public void setProfile(Hashtable infoObj) {
		_id       = AScomp.toInt(infoObj["id"]);
		_title    = (string)infoObj["title"];
		_name     = (string)infoObj["name"];
		_rate     = AScomp.toFloat(infoObj["ratio"]);
		_category = AScomp.toInt(infoObj["category"]);

        // Cleared first, so m_item is null when none of the item, gold, monster or equip blocks is
        // present.
        _item = null;
        Hashtable util = infoObj["item"] as Hashtable;
        if (util != null)
        {
            _item = ItemSpec.getSpecFromId(AScomp.toInt(util["itemId"]));
            _itemNum = AScomp.toInt(util["num"]);
        }

        _gold = AScomp.toInt(infoObj["gold"]);
        // Gold replaces the item-block spec with a fixed spec id, but _itemNum keeps the value
        // read from the item block.
        if (_gold > 0)
        {
        	//item枠で入ってきているゴールドの指定は無視する
			_item = ItemSpec.getSpecFromId( 589825 );
        }

		Hashtable mons = infoObj["monster"] as Hashtable;
		if (mons != null) {
			_item        = ItemSpec.getSpecFromId(589828);
			_mons        = new ProfileMonster();
			_mons.setProfile(mons);
		}

		Hashtable equip = infoObj["equip"] as Hashtable;
		if (equip != null) {
			_equip = new ProfileEquip();
			_equip.setProfile(equip);
			// Equip takes the spec from the parsed equip's own category and id rather than from an
			// id lookup, and wins over every earlier choice.
			_item = new ItemSpec(_equip.m_equip.m_category, _equip.m_equip.m_id);
		}
	}

	public int m_id       { get { return _id;}       }
	public int m_category { get { return _category;} }
	public string m_title { get { return _title;}    }
	public string m_name  { get { return _name;}     }
	public ItemSpec m_item { get {
			return  _item;
	}}
	public float m_rate   { get { return _rate;}     }
	public int m_itemNum  { get { return _itemNum; }}
	public int m_gold     { get { return _gold; }}
	public ProfileMonster m_monster   { get { return _mons;}   }
	public ProfileEquip m_equip { get { return _equip; }}
}
