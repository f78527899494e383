using System.Collections;
using System.Text.RegularExpressions;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;

using System;
using UnityEngine;
using pumpkin.display;
using System.Text;

public static class AScomp
{
	#region　加工用
	/// <summary>
	/// Predicate for filter: gets each element, its index and the whole list, and returns true to
	/// keep the element.
	/// </summary>
	public delegate bool filterFunc(object a, int n, ArrayList b);
	/// <summary>
	/// Callback for map: gets the same three arguments and returns the value placed at that index
	/// of the new list.
	/// </summary>
	public delegate object mapFunc(object a, int b, ArrayList c);
	#endregion

	#region 型チェック

	/// <summary>
	/// Start instant for getTimer, set by resetTimer; until then it holds DateTime's default, so
	/// getTimer counts from year 1 and wraps through toInt's 32-bit mask.
	/// </summary>
	private static DateTime _startDate;

	/// <summary>
	/// Scratch buffer that toUint replaces with a fresh four-byte array on every call.
	/// </summary>
	private static byte[] workBytes = new byte[4];
	/// <summary>
	/// Returns the integer representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	public static int toInt(this object _Var)
	{
		if (_Var == null) return 0;

		int result;
		try {
			Int64 iLongValue = Convert.ToInt64(Math.Truncate(toDouble(_Var)));
			// Keeps only the low 32 bits, so values wrap instead of saturating: 4294967297.7
			// truncates to 4294967297 and masks to 1, while 4294967295 casts to -1.
			result = (int) (iLongValue & 0x00000000ffffffff);
		} catch (Exception) {
			result = 0;
		}

		return result;
	}

	/// <summary>
	/// Returns the unsigned integer representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	/// <returns></returns>
	public static uint toUint(this object _Var)
	{
		if (_Var == null) return 0;

		uint result;
		try{
			// Reinterprets toInt's bits as unsigned, so -1 becomes 4294967295 and 1.9 becomes 1.
			workBytes = BitConverter.GetBytes(toInt(_Var));
			result = BitConverter.ToUInt32(workBytes, 0);
		}catch (Exception){
			result = 0;
		}

		return result;
	}

	/// <summary>
	/// Returns the float representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	public static float toFloat(this object _Var)
	{
		if (_Var == null) return 0;

		float result;
		try {
			result = Convert.ToSingle( _Var );
		} catch (Exception) {
			result = 0.0f;
		}

		return result;
	}

	/// <summary>
	/// Returns the double representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	public static double toDouble(object _Var)
	{
		if (_Var == null) return 0;

		double result;
		try {
			result = Convert.ToDouble( _Var );
		} catch (Exception) {
			result = 0.0;
		}

		return result;
	}

	/// <summary>
	/// Returns the boolean representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	public static bool toBoolean(object _Var)
	{
		if (_Var == null) return false;
		
		// 値がbool型ならば
		if (_Var is bool)
		{
			return Convert.ToBoolean(_Var);
		}

		// 値がstring型ならば
		if (_Var is string)
		{
			// Any non-empty string is true, including "false" and "0"; only the empty string is
			// false.
			if ((string)_Var == String.Empty) return false;
			return true;
		}

		// 値がNaNならば
		if (isNaN(_Var)) return false;
		
		// 値が数値ならば
		return (toDouble(_Var) != 0);
	}

	/// <summary>
	/// Determines whether the specified object is not a number.
	/// </summary>
	/// <param name="_Var"></param>
	public static bool isNaN(object _Var)
	{
		bool result = false;
		try {
			// Only a throwing conversion counts as not-a-number, such as a non-numeric string or
			// an object with no numeric conversion; null converts to 0, so isNaN(null) is false.
			Convert.ToDouble( _Var );
		} catch (Exception) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns the string representation of the specified object.
	/// </summary>
	/// <param name="_Var"></param>
	public static string toString(object _Var)
	{
		// Convert.ToString maps null to an empty string.
		return Convert.ToString(_Var);
	}
	#endregion

	#region Mathクラスの薄いラッパー関数群
	public static float Abs(float _Var)
	{
		if (_Var < 0) return -_Var;
		return _Var;
	}

	public static float getMaxValue()
	{
		return float.MaxValue;
	}

	public static uint getTimer()
	{
		// Routed through toUint, so the millisecond count wraps at 2^32 instead of throwing.
		return toUint((DateTime.Now - _startDate).TotalSeconds * 1000);
	}

	public static void resetTimer()
	{
		_startDate = DateTime.Now;
	}
	#endregion
	
	#region Arrayの実装
	/// <summary>
	/// 配列を実装したクラスArrayの実装関数群
	/// </summary>
	public static object pop(ArrayList _Array)
	{
		// An empty list makes lastIndex -1 and the indexer throws; shift returns null instead.
		int lastIndex = _Array.Count - 1;
		object toReturn = _Array[lastIndex];
		_Array.RemoveAt(lastIndex);
		return toReturn;
	}
	/// <summary>
	/// Sorts the specified array in place using the comparison callback.
	/// </summary>
	public static void sort(ArrayList _Array, ZnCallback.SortCallback call)
	{
		int _length = _Array.Count;
		// Selection-style pass: after each i, slot i holds the element call ranks first from i
		// onward. With call(a,b) = a > b, [3,1,2] becomes [1,3,2] at i=0 and [1,2,3] at i=1; j
		// starting at i only pairs an element with itself.
		for (int i = 0; i < _length - 1; i++) {
			for (int j = i; j < _length; j ++) {
				// first > second =>
				if (call(_Array[i], _Array[j])) {
					object _Temp = _Array[j];
					_Array[j] = _Array[i];
					_Array[i] = _Temp;
				}
			}
		}
	}
	/// <summary>
	/// Joins the specified array as a string.
	/// </summary>
	/// <param name="_Array">_Array.</param>
	/// <param name="tab">Tab.</param>
	public static string join(ArrayList _Array, string tab)
	{
		string _str = string.Empty;
		int c;
		int _Length = _Array.Count;
		if (_Length > 0) {
			// Every element but the last is followed by the separator, so ["a","b","c"] with ","
			// gives "a,b,c"; the loop leaves c on the last index for the final append.
			for (c = 0; c < _Length - 1; c++){
				_str += _Array[c] + tab;
			}
			_str += _Array[c];
		}
		return _str;
	}
	/// <summary>
	/// Returns the index of the specified array. If it can't find, returns -1.
	/// </summary>
	/// <param name="_Array">_Array.</param>
	/// <param name="_Target">Search target.</param>
	public static int indexOf(ArrayList _Array, string _Target)
	{
		int _Result = -1;
		int _Count = 0;
		// The foreach casts every visited element to string, so a non-string element before the
		// match throws InvalidCastException.
		foreach (string _Str in _Array) {
			if (_Str == _Target) {
				_Result = _Count;
				break;
			}
			_Count ++;
		}
		return _Result;
	}

	public static int indexOf(ArrayList _Array, int _Target)
	{
		int _Result = -1;
		int _Count = 0;
		// Each visited element is unboxed to int; a null or a different boxed type throws.
		foreach (int _Str in _Array) {
			if (_Str == _Target) {
				_Result = _Count;
				break;
			}
			_Count ++;
		}
		return _Result;
	}

	public static int indexOf(ArrayList _Array, uint _Target)
	{
		int _Result = -1;
		int _Count = 0;
		foreach (uint _Str in _Array) {
			if (_Str == _Target) {
				_Result = _Count;
				break;
			}
			_Count ++;
		}
		return _Result;
	}

	public static int indexOf(ArrayList _Array, object _Target)
	{
		int _Result = -1;
		int _Count = 0;
		foreach (object _Str in _Array) {
			// == on object operands compares references, so a separately boxed equal number or a
			// different string instance with equal text is not found.
			if (_Str == _Target) {
				_Result = _Count;
				break;
			}
			_Count ++;
		}
		return _Result;
	}

	public static ArrayList filter(ArrayList _Array, filterFunc _Func)
	{
		ArrayList _Result = new ArrayList();
		for (int i = 0; i < _Array.Count; ++i) {
			if (!_Func(_Array[i], i , _Array)) continue;
			_Result.Add(_Array[i]);
		}
		return _Result;
	}

	/// <summary> index以降のcount 個を aArray から切り出します。</summary>
	/// <param name="index">挿入先の targoA のインデックスを数値で指定します。</param>
	/// <param name="count">挿入する sourceA の要素の数を指定します。</param>
	/// <param name="insert">挿入の場合は、aArray の挿入先の（index で指定）の後に挿入する項目を追加します。</param>
	public static ArrayList splice(ArrayList aArray, int index = 0, int count=-1, object insert = null){
		// With neither count nor insert given, count becomes the rest of the list, and an index at
		// or past the end returns an empty list; passing insert without count removes nothing.
		if (count == -1 && insert == null) {
			int _Length = aArray.Count;
			if (_Length<=index) return new ArrayList();
			count = _Length - index;
		}
		ArrayList result = new ArrayList();
		// Each RemoveAt shifts the next element into index, so repeated reads take consecutive
		// elements: [a,b,c,d] with index 1, count 2 returns [b,c] and leaves [a,d]. A count beyond
		// the remaining elements throws from the indexer.
		for ( ; count > 0 ; count--){
			result.Add(aArray[index]);
			aArray.RemoveAt(index);
		}
		// insert is added as one element even when it is a list; inserting x in the example above
		// gives [a,x,d], and an index past the end appends.
		if (insert != null) {
			if ( index <= aArray.Count ) {
				aArray.Insert(index, insert);
			}else{
				aArray.Add(insert);
			}
		}
		return result;
	}

	public static ArrayList map(ArrayList _Array, mapFunc _Cb, object _This = null){
		ArrayList _Result = new ArrayList();
		for (int i = 0; i < _Array.Count; ++i) {
			_Result.Add(_Cb(_Array[i], i, _Array));
		}
		return _Result;
	}

	public static object shift(ArrayList _Array)
	{
		if (_Array==null) return null;
		if (_Array.Count==0) return null;
		object o = _Array[0];
		_Array.RemoveAt(0);
		return o;
	}
	#endregion

	#region Stringの実装
	/// <summary>
	/// Returns the index witch match pattern at first time.
	/// </summary>
	/// <param name="_Str">_Str.</param>
	/// <param name="_Tar">_Tar.</param>
	/// <param name="_Start">_Start.</param>
	public static int indexOf(string _Str, string _Tar, int _Start = 0)
	{
		// Searching the tail then adding _Start back gives a position in the whole string:
		// indexOf("abcabc","c",3) finds 2 in "abc" and returns 5. A _Start beyond the length
		// throws.
		string sub = _Str.Substring(_Start);
		int _Result = sub.IndexOf(_Tar);
		if (_Result < 0) return _Result;
		return _Start + _Result;

	}

	public static string charAt(string _Str)
	{
		// Returns the first character as a one-character string; an empty string throws.
		return charAt(_Str, 0);
	}

	public static string charAt(string _Str, int _Index)
	{
		return _Str.Substring(_Index, 1);
	}

	public static uint charCodeAt(string _Str, int _Index)
	{
		// Gives the UTF-16 code unit, so a character outside the basic plane yields one surrogate
		// half.
		return Convert.ToUInt32(_Str[_Index]);
	}
	
	public static string replace(string _Str, string _Src, string _Tar)
	{
		// String.Replace substitutes every occurrence, not only the first.
		return _Str.Replace(_Src, _Tar);
	}
	
	public static string replace(string _Str, string _Src, int _Tar)
	{
		return _Str.Replace(_Src, _Tar.ToString());
	}
	
	public static string replace(string _Str, RegexPack _Pattern, string _Tar)
	{
		return _Pattern.Replace(_Str, _Tar);
	}

	public static string replace(string _Str, RegexPack _Pattern, int _Tar)
	{
		return _Pattern.Replace(_Str, _Tar.ToString());
	}
	/// <summary>
	/// 文字列を検査して、検索語が最初に出現する位置を返します。
	/// </summary>
	/// <param name="_Str">_Str.</param>
	/// <param name="_Pattern">_Pattern.</param>
	public static int search(string _Str, string _Pattern)
	{
		// The pattern text is compiled as a regular expression on each call.
		return search(_Str, new Regex(_Pattern));
	}
	
	public static int search(string _Str, Regex _Pattern)
	{
		Match _Match = _Pattern.Match(_Str);
		if (_Match.Success) {
			return _Match.Index;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Returns a part of the character string. —
	/// </summary>
	/// <param name="_Str">_Str.</param>
	/// <param name="_Start">_Start.</param>
	public static string slice(string _Str, int _Start)
	{
		return slice(_Str, _Start, _Str.Length);
	}

	/// <summary>
	/// Returns a part of the character string. —
	/// </summary>
	/// <param name="_Str">_Str.</param>
	/// <param name="_Start">_Start.</param>
	/// <param name="_End">_End.</param>
	public static string slice(string _Str, int _Start, int _End)
	{
		// Negative positions count back from the end, so slice("abcde", -1) gives "e".
		if (_Start < 0) _Start = _Str.Length + _Start;
		if (_End < 0) _End = _Str.Length + _End;
		// _End is exclusive: slice("abcde", 1, -1) maps _End to 4 and returns "bcd"; an end before
		// the start or out of range throws.
		return _Str.Substring(_Start, _End - _Start);
	}
	/// <summary>
	/// Splits the specified str based on _Delimiter.
	/// </summary>
	/// <param name="str">Str.</param>
	/// <param name="_Splitter">Delimiter.</param>
	public static ArrayList split(string _Str, string _Splitter)
	{
		// StringSplitOptions.None keeps empty pieces, so "a,,b" split on "," gives ["a","","b"].
		ArrayList _Result = new ArrayList(_Str.Split(new string[]{_Splitter}, StringSplitOptions.None));
		return _Result;
	}
	/// <summary>
	/// 文字列の一部分を取得
	/// </summary>
	public static string substr(string _Str, int _StartIndex, int _Len)
	{
		try{
			// An out-of-range start or length, or a null string, is caught and gives an empty
			// string.
			return _Str.Substring(_StartIndex, _Len);
		}catch(Exception){}
		return string.Empty;
	}
	/// <summary>
	/// 文字列の一部分を取得
	/// </summary>
	public static string substring(string _Str, int _StartIndex, int _EndIndex)
	{
		// Bounds are clamped first: substring("hello", -2, 10) becomes 0..5 and returns "hello";
		// an end before the start still gives a negative length, which the catch turns into an
		// empty string.
		if ( _StartIndex < 0 ) _StartIndex = 0;
		if ( _EndIndex > _Str.Length ) _EndIndex = _Str.Length;
		try{
			return _Str.Substring(_StartIndex, _EndIndex - _StartIndex);
		}catch(Exception){}
		return string.Empty;
	}
#endregion

	public static string currentFrameLabel(this DisplayObject dobj)
	{
		// A non-MovieClip makes mc null, and the next line throws.
		MovieClip mc = dobj as MovieClip;
		int _frame = mc.currentFrame;
		// Only a label placed exactly on the current frame matches; the first such label wins, and
		// a frame between labels gives null.
		foreach (FrameLabel row in mc.currentLabels) {
			if (row.frame == _frame) return row.name;
		}
		return null;
	}

	public static void prevFrame( MovieClip _ThisMc)
	{
		int _Frame = _ThisMc.currentFrame - 1;
		// Clamped at 0 before ZnUtils.StopLabel receives it.
		if (_Frame < 0) _Frame = 0;
		ZnUtils.StopLabel(_ThisMc, _Frame);
	}

	public static Rectangle getRect(DisplayObject _ThisDo, DisplayObject _TargetCoordinateSpace)
	{
		return _ThisDo.getBounds(_TargetCoordinateSpace);
	}

	public static bool containsPoint(Rectangle _ThisRect, AsPoint _Point)
	{
		return _ThisRect.contains(_Point.x, _Point.y);
	}

	public static bool containsRect(Rectangle _ThisRect, Rectangle _CheckRect)
	{
		// All four corners of _CheckRect must pass contains, so whether edge points count depends
		// on Rectangle.contains.
		if (!_ThisRect.contains(_CheckRect.x, _CheckRect.y)) return false;
		if (!_ThisRect.contains(_CheckRect.x + _CheckRect.width, _CheckRect.y)) return false;
		if (!_ThisRect.contains(_CheckRect.x, _CheckRect.y + _CheckRect.height)) return false;
		if (!_ThisRect.contains(_CheckRect.x + _CheckRect.width, _CheckRect.y + _CheckRect.height)) return false;
		return true;
	}

	/// <summary>
	/// Grows each side by the delta, so size changes by twice it: x 10, width 20 with _Dx 5 becomes
	/// x 5, width 30; negative deltas shrink.
	/// </summary>
	public static void inflate(Rectangle _ThisRect, float _Dx, float _Dy){
		_ThisRect.x -= _Dx;
		_ThisRect.width += 2 * _Dx;
		_ThisRect.y -= _Dy;
		_ThisRect.height += 2 * _Dy;
	}

	public static bool intersects(Rectangle _ThisRect, Rectangle _ToIntersect)
	{
		// The corners of _ToIntersect are tested first, then overlap on both axes, edges included.
		if ( _ThisRect.contains(_ToIntersect.x, _ToIntersect.y)) return true;
		if ( _ThisRect.contains(_ToIntersect.x + _ToIntersect.width, _ToIntersect.y)) return true;
		if ( _ThisRect.contains(_ToIntersect.x, _ToIntersect.y + _ToIntersect.height)) return true;
		if ( _ThisRect.contains(_ToIntersect.x + _ToIntersect.width, _ToIntersect.y + _ToIntersect.height)) return true;
		if ( _ToIntersect.x <= _ThisRect.x + _ThisRect.width && _ThisRect.x <= _ToIntersect.x + _ToIntersect.width
			&& _ToIntersect.y <= _ThisRect.y + _ThisRect.height && _ThisRect.y <= _ToIntersect.y + _ToIntersect.height) return true;
		return false;
	}

	public static void offset(Rectangle _ThisRect, float _Dx, float _Dy)
	{
		_ThisRect.x += _Dx;
		_ThisRect.y += _Dy;
	}

	public static void offsetPoint(Rectangle _ThisRect, AsPoint _Point)
	{
		offset(_ThisRect, _Point.x, _Point.y);
	}
	
	public static Rectangle union(Rectangle _ThisRect, Rectangle _ToUnion)
	{
		float _LEFT = _ThisRect.x,
			  _TOP = _ThisRect.y,
			  _RIGHT = _ThisRect.right,
			  _BOTTOM = _ThisRect.bottom;
		// Only _ToUnion is checked for zero size; if it has none, the result copies _ThisRect's
		// bounds. (0,0,10,10) with (5,5,10,10) gives (0,0,15,15).
		if (_ToUnion.width != 0 && _ToUnion.height != 0) {
			_LEFT = Mathf.Min(_ThisRect.x, _ToUnion.x);
			_RIGHT = Mathf.Max(_ThisRect.right, _ToUnion.right);
			_TOP = Mathf.Min(_ThisRect.y, _ToUnion.y);
			_BOTTOM = Mathf.Max(_ThisRect.bottom, _ToUnion.bottom);
		}
		return new Rectangle(_LEFT, _TOP, (_RIGHT - _LEFT), (_BOTTOM - _TOP));
	}
	
	public static bool hitTestPoint(DisplayObject target, float x, float y)
	{
		// Bounds are taken in stage coordinates, so x and y must be stage coordinates, and the
		// test uses the bounding rectangle.
		return target.getBounds(target.stage).contains(x, y);
	}
	
	public static bool hitTestObject(DisplayObject _ThisObj, DisplayObject _Obj)
	{
		return ASutil.HitTestObject(_ThisObj, _Obj);
	}


	public static void concat(ColorTransform _ThisCt, ColorTransform _Second)
	{
		_ThisCt.redMultiplier *= _Second.redMultiplier;
		_ThisCt.greenMultiplier *= _Second.greenMultiplier;
		_ThisCt.blueMultiplier *= _Second.blueMultiplier;
		_ThisCt.alphaMultiplier *= _Second.alphaMultiplier;
		
		// Each offset is scaled by _Second's multiplier, not the one just updated, then _Second's
		// offset is added and the int cast truncates: offset 10 with multiplier 0.5 and offset 20
		// gives 25.
		_ThisCt.redOffset = (int)(_ThisCt.redOffset * _Second.redMultiplier + _Second.redOffset);
		_ThisCt.greenOffset = (int)(_ThisCt.greenOffset * _Second.greenMultiplier + _Second.greenOffset);
		_ThisCt.blueOffset = (int)(_ThisCt.blueOffset * _Second.blueMultiplier + _Second.blueOffset);
		_ThisCt.alphaOffset = (int)(_ThisCt.alphaOffset * _Second.alphaMultiplier + _Second.alphaOffset);
	}

	public static void navigateToURL(URLRequest _Request)
	{
		navigateToURL(_Request, string.Empty);
	}
	
	public static void navigateToURL(URLRequest _Request, string _Window)
	{
		Application.OpenURL(_Request.url);
	}

	public static float Max(float _val1, float _val2)
	{
		// Ties return _val1, and NaN depends on order: Max(NaN, 1) is NaN but Max(1, NaN) is 1,
		// since any comparison with NaN is false.
		return _val1 < _val2 ? _val2 : _val1;
	}
		
	public static float Min(float _val1, float _val2)
	{
		// Same rule: Min(NaN, 1) is 1 and Min(1, NaN) is NaN.
		return _val1 < _val2 ? _val1 : _val2;
	}

	public static Vector2 workVector2;
}
