/// <summary>
/// Item kinds of the evolution chart: the seed category and the effects a seed item carries
/// (ProfileItemSeed.m_statusId, read from the item's effect attribute).
/// </summary>
public class EvolutionChartData
{
	public class Item
	{
		public enum Category
		{
			Seed = ConstDefine.ITEM_CATEGORY_SEED,
		}

		public enum Effect
		{
			None = 0,
			Male = 1,
			Female = 2,
			Boost = 3,
			Kodama = 4,
			EV = 5,
		}
	}
}
