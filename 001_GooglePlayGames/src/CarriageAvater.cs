/*
 * Wraps the carriage avatar movie clip loaded from a SWF resource and drives its animation labels.
 * StepMotion jumps to a motion and can attach an item or fill in command text. endMotion sends the
 * inner avatar clip to its end label, and control, called repeatedly, then sends the base clip to
 * the stored return label, which is walk by default. release detaches and nulls both clips, so no
 * other method can be used afterward.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using Sprite = pumpkin.display.Sprite;

public class CarriageAvater
{
	MovieClip _pBase;
	private bool _bAutoMotionReturn;
	private string _endFrameGotoLabel ;
	private Sprite _sprEffect;

	
	public CarriageAvater(){
		// The resource comes from the first entry of getRegistFileNameArray, so that list and this
		// call must stay in step.
		_pBase = ResourceManager.getInstance().createResource( "AvatarMc", getRegistFileNameArray()[0] as string);
		_endFrameGotoLabel = "walk";
		_bAutoMotionReturn = true;
		
		_sprEffect = new Sprite();
		_pBase.addChild(_sprEffect);
		_sprEffect.x = _pBase.width/2;
	}
	
	public MovieClip m_pBase{ get { return _pBase; } }
	public bool m_bAutoMotionReturn{ set { _bAutoMotionReturn = value;} }
	public Sprite m_sprEffect{ get{return _sprEffect;}}
	
	public static ArrayList getRegistFileNameArray() {
		string[] aFileName ={ "Carriage/carriage_avatar.swf" };
		return new ArrayList( aFileName );
	}
	
	public void release() {
		if (_sprEffect.parent != null) _sprEffect.parent.removeChild(_sprEffect);
		_sprEffect = null;
		
		if( _pBase.parent != null ) _pBase.parent.removeChild( _pBase );
		_pBase = null;
	}
	
	public void control(){
		// Does nothing when auto return is off or the label is empty; otherwise it acts only while
		// the inner avatar clip sits on its end label.
		if( _bAutoMotionReturn && _endFrameGotoLabel != string.Empty && isAvaterMotionStop()){
			ZnUtils.StopLabel(_pBase, _endFrameGotoLabel);
		}
	}
	
	
	// Typeに合わせてモーションを変更.
	public void StepMotion( string label , object param = null){
		ZnUtils.StopLabel( _pBase,  label);
		if( label == "item" ){
			DisplayObject obj ;
			obj = param as DisplayObject;
			if( obj != null ){
				(_pBase.getChildByTree("avatar.itemNull") as DisplayObjectContainer).addChild(obj);
			}
		}
		if( label == "command" ){
			string message = (param as string);
			if(message == null) {message = string.Empty;}
			// Example: text Attack, newline, Defend splits into two parts, uses layout n2 and
			// fills txt1Dt and txt2Dt, and any third line is dropped; text with no newline goes
			// whole into txtDt under n1.
			ArrayList txtAttay = AScomp.split( AScomp.toString(param), "\n");
			if(txtAttay.Count >= 2){
				ZnUtils.StopLabel(_pBase.getChildByTree("avatar.command") as MovieClip, "n2");
				TextControl.setText( _pBase.getChildByTree("avatar.command.tacticsMess.txt1Dt") as TextField, txtAttay[0] as string );	
				TextControl.setText( _pBase.getChildByTree("avatar.command.tacticsMess.txt2Dt") as TextField, txtAttay[1] as string );	
				
			}else{
				ZnUtils.StopLabel(_pBase.getChildByTree("avatar.command") as MovieClip, "n1");
				TextControl.setText( _pBase.getChildByTree("avatar.command.tacticsMess.txtDt") as TextField, AScomp.toString(param ) );	
			}
			
		}
	}
	
	public void endMotion(){
		ZnUtils.StopLabel( _pBase.getChildByName("avatar") as MovieClip , "end");
	}
	
	public void setEndFrameGotoLabel( string label ){
		_endFrameGotoLabel  = label;
	}
	public bool isAvaterMotionStop(){
		return AScomp.currentFrameLabel( _pBase.getChildByName("avatar") as MovieClip) == "end";
	}
	
	public AsPoint getItemNullGlobalPos(){
		// Converts the child's own origin to global coordinates, so the result follows any
		// movement of the avatar or its parents.
		return new AsPoint( _pBase.getChildByTree("avatar.itemNull").localToGlobal( new AsPoint().v ) );
	}
	public AsPoint getArrowGlobalPos(){
		return new AsPoint( _pBase.getChildByTree("avatar.arrowposMc").localToGlobal( new AsPoint().v ) );
	}
	public void changeArrowAnim( string label ){
		ZnUtils.StopLabel( _pBase.getChildByTree("avatar.arrowMc") as MovieClip, label );
	}
}
