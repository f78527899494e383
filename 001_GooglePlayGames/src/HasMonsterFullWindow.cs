/// <summary>
/// Warns that held monsters exceed the limit and offers four choices. The constructor fills message
/// 1447 with the scout unit name, the overage (total minus max), the total and the max. The
/// window's A to D choice flags reach the closed callback in that order, as extend box, synthesize,
/// sell and close. isMonsterFull is true only when the total is strictly above the max, so with max
/// 100 a total of 100 gives false and 101 gives true. release clears the callback before releasing
/// the window, so a later close cannot reach the caller.
/// </summary>
public class HasMonsterFullWindow
{
	public delegate void		ClosedDelegate( bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose );

	// ウインドウ
	private WindowYesNoWindow		_window;

	// 完了時のコールバック
	private ClosedDelegate			_closed;



	//====================
	// コンストラクタ
	//====================
	public HasMonsterFullWindow( ClosedDelegate closed, string scoutUnit )
	{
		_closed = closed;

		// オーバー数
		int overNumber = ProfileSystem.m_profileUser.m_totalMonster - ProfileSystem.m_profileUser.m_monsterMax;

		// ウインドウ
		_window = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
				.addTitle				( 1446 )
				.addTexts				( Printf.printf(
					MessageManager.getInstance().getMessage( 1447 ),
					// スカウトユニット名
					scoutUnit,
					// オーバー数
					overNumber,
					// 現在の所持数
					ProfileSystem.m_profileUser.m_totalMonster,
					// 最大数
					ProfileSystem.m_profileUser.m_monsterMax ) )
				.add4ChoiceButton		(
					701,	// Aボタンテキスト
					694,	// Bボタンテキスト
					702,	// Cボタンテキスト
					10 )	// Dボタンテキスト
				.addClosedCallback	( _cbClosed )
		);
	}


	//==========================
	// モンスター数最大数値超えフラグ取得
	//==========================
	public static bool isMonsterFull()
	{
		if ( ProfileSystem.m_profileUser.m_monsterMax < ProfileSystem.m_profileUser.m_totalMonster )	return true;

		return false;
	}


	//====================
	// リリース
	//====================
	public void release()
	{
		_closed = null;

		if ( _window != null )
		{
			_window.release();
			_window = null;
		}
	}



	//====================
	// ウインドウのコールバック
	//====================
	private void _cbClosed( WindowYesNoWindow window )
	{
		// 完了時のコールバックが指定されていれば
		if ( _closed != null )
		{
			// フラグを添えてコールバックする
			_closed(
				window.m_bWasChoiceA,	// 拡張ボックスボタン押下フラグ
				window.m_bWasChoiceB,	// 合成ボタン押下フラグ
				window.m_bWasChoiceC,	// 売却ボタン押下フラグ
				window.m_bWasChoiceD );	// 閉じるボタン押下フラグ
		}
	}
}
