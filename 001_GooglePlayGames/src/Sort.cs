/*
 * Comparison helpers returning negative, zero or positive for ascending order, with _DESC variants
 * that negate the result. The Check family compares keys that a SortFunc extracts from each
 * object.
 */
using System;

/// <summary>
/// 拡張Sort
/// </summary>
public static class Sort
{
	public delegate object SortFunc( object a );

	/// <summary>
	/// Hashtable用 Number型ソート
	/// </summary>
	public static int NUMERIC( object a, object b )
	{
		int c = Convert.ToInt32( a );
		int d = Convert.ToInt32( b );

		// The sign gives the order after both values are converted to int, e.g. 3 and 10 give -7.
		return c - d;
	}

	/// <summary>
	/// Hashtable用 Number型ソート（降順）
	/// </summary>
	public static int NUMERIC_DESC( object a, object b )
	{
		return -NUMERIC( a, b );
	}

	/// <summary>
	/// 独自メソッド用
	/// </summary>

	public static int Check( object _ObjA, object _ObjB, SortFunc _Func )
	{
		// _Func must return strings; anything else becomes null through the as cast.
		var a = _Func( _ObjA ) as string;
		var b = _Func( _ObjB ) as string;

		return a.CompareTo( b );
	}

	public static int Check_DESC( object _ObjA, object _ObjB, SortFunc _Func )
	{
		return -Check( _ObjA, _ObjB, _Func );
	}

	public static int CheckCASEINSENSITIVE( object _ObjA, object _ObjB, SortFunc _Func )
	{
		var a = _Func( _ObjA ) as string;
		var b = _Func( _ObjB ) as string;

		// Both keys are lowercased before String.CompareTo.
		return a.ToLower().CompareTo( b.ToLower() );
	}

	public static int CheckCASEINSENSITIVE_DESC( object _ObjA, object _ObjB, SortFunc _Func )
	{
		return -CheckCASEINSENSITIVE( _ObjA, _ObjB, _Func );
	}

	public static int CheckNUMERIC( object _ObjA, object _ObjB, SortFunc _Func )
	{
		// Keys are converted with toFloat and compared explicitly, so only -1, 0 or 1 is returned.
		float a = ((object)_Func( _ObjA )).toFloat();
		float b = ((object)_Func( _ObjB )).toFloat();
		if ( a < b ) {
			return -1;
		}
		if ( a > b ) {
			return 1;
		}
		return 0;
	}

	public static int CheckNUMERIC_DESC( object _ObjA, object _ObjB, SortFunc _Func )
	{
		return -CheckNUMERIC( _ObjA, _ObjB, _Func );
	}
}
