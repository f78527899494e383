/*
 * Runs a battle full-heal command: a button panel that shows the herb count and reports presses,
 * and a staging object that checks whether healing would help, then pans the camera, animates a
 * thrown herb and applies the heal. HpAlmostCommand owns both parts, forwards each frame's
 * control() to them, and turns their callbacks into _bPaused plus a bool notification to its
 * owner: true when the button is pressed, false when the staging ends. The staging is
 * table-driven: a phase index selects an entry action that runs once on a phase change and a
 * control action that runs every frame until it moves to the next phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class HpAlmostCommand
{
	private	HpAlmostDisp			_hpAlmostDisp;
	private	HpAlmostDirect			_hpAlmostDirect;
	private	ZnCallback.BoolCallback	_cbUpdated;
	/// <summary>
	/// True from a button press until the staging reports its end; forceCancelEndStopGame returns
	/// it.
	/// </summary>
	private	bool					_bPaused;

	/// <summary>
	/// bUse goes only to the button panel, where it decides whether the button is registered and
	/// attached; the message window and effects go on messageLayer.
	/// </summary>
	public	HpAlmostCommand( pumpkin.display.DisplayObjectContainer buttonLayer, pumpkin.display.DisplayObjectContainer messageLayer, ZnCallback.BoolCallback cbUpdated, bool bUse )
	{
		_cbUpdated = cbUpdated;
		_hpAlmostDisp = new HpAlmostDisp( buttonLayer, _cbHpAlmostDisp, bUse );
		_hpAlmostDirect = new HpAlmostDirect( messageLayer, _cbHpAlmostDirect );
	}

	/// <summary>
	/// Both parts look up the same herb item id, so the result holds the same file name twice. The
	/// clone keeps AddRange off the list that HpAlmostDisp returned.
	/// </summary>
	public static ArrayList getRegistFileNames()
	{
		ArrayList	fileNames = HpAlmostDisp.getRegistFileNames().Clone() as ArrayList;

		fileNames.AddRange( HpAlmostDirect.getRegistFileNames() );
		return fileNames;
	}

	/// <summary>
	/// The staging is released before the panel, and each field is nulled, so a second call does
	/// nothing.
	/// </summary>
	public void release()
	{
		if( _hpAlmostDirect != null )
		{
			_hpAlmostDirect.release();
			_hpAlmostDirect = null;
		}
		if( _hpAlmostDisp != null )
		{
			_hpAlmostDisp.release();
			_hpAlmostDisp = null;
		}
	}

	/// <summary>
	/// Has no null checks, so it must not be called after release().
	/// </summary>
	public void control()
	{
		_hpAlmostDisp.control();
		_hpAlmostDirect.control();
	}

	/// <summary>
	/// These setters only forward to the panel; the staging part has no visibility or enable state.
	/// </summary>
	public bool m_bVisible
	{
		set
		{
			_hpAlmostDisp.m_bVisible = value;
		}
	}

	public bool m_bEnable
	{
		set
		{
			_hpAlmostDisp.m_bEnable = value;
		}
	}

	public bool m_bShow
	{
		set
		{
			_hpAlmostDisp.m_bShow = value;
		}
	}

	public bool m_bBalloonEnable
	{
		set
		{
			_hpAlmostDisp.m_bBalloonEnable = value;
		}
	}

	public bool m_bEventMode
	{
		set
		{
			_hpAlmostDisp.m_bEventMode = value;
		}
	}

	public void forceDefauleButton()
	{
		_hpAlmostDisp.forceDefauleButton();
	}

	/// <summary>
	/// Returns false only while the background manager is in direct mode. It also returns true when
	/// only a failure message is shown, so true does not mean that healing happened.
	/// </summary>
	public bool doHpAlmost( ArrayList targetBattleMonsters, CreatureManager creatureManager, BattleParam battleParam, EffectManager effectManager )
	{
		return _hpAlmostDirect.doHpAlmost( targetBattleMonsters, creatureManager, battleParam, effectManager );
	}

	/// <summary>
	/// Returns false once released. Otherwise it stops any running staging, refreshes the herb
	/// count and returns whether a button press was still pending.
	/// </summary>
	public bool forceCancelEndStopGame()
	{
		if( _hpAlmostDirect == null )
		{
			return false;
		}
		if( _hpAlmostDirect != null )
		{
			_hpAlmostDirect.forceCancel();
		}
		if( _hpAlmostDisp != null )
		{
			_hpAlmostDisp.updateDispHerbNum();
		}
		return _bPaused;
	}

	/// <summary>
	/// Disabling the button here stops a second press while the staging runs.
	/// </summary>
	private void _cbHpAlmostDisp()
	{
		_bPaused = true;
		_hpAlmostDisp.m_bEnable = false;
		_cbUpdated( true );
	}

	/// <summary>
	/// The count is refreshed before the button is re-enabled because the heal may have used up
	/// herbs.
	/// </summary>
	private void _cbHpAlmostDirect()
	{
		_bPaused = false;
		_hpAlmostDisp.updateDispHerbNum();
		_hpAlmostDisp.m_bEnable = true;
		_cbUpdated( false );
	}


	/// <summary>
	/// Button panel: an in/out animated clip holding the full-heal button, a herb icon and a count
	/// text.
	/// </summary>
	private class HpAlmostDisp
	{
	public	delegate	UnityEngine.Object		HpAlmostDisp_cbHpAlmostDispCallback();
		private const int	HERB_ITEM_ID	= 0;	// やくそうのアイテムID
		private const int	HERB_ICON_SIZE	= 0;	// やくそうのアイコン番号

		private const int	_STEP_IDLE		= 0;	// 処理していない
		private const int	_STEP_CHARA_WND	= 1;	// キャラウインドウ処理中

		private	bool						_bUse;
		private	pumpkin.display.Sprite		_stage;
		private	ButtonBase					_fullHpButton;
		private	InStayOutClip				_inStayOut;
		private	ItemIcon					_herbIcon;

		/// <summary>
		/// The button accepts input only while both _bEnabled and _bVisible are true. Every setter
		/// recomputes that from both flags.
		/// </summary>
		private	bool						_bEnabled;
		private	bool						_bShowed;
		private	bool						_bVisible = true;
		private	ZnCallback.DefaultCallback	_cbExec;

		/// <summary>
		/// The button wrapper and herb icon are always built, but the button is registered with
		/// ButtonManager and the clip is added to the stage only when bUse is true.
		/// </summary>
		public HpAlmostDisp( pumpkin.display.DisplayObjectContainer parent, ZnCallback.DefaultCallback cbExec, bool bUse )
		{
			_cbExec = cbExec;

			_stage = new pumpkin.display.Sprite();
			parent.addChild( _stage );

			_bUse = bUse;

			pumpkin.display.MovieClip	mcWork = ResourceManager.getInstance().createResource( "FullHpBtnMc", "UserInterface/UI_ParadeMenu.swf" );

			// 全回復ボタン
			_fullHpButton = new ButtonBase( mcWork.getChildByName( "FullHpBtn" ) as pumpkin.display.MovieClip, _cbFullHpButton, null, null, null );
			if( _bUse )
			{
				ButtonManager.getInstance().addButton( _fullHpButton, 0, false );
			}

			// Must come before updateDispHerbNum, which finds the button through _inStayOut.m_mc.
			_inStayOut = new InStayOutClip( mcWork, false );

			// やくそうアイコン
			ItemSpec	herbSpec = ItemSpec.getSpecFromId( HERB_ITEM_ID );
			_herbIcon = new ItemIcon( herbSpec, HERB_ICON_SIZE );
			_herbIcon.Control();
			// The herb icon sits in the button's itemMc child, so it moves and animates with the
			// button.
			pumpkin.display.DisplayObjectContainer	button = mcWork.getChildByName( "FullHpBtn" ) as pumpkin.display.DisplayObjectContainer;
			pumpkin.display.DisplayObjectContainer	icon = button.getChildByName( "itemMc" ) as pumpkin.display.DisplayObjectContainer;
			icon.addChild( _herbIcon );

			if( _bUse )
			{
				_stage.addChild( mcWork );
			}

			updateDispHerbNum();
		}

		public static ArrayList getRegistFileNames()
		{
			ItemSpec	spec = ItemSpec.getSpecFromId( HERB_ITEM_ID );
			string		ret = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( spec );
			string[]	fileNames = { ret };

			return new ArrayList( fileNames );
		}

		/// <summary>
		/// Child objects are released first, then the stage is taken off its parent if it still has
		/// one.
		/// </summary>
		public void release()
		{
			ButtonManager.getInstance().delButton( _fullHpButton, true );

			if( _herbIcon != null )
			{
				_herbIcon.Release();
				_herbIcon = null;
			}

			if( _inStayOut != null )
			{
				_inStayOut.release();
				_inStayOut = null;
			}

			if( _fullHpButton != null )
			{
				_fullHpButton.release();
				_fullHpButton = null;
			}

			if( _stage != null && _stage.parent != null )
			{
				_stage.parent.removeChild( _stage );
			}
		}

		public void control()
		{
			if( _bEnabled == false )
			{
				return;
			}
		}

		public void setUse( bool bUse )
		{
			_bUse = bUse;
		}

		/// <summary>
		/// Hides the whole panel and also blocks button input, whatever m_bEnable was last set to.
		/// </summary>
		public bool m_bVisible
		{
			set
			{
				_stage.visible = value;
				_bVisible = value;
				_fullHpButton.enable( _bEnabled && _bVisible );
			}
		}

		public bool m_bEnable
		{
			set
			{
				_bEnabled = value;
				_fullHpButton.enable( _bEnabled && _bVisible );
			}
		}

		public void forceDefauleButton()
		{
			_fullHpButton.changeStatus( "offMouse" );
		}

		/// <summary>
		/// Repeated values are ignored, so setting the same state again does not restart the in or
		/// out animation.
		/// </summary>
		public bool m_bShow
		{
			set
			{
				if( _bShowed == value )
				{
					return;
				}

				_bShowed = value;
				if( _bShowed )
				{
					_inStayOut.startIn( null, false );
				}
				else
				{
					_inStayOut.startOut( null, false );
				}
			}
		}

		public bool m_bBalloonEnable
		{
			set
			{
			}
		}

		/// <summary>
		/// Event mode true disables the button and false enables it; it shares _bEnabled with
		/// m_bEnable, so the later setter wins.
		/// </summary>
		public bool m_bEventMode
		{
			set
			{
				m_bEnable = !value;
			}
		}

		/// <summary>
		/// With 3 herbs in the inventory the text becomes "x3" before str2zenkaku runs; with no
		/// inventory entry it stays "x0". The text is found at FullHpBtn, then textMc, then textDt
		/// inside the animated clip.
		/// </summary>
		public void updateDispHerbNum()
		{
			string	numStr = "x0";
			if( ProfileSystem.m_profileUser.getProfileItemInventoryBySpec( ItemSpec.getSpecFromId( HERB_ITEM_ID ), false ) != null )
			{
				numStr = "x" + ProfileSystem.m_profileUser.getProfileItemInventoryBySpec( ItemSpec.getSpecFromId( HERB_ITEM_ID ), false ).m_num;
			}

			// 個数表示
			pumpkin.display.DisplayObjectContainer	button = (_inStayOut.m_mc as pumpkin.display.DisplayObjectContainer).getChildByName( "FullHpBtn" ) as pumpkin.display.DisplayObjectContainer;
			pumpkin.display.DisplayObjectContainer	msg = button.getChildByName( "textMc" ) as pumpkin.display.DisplayObjectContainer;
			pumpkin.text.TextField					txt = msg.getChildByName( "textDt" ) as pumpkin.text.TextField;
			TextControl.setText( txt, ZnUtils.str2zenkaku( numStr ) );
		}

		/// <summary>
		/// The button and the point are ignored; any press just calls the owner's callback.
		/// </summary>
		private	void		_cbFullHpButton( ButtonBase mine, AsPoint pt )
		{
			_cbExec();
		}
	}

	/// <summary>
	/// Staging sequence. The phase constants index both _steps (entry actions) and _controls
	/// (per-frame actions); slot 0 is null, so the idle phase does nothing.
	/// </summary>
	private class HpAlmostDirect
	{
		private const int	HERB_ITEM_ID	= 0;	// やくそうのアイテムID
		private const int	HERB_ICON_SIZE	= 0;	// やくそうのアイコン番号

		private const int	_PHASE_IDLE			= 0;
		private const int	_PHASE_CAMERA_MOVE	= 1;
		private const int	_PHASE_USE_ITEM		= 2;
		private const int	_PHASE_ITEM_HEAL	= 3;

		protected	const float _USE_ITEM_CAMERA_OFS		= 0f;
		/// <summary>
		/// The camera phase ends once the background offset is at or below 50, which is within 50
		/// of the target offset of 0.
		/// </summary>
		protected	const float _USE_ITEM_CAMERA_OFS_MARGIN	= 50f;

		private ArrayList					_targetBattleMonsters;
		private CreatureManager				_creatureManager;
		private BattleParam					_battleParam;
		private EffectManager				_effectManager;
		private string						_effectSwfPath;
		private pumpkin.display.DisplayObjectContainer		_effectParent;
		private	int							_step;
		private	List<ZnCallback.DefaultCallback>	_steps = new List<ZnCallback.DefaultCallback>();
		private	List<ZnCallback.DefaultCallback>	_controls = new List<ZnCallback.DefaultCallback>();
		private	pumpkin.display.Sprite				_stage;
		private	ZnCallback.DefaultCallback			_cbEnd;
		private	HpAlmostAlgorithm					_hpAlmostAlgo;
		private	CharaWnd							_charaWnd;
		private	CameraDirect						_cameraDirect;
		private	HerbThrowDirect						_itemThrowDirect;
		private	HerbHealDirect						_herbHealDirect;
		/// <summary>
		/// Records that this object disabled input, so forceCancel only turns input back on when it
		/// was turned off here.
		/// </summary>
		private	bool								_bChangedInputEnable;

		public HpAlmostDirect( pumpkin.display.DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnd )
		{
			// The order of these Add calls must match the phase constant values 0 to 3.
			_steps.Add( null );
			_steps.Add( _stepCameraMove );
			_steps.Add( _stepUseItem );
			_steps.Add( _stepHeal );
			_controls.Add( null );
			_controls.Add( _controlCameraMove );
			_controls.Add( _controlUseItem );
			_controls.Add( _controlHeal );

			_cbEnd = cbEnd;

			_stage = new pumpkin.display.Sprite();
			parent.addChild( _stage );

			_charaWnd = new CharaWnd( 1, 745, null );
			_charaWnd.setParentAndPos( _stage, new AsPoint( 512f, 550f ) );

			_cameraDirect = new CameraDirect();
			_itemThrowDirect = new HerbThrowDirect();
			_herbHealDirect = new HerbHealDirect();
		}

		public static ArrayList getRegistFileNames()
		{
			ItemSpec	spec = ItemSpec.getSpecFromId( HERB_ITEM_ID );
			string		ret = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( spec );
			string[]	fileNames = { ret };

			return new ArrayList( fileNames );
		}

		public static ItemSpec getHerbItemSpec()
		{
			return ( ItemSpec.getSpecFromId( HERB_ITEM_ID ) );
		}

		public void release()
		{
			if( _herbHealDirect != null )
			{
				_herbHealDirect.release();
				_herbHealDirect = null;
			}
			if( _itemThrowDirect != null )
			{
				_itemThrowDirect.release();
				_itemThrowDirect = null;
			}
			if( _cameraDirect != null )
			{
				_cameraDirect.release();
				_cameraDirect = null;
			}
			if( _charaWnd != null )
			{
				_charaWnd.release();
				_charaWnd = null;
			}
			if( _hpAlmostAlgo != null )
			{
				_hpAlmostAlgo.release();
				_hpAlmostAlgo = null;
			}
			if( _stage != null && _stage.parent != null )
			{
				_stage.parent.removeChild( _stage );
			}
		}

		/// <summary>
		/// The helpers run every frame whatever the phase; then the current phase's control action,
		/// if any, decides whether to move on.
		/// </summary>
		public void control()
		{
			_charaWnd.control();
			_cameraDirect.control();
			_itemThrowDirect.control();
			_herbHealDirect.control();

			if( _controls[_step] != null )
			{
				_controls[_step]();
			}
		}

		/// <summary>
		/// The context is stored for the later phases. The simulation runs before the herb count is
		/// checked. No herbs gives the "not available" message; m_bMax keeps the default message;
		/// m_bMaxAlmost gives message 478; a positive numAlmost starts the camera phase with no
		/// message. In every other case the window closes and then calls _cbEnd.
		/// </summary>
		public bool doHpAlmost( ArrayList targetBattleMonsters, CreatureManager creatureManager, BattleParam battleParam, EffectManager effectManager )
		{
			// ダイレクト中は処理しない
			if( battleParam.m_bgManager.m_bDirect )
			{
				return false;
			}
			// 各ステップで必要な変数を受け取り
			if( _hpAlmostAlgo == null )
			{
				_hpAlmostAlgo = new HpAlmostAlgorithm();
			}
			_targetBattleMonsters = targetBattleMonsters;
			_creatureManager = creatureManager;
			_battleParam = battleParam;
			_effectManager = effectManager;
			_cameraDirect.m_bgManager = _battleParam.m_bgManager;

			// やくそうの個数取得
			ItemSpec	herbSpec = ItemSpec.getSpecFromId( HERB_ITEM_ID );
			int	numHerb = ProfileSystem.m_profileUser.getItemNumBySpec( herbSpec );
			string	itemName = ProfileSystem.m_pItemDataManager.getItemNameFromSpec( herbSpec );

			// シミュレーションを行い、効果がある場合のみ実行
			int	numAlmost = _hpAlmostAlgo.simulationHpAlmost( targetBattleMonsters, battleParam.m_paradeRule );

			string	message = MessageManager.getInstance().getMessage( 477 );		// ぜんかいふくだ！
			if( numHerb <= 0 )
			{
				message = Printf.printf( MessageManager.getInstance().getMessage( 473 ), itemName );	// 「%s」がないので使えない！
			}
			else if( _hpAlmostAlgo.m_bMax )
			{
				// 誰も使われないので効果がない
			}
			else if( _hpAlmostAlgo.m_bMaxAlmost )
			{
				// 全員最大値なので効果がない
				message = MessageManager.getInstance().getMessage( 478 );			// ぜんかいふくのひつようはありません！
			}
			else if( 0 < numAlmost )
			{
				// The mission clear request is sent only while mission 2 is not yet cleared.
				if( ProfileSystem.getInstance().isClearMission( 2 ) == false )
				{
					// 『ぜんかいふく』を1回使う。
					// 誰かの体力を減らして効果確認
					NetMediator.getInstance().request( new NetTaskMissionClear( null, 2 ) );
				}

				// 成功なので使用開始
				_setPhase( _PHASE_CAMERA_MOVE );
				return true;
			}

			// 失敗メッセージを出して終了
			_charaWnd.setMessage( new ArrayList( new string[]{ message } ), 2, _cbCharaWnd );
			return true;
		}

		/// <summary>
		/// Closes the window with no callback and does not call _cbEnd, so the owner gets no false
		/// notification from this path.
		/// </summary>
		public void forceCancel()
		{
			if( _herbHealDirect != null )
			{
				_herbHealDirect.forceCancel();
			}
			if( _itemThrowDirect != null )
			{
				_itemThrowDirect.forceCancel();
			}
			if( _cameraDirect != null )
			{
				_cameraDirect.resetMoveCamera();
			}
			if( _charaWnd != null )
			{
				_charaWnd.close( null );
			}
			if( _bChangedInputEnable )
			{
				InputManager.getInstance().inputEnable( true, 0 );		// キー入力有効にする
			}
			_bChangedInputEnable = false;
			_setPhase( _PHASE_IDLE );
		}

		/// <summary>
		/// True whenever the phase is anything other than idle.
		/// </summary>
		public bool isExec()
		{
			return( ( _step != _PHASE_IDLE ) ? true : false );
		}

		/// <summary>
		/// Setting the current phase again does nothing. The entry action runs right away and may
		/// change the phase again: with no carriage, entering the camera phase moves straight on to
		/// the item phase.
		/// </summary>
		private	void		_setPhase( int step )
		{
			if( _step == step )
			{
				return;
			}

			_step = step;

			if( _steps[step] != null )
			{
				_steps[step]();
			}
		}

		// キャラウインドウ後処理
		private	void		_cbCharaWnd( CharaWnd wnd )
		{
			_charaWnd.close( ( CharaWnd closedWnd ) => { _cbEndCharaWnd(); } );
		}
		private	void		_cbEndCharaWnd()
		{
			_cbEnd();
		}

		// 使うアイテムのアニメ演出
		private	void		_stepCameraMove()
		{
			InputManager.getInstance().inputEnable( false, 0 );		// キー入力無効にする
			_bChangedInputEnable = true;

			CreatureCarriage	carriage = _creatureManager.getCarriage();
			// 馬車がなければすぐに走らない
			if( carriage != null )
			{
				_cameraDirect.startMoveCamera( _USE_ITEM_CAMERA_OFS, _battleParam.m_bgManager.m_scale );
			}
			else
			{
				_setPhase( _PHASE_USE_ITEM );
			}
		}
		private	void		_controlCameraMove()
		{
			float	offset = _battleParam.m_bgManager.m_offset;
			if( offset <= _USE_ITEM_CAMERA_OFS_MARGIN )
			{
				_setPhase( _PHASE_USE_ITEM );
			}
		}

		// 使うアイテムのアニメ演出
		protected void _stepUseItem()
		{
			_itemThrowDirect.doThrow( _creatureManager, _battleParam, _effectManager, _stage );
		}
		/// <summary>
		/// Waits until the throw is finished, either by frame count or by the end of the carriage
		/// motion.
		/// </summary>
		protected	void	_controlUseItem()
		{
			if( _itemThrowDirect.m_bEnd )
			{
				_setPhase( _PHASE_ITEM_HEAL );
			}
		}

		protected void _stepHeal()
		{
			_herbHealDirect.doHeal( _hpAlmostAlgo, _targetBattleMonsters, _battleParam, _effectManager, _stage );
		}
		/// <summary>
		/// The phase is reset to idle before _cbEnd runs, so isExec is already false when the owner
		/// is notified.
		/// </summary>
		protected	void	_controlHeal()
		{
			// 終了
			if( _herbHealDirect.m_bEnd )
			{
				InputManager.getInstance().inputEnable( true, 0 );		// キー入力有効にする
				_bChangedInputEnable = false;
				_setPhase( _PHASE_IDLE );
				_cameraDirect.resetMoveCamera();
				_cbEnd();
			}
		}
	}

	/// <summary>
	/// Takes over the background camera by setting m_bDirect while it pans. doHpAlmost refuses to
	/// start while that flag is set.
	/// </summary>
	private class CameraDirect
	{
		private BGManager	_bgManager;
		private bool		_bDirectCamera;
		private	float		_cameraOffset;
		private	float		_cameraScale;

		public CameraDirect()
		{
		}
		/// <summary>
		/// Clears m_bDirect if it is still set, so the background is not left under this object's
		/// control.
		/// </summary>
		public void release()
		{
			if( _bgManager != null && _bgManager.m_bDirect )
			{
				_bgManager.m_bDirect = false;
			}
			_bgManager = null;
		}

		/// <summary>
		/// Each frame, offset and scale move part of the way toward their targets through
		/// getDeceleration2N, and then both are written back together.
		/// </summary>
		public void control()
		{
			if( _bDirectCamera == false )
			{
				return;
			}

			float	offset = _bgManager.m_offset;
			float	scale = _bgManager.m_scale;

			offset = Interpolate.getDeceleration2N( offset, _cameraOffset, 0.5f, 0.2f, 64f );
			scale = Interpolate.getDeceleration2N( scale, _cameraScale, 0.5f, 0.01f, 0.1f );

			_bgManager.setScaleAndOffset( scale, offset );
		}

		/// <summary>
		/// Needs m_bgManager to be set first; doHpAlmost does this before any phase starts.
		/// </summary>
		public void startMoveCamera( float offset, float scale )
		{
			_bgManager.m_bDirect = true;
			_bDirectCamera = true;
			_cameraOffset = offset;
			_cameraScale = scale;
			_bgManager.setupAccelOffset( 24f );
		}

		/// <summary>
		/// Does nothing if no pan is running; otherwise it hands the camera back and sets the same
		/// offset acceleration as at the start.
		/// </summary>
		public void resetMoveCamera()
		{
			if( _bDirectCamera == false )
			{
				return;
			}
			_bDirectCamera = false;
			_bgManager.m_bDirect = false;
			_bgManager.setupAccelOffset( 24f );
		}

		public BGManager	m_bgManager
		{
			set
			{
				_bgManager = value;
			}
		}
	};

	/// <summary>
	/// Herb throw animation. With a carriage, the carriage avatar's "item" motion carries the icon;
	/// without one, the icon flies in an arc over a fixed number of frames.
	/// </summary>
	private class HerbThrowDirect
	{
		private const float	_THROW_ITEM_START_X		= -200f;		// 投げるアイテムの初期X位置
		private const float	_THROW_ITEM_END_X		= 512f;			// 投げるアイテムの着地X位置
		private const float	_THROW_ITEM_Y			= 288f;			// 投げるアイテムのY位置
		private const float	_THROW_ITEM_START_ROT	= -45f;			// 投げるアイテムの初期回転角度
		private const float	_THROW_ITEM_END_ROT		= 45f;			// 投げるアイテムの回転角度
		private const float	_THROW_ITEM_SCALE		= 1f;			// 投げるアイテムのサイズ
		private const float	_THROW_ITEM_HEIGHT		= 100f;			// 投げるアイテムの山なりの高さ
		private const int	_THROW_ITEM_FRAME		= 30;			// 投げるアイテムのフレーム数

		private	CreatureManager						_creatureManager;
		private BattleParam							_battleParam;
		private EffectManager						_effectManager;
		private	CreatureCarriage					_carriage;
		private	ItemIcon							_itemIcon;
		private	pumpkin.display.DisplayObjectContainer	_paret;
		private bool								_bExec;
		private	int									_animFrame;

		public HerbThrowDirect()
		{
		}

		public void release()
		{
			if( _itemIcon != null )
			{
				if( _itemIcon.parent != null )
				{
					_itemIcon.parent.removeChild( _itemIcon );
				}
				_itemIcon.Release();
				_itemIcon = null;
			}
			_creatureManager = null;
			_battleParam = null;
			_effectManager = null;
			_carriage = null;
			_paret = null;
		}

		/// <summary>
		/// Both modes finish the same way: the icon's global position is taken, the icon is removed
		/// and a smoke effect is placed at that point. In frame mode the throw ends when _animFrame
		/// reaches 30.
		/// </summary>
		public void control()
		{
			if( _bExec == false )
			{
				return;
			}

			bool	bOneShot = false;
			AsPoint	pt = null;
			if( _carriage != null )
			{
				// 演出が終わったら終了
				if( _carriage.isAvaterMotionStop() )
				{
					// モーションが終わったら、自動処理でIdleに戻す
					_carriage.m_bAvaterAutoMotionReturn = true;
					bOneShot = true;
					pt = new AsPoint( _itemIcon.localToGlobal( new AsPoint().v ) );
					_itemIcon.parent.removeChild( _itemIcon );
					_bExec = false;
				}
			}
			else
			{
				_animFrame++;
				// scrollPos is added each frame so that the arc follows the scrolled background.
				_itemIcon.x = Interpolate.GetF( 0, _THROW_ITEM_FRAME, _THROW_ITEM_START_X, _THROW_ITEM_END_X, 0f, _animFrame ) + _battleParam.m_bgInfo.m_scrollPos;
				_itemIcon.y = Interpolate.GetF( 0, _THROW_ITEM_FRAME, _THROW_ITEM_Y, _THROW_ITEM_Y, -_THROW_ITEM_HEIGHT, _animFrame );
				_itemIcon.rotation = Interpolate.GetF( 0, _THROW_ITEM_FRAME, _THROW_ITEM_START_ROT, _THROW_ITEM_END_ROT, 0f, _animFrame );
				if( _THROW_ITEM_FRAME <= _animFrame )
				{
					bOneShot = true;
					pt = new AsPoint( _itemIcon.localToGlobal( new AsPoint().v ) );
					_itemIcon.parent.removeChild( _itemIcon );
					_bExec = false;
				}
			}

			if( bOneShot )
			{
				EffectOneShot	smoke = new EffectOneShot( "SmokeMc", "Carriage/carriage_avatar.swf", _paret, pt, false, 0 );
				_effectManager.addEffect( smoke );
			}
		}

		/// <summary>
		/// The icon is created once and then reused for later throws.
		/// </summary>
		public void doThrow( CreatureManager creatureManager, BattleParam battleParam, EffectManager effectManager, pumpkin.display.DisplayObjectContainer paret )
		{
			_creatureManager = creatureManager;
			_battleParam = battleParam;
			_effectManager = effectManager;
			_carriage = _creatureManager.getCarriage();
			_paret = paret;

			if( _itemIcon == null )
			{
				_itemIcon = new ItemIcon( HpAlmostDirect.getHerbItemSpec(), 0 );
			}
			// 馬車がいればその人の動きにまかせる。
			if( _carriage != null )
			{
				_carriage.avaterMotion( "item", _itemIcon );
				// Automatic return to idle is held off until control() sees that the motion has
				// stopped.
				_carriage.m_bAvaterAutoMotionReturn = false;
			}
			else
			{
				_paret.addChild( _itemIcon );
				_itemIcon.x = _THROW_ITEM_START_X + _battleParam.m_bgInfo.m_scrollPos;
				_itemIcon.y = _THROW_ITEM_Y;
				_itemIcon.rotation = _THROW_ITEM_START_ROT;
				_itemIcon.scaleX = _itemIcon.scaleY = _THROW_ITEM_SCALE;
				_animFrame = 0;
			}
			_bExec = true;
		}

		public void forceCancel()
		{
			_bExec = false;
		}

		/// <summary>
		/// True whenever no throw is running, including before the first throw.
		/// </summary>
		public bool m_bEnd
		{
			get
			{
				return( ( _bExec == false ) ? true : false );
			}
		}
	}

	/// <summary>
	/// Heal step. doHeal applies all of the healing at once and then counts _animFrame down from
	/// 15.
	/// </summary>
	private class HerbHealDirect
	{
		protected	const int	_HEAL_FRAME		= 15;

		private bool		_bExec;
		private	int			_animFrame;

		public HerbHealDirect()
		{
		}

		public void release()
		{
		}

		public void control()
		{
			_animFrame--;
		}

		/// <summary>
		/// Herb counts per target come from the simulation, keyed by target index. Example: with
		/// counts {0:2, 1:0, 2:1} and m_numUseHerb 3, targets 0 and 2 get healed and an inventory
		/// of 5 becomes 2.
		/// </summary>
		public void doHeal( HpAlmostAlgorithm hpAlmostAlgo, ArrayList targetBattleMonsters, BattleParam battleParam, EffectManager effectManager, pumpkin.display.DisplayObjectContainer parent )
		{
			// アイテムを使い、ステータスを回復させる
			Dictionary< int, int >	numUseHerbWork = hpAlmostAlgo.m_numUseHerbDic;
			int	numUseHerb = hpAlmostAlgo.m_numUseHerb;
			for( int i = 0; i < targetBattleMonsters.Count; i++ )
			{
				// The dictionary needs a key for every target index; a missing key throws.
				if( numUseHerbWork[i] <= 0 )
				{
					continue;
				}
				BattleMonster	target = targetBattleMonsters[i] as BattleMonster;
				// A target that cannot use the item is skipped, but the inventory is still reduced
				// by the full m_numUseHerb.
				if( target.bCanUseItem( HpAlmostDirect.getHerbItemSpec().m_category, HpAlmostDirect.getHerbItemSpec().m_id ) )
				{
					ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( HpAlmostDirect.getHerbItemSpec() ).useItem( target, numUseHerbWork[i], target.m_mcMons.m_sprFront, target.m_effectManager, battleParam.m_paradeRule );
				}
			}
			// 使用記録
			if( 0 < hpAlmostAlgo.m_numUseHerb )
			{
				battleParam.m_resultParam.addUseItem( HpAlmostDirect.getHerbItemSpec().m_category, HpAlmostDirect.getHerbItemSpec().m_id, numUseHerb );
				int	numNow = ProfileSystem.m_profileUser.getItemNumBySpec( HpAlmostDirect.getHerbItemSpec() );
				ProfileSystem.m_profileUser.setItemNum( HpAlmostDirect.getHerbItemSpec().m_category, HpAlmostDirect.getHerbItemSpec().m_id, numNow - numUseHerb );
			}

			AsSoundManager.getInstance().playSe( 38, 1f, 2, 0 );

			_animFrame = _HEAL_FRAME;
		}

		public void forceCancel()
		{
			_bExec = false;
		}

		public bool m_bEnd
		{
			get
			{
				return( ( _bExec == false ) ? true : false );
			}
		}
	}
};
