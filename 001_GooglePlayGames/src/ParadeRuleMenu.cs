/// <summary>
/// Opens a window listing IParadeRule entries, plays its intro, and only then adds a close button,
/// which plays the outro. Each entry fills one numbered effectMc slot with a PNG icon, a title, a
/// text and a frame label, and the window's own frame is chosen by the entry count. control copies
/// the InStayOutClip end flag into m_bEnd for the owner to poll, and release frees the loaders, the
/// button and the clip.
/// </summary>
public class ParadeRuleMenu {
    private System.Collections.Generic.List<PngImageLoader> _pngLoaderList = new System.Collections.Generic.List<PngImageLoader>();
    private InStayOutClip _inStayOut;
    private ButtonBase _closeButton;

    public ParadeRuleMenu(pumpkin.display.DisplayObjectContainer parent, System.Collections.Generic.List<IParadeRule> dispInfoList) {
        pumpkin.display.MovieClip target = ResourceManager.getInstance().createResource("ParardeRuleWinMc", "UserInterface/UI_ParadeMenu.swf");
        _inStayOut = new InStayOutClip((pumpkin.display.MovieClip)target, false);
        parent.addChild((pumpkin.display.DisplayObject)_inStayOut.m_mc);
        // The window frame is picked from the entry count, so the label must exist for every count
        // passed in.
        ZnUtils.StopLabel((pumpkin.display.DisplayObject)((pumpkin.display.DisplayObjectContainer)target).getChildByTree("menuWinMc"), dispInfoList.Count);

        for (int index = 0; index < dispInfoList.Count; ++index) {
            pumpkin.display.MovieClip movieClip = (object)((pumpkin.display.DisplayObjectContainer)target).getChildByTree(string.Format("menuWinMc.effectMc{0}", (object)(index + 1))) as pumpkin.display.MovieClip;
            // Stops at the first missing slot, so extra entries are dropped: with 5 entries and
            // only effectMc1 to effectMc3, just 3 are shown.
            if (movieClip == null)
                break;

            // The load callback does nothing. The loader is kept only so release can free it.
            PngImageLoader pngImageLoader = new PngImageLoader(dispInfoList[index].m_iconFilePath, (PngImageLoader.CallbackFunc)(l => {}));
            ((pumpkin.display.DisplayObjectContainer)movieClip.getChildByTree("iconSetMc")).addChild((pumpkin.display.DisplayObject)pngImageLoader);
            _pngLoaderList.Add(pngImageLoader);
            TextControl.setText(((pumpkin.display.DisplayObjectContainer)movieClip).getChildByTree("skillNameMc.textDt"), dispInfoList[index].m_dispTitle, false, true, (pumpkin.geom.ColorTransform)null);
            TextControl.setText(((pumpkin.display.DisplayObjectContainer)movieClip).getChildByTree("effectTextMc.textDt"), dispInfoList[index].m_dispText, false, true, (pumpkin.geom.ColorTransform)null);
            ZnUtils.StopLabel((pumpkin.display.DisplayObject)movieClip, dispInfoList[index].m_dispTextLabel);
        }

        TextControl.setIdText(((pumpkin.display.DisplayObjectContainer)target).getChildByTree("menuWinMc.titleMc.textDt"), 93, false, true);
        TextControl.setIdText(((pumpkin.display.DisplayObjectContainer)target).getChildByTree("menuWinMc.closeBtn.textMc.textDt"), 3, false, true);
        // The close button is created only after the intro ends, so until then nothing can close
        // the window and _closeButton stays null.
        _inStayOut.startIn((InStayOutClip.EndCallback)(a => {
            this._closeButton = new ButtonBase(((pumpkin.display.DisplayObjectContainer)this._inStayOut.m_mc).getChildByTree("menuWinMc.closeBtn"), (ZnCallback.ButtonCallback)((buttonbase, pt) => {
                // A click removes the button first, so it can't fire twice, then starts the outro.
                // control later sees its end through m_bEnd.
                ButtonManager.getInstance().delButton(this._closeButton, true);
                this._inStayOut.startOut((InStayOutClip.EndCallback)null, false);
            }), (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null);
            ButtonManager.getInstance().addButton(this._closeButton, 0, false);
        }), false);
    }

    public void release() {
        _pngLoaderList.ForEach((System.Action<PngImageLoader>)(a => a.release()));
        _pngLoaderList.Clear();
        // Guards the case where release runs before the intro finished and no button exists yet.
        if (_closeButton != null)
            ButtonManager.getInstance().delButton(_closeButton, true);
        _closeButton = (ButtonBase)null;
        if (_inStayOut != null)
            _inStayOut.release();

        _inStayOut = (InStayOutClip)null;
    }

    public void control() {
        // Reads _inStayOut without a check, so this must not be called after release.
        m_bEnd = _inStayOut.m_bEnd;
    }

    public bool m_bEnd { get; set; }
}
