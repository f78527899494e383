/*
 * Shows a one-line input box for a team name, team ID, user ID or password, using the textInputMc
 * clip. The constructor adds the clip, then init picks the title message, length limit, clip label
 * and underline for the input type and enters the MAIN phase. Each frame control runs the base
 * logic, then a phase machine: MAIN waits for the base to set _bEnd, entering CLOSED calls the
 * close callback, and the next frame moves to END, where m_bEnd turns true. _checkCodeLength
 * removes line breaks, converts team names and passwords to full-width, and cuts text to the
 * limit.
 */
using System;

public class TeamInputSimple : TeamInputBase
{
    // 入力タイプ
    public const int INPUT_TYPE_TEAM_NAME = 0;  // チーム名
    public const int INPUT_TYPE_TEAM_ID = 1;    // チームID
    public const int INPUT_TYPE_USER_ID = 2;    // ユーザーID
    public const int INPUT_TYPE_PASSWORD = 3;   // パスワード

    // 入力ラベル
    private const string INPUT_LABEL_TEAM_NAME = "teamName";    // チーム名
    private const string INPUT_LABEL_TEAM_ID = "teamID";        // チームID
    private const string INPUT_LABEL_USER_ID = "teamName";      // ユーザーID
    private const string INPUT_LABEL_PASSWORD = "password";     // パスワード

    // 入力最大文字数
    private const int INPUT_MAX_TEAM_NAME = 10;  // チーム名
    private const int INPUT_MAX_TEAM_ID = 6;    // チームID
    private const int INPUT_MAX_USER_ID = 10;    // ユーザーID

	protected ZnCallback.DefaultCallback _cbClosed;

    /// <summary>
    /// Starts at -1 so the first setPhase(PHASE_MAIN) is not skipped by its equality guard.
    /// </summary>
    private int _phase = -1;
	private pumpkin.display.MovieClip _baseMc;
    private string _inputLabel;
    int _inputType;
	int _maxText;

	/// <summary>
	/// Set to true on every length check; nothing in this class sets it to false.
	/// </summary>
	bool _bInputOk;

	private WindowYesNoWindow _ynWnd;

    ///////////////////////////////////////////////////////////
    // 生成・削除

    public TeamInputSimple( 
        pumpkin.display.DisplayObjectContainer parent,
        int inputType,
		string startText,
		ZnCallback.DefaultCallback cbClosed=null,
        bool bGrandMenuEnable = true) : base()
    {
        this._inputType = inputType;
        this._cbClosed = cbClosed;
		this._baseMc = ResourceManager.getInstance().createResource("textInputMc", "Team/UI_teamCommon.swf");
        parent.addChild(_baseMc);

        // init must run after _baseMc is created, because it changes the clip's label and text
        // fields.
        init();

		// 入力ボックス初期化
		construct( _baseMc.getChildByTree("textDt"), startText, false, true, bGrandMenuEnable);
    }

    public override void release()
    {
        base.release();

        if (this._baseMc != null && this._baseMc.parent != null)
        {
            this._baseMc.parent.removeChild(this._baseMc);
        }

        this._baseMc = null;
    }

    ///////////////////////////////////////////////////////////
    // 制御

	public override void control()
	{
        base.control();

		// Phases run MAIN, then CLOSED, then END; END has no per-frame work.
		switch( this._phase )
		{
		case (int)PHASE_NUMBER.PHASE_MAIN:
			controlMain();
			break;
		case (int)PHASE_NUMBER.PHASE_CLOSED:
			controlClosed();
			break;
		}
	}

    // 入力タイプ
    public int m_inputType
    {
        get { return this._inputType; }
    }

	public bool m_bInputOk
	{
		get{ return this._bInputOk; }
	}

	public override bool m_bEnd {
		// Owners polling m_bEnd see true only at END, one frame after the close callback has run.
		get { return this._phase == (int)PHASE_NUMBER.PHASE_END; }
	}

    // 各入力タイプにより初期化を分ける
    private void init()
    {
        int titleMsgID = 0;     // 入力項目名メッセージID
        string underBarText = string.Empty; // 下線テキスト

        // An unknown type leaves titleMsgID and _maxText at 0 and the label null, so any non-empty
        // input is later cut to an empty string.
        switch (this._inputType)
        {
            case INPUT_TYPE_TEAM_NAME : // チーム名
                titleMsgID = 2191;
                this._maxText = INPUT_MAX_TEAM_NAME;
                this._inputLabel = INPUT_LABEL_TEAM_NAME;
                // The underline has one full-width bar per allowed character, here 10 for the
                // 10-character team name.
                underBarText = "＿＿＿＿＿＿＿＿＿＿";
                break;
            case INPUT_TYPE_TEAM_ID : // チームID
                titleMsgID = 2192;
                this._maxText = INPUT_MAX_TEAM_ID;
                this._inputLabel = INPUT_LABEL_TEAM_ID;
                underBarText = "＿＿＿＿＿＿";
                break;
            case INPUT_TYPE_USER_ID : // ユーザーID
                titleMsgID = 2193;
                this._maxText = INPUT_MAX_USER_ID;
                this._inputLabel = INPUT_LABEL_TEAM_NAME;
                underBarText = "＿＿＿＿＿＿＿＿＿＿";
                break;
            case INPUT_TYPE_PASSWORD:
                titleMsgID = 2194;
                this._maxText = 8;
                this._inputLabel = INPUT_LABEL_PASSWORD;
                underBarText = "＿＿＿＿＿＿＿＿";
                break;
            default :
                break;
        }

        // チーム名入力
        ZnUtils.StopLabel(_baseMc, this._inputLabel);

        TextControl.setIdText(this._baseMc.getChildByTree("titleDt"), titleMsgID);
        TextControl.setText(this._baseMc.getChildByTree("underBarDt"), underBarText);

        setPhase(PHASE_NUMBER.PHASE_MAIN);
    }

    private void setPhase(PHASE_NUMBER phase)
    {
        // The guard makes a repeated request for the current phase a no-op, so each entry action
        // runs once per change.
        if (this._phase == (int)phase)
        {
            return;
        }

        this._phase = (int)phase;

        // END has no entry action; reaching it only changes what m_bEnd returns.
        switch(this._phase)
        {
            case (int)PHASE_NUMBER.PHASE_MAIN:
                phaseMain();
                break;
            case (int)PHASE_NUMBER.PHASE_CLOSED:
                phaseClosed();
                break;
        }
    }

    private void phaseMain()
    {
        this._bActive = true;
    }

    private void controlMain()
    {
        if (this._bEnd)
        {
            // _bEnd is set by the base class when input finishes.
            setPhase(PHASE_NUMBER.PHASE_CLOSED);
        }
    }

    private void phaseClosed()
    {
        // クローズコールバック
        if (this._cbClosed != null)
        {
            // Runs once, on entering CLOSED.
            this._cbClosed();
        }
    }

    private void controlClosed()
    {
        // END is reached on the frame after CLOSED was entered.
        setPhase(PHASE_NUMBER.PHASE_END);
    }

	// 入力文字数の制限
	// あふれた分はカットする
	protected override string _checkCodeLength( string inputName )
	{
        this._bInputOk = true;

		// The base's line-break markers are removed, because this box takes a single line.
		if( inputName.IndexOf(REPLACE_ENTER_R) >= 0 )
		{
            inputName = inputName.Replace(REPLACE_ENTER_R, string.Empty);
		}
		if( inputName.IndexOf(REPLACE_ENTER_N) >= 0 )
		{
            inputName = inputName.Replace(REPLACE_ENTER_N, string.Empty);
		}

        // STDe_4187 チーム名とパスワードは全角文字変換を行う
        if (this._inputType == INPUT_TYPE_TEAM_NAME ||
            this._inputType == INPUT_TYPE_PASSWORD)
        {
            // Conversion happens before truncation, so the limit counts the converted characters.
            inputName = ZnUtils.str2zenkaku(inputName);
            inputName = ZnUtils.str2zenkakuKana(inputName);
        }

        // 指定文字数以上は切り落とす
        if (inputName.Length > this._maxText)
        {
            // A team ID of "12345678" with limit 6 becomes "123456".
            inputName = inputName.Substring(0, this._maxText);
        }

        return inputName;
	}

    private enum PHASE_NUMBER
    {
        PHASE_MAIN = 0,
        PHASE_CLOSED = 1,
        PHASE_END = 2,
    }
}
