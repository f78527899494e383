/*
 * Defines the draw layers of the area map screen as indices 0 to 22 into PriorityBase, from the
 * background up to help.
 */
using UnityEngine;

using pumpkin.display;


/// <summary>
/// The constructor passes PRIO_MAX (23), so PriorityBase creates one layer sprite for each constant
/// below it.
/// </summary>
public class PriorityAreaMap : PriorityBase
{
	//================================================================================
	// 定数
	//================================================================================
  public static int PRIO_BG	 	     = 0;
  public static int PRIO_MAP	 	     = 1;
	public static int PRIO_SYMBOL_GROUND   = 2;
	public static int PRIO_CROWD           = 3;
  public static int PRIO_BILLBOARD       = 4;
  public static int PRIO_SKY             = 5;
	public static int PRIO_SYMBOL	       = 6;
	public static int PRIO_NAME	           = 7;
  public static int PRIO_ICON            = 8;
  public static int PRIO_SKY_ANIME       = 9;
	public static int PRIO_ICON_BUTTON     = 10;
  public static int PRIO_UI_BACK	       = 11;
  public static int PRIO_UI              = 12;
	public static int PRIO_STATSUBAR	   = 13;
  public static int PRIO_CITY_MENU       = 14;
	public static int PRIO_EVENT_LIST      = 15;
  public static int PRIO_MENU            = 16;
  public static int PRIO_GOLD	   	   = 17;
  public static int PRIO_POPUP	 	   = 18;
  public static int PRIO_ROUTE	 	   = 19;
 	public static int PRIO_SYSTEM_MENU     = 20;
 	public static int PRIO_MAILBOX         = 21;
 	public static int PRIO_HELP            = 22;
  /// <summary>
  /// PRIO_MAX is a count, not a layer. A new layer must stay below it, and PRIO_MAX must grow with
  /// it, or getPriorityMc indexes past the end of the list.
  /// </summary>
  public static int PRIO_MAX	  	       = 23;

	
	//================================================================================
	// 初期化・解放
	//================================================================================
	// コンストラクタ
	public PriorityAreaMap() : base(PRIO_MAX){
	}
}
