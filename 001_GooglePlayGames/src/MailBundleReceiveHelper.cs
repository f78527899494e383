/*
 * Shows one received mail attachment as a row in a scroll list, with an icon, a name text and a
 * count text. The constructor builds the row clip from the mailbox UI resource and records its
 * height. `_afterLoad` then runs `_setupDisplay`, which picks the frame label from the mail's
 * divtype. It hides the placeholder clip, slots a sprite holding an asynchronous PNG loader into
 * the placeholder's position, and fills both text fields. When the image arrives, `_cbLoaded` fits
 * it to the placeholder size. The row ignores touches and hover, and `release` detaches the icon
 * sprite before freeing the loader.
 */
using pumpkin.display;
using pumpkin.events;

public class MailBundleReceiveHelper : ScrollViewItemBase
{
    private MailInfo		_mailInfo;
    /// <summary>
    /// Taken in the constructor before any icon is added, so the scroll size is the clip's design
    /// height.
    /// </summary>
    private float			_mcHeight;
    private Sprite			_iconParent;
    /// <summary>
    /// Placeholder width, which `_cbLoaded` uses as the target length for the image's longer side.
    /// </summary>
    private float			_iconSize;
    private PngImageLoader	_loader;

    public MailBundleReceiveHelper(MailInfo mailInfo)
        : base (ResourceManager.getInstance().createResource("AllOpenListBtn", MailboxMenu.UI_MAILBOX_SWF))
    {
        DebugUtil.assert((_mc.getChildByName("textMc") != null), "MailBundleReceiveHelper.as:467");
        DebugUtil.assert((_mc.getChildByName("itemNumMc") != null), "MailBundleReceiveHelper.as:468");
        _mailInfo = mailInfo;
        _mcHeight = _mc.height;
    }

    private static string _LABEL_ITEM = "item";
    private static string _LABEL_MONSTER = "monsIcon";

    private void _setupDisplay()
    {
        string resname	= MailboxUtility.getAttachmentSmallIconFilenameByMailInfo(_mailInfo);

        MovieClip iconnull = null;
        // Divtype 3 uses the monster label and the "monsters" placeholder; 1, 2, 4 and 5 use the
        // item label and "iconNull". Any other value asserts and leaves iconnull null, so no icon
        // is loaded but the texts are still set.
        if (_mailInfo.m_divtype == 1)
        {
            ZnUtils.StopLabel(_mc, _LABEL_ITEM);
            iconnull = _mc.getChildByName("iconNull") as MovieClip;
            iconnull.visible = false;
        }
        else if (_mailInfo.m_divtype == 2)
        {
            ZnUtils.StopLabel(_mc, _LABEL_ITEM);
            iconnull = _mc.getChildByName("iconNull") as MovieClip;
            iconnull.visible = false;
        }
        else if (_mailInfo.m_divtype == 3)
        {
            ZnUtils.StopLabel(_mc, _LABEL_MONSTER);
            iconnull = _mc.getChildByName("monsters") as MovieClip;
            iconnull.visible = false;
        }
        else if (_mailInfo.m_divtype == 4)
        {
            ZnUtils.StopLabel(_mc, _LABEL_ITEM);
            iconnull = _mc.getChildByName("iconNull") as MovieClip;
            iconnull.visible = false;
        }
        else if (_mailInfo.m_divtype == 5)
        {
            ZnUtils.StopLabel(_mc, _LABEL_ITEM);
            iconnull = _mc.getChildByName("iconNull") as MovieClip;
            iconnull.visible = false;
        }
        else
        {
            DebugUtil.assert(false, "MailBundleReceiveHelper.as:488");
        }
        // An icon is loaded only when a placeholder was found and the resource name is non-empty.
        if (iconnull != null && resname != null && 0 < resname.Length)
        {
            _iconSize = iconnull.width;
            _loader		  = new PngImageLoader(resname, _cbLoaded);
            _iconParent	  = new Sprite();
            _iconParent.x = iconnull.x;
            _iconParent.y = iconnull.y;
            _iconParent.addChild(_loader);
            // Inserting at the placeholder's index puts the sprite at the placeholder's depth, and
            // its x and y were copied from the placeholder.
            _mc.addChildAt(_iconParent, _mc.getChildIndex(iconnull));
        }
        string itemnametext = MailboxUtility.createAttachmentNameTextByMailInfo(_mailInfo);
        string itemnumtext  = MailboxUtility.createAttachmentNumTextByMailInfoMulti(_mailInfo); 

        TextControl.setText(_mc.getChildByTree("textMc.textDt"),   itemnametext, false, true, null);
        TextControl.setText(_mc.getChildByTree("itemNumMc.textDt"), itemnumtext, false, true, null);
    }

    /// <summary>
    /// The sprite is removed from its parent clip before the loader it contains is released.
    /// </summary>
    public override void release()
    {
        if (_iconParent != null)
        {
            _iconParent.parent.removeChild(_iconParent);
            _iconParent = null;
        }

        if (_loader != null)
        {
            _loader.release();
            _loader = null;
        }

        _mailInfo = null;
        base.release();
    }

    /// <summary>
    /// Scales by the longer side and centres the bitmap on the sprite origin. For example, with
    /// `_iconSize` 80 and a 160x100 bitmap, scale is 0.5, x is -40 and y is -25.
    /// </summary>
    private void _cbLoaded(PngImageLoader loader)
    {
        Bitmap bmp = loader.m_bmp;

        float scale  = 1.0f;
        if (bmp.width > bmp.height)
        {
            scale = _iconSize / bmp.width;
        }
        else
        {
            scale = _iconSize / bmp.height;
        }
        bmp.x = 0 - bmp.width  * scale / 2;
        bmp.y = 0 - bmp.height * scale / 2;
        bmp.scaleX = scale;
        bmp.scaleY = scale;
    }

    protected override void _afterLoad()
    {
        _setupDisplay();
    }
    protected override float _getScrollSize()
    {
        return _mcHeight;
    }
    /// <summary>
    /// All touch handlers return false and the hover handlers are empty, so the row does not react
    /// to input.
    /// </summary>
    protected override bool _touch()
    {
        return false;
    }
    protected override bool _longTouch()
    {
        return false;
    }
    protected override bool _touchDown()
    {
        return false;
    }
    protected override void _onMouseItem(AsPoint pos)
    {
    }
    protected override void _offMouseItem()
    {
    }
}
