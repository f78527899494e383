/*
 * One row of the book list, holding up to six entries drawn into the slots list1 to list6 of a
 * clip created from the book's SWF. _afterLoad sets each slot's label from its entry state,
 * records the hit clip and creates an icon for each registered entry. This keeps _aHitMc and
 * _aIcon on the same slot indices as _aMons. Icons are detached when the row scrolls out of view
 * and reattached when it returns. A touch finds the slot under the pointer and sets m_selectInfo,
 * which stays null for question-mark entries.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;

/** スクロールビュー内の項目 */
public class ScrollListItem : ScrollViewItemBase
{
    int _cnt;
    float _itemSize;
    /// <summary>
    /// ICON_SIZE is passed to each icon's setIconSize. ITEM_MAX is the number of slot clips the row
    /// walks.
    /// </summary>
    int ICON_SIZE = 106;
    int ITEM_MAX = 6;
    ArrayList _aMons;
    ArrayList _aIcon;
    ArrayList _aHitMc;
    ReferenceBookInfoBase _selectInfo;
    /// <summary>
    /// _afterLoad sets this false, after which control() runs loadEndCheck each frame until it sets
    /// the flag back to true.
    /// </summary>
    bool _bLoadEnd;

    /**
     *  スクロールビュー内の項目
     *  引数
	 *    aMons: ReferenceBookInfoBaseの配列
	 **/
    public ScrollListItem(ArrayList aMons)
        : base(ResourceManager.getInstance().createResource("ReferenceListItem", ReferenceBookMain._SWF_FILE_NAME))
    {
        // Starting at true means no load check runs before _afterLoad has built the icons.
        _bLoadEnd = true;
        _itemSize = 0f;

        //  項目のサイズを取り出し
        _itemSize = ((_mc.getChildByTree("list1.listBtn1") as MovieClip)).height;

        //  モンスターの配列を保存
        _aMons = aMons;

        //  画像取得
        _aIcon = new ArrayList();
        _aHitMc = new ArrayList();
        
    }

    /** 解放 */
    public override void release()
    {
        // Icons are released one by one, skipping the null entries kept for hidden and
        // question-mark slots.
        base.release();
		foreach(MonsterImageIcon icon in _aIcon)
		{
			if(icon != null) icon.release();
		}
		_aIcon = null; 
	}

    /**
     * 制御
     **/
    public override void control()
    {
        base.control();
        if (!_bLoadEnd) this.loadEndCheck();
    }

    //==============================================================
    //  コールバック
    //==============================================================
    /**  項目をタッチした */
    protected override bool _touch()
    {
        bool bResult = false;
        AsPoint point = InputManager.getInstance().getPoint();
        _selectInfo = null;
        // Only the first slot under the pointer is used. _aHitMc index ii matches _aMons index ii
        // because both were filled in slot order.
        for (int ii = 0; ii < _aHitMc.Count; ii++)
        {
            MovieClip listBtn = _aHitMc[ii] as MovieClip;
            if (!AScomp.hitTestPoint(listBtn, point.x, point.y)) continue;

            //  タッチした
            ReferenceBookInfoBase info = _aMons[ii] as ReferenceBookInfoBase;

            //  ハテナの場合は活性にしない
            if (!info.m_bIsHatena) {
                // A question-mark entry still ends the search, but the result stays false and
                // _selectInfo stays null.
                _selectInfo = info;
                bResult = true;
            }
            break;
        }
        return bResult;
    }

    /** 項目の長タッチした */
    protected override bool _longTouch()
    {
        // Long touches and touch-downs are not handled for rows.
        return false;
    }
    
    /** 項目のタッチダウン */
    protected override bool _touchDown()
    {
        return false;
    }

    /** 事項ロードに対するリアクション */
    protected override void _afterLoad()
    {
        // This starts the load check that control() runs each frame.
        _bLoadEnd = false;

        //  インタラクティブを参照
        for (int ii = 0; ii < ITEM_MAX; ii++)
        {
            // Slots are looked up by the names list1 to list6, so the row clip must contain all
            // six.
            MovieClip listBtn = _mc.getChildByName("list" + (ii+1)) as MovieClip;

            //  NEWマークを非表示
            listBtn.getChildByName("accessAnimMc").visible = false; 

            //  アタッチ
            if (_aMons.Count > ii)
            {
                ReferenceBookInfoBase info = _aMons[ii] as ReferenceBookInfoBase;
                _aHitMc.Add(listBtn);

                //  名前
                TextControl.setText(listBtn.getChildByTree("listBtn1.textMc.textDt"), info.m_name);

                // The new mark is hidden here for every filled slot and is shown again below only
                // for registered entries flagged new.
                listBtn.getChildByTree("listBtn1.newIconMc").visible = false;       //  新しく登録した場合とは使わないようにした

                //  図鑑に登録されているかどうか
                if (info.m_bIsHatena)
                {
                    //  ハテナ
                    ZnUtils.StopLabel(listBtn, "Obscure");

                    //  ローダーは登録しない
                    _aIcon.Add(null);
                }
                else {
                    //  画像アタッチ
                    MonsterImageIcon icon = new MonsterImageIcon(info.m_id);
                    icon.setIconSize(ICON_SIZE);
                    icon.setIconCenter();

                    //  NEWマークを参照
                    listBtn.getChildByTree("listBtn1.newIconMc").visible = info.m_bIsNew;

                    //  モンスターが登録されている
                    _aIcon.Add(icon);

                    //  通常
                    ZnUtils.StopLabel(listBtn, "Normal");
                }
            }
            else {
                // Slots past the end of _aMons are hidden and get a null icon, so _aIcon still
                // holds one entry per slot.
                ZnUtils.StopLabel(listBtn, "Hide");
                
                //  ローダーは登録しない
                _aIcon.Add(null);
            }
        }

        base._afterLoad();
    }

    /** 見えない範囲内になった */
    protected override void _outOfRange()
    {
        //  重く重くなってしまうので、見えない時に画像を外す
        foreach (MonsterImageIcon icon in _aIcon)
        {
            // Icons are detached rather than released so that _inRange can reattach the same
            // icons.
            if (icon != null) icon.setParent(null);
        }
    }

    /** 見える範囲内になった */
    protected override void _inRange()
    {
        //  アニメが動くのならば、画像再登録
        for (int ii = 0; ii < ITEM_MAX; ii++)
        {
            MovieClip listBtn = _mc.getChildByName("list" + (ii + 1)) as MovieClip;
            // Null entries for hidden or question-mark slots are skipped.
            if (ii < _aIcon.Count && _aIcon[ii] != null)
            {
                //  画像アタッチ
                MonsterImageIcon icon = _aIcon[ii] as MonsterImageIcon;
                icon.setParent(listBtn.getChildByTree("listBtn1.monsters") as DisplayObjectContainer);
            }
        }
    }

    /** ローディング終了を検知 */
    private void loadEndCheck()
    {
        for (int ii = 0; ii < _aIcon.Count; ii++)
        {
            //  モンスター画像
            MonsterImageIcon icon = _aIcon[ii] as MonsterImageIcon;

            //  下に位置するライン
            MovieClip inter = _mc.getChildByName("list" + (ii + 1)) as MovieClip;
            // An icon adds to _cnt when its image has loaded and the slot's accessAnimMc is
            // visible. Loading is flagged done once _cnt equals the _aIcon count, which is six
            // after _afterLoad.
            if ((icon != null) && icon.m_bLoaded && inter.getChildByName("accessAnimMc").visible) ++_cnt;
        }

        if (_cnt == _aIcon.Count) _bLoadEnd = true;
    }

    //==============================================================
    //  メソッド
    //==============================================================
    /** タッチ終了 */
    public void touchEnd()
    {
        // The selection is cleared before this row is handed to the base end handler.
        _selectInfo = null;     //  あとでreferenceBookInfoを取り出す
        _touchEnd(this); 
    }

    /** スクロール量(上か下の判定) */
    protected override float _getScrollSize()
    {
        // The scroll step is the height of the first slot's button clip, measured in the
        // constructor.
        return _itemSize;
    }

    //==============================================================
    //  プロパティ
    //==============================================================
    //  選択したレコード
    public ReferenceBookInfoBase m_selectInfo { get { return _selectInfo; } }
}
