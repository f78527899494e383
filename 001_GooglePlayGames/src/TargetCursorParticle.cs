/*
 * Wraps one cursor MovieClip: start attaches it to a parent near the given position at a random
 * scale of 0.2 to 0.7 and plays "start". control, called repeatedly, detaches it once its frame
 * label reads "end", and m_bControl reports whether it is still running.
 */
using pumpkin.display;

public class TargetCursorParticle  {
	private MovieClip _particleMc;
	private bool	_bControl;
	
	public TargetCursorParticle() {
		_particleMc = ResourceManager.getInstance().createResource("sandyPlus", "Cursor/cursor.swf");
	} 
	
	public void start(DisplayObjectContainer parent, AsPoint pos) {
		parent.addChild(_particleMc);

		// 位置をスタートさせる
		var rand = ZnRandom.globalInstance();
		_particleMc.x = pos.x + rand.getRange16(0,32)-16;
		_particleMc.y = pos.y + rand.getRange16(0,32)-16;

		_particleMc.scaleX = _particleMc.scaleY = rand.getRange16(20,70)/100.0f;
		ZnUtils.playLabel(_particleMc, "start");
		
		_bControl = true;
	} 
	
	public void stop() {
		if (_particleMc != null) {
			if(_particleMc.parent!=null) _particleMc.parent.removeChild(_particleMc);
		}
		_bControl = false;
	}

	public void release() {
		stop();
	}

	public bool m_bControl {
		get { return _bControl; }
	}
	
	public void control() {
		if (_bControl) {
			if (AScomp.currentFrameLabel(_particleMc) == "end") {
				// Relies on the clip still having a parent while _bControl is true; stop clears
				// the flag when it detaches.
				_particleMc.parent.removeChild(_particleMc);
				_bControl = false;
			}
		}
	}
}
