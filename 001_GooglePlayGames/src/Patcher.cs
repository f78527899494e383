/*
 * Downloads and installs asset patch bundles for a target version and keeps an encrypted local log
 * of the installed bundles. insertPatchInfo sets the target version, and requestNetGetIndexes
 * fetches and parses the server index into _checkList. The update coroutine then reloads the log
 * into _existList and keeps only bundles whose version differs. It downloads up to three at a
 * time, writes each bundle's files under persistentDataPath/patch and records a resume position so
 * an interrupted run continues. On success it rewrites the log with the new version and index
 * text, then deletes files no longer listed. The lookup methods map a file name to its MD5-derived
 * key and search _latestList, so they reflect whatever update or localUpdate last built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using UnityEngine;

public class Patcher
{
	//==============================
	// public
	//==============================

	/**
	コンストラクタ
	 */
	public Patcher( ConsoleLogger logger = null )
	{
		// The listeners start as empty methods; release() later sets them to null, which is why
		// every invocation below is null-checked.
		m_progressListener = _defaultProgressListener;
		m_errorListener = _defaultErrorListener;
		m_completeListener = _defaultCompleteListener;

		_patchLogFilename = "/patch.log";

		// Each URL is this prefix concatenated directly with a version and a path, so the prefix
		// must carry its own trailing separator.
		m_baseUrl = String.Empty;
	}

	/**
	システム的にパッチでチェックするバージョン情報をセットする(fontVersupとかそんなんを想像してくれなさい)
	 */
	public void insertPatchInfo( int bundleVersion )
	{
		// The update coroutine compares this target against the version stored in the local log;
		// it defaults to 1.
		_checkVersion = bundleVersion;
	}

	/**
	システム的にパッチでチェックしたファイル群を返す
	 */
	public void requestNetGetIndexes( ZnCallback.DefaultCallback callback )
	{
		// The index URL is the base URL, then the target version, then a fixed path segment.
		string url = m_baseUrl + _checkVersion + "/bfef4a43dda453d0";
		NetTaskGetIndexes task = new NetTaskGetIndexes(
			new ZnCallback.NetResultCallback( (NetResult res) =>
		{
			// The raw index text is kept so that _fixedUpdate can write it verbatim into the log
			// after a complete update.
			this._checkIndexes = (string)res.data["result"];
			this._checkList = _makePatchBundleListFromIndexes( this._checkIndexes );
			if ( callback != null )
			{
				callback();
			}
		} )
			, url );
		// The callback above runs after the response has been parsed into _checkList, so callers
		// should start update only after it fires.
		NetMediator.getInstance().request( task );
	}

	/**
	実験したが現行ではパッチ済ファイル群をnoatlasを試す場合のみ使ってください
	 */
	public void localUpdate()
	{
		this._log( "update開始" );

		this._log( "カタログ初期化" );
		// Loads the installed catalogue and mirrors it into _latestList without any network
		// access, so the lookup methods work against bundles already on disk.
		this._version = _updateExistList();

		// This is a new list, but it holds the same PatchBundle objects as _existList, so a merge
		// through _latestList also changes the entry seen in _existList.
		_latestList = new List<PatchBundle>( _existList );
	}

	public void selectDownloadSizeInfo( out int outSize, out int outNum )
	{
		// Sums the sizes and file counts of the bundles that _canUpdate accepts, then subtracts
		// the bundles the resume marker reports as done. For example, updatable bundles of 100,
		// 200 and 300 bytes with resumePos 1 give 500.
		int totalSize = 0;
		int totalNum = 0;

		List<PatchBundle> downloadList = new List<PatchBundle>( this._checkList );
		List<PatchBundle> _checkList = new List<PatchBundle>();
		for ( int i = 0; i < downloadList.Count; i++ )
		{
			PatchBundle target = downloadList[i];
			if ( _canUpdate( _existList, target ) )
			{
				_checkList.Add( target );
			}
		}
		_checkList.ForEach( ( PatchBundle bundle ) =>
		{
			totalSize += bundle.m_size;
			totalNum += bundle.m_aFilePath.Count;
		} );

		PatchResumeMarker resumeMarker = new PatchResumeMarker( this._checkVersion );
		// The first resumePos entries in filtered order were finished in an earlier run. update
		// filters in the same order, so the indices line up.
		for ( int i = 0; i < resumeMarker.resumePos; i++ )
		{
			totalSize -= _checkList[i].m_size;
			totalNum -= _checkList[i].m_aFilePath.Count;
		}

		outSize = totalSize;
		outNum = totalNum;
	}

	/**
	現行では最もこのメソッドをcallします
	noatlasを試す場合にはlocalUpdate->update->clearCacheのコールがおすすめ
	 */
	public IEnumerator update()
	{
		this._log( "update開始" );

		this._log( "カタログ初期化" );
		// If the log is missing or corrupt, _updateExistList wipes the patch data and returns 0,
		// which forces a full download.
		this._version = _updateExistList();

		this._log( "ローカルバージョン:" + this._version );
		this._log( "チェックバージョン:" + this._checkVersion );

		// _latestList starts from the installed bundles; unchanged and newly downloaded bundles
		// are merged into it as the run proceeds.
		_latestList = new List<PatchBundle>( _existList );

		//パッチチェック対象ライブラリなしなら終わり
		if ( _checkVersion <= _version )
		{
			this._log( "更新する必要なし" );

			// These lists are cleared, but _latestList stays populated, so the lookup methods
			// still work after an early exit.
			this._existList.Clear();
			this._checkList.Clear();

			if ( m_completeListener != null )
			{
				m_completeListener( this );
			}
			yield break;
		}

		int downloadSize = 0;
		int downloadNum = 0;
		// The totals are taken before _checkList is narrowed below, and they seed the
		// remaining-time estimate.
		selectDownloadSizeInfo( out downloadSize, out downloadNum );

		List<PatchBundle> downloadList = new List<PatchBundle>( this._checkList );
		_checkList.Clear();
		// Splits the server list into two groups. Bundles that are new or have a different version
		// stay in _checkList for download, and unchanged bundles go straight into _latestList.
		// Example: if A v3 is installed and the server lists A v3 and B v1, A is merged and B is
		// downloaded.
		for ( int i = 0; i < downloadList.Count; i++ )
		{
			PatchBundle target = downloadList[i];
			if ( _canUpdate( _existList, target ) )
			{
				_checkList.Add( target );
			}
			else
			{
				_addLatest( target );
			}
		}

		//レジュームマーカー確認
		PatchResumeMarker resume = new PatchResumeMarker( this._checkVersion );
		// Bundles before the resume position count as installed without being downloaded again;
		// the marker applies only if it was saved for this same target version.
		for ( int i = 0; i < resume.resumePos; i++ )
		{
			_addLatest( _checkList[i] );
		}

		DownloadTimeChecker progressChecker = new DownloadTimeChecker( downloadSize, downloadNum );

		this._log( "更新開始" );

		int nextIndex = resume.resumePos;
		// At most three bundles are in flight at once.
		int maxRequest = 3;

		List<PatchBundle> requestList = new List<PatchBundle>();
		// This list runs parallel to requestList: each position holds that request's index in
		// _checkList and is used for resume bookkeeping.
		List<int> rsuestIndexList = new List<int>();

		while ( true )
		{
			//一度に読みに行くバンドルの数を増やす
			for ( int i = 0; i < maxRequest; i++ )
			{
				// Slots are refilled only after finished entries are removed at the end of a pass,
				// so requestList never exceeds maxRequest.
				if ( _checkList.Count <= nextIndex || maxRequest <= requestList.Count )
				{
					//もう読みに行くファイルがないか限界
					break;
				}

				PatchBundle target = _checkList[nextIndex];
				requestList.Add( target );
				rsuestIndexList.Add( nextIndex );

				nextIndex++;

				// The loader starts asynchronously; completion is polled through m_wasRequestDone
				// on later frames.
				target.request( m_baseUrl );
			}

			//通信が終わるのを待つ
			yield return null;

			//リクエストの終了監視
			for ( int i = 0; i < requestList.Count; i++ )
			{
				PatchBundle target = requestList[i];

				//リクエスト未着手
				if ( target.m_wasRequestDone == false )
				{
					continue;
				}

				// A null marks a finished slot; nulls are removed only after this loop so that
				// index i stays valid during the pass.
				requestList[i] = null;

				progressChecker.startWrite();
				//プラットフォーム単位のバンドルに分解書き出し
				//同期可能なものは同期する
				//這いずりながら同期するためにyieldが挟まっている
				while ( true )
				{
					//エラー確認
					if ( target.m_wasRequestError == true )
					{
						break;
					}

					//書き終わったらbreak
					if ( target.outputPatchFileNext() == false )
					{
						break;
					}

					//フレームまたぎ
					yield return null;
				}
				progressChecker.endWrite();

				//エラー確認
				if ( target.m_wasRequestError == true )
				{
					string dispError = target.m_requestError + "\nurl:" + m_baseUrl + target.m_cacheUrl
							+ "\nver:" + target.m_version + "\nsiz:" + target.m_size;
					DebugUtil.printf( "!! パッチエラー発生" );
					DebugUtil.printf( dispError );

					//通信失敗したらもう一度試す
					bool bRetry = false;
					bool bDecide = false;
					// With the profile flag set, the dialog offers yes and no and the user may
					// cancel; otherwise it shows only a close button, which always leads to a
					// retry.
					if ( ProfileSystem.getInstance().m_bNetRetryCancelToTitle == true )
					{
						new WindowYesNoWindow(
								new WindowYesNoWindowConfig()
									.addTexts( 1375 )
									.addYesNoButton( 28, 2100 )
									.addInputLevel( 10 )
									.addParent( ProcessMain.getInstance().getPriority( PriorityDefine.DIALOG ) )
									.addClosedCallback( ( WindowYesNoWindow window ) =>
														{
															bRetry = window.m_bWasYes;
															window.release();
															bDecide = true;
														} )
							);
					}
					else
					{
						new WindowYesNoWindow(
								new WindowYesNoWindowConfig()
									.addTexts( 1375 )
									.addCloseButton( 28 )
									.addInputLevel( 10 )
									.addParent( ProcessMain.getInstance().getPriority( PriorityDefine.DIALOG ) )
									.addClosedCallback( ( WindowYesNoWindow window ) =>
														{
															bRetry = true;
															window.release();
															bDecide = true;
														} )
							);
					}

					// The coroutine yields frame by frame until the dialog's close callback sets
					// bDecide.
					while ( bDecide == false )
					{
						yield return null;
					}

					if ( bRetry == true )
					{
						// The old loader is released before the new request, and the slot is
						// restored so the next pass polls this bundle again from its first file.
						target.dispose();
						target.request( m_baseUrl );
						requestList[i] = target;	//参照を消してるので代入しかえす
					}
					else
					{
						// Cancelling leaves the resume marker on disk, so the next run for the
						// same version restarts from the last saved position.
						m_lastError = target.m_requestError;

						//通信失敗したらエラー終了させて通信エラー状態に移行
						if ( m_errorListener != null )
						{
							m_errorListener( this );
						}
						yield break;
					}
				}
				else
				{
					// On success the bundle is merged into _latestList and its downloaded data is
					// released.
					_addLatest( target );
					target.dispose();
				}

				//転送速度に応じて残り時間推移
				m_restTimeSec = progressChecker.addProgress( target.m_size, target.m_aFilePath.Count );

				//フレームまたぎ
				yield return null;
			}

			// minIndex is the smallest _checkList index among this pass's requests, finished or
			// not.
			int minIndex = int.MaxValue;
			rsuestIndexList.ForEach( ( int i ) => { minIndex = Mathf.Min( i, minIndex ); } );

			//終了フラグがついている要素を削除
			while ( true )
			{
				int deleteIndex = requestList.IndexOf( null );
				if ( deleteIndex == -1 )
				{
					//もうないです
					break;
				}

				// The resume position is saved only when the lowest outstanding bundle finishes,
				// so it never skips an unfinished one. Example: with 4, 5 and 6 in flight,
				// finishing 5 and 6 saves nothing; finishing 4 saves 4, and a restart resumes from
				// bundle 4.
				if ( rsuestIndexList[deleteIndex] == minIndex )
				{
					resume.outputLog( minIndex );
				}

				requestList.RemoveAt( deleteIndex );
				rsuestIndexList.RemoveAt( deleteIndex );
			}

			// The percentage counts dispatched bundles rather than finished ones. Example: 3 of 12
			// dispatched gives 25.
			m_progressPer = (int)Mathf.Floor( (float)nextIndex / (float)_checkList.Count * 100f );
			if ( m_progressListener != null )
			{
				//UI表示を更新して
				m_progressListener( this );
			}

			//もう全部終わったので終了
			if ( _checkList.Count <= nextIndex && requestList.Count == 0 )
			{
				break;
			}
		}

		//100%保証
		m_progressPer = 100;
		if ( m_progressListener != null )
		{
			//UI表示を更新して
			m_progressListener( this );
		}

		yield return null;

		//バージョンとインデックスを進ませる
		_fixedUpdate( _checkVersion, _checkIndexes );
		this._log( "バージョンスタンプ更新終了" );

		//履歴更新
		_latestList = _makePatchBundleListFromIndexes( _checkIndexes );

		//不要なバンドルを削除
		this._log( "必要なくなったファイルを削除" );
		try
		{
			List<string> oldFileList = new List<string>();
			_existList.ForEach( ( PatchBundle a ) =>
			{
				oldFileList.AddRange( a.m_aFilePath );
			} );
			List<string> latestFileList = new List<string>();
			_latestList.ForEach( ( PatchBundle a ) =>
			{
				latestFileList.AddRange( a.m_aFilePath );
			} );

			// Files listed in the old log but absent from the new index are deleted. An exception
			// stops the remaining deletions but not completion.
			oldFileList.ForEach( ( string a ) =>
			{
				if ( latestFileList.Contains( a ) == false )
				{
					string deleteFilepath = Application.persistentDataPath + "/patch/" + a;
					File.Delete( deleteFilepath );
					this._log( deleteFilepath + "を削除" );
				}
			} );
		}
		catch ( Exception e )
		{
			this._log( "ファイル削除でエラー発生:" + e.Message );
			DebugUtil.warning( "ファイル削除でエラー発生:" + e.Message );
		}

		//もう使わないので
		this._existList.Clear();
		this._checkList.Clear();
		this._checkIndexes = String.Empty;

		// The resume marker is removed only after a fully successful run.
		resume.deleteLog();

		this._log( "カタログ初期化終了" );

		if ( m_completeListener != null )
		{
			m_completeListener( this );
		}

		// Unity's asset bundle cache is cleaned after the complete listener has run.
		Caching.CleanCache();
	}

	/// <summary>
	/// Wipes the log, the patch directory, the resume marker and Unity's cache, then resets the
	/// in-memory state to version 0.
	/// </summary>
	public void clearCache()
	{
		this._log( "clearCache開始" );

		CommonIndicator indicator = CommonIndicator.getInstance();
		indicator.show();

		//履歴破棄
		this._log( "ログ削除" );
		TemporaryFile logFile = new TemporaryFile( _patchLogFilename, false );
		logFile.clear();

		//公開領域破棄(TemporaryFileを使うと変なことになるので直接IO操作)
		string path = Application.persistentDataPath + "/patch";
		if ( Directory.Exists( path ) == true )
		{
			Directory.Delete( path, true );
		}
		PatchResumeMarker resume = new PatchResumeMarker( 0 );
		resume.deleteLog();

		this._log( "キャッシュの準備確認" );
		// This spins until Unity reports its cache ready, because CleanCache is called only after
		// that.
		while ( Caching.ready == false )
		{
			//wait…
		}

		this._log( "キャッシュクリア" );
		Caching.CleanCache();

		this._log( "clearCache終了" );

		//もう使わないので
		this._version = 0;
		this._existList.Clear();
		this._latestList.Clear();

		indicator.hide();
	}

	public bool isUpdate()
	{
		// Reloads the log, which may reset it to 0, and reports whether the target version is
		// newer.
		int exists = _updateExistList();
		return ( exists < _checkVersion ) ? true : false;
	}

	public string filePathToPatchFilePath( string filename )
	{
		// Returns a file URL named by the file's hash if some bundle in _latestList lists that
		// hash; otherwise it returns an empty string, which exists() reads as absent.
		string filePathHash = _nameToHash( filename );
		PatchBundle bundle = _selectPatchBundleFromLatest( filePathHash );
		if ( bundle == null )
		{
			return String.Empty;
		}
		return "file:///" + Application.persistentDataPath + "/patch/" + filePathHash;
	}

	public int selectBundleVersion( string filename )
	{
		string filePathHash = _nameToHash( filename );
		PatchBundle bundle = _selectPatchBundleFromLatest( filePathHash );
		if ( bundle == null )
		{
			// A file that no patch covers reports version 1.
			return 1;
		}
		return bundle.m_version;
	}

	public string filenameToBundlepath( string filename )
	{
		return _nameToHash( filename );
	}

	public bool exists( string filename )
	{
		return ( ( string.IsNullOrEmpty( filePathToPatchFilePath( filename ) ) ) ? false : true );
	}

	public uint selectBundleCrc( string filename )
	{
		string filePathHash = _nameToHash( filename );
		PatchBundle bundle = _selectPatchBundleFromLatest( filePathHash );
		if ( bundle == null )
		{
			// A file that no patch covers reports CRC 0.
			return 0;
		}
		return bundle.m_crc;
	}

	public int m_progressPer { get; private set; }
	public int m_restTimeSec { get; private set; }
	public string m_lastError { get; private set; }

	public Action<Patcher> m_progressListener { private get; set; }
	public Action<Patcher> m_errorListener { private get; set; }
	public Action<Patcher> m_completeListener { private get; set; }

	public string m_baseUrl { private get; set; }

	//==============================
	// private
	//==============================
	const string _SYSTEM_VERSION = "1.4";
	string _patchLogFilename;
	int _version;
	int _checkVersion = 1;
	List<PatchBundle> _existList = new List<PatchBundle>();	    //読みこんだパッチカタログ
	string _checkIndexes = String.Empty;
	List<PatchBundle> _checkList = new List<PatchBundle>();		//確認したパッチカタログ
	List<PatchBundle> _latestList = new List<PatchBundle>();    //導入しようとしているパッチカタログ

	static MD5CryptoServiceProvider _md5 = new MD5CryptoServiceProvider();

	public void release()
	{
		m_progressListener = null;
		m_errorListener = null;
		m_completeListener = null;
	}

	/// <summary>
	/// Upper-casing the name makes the key case-insensitive. The name is then UTF-8 encoded,
	/// MD5-hashed and written as lowercase hex, of which the first 16 characters are kept. Example:
	/// "a.png" and "A.PNG" give the same key.
	/// </summary>
	string _nameToHash( string filename )
	{
		//一回大文字に変換しておくと大文字小文字の扱いがいらなくなる
		byte[] bs = _md5.ComputeHash( Encoding.UTF8.GetBytes( filename.ToUpper() ) );

		var sb = new StringBuilder();

		foreach ( byte b in bs )
		{
			sb.Append( b.ToString( "x2" ) );
		}

		string text = sb.ToString().Substring( 0, 16 );

		return text;
	}

	PatchBundle _selectPatchBundleFromLatest( string filePathHash )
	{
		// The first bundle whose asset list holds the key wins.
		for ( int i = _latestList.Count, j = 0; j < i; j++ )
		{
			if ( _latestList[j].contains( filePathHash ) == false )
			{
				continue;
			}
			return _latestList[j];
		}
		return null;
	}

	//バージョンは数値になおして小さいほうへ丸められてたどり着いたバージョンを返す
	int _updateExistList()
	{
		// The log's first line is "systemVersion,version,os", and the rest is index text. Any
		// failure falls into the catch: a missing file, a line with no newline (Substring throws
		// on -1), fewer than three fields, a non-android OS, a system version other than
		// _SYSTEM_VERSION, or a non-numeric version.
		try
		{
			//ログが存在しているか
			if ( TemporaryFile.isExists( _patchLogFilename ) == false )
			{
				//永久ローカルにある
				throw new Exception( "patch log not found." );
			}

			this._existList.Clear();
			TemporaryFile logfile = new TemporaryFile( _patchLogFilename, false );

			//ログをロード
			string logtext = logfile.readCryptText();

			//先頭行はバージョン
			int currentTop = logtext.IndexOf( "\n" );
			string versionLine = logtext.Substring( 0, currentTop );

			//ファイルの分解を文字列なので複雑に
			string[] elements = versionLine.Replace( "\r", string.Empty ).Replace( "\n", string.Empty ).Split( ","[0] );
			//GSDefineのSYSTEM_VERSION
			//バージョン
			//OS(android / ios)
			string systemVersion = elements[0];
			string patcherVersion = elements[1];
			string os = elements[2];

			//OSが間違っていたらもう一度作る
			if ( os.Contains( "android" ) == false )
			{
				//ｱﾝﾄﾞﾛｲﾄﾞじゃなきゃだめ！
				throw new Exception( "invalid device." );
			}

			//アプリのパッチを適用するシステムが変わっていたら再構築呼び出し
			if ( systemVersion != _SYSTEM_VERSION )
			{
				throw new Exception( "unmatch system version." );
			}

			//処理に使うバージョンを上書き
			_version = Convert.ToInt32( patcherVersion );

			//最初の行はパッチバージョンなので取り除いた後に
			this._existList = _makePatchBundleListFromIndexes( logtext.Remove( 0, currentTop ) );
		}
		catch ( Exception e )
		{
			//何かしらエラーがあったなら最悪パッチシステムを補修
			clearCache();

			//これで初期化
			_version = 0;
			this._existList.Clear();

			PatchResumeMarker resume = new PatchResumeMarker( 0 );
			resume.deleteLog();

			// Writes a header-only log at version 0, so the next load parses cleanly.
			_fixedUpdate( 0, string.Empty );
			DebugUtil.warning( "パッチ情報が壊れている:" + e.Message + ":" + e.StackTrace );
		}

		return _version;
	}

	/// <summary>
	/// Returns the first bundle with the given hash, or null if none has it.
	/// </summary>
	PatchBundle selectPatchBundleWhere( List<PatchBundle> checkList, string bundleHash )
	{
		PatchBundle result = null;
		foreach ( PatchBundle a in checkList )
		{
			if ( a.m_bundleHash != bundleHash )
			{
				continue;
			}
			result = a;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns true when the target's hash is not in the list, or when the listed entry has a
	/// different version.
	/// </summary>
	bool _canUpdate( List<PatchBundle> checkList, PatchBundle target )
	{
		for ( int i = checkList.Count, j = 0; j < i; j++ )
		{
			if ( checkList[j].equals( target ) == false )
			{
				continue;
			}
			return checkList[j].canUpdate( target );
		}
		return true;
	}

	//パッチが重複して適用されてもいいように
	//パッチの履歴にバンドルのハッシュ値が存在していたらマージする
	//常に最新バージョンを使用する
	void _addLatest( PatchBundle target )
	{
		for ( int i = _existList.Count, j = 0; j < i; j++ )
		{
			if ( _latestList[j].equals( target ) == false )
			{
				continue;
			}

			_latestList[j].merge( target );
			return;
		}

		_latestList.Add( target );
	}

	/// <summary>
	/// Writes the header line followed by the index text through writeCryptText, in the format
	/// _updateExistList parses back.
	/// </summary>
	void _fixedUpdate( int nextVersion, string indexes )
	{
		this._version = nextVersion;	//成功したバージョンを適用する

		TemporaryFile logfile = new TemporaryFile( _patchLogFilename, false );
		string logtext = string.Empty;
		logtext += _SYSTEM_VERSION;			//パッチャーの対応バージョンを先頭に
		logtext += ",";
		logtext += this._version;
		logtext += ",";
		logtext += "android";	//android書き出されたパッチであることを記載する
		logtext += "\n";
		logfile.writeCryptText( logtext + indexes );
	}

	void _log( string text )
	{
	}

	void _defaultProgressListener( Patcher a )
	{
	}
	void _defaultErrorListener( Patcher a )
	{
	}
	void _defaultCompleteListener( Patcher a )
	{
	}

	//指定テキストの文字列内容をパッチバンドルのリストに
	List<PatchBundle> _makePatchBundleListFromIndexes( string text )
	{
		// A line containing "@" starts a bundle, whose fields are 0 name, 1 version, 4 size, 5 CRC
		// and 6 sum; fields 2 and 3 are not read. Other lines with at least two comma fields add
		// field 0 as an asset key to the most recent bundle, so a header must come first. Lines
		// with fewer than two fields are skipped.
		List<PatchBundle> result = new List<PatchBundle>();

		string[] lines = text.Split( "\n"[0] );
		PatchBundle current = null;
		for ( int i = 0; i < lines.Length; i++ )
		{
			string line = lines[i];
			bool top = ( line.IndexOf( "@" ) != -1 ) ? true : false;

			string trimted = line.Replace( "\r", string.Empty ).Replace( "\n", string.Empty );
			string[] atr = trimted.Split( ","[0] );

			if ( atr.Length <= 1 )
			{
				//ごみのため
				continue;
			}

			if ( top == true )
			{
				//固有ヘッダー
				string bundlename = atr[0].Replace( "@", string.Empty );
				int version = AScomp.toInt( atr[1] );
				int size = AScomp.toInt( atr[4] );
				uint crc = AScomp.toUint( atr[5] );
				string sum = atr[6];
				current = new PatchBundle( bundlename, version, crc, size, sum );
				result.Add( current );
			}
			else
			{
				//パッチ名があった、ファイルリストに追加
				current.addAssetPath( atr[0] );
			}
		}

		return result;
	}

	/**
	現在転送しているデータの速度を測るためのクラス
	 */
	class DownloadTimeChecker
	{
		Stopwatch totalLap = Stopwatch.StartNew();
		Stopwatch writeLap;
		int _totalSize;
		int _totalNum;
		int _progressSize;
		int _progressNum;
		long _progressNumTime;

		public DownloadTimeChecker( int totalSize, int totalNum )
		{
			this._totalSize = totalSize;
			this._totalNum = totalNum;
		}

		public void startWrite()
		{
			this.writeLap = Stopwatch.StartNew();
		}

		public void endWrite()
		{
			this.writeLap.Stop();
		}

		public int addProgress( int size, int num )
		{
			this._progressSize += size;
			// The byte rate uses the total elapsed time minus the accumulated write time. A zero
			// rate becomes 1 so that the division below stays finite.
			float sizepms = _progressSize / Mathf.Max( 1.0f, (float)( totalLap.ElapsedMilliseconds - _progressNumTime ) );
			sizepms = ( sizepms == 0.0f ) ? 1.0f : sizepms;
			float sizetime = ( (float)this._totalSize - (float)this._progressSize ) / sizepms / 1000.0f;	//byte per ms

																							//本来ファイルに書き出す時間も考慮するべきだが
																							//勤めて滑らかに進捗表示をしたいので
																							//通信終了時間と書き込みに必要な時間のうち早く終わるほうを採用

			//もう一つのクソみたいに遅いパフォーマンス
			this._progressNum += num;
			this._progressNumTime += this.writeLap.ElapsedMilliseconds;
			float numpms = _progressNum / Mathf.Max( 1.0f, (float)_progressNumTime );
			numpms = ( numpms == 0.0f ) ? 1.0f : numpms;
			float numtime = ( (float)this._totalNum - (float)this._progressNum ) / numpms / 1000.0f;    //number per ms

			// The two estimates are added and then rounded up. Example: 8000 bytes left at 2
			// bytes/ms gives 4 s, and 6 files left at 0.01 files/ms gives 0.6 s, so the result is
			// 5.
			return (int)Mathf.Ceil( sizetime + numtime );
		}
	}

	/// <summary>
	/// One index entry: the hash name, version, CRC, size, sum and asset keys, plus the loader that
	/// exists only while a download is active.
	/// </summary>
	class PatchBundle
	{
		List<string> _assetPathList = new List<string>();
		PatchLoader _loader;
		//==================================
		// public
		//==================================
		public PatchBundle( string bundlename, int version, uint crc, int size, string sum )
		{
			this.m_bundleHash = bundlename;
			this.m_version = version;
			this.m_crc = crc;
			this.m_size = size;
			this.m_sum = sum;
		}

		public void addAssetPath( string path )
		{
			this._assetPathList.Add( path );
		}

		public void removeAssetPath( string path )
		{
			for ( int i = 0; i < _assetPathList.Count; i++ )
			{
				if ( _assetPathList[i] == path )
				{
					_assetPathList.RemoveAt( i );
					break;
				}
			}
		}

		public List<string> m_aFilePath { get { return this._assetPathList; } }

		public string m_bundleHash { get; private set; }                                          //バンドルファイル名
		public bool m_wasRequestDone { get { return this._loader.m_isDone; } }               //リクエスト完了
		public bool m_wasRequestError { get { return this._loader.m_isError; } }                 //リクエストで問題発生
		public string m_requestError { get { return this._loader.m_error; } }                  //リクエストで発生したエラー
		/// <summary>
		/// The download path is relative to the base URL, for example "7/&lt;hash&gt;.unity3d" for
		/// version 7.
		/// </summary>
		public string m_cacheUrl { get { return m_version + "/" + this.m_bundleHash + ".unity3d"; } }
		public int m_version { get; private set; }													//バンドルのバージョン
		public uint m_crc { get; private set; }													//バンドルの負荷検査値
		public int m_size { get; private set; }                                                  //バンドルのファイルサイズ
		public string m_sum { get; set; }
		public float m_dlbpms { get { return this._loader.m_dlbpms; } }
		public float m_writebpms { get { return this._loader.m_writebpms; } }

		public bool contains( string filename )
		{
			return ( ( _assetPathList.IndexOf( filename ) == -1 ) ? false : true );
		}

		/// <summary>
		/// Identity is the hash alone; version and contents are ignored.
		/// </summary>
		public bool equals( PatchBundle bundle )
		{
			if ( m_bundleHash != bundle.m_bundleHash )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any version difference counts, in either direction. Example: installed v5 against server
		/// v3 returns true.
		/// </summary>
		public bool canUpdate( PatchBundle bundle )
		{
			if ( this.equals( bundle ) == false )
			{
				return false;
			}
			if ( bundle.m_version == m_version )
			{
				return false;
			}
			return true;
		}

		//変数の値をコピーして、ファイルリストをマージする
		public void merge( PatchBundle target )
		{
			//一番新しいバージョンを残して
			this.m_version = Mathf.Max( target.m_version, this.m_version );
			//別のバンドルのcrcを導入
			this.m_crc = target.m_crc;
			//別のバンドルのsumを導入
			this.m_sum = target.m_sum;
			//アセットリストもaddしておく、重複は許さない
			for ( int i = target._assetPathList.Count, j = 0; j < i; j++ )
			{
				if ( this._assetPathList.IndexOf( target._assetPathList[j] ) != -1 )
				{
					continue;
				}
				this._assetPathList.Add( target._assetPathList[j] );
			}
		}

		/// <summary>
		/// Each call creates a fresh loader and does not release the previous one, so callers
		/// dispose first, as the retry path does.
		/// </summary>
		public void request( string rootUrl )
		{
			string url = rootUrl + m_cacheUrl;
			_loader = new PatchLoader( url, m_size, m_sum );
			_loader.request();
		}

		public void dispose()
		{
			if ( _loader == null )
			{
				//もうないです
				return;
			}
			_loader.release();
			_loader = null;
		}

		public bool outputPatchFileNext()
		{
			return _loader.outputPatchFileNext();
		}
		//==================================
		// inner class
		//==================================
		private sealed class PatchLoader : AbstractWWWLoader
		{
			private int _size = 0;
			private string _sum;
			private Stopwatch _stopwatch;

			public List<BundleInfo> m_restOutputBundleInfos;

			public int m_bytesDownloaded { get; private set; }

			public PatchLoader( string url, int size, string sum ) : base( url )
			{
				this._size = size;
				this._sum = sum;
			}

			public override Byte[] bytes { get { return null; } }
			public override string text { get { return null; } }
			public override Texture2D texture { get { return null; } }
			public override AssetBundle assetBundle { get { return null; } }

			/// <summary>
			/// The first call decodes and verifies the whole download and deserializes the file
			/// list; each call, including the first, writes at most one file.
			/// </summary>
			public bool outputPatchFileNext()
			{
				//パッチバンドルを解読して書き出しています

				//まだバイナリは解読されていない
				if ( m_restOutputBundleInfos == null )
				{
					byte[] btr = _www.bytes;

					//暗号解除
					if ( _sum.Length >= 4 )
					{
						// The sum is parsed as hex. Even-indexed bytes are XORed with bits 8 to 15
						// of that value, and odd-indexed bytes with bits 0 to 7.
						int cryptType = int.Parse( _sum, System.Globalization.NumberStyles.HexNumber );
						byte[] cryptArray = new byte[] {
							(byte) ( ( cryptType >> 0x08 ) & 0xff ),
							(byte) ( cryptType & 0xff ),
						};
						for ( int i = 0; i < btr.Length; i++ )
						{
							int index = ( i & 0x01 );
							btr[i] ^= cryptArray[index];
						}
					}

					// The decoded bytes must hash to the sum. Because _testSum compares against
					// exactly four lowercase hex digits, only a four-character sum can pass.
					if ( _testSum( btr ) == false )
					{
						string genhash = _computeHash( btr ).Substring( 0, 4 );
						m_error = "sum error." + _sum.ToString() + ":" + genhash;
						return false;
					}

					//バイナリ解読
					try
					{
						using ( System.IO.MemoryStream cMemoryStream = new System.IO.MemoryStream( btr ) )
						{
							var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
							binaryFormatter.Binder = new BundleInfoBinder();
							m_restOutputBundleInfos = binaryFormatter.Deserialize( cMemoryStream ) as List<BundleInfo>;
						}
					}
					catch ( ArgumentOutOfRangeException e )
					{
						throw e;
					}
				}

				//もう解読したが全部書き出したので次のリソースファイルはありません
				if ( m_restOutputBundleInfos.Count <= 0 )
				{
					return false;
				}

				//パッチファイルを一つ書き出して、完了したっぽいのでリストから削除
				BundleInfo info = m_restOutputBundleInfos[0];
				// Files are taken from the front, so they are written in the order they were
				// serialized.
				m_restOutputBundleInfos.RemoveAt( 0 );

				//キャッシュに保存するのはログファイルと同じで、putlicデータ領域のキャッシュフォルダに送りたい
				string output = "patch/" + info.path;

				//書き出し速度計測用の時計を回す
				this._stopwatch = Stopwatch.StartNew();

				try
				{
					TemporaryFile file = new TemporaryFile( output, false );
					file.writeBytes( info.data );
				}
				catch ( Exception e )
				{
					m_error = "io error." + e.Message;
					return false;
				}

				//書き出し速度を更新
				m_writebpms += info.data.Length / Mathf.Max( 1.0f, (float)this._stopwatch.ElapsedMilliseconds );
				m_writebpms /= 2.0f;

				return true;
			}

			public float m_dlbpms { get; set; }
			public float m_writebpms { get; set; }

			protected override WWW _createWWWRequest()
			{
				//通信速度を計測
				//通信速度は通信が終わるごとに計測する
				_stopwatch = Stopwatch.StartNew();
				return new WWW( _uri );
			}

			protected override void _wwwRequestComplete()
			{
				//通信の完了したサイズがわかる
				m_bytesDownloaded = (int)( _size * m_progress );
				//通信速度の終了時刻を確定する
				m_dlbpms = _size / Mathf.Max( 1.0f, (float)_stopwatch.ElapsedMilliseconds );
			}

			protected override void _updateProgress( float progress )
			{
				base._updateProgress( progress );

				//リアルタイムで通信進捗を出す場合はこの辺を更新する
			}

			bool _testSum( byte[] bytes )
			{
				//データのチェックサムを取る
				string str = _computeHash( bytes ).Substring( 0, 4 );
				return ( this._sum == str ) ? true : false;
			}

			string _computeHash( byte[] raws )
			{
				byte[] bs = _md5.ComputeHash( raws );
				var sb = new StringBuilder();

				for ( int i = bs.Length, j = 0; j < i; j++ )
				{
					sb.Append( bs[j].ToString( "x2" ) );
				}

				// Same truncated lowercase MD5 hex as _nameToHash, but over raw bytes without
				// upper-casing; _testSum keeps only the first four characters.
				return sb.ToString().Substring( 0, 16 );
			}

			//パッチバンドルに含まれる型だけを許可する
			private sealed class BundleInfoBinder : System.Runtime.Serialization.SerializationBinder
			{
				/// <summary>
				/// Only primitives, string, BundleInfo, BundleInfo[], List&lt;BundleInfo&gt; and
				/// types of BundleInfo's own instance fields resolve. Any other type throws
				/// SerializationException, which the ArgumentOutOfRangeException handler does not
				/// catch, so it propagates to the caller.
				/// </summary>
				public override Type BindToType( string assemblyName, string typeName )
				{
					Type type = Type.GetType( typeName + ", " + assemblyName );
					if ( type == null || _isAllowed( type ) == false )
					{
						throw new System.Runtime.Serialization.SerializationException( "unexpected type:" + typeName );
					}
					return type;
				}

				static bool _isAllowed( Type type )
				{
					if ( type.IsPrimitive || type == typeof( string ) || type == typeof( List<BundleInfo> )
						|| type == typeof( BundleInfo ) || type == typeof( BundleInfo[] ) )
					{
						return true;
					}
					foreach ( var field in typeof( BundleInfo ).GetFields( System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic ) )
					{
						if ( field.FieldType == type )
						{
							return true;
						}
					}
					return false;
				}
			}
		}
	}

	/// <summary>
	/// Stores the version and resume index in patchr.log, so an interrupted update can skip bundles
	/// that were already installed.
	/// </summary>
	class PatchResumeMarker
	{
		const string _FILE_NAME = "patchr.log";
		int _checkPatchVersion;

		public PatchResumeMarker( int checkPatchVersion )
		{
			this._checkPatchVersion = checkPatchVersion;

			try
			{
				TemporaryFile log = new TemporaryFile( _FILE_NAME, false );
				Hashtable buff = log.load();

				// resumePos is taken only when the stored version matches; otherwise, or if
				// loading throws, it stays 0. Callers that only want deleteLog pass 0.
				int version = AScomp.toInt( buff["version"] ) ;
				if ( version == checkPatchVersion )
				{
					resumePos = AScomp.toInt( buff["resume"] );
				}
			}
			catch ( Exception )
			{
				//特になにもなければ一からやり直し
				resumePos = 0;
			}
		}

		public void outputLog( int pos )
		{
			Hashtable table = new Hashtable();
			table["version"] = _checkPatchVersion;
			table["resume"] = pos;

			TemporaryFile val = new TemporaryFile( _FILE_NAME, false );
			val.save( table );
		}

		public void deleteLog()
		{
			var logfile = new TemporaryFile( _FILE_NAME, false );
			logfile.clear();
		}

		public int resumePos { get; private set; }
	}
}
