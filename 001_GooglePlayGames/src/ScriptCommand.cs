/// <summary>
/// Holds two separate sets of integer codes as compile-time constants: command ids prefixed CMD_,
/// followed by COMMAND_MAX, and OP_ codes that start again from zero. The two sets overlap in
/// value, since CMD_MATH and OP_EQUAL are both 0, so a number only has meaning once the caller
/// knows which set it belongs to. Command ids run 0 to 4 and then 100 to 401, with nothing assigned
/// between. Any table indexed directly by command id therefore needs COMMAND_MAX slots and leaves
/// 95 of them unused. Because the fields are const, C# copies their values into each caller at
/// compile time, so a renumbering reaches other assemblies only when they are rebuilt.
/// </summary>
public class ScriptCommand {
    /// <summary>
    /// CMD_MATH through CMD_EXIT are the only command ids below 100, and they are also the only
    /// ones with no prefix after CMD_.
    /// </summary>
    public const int CMD_MATH = 0;
    public const int CMD_IF = 1;
    public const int CMD_GOTO = 2;
    public const int CMD_RETURN = 3;
    public const int CMD_EXIT = 4;
    /// <summary>
    /// CMD_MYTEST opens the second block at 100. Every id from here to CMD_RUNRESOURCEDL is
    /// consecutive, with no gaps or repeats, so inserting a command anywhere but the end would
    /// shift every later value by one.
    /// </summary>
    public const int CMD_MYTEST = 100;
    public const int CMD_PAIRINGCALL = 101;
    public const int CMD_EXECSCRIPT = 102;
    public const int CMD_WAIT = 103;
    public const int CMD_PROC = 104;
    public const int CMD_ITEMGET = 105;
    public const int CMD_FADEIN = 106;
    public const int CMD_FADEOUT = 107;
    public const int CMD_WHITEOUT = 108;
    /// <summary>
    /// CMD_MCLOAD to CMD_MCFILTER (109 to 123) is one contiguous run. The only other id beginning
    /// CMD_MC, CMD_MCFLIP, sits apart at 162 beside CMD_CHRFLIP, so a range test of 109 to 123 does
    /// not cover every such command.
    /// </summary>
    public const int CMD_MCLOAD = 109;
    public const int CMD_MCREADY = 110;
    public const int CMD_MCMAKE = 111;
    public const int CMD_MCDELETE = 112;
    public const int CMD_MCFADEIN = 113;
    public const int CMD_MCFADEOUT = 114;
    public const int CMD_MCMOVE = 115;
    public const int CMD_MCLABEL = 116;
    public const int CMD_MCMASK = 117;
    public const int CMD_MCUNMASK = 118;
    public const int CMD_MCDISP = 119;
    public const int CMD_MCWAIT = 120;
    public const int CMD_MCCOLOR = 121;
    public const int CMD_MCBUTTON = 122;
    public const int CMD_MCFILTER = 123;
    public const int CMD_SEPLAY = 124;
    public const int CMD_MEPLAYNORESUME = 125;
    public const int CMD_WAITME = 126;
    /// <summary>
    /// The BGM ids are contiguous from 127 to 131.
    /// </summary>
    public const int CMD_BGMLOAD = 127;
    public const int CMD_BGMPLAY = 128;
    public const int CMD_BGMSTOP = 129;
    public const int CMD_BGMRESUME = 130;
    public const int CMD_BGMFADEOUT = 131;
    public const int CMD_SHAKE = 132;
    /// <summary>
    /// The MES ids are contiguous from 133 to 136, and the TELOP pair follows at 137 and 138.
    /// </summary>
    public const int CMD_MESPRINT = 133;
    public const int CMD_MESCLOSE = 134;
    public const int CMD_MESALIGN = 135;
    public const int CMD_MESCLEAR = 136;
    public const int CMD_TELOPPRINT = 137;
    public const int CMD_TELOPCLOSE = 138;
    /// <summary>
    /// The CHR ids are split into two ranges: 139 to 141 here and 150 to 170 below. CMD_MCFLIP at
    /// 162 interrupts the second range, and CMD_CHRMASK and CMD_CHRMASK2 are two distinct ids.
    /// </summary>
    public const int CMD_CHRLOAD = 139;
    public const int CMD_CHRPRINT = 140;
    public const int CMD_CHRCLOSE = 141;
    /// <summary>
    /// The three YESNOSELECT variants take 142 to 144 in a row.
    /// </summary>
    public const int CMD_YESNOSELECT = 142;
    public const int CMD_YESNOSELECTPOS = 143;
    public const int CMD_YESNOSELECTEX = 144;
    public const int CMD_WAITCLICK = 145;
    public const int CMD_CREATESELECTWINDOW = 146;
    public const int CMD_ADDSELECTWINDOW = 147;
    public const int CMD_EXECSELECTWINDOW = 148;
    /// <summary>
    /// CMD_SETEVENTOFFTMP is 149, far from CMD_SETEVENTON, CMD_SETEVENTOFF and CMD_SETEVENTONTMP at
    /// 344 to 346. No single range matches all four related names.
    /// </summary>
    public const int CMD_SETEVENTOFFTMP = 149;
    public const int CMD_CHRMAKE = 150;
    public const int CMD_CHRDELETE = 151;
    public const int CMD_CHRSPOT = 152;
    public const int CMD_CHRIN = 153;
    public const int CMD_CHROUT = 154;
    public const int CMD_CHROFSMOVE = 155;
    public const int CMD_CHRUPDATE = 156;
    public const int CMD_CHRANIM = 157;
    public const int CMD_CHRWAIT = 158;
    public const int CMD_CHRSETPRM = 159;
    public const int CMD_CHRMASK = 160;
    public const int CMD_CHRMASK2 = 161;
    public const int CMD_MCFLIP = 162;
    public const int CMD_CHRFLIP = 163;
    public const int CMD_CHRAUTOADJUST = 164;
    public const int CMD_CHRVISIBLE = 165;
    public const int CMD_CHRFADEIN = 166;
    public const int CMD_CHRFADEOUT = 167;
    public const int CMD_CHRPOSITION = 168;
    public const int CMD_CHRMOVE = 169;
    public const int CMD_CHREMO = 170;
    /// <summary>
    /// The ten EQUEST ids are consecutive from 171 to 180.
    /// </summary>
    public const int CMD_EQUESTACCEPTDISP = 171;
    public const int CMD_EQUESTCLEARDISP = 172;
    public const int CMD_EQUESTCONTINUEDISP = 173;
    public const int CMD_EQUESTMESSAGE = 174;
    public const int CMD_EQUESTDETAILTASK = 175;
    public const int CMD_EQUESTVISIBLETITLE = 176;
    public const int CMD_EQUESTVISIBLEITEM = 177;
    public const int CMD_EQUESTSENDACCEPTPROTOCOL = 178;
    public const int CMD_EQUESTGETSTATUS = 179;
    public const int CMD_EQUESTFINISHDELIVERY = 180;
    public const int CMD_DQWSETVISIBLE = 181;
    /// <summary>
    /// CMD_SETCURSORICONCLIENT (182) and CMD_SETCURSORICONSERVER (353) are unrelated numbers. The
    /// same holds for CMD_ISHAVEITEM (193) and CMD_ISHAVEITEMSERVER (368), so the suffix cannot be
    /// derived from the value.
    /// </summary>
    public const int CMD_SETCURSORICONCLIENT = 182;
    public const int CMD_SETLOCALFLAG = 183;
    public const int CMD_GETLOCALFLAG = 184;
    /// <summary>
    /// There are six checks in two groups of three, first INPARTY (185 to 187) and then INCARAVAN
    /// (188 to 190). Both groups use the same REMOTE, SKY, HUGE order, so matching entries differ
    /// by exactly 3.
    /// </summary>
    public const int CMD_ISREMOTEMONSTERINPARTY = 185;
    public const int CMD_ISSKYMONSTERINPARTY = 186;
    public const int CMD_ISHUGEMONSTERINPARTY = 187;
    public const int CMD_ISREMOTEMONSTERINCARAVAN = 188;
    public const int CMD_ISSKYMONSTERINCARAVAN = 189;
    public const int CMD_ISHUGEMONSTERINCARAVAN = 190;
    public const int CMD_NEWTITLETASK = 191;
    public const int CMD_ISSCRIPTBLOCK = 192;
    public const int CMD_ISHAVEITEM = 193;
    public const int CMD_GETITEMNUM = 194;
    /// <summary>
    /// CMD_CHANGECAMPICON (195) and CMD_AMCHANGECAMPICON (304) are separate ids, and so are
    /// CMD_CHANGEAREA (199) and CMD_AMCHANGEAREA (267). The gaps are 109 and 68, so no fixed offset
    /// maps a plain id to its AM counterpart.
    /// </summary>
    public const int CMD_CHANGECAMPICON = 195;
    public const int CMD_OPENTUTORIALGUIDE = 196;
    public const int CMD_OPENINSTAYOUTWINDOW = 197;
    public const int CMD_DBLOG = 198;
    public const int CMD_CHANGEAREA = 199;
    /// <summary>
    /// The BJ block runs without a gap from 200 to 245, which is 46 ids, and includes the BJMC
    /// entries at 216 to 219 and 223.
    /// </summary>
    public const int CMD_BJSETSCROLLENABLE = 200;
    public const int CMD_BJSETTUTORIALBATTLE = 201;
    public const int CMD_BJWAITTUTORIALPICKUP = 202;
    public const int CMD_BJWAITTUTORIALTARGET = 203;
    public const int CMD_BJENDPICKUP = 204;
    public const int CMD_BJISATSUMARE = 205;
    public const int CMD_BJWAITDASH = 206;
    public const int CMD_BJFORBIDESCAPE = 207;
    public const int CMD_BJSETHAPPYVISIBLE = 208;
    public const int CMD_BJVISIBLEARROWPINCHMONSTER = 209;
    public const int CMD_BJINVISIBLEARROWALLMONSTER = 210;
    public const int CMD_BJSETVALUE = 211;
    public const int CMD_BJGETVALUE = 212;
    public const int CMD_BJGETENCOUNTAREANO = 213;
    public const int CMD_BJGETPINCHVALUE = 214;
    public const int CMD_BJSETPAUSE = 215;
    public const int CMD_BJMCSETPOSONHAPPYEFFECT = 216;
    public const int CMD_BJMCSETPOSONHOMETEMONSTER = 217;
    public const int CMD_BJMCSETPOSONPINCHMONSTER = 218;
    public const int CMD_BJMCSETPOSONSKYENEMY = 219;
    public const int CMD_BJATSUMARELIGHT = 220;
    public const int CMD_BJSAKUSENLIGHT = 221;
    public const int CMD_BJSETHOMETEENABLE = 222;
    public const int CMD_BJMCSETPOSONRESULTITEM = 223;
    public const int CMD_BJSETBATTLEBGM = 224;
    public const int CMD_BJSETOBJECT = 225;
    public const int CMD_BJADDSTAMENMONSTER = 226;
    public const int CMD_BJDELSTAMENMONSTER = 227;
    public const int CMD_BJADDCONDITION = 228;
    public const int CMD_BJDELCONDITION = 229;
    public const int CMD_BJMOVEMONSTER = 230;
    public const int CMD_BJMONSTERDIRECTMODE = 231;
    public const int CMD_BJMONSTERMOTION = 232;
    public const int CMD_BJMONSTERSIZE = 233;
    public const int CMD_BJUSEBLACKHAND = 234;
    public const int CMD_BJMOVEENEMY = 235;
    public const int CMD_BJHANDINENEMY = 236;
    public const int CMD_BJBGSCROLLMODE = 237;
    public const int CMD_BJBGSCROLL = 238;
    public const int CMD_BJBLACKHANDANIME = 239;
    public const int CMD_BJBLACKHANDMOVE = 240;
    public const int CMD_BJVISIBLEMONSTER = 241;
    public const int CMD_BJDEBUGEXIT = 242;
    public const int CMD_BJWALKMOTION = 243;
    public const int CMD_BJAUTOCAMERAMODE = 244;
    public const int CMD_BJSYSTEMBUTTONVISIBLE = 245;
    /// <summary>
    /// The SCOUT ids take 246 to 250, directly after the BJ block.
    /// </summary>
    public const int CMD_SCOUTFORBIDDONTSCOUT = 246;
    public const int CMD_SCOUTDISABLEFOODBUTTON = 247;
    public const int CMD_SCOUTADDFOOD = 248;
    public const int CMD_SCOUTSKIPCOMEGET = 249;
    public const int CMD_SCOUTUSEFOODALLDECIDE = 250;
    /// <summary>
    /// The first AM block runs from 251 to 308. More AM ids appear later at 325 to 328, 335, 336
    /// and 339, so AM is not one contiguous range.
    /// </summary>
    public const int CMD_AMROUTEBUTTONON = 251;
    public const int CMD_AMROUTEBUTTONOFF = 252;
    public const int CMD_AMROUTEBUTTONONLYON = 253;
    public const int CMD_AMROUTEBUTTONONLYOFF = 254;
    public const int CMD_AMBASEBUTTONON = 255;
    public const int CMD_AMBASEBUTTONOFF = 256;
    public const int CMD_AMDISPNAMEPLATE = 257;
    public const int CMD_AMCHANGECAMPNAME = 258;
    public const int CMD_AMBATTLEJOURNEY = 259;
    public const int CMD_AMENABLEBGM = 260;
    public const int CMD_AMDISPCARRIAGE = 261;
    public const int CMD_AMCHANGECARRIAGEICON = 262;
    public const int CMD_AMCHANGEDCARRIAGEICONANIME = 263;
    public const int CMD_AMMOVEFIELDSE = 264;
    public const int CMD_AMDISPMENU = 265;
    public const int CMD_AMDISPSTAMINA = 266;
    public const int CMD_AMCHANGEAREA = 267;
    public const int CMD_AMSETMOVEHELPMESSAGE = 268;
    public const int CMD_AMCAMPNAMEDISP = 269;
    public const int CMD_AMENABLEARRIVALMESSAGE = 270;
    public const int CMD_AMTOWNINMESSAGE = 271;
    public const int CMD_AMOPENROADCAMP = 272;
    public const int CMD_AMDISPOFFCAMP = 273;
    public const int CMD_AMOPENCAPTION = 274;
    public const int CMD_AMOPENCAMP = 275;
    public const int CMD_AMOPENDUNGEON = 276;
    public const int CMD_AMMOVECAMP = 277;
    public const int CMD_AMMOVEDUNGEON = 278;
    public const int CMD_AMCHANGECAMERALIMIT = 279;
    public const int CMD_AMFACILITIESOUT = 280;
    public const int CMD_AMCHANGEMONSTERSYNTH = 281;
    public const int CMD_AMCHANGEITEMSYNTH = 282;
    public const int CMD_AMTOWNIN = 283;
    public const int CMD_AMTOWNBGENABLE = 284;
    public const int CMD_AMWINGMOVE = 285;
    public const int CMD_AMPORTALMOVE = 286;
    public const int CMD_AMCHANGECAMP = 287;
    public const int CMD_AMTOOLSELLENABLE = 288;
    public const int CMD_AMSETPOSONOPENEDDUNGEON = 289;
    public const int CMD_AMGETAREATYPE = 290;
    public const int CMD_AMGETAREAID = 291;
    public const int CMD_AMGETBASEID = 292;
    public const int CMD_AMISPERSON = 293;
    public const int CMD_AMBOSSBATTLE = 294;
    public const int CMD_AMBOSSBATTLEDIRECT = 295;
    public const int CMD_AMANIMEGIMIK = 296;
    public const int CMD_AMSETGIMIK = 297;
    public const int CMD_AMMOVEROUTEBOSS = 298;
    public const int CMD_AMSETPOSROUTEBOSS = 299;
    public const int CMD_AMSETDESTINATION = 300;
    public const int CMD_AMSTARTPHASE = 301;
    public const int CMD_AMPLAYOPENINGMOVIE = 302;
    public const int CMD_AMDOJOCANCEL = 303;
    public const int CMD_AMCHANGECAMPICON = 304;
    public const int CMD_AMSETMONSTERINCAMP = 305;
    public const int CMD_AMRESETMONSTERINCAMP = 306;
    public const int CMD_AMIGNOREEVENTAREAMAPSTART = 307;
    public const int CMD_AMVISIBLESTATUSBAR = 308;
    /// <summary>
    /// The ITEMSHOP (309 to 312), BAR (313 to 317) and FM (318 to 322) groups follow each other
    /// back to back.
    /// </summary>
    public const int CMD_ITEMSHOPADDBUYITEM = 309;
    public const int CMD_ITEMSHOPDELBUYITEM = 310;
    public const int CMD_ITEMSHOPLISTSHOW = 311;
    public const int CMD_ITEMSHOPLISTCLOSE = 312;
    public const int CMD_BARMESSAGE = 313;
    public const int CMD_BARSHOWBACKCHAR = 314;
    public const int CMD_BARHIDEBACKCHAR = 315;
    public const int CMD_BARCLOSEMESSAGEWINDOW = 316;
    public const int CMD_BARSENDACCEPTPROTOCOL = 317;
    public const int CMD_FMWARNINGENDEXIST = 318;
    public const int CMD_FMEXITBUTTONLIGHT = 319;
    public const int CMD_FMDISABLECANCEL = 320;
    public const int CMD_FMDISPMENU = 321;
    public const int CMD_FMRETURNAREAMAP = 322;
    public const int CMD_EXECDONEINTROJS = 323;
    public const int CMD_SENDTUTORIALOFF = 324;
    /// <summary>
    /// The AM prefix resumes here for the four EXTRAICON ids, 325 to 328.
    /// </summary>
    public const int CMD_AMSETEXTRAICON = 325;
    public const int CMD_AMDISPEXTRAICON = 326;
    public const int CMD_AMMOVEEXTRAICON = 327;
    public const int CMD_AMANIMEEXTRAICON = 328;
    public const int CMD_SETFLAGDATA = 329;
    public const int CMD_GETFLAGDATA = 330;
    /// <summary>
    /// The four array ids are consecutive from 331 to 334.
    /// </summary>
    public const int CMD_CREATEARRAY = 331;
    public const int CMD_ARRAYLENGTH = 332;
    public const int CMD_ARRAYINDEXOF = 333;
    public const int CMD_ARRAYGET = 334;
    public const int CMD_AMSETTREASUREBOX = 335;
    public const int CMD_AMOPENTREASUREBOX = 336;
    public const int CMD_GETGOLD = 337;
    public const int CMD_ADDGOLD = 338;
    public const int CMD_AMDISPGOLD = 339;
    public const int CMD_HOMEBUTTONEXPEDITIONONLY = 340;
    public const int CMD_EXPEDITIONTUTORIAL = 341;
    public const int CMD_CHECKPERIOD = 342;
    public const int CMD_TRAILERMESSAGE = 343;
    /// <summary>
    /// CMD_SETEVENTON, CMD_SETEVENTOFF and CMD_SETEVENTONTMP sit together at 344 to 346, while
    /// their companion CMD_SETEVENTOFFTMP sits at 149.
    /// </summary>
    public const int CMD_SETEVENTON = 344;
    public const int CMD_SETEVENTOFF = 345;
    public const int CMD_SETEVENTONTMP = 346;
    public const int CMD_TOWNWELCOMEON = 347;
    public const int CMD_TOWNWELCOMEOFF = 348;
    public const int CMD_SETHINT = 349;
    public const int CMD_CLEARHINT = 350;
    public const int CMD_GETPAIRINGVALUE = 351;
    public const int CMD_SETCARAVANPOS = 352;
    public const int CMD_SETCURSORICONSERVER = 353;
    public const int CMD_SETTUTORIALPROGRESS = 354;
    public const int CMD_SETITEM = 355;
    public const int CMD_ADDMONSTER = 356;
    public const int CMD_SETSYSTEMSWITCH = 357;
    public const int CMD_SETENTRYQUEST = 358;
    public const int CMD_SETCLEARQUEST = 359;
    public const int CMD_PASSENGERON = 360;
    public const int CMD_PASSENGEROFF = 361;
    public const int CMD_SCENARIOFLAGON = 362;
    public const int CMD_SCENARIOFLAGOFF = 363;
    public const int CMD_ISSCENARIOFLAGON = 364;
    public const int CMD_SETEVENTROUTEPARAM = 365;
    public const int CMD_SETROUTEBOSS = 366;
    public const int CMD_ADDCHARACTERICON = 367;
    public const int CMD_ISHAVEITEMSERVER = 368;
    public const int CMD_ISHAVEGOLDSERVER = 369;
    public const int CMD_ISCALLEXECSCRIPT = 370;
    public const int CMD_ISEXPIREDSCHEDULE = 371;
    public const int CMD_ADDENCOUNT = 372;
    public const int CMD_CLEARENCOUNT = 373;
    public const int CMD_SETITEMDROPOFF = 374;
    public const int CMD_SETFIELDTREASUREINVALID = 375;
    public const int CMD_SETSCOUTCHANCE = 376;
    public const int CMD_STAMINAUSEOFF = 377;
    public const int CMD_CHANGEDROPITEM = 378;
    public const int CMD_SETTREASUREMONSTER = 379;
    public const int CMD_SETBGCHANGE = 380;
    public const int CMD_CHANGEMINIMAPINFO = 381;
    public const int CMD_ISQUESTCLEAR = 382;
    public const int CMD_SETSCOUTMONS = 383;
    public const int CMD_SETSCOUTINVALID = 384;
    public const int CMD_SETSHARESCOUTMONS = 385;
    public const int CMD_ISUSEARROW = 386;
    public const int CMD_LOSEPENALTYOFF = 387;
    /// <summary>
    /// CMD_OPENROADCAMP (388) and CMD_OPENDUNGEON (389) are distinct from CMD_AMOPENROADCAMP (272)
    /// and CMD_AMOPENDUNGEON (276).
    /// </summary>
    public const int CMD_OPENROADCAMP = 388;
    public const int CMD_OPENDUNGEON = 389;
    public const int CMD_SETBOSSBATTLE = 390;
    public const int CMD_CHANGEPERSONALITY = 391;
    public const int CMD_SETFARMEXTEND = 392;
    public const int CMD_MOVESPECIALPREVPOS = 393;
    public const int CMD_DELETEITEM = 394;
    public const int CMD_ADDGOLDSERVER = 395;
    public const int CMD_DELGOLDSERVER = 396;
    public const int CMD_UPDATERAIDGUIDETIME = 397;
    public const int CMD_ADDACHIEVEMENT = 398;
    public const int CMD_GETLOGINBONUS = 399;
    public const int CMD_SETCHANGECAMPFLAG = 400;
    /// <summary>
    /// This is the highest command id. A new command appended after it would take 402, and
    /// COMMAND_MAX would then have to rise to 403.
    /// </summary>
    public const int CMD_RUNRESOURCEDL = 401;
    /// <summary>
    /// COMMAND_MAX is one past the highest id, not a count of commands. Ids 0 to 4 and 100 to 401
    /// give 307 commands, while COMMAND_MAX is 402, which suits an array length or an exclusive
    /// upper bound.
    /// </summary>
    public const int COMMAND_MAX = 402;
    /// <summary>
    /// The OP_ codes form their own number space from zero. Values 0 to 17 are named for
    /// arithmetic, bitwise and logical operations, with the six OP_CMP_ comparisons at 12 to 17.
    /// </summary>
    public const int OP_EQUAL = 0;
    public const int OP_PLUS = 1;
    public const int OP_MINUS = 2;
    public const int OP_MUL = 3;
    public const int OP_DIV = 4;
    public const int OP_REMAINDER = 5;
    public const int OP_AND = 6;
    public const int OP_OR = 7;
    public const int OP_XOR = 8;
    public const int OP_NOT = 9;
    /// <summary>
    /// OP_CMP_AND and OP_CMP_OR (10 and 11) are different codes from OP_AND and OP_OR (6 and 7).
    /// </summary>
    public const int OP_CMP_AND = 10;
    public const int OP_CMP_OR = 11;
    public const int OP_CMP_EQUAL = 12;
    public const int OP_CMP_NOTEQUAL = 13;
    public const int OP_CMP_LESS = 14;
    public const int OP_CMP_GREATER = 15;
    public const int OP_CMP_LESS_EQUAL = 16;
    public const int OP_CMP_GREATER_EQUAL = 17;
    /// <summary>
    /// From OP_ADDRES_SKIP at 18 the names stop being operators. OP_INT and OP_STR (19, 20) and
    /// then OP_REGSTER_INT and OP_REGSTER_STR (21, 22) repeat the same int-then-string order.
    /// </summary>
    public const int OP_ADDRES_SKIP = 18;
    public const int OP_INT = 19;
    public const int OP_STR = 20;
    public const int OP_REGSTER_INT = 21;
    public const int OP_REGSTER_STR = 22;
    public const int OP_COMMAND = 23;
    public const int OP_MESSAGE = 24;
    public const int OP_HASH = 25;
    /// <summary>
    /// OP_END is the highest OP_ value, at 26. Unlike the command ids, this set has no separate max
    /// constant.
    /// </summary>
    public const int OP_END = 26;
}
