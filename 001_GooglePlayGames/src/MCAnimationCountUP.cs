/*
 * Counts an integer linearly from _numberMin to _numberMax over the base class's frame count.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

public class MCAnimationCountUP : MCAnimationBase {
	private int _numberMin;
	private int _numberMax;
	private int _numberNow;

	public MCAnimationCountUP(int numberMin, int numberMax) {
		_numberMax = numberMax;
		_numberMin = numberMin;
		_numberNow = numberMin;
	}
	
	public int m_sNumber { get { return _numberNow; } }
	
	
	private int Calc()
	{
		double tmp = AScomp.toFloat(_countMax - _count) / AScomp.toFloat(_countMax);
		return AScomp.toInt(AScomp.toFloat( _numberMax - _numberMin) * (1 - tmp)) + _numberMin;
	}
	
	public override bool Control()
	{
		// The step comes before Calc, so 0..100 over 4 frames yields 25, 50, 75, 100; with
		// _countMax 0, Calc never runs.
		if (_count < _countMax) {
			_count = _count + 1;
			_numberNow = Calc();
			return true;
		} else {
			return false;
		}
	}

}
