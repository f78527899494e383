/*
 * Queues one download or POST through a scene-wide manager and turns the finished WWW response
 * into text, bytes or an asset-bundle asset for registered callbacks. load stores the name, sets
 * the state to Set and hands the loader to the URLLoaderMgr on the "URLLoader" object. A driver
 * then calls Start, which builds the address and creates mWww, and calls End once mWww is done.
 * End sets Loaded or Error, fills mData, fires COMPLETE or IO_ERROR and disposes mWww, so anything
 * that reads mWww works only between Start and End.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.net;

public class URLRequestArk {
	public string contentType;
	public object data;
	public string method;
	public ArrayList requestHeaders;
	public string url;
	
	public URLRequestArk(string _Url = null) {
		url = _Url;
		contentType = "application/x-www-form-urlencoded";
		data        = null;
		method      = pumpkin.net.URLRequestMethod.GET;
		requestHeaders = new ArrayList();
	}
}

public class URLLoaderArk {
	public enum EState {
		None   ,	// 無し
		Set    ,	// 開始依頼
		Loading,	// 読み込み中
		Loaded ,	// 終了
		Error  ,	// 失敗
	}
	
	public string      mFileName = string.Empty;
	public string      mLoadName = string.Empty;	// mFileName(URL / PHP / SSI)
	public WWW         mWww   ;
	public byte[]      mPostData;
	public Hashtable   mHeader;
	public UnityEngine.Object mAsset ;
	/// <summary>
	/// Start sets this for remote GETs; when it is true, End reads the payload from the bundle's
	/// main asset, which the binary and text formats cast to TextAsset.
	/// </summary>
	public bool        mBundleFlag;
	public object      mData  ;
	public string      mDataFormat;
	private EState     mState ;
	private EventListener[] mEventListener;
	
	public URLLoaderArk() {
		mState         = EState.None;
		mEventListener = new EventListener[5];
		for( int i=0; i<mEventListener.Length; ++i ) {
			mEventListener[i] = new EventListener();
			mEventListener[i].mFunc    = null;
			mEventListener[i].mEvent   = string.Empty;
		}
		mDataFormat = "text";
		mPostData = null;
		mHeader   = null;
		mBundleFlag = false;
	}
	
	/// <summary>
	/// Remote names containing any of these entries are read from the raw response instead of an
	/// asset bundle, though they still get the .unity3d suffix.
	/// </summary>
	static string[] mNotBundles = new string[]{
		"e5d84c246d8ac90d",//prelink.txt
		"26cc313cd81a256a",//OT_PackList.txt
		"bfef4a43dda453d0",//debugpoint.txt
		"f8b3af3f87f99df3",//dlc load error
	};
	
	public object data {
		get { return mData; }
	}

	public string dataFormat {
		set { mDataFormat = value; }
		get { return mDataFormat; }
	}
	
	public EState State {
		get{ return mState; }
	}
	
	// 開始
	public string Start() {
		mState = EState.Loading;
		mLoadName = mFileName;
		
		// Only a GET rewrites the name; with post data, mLoadName goes to WWW as given, with no
		// local prefix, no suffix and no bundle check.
		if( mPostData == null ) {
			// URL か local か
			if( mLoadName.IndexOf("://") == -1 ) {//パスを含んでいないならば、ローカルの"bin/"から
				mLoadName = "file://" + Const.LocalPath + "/bin/" + mLoadName;// local
			}
			else {
				mBundleFlag = true;
				for( int i=0; i<mNotBundles.Length; i++) {
					if( mLoadName.LastIndexOf(mNotBundles[i]) != -1 ) {
						mBundleFlag = false;
						break;
					}
				}
				mLoadName += ".unity3d";
			}
			mWww = new WWW( mLoadName );
		}
		else {
			// The result of Cookie.Add replaces mHeader; if it is null the POST carries no extra
			// headers, otherwise the Hashtable is copied into the string dictionary that this WWW
			// constructor takes.
			mHeader = Cookie.Add( mHeader );
			if( mHeader == null ) {
				mWww = new WWW( mLoadName, mPostData );
			}
			else {
				Dictionary<string, string> header = new Dictionary<string, string>();
				foreach( DictionaryEntry pData in mHeader ) {
					header[ pData.Key.ToString() ] = pData.Value.ToString();
				}
				mWww = new WWW( mLoadName, mPostData, header );
			}
		}
		
		return mFileName;
	}
	
	// 終了
	public void End() {
		// A non-empty error skips data extraction; the message reaches the IO_ERROR listeners, and
		// if none is registered it is dropped.
		if( string.IsNullOrEmpty( mWww.error ) == false ) {
			mState = EState.Error;
			
			// エラー
			if( execEvent( IOErrorEvent.IO_ERROR,
				delegate( string _Type ) {
					IOErrorEvent ie = new IOErrorEvent( _Type );
					ie.error = mWww.error;
					return ie;
				}
			) == false ) {
				// エラー対処なし
			}
		}
		else {
			mState    = EState.Loaded;
			
			Cookie.Get( mWww );
			
			if (mBundleFlag) {
				mAsset = mWww.assetBundle.mainAsset;
			}
			// Formats other than binary and text, stringiables included, leave mData unchanged.
			switch( mDataFormat ) {
			case "binary":
				if (mBundleFlag) {
					mData = (mAsset as UnityEngine.TextAsset).bytes;
				} else {
					mData = mWww.bytes;
				}
				break;
			case "text":
				if (mBundleFlag) {
					mData = (mAsset as UnityEngine.TextAsset).text;
				} else {
					mData = mWww.text;
				}
				break;
			case "stringiables":
				break;
			}
			// 終了
			execEvent( CEvent.COMPLETE,
				delegate( string _Type ) {
					// COMPLETE fires before the bundle is unloaded and mWww is disposed, so
					// handlers can still read mWww and mAsset.
					return new CEvent( _Type ){ target = this };
				}
			);
			if (mBundleFlag) {
				mWww.assetBundle.Unload(false);
			}
		}
		
		mWww.Dispose();
		mWww = null;
	}
	
	// 再生可能か(onload 等 用)
	public bool IsEnd {
		get{ return mState==EState.Loaded || mState==EState.Error; }
	}
	
	// 過去のメソッド/////////////////////////////////////////////////////////////////////
	public delegate CEvent execEventFunc( string _Type );
	// 指定種類のイベントを実行
	private bool execEvent( string _Type, execEventFunc _SetEvent ) {
		bool ret = false;
		// Every slot registered for this type runs with its own freshly built event; the result
		// tells whether any slot ran.
		for( int i=0; i<mEventListener.Length; ++i ) {
			if( mEventListener[i].mEvent != _Type ) continue;
			var ev = _SetEvent( _Type );
			mEventListener[i].mFunc( ev );
			ret = true;
		}
		return ret;
	}
	
	// ロードした容量
	public uint bytesLoaded {
		get{
			return AScomp.toUint( mWww.bytesDownloaded );
		}
	}
	
	// ロードする容量
	public uint bytesTotal {
		get{
			return AScomp.toUint( mWww.bytes == null ? 0 : mWww.bytes.Length );
		}
	}
	
	// 配列の管理
	public class EventListener {
		public EventDispatcher.EventCallback	mFunc;	// ファンクション
		public string							mEvent;	// 区別
	}
	
	public void load( URLRequest _UrlRequest ) {
		load( _UrlRequest.url );
	}
	public void load( URLRequestArk _UrlRequest ) {
		// POST is used only when the data's runtime type prints as exactly "ByteArray"; its bytes
		// become the body and contentType becomes the only header.
		if( _UrlRequest.data != null && _UrlRequest.data.GetType().ToString() == "ByteArray" ) {
			mPostData = (_UrlRequest.data as ByteArray).Get();
			mHeader = new Hashtable();
			mHeader.Add("Content-Type", _UrlRequest.contentType);
		}
		load( _UrlRequest.url );
	}

	public void load( string _File ) {
		GameObject pURLLoader = GameObject.Find( "URLLoader" );
		// Without the URLLoader object or its URLLoaderMgr component, the call returns quietly and
		// the loader keeps its old state, so it never starts.
		if( pURLLoader == null ) return;
		
		URLLoaderMgr script = (URLLoaderMgr)pURLLoader.GetComponent( "URLLoaderMgr" );
		if( script == null ) return;
		
		mFileName = _File;
		mState    = EState.Set ;
		
		script.Add( this );
	}
	
	// イベント追加
	public void addEventListener( string _Event, EventDispatcher.EventCallback _Cb ) {
		string log = string.Empty;
		// Takes the first free slot, which is one whose mEvent is empty; when all five slots are
		// in use, the listener is not added.
		for( int i=0; i<mEventListener.Length; ++i ) {
			if( mEventListener[i].mEvent != string.Empty ) {
				log += "\n" + i + ":" + mEventListener[i].mEvent;
				continue;
			}
			mEventListener[i].mEvent = _Event;
			mEventListener[i].mFunc  = _Cb;
			break;
		}
	}
	
	// イベント削除
	public void removeEventListener( string _Event, EventDispatcher.EventCallback _Cb ) {
		for( int i=0; i<mEventListener.Length; ++i ) {
			if( mEventListener[i].mEvent != _Event   ) continue;
			if( mEventListener[i].mFunc  != _Cb      ) continue;
			mEventListener[i].mEvent = string.Empty;
		}
	}
}
