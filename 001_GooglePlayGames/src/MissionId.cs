/*
 * Defines the mission ids as public int constants, numbered 1 through 43 with no gaps or repeats,
 * so that a mission's id can be compared with a named value instead of a bare number. The class
 * has no fields or methods; it only groups the constants. The trailing comment on each constant
 * names the task its id stands for, and the ids fall into runs of related tasks.
 */
using UnityEngine;

//! ミッションIDを使って、受取りが可能になったかを判定させる
public class MissionId
{
	/// <summary>
	/// Ids 1 to 15 are one-off actions in shops, facilities, profile settings and monster
	/// management.
	/// </summary>
	public  const   int ID_BUY_HERB         = 1;    //!< やくそう購入
	public  const   int ID_USE_HERB         = 2;    //!< やくそうを使う
	public  const   int ID_CHANGE_TITLE     = 3;    //!< 称号を変える
	public  const   int ID_CHANGE_ICON      = 4;    //!< アイコンを変更
	public  const   int ID_CHECK_MONSTER_STATUS = 5;    //!< モンスターのステータス画面を見る
	public  const   int ID_CHANGE_MONSTER_NAME  = 6;    //!< モンスターの名前を変える
	public  const   int ID_CHANGE_MONSTER_STRATEGY = 7; //!< モンスターの戦略を変える
	public  const   int ID_SELECT_MONSTER_SKILL = 8;    //!< モンスターの習得技を変更
	public  const   int ID_SCOUT_MONSTER    = 9;        //!< モンスターをスカウトする
	public  const   int ID_USE_RULA         = 10;        //!< ルラムーンを使う
	public  const   int ID_STAY_INN         = 11;        //!< 宿屋でやすむ
	public  const   int ID_REVIVE_CHURCH    = 12;        //!< 教会でモンスターを生き返らせる	
	public  const   int ID_CLEAR_BAR_QUEST  = 13;        //!< 喫茶店で届いたクエストをクリアする
	public  const   int ID_SYNTHE_MONSTER   = 14;        //!< モンスターを合成する
	public  const   int ID_JOIN_TEAM        = 15;        //!< モンスターをスカウトする
	public  const   int ID_CLEAR_EVENT_PARADE_METAL = 16;   //!< パレードメタルのモンスターを連れて戻ってくる
	/// <summary>
	/// Ids 17 to 22 form an event-quest chain. Their comments list the steps in order: encounters,
	/// a report, equipping, synthesis with the equipment and, last, a scout.
	/// </summary>
	public	const	int	ID_GET_SEED_EVENT_PARADE	= 17;	//!< イベントクエスト：リューキン(Bランク)と遭遇する。
	public	const	int	ID_USE_SEED					= 18;	//!< イベントクエスト：あんかけ納豆を持っている状態で王様に報告。
	public	const	int	ID_GET_EQUIP_EVENT_PARADE	= 19;	//!< イベントクエスト：チョコと遭遇する。
	public	const	int	ID_SET_MONSER_EQUIP			= 20;	//!< イベントクエスト：モンスターにチョコを装備させる。
	public	const	int	ID_SYNTHE_EQUIP				= 21;	//!< イベントクエスト：モンスターにチョコを装備させた状態で合成し、コボルトを目指す。
	public	const	int	ID_SCOUT_MONSTER_EVENT_PARADE	= 22;	//!< イベントクエスト：モンスター(アイアンスコール、メタルキャプテン以外)をスカウトする。
	/// <summary>
	/// Ids 23 to 25 cover monster growth: breeding, latent traits and a level cap for one rank.
	/// </summary>
	public  const   int ID_BREED_MONSTER   = 23;        //!< モンスターを育てる
	public  const   int ID_AWAKE_LATENT_TRAIT  = 24;    //!< モンスターに潜在特性を獲得させる
	public  const   int ID_LV_MAX_MONSTER_D = 25;        //!< DランクのモンスターをレベルMAXにしよう
	/// <summary>
	/// Ids 26 to 33 are caravan level milestones in steps of 10 levels, from 10 up to 80, with one
	/// id per step.
	/// </summary>
	public  const   int ID_LV_UP_CARAVAN_10 = 26;        //!< キャラバンを10レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_20 = 27;        //!< キャラバンを20レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_30 = 28;        //!< キャラバンを30レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_40 = 29;        //!< キャラバンを40レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_50 = 30;        //!< キャラバンを50レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_60 = 31;        //!< キャラバンを60レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_70 = 32;        //!< キャラバンを70レベル引き上げよう
	public  const   int ID_LV_UP_CARAVAN_80 = 33;        //!< キャラバンを80レベル引き上げよう
	/// <summary>
	/// Ids 34 to 42 are arrival missions, one per area. The names give the area, and for some ids a
	/// sub-area.
	/// </summary>
	public  const   int ID_ARRIVAL_W01_GREEN_00        = 34;     //!< どうくつの道へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_SAND_00        = 35;      //!< リュフト地方へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_CENTER_00        = 36;    //!< バルサ宿近辺へ足を踏み入れる 
	public  const   int ID_ARRIVAL_W01_FLAME_00        = 37;     //!< ドラゴンの牙へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_FLAME_S01_00        = 38; //!< よろい山へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_SEA_S01_A01_00        = 39; //!< ウミグモの井戸へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_SEA_S01_B01_00        = 40; //!< シーサーペントの末端へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_GREENNIGHT_00        = 41;  //!< 重苦しい雰囲気が漂っている少し不安になる街へ足を踏み入れる
	public  const   int ID_ARRIVAL_W01_ICE_00        = 42;         //!< 魔女の谷へ足を踏み入れる	
	/// <summary>
	/// Highest id in the set.
	/// </summary>
	public	const	int	ID_SCOUT_EXPEDITION			= 43;	//!< 遠征クエストをやる
	
}
