/*
 * Holds a number clamped to a maximum and moves it through a queue of MCAnimationCountUP steps,
 * which Step plays one at a time. Step reports whether the value changed, so callers can redraw
 * only then.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using System.Collections;
public class NumericCount
{
	private long _sMax;

	/// <summary>
	/// Starts at -1, so the constructor's SetNumeric counts any non-negative num as a change and
	/// stores it.
	/// </summary>
	private long _numeric = -1L;

	private ArrayList _aAnimation = new ArrayList();

	public NumericCount(int num = 0, int sMax = 999999999)
	{
		this._sMax = (long)sMax;
		this.SetNumeric((long)num);
	}

	public void Release()
	{
	}

	public void AddAnimation(int start, int end, int frame)
	{
		int diff = end - start;
		if (diff == 0)
		{
			return;
		}
		MCAnimationCountUP animation = new MCAnimationCountUP(start, end);
		// Duration scales with the digit count of the difference: frame 10 from 0 to 250 becomes
		// 30.
		frame *= diff.ToString().Length;
		animation.SetFrame(frame);
		this._aAnimation.Add(animation);
	}

	public void ResetAnimation()
	{
		this._aAnimation = new ArrayList();
	}

	public bool Step()
	{
		if (this._aAnimation.Count == 0)
		{
			return false;
		}
		MCAnimationCountUP animation = this._aAnimation[0] as MCAnimationCountUP;
		if (animation != null)
		{
			// A finished animation is dequeued, but its last number is still applied on this call.
			if (!animation.Control())
			{
				AScomp.shift(this._aAnimation);
			}
			return this.SetNumeric(animation.m_sNumber);
		}
		AScomp.shift(this._aAnimation);
		return false;
	}

	public long GetNumeric()
	{
		return this._numeric;
	}

	public bool SetNumeric(long num)
	{
		if (num > this._sMax)
		{
			num = this._sMax;
		}
		if (this._numeric != num)
		{
			this._numeric = num;
			return true;
		}
		return false;
	}
}
