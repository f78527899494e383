/*
 * Wraps a .NET Regex with ActionScript-style option letters. "g" makes Replace substitute every
 * match instead of only the first, "i" ignores case, and any other letters are ignored.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class RegexPack
{
	private Regex mRegex;
	private bool mOptG;
	
	public RegexPack(string _Pattern,string _Option)
	{
		// オプション解析
		RegexOptions As_Options = RegexOptions.None;
		foreach (var ch in _Option)
		{
			if (ch == "g"[0]) mOptG = true;
			if (ch == "i"[0]) As_Options |= RegexOptions.IgnoreCase;
		}

		// RegexOptions.IgnoreCaseで大文字小文字を無視する
		mRegex = new Regex(_Pattern, As_Options);	
	}
		
	public string Replace(string _Str, string _Tar)
	{
		// A null replacement returns the input unchanged.
		if(_Tar == null) return _Str;
		
		// "g"オプションがついていなければ、1つ置換する	
		string ans;
		
		if(mOptG) {
			ans = mRegex.Replace(_Str, _Tar);
		}
		else {
			ans = mRegex.Replace(_Str, _Tar, 1);
		}
		
		return ans;
	}
	
	public bool IsMatch(string _Str)
	{
		return mRegex.IsMatch(_Str);
	}
}
