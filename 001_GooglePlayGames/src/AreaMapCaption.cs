/*
 * Plays a caption clip through its "in", "stay", "out" and "end" labels, driven by enter-frame
 * callbacks. At "stay" it switches to the end handler and pushes a ButtonManager layer holding a
 * ButtonWall. A press plays "out" on the caption and the optional cinema clip, then pops the
 * layer. When both clips reach "end", they are detached and the callback receives this caption.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class AreaMapCaption : EventDispatcherEx
{
	public delegate void CallbackFunc(AreaMapCaption a);
	
	MovieClip _mc;
	CallbackFunc _cbEnd;
	MovieClip _cinemaMc;
	bool _bOut;
	
	public AreaMapCaption(MovieClip mc, MovieClip cinemaMc, CallbackFunc cbEnd)
	{
		_mc = mc;
		ZnUtils.playLabel(_mc, "in");
		
		_cbEnd = cbEnd;
		_cinemaMc = cinemaMc;

		EnterFrame.addEventListener(this._cbEnterFrameStay);
	}

	void _cbEnterFrameStay(CEvent cevent)
	{
		if (AScomp.currentFrameLabel(_mc) == "stay") {

			// Swapping handlers here means the button layer is pushed only once.
			EnterFrame.removeEventListener(this._cbEnterFrameStay);
			EnterFrame.addEventListener(this._cbEnterFrameEnd);
			_bOut = false;
			ButtonManager.getInstance().push();
			ButtonManager.getInstance().addButton(
				new ButtonWall(
					delegate(ButtonBase button, AsPoint pt)
					{
						if (_bOut == false) {
							ButtonManager.getInstance().pop();
							if (_cinemaMc != null) {
								ZnUtils.playLabel(_cinemaMc, "out");
							}
							ZnUtils.playLabel(_mc, "out");
	 						_bOut = true;
						}
					}, 0
				), 0, false
			);
			
		}
	}
	void _cbEnterFrameEnd(CEvent cevent) 
	{		
		// If the clip reaches "out" with no press, the layer is popped here; _bOut keeps this to a
		// single pop.
		if (AScomp.currentFrameLabel(_mc) == "out") {
			if (_bOut == false) {
				ButtonManager.getInstance().pop();
			}
			_bOut = true;
		}
		if (_cinemaMc != null) {
			// With a cinema clip, removal waits until that clip also reaches "end".
			if (AScomp.currentFrameLabel(_cinemaMc) != "end") {
				return;
			}
		}
		if (AScomp.currentFrameLabel(_mc) == "end") {
			EnterFrame.removeEventListener(this._cbEnterFrameEnd);
			_mc.parent.removeChild(_mc);
			if (_cinemaMc != null) {
				if (_cinemaMc.parent != null) {
					_cinemaMc.parent.removeChild(_cinemaMc);
				}
			}
			if (_cbEnd != null) {
				_cbEnd(this);
			}
		}
	}
}
