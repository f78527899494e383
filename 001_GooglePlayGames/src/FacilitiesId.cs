/*
 * Defines the facility id constants and aName, which is built once by the static constructor. Each
 * entry is a Hashtable holding one display name mapped to its id, in id order from 1 to 10.
 */
using System.Collections;


//施設ID
static internal class FacilitiesId {
	public const int CAMP_FACILITIES_TOOL = 1;	//よろず屋
	public const int CAMP_FACILITIES_CHURCH = 2;	//教会
	public const int CAMP_FACILITIES_BAZAAR = 3;	//バザー
	public const int CAMP_FACILITIES_BAR = 4;	//酒場
	public const int CAMP_FACILITIES_BANK = 5;	//銀行
	public const int CAMP_FACILITIES_PREMIUM_SHOP = 6;	//プレミア
	public const int CAMP_FACILITIES_GUILD = 7;	//ギルド
	public const int CAMP_FACILITIES_INN = 8;	//宿屋
	public const int CAMP_FACILITIES_LOTTERY = 9;	//福引（NEW!）
	public const int CAMP_FACILITIES_PORT = 10;	//船着き場NEW

	public static readonly ArrayList aName;

	/// <summary>
	/// The array order is kept in the ArrayList, so aName[i] holds the pair for id i + 1. For
	/// example, index 9 maps the port's name to 10.
	/// </summary>
	static FacilitiesId() {
		Hashtable[] aHash = new Hashtable[] {
				new Hashtable() { { "よろず屋", CAMP_FACILITIES_TOOL } },
				new Hashtable() { { "教会", CAMP_FACILITIES_CHURCH } },
				new Hashtable() { { "バザー", CAMP_FACILITIES_BAZAAR } },
				new Hashtable() { { "酒場", CAMP_FACILITIES_BAR } },
				new Hashtable() { { "G銀行", CAMP_FACILITIES_BANK } },
				new Hashtable() { { "プレミア屋", CAMP_FACILITIES_PREMIUM_SHOP } },
				new Hashtable() { { "ギルド", CAMP_FACILITIES_GUILD } },
				new Hashtable() { { "宿屋", CAMP_FACILITIES_INN } },
				new Hashtable() { { "ふくびき所", CAMP_FACILITIES_LOTTERY} },
				new Hashtable() { { "船つき場", CAMP_FACILITIES_PORT } },
			};

		aName = new ArrayList( aHash );
	}
}
