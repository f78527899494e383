/*
 * Drives one character clip in an adventure scene through an EventClipManager. Calls such as
 * screenIn, screenOut and offsetMove only record pending effects as flags; beginUpdate turns those
 * flags into fade and move commands. After that, either endUpdate snaps the clip to the recorded
 * target and clears the flags at once, or update clears them as the manager reports each fade or
 * move finished. playAnimation maps the animation label to an index shared by four parallel
 * 24-entry tables, and setEmotion uses that index to create, cache and attach the matching icon
 * clip, mirrored when the character or label is flipped.
 */
using System.Collections;
using pumpkin.display;
using UnityEngine;

public class AdventureCharacter
{
	/// <summary>
	/// Child clip name passed to makeClip for every character.
	/// </summary>
	private const string _CLIP_NAME = "EventChr";
	/// <summary>
	/// Display flag given to the clip at creation and applied again when a screen-out finishes, so
	/// a character starts out, and ends up after leaving, with this flag.
	/// </summary>
	private const int _DISP_FLAG = 0;
	/// <summary>
	/// Layer the clip moves to while spotlit; setSpotLight(false) puts it back on the constructor's
	/// _layer.
	/// </summary>
	private const int _SPOT_LAYER = 19;

	/// <summary>
	/// Child names of the marker clips inside the character clip, one per emotion index; the
	/// constructor looks each non-empty name up in this order, so positions here equal positions in
	/// _aEmotionNullMc.
	/// </summary>
	static private ArrayList _EMOTION_NULL_NAME_ARRAY = new ArrayList(new string[]{
		"",			// 0: default
		"ikari",	// 1: 怒
		"naki",		// 2: 泣
		"shock",	// 3: 驚
		"warai",	// 4: 笑
		"bikkuri",	// 5: 驚き
		"hatena",	// 6: ？
		"ase",		// 7: 汗
		"asekaki",	// 8: 汗かき
		"",			// 9: yes
		"",			// 10: no
		"",			// 11: sp
		"",			// 12: sp2
		"",			// 13: reverse.default
		"ikari",	// 14: reverse.怒
		"naki",		// 15: reverse.泣
		"shock",	// 16: reverse.驚
		"warai",	// 17: reverse.笑
		"ase",		// 18: reverse.汗
		"asekaki",	// 19: reverse.汗かき
		"",			// 20: reverse.yes
		"",			// 21: reverse.no
		"",			// 22: reverse.sp
		""			// 23: reverse.sp2
	});

	/// <summary>
	/// Resource names of the icon clips created for each emotion index when the character is not
	/// flipped; an empty entry means no icon.
	/// </summary>
	static private ArrayList _EMOTION_MC_NAME_ARRAY = new ArrayList(new string[]{
		"",			// 0: default
		"ikariMc",	// 1: 怒
		"nakiMc",	// 2: 泣
		"shockMc",	// 3: 驚
		"waraiMc",	// 4: 笑
		"bikkuriMc",// 5: 驚き
		"hatenaMc",	// 6: ？
		"aseMc",	// 7: 汗
		"asekakiMc",// 8: 汗かき
		"",			// 9: yes
		"",			// 10: no
		"",			// 11: sp
		"",			// 12: sp2
		"",			// 13: reverse.default
		"ikariMc",	// 14: reverse.怒
		"nakiMc",	// 15: reverse.泣
		"shockMc",	// 16: reverse.驚
		"waraiMc",	// 17: reverse.笑
		"aseMc",	// 18: reverse.汗
		"asekakiMc",// 19: reverse.汗かき
		"",			// 20: reverse.yes
		"",			// 21: reverse.no
		"",			// 22: reverse.sp
		""			// 23: reverse.sp2
	});

	/// <summary>
	/// Icon resource names used when the character or its current label is flipped; index 6 is the
	/// only entry that differs from _EMOTION_MC_NAME_ARRAY, and setEmotion mirrors the icon only
	/// for such entries.
	/// </summary>
	static private ArrayList _EMOTION_FLIP_MC_NAME_ARRAY = new ArrayList(new string[]{
		"",			// 0: default
		"ikariMc",	// 1: 怒
		"nakiMc",	// 2: 泣
		"shockMc",	// 3: 驚
		"waraiMc",	// 4: 笑
		"bikkuriMc",// 5: 驚き
		"hatena2Mc",// 6: ？
		"aseMc",	// 7: 汗
		"asekakiMc",// 8: 汗かき
		"",			// 9: yes
		"",			// 10: no
		"",			// 11: sp
		"",			// 12: sp2
		"",			// 13: reverse.default
		"ikariMc",	// 14: reverse.怒
		"nakiMc",	// 15: reverse.泣
		"shockMc",	// 16: reverse.驚
		"waraiMc",	// 17: reverse.笑
		"aseMc",	// 18: reverse.汗
		"asekakiMc",// 19: reverse.汗かき
		"",			// 20: reverse.yes
		"",			// 21: reverse.no
		"",			// 22: reverse.sp
		""			// 23: reverse.sp2
	});

	/// <summary>
	/// Animation labels searched by _getEmotionIndexByLabel; the position of a label is the emotion
	/// index, e.g. "_warai_f" sits at 17.
	/// </summary>
	static private ArrayList _EMOTION_LABEL_ARRAY = new ArrayList(new string[]{
		"_normal",	// 0: default
		"_ikari",	// 1: 怒
		"_naki",	// 2: 泣
		"_shock",	// 3: 驚
		"_warai",	// 4: 笑
		"",			// 5: 驚き
		"",			// 6: ？
		"",			// 7: 汗
		"",			// 8: 汗かき
		"_yes",		// 9: yes
		"_no",		// 10: no
		"_sp",		// 11: sp
		"_sp2",		// 12: sp2
		"_normal_f",// 13: reverse.default
		"_ikari_f",	// 14: reverse.怒
		"_naki_f",	// 15: reverse.泣
		"_shock_f",	// 16: reverse.驚
		"_warai_f",	// 17: reverse.笑
		"_ase_f",	// 18: reverse.汗
		"_asekaki_f",// 19: reverse.汗かき
		"_yes_f",	// 20: reverse.yes
		"_no_f",	// 21: reverse.no
		"_sp_f",	// 22: reverse.sp
		"_sp2_f"	// 23: reverse.sp2
	});

	/// <summary>
	/// Only -1 and 0 are referenced below, in setEmotion, where both hide the icon and stop.
	/// </summary>
	private const int _EMOTION_INVALID		= -1;		// 指定なし
	private const int _EMOTION_NORMAL		= 0;		// デフォルト
	private const int _EMOTION_RAGE			= 1;		// 怒
	private const int _EMOTION_CRY			= 2;		// 泣
	private const int _EMOTION_SHOCK		= 3;		// 驚
	private const int _EMOTION_SMILE		= 4;		// 笑
	private const int _EMOTION_SURPRISE		= 5;		// 驚き
	private const int _EMOTION_QUESTION		= 6;		// ？
	private const int _EMOTION_ASE			= 7;		// 汗
	private const int _EMOTION_ASEKAKI		= 8;		// 汗かき

	/// <summary>
	/// Returns the position of label in _EMOTION_LABEL_ARRAY, e.g. "_shock" gives 3; playAnimation
	/// treats -1 as "not in the table" and leaves the icon alone.
	/// </summary>
	static private int _getEmotionIndexByLabel(string label)
	{
		int index = AScomp.indexOf(_EMOTION_LABEL_ARRAY, label);
		
		return index;
	}
	
	// ラベルが反転表示用か
	static private bool _isFilpLabel(string label)
	{
		// 2つのみかアンダーバーなどでフラグつけるのが楽そう
		if (label.Length <= 2)
			return false;
		
		// 2つのみ
		if ((AScomp.charAt(label, label.Length - 2) == "_")
		&&	(AScomp.charAt(label, label.Length - 1) == "f"))
			return true;
		
		// Reached by labels longer than two characters that do not end in "_f", such as "_ikari";
		// "_ikari_f" returns true above, and "_f" alone stops at the length check.
		return false;
	}

	//=========================================================================
	// メンバ変数
	//=========================================================================
	private AdventureSystemManager		_advSysManager;

	/// <summary>
	/// Set to -1 by release.
	/// </summary>
	private int							_id;
	/// <summary>
	/// Chooses the side used by the sideways screen-in and screen-out in beginUpdate; any value
	/// other than 0 or 1 only triggers an assert there.
	/// </summary>
	private int							_slot;			// 0-offset 枠数可変 0:左 1:右
	
	// クリップ情報
	private EventClipManager			_eventClipManager;		// イベントクリップ管理実体参照
	private string						_filename;				// ファイル名
	private string						_clipName;				// クリップ名
	/// <summary>
	/// Handle for every manager call below; -1 after release.
	/// </summary>
	private int							_eventClipID;			// イベントクリップID
	/// <summary>
	/// Normal layer, restored when the spotlight is switched off.
	/// </summary>
	private int							_layer;					// z-offset 録画メモ2.3「手間(補助)レイヤの追加」

	/// <summary>
	/// -1.0 when the character is mirrored horizontally, otherwise the x passed to setScale or 1.0;
	/// setEmotion compares it with -1.0 to pick flipped icon names.
	/// </summary>
	private float						_scaleX;

	// 表示状態管理
	private bool						_bVisible;				// 表示?

	// 画面登場
	private bool						_bScreenIn;				// 画面登場中?
	/// <summary>
	/// 0, 1 or 2 while a screen-in is pending; -1 when none is pending.
	/// </summary>
	private int							_screenInMode;			// 画面登場方法
	/// <summary>
	/// Duration handed to the fade or move that beginUpdate starts.
	/// </summary>
	private int							_screenInFrame;			// 画面登場フレーム数

	// 画面退場
	private bool						_bScreenOut;			// 画面退場中?
	/// <summary>
	/// Same 0, 1 or 2 coding as _screenInMode, for the exit; -1 when idle.
	/// </summary>
	private int							_screenOutMode;			// 画面退場方法
	private int							_screenOutFrame;		// 画面退場フレーム数

	// 相対座標移動
	private bool						_bOffsetMove;			// 相対座標移動中?
	/// <summary>
	/// 0 makes beginUpdate jump to the target at once instead of tweening.
	/// </summary>
	private int							_offsetMoveFrame;		// 相対座標移動をかけるフレーム数

	// 座標管理
	private AsPoint						_basePosition;			// 原画座標系(スポットからオブジェクトを出した時の座標値)
	/// <summary>
	/// Added to the adjust position on every beginUpdate; nothing below resets it, so an offset
	/// keeps applying to later updates as well.
	/// </summary>
	private AsPoint						_offsetPosition;		// 相対移動オフセット座標
	private bool						_bAdjustPosition;		// 調整座標を使う?
	/// <summary>
	/// Target position that beginUpdate starts from before adding _offsetPosition.
	/// </summary>
	private AsPoint						_adjustPosition;		// 調整座標

	// イベントクリップ制御
	private bool						_bBeginUpdate;			// 演出変更開始
	/// <summary>
	/// Final position of the tween started by beginUpdate; endUpdate places the clip here when
	/// _bBeginUpdate is set.
	/// </summary>
	private AsPoint						_updatePosition;		// 座標調整位置

	// 表情アイコン
	private ArrayList					_aEmotionNullMc;		// 表情アイコンヌルマーカーMCリスト(バネ保存用)_spr->_spr_chrB->マーカー
	/// <summary>
	/// Icon clips cached by emotion index; _aEmotionMcName keeps the resource name each was created
	/// from, so a change in flip state forces a new clip.
	/// </summary>
	private Hashtable					_aEmotionMc;			// 表情アイコンMC
	private Hashtable					_aEmotionMcName;		// 表情アイコンMC名退避用
	/// <summary>
	/// Checked by _isFilpLabel when choosing the flipped icon variant.
	/// </summary>
	private string						_currentLabel;			// ラベル===_sp, _sp2, _yes, _no
	//=========================================================================
	/** シナリオ位置を記憶. */
	//=========================================================================
	public AdventureCharacter(AdventureSystemManager advSysManager, int id, int slot,
							EventClipManager eventClipManager, string filename, int x, int y, int layer, int flipx)
	{
		// Creates the clip through the manager, applies a -1 x scale when flipx is 1, and fills
		// _aEmotionNullMc with one entry per emotion index, null where no marker name exists; the
		// size lookup is only asserted, not kept.
		_advSysManager			= advSysManager;

		_id						= id;
		_slot					= slot;

		_eventClipManager		= eventClipManager;
		_filename				= filename;
		_clipName				= _CLIP_NAME;
		_layer					= layer;
		
		_eventClipID			= _eventClipManager.makeClip(_filename, _clipName, x, y, layer, _DISP_FLAG);
		DebugUtil.assert(_eventClipID != -1);

		if (flipx == 1)
		{
			_eventClipManager.setClipScale(_eventClipID, -1.0f, 1.0f);
		}
		
		// サイズ取得
		AsPoint size = _eventClipManager.getClipSize(_eventClipID);
		DebugUtil.assert(size != null);

		_scaleX					= 1.0f;
		if (flipx == 1)
		{
			_scaleX = -1.0f;
		}

		_bVisible				= false;			// ここでは非表示にしておく.

		_bScreenIn				= false;			// 画面登場中?
		_screenInMode			= -1;				// 画面登場方法
		_screenInFrame			= 0;				// 画面登場フレーム数

		_bScreenOut				= false;			// 画面退場中?
		_screenOutMode			= -1;				// 画面退場方法
		_screenOutFrame			= 0;				// 画面退場フレーム数

		_bOffsetMove			= false;			// 相対座標移動中?
		_offsetMoveFrame		= 0;				// 移動フレーム数

		_basePosition			= new AsPoint(x, y);// 原画座標系
		_offsetPosition			= new AsPoint();	// 相対移動オフセット座標
		_bAdjustPosition		= true;				// 座標調整を使う?
		_adjustPosition			= new AsPoint();	// 座標調整

		_bBeginUpdate			= false;			// 演出変更開始?
		_updatePosition			= new AsPoint();	// 座標調整位置

		_aEmotionNullMc			= new ArrayList();	// 表情アイコンヌルマーカーMC
		_aEmotionMc				= new Hashtable();	// 表情アイコンMC
		_aEmotionMcName			= new Hashtable();	// 表情アイコンMC名退避用
		_currentLabel			= string.Empty;		// ラベル===_sp, _sp2, _yes, _no

		MCEventClip clip = _eventClipManager.getClip(_eventClipID);
		if (clip != null)
		{
			MovieClip mc = clip.m_mcObj;
			foreach(string name in _EMOTION_NULL_NAME_ARRAY)
			{
				if (name != string.Empty)
				{
					MovieClip nullMc = mc.getChildByName(name) as MovieClip;
					_aEmotionNullMc.Add(nullMc);
				}
				else
				{
					_aEmotionNullMc.Add(null);
				}
			}
		}
	}

	//=========================================================================
	//
	//    アクセサ
	//
	//=========================================================================
	public int m_id { get { return _id; } }

	public int m_slot { get { return _slot; } }

	public string m_filename { get { return _filename; } }

	public int m_eventClipID { get { return _eventClipID; } }

	public bool m_bVisible { get { return _bVisible; } }		// 表示状態取得

	public bool m_bScreenIn { get { return _bScreenIn; } }

	public int m_screenInMode { get { return _screenInMode; } }
	
	public int m_screenInFrame { get { return _screenInFrame; } }
	
	public bool m_bScreenOut { get { return _bScreenOut; } }
	
	public int m_screenOutMode { get { return _screenOutMode; } }
	
	public int m_screenOutFrame { get { return _screenOutFrame; } }
	
	public AsPoint m_basePosition { get { return _basePosition; } }

	public bool m_bAdjustPosition { get { return _bAdjustPosition; } set { _bAdjustPosition = value; } }

	/// <summary>
	/// The getter hands out a copy, so beginUpdate can add the offset to it without changing the
	/// stored value; the setter stores the given object itself.
	/// </summary>
	public AsPoint m_adjustPosition { get { return _adjustPosition.clone(); } set { _adjustPosition = value; } }

	//=========================================================================
	//
	//    基本操作
	//
	//=========================================================================

	//=========================================================================
	//
	// クリップ削除時
	//
	//=========================================================================
	public void release()
	{
		// クリップを削除
		if (_eventClipManager != null)
		{
			// Deletes the manager's clip, detaches the emotion markers, then clears the
			// references; show, hide, fadeIn, fadeOut, beginUpdate and endUpdate use the manager
			// without a null check, so they must not run after this.
			_eventClipManager.deleteClip(_eventClipID);
		}

		foreach(MovieClip mc in _aEmotionNullMc)
		{
			if (mc != null && mc.parent != null)
			{
				mc.parent.removeChild(mc);
			}
		}

		// 開放
		_id						= -1;

		_eventClipManager		= null;
		_filename				= null;
		_clipName				= null;
		_eventClipID			= -1;

		_aEmotionNullMc			= null;
		_aEmotionMc				= null;
		_aEmotionMcName			= null;
	}

	//=========================================================================
	//
	// スポットライト設定登録
	//
	//=========================================================================
	public void setSpotLight(bool value, int mode)
	{
		// On: full colour over spotFrame and the spotlight layer. Off: every channel set to the
		// manager's offColor with alpha 255, and the normal layer restored; mode is not read.
		int spotFrame = _advSysManager.m_spotLightFrame;
		int offColor = _advSysManager.m_spotLightOffColor;
				
		if (_eventClipManager != null)
		{
			if (value == true)
			{
				//録画メモにより着せ替え用のスポットライトを表示させないように変更しました　2010/08/25
				_eventClipManager.setClipColor(_eventClipID, 255, 255, 255, 255, spotFrame);
				_eventClipManager.setClipLayer(_eventClipID, _SPOT_LAYER);
			}
			else
			{
				_eventClipManager.setClipColor(_eventClipID, offColor, offColor, offColor, 255, spotFrame);
				_eventClipManager.setClipLayer(_eventClipID, _layer);
			}
		}
	}

	//=========================================================================
	//
	// スポットライト設定終了チェック
	//
	//=========================================================================
	public bool isSetSpotLightDone()
	{
		// Reports done once the manager says the colour change from setSpotLight has ended, or
		// when there is no manager.
		if (_eventClipManager != null)
		{
			bool bResult = _eventClipManager.isColoredClip(_eventClipID);
			if (bResult == false)
			{
				return false;
			}
		}

		return true;
	}

	//=========================================================================
	//
	// 画面登場
	//
	//=========================================================================
	public void screenIn(int mode, int frame)
	{
		// Only records the request and marks the character visible; nothing moves until
		// beginUpdate, and any pending screen-out is cancelled so the two never run together.
		if (_eventClipManager != null)
		{
			switch (mode)
			{
			case 0:break;
			case 1:break;
			case 2:break;
			default:DebugUtil.assert(false);break;
			}
			
			// 状態を登場状態に
			_bVisible			= true;					// クリップは表示状態にしておく

			_bScreenIn			= true;					// 画面登場中にする
			_screenInMode		= mode;					// 登場方法
			_screenInFrame		= frame;				// 登場フレーム数

			// 画面退場中なら解除
			if (_bScreenOut)
			{
				_bScreenOut		= false;				// 画面退場中を解除
				_screenOutMode	= -1;					// 画面退場方法を無効
				_screenOutFrame	= 0;					// 画面退場フレーム数
			}
		}
	}

	//=========================================================================
	//
	// 画面退場
	//
	//=========================================================================
	public void screenOut(int mode, int frame)
	{
		// Mirror of screenIn: records the exit, clears the visible flag and cancels a pending
		// screen-in.
		if (_eventClipManager != null)
		{
			switch (mode)
			{
			case 0:break;
			case 1:break;
			case 2:break;
			default:DebugUtil.assert(false);break;
			}
			
			// 状態を退場状態に
			_bVisible			= false;				// クリップは非表示状態にしておく
			
			_bScreenOut			= true;					// 画面退場中にする
			_screenOutMode		= mode;					// 退場方法
			_screenOutFrame		= frame;				// 退場フレーム数

			// 画面登場中なら解除
			if (_bScreenIn)
			{
				_bScreenIn		= false;				// 画面登場中を解除
				_screenInMode	= -1;					// 画面登場方法を無効
				_screenInFrame	= 0;					// 画面登場フレーム数
			}
		}
	}
	
	//=========================================================================
	//
	// 相対座標移動
	//
	//=========================================================================
	public void offsetMove(int x, int y, int mode, int frame)
	{
		// Stores an absolute offset that beginUpdate adds to the adjust position; mode is not
		// read, and each call replaces the earlier offset rather than adding to it.
		if (_eventClipManager != null)
		{
			_bOffsetMove			= true;					// 相対座標移動中
			
			_offsetPosition.x		= x;					// 移動オフセット座標x
			_offsetPosition.y		= y;					// 移動オフセット座標y
			_offsetMoveFrame		= frame;				// 相対座標移動をかけるフレーム数
		}
	}


	//=========================================================================
	//
	// EventClipM管理への演出指示開始処理
	//
	//=========================================================================
	public void beginUpdate()
	{
		// Target is adjust position plus offset, e.g. adjust (100, 50) and offset (20, -10) give
		// (120, 40); each pending effect below issues its own commands, and later blocks overwrite
		// _updatePosition.
		int	  shiftMoveFrame = _advSysManager.m_shiftMoveFrame;

		AsPoint size		= getSize();			// サイズを取得

		AsPoint pos			= getPosition();		// 座標を取得
		
		AsPoint adjustPos	= m_adjustPosition;		// 座標調整を取得
		adjustPos.x			+= _offsetPosition.x;	// x相対オフセット付加
		adjustPos.y			+= _offsetPosition.y;	// y相対オフセット付加

		// 画面登場?
		if (m_bScreenIn == true)
		{
			_eventClipManager.setClipDisp(_eventClipID, 1);

			// フェードイン?
			if (_screenInMode == 0)
			{
				// Fade-in first jumps to the target so the clip appears in place; it does not set
				// _bBeginUpdate, so only update clears this screen-in.
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, 0, 0);
				_eventClipManager.fadeClip(_eventClipID, 0, _screenInFrame);
			}
			// 左右から登場?
			else if (_screenInMode == 1)
			{
				if (_slot == 0)			// 左から?
				{
					// Start point is one clip width left of x = 0; for slot 1 it is 1024 plus the
					// width, e.g. width 300 gives x = 1324, then the clip tweens to the target.
					_eventClipManager.moveClip(_eventClipID, (0-(int)(size.x)), (int)adjustPos.y, 0, 0);
				}
				else if (_slot == 1)	// 右から?
				{
					_eventClipManager.moveClip(_eventClipID, (1024+(int)(size.x)), (int)adjustPos.y, 0, 0);
				}
				else
				{
					DebugUtil.assert(false);
				}
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, _screenInFrame, 4);

				_bBeginUpdate = true;
				_updatePosition = adjustPos.clone();
			}
			// 下から登場?
			else if (_screenInMode == 2)
			{
				// Starts one clip height below y = 576 and tweens up to the target.
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (576+(int)(size.y)), 0, 0);
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, _screenInFrame, 4);

				_bBeginUpdate = true;
				_updatePosition = adjustPos.clone();
			}
			else
			{
				DebugUtil.assert(false);
			}
		}

		// 画面退場?
		if (m_bScreenOut == true)
		{
			// フェードアウト?
			if (_screenOutMode == 0)
			{
				// Fade-out keeps the current position and does not set _bBeginUpdate.
				_eventClipManager.fadeClip(_eventClipID, 1, _screenOutFrame);
			}
			// 左右へ退場?
			else if (_screenOutMode == 1)
			{
				_bBeginUpdate = true;
				
				if (_slot == 0)			// 左方向?
				{
					// Exit targets start from the current clip position rather than the adjust
					// position, so only the leaving axis changes.
					_updatePosition = new AsPoint((0 - size.x), pos.y);
				}
				else if (_slot == 1)	// 右方向?
				{
					_updatePosition = new AsPoint((1024 + size.x), pos.y);
				}
				else
				{
					DebugUtil.assert(false);
				}
				_eventClipManager.moveClip(_eventClipID, (int)_updatePosition.x, (int)_updatePosition.y, _screenOutFrame, 4);
			}
			// 下へ退場?
			else if (_screenOutMode == 2)
			{
				_bBeginUpdate = true;

				_updatePosition = new AsPoint(pos.x, 576 + size.y);
				_eventClipManager.moveClip(_eventClipID, (int)_updatePosition.x, (int)_updatePosition.y, _screenOutFrame, 4);
			}
			else
			{
				DebugUtil.assert(false);
			}
		}

		// 相対座標移動
		if (_bOffsetMove == true)
		{
			if (_offsetMoveFrame == 0)
			{
				// Offset with zero frames jumps at once and leaves _bBeginUpdate unset.
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, 0, 0);
			}
			else
			{
				_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, _offsetMoveFrame, 4);
				
				_bBeginUpdate = true;
				_updatePosition = adjustPos.clone();
			}
		}
		
		// 何の演出もせず 座標調整値への移動
		if ((m_bScreenIn == false) && (m_bScreenOut == false) && (_bOffsetMove == false) && (m_bVisible == true))
		{
			// Plain re-layout: a visible character with nothing pending still tweens to its adjust
			// position over the manager's shift frames.
			_eventClipManager.moveClip(_eventClipID, (int)adjustPos.x, (int)adjustPos.y, shiftMoveFrame, 4);
			
			_bBeginUpdate = true;
			_updatePosition = adjustPos.clone();
		}
	}
	

	//=========================================================================
	//
	// EventClipM管理への演出指示終了処理
	//
	//=========================================================================
	public void endUpdate()
	{
		// Completes a tween early by placing the clip at _updatePosition and clearing every
		// pending flag; a finished screen-out also applies _DISP_FLAG here. Does nothing when
		// beginUpdate set no target.
		if (_bBeginUpdate == true)
		{
			_eventClipManager.setClipPosition(_eventClipID, (int)_updatePosition.x, (int)_updatePosition.y);
			_bBeginUpdate = false;
			_updatePosition = new AsPoint();

			if (m_bScreenIn == true)
			{
				_bScreenIn = false;
				_screenInMode = -1;
				_screenInFrame = 0;
			}
			if (m_bScreenOut == true)
			{
				_bScreenOut = false;
				_screenOutMode = -1;
				_screenOutFrame = 0;
				_eventClipManager.setClipDisp(_eventClipID, _DISP_FLAG);
			}
			if (_bOffsetMove == true)
			{
				_bOffsetMove = false;
				_offsetMoveFrame = 0;
			}
		}
	}


	//=========================================================================
	//
	// 更新 -> すぐ完了管理を始めるから定期的に呼び出しても効果なし
	//
	//=========================================================================
	public void update()
	{
		// 画面登場?
		if (m_bScreenIn == true)
		{
			// フェードイン?
			if (_screenInMode == 0)
			{
				// Each pending effect is cleared once the manager reports its fade or move
				// finished; fade modes use isFadeDone and the others isMoveDone.
				if (isFadeDone() == true)
				{
					_bScreenIn = false;
				}
			}
			// 左右から登場?
			else if (_screenInMode == 1)
			{
				if (isMoveDone() == true)
				{
					_bScreenIn = false;
				}
			}
			// 下から登場?
			else if (_screenInMode == 2)
			{
				if (isMoveDone() == true)
				{
					_bScreenIn = false;
				}
			}
			
			// 完了後初期化
			if (_bScreenIn == false)
			{
				_screenInMode = -1;
				_screenInFrame = 0;
			}
		}
		
		// 画面退場?
		if (m_bScreenOut == true)
		{
			// フェードアウト?
			if (_screenOutMode == 0)
			{
				if (isFadeDone() == true)
				{
					_bScreenOut = false;
				}
			}
			// 左右へ退場?
			else if (_screenOutMode == 1)
			{
				if (isMoveDone() == true)
				{
					_bScreenOut = false;
				}
			}
			// 下へ退場?
			else if (_screenOutMode == 2)
			{
				if (isMoveDone() == true)
				{
					_bScreenOut = false;
				}
			}
			
			// 完了後初期化
			if (_bScreenOut == false)
			{
				_screenOutMode = -1;
				_screenOutFrame = 0;
				
				// A finished screen-out applies _DISP_FLAG, matching endUpdate.
				_eventClipManager.setClipDisp(_eventClipID, _DISP_FLAG);
			}
		}

		// 相対座標移動?
		if (_bOffsetMove == true)
		{
			if (isMoveDone() == true)
			{
				_bOffsetMove = false;
				_offsetMoveFrame = 0;
			}
		}
		
		// 完了後座標調整初期化
		if ((m_bScreenIn == false)
		&&	(m_bScreenOut == false)
		&&	(_bOffsetMove == false))
		{
			// With nothing pending the recorded target is dropped, so an endUpdate after this
			// point no longer moves the clip.
			_bBeginUpdate = false;
			_updatePosition = new AsPoint();
		}
	}
	//=========================================================================
	// どれか一つにでもFade移動指示が出ていないかすべて完了していたらtrue
	//=========================================================================
	public bool isUpdateDone()
	{
		// All three of fade, colour and move must be finished; without a manager isColorDone
		// returns false, so this also returns false.
		if (isFadeDone() == false)
		{
			return false;
		}
		
		if (isColorDone() == false)
		{
			return false;
		}
		
		if (isMoveDone() == false)
		{
			return false;
		}
		
		return true;
	}

	//=========================================================================
	//
	// フェード演出完了管理をfalse=演出中 true=完了にする
	//		Unityはフェードを管理していない そうなら剛体の透明度を変化させる
	//
	//=========================================================================
	public bool isFadeDone()
	{
		// True when there is no manager.
		if (_eventClipManager != null)
		{
			bool result = _eventClipManager.isFadedClip(_eventClipID);
			return result;		// 指示を殺しているかチェック EventClipMの変数は更新対象外です
		}
		
		return true;
	}

	//=========================================================================
	//
	// カラー演出完了管理をfalse=演出中 true=完了にする
	//		Unityはカラーを管理していない そうなら剛体の色を変化させる
	//
	//=========================================================================
	public bool isColorDone()
	{
		// Unlike isFadeDone, returns false when there is no manager.
		if (_eventClipManager != null)
		{
			bool result = _eventClipManager.isColoredClip(_eventClipID);
			return result;		// 指示を殺しているかチェック
		}
		
		return false;
	}

	//=========================================================================
	//
	// 移動演出完了管理をfalse=演出中 true=完了にする
	//
	//=========================================================================
	public bool isMoveDone()
	{
		// Returns false when there is no manager.
		if (_eventClipManager != null)
		{
			bool result = _eventClipManager.isMovedClip(_eventClipID);
			return result;		// 指示を殺しているかチェック
		}
		
		return false;
	}
	
	//=========================================================================
	//
	// 表情アイコン変更
	//
	//=========================================================================
	public void setEmotion(int emotionIndex)
	{
		// 現在の表情アイコンを解除
		foreach(MovieClip mc in _aEmotionMc.Values)
		{
			// Every cached icon is first detached and hidden, so at most one icon shows after this
			// call, and -1 or 0 leave none.
			if (mc != null
			&&	mc.parent != null)
			{
				mc.parent.removeChild(mc);
				mc.visible = false;
			}
		}
		
		// 表情アイコンが指定なしの場合、アイコンは非表示で終了
		if (emotionIndex == _EMOTION_INVALID)
		{
			return;
		}
		
		// 表情アイコンがデフォルトの場合、アイコンは非表示で終了
		if (emotionIndex == _EMOTION_NORMAL)
		{
			return;
		}
		
		// _aEmotionNullMc has one slot per emotion index, so this reads the marker the icon is
		// attached under.
		MovieClip nullMc = _aEmotionNullMc[emotionIndex] as MovieClip;
		if (nullMc != null)
		{
			// ヌルマーカーが用意されているのでそれにアタッチ
			MovieClip mc = _aEmotionMc[emotionIndex] as MovieClip;
			
			// 退避したMC名称が要求と異なっていたらMCを生成する
			if (mc != null)
			{
				string mcName = (string)_aEmotionMcName[emotionIndex];
				// フリップラベルへの判定なら、そっちで探す
				string searchMcName = (string)_EMOTION_MC_NAME_ARRAY[emotionIndex];
				// The flipped name wins if either the character scale or the current label is
				// flipped.
				if (_scaleX == -1.0f)
					searchMcName = (string)_EMOTION_FLIP_MC_NAME_ARRAY[emotionIndex];
				if (_isFilpLabel(_currentLabel))
					searchMcName = (string)_EMOTION_FLIP_MC_NAME_ARRAY[emotionIndex];
				
				if (mcName != searchMcName)
				{
					// Drops the cached clip when it was built for the other flip state, e.g. index
					// 6 built as "hatenaMc" but now needing "hatena2Mc".
					_aEmotionMc[emotionIndex] = null;
					_aEmotionMcName[emotionIndex] = null;
					mc = null;
				}
			}
			
			// この表情アイコンのMCが指定されていなければ生成する
			if (mc == null)
			{
				string mcName = (string)_EMOTION_MC_NAME_ARRAY[emotionIndex];
				if (_scaleX == -1.0f)
					mcName = (string)_EMOTION_FLIP_MC_NAME_ARRAY[emotionIndex];
				if (_isFilpLabel(_currentLabel))
					mcName = (string)_EMOTION_FLIP_MC_NAME_ARRAY[emotionIndex];
				
				if (mcName != null)
				{
					// Icons are created from the "Event/manpu.swf" resource and cached only when
					// creation returns a clip.
					mc = ResourceManager.getInstance().createResource(mcName, "Event/manpu.swf");
					if (mc != null)
					{
						_aEmotionMc[emotionIndex] = mc;
						_aEmotionMcName[emotionIndex] = mcName;
					}
				}
			}
			
			if (mc != null)
			{
				nullMc.addChild(mc);
				mc.visible = true;
				
				//録画メモ 2.5  「口立ち調整」
				ZnUtils.playLabel(mc,1);

				//フリップマークの表示を反転するように変更　2010/08/30
				if ((_EMOTION_MC_NAME_ARRAY[emotionIndex]) != (_EMOTION_FLIP_MC_NAME_ARRAY[emotionIndex])) {
					if (_scaleX == -1.0f)
					{
						mc.scaleX = -1.0f;
					}
					
					if (_isFilpLabel(_currentLabel))
					{
						mc.scaleX = -1.0f;
					}
				}
			}
		}
	}

	//=========================================================================
	//
	// アニメーション変更
	//
	//=========================================================================
	public void playAnimation(string label, int playmode)
	{
		// The label is stored before the emotion lookup, so setEmotion already sees the new
		// label's flip suffix; e.g. "_ikari_f" gives index 14, and a label outside the table keeps
		// the current icon.
		if (_eventClipManager != null)
		{
			_eventClipManager.setClipLabel(_eventClipID, label, playmode);

			_currentLabel = label;
			
			// 表情アイコン
			int nextEmotion = _getEmotionIndexByLabel(label);
			if (nextEmotion != _EMOTION_INVALID)
			{
				setEmotion(nextEmotion);
			}
		}
	}


	//=========================================================================
	//
	// アニメーション待ち
	//
	//=========================================================================
	public bool waitAnimation(string label)
	{
		// Asks the manager whether the clip reached the end of label; reports done when there is
		// no manager.
		if (_eventClipManager != null)
		{
			bool result = _eventClipManager.isEndClip(_eventClipID, string.Empty, label);
			return result;
		}
		
		return true;
	}


	//=========================================================================
	//
	// サイズ取得
	//
	//=========================================================================
	public AsPoint getSize()
	{
		// Null after release.
		if (_eventClipManager != null)
		{
			return _eventClipManager.getClipSize(_eventClipID);
		}
		
		return null;
	}

	//=========================================================================
	//
	// 表示
	//
	//=========================================================================
	public void show()
	{
		// Unlike screenIn, this shows the clip at once without any effect.
		_bVisible = true;
		_eventClipManager.setClipDisp(_eventClipID, 1);
	}
	
	//=========================================================================
	//
	// 非表示
	//
	//=========================================================================
	public void hide()
	{
		_bVisible = false;
		_eventClipManager.setClipDisp(_eventClipID, 0);
	}
	
	//=========================================================================
	//
	// フェードイン
	//
	//=========================================================================
	public void fadeIn(int frame)
	{
		// Fade type 0 is the one beginUpdate uses for fade-in and 1 for fade-out.
		_bVisible = true;
		_eventClipManager.fadeClip(_eventClipID, 0, frame);
	}
	
	//=========================================================================
	//
	// フェードアウト
	//
	//=========================================================================
	public void fadeOut(int frame)
	{
		_bVisible = false;
		_eventClipManager.fadeClip(_eventClipID, 1, frame);
	}

	//=========================================================================
	//
	// 座標取得
	//
	//=========================================================================
	public AsPoint getPosition()
	{
		// Null after release; beginUpdate reads this for screen-out targets.
		if (_eventClipManager != null)
		{
			return _eventClipManager.getClipPosition(_eventClipID);
		}
		
		return null;
	}

	//=========================================================================
	//
	// 座標登録
	//
	//=========================================================================
	public void setPosition(int x, int y, int frame, int movemode)
	{
		// A zero frame count forces move mode 0, so the clip jumps regardless of movemode.
		if (_eventClipManager != null)
		{
			if (frame == 0)
			{
				_eventClipManager.moveClip(_eventClipID, x, y, 0, 0);
			}
			else
			{
				_eventClipManager.moveClip(_eventClipID, x, y, frame, movemode);
			}
		}
	}

	//=========================================================================
	//
	// 拡大率登録
	//
	//=========================================================================
	public void setScale(float x, float y)
	{
		// Only x is kept; clearing the icon with -1 means no icon shows until the next setEmotion
		// or playAnimation, which then picks the variant for the new scale.
		if (_eventClipManager != null)
		{
			_eventClipManager.setClipScale(_eventClipID, x, y);
			
			// 表情を変更
			// -> 今は大きさを反転できるのは左右同時にだけしかないその為
			_scaleX	= x;
			setEmotion(_EMOTION_INVALID);
		}
	}
}
