/*
 * Manages a stack of one placed item type: a counter, a button on the place clip, and a drop-in
 * icon for each unit. addItem raises the count and adds an icon to slot meatNull1 to 10, or to
 * meatNull11 after ten. A click removes one unit and reports it through the delete callback.
 * control must be called on each update to animate the icons.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ScoutItemStock {
    public delegate void DeleteCallback(ProfileItemInventory profile);

    ProfileItemInventory _profile;

    MovieClip _stockMc;
    MovieClip _placeMc;
    ButtonBase _button;
    ArrayList _aItem;
    ArrayList _aAddItem;
    DeleteCallback _cbDelete;
    bool _bEnable;

    public ScoutItemStock(MovieClip stockMc, MovieClip placeMc, ItemSpec itemSpec, DeleteCallback cbDelete) {
        // The profile starts at count 0, and its m_num is the only count of stacked units.
        _profile = new ProfileItemInventory(itemSpec.m_category, itemSpec.m_id, 0, -1, 0);
        _stockMc = stockMc;
        _placeMc = placeMc;
        _cbDelete = cbDelete;

        MovieClip balloonNullMc = new MovieClip();
        balloonNullMc.name = "balloonNullMc";
        _stockMc.addChild(balloonNullMc);    //前面にする

        MovieClip stockNullMc = new MovieClip();
        (_placeMc.getChildByName("meatNull1") as DisplayObjectContainer).addChild(stockNullMc);
        stockNullMc.y = 72;

        _button = new ButtonBase(placeMc, _cbClick);
        TextControl.setIdText(_placeMc.getChildByTree("foodBackIconMc.textMc.textDt"), 756, false, true);
        TextControl.setIdText(_stockMc.getChildByTree("meatNameMc.textDt"), 754, false, true);
        TextControl.setText(_stockMc.getChildByTree("numMc.textDt"), "0", false, true);
        _bEnable = true;

        // Hidden until the first addItem. visible uses _button and _profile, so it must run after
        // both are set.
        visible(false);
        _aItem = new ArrayList();
        _aAddItem = new ArrayList();
    }
    public ProfileItem m_profile {
        get { return _profile; }
    }
    public int m_num {
        get { return _profile.m_num; }
    }
    public void release() {
        ButtonManager.getInstance().delButton(_button, true);
    }
    //!<個数を1個増やす
    public void addItem() {
        _profile.m_num += 1;

        // Slots 1 to 10 each get an icon that stays in _aItem. The 11th and later units all drop
        // into meatNull11 and stay in _aAddItem only until their smoke ends.
        if (_profile.m_num <= 10) {
            MovieClip mc = _placeMc.getChildByName("meatNull" + _profile.m_num) as MovieClip;
            _aItem.Add(new ScoutItemIcon2(_profile, mc));
        } else {
            MovieClip mc = _placeMc.getChildByName("meatNull11") as MovieClip;
            _aAddItem.Add(new ScoutItemIcon2(_profile, mc));
        }
        visible(true);
        TextControl.setText(_stockMc.getChildByTree("numMc.textDt"),
            ZnUtils.int2zen(_profile.m_num) + MessageManager.getInstance().getMessage(108), false, true);

        // The button is registered again on every add, and _cbClick unregisters it when the count
        // reaches 0.
        ButtonManager.getInstance().addButton(_button, 0, false);
    }

    //!<アニメーション
    public void control() {
        foreach (ScoutItemIcon2 icon in _aItem) {
            icon.control();
        }
        // Overflow icons are released once their smoke reaches the end label. The rest are copied
        // into a new list rather than removed during iteration.
        if (_aAddItem.Count > 0) {
            ArrayList aaAddItem = new ArrayList();
            foreach (ScoutItemIcon2 icon in _aAddItem) {
                icon.control();
                if (icon.m_bEnd == true) {
                    icon.release();
                } else {
                    aaAddItem.Add(icon);
                }
            }
            _aAddItem = aaAddItem;
        }
    }

    public void reset() {
        foreach (ScoutItemIcon2 icon in _aItem) {
            icon.release();
        }
        _aItem = new ArrayList();
        foreach (ScoutItemIcon2 icon in _aAddItem) {
            icon.release();
        }
        _aAddItem = new ArrayList();

        _profile.m_num = 0;
        visible(false);
    }

    //!<設置鱗粉のアイコン配列返却
    public ArrayList getItemIconArray() {
        return _aItem.Clone() as ArrayList;
    }

    //!<アニメーション中か取得
    public bool m_bAnime {
        get {
            foreach (ScoutItemIcon2 icon in _aItem) {
                if (icon.m_bAnimeEnd == false) {
                    return true;
                }
            }
            foreach (ScoutItemIcon2 icon in _aAddItem) {
                if (icon.m_bAnimeEnd == false) {
                    return true;
                }
            }
            return false;
        }
    }
    //!<使用可否を切り替える
    public void enable(bool bEnable) {
        _button.enable(bEnable);
        _bEnable = bEnable;
        if (m_num == 0) {
            bEnable = false;
        }
    }
    //!<表示サセテ
    public void visible(bool bVisible) {
        // The background icon shows only when the stack is visible and holds at least one unit.
        // The button is enabled only when both the flag and the visibility allow it.
        _placeMc.getChildByName("foodBackIconMc").visible = bVisible && _profile.m_num > 0;
        _stockMc.visible = bVisible;
        _button.visible(bVisible);
        _button.enable(_bEnable && bVisible);
    }
    //!<ヒット判定
    public bool isHit() {
        // A disabled button never counts as a hit, even with the mouse over it, unlike m_bMouseOn.
        if (_button.isEnable() == true) {
            return _button.isOnMouse();
        }
        return false;
    }
    //!<マウスオン判定
    public bool m_bMouseOn {
        get { return _button.isOnMouse(); }
    }
    //!<ボタンクリック
    void _cbClick(ButtonBase button, AsPoint pt) {
        if (_profile.m_num > 0) {
            // Icons past ten are not in _aItem, so above ten a click lowers only the number. At
            // 12, a click leaves 11 with all ten slot icons in place.
            if (_profile.m_num <= 10) {
                ScoutItemIcon2 icon = _aItem[_aItem.Count - 1] as ScoutItemIcon2;
                _aItem.RemoveAt(_aItem.Count - 1);
                icon.release();
            }

            _profile.m_num--;
            // At zero the stock hides and its button is unregistered until the next addItem.
            if (_profile.m_num == 0) {
                visible(false);
                ButtonManager.getInstance().delButton(_button, true);
            }
            TextControl.setText(_stockMc.getChildByTree("numMc.textDt"), _profile.m_num.ToString() + MessageManager.getInstance().getMessage(108), false, true);
            if (_cbDelete != null) {
                _cbDelete(_profile);
            }
        }
    }
}
