/*
 * Caches up to 32 loaded MovieClips by name and hands out fresh instances of them, evicting the
 * least recently used entry when full. Each McInfo's mIndex is its recency rank, with 0 the most
 * recent; every path in GetMc shifts the other ranks before giving the chosen entry rank 0.
 * NoErrorCheck sets a flag that the next GetMc consumes to load without SWF logging.
 */
using pumpkin.display;
using pumpkin.swf;

public static class McManager
{
	private static McInfo[] mMcList = new McInfo[ ManageMax ];

	//============================================================================
	// ユーティリティ
	//============================================================================
	private const uint ManageMax = 32;
	public class McInfo
	{
		public uint mIndex;
		public string mName;
		public MovieClip mMc;

		public McInfo( string _Name, MovieClip _Mc )
		{
			reset( _Name, _Mc );
		}

		public void reset( string _Name, MovieClip _Mc )
		{
			mIndex = 0;
			mName = _Name;
			mMc = _Mc;
		}

		public MovieClip getMc()
		{
			// Returns a new instance rather than the cached clip, copying swfUri across.
			MovieClip img = mMc.newInstance();
			img.swfUri = mMc.swfUri;
			return img;
		}
	}

	//============================================================================
	// メンバ変数
	//============================================================================
	static bool mNoErrorCheck = false;

	//============================================================================
	// パブリックメソッド
	//============================================================================

	public static void NoErrorCheck()
	{
		mNoErrorCheck = true;
	}

	public static MovieClip GetMc( string _Name )
	{
		bool isErrorCheck = !mNoErrorCheck;
		// The flag is cleared on every call, even when the cache is hit and no load happens.
		mNoErrorCheck = false;

		// 使いまわしされているMovieClipを探す
		int newNo = -1;
		int oldestNo = -1;
		int oldestIndex = -1;
		int useTargetNo = -1;
		int useNum = 0;
		// newNo ends as the last empty slot, and oldestNo as the highest-ranked entry, the least
		// recently used.
		for ( int i = 0; i < mMcList.Length; i++ ) {
			// Mcインスタンスがない
			if ( mMcList[ i ] == null ) {
				newNo = i;
				continue;
			}
			useNum++;
			// 名前一致
			if ( mMcList[ i ].mName == _Name ) {
				useTargetNo = i;
				continue;
			}
			// 最も古いデータとの比較
			if ( oldestIndex < mMcList[ i ].mIndex ) {
				oldestIndex = mMcList[ i ].mIndex.toInt();
				oldestNo = i;
			}
		}

		// 使いまわしできるMovieClipがあるので使用する
		if ( useTargetNo >= 0 ) {
			int oldIdx = mMcList[ useTargetNo ].mIndex.toInt();
			// 他のMcの使用順を１つずつずらす
			for ( int i = 0; i < mMcList.Length; i++ ) {
				if ( mMcList[ i ] == null ) {
					continue;
				}
				if ( mMcList[ i ].mIndex >= oldIdx ) {
					continue;
				}
				mMcList[ i ].mIndex++;
			}
			// 対象のMcを前面に移動
			mMcList[ useTargetNo ].mIndex = 0;
			MovieClip ret = mMcList[ useTargetNo ].getMc();
			return ret;
		}

		// 使いまわしできるMovieClipがないので新規作成
		MovieClipLoggingOptions loggingOptions = MovieClipPlayer.swfLoggingOptions;
		if ( isErrorCheck == false ) {
			// エラーチェック無しのサジェストがあったのでSWF解析を止める
			MovieClipPlayer.swfLoggingOptions = MovieClipLoggingOptions.None;
		}
		MovieClip img = new MovieClip( _Name );
		// The previous logging option is restored right after the load.
		MovieClipPlayer.swfLoggingOptions = loggingOptions;

		// A failed load returns null and leaves the cache untouched.
		if ( img.movieClipInfo == null ) {
			return null;
		}

		// Mcインスタンスに空きがある
		if ( newNo >= 0 ) {
			// 他のMcの使用順を１つずつずらす
			for ( int i = 0; i < mMcList.Length; i++ ) {
				if ( mMcList[ i ] == null ) {
					continue;
				}
				mMcList[ i ].mIndex++;
			}
			// 空き領域に新しいMcを適用
			mMcList[ newNo ] = new McInfo( _Name, img );
			MovieClip ret = mMcList[ newNo ].getMc();
			return ret;
		}

		// 他のMcの使用順を１つずつずらす
		for ( int i = 0; i < mMcList.Length; i++ ) {
			mMcList[ i ].mIndex++;
		}
		// 最も古いMcに適用する
		mMcList[ oldestNo ].reset( _Name, img );
		{
			MovieClip ret = mMcList[ oldestNo ].getMc();
			return ret;
		}
	}

	public static void Reset()
	{
		for ( int i = 0; i < mMcList.Length; i++ ) {
			mMcList[ i ] = null;
		}
	}

	public static void Release( string _Name )
	{
		// Removes only the first entry with that name; the other ranks are not renumbered.
		for ( int i = 0; i < mMcList.Length; i++ ) {
			if ( mMcList[ i ] == null || mMcList[ i ].mName != _Name ) {
				continue;
			}
			mMcList[ i ] = null;
			break;
		}
	}
}
