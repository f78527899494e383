/*
 * Comparison functions for ordering book entries, each returning a negative, zero or positive int.
 * When their main keys are equal, the other orderings fall back to compareNumber, so tied entries
 * still come out in a fixed order by book number. The tribe, rank and kill-count orderings read
 * only monster fields, and they return fixed results instead when either side is not a
 * ReferenceBookInfoMonster.
 */
using System;
using System.Collections;

public class ReferenceBookInfoSorter
{
    /// <summary>
    /// Every compare method here has this signature, so any of them can be passed wherever an
    /// ordering is chosen.
    /// </summary>
    public delegate int Callback(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight);


    /** 登録順で比較 */
    public static int compareBorn(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;

        // Right minus left, so a larger m_bornTime sorts first: left 10 and right 25 give 15,
        // which puts right ahead of left.
        int number = right.m_bornTime - left.m_bornTime;

        //  フォールバック
        if (number == 0)
        {
            number = ReferenceBookInfoSorter.compareNumber(objectLeft, objectRight);
        }

        return number;
    }

    /** 図鑑NOで比較 */
    public static int compareNumber(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;

        // Ascending by book number: left 3 and right 7 give -4, so left comes first. Equal numbers
        // give 0, which is the final tie result for every fallback.
        int number = left.m_number - right.m_number;

        return number;
    }


    /** 名前で比較(アイウエオ順)) */
    public static int compareKana(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;
        string kanaLeft = left.m_kana;
        string kanaRight = right.m_kana;

        // The string comparison is clamped to -1, 0 or 1 before the fallback check.
        int number = kanaLeft.CompareTo(kanaRight) < 0 ? -1 : kanaLeft.CompareTo(kanaRight) > 0 ? 1 : 0;

        //  フォールバック
        if (number == 0)
        {
            number = ReferenceBookInfoSorter.compareNumber(objectLeft, objectRight);
        }

        return number;
    }


    /** 種族で比較 */
    public static int compareTribe(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;

        // A non-monster on the left yields 0 before the right side is checked. A monster on the
        // left with a non-monster on the right yields 1. Either way the casts below are reached
        // only when both sides are monsters.
        if (!(left is ReferenceBookInfoMonster)) return 0;
        if (!(right is ReferenceBookInfoMonster)) return 1;

        int leftTribe = (left as ReferenceBookInfoMonster).m_tribe;
        int rightTribe = (right as ReferenceBookInfoMonster).m_tribe;

        // Ascending tribe value, with ties going to book number.
        int number = leftTribe - rightTribe;

        //  フォールバック
        if (number == 0)
        {
            number = ReferenceBookInfoSorter.compareNumber(objectLeft, objectRight);
        }

        return number;
    }

    /** ランクで比較 */
    public static int compareRank(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;

        if (!(left is ReferenceBookInfoMonster)) return 0;
        if (!(right is ReferenceBookInfoMonster)) return 1;

        int leftRank = (left as ReferenceBookInfoMonster).m_rank;
        int rightRank = (right as ReferenceBookInfoMonster).m_rank;

        // Ascending rank, with the same fixed results for non-monsters as the tribe ordering.
        int number = leftRank - rightRank;

        //  フォールバック
        if (number == 0)
        {
            number = ReferenceBookInfoSorter.compareNumber(objectLeft, objectRight);
        }

        return number;
    }


    /** 討伐数で比較 */
    public static int compareKillNum(ReferenceBookInfoBase objectLeft, ReferenceBookInfoBase objectRight)
    {
        ReferenceBookInfoBase left = objectLeft;
        ReferenceBookInfoBase right = objectRight;

        if (!(left is ReferenceBookInfoMonster)) return 0;
        if (!(right is ReferenceBookInfoMonster)) return 1;

        int leftKillNum = (left as ReferenceBookInfoMonster).m_killNum;
        int rightKillNum = (right as ReferenceBookInfoMonster).m_killNum;

        // Right minus left, so higher kill counts sort first: 12 kills on the left and 5 on the
        // right give -7, which puts left ahead.
        int number = rightKillNum - leftKillNum;

        //  フォールバック
        if (number == 0)
        {
            number = ReferenceBookInfoSorter.compareNumber(objectLeft, objectRight);
        }

        return number;
    }

    /// <summary>
    /// Accepts either an entry itself or a Hashtable that holds the entry under the "info" key.
    /// </summary>
    static ReferenceBookInfoBase _getBookInfoBase(object objectData)
    {
        if (objectData is ReferenceBookInfoBase) return objectData as ReferenceBookInfoBase;

        return (objectData as Hashtable)["info"] as ReferenceBookInfoBase;
    }
}
