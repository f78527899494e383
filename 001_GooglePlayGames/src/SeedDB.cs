/// <summary>
/// Species specs used as items. Item ids are a category base (category * 65536) plus an index;
/// the dummy species is index 0 of the character category, which no item table loads.
/// </summary>
public class SeedDB
{
	public enum IKEMONSPECIES
	{
		SPECIES_DUMMY = ConstDefine.ITEM_CATEGORY_CHARACTER << 16,
	}
}
