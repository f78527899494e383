/*
 * Keeps a list of EventScriptByteCode objects keyed by filename, so each script is loaded once and
 * reused. loadRequest returns a cached entry, which may still be loading, or starts a new load;
 * isAllLoadDone is the check for when every entry has finished, and allCelar releases every entry.
 */
using System;
using System.Collections;

public class EventScriptByteCodeCache 
{
	private ArrayList _aCache;

	public EventScriptByteCodeCache() 
	{
		_aCache = new ArrayList();
	}
	
	public void release() 
	{
		_aCache = null;
	}
	
	/// <summary>
	/// Matches on filename only; hashID takes no part in the lookup.
	/// </summary>
	public EventScriptByteCode load( string filename, uint hashID = 0 ) 
	{
		for( int i = 0; i < _aCache.Count; ++i ) 
		{
			EventScriptByteCode script = _aCache[i] as EventScriptByteCode;
			if( script.m_strFilename == filename ) 
			{
				// 既に読み込み済み
				return script;
			}
		}
		return null;
	}
	
	public EventScriptByteCode loadRequest( string filename, uint hashID = 0 ) 
	{
		// 既に読み込み済み
		EventScriptByteCode script = load( filename, hashID );
		if( script != null ) 
		{
			return script;
		}
		
		// 新規として読込リスト登録
		script = new EventScriptByteCode();
		// The entry is added only if loadFile accepted the request, so the cache holds only
		// entries whose load has started or finished.
		Boolean result = script.loadFile( filename, hashID );
		if( !result ) 
		{
			DebugUtil.assert(false,"EventScriptByteCodeCache.as:59");
			return null;
		}
		_aCache.Add( script );
		
		return script;
	}
	
	public void allCelar() 
	{
		// Each entry is released before the list is replaced, so callers still holding one see it
		// reset to idle.
		for( int i = 0; i < _aCache.Count; ++i ) 
		{
			EventScriptByteCode script = _aCache[i] as EventScriptByteCode;
			script.release();
			script = null;
			_aCache[i] = null;
		}
		_aCache = null;
		_aCache = new ArrayList();
	}
	
	/// <summary>
	/// Returns true for an empty cache.
	/// </summary>
	public Boolean isAllLoadDone() 
	{
		for( int i = 0; i < _aCache.Count; ++i ) 
		{
			EventScriptByteCode script = _aCache[i] as EventScriptByteCode;
			if( !script.isLoadDone() ) 
			{
				return false;
			}
		}
		return true;
	}
}
