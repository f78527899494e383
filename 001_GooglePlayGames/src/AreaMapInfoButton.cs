/*
 * Info button on the area map, built from the InfoButtonMc resource. The BtnMc child is stopped on
 * the given type label. A click calls the supplied callback. enable registers the button with
 * ButtonManager or removes it. The constructor starts disabled and hidden, then moves to the wait
 * phase, which adds the clip to the UI layer and plays "in". control is meant to run every frame:
 * it dispatches on the phase and removes the clip once its label reaches "end" while displayed.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapInfoButton : EventDispatcherEx
{
	protected const int	PHASE_NONE	= 0;
	protected const int	PHASE_WAIT	= 1;
	protected const int	PHASE_MENU	= 2;
	protected const int	PHASE_INFO	= 3;
	protected const int	PHASE_START	= 4;
	protected const int	PHASE_LOAD	= 5;

	protected const float	POS_X		= 8;
	protected const float	POS_Y		= 450;
	protected const float	SIZE_Y		= 58;
	//-----プロパティ
	protected int _phase;

	protected MovieClip _baseMc;
	protected MovieClip _decideMc;
	protected PriorityAreaMap _priority;
	protected ButtonWithPriority _button;
	protected AreaCharWnd _charWnd;
	protected bool	_bDisp;
	protected ZnCallback.DefaultCallback _cbClick;
	protected ArrayList _aRegistFileName;
	protected bool	_bVisible;

	//-----コントローラ
	public AreaMapInfoButton( PriorityAreaMap priority, AreaCharWnd charWnd, ArrayList aRegistFileName, ZnCallback.DefaultCallback cbClick , string type)
	{
		_priority = priority;
		_cbClick  = cbClick;
		_charWnd = charWnd;

		_aRegistFileName = aRegistFileName;

		// The fifth entry of aRegistFileName names the resource file, so the list needs at least
		// five entries and that entry must be a string.
		_baseMc = ResourceManager.getInstance().createResource( "InfoButtonMc", aRegistFileName[4] as string );

		// type : さっとマップ、くわしくみる
		ZnUtils.StopLabel( _baseMc.getChildByName( "BtnMc" ), type );

		_decideMc = _baseMc.getChildByTree("BtnMc.decideBtn") as MovieClip;

		// Clicks on decideBtn arrive at _cbClickInfo, which calls the caller's callback with no
		// arguments.
		_button = new ButtonWithPriority( _decideMc, 0, _cbClickInfo, null, null );

		// enable(false) also removes the button from ButtonManager. It stays unregistered until
		// enable(true) is called.
		enable( false );	//上位IFが表示するまでは、Disable状態にしておく
		_bDisp = false;
		//--<座標設定
		_bVisible = true;
		visible( false );

		// Index 0 puts the clip at x 8, y 450. Since _phase starts at PHASE_NONE, the following
		// step to PHASE_WAIT does run _stepWait.
		setPosition( 0 );
		//---->


		_step( PHASE_WAIT );
	}

	//！解放
	public override void release()
	{
		//--<舞台から削除
		if( _baseMc.parent != null )
		{
			// Detaches the clip only if it is still on a display list, then lets the base class
			// release the rest.
			_baseMc.parent.removeChild( _baseMc );
		}
		//---->

		base.release();
	}


	//==========================
	//=
	//= 外部用IF
	//=
	//==========================
	//--<状態制御
	public void enable( bool bEnable ) {
		// The button is enabled on itself and then registered with ButtonManager at priority 0, or
		// unregistered, to keep both in step.
		_button.enable( bEnable );
		if( bEnable == true ) {
			ButtonManager.getInstance().addButton( _button, 0, false );
		} else {
			ButtonManager.getInstance().delButton( _button );
		}
	}
	public void visible( bool bVisible )
	{
		// Also records the flag in _bVisible. Nothing here reads that flag back.
		_button.visible( bVisible );
		_bVisible = bVisible;
	}
	public void setPosition( int idxNum )
	{
		_baseMc.x = POS_X;
		// Each index moves the button up by 58. For example, index 2 gives 450 - 2*58 = 334.
		_baseMc.y = POS_Y - idxNum*SIZE_Y;
	}
	//--->

	//--<データ取得
	public bool isEnable()
	{
		bool bEnable = true;

		return bEnable;
	}

	//--<終了判定
	public bool isEnd()
	{
		// True while in PHASE_WAIT, which includes right after construction.
		return (_phase==PHASE_WAIT );
	}
	//--->

	//==========================
	//=
	//= 内部コールバック
	//=
	//==========================
	protected void _cbClickInfo( ButtonBase button, AsPoint pt )
	{
		_cbClick();
	}


	//==========================
	//=
	//= 制御
	//=
	//==========================
	//- step制御
	protected void _step( int phase )
	{
		// Entering the phase it is already in is ignored, so a step handler runs once per change.
		if( _phase != phase ) {
			_phase = phase;
			switch( phase ) {
				case PHASE_WAIT:_stepWait();  break;
				case PHASE_MENU:_stepMenu();  break;
				case PHASE_INFO:_stepInfo();  break;
				case PHASE_START:_stepStart(); break;
				case PHASE_LOAD:_stepLoad();  break;
			}
		}
	}

	public void control()
	{
		switch( _phase )
		{
			case PHASE_WAIT:	_controlWait();	break;
			case PHASE_MENU:	_controlMenu();	break;
			case PHASE_START:	_controlStart();	break;
			case PHASE_INFO:	_controlInfo(); break;
			case PHASE_LOAD:	_controlLoad();	break;
		}

		//--<自動削除処理
		if( _bDisp == true && _baseMc.parent != null )
		{
			// Removal needs both _bDisp being true and the clip having a parent, and it clears
			// _bDisp so it happens once per display.
			if( AScomp.currentFrameLabel( _baseMc ) == "end")
			{
				_baseMc.parent.removeChild( _baseMc );
				_bDisp = false;
			}
		}
		//--->
	}

	protected void _stepWait()
	{
		// Enables the button object itself but does not register it with ButtonManager; only
		// enable(true) does that.
		_button.enable( true );

		//表示されていない状態
		_priority.getPriorityMc( PriorityAreaMap.PRIO_UI ).addChild( _baseMc );

		ZnUtils.playLabel( _baseMc, "in" );
	}
	protected void _controlWait()
	{}

	//- メニューが開くまで
	protected void _stepMenu()
	{
	}
	protected void _controlMenu()
	{}

	protected void _stepStart()
	{}
	protected void _controlStart()
	{}

	protected void _stepInfo()
	{
	}
	protected void _controlInfo()
	{}

	//- 終了
	protected void _stepLoad()
	{
	}
	protected void _controlLoad()
	{}
}
