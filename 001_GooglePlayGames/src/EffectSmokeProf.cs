/*
 * Drives a smoke clip over a MonsterIcon through the phases none, init, smoke and end. The
 * constructor goes straight to init, which creates the hidden "wrap_front" clip at the icon's
 * position and makes the icon visible. start switches to smoke, which shows the clip, plays label
 * 1 and plays sound 80. In the smoke phase, each control call hides the icon once the clip reaches
 * "damage". It moves to end at "end", which m_bEnd reports. The two static lists name the SWF and
 * the sound this class uses.
 */
using System.Collections;

using pumpkin.display;

/*
	キャプチャーによるモンスターの霧化エフェクト（制御クラス）
 
*/
public class EffectSmokeProf
{
	private const int	_PHASE_NONE 	= 0;
	private const int	_PHASE_INIT 	= 1;
	private const int	_PHASE_SMOKE 	= 2;
	private const int	_PHASE_END 		= 3;
	
	private int					_phase;

	private DisplayObjectContainer	_parent;
	private MonsterIcon			_mons;
	private MovieClip			_smoke;


	public EffectSmokeProf( DisplayObjectContainer parent, MonsterIcon mons )
	{
		_parent			= parent;
		_mons			= mons;
		_smoke			= null;
		_phase			= _PHASE_NONE;
		
		_setPhase( _PHASE_INIT );
	}


	public static ArrayList getRegistFileNameArray()
	{
		var	array	= new ArrayList( new string[] {
			"Skill/Skill_mosyasu.swf",
		});
		
		return array;
	}
	

	public static ArrayList getRegistSeFileNameArray()
	{
		var	array	= new ArrayList( new int[] {
			80,	//	SE
		});

		return array;
	}
	

	public void release()
	{
		if ((_smoke != null) && (_smoke.parent != null)) {
			_smoke.parent.removeChild(_smoke);
		}
		_smoke	= null;
	}



	public void start()
	{
		_setPhase( _PHASE_SMOKE );
	}


	void _setPhase( int phase )
	{
		// Setting the current phase again does nothing, so a second start call does not replay the
		// clip or the sound.
		if (_phase != phase) {
			_phase	= phase;
			
			switch (_phase) {
				case _PHASE_INIT:		_changeInit() ;			break;
				case _PHASE_SMOKE:		_changeSmoke() ;		break;
			}
		}
	}

	//##########
	//●外部に公開するｍメソッド
	//##########
	public void control()
	{
		switch (_phase) {
			case _PHASE_SMOKE:	_controlSmoke();break;
		}
	}


	public bool	m_bEnd
	{	get { return (_phase == _PHASE_END); }
	}


	void _changeInit()
	{
		// The clip is taken from the first entry of getRegistFileNameArray, so the path is kept in
		// one place.
		_smoke							= ResourceManager.getInstance().createResource( "wrap_front", (string)getRegistFileNameArray()[0] );
		_smoke.x						= _mons.m_posX;
		_smoke.y						= _mons.m_posY;
		
		// The clip uses the icon's feet scale reduced to 0.35 of it.
		_smoke.scaleX	= _smoke.scaleY	= _mons.calcBottomPosScale(null).scale * 0.35f;
		
		_smoke.visible					= false;
		
		
		_parent.addChild( _smoke );
		
		_mons.m_bVisible				= true;
		_mons.m_shadowLayer				= null;
	}


	void _changeSmoke()
	{
		_smoke.visible		= true;
		ZnUtils.playLabel(_smoke, 1);		// 「待機」はループ
		
		AsSoundManager.getInstance().playSe(80, 1.0f, 2, 0);
	}
	

	void _controlSmoke()
	{
		if (AScomp.currentFrameLabel(_smoke) == "damage") {
			_mons.m_bVisible	= false;
		}
		else if (AScomp.currentFrameLabel(_smoke) == "end") {
			_setPhase( _PHASE_END );
		}
	}
}
