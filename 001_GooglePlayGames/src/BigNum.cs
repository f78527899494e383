/*
 * Holds a large integer as _high * FIGURE_MAX + _low, with Add and Sub keeping _low in
 * 0..999,999,999 by carrying and borrowing. Values come in from a Hashtable with "high" and "low"
 * keys, a double, or a decimal string. They go out as a float or as a string that is optionally
 * comma-grouped and passed through ZnUtils.str2zenkaku. GetNumber and interpolate go through
 * float, so they keep only float precision.
 */
using System.Collections;

using pumpkin.text;

public class BigNum
{
	/// <summary>
	/// Base of the low part; its decimal form has 10 digits, which StringToBigNum uses to take the
	/// last 9 characters as the low part.
	/// </summary>
	private const int FIGURE_MAX  = 1000000000;
	/// <summary>
	/// Caps the high part in GetNumber, so the float result stays below about 1e14.
	/// </summary>
	private const int HIGHI_NUM_MAX = 99999;
	private int _low;
	private int _high;

	public BigNum()
	{
		_low = 0;
		_high = 0;
	}

	public BigNum(Hashtable data)
	{
		SetObject(data);
	}

	public int m_high { get { return _high; } }
	public int m_low { get { return _low; } }

	// コピー
	public BigNum clone()
	{
		return new BigNum(){ _high = _high, _low = _low };
	}

	public void SetObject(Hashtable data)
	{
		_low = AScomp.toInt(data["low"]);
		_high = AScomp.toInt(data["high"]);
	}

	public void SetData(BigNum num)
	{
		_low = num.m_low;
		_high = num._high;
	}

	public void SetNumber(double num)
	{
		// For example, 2,500,000,123 splits into low 500,000,123 and high 2.
		_low = AScomp.toInt(num % FIGURE_MAX);
		_high = UnityEngine.Mathf.FloorToInt(AScomp.toFloat(num / FIGURE_MAX));
	}

	public float GetNumber()
	{
		// The result is a float, so large values lose their low digits; for example, high 3 and
		// low 5 give about 3,000,000,000.
		float mul = UnityEngine.Mathf.Min(_high, (float)HIGHI_NUM_MAX) * FIGURE_MAX;

		return mul + _low;
	}

	// 大きさ比較
	public int Cmp(BigNum cmp)
	{
		// The high parts are compared first and the low parts only break ties, which is only
		// correct while both low parts are in range.
		if (_high > cmp.m_high)
			return 1;

		if (_high < cmp.m_high)
			return -1;

		if (_low > cmp.m_low)
			return 1;

		if (_low < cmp.m_low)
			return -1;

		return 0;
	}

	// 足し算
	public void AddNum(int num)
	{
		BigNum add = new BigNum();
		add.SetNumber(num);

		Add(add);
	}
	/// <summary>
	/// Both low parts are below FIGURE_MAX, so at most one carry is needed; for example,
	/// 700,000,000 plus 400,000,000 gives low 100,000,000 and one added to high.
	/// </summary>
	public void Add(BigNum add)
	{
		_low += add.m_low;
		if (_low >= FIGURE_MAX)
		{
			_high++;
			_low -= FIGURE_MAX;
		}

		_high += add._high;
	}

	// 引き算
	public void SubNum(int num)
	{
		BigNum add = new BigNum();
		add.SetNumber(num);

		Sub(add);
	}
	public void Sub(BigNum add)
	{
		_low -= add.m_low;
		// Borrows one from high when low goes negative; subtracting a larger number leaves _high
		// negative.
		if (_low < 0)
		{
			_low += FIGURE_MAX;
			_high--;
		}

		_high -= add._high;
	}

	public string GetString(bool bComma = false)
	{
		string ret = string.Empty;

		if (_high > 0)
		{
			// The low part is zero-padded to 9 digits; for example, high 1 and low 5 print as
			// "1000000005".
			ret = Printf.printf("%d%09d", _high, _low);
		}
		else
		{
			ret = AScomp.toString(_low);
		}

		if (bComma)
		{
			// Inserts a comma after each digit that is followed by a multiple of three digits up
			// to the end, so "1234567" becomes "1,234,567".
			RegexPack expression = new RegexPack("([0-9]+?)(?=(?:[0-9]{3})+$)", "g");
			ret = AScomp.replace(ret, expression, "$1,");
		}

		return ZnUtils.str2zenkaku(ret);
	}

	// Number からBigNumを作る
	public static BigNum NumberToBigNum(float num)
	{
		BigNum ret = new BigNum();
		ret.SetNumber(num);

		return ret;
	}

	// string からBigNumを作る
	public static BigNum StringToBigNum(string num)
	{
		BigNum ret = new BigNum();

		Hashtable tmp = new Hashtable();
		int figureMax = AScomp.toString(FIGURE_MAX).Length;

		if (num.Length >= figureMax)
		{
			// For example, "12345678901" (11 characters) gives high 12 and low 345678901; strings
			// shorter than 10 characters go wholly into low.
			tmp["high"] = AScomp.toInt(num.Substring(0, num.Length - (figureMax - 1)));
			tmp["low"] = AScomp.toInt(num.Substring(num.Length - (figureMax - 1)));
		}else{
			tmp["high"] = 0;
			tmp["low"] = AScomp.toInt(num);
		}

		ret.SetObject(tmp);

		return ret;
	}

	// Interpolateのlimitを使った処理をBigNumに対応
	public static BigNum interpolate(int start, int end, BigNum prev, BigNum next, BigNum shift, int frame)
	{
		// Both ends and the shift pass through GetNumber, so the result has only float precision.
		float fVal = Interpolate.GetF(start, end, prev.GetNumber(), next.GetNumber(), shift.GetNumber(), frame);
		return BigNum.NumberToBigNum(fVal);
	}
}
