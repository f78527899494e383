/*
 * Base for frame-counted animations: SetFrame sets the length and restarts the count, and each
 * Control call advances one step, returning false once the count has reached the length.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class MCAnimationBase {
	
	protected int _count = 0;
	protected int _countMax = 0;
	protected double _rotation = 0;
	protected AsPoint _position = new AsPoint();
	protected double _scale = 1;

	public MCAnimationBase() {
	}

	public virtual bool Control(){
		if (_count < _countMax) {
			_count = _count + 1;
			return true;
		} else {
			return false;
		}
	}

	public virtual void SetFrame(int frame) {
		_countMax = frame;
		_count = 0;
	}

	public virtual void SetPosition(AsPoint position){
		// Stored as a copy, while GetPosition hands back the stored object itself.
		_position = position.clone();
	}
	
	public virtual AsPoint GetPosition() {
		return _position;
	}
	
	public virtual void SetRotation(double rotation) {
		_rotation = rotation;
	}
	
	public virtual double GetRotation() {
		return _rotation;
	}

	public virtual double GetScale() {
		return _scale;
	}

	public virtual void SetScale(double scale)
	{
		_scale = scale;
	}
}
