/*
 * Builds the expedition field from the "BaseMc" symbol, masks its gauge, floor, front and tram
 * layers with "maskMc", and shows only one of the two tram clips. It adds the rare or normal
 * entrance clips, then starts the "in" label. The caller must call control() every frame: it
 * copies the timeline's current label into _label, and the boolean properties and close() read
 * only that cached label. So after a label is requested, the flags still report the old label
 * until the next control() call.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ExpeditionMainField {
	/// <summary>
	/// TYPE_START shows tramStartMc and hides tramEndMc; the constructor treats any other value,
	/// not only TYPE_END, the reverse way.
	/// </summary>
	public const int TYPE_START	= 1;
	public const int TYPE_END	= 2;
	
	/// <summary>
	/// The frame labels that _setLabel jumps to and that control() reads back from the BaseMc
	/// timeline.
	/// </summary>
	private const string _LABEL_STOP		= "stop";
	private const string _LABEL_IN			= "in";
	private const string _LABEL_STAY		= "stay";
	private const string _LABEL_NEXT		= "next";
	private const string _LABEL_STAY_NEXT	= "stay_next";
	private const string _LABEL_OUT			= "out";
	private const string _LABEL_END			= "end";
	
	private MovieClip			_mc					= null;		// 本体MC
	private MovieClip			_mcEntranceFloor	= null;
	private MovieClip			_mcEntranceFront	= null;
	private ExpeditionInfoParam	_expeditionInfo		= null;
	
	/// <summary>
	/// The label last read from the timeline by control(), not the last one requested. It starts
	/// empty, so every flag property is false until the first control() call.
	/// </summary>
	private string _label;			// 現在のラベル

	public ExpeditionMainField( DisplayObjectContainer parent, ExpeditionInfoParam expeditionInfo, int type ) {
		_expeditionInfo	= expeditionInfo;
		_label			= string.Empty;

		_mc = ResourceManager.getInstance().createResource( "BaseMc", "Expedition/UI_Expedition.swf" );
		parent.addChild( _mc );
		(_mc.getChildByName( "gaugeNull" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
		(_mc.getChildByName( "floorNull" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
		
		// Only the tram clip that stays visible gets the mask; the other one is just hidden.
		if ( type == TYPE_START ) {
			(_mc.getChildByName( "tramStartMc" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
			_mc.getChildByName( "tramEndMc" ).visible = false;
		}
		else {
			_mc.getChildByName( "tramStartMc" ).visible = false;
			(_mc.getChildByName( "tramEndMc" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
		}
		// 出入り口	
		switch( _expeditionInfo.m_id ) {
		// ID_RARE and ID_NORMAL load different symbols from the same Entrance.swf.
		case ExpeditionInfoParam.ID_RARE:
			_mcEntranceFloor	= ResourceManager.getInstance().createResource( "entranceRareFloorMc", "Expedition/Entrance.swf" );
			_mcEntranceFront	= ResourceManager.getInstance().createResource( "entranceRareFrontMc", "Expedition/Entrance.swf" );
			break;
		case ExpeditionInfoParam.ID_NORMAL:
			_mcEntranceFloor	= ResourceManager.getInstance().createResource( "entranceNormalFloorMc", "Expedition/Entrance.swf" );
			_mcEntranceFront	= ResourceManager.getInstance().createResource( "entranceNormalFrontMc", "Expedition/Entrance.swf" );
			break;
		}
		(_mc.getChildByName( "floorNull" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
		(_mc.getChildByName( "frontNull" ) as DisplayObjectContainer).setMask( _mc.getChildByName( "maskMc" ) );
		
		(_mc.getChildByName( "floorNull" ) as DisplayObjectContainer).addChild( _mcEntranceFloor );
		(_mc.getChildByName( "frontNull" ) as DisplayObjectContainer).addChild( _mcEntranceFront );
		
		// The timeline is now playing "in", but _label stays empty until control() picks it up.
		_setLabel( _LABEL_IN );
	}
	
	
	
	//////////////////////////////////////////////////
	// 公開メソッド
	//////////////////////////////////////////////////
	public bool	m_bCloseing{
		// True while the timeline is inside the "out" section that close() starts.
		get { return( _label == _LABEL_OUT ); }
	}
	
	public bool	m_bEnd{
		get { return( _label == _LABEL_END ); }
	}
	
	/// <summary>
	/// True once the timeline has reached "stay_next". This same state makes close() jump to "end"
	/// instead of "out".
	/// </summary>
	public bool	m_bHideUI{
		get { return( _label == _LABEL_STAY_NEXT ); }
	}
	
	public bool	m_bStay{
		get { return( _label == _LABEL_STAY ); }
	}

	public MovieClip m_mcBase{
		get{ return( _mc ); }
	}
	
	public MovieClip m_mcStart{
		get{ return( _mc.getChildByName( "tramStartMc" ) as MovieClip ); }
	}

	public MovieClip m_mcEnd{
		get{ return( _mc.getChildByName( "tramEndMc" ) as MovieClip ); }
	}


	//////////////////////////////////////////////////
	// public
	//////////////////////////////////////////////////
	public void release() {
		// Each clip is detached only if it has a parent, then nulled. A second release() finds the
		// fields null and does nothing.
		if( _mcEntranceFloor != null && _mcEntranceFloor.parent != null ) {	_mcEntranceFloor.parent.removeChild( _mcEntranceFloor );	}
		_mcEntranceFloor = null;
		
		if( _mcEntranceFront != null && _mcEntranceFront.parent != null ) {	_mcEntranceFront.parent.removeChild( _mcEntranceFront );	}
		_mcEntranceFront = null;
		
		if( _mc != null && _mc.parent != null ) {	_mc.parent.removeChild( _mc );	}
		_mc = null;
	}

	private void _setLabel( string label ){
		// Only the timeline moves here. _label is synced later by control(), which keeps the flags
		// tied to what is actually showing.
		_mc.gotoAndPlay( label );
	}
	
	public void control() {
		// Fires on any label change, including ones the timeline reaches by playing on by itself,
		// such as "in" running into "stay".
		if( _label != _mc.currentLabel ) {
			string label = _mc.currentLabel;
			
			_label = label;
		}
	}
	
	public void close() {
		// For example, if control() last read "stay", close() plays "out"; if it last read
		// "stay_next", close() skips straight to "end".
		if( _label != _LABEL_STAY_NEXT ) {
			_setLabel( _LABEL_OUT );
		}
		else {
			_setLabel( _LABEL_END );
		}
	}
	
	public void setNextUI() {
		_setLabel( _LABEL_NEXT );
	}

}
