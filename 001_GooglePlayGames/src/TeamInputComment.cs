/*
 * Shows a text box for changing the team comment or writing an invite greeting, inside a clip from
 * Team/UI_team.swf. The constructor picks the clip and title message by bTeamComment, adds the
 * clip to the parent, sets the title, then hands the inner text field to the base class's
 * construct. Each frame, control runs the base logic and closes the system keyboard once the base
 * reports the input has ended. Typed text is clamped through _checkCodeLength to 15 characters per
 * line and 2 lines. release detaches the clip and finalizes the button manager.
 */
using System;
using System.Collections.Generic;

public class TeamInputComment : TeamInputBase
{
    private int _maxTextCount;
    private int _maxLineCount;
    private ButtonManager _btnManager;
    private pumpkin.display.MovieClip _baseMc;

    ///////////////////////////////////////////////////////////
    // implement

	public TeamInputComment(pumpkin.display.DisplayObjectContainer parent, string startText, bool bTeamComment = false) : base()
    {
        // コントロールマネージャ作成
        this._btnManager = new ButtonManager();
        this._btnManager.initialize(14);

        // The button manager is enabled at once; release later finalizes it and drops the
        // reference.
        this._btnManager.enable(true);

        string mcname = "messageInputMc";
        int titleMsgNo = 2195;	// チームコメント変更
		this._maxTextCount = 15;
		this._maxLineCount = 2;
        // With bTeamComment false the invite greeting clip and title are used; both branches set
        // the same limits of 15 characters and 2 lines.
        if (!bTeamComment)
        {
            mcname = "inviteCommentInputMc";
            titleMsgNo = 2196;	// 挨拶文
            this._maxTextCount = 15;
            this._maxLineCount = 2;
        }

		// The clip has to exist before the title and input text fields below are looked up by
		// their tree paths inside it.
		this._baseMc = ResourceManager.getInstance().createResource(mcname, "Team/UI_team.swf");
		parent.addChild(_baseMc);

        // 入力タイトル
        TextControl.setIdText(_baseMc.getChildByTree("textMc.textDt"), titleMsgNo);

		// 入力ボックス初期化
        construct(_baseMc.getChildByTree("messageMc.textMc.textDt"), startText, true, true, true);
    }

	public override void release()
    {
        base.release();

        // The parent check skips removal when the clip was never attached or is already detached,
        // and nulling the fields makes a second release do nothing beyond base.release.
        if (this._baseMc != null && this._baseMc.parent != null)
        {
            this._baseMc.parent.removeChild(this._baseMc);
        }

        this._baseMc = null;

        if (this._btnManager != null)
        {
            this._btnManager.finalize();
        }

        this._btnManager = null;
    }
	
	public override void control()
    {
        base.control();

        // システムキーボードは閉じる
        if (this._bEnd && SystemKeyboard.getInstance().isActive())
        {
            SystemKeyboard.getInstance().Close();
        }
    }

    /// <summary>
    /// 文字数取得（コメントを決まった文字数単位でリストで返す）
    /// </summary>
    /// <returns></returns>
    private List<string> stringCount(string text)
    {
        // Splits text into chunks of _maxTextCount characters: a 31-character text with limit 15
        // gives ceil(31/15) = 3 chunks of 15, 15 and 1 characters; an empty text gives an empty
        // list.
        int pageCount = (int)Math.Ceiling((double)text.Length / (double)this._maxTextCount);

        List<string> result = new List<string>();
        for (int i = 0; i < pageCount; i++)
        {
            int index = this._maxTextCount * i;
            if (index >= text.Length)
            {
                break;
            }
            // Only the last chunk can be shorter than the limit, so it takes the rest of the
            // string.
            if (index + this._maxTextCount > text.Length)
            {
                result.Add(text.Substring(index));
            }
            else
            {
                result.Add(text.Substring(index, this._maxTextCount));
            }
        }
        return result;
    }
	
	// 入力文字数の制限
	// あふれた分はカットする
	protected override string _checkCodeLength( string inputName )
	{
        string aResult = string.Empty;
        // The clamping itself is left to TeamUtils, which gets both the per-line limit and the
        // line count.
        aResult = TeamUtils.checkTextLength(inputName, this._maxTextCount, this._maxLineCount);
        return aResult;
	}
}
