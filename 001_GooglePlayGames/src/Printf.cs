/*
 * Formats strings printf-style by turning each %[flags]conversion in the first argument into a
 * .NET composite format for one value. printf creates a Printf holding the arguments, and
 * Regex.Replace calls formatSet once per match in order. Each call takes the next value at mIndex.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class Printf
{
	private ArrayList mParams;
	private int mIndex;

	private Printf( ArrayList _Params )
	{
		mParams = _Params;
		// Index 0 is the format string, so values start at 1.
		mIndex = 1;
	}

	/// <summary>
	/// Printfを模倣した文字列フォーマット
	/// </summary>
	/// <param name="_Params">0:フォーマット 1以降:表示値</param>
	public static string printf( params object[] _Params )
	{
		// フォーマット文字の正規表現
		Regex reg = new Regex( @"%([-.0-9]*)([cdxXofes])" );
		Printf pf = new Printf( new ArrayList( _Params ) );
		MatchEvaluator me = new MatchEvaluator( pf.formatSet );
		string ret = reg.Replace( (string)_Params[ 0 ], me );
		return ret;
	}

	//============================================================================
	// プライベートメソッド
	//============================================================================

	/// <summary>
	/// スタックされている値を書式に応じて変換していく
	/// </summary>
	/// <param name="_Match">文字列が一致した情報</param>
	/// <returns>変換した文字</returns>
	private string formatSet( Match _Match )
	{
		// 表示する値
		object od = mParams[ mIndex ];
		mIndex++;

		// 左詰め判定
		string left = "0";
		// switch内受け渡し用
		string carry = string.Empty;
		switch( _Match.Groups[ 2 ].Value ) {
			// 文字（0-65535）Unicode表記
			case "c":
				od = Convert.ToChar( Convert.ToUInt32( od ) ).ToString();
				break;

			// 符号付き整数
			case "d":
				od = Convert.ToInt64( od );
				carry = carryFormat( "d", _Match.Groups[ 1 ].Value );
				break;

			// 符号付き小文字16進数
			case "x":
				carry = carryFormat( "x", _Match.Groups[ 1 ].Value );
				break;

			// 符号付き大文字16進数
			case "X":
				carry = carryFormat( "X", _Match.Groups[ 1 ].Value );
				break;

			// 8進数
			case "o":
				// The value is rewritten in octal digits and reparsed as decimal so the d format
				// prints those digits: 8 becomes 10.
				od = Convert.ToInt32( Convert.ToString( Convert.ToInt32( od ), 8 ) );
				carry = carryFormat( "d", _Match.Groups[ 1 ].Value );
				break;

			// 浮動小数点
			case "f":
				carry = carryFormat( "f", _Match.Groups[ 1 ].Value );
				break;

			// 浮動小数点（指数者）
			case "e":
				carry = carryFormat( "e", _Match.Groups[ 1 ].Value );
				break;

			// 文字列
			case "s":
				carry = carryFormat( string.Empty, _Match.Groups[ 1 ].Value );
				break;
		}

		// 置き換え文字定義
		string exp = "{" + left + carry + "}";
		string ret;
		try {
			// A value that does not suit the format, such as a double with %x, throws and yields
			// an empty string.
			ret = string.Format( exp, od );
		} catch ( Exception ) {
			ret = string.Empty;
		}

		return ret;
	}

	/// <summary>
	/// 表示形式を取得
	/// </summary>
	/// <param name="_Type">変数型</param>
	/// <param name="_CarryFormat">表示フォーマット</param>
	/// <returns>String.Formatで使用できる形に変換したフォーマット指定</returns>
	private string carryFormat( string _Type, string _CarryFormat )
	{
		if ( _Type != string.Empty ) {
			_Type = ":" + _Type;
		}
		if ( _CarryFormat == string.Empty ) {
			return _Type;
		}

		// フォーマット情報を分割
		string[] sp = _CarryFormat.Split( "."[ 0 ] );
		if ( sp.Length > 1 ) {
			if ( sp[ 0 ] == string.Empty ) {
				return _Type + Convert.ToInt32( sp[ 1 ] );
			}
			return "," + Convert.ToInt32( sp[ 0 ] ) + _Type + Convert.ToInt32( sp[ 1 ] );
		}

		// 幅指定があるかチェック
		int num = Convert.ToInt32( sp[ 0 ] );
		// 桁合わせ指定があるかチェック
		if ( _CarryFormat.Substring( 0, 1 ) == "0" ) {
			return _Type + num;
		}
		return "," + num + _Type;
	}
}
