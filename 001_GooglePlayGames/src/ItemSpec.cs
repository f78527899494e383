/// <summary>
/// Identifies one item by category and id. The combined item id packs both into one number, the
/// category in the upper 16 bits and the id in the lower 16 (see ItemListId): 327680 is category 5,
/// id 0.
/// </summary>
public class ItemSpec
{
	private const int _ID_BITS = 16;
	private const int _ID_MASK = 0xFFFF;

	private int _category;
	private int _id;

	public ItemSpec( int category, int id )
	{
		_category = category;
		_id = id;
	}

	/// <summary>
	/// Splits a combined item id into its category and id.
	/// </summary>
	public static ItemSpec getSpecFromId( int itemId )
	{
		return new ItemSpec( itemId >> _ID_BITS, itemId & _ID_MASK );
	}

	public int m_category	{ get { return _category; } }
	public int m_id			{ get { return _id; } }

	/// <summary>
	/// The combined item id, the inverse of getSpecFromId.
	/// </summary>
	public int m_itemId		{ get { return (_category << _ID_BITS) | (_id & _ID_MASK); } }

	public ItemSpec clone()
	{
		return new ItemSpec( _category, _id );
	}

	public bool isEqual( ItemSpec other )
	{
		return (other != null) && (_category == other._category) && (_id == other._id);
	}
}
