/*
 * Creates a MyNameMc clip under the parent and writes a name into its textDt field once. It uses
 * the profile user's name when otherName is left at its default. The text is set only in the
 * constructor, so showing another name needs a new instance.
 */
using pumpkin.display;
using pumpkin.text;

public class StatusUserName
{
    private MovieClip _mc = null;			// メビーちゃん

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	parent	親
    //!
    //!	@retval		コンストラクタ
    //!
    //************************************************************************
    public StatusUserName(DisplayObjectContainer parent, string otherName = "")
    {
        _mc = ResourceManager.getInstance().createResource("MyNameMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        // Any other otherName is shown instead of the profile name.
        string name = otherName == string.Empty ? ProfileSystem.m_profileUser.m_name : otherName;
        TextControl.setText((_mc.getChildByName("textDt") as TextField), name, false, true);
    }
    //************************************************************************
    //!
    //!	@brief		解放処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
    {
        // Removes the clip from its parent before dropping it, so release() can run twice.
        if (_mc != null && _mc.parent != null)
        {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }
}
