/*
 * Plays an item-get popup for one item as a step machine driven by the caller. start() takes an
 * existing box clip and icon: the box flies from its screen position to the popup's item slot
 * (MOVE), plays its open animation (OPEN), then the name and explanation panel plays (DISP).
 * startItemShow() has no box; it loads the item's icon file (LOAD), then builds the panel and icon
 * and goes to DISP. _step sets _phase and runs that step's setup once, and Control(), called every
 * frame, runs its per-frame handler and returns false once EXIT is reached. The close button sends
 * the box path to OUT and the no-box path to OUT2; both wait for the panel's "_end" label before
 * EXIT.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;

public class BattleResultTreasure : MovieClip
{
	public const int STEP_WAIT	= 0;
	public const int STEP_MOVE	= 1;
	public const int STEP_OPEN	= 2;
	public const int STEP_DISP	= 3;
	public const int STEP_OUT	= 4;
	public const int STEP_OUT2	= 5;
	public const int STEP_LOAD	= 6;
	public const int STEP_EXIT	= 7;
	/// <summary>
	/// STEP_EXEC has no case in _step or Control, so after DISP the popup idles, with Control
	/// returning true, until the close button is pressed.
	/// </summary>
	public const int STEP_EXEC	= 8;
	private const int ICON_SIZE = 160;

	/// <summary>
	/// Durations in the units that ASutil.GetProgressFrame adds each frame: how long the box move
	/// takes and the shortest wait in OUT.
	/// </summary>
	private static readonly int MOVE_FRAME_IN	= ASutil.Calc15FrameRateTo(15);
	private static readonly int MOVE_FRAME_OUT	= ASutil.Calc15FrameRateTo(8);

	/// <summary>
	/// Builds a new list on each call, so startItemShow can append to its copy; element 0 is the
	/// popup file passed to createResource.
	/// </summary>
	public static ArrayList getRegistFileNameArray() {
		ArrayList arFileName = new ArrayList(new string[] {
			"main/UI_ItemGet.swf",
			string.Format("%seid%{0}", 124),
		});
		return arFileName;
	}

	//--------------------------------------------------------------------------
	public BattleResultTreasure()
	{
	}

	/// <summary>
	/// Needs a non-null mcBox, since _stepMove reads its position and reparents it. The lucky icon
	/// is stopped at "end" and the sparkle hidden, so neither shows until DISP asks for them.
	/// </summary>
	public void start( MovieClip mcBox, ItemIcon itemIcon, ProfileItemData profile, int effectType )
	{
		_chestMc = ResourceManager.getInstance().createResource( "ItemGetMc", (string)getRegistFileNameArray()[0] );
		this.addChild(_chestMc);

		_mcBox = mcBox;

		_itemIcon = itemIcon;
		_profile = profile;
		_effectType = effectType;

		TextControl.setText(_chestMc.getChildByTree("baseMc.NameMc.TextDt"), _profile.m_name);
		TextControl.setText(_chestMc.getChildByTree("baseMc.explainWindow.explainText.TextDt"), _profile.m_explanation);

		ZnUtils.StopLabel( _chestMc.getChildByTree("baseMc.luckyIconMc"), "end" );
		_chestMc.getChildByTree("baseMc.kiraMc").visible = false;

		_bItemShow = false;
		_bPlayedEffect = false;

		// _phase starts at 0 (STEP_WAIT), so this call always runs _stepMove.
		_step( STEP_MOVE );
	}

	/// <summary>
	/// Clears _mcBox, which makes skipStep and the close button take the no-box paths; the panel
	/// itself is created later in _controlLoad, after loading finishes.
	/// </summary>
	public void startItemShow( ItemSpec itemSpec )
	{
		_itemSpec = itemSpec;

		var fileNames = getRegistFileNameArray();
		fileNames.Add( 
			ProfileSystem.m_pItemDataManager.getFileNameFromSpec(_itemSpec, ItemDataManager.ICON_TYPE.NO_BACKGROUND, true) );
		ResourceManager.getInstance().loadArray( fileNames );

		_mcBox = null;

		_profile = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( _itemSpec );

		_bItemShow = true;

		this._step(STEP_LOAD);
	}

	/// <summary>
	/// Called by the caller to hurry the popup; returns false only in steps it does not handle
	/// (WAIT, LOAD, EXEC, EXIT).
	/// </summary>
	public bool skipStep()
	{
		switch( _phase )
		{
			// Runs the DISP setup directly, puts the panel at its "_wait" state, hides the box,
			// removes the close button and sets EXIT without _step, so Control returns false on
			// its next call.
			case STEP_MOVE:
			case STEP_OPEN:
			case STEP_DISP:
				_stepDisp();
				ZnUtils.StopLabel(_chestMc, "_wait");
				if( _mcBox != null ) {
					_mcBox.visible = false;
				}
				_stepExit();
				_phase = STEP_EXIT;
				break;
			// Moves the icon to its target slot position and ends.
			case STEP_OUT:
				_itemIcon.x = _nextPt.x;
				_itemIcon.y = _nextPt.y;
				_step(STEP_EXIT);
				break;
			case STEP_OUT2:
				break;
			default:
			return false;
		}
		return true;
	}

	//--------------------------------------------------------------------------
	public void _step(int sStep)
	{
		// Calling again with the current step does nothing, so setup runs once per change.
		if(_phase == sStep) return;
		_phase = sStep;
		switch(_phase){
			case STEP_WAIT:	_stepWait();	break;
			case STEP_MOVE:	_stepMove();	break;
			case STEP_OPEN:	_stepOpen();	break;
			case STEP_DISP:	_stepDisp();	break;
			case STEP_LOAD:	_stepLoad();	break;
			case STEP_OUT:	_stepOut();		break;
			case STEP_OUT2:	_stepOut2();	break;
			case STEP_EXIT:	_stepExit();	break;
		}
	}
	private int _phase;

	private MovieClip _chestMc;
	private MovieClip _mcBox;
	private ItemIcon _itemIcon;
	private int _effectType;
	private AsPoint _prevPt;
	private AsPoint _nextPt;
	private float _prevScale;
	private int _countWait;
	private ButtonBase _buttonExit;
	private ProfileItemData _profile;
	private ItemSpec _itemSpec;
	public bool Control()
	{
		// Each case dispatches that step's per-frame handler; only EXIT returns false.
		switch(_phase) {
			case STEP_WAIT:	_controlWait();		break;
			case STEP_MOVE:	_controlMove();		break;
			case STEP_OPEN:	_controlOpen();		break;
			case STEP_DISP:	_controlDisp();		break;
			case STEP_LOAD:	_controlLoad();		break;
			case STEP_OUT:	_controlOut();		break;
			case STEP_OUT2:	_controlOut2();		break;
			case STEP_EXIT	:return false;
		}
		return true;
	}
	public void _stepWait()
	{
	}
	public void _controlWait()
	{
	}
	public void _stepMove()
	{
		// スタート位置
		_prevPt = new AsPoint(_mcBox.localToGlobal());
		this.addChild(_mcBox);
		_mcBox.x = _prevPt.x;
		_mcBox.y = _prevPt.y;
		this.addChild(_chestMc);
		(_chestMc.getChildByTree("baseMc.ItemPos") as DisplayObjectContainer ).addChild(_itemIcon);
		_itemIcon.setIconSize(ICON_SIZE);
		_itemIcon.visible = true;
		_itemIcon.y = 0;

		// 目標位置
		_nextPt = new AsPoint(_chestMc.getChildByTree("baseMc.ItemPos").localToGlobal());
		_prevScale = _mcBox.scaleX;
		_countWait = 0;
	}
	public void _controlMove()
	{
		_countWait += ASutil.GetProgressFrame();

		// The box's x, y and scale move from the recorded start to the slot and to 1 over
		// MOVE_FRAME_IN counted frames; the fifth argument is a quarter of each distance.
		_mcBox.x = Interpolate.GetF(0, MOVE_FRAME_IN, _prevPt.x, _nextPt.x, (_nextPt.x - _prevPt.x) / 4, _countWait);
		_mcBox.y = Interpolate.GetF(0, MOVE_FRAME_IN, _prevPt.y, _nextPt.y, (_nextPt.y - _prevPt.y) / 4, _countWait);
		_mcBox.scaleY = _mcBox.scaleX = Interpolate.GetF(0, MOVE_FRAME_IN, _prevScale, 1, (1f - _prevScale) / 4, _countWait);

		// ">=" lets the count overshoot, since one call can add more than one frame.
		if( MOVE_FRAME_IN <= _countWait ) {
			_step(STEP_OPEN);
		}
	}
	public void _stepOpen()
	{
		ZnUtils.playLabel(_mcBox, "_in");
	}
	public void _controlOpen()
	{
		if (AScomp.currentFrameLabel(_mcBox) == "se")
		{
			AsSoundManager.getInstance().playSe(25, 1.0f, 2, 0);
		}

		// The box's open animation signals completion by reaching the "_stop" label.
		if(AScomp.currentFrameLabel(_mcBox) == "_stop") {
			_step(STEP_DISP);
		}
	}
	public void _stepDisp()
	{
		ZnUtils.playLabel(_chestMc, "_start");

		// An effectType of 1 shows the sparkle and, in _controlDisp, the lucky icon and its sound.
		if(_effectType == 1)
		{
			_chestMc.getChildByTree("baseMc.kiraMc").visible = true;
		}

		// The button is created disabled; _controlDisp enables it once the panel reaches "_wait".
		_buttonExit = new ButtonBase( _chestMc.getChildByTree("baseMc.closeButton"), _cbExit );
		ButtonManager.getInstance().addButton( _buttonExit, 0, false );
		_buttonExit.enable(false);
		TextControl.setIdText(_chestMc.getChildByTree("baseMc.closeButton.TextMc.TextDt"), 10);

		if (_bItemShow)
		{
			AsSoundManager.getInstance().playMe(3);
		}
	}
	public void _controlDisp()
	{
		if( AScomp.currentFrameLabel(_chestMc) == "_wait" ) {
			// This branch runs every frame while the label stays "_wait"; the flag keeps the lucky
			// sound and animation to a single play.
			if (!_bPlayedEffect)
			{
				if (_effectType == 1)
				{
					AsSoundManager.getInstance().playSe(124, 1.0f, 2, 0);

					ZnUtils.playLabel(_chestMc.getChildByTree("baseMc.luckyIconMc"), "in");
				}

				_bPlayedEffect = true;
			}

			// In the item-show path the button stays disabled until the music started in _stepDisp
			// stops.
			if (_bItemShow && AsSoundManager.getInstance().isPlayMe())
			{
				return;
			}

			_buttonExit.enable(true);
			_step(STEP_EXEC);
		}
	}
	public void _stepOut()
	{
		_mcBox.visible = false;
		ZnUtils.playLabel(_chestMc, "_out");
		_countWait = 0;
	}
	public void _controlOut()
	{
		_countWait += ASutil.GetProgressFrame();
		// Leaves only after both at least MOVE_FRAME_OUT frames have passed and the panel has
		// reached "_end".
		if(MOVE_FRAME_OUT <= _countWait && AScomp.currentFrameLabel(_chestMc) == "_end") {
			_step(STEP_EXIT);
		}
	}
	public void _stepLoad()
	{
	}
	public void _controlLoad()
	{
		// Polled every frame; until loading is reported done, nothing is built and the popup stays
		// in LOAD.
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			_chestMc = ResourceManager.getInstance().createResource("ItemGetMc", (string)getRegistFileNameArray()[0]);
			this.addChild(_chestMc);

			TextControl.setText(_chestMc.getChildByTree("baseMc.NameMc.TextDt"), _profile.m_name);
			TextControl.setText(_chestMc.getChildByTree("baseMc.explainWindow.explainText.TextDt"), _profile.m_explanation);

			// Unlike start(), the icon is created here from the spec and sits at 0,0 inside the
			// slot.
			_itemIcon = new ItemIcon(_itemSpec, ItemDataManager.ICON_TYPE.NO_BACKGROUND);
			(_chestMc.getChildByTree("baseMc.ItemPos") as DisplayObjectContainer).addChild(_itemIcon);
			_itemIcon.setIconSize(ICON_SIZE);
			_itemIcon.visible = true;
			_itemIcon.x = 0;
			_itemIcon.y = 0;

			this._step(STEP_DISP);
		}
	}
	public void _stepOut2()
	{
		ZnUtils.playLabel(_chestMc, "_out");
		_countWait = 0;
	}
	public void _controlOut2()
	{
		_countWait += ASutil.GetProgressFrame();
		// Unlike _controlOut, this waits only for the "_end" label.
		if(AScomp.currentFrameLabel(_chestMc) == "_end") {
			_step(STEP_EXIT);
		}
	}
	public void _stepExit()
	{
		ButtonManager.getInstance().delButton(_buttonExit, true);
	}
	/// <summary>
	/// Disabling first means a second click cannot start the out step again; a box present means
	/// the start() path.
	/// </summary>
	private void _cbExit( ButtonBase buttonMc, AsPoint pt ) {
		_buttonExit.enable(false);
		if( _mcBox != null ){
			_step(STEP_OUT);
		}else{
			_step(STEP_OUT2);
		}
	}

	private bool _bItemShow;
	private bool _bPlayedEffect;
}
