/*
 * Drives queued loaders one at a time: each frame it either starts the first loader in the
 * manager's list whose state is Set, or, once the running loader's WWW reports isDone, calls End
 * and goes idle.
 */
using UnityEngine;
using pumpkin.events;

public class URLLoaderExe : MonoBehaviour {
	private URLLoaderArk	target ;
	private URLLoaderMgr	_urlLoaderMgr;
	
	// デバッグ
	public string			fllename = string.Empty;
	
	void Start () {
		target = null;
		_urlLoaderMgr = (URLLoaderMgr)GetComponent( "URLLoaderMgr" );
	}
	
	void Update () {
		if( target == null ) {
			// ロードの開始
			var pAry = _urlLoaderMgr.aLoader;
			foreach( URLLoaderArk pLoader in pAry ) {
				if( pLoader.State != URLLoaderArk.EState.Set ) continue;
				
				// ファイル名登録
				fllename = pLoader.Start();
				target = pLoader;
				break;
			}
		} else if( target.mWww.isDone != false ) {
			// ファイル終了
			target.End();
			fllename = string.Empty;
			
			target = null;
		}
	}
}
