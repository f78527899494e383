using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


/// <summary>
/// Battle layers come in two sets. Values below PRIO_GAME_MAX are nested inside the PRIO_GAME
/// layer, and values from PRIO_OUTER up are the outer layers.
/// </summary>
public class PriorityBattle : PriorityBase
{
	//================================================================================
	// const｜定数
	//================================================================================
	public const int PRIO_BG_HALF      	= 0;	// プリオリティ 背景：背景より手前側に配置される物 戦闘に持ち込んだオブジェクト類
	public const int PRIO_BG_FIELD     	= 1;	// プリオリティ 背景：フィールドの背景
	public const int PRIO_BG_UI     	= 2;	// プリオリティ 背景
	public const int PRIO_EFFECT_FAR	= 3;	// プリオリティ 遠い側エフェクト 雲など
	public const int PRIO_SHADOW     	= 4;	// プリオリティ 影
	public const int PRIO_GROUND     	= 5;	// プリオリティ 地面(Fill)に接しているオブジェクト
	public const int PRIO_CHAR       	= 6;	// プリオリティ キャラクター
	public const int PRIO_EFFECT     	= 7;	// プリオリティ エフェクト レベルアップエフェクトなど
	public const int PRIO_EFFECT_NEAR	= 8;	// プリオリティ 手前側エフェクト 技のエフェクトなど
	public const int PRIO_ITEM	     	= 9;	// プリオリティ アイテム
	public const int PRIO_HERB     		= 10;	// プリオリティ 薬
	public const int PRIO_TARGET     	= 11;	// プリオリティ 攻撃対象テンプレート
	public const int PRIO_HITMARK     	= 12;	// プリオリティ 攻撃対象ヒットマーク
	public const int PRIO_TEST_FIELD    = 13;	// プリオリティ 
	public const int PRIO_BG_FRONT      = 14;	// プリオリティ ゲーム内最前面

	private const int PRIO_GAME_MAX     = 15;	// バトルゲーム画面｜プライオリティMAX
	
	
	
	private const int PRIO_OUTER       	= 100;	// バトル画面 | バトル背景に含まれない(別画面の)オブジェクト用
	public const int PRIO_BG_BACK      	= PRIO_OUTER + 0;	// プリオリティ 背景：最背面 背景画面表示用
	public const int PRIO_GAME         	= PRIO_OUTER + 1;	// プリオリティ バトルゲーム画面
	public const int PRIO_LOW_UI       	= PRIO_OUTER + 2;	// バトル画面 バトル背景より手前のUI
	public const int PRIO_LOGDISP      	= PRIO_OUTER + 3;	// バトル画面 ログ表示用
	public const int PRIO_MINIMAP      	= PRIO_OUTER + 4;	// バトル画面 ミニマップ用
	public const int PRIO_GAUGE      	= PRIO_OUTER + 5;	// バトル画面 ジェム表示用
	public const int PRIO_SKILL_CAPTION	= PRIO_OUTER + 6;	// バトル画面 アクションスキルに付与するキャプション用
	public const int PRIO_MOUSE_ON      = PRIO_OUTER + 7;	// バトル画面 マウスオン（左下の大きいキャラクター）
	public const int PRIO_LVUP_POPUP	= PRIO_OUTER + 8;	// バトル画面 レベルアップ表示用
	public const int PRIO_ACTION_CANCEL	= PRIO_OUTER + 9;	// バトル画面 アクションキャンセル用
	public const int PRIO_PRAISE     	= PRIO_OUTER + 10;	// バトル画面 「たたえよ」「おそれよ」用
	public const int PRIO_HAPPY      	= PRIO_OUTER + 11;	// バトル画面 「ゆけ」「てんせい也」用
  	public const int PRIO_FORMATION_COMMAND = PRIO_OUTER + 12;  // バトル画面 作戦指令
	public const int PRIO_CAPTION     	= PRIO_OUTER + 13;	// バトル画面 キャプション用
	public const int PRIO_NEXT_BTN     	= PRIO_OUTER + 14;	// バトル画面 次の地点への進むボタン用
	public const int PRIO_RESULT     	= PRIO_OUTER + 15;	// バトル画面 リザルト用
	public const int PRIO_GETITEM     	= PRIO_OUTER + 16;	// バトル画面 リザルトで使うお金の表示(お金レインを表示するために必要)
	public const int PRIO_CHAR_CURSOR	= PRIO_OUTER + 17;	// バトル画面 キャラクターカーソル用
	public const int PRIO_PAUSE_MENU	= PRIO_OUTER + 18;	// バトル画面 ポーズメニュー用
	public const int PRIO_GOLD_DISP		= PRIO_OUTER + 19;	// バトル画面 文明ポイント表示用
	public const int PRIO_STATUS_WND	= PRIO_OUTER + 20;	// バトル画面 キャラクター情報用
	/// <summary>
	/// This is written as a literal, 120 = PRIO_OUTER+20, so it shares the PRIO_STATUS_WND layer.
	/// </summary>
	public const int PRIO_STRATEGY_ICON_DRAG	= 120;		// バトル画面 作戦アイコンドラッグ用
	public const int PRIO_DEBUG_MENU   	= PRIO_OUTER + 21;	// バトル画面 デバッグメニュー
	private const int PRIO_MAX 	     	= PRIO_OUTER + 22;	// バトル画面 | MAX

	private PriorityBase	_lpPrioGame;
	
	
	/// <summary>
	/// 22 outer layers are created, for indices 100 to 121.
	/// </summary>
	public PriorityBattle() : base(PRIO_MAX - PRIO_OUTER)
	{
		_lpPrioGame = new PriorityBase(PRIO_GAME_MAX);
		
		// The whole inner game set sits inside outer layer 101, so it draws above PRIO_BG_BACK and
		// below PRIO_LOW_UI.
		getPriorityMc(PRIO_GAME).addChild( _lpPrioGame );
	}
	public override Sprite getPriorityMc (int prio)
	{
		// Values 15 to 99 are neither inner nor valid outer, and fail with a negative index.
		if( prio < PRIO_GAME_MAX )
		{
			return _lpPrioGame.getPriorityMc(prio);
		}
		
		return _aPrioMc[ prio - PRIO_OUTER ] as Sprite;
	}
}
