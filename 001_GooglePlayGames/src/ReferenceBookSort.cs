/*
 * A sort-order selection window for the picture book, plus static helpers that apply the chosen
 * order. Its two buttons share _cbSelect, which stores SORT_ID_NUM or SORT_ID_NAME in _selectId
 * for callers to read through m_selectId. exeSort sorts a copy of a list with the bool predicate
 * for the id. getSortTextId maps the same ids to the message numbers used on the buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/** 図鑑の並び替え */
public class ReferenceBookSort : WindowSelectSingleWindowBase
{
    public const int SORT_ID_NUM = 1;
    public const int SORT_ID_NAME = 2;

    protected int _selectId;

    public ReferenceBookSort(DisplayObjectContainer parent)
    {
        // -1 means no button has been chosen yet.
        _selectId = -1;
        MessageManager mm = MessageManager.getInstance();
        List<WindowSelectButtonBase> aButton = new List<WindowSelectButtonBase>() {
            new WindowSelectButtonSelect(mm.getMessage(1149), new ZnCallback.IntCallback(_cbSelect) ,SORT_ID_NUM),              // 図鑑Noじゅんに
            new WindowSelectButtonSelect(mm.getMessage(1150), new ZnCallback.IntCallback(_cbSelect) ,SORT_ID_NAME),          // なまえじゅんに
            };
        this.construct(
            parent,
            MessageManager.getInstance().getMessage(1148),
            new ArrayList(), aButton);
    }

    //==============================================================
    //  プロパティ
    //==============================================================
    public int m_selectId { get{ return _selectId; } }

    //==============================================================
    //  コールバック
    //==============================================================
    //  選択
    private void _cbSelect(int sortId)
    {
        _selectId = sortId;
    }

    //==============================================================
    //  リストのソート
    //==============================================================
    //  リストのソートを実行
    //  引数
    //    aSort : 整理するHashtableか番号の配列(ReferenceBookXmlInfo)
    //    sortId: ソートの番号
    public static ArrayList exeSort(ArrayList aSort, int sortId)
    {
        // Sorting a shallow clone leaves the caller's list order unchanged. An unknown sortId
        // leaves cbSort null, so the copy comes back unsorted.
        ArrayList aSortClone = aSort.Clone() as ArrayList;
        ZnCallback.SortCallback cbSort = null;
        switch (sortId) {
        case SORT_ID_NUM: cbSort = ReferenceBookSort.cbSortNumber; break;
        case SORT_ID_NAME: cbSort = ReferenceBookSort.cbSortKana; break;
        }
        if (cbSort != null) AScomp.sort(aSortClone, cbSort);
        return aSortClone;
    }

    /** ソート.図鑑NOで比較 */
    public static bool cbSortNumber(object objectLeft, object objectRight)
    {
        ReferenceBookInfoBase data1 = objectLeft as ReferenceBookInfoBase;
        ReferenceBookInfoBase data2 = objectRight as ReferenceBookInfoBase;

        // A bool greater-than test rather than a three-way result, matching the
        // ZnCallback.SortCallback form that AScomp.sort takes.
        return data1.m_number > data2.m_number;
    }

    /** ソート.名前で比較(アイウエオ順)) */
    public static bool cbSortKana(object objectLeft, object objectRight)
    {
        ReferenceBookInfoBase data1 = objectLeft as ReferenceBookInfoBase;
        ReferenceBookInfoBase data2 = objectRight as ReferenceBookInfoBase;
        
        // An ordinal comparison orders kana by character code, independent of the current culture.
        return string.Compare(data1.m_kana, data2.m_kana, System.StringComparison.Ordinal) > 0;
    }

    /** 並び替えの文字データを取得 */
    //  引数
    //    sortId: ソートの番号
    public static int getSortTextId(int sortId)
    {
        // Any id other than the two sort ids gives -1.
        int sortTextNo = -1;

        switch (sortId)
        {
        case SORT_ID_NUM:  sortTextNo = 1149; break;
        case SORT_ID_NAME: sortTextNo = 1150; break;
        }

        return sortTextNo;
    }
}
