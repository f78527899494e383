/// <summary>
/// An item together with a count, as the quest, mailbox and reward lists carry it.
/// </summary>
public class ItemSpecNum
{
	public ItemSpec	item;
	public int		num;

	public ItemSpecNum( ItemSpec item, int num )
	{
		this.item = item;
		this.num = num;
	}

	/// <summary>
	/// The spec is copied too, so the clone can be changed on its own.
	/// </summary>
	public ItemSpecNum clone()
	{
		return new ItemSpecNum( (item != null) ? item.clone() : null, num );
	}
}
