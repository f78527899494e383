/// <summary>
/// Numeric trait codes, from 1 to 343. No trait uses 0. These are const, so
/// changing a value changes every caller that is rebuilt against it.
/// </summary>
internal static class TraitID {
    // Fields
    public const int KAIHUKU_KOKOROE1 = 1;
    /// <summary>
    /// Codes 1–33 form eleven triples, each one name with suffixes 1, 2 and 3 on consecutive codes,
    /// so the k-th name (counting from 0) with suffix n is 3k + n; MERA is k = 1, so MERA_KOKOROE3
    /// = 3 + 3 = 6.
    /// </summary>
    public const int KAIHUKU_KOKOROE2 = 2;
    public const int KAIHUKU_KOKOROE3 = 3;
    public const int MERA_KOKOROE1 = 4;
    public const int MERA_KOKOROE2 = 5;
    public const int MERA_KOKOROE3 = 6;
    public const int IO_KOKOROE1 = 7;
    public const int IO_KOKOROE2 = 8;
    public const int IO_KOKOROE3 = 9;
    public const int BAGI_KOKOROE1 = 10;
    public const int BAGI_KOKOROE2 = 11;
    public const int BAGI_KOKOROE3 = 12;
    public const int HYADO_KOKOROE1 = 13;
    public const int HYADO_KOKOROE2 = 14;
    public const int HYADO_KOKOROE3 = 15;
    public const int DEIN_KOKOROE1 = 16;
    public const int DEIN_KOKOROE2 = 17;
    public const int DEIN_KOKOROE3 = 18;
    public const int DORUMA_KOKOROE1 = 19;
    public const int DORUMA_KOKOROE2 = 20;
    public const int DORUMA_KOKOROE3 = 21;
    public const int GIRA_KOKOROE1 = 22;
    public const int GIRA_KOKOROE2 = 23;
    public const int GIRA_KOKOROE3 = 24;
    public const int BETAN_KOKOROE1 = 25;
    public const int BETAN_KOKOROE2 = 26;
    public const int BETAN_KOKOROE3 = 27;
    public const int BREATH_FIRE_KOKOROE1 = 28;
    public const int BREATH_FIRE_KOKOROE2 = 29;
    public const int BREATH_FIRE_KOKOROE3 = 30;
    public const int BREATH_ICE_KOKOROE1 = 31;
    public const int BREATH_ICE_KOKOROE2 = 32;
    public const int BREATH_ICE_KOKOROE3 = 33;
    /// <summary>
    /// Codes 34–60 repeat the triple pattern for nine KILLER names, so the k-th name (from 0) with
    /// suffix n is 33 + 3k + n; DRAGON is k = 4, giving DRAGON_KILLER1 = 33 + 12 + 1 = 46.
    /// </summary>
    public const int SLIME_KILLER1 = 34;
    public const int SLIME_KILLER2 = 35;
    public const int SLIME_KILLER3 = 36;
    public const int NATURE_KILLER1 = 37;
    public const int NATURE_KILLER2 = 38;
    public const int NATURE_KILLER3 = 39;
    public const int BEAST_KILLER1 = 40;
    public const int BEAST_KILLER2 = 41;
    public const int BEAST_KILLER3 = 42;
    public const int MATERIAL_KILLER1 = 43;
    public const int MATERIAL_KILLER2 = 44;
    public const int MATERIAL_KILLER3 = 45;
    public const int DRAGON_KILLER1 = 46;
    public const int DRAGON_KILLER2 = 47;
    public const int DRAGON_KILLER3 = 48;
    public const int DEMON_KILLER1 = 49;
    public const int DEMON_KILLER2 = 50;
    public const int DEMON_KILLER3 = 51;
    public const int ZOMBIE_KILLER1 = 52;
    public const int ZOMBIE_KILLER2 = 53;
    public const int ZOMBIE_KILLER3 = 54;
    public const int OTHER_KILLER1 = 55;
    public const int OTHER_KILLER2 = 56;
    public const int OTHER_KILLER3 = 57;
    public const int TRANS_KILLER1 = 58;
    public const int TRANS_KILLER2 = 59;
    public const int TRANS_KILLER3 = 60;
    /// <summary>
    /// 61–63 close the killer run with three codes that carry no suffix; the 1, 2, 3 triple pattern
    /// picks up again at 64.
    /// </summary>
    public const int SAME_TRIBE_KILLER = 61;
    public const int SAME_SEX_KILLER = 62;
    public const int OTHER_SEX_KILLER = 63;
    /// <summary>
    /// Codes 64–96 list the same eleven names as 1–33, in the same order and with the same
    /// suffixes, each exactly 63 higher: MERA_KOTSU1 = MERA_KOKOROE1 + 63 = 4 + 63 = 67. Adding 63
    /// turns a KOKOROE code into its KOTSU partner only while both blocks keep this order.
    /// </summary>
    public const int KAIHUKU_KOTSU1 = 64;
    public const int KAIHUKU_KOTSU2 = 65;
    public const int KAIHUKU_KOTSU3 = 66;
    public const int MERA_KOTSU1 = 67;
    public const int MERA_KOTSU2 = 68;
    public const int MERA_KOTSU3 = 69;
    public const int IO_KOTSU1 = 70;
    public const int IO_KOTSU2 = 71;
    public const int IO_KOTSU3 = 72;
    public const int BAGI_KOTSU1 = 73;
    public const int BAGI_KOTSU2 = 74;
    public const int BAGI_KOTSU3 = 75;
    public const int HYADO_KOTSU1 = 76;
    public const int HYADO_KOTSU2 = 77;
    public const int HYADO_KOTSU3 = 78;
    public const int DEIN_KOTSU1 = 79;
    public const int DEIN_KOTSU2 = 80;
    public const int DEIN_KOTSU3 = 81;
    public const int DORUMA_KOTSU1 = 82;
    public const int DORUMA_KOTSU2 = 83;
    public const int DORUMA_KOTSU3 = 84;
    public const int GIRA_KOTSU1 = 85;
    public const int GIRA_KOTSU2 = 86;
    public const int GIRA_KOTSU3 = 87;
    public const int BETAN_KOTSU1 = 88;
    public const int BETAN_KOTSU2 = 89;
    public const int BETAN_KOTSU3 = 90;
    public const int BREATH_FIRE_KOTSU1 = 91;
    public const int BREATH_FIRE_KOTSU2 = 92;
    public const int BREATH_FIRE_KOTSU3 = 93;
    public const int BREATH_ICE_KOTSU1 = 94;
    public const int BREATH_ICE_KOTSU2 = 95;
    public const int BREATH_ICE_KOTSU3 = 96;
    public const int EXPEND_MP_DOUBLE = 97;
    public const int EXPEND_MP_SAVE = 98;
    public const int EXPEND_MP_HALF = 99;
    /// <summary>
    /// 100–109 give one GUARD code to each name of the 1–33 block after KAIHUKU, in the same order,
    /// and 110–127 add eighteen more GUARD codes; these 28 codes are the set repeated as GUARD2 and
    /// GUARD3 further down.
    /// </summary>
    public const int MERA_GUARD = 100;
    public const int IO_GUARD = 101;
    public const int BAGI_GUARD = 102;
    public const int HYAD_GUARD = 103;
    public const int DEIN_GUARD = 104;
    public const int DORUMA_GUARD = 105;
    public const int GIRA_GUARD = 106;
    public const int BETAN_GUARD = 107;
    public const int BREATH_FIRE_GUARD = 108;
    public const int BREATH_ICE_GUARD = 109;
    public const int SLEEP_GUARD = 110;
    public const int PARALYSIS_GUARD = 111;
    public const int CONFUSION_GUARD = 112;
    public const int MANUSA_GUARD = 113;
    public const int MIND_GUARD = 114;
    public const int POISON_GUARD = 115;
    public const int MAHOTORA_GUARD = 116;
    public const int HACK_GUARD = 117;
    public const int ZAKI_GUARD = 118;
    public const int DOWN_GUARD = 119;
    public const int RUKANI_GUARD = 120;
    public const int BOMIE_GUARD = 121;
    public const int FOOL_GUARD = 122;
    public const int MAHOTON_GUARD = 123;
    public const int ZANGEKIFUJI_GUARD = 124;
    public const int TAIGIFUJI_GUARD = 125;
    public const int BREATHFUJI_GUARD = 126;
    public const int DANCEFUJI_GUARD = 127;
    public const int FRIEND_POWER = 128;
    public const int LOVE_POWER = 129;
    /// <summary>
    /// 130–141 are six TOKIDOKI/IKINARI pairs that share a suffix, with TOKIDOKI on the even code
    /// and IKINARI on the next odd one; TENSION_UP at 150–151 keeps the same even/odd pairing.
    /// </summary>
    public const int TOKIDOKI_RIHOIMI = 130;
    public const int IKINARI_RIHOIMI = 131;
    public const int TOKIDOKI_BAIKIRUTO = 132;
    public const int IKINARI_BAIKIRUTO = 133;
    public const int TOKIDOKI_SUKARA = 134;
    public const int IKINARI_SUKARA = 135;
    public const int TOKIDOKI_PIORA = 136;
    public const int IKINARI_PIORA = 137;
    public const int TOKIDOKI_INTE = 138;
    public const int IKINARI_INTE = 139;
    public const int TOKIDOKI_BAHA = 140;
    public const int IKINARI_BAHA = 141;
    /// <summary>
    /// MARENI_ codes are not contiguous (142, 143, 152 and 301), so a shared prefix does not mean a
    /// shared range and each code has to be tested on its own.
    /// </summary>
    public const int MARENI_MAGIC_BARRIER = 142;
    public const int MARENI_MAMORINIOKIRI = 143;
    public const int TSUNENI_MAHOCANTA = 144;
    public const int TSUNENI_ATTACKCANTA = 145;
    public const int IATSU = 146;
    public const int PRESSURE = 147;
    public const int GIROGIRO = 148;
    public const int LOVERY = 149;
    public const int TOKIDOKI_TENSION_UP = 150;
    public const int IKINARI_TENSION_UP = 151;
    public const int MARENI_HIGH_TENSION = 152;
    public const int CHEER = 153;
    public const int CHOHATSU = 154;
    public const int TENSION_UP_KAISHIN = 155;
    public const int TENSION_UP_TUKON = 156;
    public const int TENSION_UP_HINSHI = 157;
    public const int KACHIDOKI = 158;
    public const int NEGAERI = 159;
    public const int TAIDEN = 160;
    public const int KYOSENSHI = 161;
    public const int ATEZUPPOU = 162;
    public const int HUKUTSUNOTOUSHI = 163;
    public const int PANDEMIC = 164;
    public const int TENSHINOKIMAGURE = 165;
    public const int SAIGONOAGAKI = 166;
    /// <summary>
    /// 167–184 carry the same eighteen prefixes as 110–127, in the same order and 57 higher:
    /// SLEEP_GUARD 110 + 57 = 167 and DANCEFUJI_GUARD 127 + 57 = 184.
    /// </summary>
    public const int SLEEP_TSUKAITE = 167;
    public const int PARALYSIS_TSUKAITE = 168;
    public const int CONFUSION_TSUKAITE = 169;
    public const int MANUSA_TSUKAITE = 170;
    public const int MIND_TSUKAITE = 171;
    public const int POISON_TSUKAITE = 172;
    public const int MAHOTORA_TSUKAITE = 173;
    public const int HACK_TSUKAITE = 174;
    public const int ZAKI_TSUKAITE = 175;
    public const int DOWN_TSUKAITE = 176;
    public const int RUKANI_TSUKAITE = 177;
    public const int BOMIE_TSUKAITE = 178;
    public const int FOOL_TSUKAITE = 179;
    public const int MAHOTON_TSUKAITE = 180;
    public const int ZANGEKIFUJI_TSUKAITE = 181;
    public const int TAIGIFUJI_TSUKAITE = 182;
    public const int BREATHFUJI_TSUKAITE = 183;
    public const int DANCEFUJI_TSUKAITE = 184;
    public const int DAIKENJA = 185;
    public const int DAIKENGOU = 186;
    public const int KAKUTOUOU = 187;
    public const int KAMINOIBUKI = 188;
    public const int KAMINOODORITE = 189;
    /// <summary>
    /// 190–202 are thirteen consecutive KOUGEKI codes, as many as 110–122.
    /// </summary>
    public const int NEMURIKOUGEKI = 190;
    public const int MAHIKOUGEKI = 191;
    public const int KONRANKOUGEKI = 192;
    public const int MANUSAKOUGEKI = 193;
    public const int SHOCKKOUGEKI = 194;
    public const int DOKUKOUGEKI = 195;
    public const int MAHOTORAKOKUGEKI = 196;
    public const int HACKKOUGEKI = 197;
    public const int ZAKIKOUGEKI = 198;
    public const int DOWNKOUGEKI = 199;
    public const int RUKANIKOUGEKI = 200;
    public const int BOMIEKOUGEKI = 201;
    public const int FOOLKOUGEKI = 202;
    public const int METAL_KILLER = 203;
    public const int GAMBLE_BODY = 204;
    public const int MAHOKITE_BODY = 205;
    public const int POIZON_BODY = 206;
    public const int PARALYSIS_BODY = 207;
    public const int KOUGEKIHICCHU = 208;
    /// <summary>
    /// TRAIT_CRITICAL_DEF_UP below is defined as this constant, so both read 209 and renumbering
    /// this code moves the alias with it.
    /// </summary>
    public const int KAISHIN_GUARD = 209;
    public const int AUTO_HEAL_HP = 210;
    public const int AUTO_HEAL_MP = 211;
    public const int AUTO_DAMAGE_MP = 212;
    public const int DYING_HEAL_MP = 213;
    public const int DYING_CURE_CONDITION = 214;
    public const int SHIZENCHIYU = 215;
    public const int SHIPPEGAESHI = 216;
    public const int KUJIMENUKOKORO = 217;
    public const int OROORO = 218;
    public const int HEROHERO = 219;
    public const int KYOUSHANOYOYU = 220;
    public const int UTOUTO = 221;
    public const int SHINKEISHITSU = 222;
    public const int PANIC = 223;
    public const int TSUKAREME = 224;
    public const int BIBIRI = 225;
    public const int BYOUJAKU = 226;
    /// <summary>
    /// The NIKAIKOUDOU codes are spread out: the plain one is 227, TOKIDOKI_ is 228 and MARENI_ is
    /// 301, so no single range test covers all three.
    /// </summary>
    public const int NIKAIKOUDOU = 227;
    public const int TOKIDOKI_NIKAIKOUDOU = 228;
    public const int BUNRETU = 229;
    public const int METAL_BODY = 230;
    /// <summary>
    /// RENZOKU2 to RENZOKU6 sit at 231–235, so digit n maps to 229 + n, and RENZOKU4 = 229 + 4 =
    /// 233; there is no RENZOKU1.
    /// </summary>
    public const int RENZOKU2 = 231;
    public const int RENZOKU3 = 232;
    public const int RENZOKU4 = 233;
    public const int RENZOKU5 = 234;
    public const int RENZOKU6 = 235;
    /// <summary>
    /// 236 is a GUARD code outside the 100–127 set, so it has no GUARD2 or GUARD3 partner; the same
    /// holds for BASIRURA_GUARD at 293.
    /// </summary>
    public const int MOSYASU_GUARD = 236;
    /// <summary>
    /// 237–264 repeat the 28 names of 100–127 in the same order, 137 higher: MERA_GUARD 100 + 137 =
    /// 237 and DANCEFUJI_GUARD 127 + 137 = 264.
    /// </summary>
    public const int MERA_GUARD2 = 237;
    public const int IO_GUARD2 = 238;
    public const int BAGI_GUARD2 = 239;
    public const int HYAD_GUARD2 = 240;
    public const int DEIN_GUARD2 = 241;
    public const int DORUMA_GUARD2 = 242;
    public const int GIRA_GUARD2 = 243;
    public const int BETAN_GUARD2 = 244;
    public const int BREATH_FIRE_GUARD2 = 245;
    public const int BREATH_ICE_GUARD2 = 246;
    public const int SLEEP_GUARD2 = 247;
    public const int PARALYSIS_GUARD2 = 248;
    public const int CONFUSION_GUARD2 = 249;
    public const int MANUSA_GUARD2 = 250;
    public const int MIND_GUARD2 = 251;
    public const int POISON_GUARD2 = 252;
    public const int MAHOTORA_GUARD2 = 253;
    public const int HACK_GUARD2 = 254;
    public const int ZAKI_GUARD2 = 255;
    public const int DOWN_GUARD2 = 256;
    public const int RUKANI_GUARD2 = 257;
    public const int BOMIE_GUARD2 = 258;
    public const int FOOL_GUARD2 = 259;
    public const int MAHOTON_GUARD2 = 260;
    public const int ZANGEKIFUJI_GUARD2 = 261;
    public const int TAIGIFUJI_GUARD2 = 262;
    public const int BREATHFUJI_GUARD2 = 263;
    public const int DANCEFUJI_GUARD2 = 264;
    /// <summary>
    /// 265–292 repeat the same 28 names again, 28 above the GUARD2 block and 165 above the base
    /// block: BREATH_ICE_GUARD 109 + 165 = 274.
    /// </summary>
    public const int MERA_GUARD3 = 265;
    public const int IO_GUARD3 = 266;
    public const int BAGI_GUARD3 = 267;
    public const int HYAD_GUARD3 = 268;
    public const int DEIN_GUARD3 = 269;
    public const int DORUMA_GUARD3 = 270;
    public const int GIRA_GUARD3 = 271;
    public const int BETAN_GUARD3 = 272;
    public const int BREATH_FIRE_GUARD3 = 273;
    public const int BREATH_ICE_GUARD3 = 274;
    public const int SLEEP_GUARD3 = 275;
    public const int PARALYSIS_GUARD3 = 276;
    public const int CONFUSION_GUARD3 = 277;
    public const int MANUSA_GUARD3 = 278;
    public const int MIND_GUARD3 = 279;
    public const int POISON_GUARD3 = 280;
    public const int MAHOTORA_GUARD3 = 281;
    public const int HACK_GUARD3 = 282;
    public const int ZAKI_GUARD3 = 283;
    public const int DOWN_GUARD3 = 284;
    public const int RUKANI_GUARD3 = 285;
    public const int BOMIE_GUARD3 = 286;
    public const int FOOL_GUARD3 = 287;
    public const int MAHOTON_GUARD3 = 288;
    public const int ZANGEKIFUJI_GUARD3 = 289;
    public const int TAIGIFUJI_GUARD3 = 290;
    public const int BREATHFUJI_GUARD3 = 291;
    public const int DANCEFUJI_GUARD3 = 292;
    public const int BASIRURA_GUARD = 293;
    /// <summary>
    /// 294–300 hold the BOSS_ codes: BOSS_SET, then six codes ending in RESIST or CUT.
    /// </summary>
    public const int BOSS_SET = 294;
    public const int BOSS_ZAKI_RESIST = 295;
    public const int BOSS_BETAN_CUT = 296;
    public const int BOSS_BETADORON_CUT = 297;
    public const int BOSS_POSION_CUT = 298;
    public const int BOSS_DEADLY_POSION_CUT = 299;
    public const int BOSS_ZANGEKI_TRIBE_CUT = 300;
    public const int MARENI_NIKAIKOUDOU = 301;
    /// <summary>
    /// 302–319 cover six stats in the order HP, MP, ATK, DEF, AGL, INT, three codes each with
    /// suffixes 1, 5 and 10; the stat at index s (from 0) starts at 302 + 3s, so ATK (s = 2) starts
    /// at 308 and STATUS_UP_ATK10 = 310.
    /// </summary>
    public const int STATUS_UP_HP1 = 302;
    public const int STATUS_UP_HP5 = 303;
    public const int STATUS_UP_HP10 = 304;
    public const int STATUS_UP_MP1 = 305;
    public const int STATUS_UP_MP5 = 306;
    public const int STATUS_UP_MP10 = 307;
    public const int STATUS_UP_ATK1 = 308;
    public const int STATUS_UP_ATK5 = 309;
    public const int STATUS_UP_ATK10 = 310;
    public const int STATUS_UP_DEF1 = 311;
    public const int STATUS_UP_DEF5 = 312;
    public const int STATUS_UP_DEF10 = 313;
    public const int STATUS_UP_AGL1 = 314;
    public const int STATUS_UP_AGL5 = 315;
    public const int STATUS_UP_AGL10 = 316;
    public const int STATUS_UP_INT1 = 317;
    public const int STATUS_UP_INT5 = 318;
    public const int STATUS_UP_INT10 = 319;
    /// <summary>
    /// 320–331 give the same six stats in the same order, two codes each with suffixes 5P and 10P,
    /// starting at 320 + 2s: ATK (s = 2) gives STATUS_UP_ATK5P = 324 and STATUS_UP_ATK10P = 325.
    /// There is no 1P code.
    /// </summary>
    public const int STATUS_UP_HP5P = 320;
    public const int STATUS_UP_HP10P = 321;
    public const int STATUS_UP_MP5P = 322;
    public const int STATUS_UP_MP10P = 323;
    public const int STATUS_UP_ATK5P = 324;
    public const int STATUS_UP_ATK10P = 325;
    public const int STATUS_UP_DEF5P = 326;
    public const int STATUS_UP_DEF10P = 327;
    public const int STATUS_UP_AGL5P = 328;
    public const int STATUS_UP_AGL10P = 329;
    public const int STATUS_UP_INT5P = 330;
    public const int STATUS_UP_INT10P = 331;
    /// <summary>
    /// With these, each breath guard name spans four codes; for fire they are 108, 245, 273 and
    /// 332, so a test meant to catch every fire-breath guard code has to list all four.
    /// </summary>
    public const int BREATH_FIRE_GUARD_METAL = 332;
    public const int BREATH_ICE_GUARD_METAL = 333;
    public const int DAMAGE_EVENT = 334;
    public const int PISARO_EVENT = 335;
    // Killers whose target is decided by the trait id (tribe -1 in TraitKiller).
    public const int MITUMERU_KILLER = 336;
    /// <summary>
    /// 336–341 are six consecutive KILLER codes without suffix, apart from the KILLER triples at
    /// 34–60 and METAL_KILLER at 203, so the killer codes do not form one contiguous range.
    /// </summary>
    public const int YURI_KILLER = 337;
    public const int MAKYU_KILLER = 338;
    public const int ASTARTE_KILLER = 339;
    public const int PHOTON_KILLER = 340;
    public const int KYASARIN_KILLER = 341;
    // Guards against one skill (TraitGuardSkill).
    public const int SURI_ACTION = 342;
    /// <summary>
    /// Together with SURI_ACTION this makes 342–343 the two highest codes; 343 is NUM_TRAIT_ID − 1,
    /// so a loop from 1 while id &lt; NUM_TRAIT_ID reaches it and visits all 343 codes.
    /// </summary>
    public const int BISMARCK_ACTION = 343;
    /// <summary>
    /// One above the highest code (343 + 1 = 344). A new trait must take 344 and move this up, or a
    /// count or bound built from it will leave the new code out.
    /// </summary>
    public const int NUM_TRAIT_ID = 344;
    // 会心ガード: a target with this trait takes no critical hit.
    public const int TRAIT_CRITICAL_DEF_UP = KAISHIN_GUARD;
    // Critical types that a trait forces on an attack (MonsterCommon.CRITICAL_TYPE_*).
    public const int TRAIT_CRITICAL_ASSURED = 1;	// CRITICAL_TYPE_SUCCESS
    /// <summary>
    /// TRAIT_CRITICAL_ASSURED (1) and this value (2) are critical types, not trait codes, yet they
    /// equal KAIHUKU_KOKOROE1 and KAIHUKU_KOKOROE2, so comparing a trait code against them compiles
    /// and matches those traits; the two sets of values must be kept apart.
    /// </summary>
    public const int TRAIT_CRITICAL_SUPPRESS = 2;	// CRITICAL_TYPE_FAILED
}
