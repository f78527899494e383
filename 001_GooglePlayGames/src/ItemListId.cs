/// <summary>
/// Holds item id constants, internal to the assembly. The values fall into blocks that start at
/// multiples of 65536: 0 to 7, then 131072 (2 × 65536), 196608 (3 ×), 327680 (5 ×), 589824 (9 ×),
/// 720896 (11 ×) and 786432 (12 ×). Within a block the low part counts up from zero, so
/// ID_POWER_SEED is 196608 + 0 and ID_MANA_SEED is 196608 + 5. Unlike EquestId, the declaration
/// order here follows ascending value throughout. Each value is a const and is compiled into every
/// caller.
/// </summary>
internal static class ItemListId {

/// <summary>
/// ID_HERB is 0, the only zero value in the class. This first block holds only 0 to 7.
/// </summary>
public const int ID_HERB = 0;
public const int ID_RAFFLE_TICKET_GOLD = 1;
public const int ID_BRIDGE_ITEM_1 = 2;
public const int ID_BRIDGE_ITEM_2 = 3;
public const int ID_WAVE_HORSEHOE_ITEM = 4;
public const int ID_RAFFLE_TICKET_EGG = 5;
public const int ID_RAFFLE_TICKET_TEAM = 6;
/// <summary>
/// ID_GOLD_STONE, 7, ends the first block, and the next value is 131072.
/// </summary>
public const int ID_GOLD_STONE = 7;
/// <summary>
/// In the 2 × 65536 block, proof, carriar and wheel take offsets 0, 1 and 2.
/// </summary>
public const int ID_NORMAL_PROOF = 131072;
public const int ID_NORMAL_CARRIAR = 131073;
public const int ID_NORMAL_WHEEL = 131074;
/// <summary>
/// Six seed entries take offsets 0 to 5 of 196608.
/// </summary>
public const int ID_POWER_SEED = 196608;
public const int ID_DEFENCE_SEED = 196609;
public const int ID_SPEED_SEED = 196610;
public const int ID_JENIUS_SEED = 196611;
public const int ID_LIFE_SEED = 196612;
public const int ID_MANA_SEED = 196613;
/// <summary>
/// 327680 is 5 × 65536 plus offset 0, and it is the only entry in its block.
/// </summary>
public const int ID_SKELETON_MEET = 327680;
/// <summary>
/// The 589824 block runs from offset 0 up to offset 14 (589838).
/// </summary>
public const int ID_VIRTUAL_ITEM_TREASURE_BOX = 589824;
public const int ID_VIRTUAL_ITEM_GOLD = 589825;
public const int ID_VIRTUAL_TITLE_ICON = 589826;
public const int ID_VIRTUAL_PROFILE_ICON = 589827;
public const int ID_VIRTUAL_MONSTER_ICON = 589828;
public const int ID_VIRTUAL_ITEM_TREASURE_BOX_COPPER = 589829;
public const int ID_VIRTUAL_ITEM_TREASURE_BOX_SILVER = 589830;
public const int ID_VIRTUAL_ITEM_TREASURE_BOX_GOLD = 589831;
/// <summary>
/// ID_VIRTUAL_ITEM_GEM is offset 8, and the event parade entries follow from offset 9.
/// </summary>
public const int ID_VIRTUAL_ITEM_GEM = 589832;
/// <summary>
/// The number in these names does not follow the value: _1, _5, _2, _10, _4 and _20 hold the
/// consecutive values 589833 to 589838. Code must use the name and cannot compute the value from
/// the suffix.
/// </summary>
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_1 = 589833;
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_5 = 589834;
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_2 = 589835;
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_10 = 589836;
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_4 = 589837;
public const int ID_VIRTUAL_ITEM_EVENT_PARADE_20 = 589838;
/// <summary>
/// The 720896 block starts here. ID_IMPORTANT_001 to _004 are offsets 0 to 3, but _005 to _007 jump
/// to offsets 6 to 8 because ID_CERT_HAPPY and ID_WALLET_TORUNEKO take offsets 4 and 5.
/// </summary>
public const int ID_IMPORTANT_001 = 720896;
public const int ID_IMPORTANT_002 = 720897;
public const int ID_IMPORTANT_003 = 720898;
public const int ID_IMPORTANT_004 = 720899;
public const int ID_CERT_HAPPY = 720900;
public const int ID_WALLET_TORUNEKO = 720901;
public const int ID_IMPORTANT_005 = 720902;
public const int ID_IMPORTANT_006 = 720903;
public const int ID_IMPORTANT_007 = 720904;
public const int ID_LOVE_GIFT = 720905;
public const int ID_FRAGRANCE_FLOWER = 720906;
public const int ID_MIMU_CHARM = 720907;
public const int ID_CRAB_CLAW = 720908;
public const int ID_SUNSET_TEARS = 720909;
public const int ID_BAGGAGE_DENAMU = 720910;
public const int ID_ARUMA_DISH = 720911;
public const int ID_WAVE_HORSEHOE = 720912;
public const int ID_HOLY_BELL = 720913;
public const int ID_LETTER_BUNNY = 720914;
public const int ID_VEGETABLE_GIFT = 720915;
public const int ID_EMPTY_WALLET = 720916;
public const int ID_LETTER_LUB = 720917;
public const int ID_LETTER_ROZ = 720918;
public const int ID_OBJECT_SHINING = 720919;
public const int ID_HERB_TEAPOT = 720920;
public const int ID_CHART_COPY = 720921;
public const int ID_HOLY_HARP = 720922;
public const int ID_HOLY_FLUTE = 720923;
public const int ID_HOLY_OLIFANT = 720924;
public const int ID_HOLY_TOOLAT = 720925;
public const int ID_HOLY_DRUM = 720926;
public const int ID_TORN_BUG = 720927;
public const int ID_RED_TWIG = 720928;
public const int ID_CRESCENT_SAND = 720929;
public const int ID_GOLD_FEATHER = 720930;
public const int ID_FRAGRANT_BEESWAX = 720931;
public const int ID_EMBLEM_BOX = 720932;
public const int ID_SMALL_HABIT = 720933;
public const int ID_SEA_HERB = 720934;
public const int ID_DRAGON_AXE = 720935;
public const int ID_LETTER_BEIGE = 720936;
public const int ID_SMALL_PACKAGE = 720937;
public const int ID_LETTER_KURUTO = 720938;
public const int ID_MERMAID_SCALE = 720939;
public const int ID_ROUTE_CHARTS = 720940;
public const int ID_NEWMOON_PIECE = 720941;
public const int ID_SEA_STONE = 720942;
public const int ID_CHART_NEW = 720943;
public const int ID_ORC_BOOTS = 720944;
public const int ID_CHART_HARP = 720945;
public const int ID_CHART_OLIFANT = 720946;
public const int ID_PLIANT_BONE = 720947;
public const int ID_MEAT_GIFT = 720948;
public const int ID_HAIR_ORNAMENT = 720949;
public const int ID_ANCIENT_SAP = 720950;
public const int ID_BLUE_PEARL = 720951;
public const int ID_BREEZE_VELVET = 720952;
public const int ID_SILVER_BRACELET = 720953;
public const int ID_SOFT_LEATHER = 720954;
public const int ID_STEEL_STRING = 720955;
public const int ID_HOLY_HERB = 720956;
/// <summary>
/// ID_FIGHTER_LICENSE is offset 61 (720957). The next entry is 720997, so offsets 62 to 100 of this
/// block have no constant.
/// </summary>
public const int ID_FIGHTER_LICENSE = 720957;
/// <summary>
/// Numbering resumes at offset 101 with ID_HALF_BOTTLE.
/// </summary>
public const int ID_HALF_BOTTLE = 720997;
public const int ID_LUNCH_BOX = 720998;
public const int ID_MEGAPHONE_HANDMADE = 720999;
public const int ID_RONDO_MEDICINE = 721000;
public const int ID_OLD_BOOK = 721001;
public const int ID_BEAUTIFUL_BRANCH = 721002;
public const int ID_BIG_POT_LID = 721003;
public const int ID_NOUKO_VEGETABLE = 721004;
public const int ID_SMALL_CRYSTAL = 721005;
public const int ID_BLACK_FEATHER = 721006;
public const int ID_MEZAMASI_TRUMPET = 721007;
public const int ID_HONEY = 721008;
public const int ID_IRON_BLOCK = 721009;
public const int ID_STRONG_TREE = 721010;
public const int ID_THICK_SCARF = 721011;
public const int ID_SHINE_ORE = 721012;
public const int ID_STRONG_FUR = 721013;
public const int ID_SHARP_HORN = 721014;
public const int ID_NENCHAKU_LIQUID = 721015;
public const int ID_SHINE_FRUIT_JUICE = 721016;
public const int ID_HIGH_QUALITY_FUR = 721017;
public const int ID_HUWAHUWA_FEATHER = 721018;
public const int ID_COLORFUL_MUSHROOM = 721019;
public const int ID_KIRAMEKU_TUSK = 721020;
public const int ID_OISISOUNA_MEAT = 721021;
public const int ID_HIGH_QUALITY_MEAT = 721022;
public const int ID_EDY_HANDKERCHIEF = 721023;
public const int ID_HERB_BUNCH = 721024;
public const int ID_SP_ORDER_POT = 721025;
public const int ID_ANIMAL_MUCK = 721026;
public const int ID_BEAUTIFUL_FEATHER = 721027;
public const int ID_RARITY_CRYSTAL = 721028;
public const int ID_IRUZI_MEDICINE = 721029;
public const int ID_SMALL_PEARL = 721030;
public const int ID_HIGH_QUALITY_HERB = 721031;
public const int ID_OLD_POT = 721032;
public const int ID_FEATHER_BOOTS = 721033;
public const int ID_GOLD_BLOCK = 721034;
public const int ID_BEHEMOTH_MUCK = 721035;
public const int ID_RESTORATIVE = 721036;
public const int ID_MARUSUKA_MINT = 721037;
public const int ID_DESERT_SYRUP = 721038;
public const int ID_BRONZE_BLOCK = 721039;
public const int ID_COCKEREL_WHISTLE = 721040;
/// <summary>
/// The numbers in the ID_QUEST_ names match EquestId constants (939, 940, 908, 916, 839, 896, 969).
/// The item values themselves are the consecutive 721041 to 721047, offsets 145 to 151.
/// </summary>
public const int ID_QUEST_939 = 721041;
public const int ID_QUEST_940 = 721042;
public const int ID_QUEST_908 = 721043;
public const int ID_QUEST_916 = 721044;
public const int ID_QUEST_839 = 721045;
public const int ID_QUEST_896 = 721046;
public const int ID_QUEST_969 = 721047;
/// <summary>
/// ID_EQUIP_nnnn equals 786431 + nnnn, so ID_EQUIP_0001 is 786432 and ID_EQUIP_0130 is 786561,
/// which is offset 129.
/// </summary>
public const int ID_EQUIP_0001 = 786432;
public const int ID_EQUIP_0002 = 786433;
public const int ID_EQUIP_0003 = 786434;
public const int ID_EQUIP_0004 = 786435;
public const int ID_EQUIP_0005 = 786436;
public const int ID_EQUIP_0006 = 786437;
public const int ID_EQUIP_0007 = 786438;
public const int ID_EQUIP_0008 = 786439;
public const int ID_EQUIP_0009 = 786440;
public const int ID_EQUIP_0010 = 786441;
public const int ID_EQUIP_0011 = 786442;
public const int ID_EQUIP_0012 = 786443;
public const int ID_EQUIP_0013 = 786444;
public const int ID_EQUIP_0014 = 786445;
public const int ID_EQUIP_0015 = 786446;
public const int ID_EQUIP_0016 = 786447;
public const int ID_EQUIP_0017 = 786448;
public const int ID_EQUIP_0018 = 786449;
public const int ID_EQUIP_0019 = 786450;
public const int ID_EQUIP_0020 = 786451;
public const int ID_EQUIP_0021 = 786452;
public const int ID_EQUIP_0022 = 786453;
public const int ID_EQUIP_0023 = 786454;
public const int ID_EQUIP_0024 = 786455;
public const int ID_EQUIP_0025 = 786456;
public const int ID_EQUIP_0026 = 786457;
public const int ID_EQUIP_0027 = 786458;
public const int ID_EQUIP_0028 = 786459;
public const int ID_EQUIP_0029 = 786460;
public const int ID_EQUIP_0030 = 786461;
public const int ID_EQUIP_0031 = 786462;
public const int ID_EQUIP_0032 = 786463;
public const int ID_EQUIP_0033 = 786464;
public const int ID_EQUIP_0034 = 786465;
public const int ID_EQUIP_0035 = 786466;
public const int ID_EQUIP_0036 = 786467;
public const int ID_EQUIP_0037 = 786468;
public const int ID_EQUIP_0038 = 786469;
public const int ID_EQUIP_0039 = 786470;
public const int ID_EQUIP_0040 = 786471;
public const int ID_EQUIP_0041 = 786472;
public const int ID_EQUIP_0042 = 786473;
public const int ID_EQUIP_0043 = 786474;
public const int ID_EQUIP_0044 = 786475;
public const int ID_EQUIP_0045 = 786476;
public const int ID_EQUIP_0046 = 786477;
public const int ID_EQUIP_0047 = 786478;
public const int ID_EQUIP_0048 = 786479;
public const int ID_EQUIP_0049 = 786480;
public const int ID_EQUIP_0050 = 786481;
public const int ID_EQUIP_0051 = 786482;
public const int ID_EQUIP_0052 = 786483;
public const int ID_EQUIP_0053 = 786484;
public const int ID_EQUIP_0054 = 786485;
public const int ID_EQUIP_0055 = 786486;
public const int ID_EQUIP_0056 = 786487;
public const int ID_EQUIP_0057 = 786488;
public const int ID_EQUIP_0058 = 786489;
public const int ID_EQUIP_0059 = 786490;
public const int ID_EQUIP_0060 = 786491;
public const int ID_EQUIP_0061 = 786492;
public const int ID_EQUIP_0062 = 786493;
public const int ID_EQUIP_0063 = 786494;
public const int ID_EQUIP_0064 = 786495;
public const int ID_EQUIP_0065 = 786496;
public const int ID_EQUIP_0066 = 786497;
public const int ID_EQUIP_0067 = 786498;
public const int ID_EQUIP_0068 = 786499;
public const int ID_EQUIP_0069 = 786500;
public const int ID_EQUIP_0070 = 786501;
public const int ID_EQUIP_0071 = 786502;
public const int ID_EQUIP_0072 = 786503;
public const int ID_EQUIP_0073 = 786504;
public const int ID_EQUIP_0074 = 786505;
public const int ID_EQUIP_0075 = 786506;
public const int ID_EQUIP_0076 = 786507;
public const int ID_EQUIP_0077 = 786508;
public const int ID_EQUIP_0078 = 786509;
public const int ID_EQUIP_0079 = 786510;
public const int ID_EQUIP_0080 = 786511;
public const int ID_EQUIP_0081 = 786512;
public const int ID_EQUIP_0082 = 786513;
public const int ID_EQUIP_0083 = 786514;
public const int ID_EQUIP_0084 = 786515;
public const int ID_EQUIP_0085 = 786516;
public const int ID_EQUIP_0086 = 786517;
public const int ID_EQUIP_0087 = 786518;
public const int ID_EQUIP_0088 = 786519;
public const int ID_EQUIP_0089 = 786520;
/// <summary>
/// ID_EQUIP_0090 is 786521. There is no ID_EQUIP_0091, so 786522 has no constant and the next line
/// holds 786523.
/// </summary>
public const int ID_EQUIP_0090 = 786521;
public const int ID_EQUIP_0092 = 786523;
public const int ID_EQUIP_0093 = 786524;
public const int ID_EQUIP_0094 = 786525;
public const int ID_EQUIP_0095 = 786526;
public const int ID_EQUIP_0096 = 786527;
public const int ID_EQUIP_0097 = 786528;
public const int ID_EQUIP_0098 = 786529;
public const int ID_EQUIP_0099 = 786530;
public const int ID_EQUIP_0100 = 786531;
public const int ID_EQUIP_0101 = 786532;
public const int ID_EQUIP_0102 = 786533;
public const int ID_EQUIP_0103 = 786534;
public const int ID_EQUIP_0104 = 786535;
public const int ID_EQUIP_0105 = 786536;
public const int ID_EQUIP_0106 = 786537;
public const int ID_EQUIP_0107 = 786538;
public const int ID_EQUIP_0108 = 786539;
public const int ID_EQUIP_0109 = 786540;
public const int ID_EQUIP_0110 = 786541;
public const int ID_EQUIP_0111 = 786542;
public const int ID_EQUIP_0112 = 786543;
public const int ID_EQUIP_0113 = 786544;
public const int ID_EQUIP_0114 = 786545;
public const int ID_EQUIP_0115 = 786546;
public const int ID_EQUIP_0116 = 786547;
public const int ID_EQUIP_0117 = 786548;
public const int ID_EQUIP_0118 = 786549;
public const int ID_EQUIP_0119 = 786550;
public const int ID_EQUIP_0120 = 786551;
public const int ID_EQUIP_0121 = 786552;
public const int ID_EQUIP_0122 = 786553;
public const int ID_EQUIP_0123 = 786554;
public const int ID_EQUIP_0124 = 786555;
public const int ID_EQUIP_0125 = 786556;
public const int ID_EQUIP_0126 = 786557;
public const int ID_EQUIP_0127 = 786558;
public const int ID_EQUIP_0128 = 786559;
public const int ID_EQUIP_0129 = 786560;
/// <summary>
/// ID_EQUIP_0130, 786561, is the highest value in the class.
/// </summary>
public const int ID_EQUIP_0130 = 786561;
}
