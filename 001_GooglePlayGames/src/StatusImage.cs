/*
 * Turns the given clip into a button showing the player's character icon, loaded as a PNG into
 * iconNull and masked by maskMc. A click only sets _bOpen, which other code reads through
 * isProfileOpen(). openProfile() asks PlayerProfileManager to open the user's profile and sets
 * _bOpening. Each control() call waits for m_isProfileEnd, then reloads the icon from the current
 * m_characterIconId and clears both flags.
 */
using pumpkin.display;
using static ZnCallback;

public class StatusImage
{
    /// <summary>
    /// Created by ButtonManager around _mc; released through ButtonManager in release().
    /// </summary>
    private ButtonBase _btn;
    private MovieClip		_mc;

    /// <summary>
    /// Current icon image; replaced and released whenever _setImage finds a table entry.
    /// </summary>
    private PngImageLoader	_img;

    /// <summary>
    /// Set by a click and cleared only by control() after a profile opened through openProfile()
    /// has ended.
    /// </summary>
    private bool _bOpen;
    private bool _bOpening;

    public StatusImage(MovieClip mc)
    {
        _mc = mc;

        // マスク用テクスチャのサンプリングの変更
        _mc.getChildByName("maskMc").setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);

        // The loaded icon goes under iconNull, so the mask clips it to maskMc's shape.
        _mc.getChildByName("iconNull").setMask(_mc.getChildByName("maskMc"));

        _btn = ButtonManager.getInstance().createButton(mc,
                                                        _cbClick,
                                                        null,
                                                        null
                                                        );

        // The icon is drawn at construction from the profile's current icon id.
        _setImage(ProfileSystem.m_profileUser.m_characterIconId);
    }

    public bool isProfileOpen()
    {
        return _bOpen;
    }

    public bool isProfileClose()
    {
        // True whenever no openProfile() is pending, including before any has been made.
        return (_bOpening == false);
    }

    public void openProfile()
    {
        PlayerProfileManager.getInstance().Open(ProfileSystem.m_profileUser.m_userId);
        // control() reloads the icon and clears the flags only once this flag is set.
        _bOpening = true;
    }

    //************************************************************************
    //!
    //!	@brief		ボタンの有効状態を変更
    //!
    //!	@param[in]	sw	有効状態
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void enable(bool sw)
    {
        // Forwards straight to the button; _btn is null after release().
        _btn.enable(sw);
    }
    //************************************************************************
    //!
    //!	@brief		ボタンの有効状態を一時停止
    //!
    //!	@param[in]	bPause	一時停止
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void pauseButton(bool bPause)
    {
        // Removed from ButtonManager while paused and re-added on resume.
        if (bPause == true)
        {
            // 編成画面解放時はボタンマネージャから外す
            ButtonManager.getInstance().delButton(_btn);
        }
        else
        {
            // 編成画面復帰時はボタンマネージャに追加する
            ButtonManager.getInstance().addButton(_btn, 0, false);
        }
    }
    //************************************************************************
    //!
    //!	@brief		解放
    //!
    //!	@param[in]	none
    //!
    //!	@retval		none
    //!
    //************************************************************************
    public void release()
    {
        // Asks PlayerProfileManager to release its profile even if none was opened from here.
        PlayerProfileManager.getInstance().releaseProfile();

        if (_btn != null)
        {
            ButtonManager.getInstance().delButton(_btn, true);
        }
        _btn = null;

        if (_img != null)
        {
            _img.release();
        }

        _img = null;

        // Only the reference is dropped; the clip belongs to whoever passed it in and stays in
        // their display list.
        _mc = null;
    }
    //************************************************************************
    //!
    //!	@brief		毎フレーム描画
    //!
    //!	@param[in]	none
    //!
    //!	@retval		none
    //!
    //************************************************************************
    public void control()
    {
        // Only an open started here is watched; when the profile view ends, the icon is reloaded
        // from the profile.
        if (_bOpening == true && PlayerProfileManager.getInstance().m_isProfileEnd == true)
        {
            _setImage(ProfileSystem.m_profileUser.m_characterIconId);
            _bOpen = false;
            _bOpening = false;
        }
    }

    //-------------------------------------
    // ボタンクリック
    private void _cbClick(ButtonBase btn, AsPoint pt)
    {
        _bOpen = true;
    }

    // 画像設定
    private void _setImage(int charaIconId)
    {
        // txtもらってきます
        CharacterIconBase charTbl = CharacterIconTable.GetCharacterIcon(charaIconId);
        // An unknown icon id leaves the current image in place.
        if (charTbl != null)
        {
            // 前の画像は一旦削除
            if (_img != null) { _img.release(); }
            // Old image is released first so only one icon sits under iconNull.
            _img = null;

            // 画像読み込み
            _img = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + charTbl.m_fileName);

            // The new loader goes under the masked iconNull, so the mask from the constructor
            // applies to it.
            DisplayObjectContainer parent = _mc.getChildByName("iconNull") as DisplayObjectContainer;
            parent.addChild(_img);
        }
    }

}
