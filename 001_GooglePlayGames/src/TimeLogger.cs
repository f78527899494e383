/*
 * Collects timing text from stopwatches into one process-wide list and prints it on demand. Each
 * TimeLog registers itself with the singleton when it is constructed and starts its own stopwatch.
 * lap and stop append lines to its buffer. output later joins the text of every registered item,
 * writes it to a TextWriter and echoes each line to the Unity console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

public class TimeLogger {
	public class TimeLog : ILogItem {
		private Stopwatch _stopwatch;
		private StringBuilder _sb = new StringBuilder();
		/// <summary>
		/// Registration happens before the stopwatch starts, so the item is listed even if it is
		/// never stopped. A null or empty title adds no header line.
		/// </summary>
		public TimeLog( string title ) {
			TimeLogger.instance.add( this );
			this._stopwatch = Stopwatch.StartNew();
			if ( string.IsNullOrEmpty( title ) == false ) {
				this._sb.Append( title );
				this._sb.Append( "\n" );
			}
		}
		public void stop( string title ) {
			if ( string.IsNullOrEmpty( title ) == false ) {
				this._sb.Append( title );
			}
			this._sb.Append( string.Format( " Total {0}milisec", _stopwatch.ElapsedMilliseconds ) );
			this._sb.Append( "\n" );
		}
		public void lap( string title ) {
			if ( string.IsNullOrEmpty( title ) == false ) {
				this._sb.Append( title );
			}
			// The stopwatch is never reset, so every lap and the total report milliseconds since
			// construction, not since the previous lap.
			this._sb.Append( string.Format( " Lap {0}milisec", _stopwatch.ElapsedMilliseconds ) );
			this._sb.Append( "\n" );
		}
		public string text {
			get { return this._sb.ToString(); }
		}
	}

	private static TimeLogger _instance = new TimeLogger();
	public static TimeLogger instance { get { return _instance; } }

	private List<ILogItem> _logs = new List<ILogItem>();

	public interface ILogItem {
		string text { get; }
	}

	private TimeLogger() {
	}

	public void add( ILogItem log ) {
		if ( this._logs.Contains( log ) == false ) {
			this._logs.Add( log );
		}
	}
	public void remove( ILogItem log ) {
		if ( this._logs.Contains( log ) ) {
			this._logs.Remove( log );
		}
	}

	public void clear() {
		this._logs.Clear();
	}

	public void output( TextWriter tw ) {
		StringBuilder sb = new StringBuilder();
		this._logs.ForEach( a => {
			sb.Append( a.text );
			sb.Append( "\n" );
		} );
		tw.Write( sb.ToString() );
		// Splitting on the newline character yields empty entries where a text ends in a newline,
		// so blank prefixed lines also reach the console.
		var list = sb.ToString().Split( "\n"[0] );
		foreach ( var item in list ) {
			UnityEngine.Debug.Log( "TimeLogger:" + item );
		}
	}
}
