/*
 * Keeps only the ten newest logged strings; latest() joins them oldest first, each ending in a
 * newline.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ConsoleLogger : Logger 
{
	const int _logNum = 10;
	List<string> _logs = new List<string>();
	
	public ConsoleLogger(): base()
	{
	}

	public void log( string text )
	{
		_logs.Add(text);
		if ( _logNum < _logs.Count ) {
			// An eleventh entry removes index 0, the oldest one.
			_logs.RemoveRange(0, _logs.Count - _logNum);
		}
	}
	
	public string latest()
	{
		string s = string.Empty;
		foreach( string log in _logs ) {
			s += log + "\n";
		}
		return s;

	}
}
