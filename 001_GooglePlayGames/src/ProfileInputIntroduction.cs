/*
 * Wraps the system keyboard for editing the introduction text. The constructor opens the keyboard
 * with the current text, and control() is polled until bEnd turns true. getInputText then returns
 * the edited text, or the original text after a cancel; release() closes the keyboard.
 */
using pumpkin.display;

public class ProfileInputIntroduction
{
	private bool									_bEnd = false;
	private bool								  _bCancel = false;
	private string									_inputText;

	public ProfileInputIntroduction( DisplayObjectContainer parent, string inputText)
	{
		_inputText = inputText;

		SystemKeyboard.getInstance().Open(_inputText);
	}
#region  -プロパティ ------------------------------
	/// <summary>
	/// 終了状態か否か.
	/// </summary>
	public bool bEnd
	{
		get { return _bEnd; }
	}
	/// <summary>
	/// キャンセルのステータス
	/// </summary>
	public bool m_bCancel
	{
		get { return _bCancel; }
	}
#endregion -プロパティ ------------------------------
	/// <summary>
	/// 入力文字列を返す.
	/// </summary>
	/// <returns>入力文字列</returns>
	public string getInputText()
	{
		return _inputText;
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public void release()
	{
		SystemKeyboard.getInstance().Close();
	}

	/// <summary>
	/// OK された後に文字列を取得する
	/// </summary>
	public void control()
	{
		// 処理が終了していたら終わる.
		//
		if ( _bEnd ) {
			// Once finished, the keyboard state is no longer read.
			return;
		}

		// キャンセルボタンをが押された
		if(SystemKeyboard.getInstance().isCancel())
		{
			_bCancel = true;
			_bEnd = true;
		}

		// 決定ボタンが押された
		if(SystemKeyboard.getInstance().isDone())
		{
			// テキスト内容を更新しておく
			_inputText = SystemKeyboard.getInstance().getText();
			_bEnd = true;
		}
	}
}
