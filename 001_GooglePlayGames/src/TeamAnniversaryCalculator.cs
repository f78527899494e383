/*
 * Sorts a target date, compared with a creation date, into a yearly, 1-, 3- or 6-month, or
 * one-week anniversary, or none. The constructor builds a month-to-day table for the 1, 3 and 6
 * month marks once. It also picks one year-comparison strategy: a special one when the creation
 * date's month field is 1 and date is 29, the default one otherwise. createAniversaryType then
 * tries the year rule, then the month table, then the seven-day rule, and returns the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamAnniversaryCalculator
{
    public enum ANNIVERSARY_TYPE
    {
        NONE,
        WEEK,
        MONTH_1,
        MONTH_3,
        MONTH_6,
        YEAR
    }

    /// <summary>
    /// Month offsets for the month anniversaries; both the table build and the span check in
    /// _createAniversaryTypeMonth read this array.
    /// </summary>
    private readonly int[] _A_ANNIVESARY_MONTH = new int[] { 1, 3, 6 };

    private AsDate _createDate;
    private IAnniversaryCompareBehavior _compBehavior;
    /**
     * key = month, value = anniversary date
    */
    private Dictionary<int, int> _aAnniversaryMonthDateDic;

    public TeamAnniversaryCalculator(AsDate createDate)
    {
        _createDate = createDate;
        _setAnniversaryMonthDateDic(createDate);
        if (_createDate.month == 1 && _createDate.date == 29)
        {
            _compBehavior = new LeapDayCompareBehavior();
        }
        else
        {
            _compBehavior = new DefaultCompareBehavior();
        }
    }

    private void _setAnniversaryMonthDateDic(AsDate createDate)
    {
        _aAnniversaryMonthDateDic = new Dictionary<int, int>();

        DateTime baseDateTime = createDate.mDateTime.Date;
        foreach (int anniversaryMonth in _A_ANNIVESARY_MONTH)
        {
            DateTime addedDateTime = baseDateTime.AddMonths(anniversaryMonth);
            // Example: created Jan 31. AddMonths(1) clamps to Feb 28 in a common year, so the day
            // differs from 31 and this becomes Mar 1, stored as 3→1. AddMonths(3) gives Apr 30,
            // which becomes May 1. AddMonths(6) gives Jul 31 unchanged.
            if (addedDateTime.Day != createDate.mDateTime.Date.Day)
            {
                //①2月を加算して "3/1"になると「3/31」の期待値からずれるので、日付加算
                //②8月の翌日「8/31」に1ヶ月プラスしても、「11/1」になるが、期待値は「9/30」なので日付加算
                addedDateTime = addedDateTime.AddDays(1);
            }
            _aAnniversaryMonthDateDic.Add(addedDateTime.Month, addedDateTime.Day);
        }
    }

    /// <summary>
    /// The year rule wins over the month rule. Once the month table matches, its result is returned
    /// even if it is NONE, so the week rule is then skipped.
    /// </summary>
    public ANNIVERSARY_TYPE createAniversaryType(AsDate targetDate)
    {
        if (_compBehavior.isYearAnniversary(_createDate, targetDate))
        {
            return ANNIVERSARY_TYPE.YEAR;
        }
        else
        {
            if (_isMonthAnniversary(_createDate, targetDate))
            {
                return _createAniversaryTypeMonth(targetDate);
            }
            if (_isWeekAnniversary(_createDate, targetDate))
            {
                return ANNIVERSARY_TYPE.WEEK;
            }
        }
        return ANNIVERSARY_TYPE.NONE;
    }

    private bool _isMonthAnniversary(AsDate createDate, AsDate targetDate)
    {
        // Without this cap, a later year could reuse the table. Example: created Jan 15 2020,
        // table holds 2→15; target Feb 15 2022 gives span 25, so it is rejected.
        if (_calcSpanMonth(createDate, targetDate) > 12)
        {
            return false;
        }

        if (!_aAnniversaryMonthDateDic.ContainsKey(targetDate.mDateTime.Month))
        {
            return false;
        }

        return (_aAnniversaryMonthDateDic[targetDate.mDateTime.Month] == targetDate.date);
    }

    private bool _isWeekAnniversary(AsDate createDate, AsDate targetDate)
    {
        DateTime targetTime = targetDate.mDateTime.Date;
        DateTime createTime = createDate.mDateTime.Date;
        // Only the date parts are subtracted, so the time of day never shifts the result. Exactly
        // 7 days counts; 14 days does not.
        return ((targetTime - createTime).Days == 7);
    }

    /**
     * ともだち発生日から経過月を算出して、アニバーサリーメッセージタイプに変換
     * return ANNIVERSARY_TYPE
    */
    private ANNIVERSARY_TYPE _createAniversaryTypeMonth(AsDate targetDate)
    {
        int spanMonth = _calcSpanMonth(_createDate, targetDate);
        // A shifted table entry lands one month late, so the span is pulled back by one. Example:
        // created Jan 31, target Mar 1 gives span 2, which becomes 1 and returns MONTH_1. A
        // negative span, for a target in an earlier year, ends as NONE.
        if (!_A_ANNIVESARY_MONTH.Contains(spanMonth))
        {
            spanMonth--;
        }
        switch (spanMonth)
        {
            case 1:
                return ANNIVERSARY_TYPE.MONTH_1;
            case 3:
                return ANNIVERSARY_TYPE.MONTH_3;
            case 6:
                return ANNIVERSARY_TYPE.MONTH_6;
            default:
                break;
        }
        return ANNIVERSARY_TYPE.NONE;
    }

    /**
    * 2時点間の「月」差を返す
    * 12月の翌日は、1月の同日または前月となるので日付判定を優先してください
    * return int spanMonth (beforeDateからafetrDateまでの経過月数)
    */
    private int _calcSpanMonth(AsDate beforeDate, AsDate afterDate)
    {
        // Only the month and fullYear fields are used, never the day. Example: month 10 in year Y
        // to month 1 in Y+1 gives 1 − 10 + 12 = 3.
        int spanMonth = (afterDate.month - beforeDate.month);
        spanMonth += (afterDate.fullYear - beforeDate.fullYear) * 12;
        return spanMonth;
    }

    private interface IAnniversaryCompareBehavior
    {
        bool isYearAnniversary(AsDate createDate, AsDate targetDate);
    }

    private class DefaultCompareBehavior : IAnniversaryCompareBehavior
    {
        /**
        * ともだち作成日が2/29以外
        * return bool  
        */
        public bool isYearAnniversary(AsDate createDate, AsDate targetDate)
        {
            bool isSameDate = (createDate.date == targetDate.date);
            bool isSameMonth = (createDate.month == targetDate.month);
            bool isSameFullYear = (createDate.fullYear == targetDate.fullYear);

            // Same month and date in any other year, earlier or later.
            return (!isSameFullYear && isSameMonth && isSameDate);
        }
    }

    private class LeapDayCompareBehavior : IAnniversaryCompareBehavior
    {
        /**
        * ともだち作成日が2/29の場合
        * 2/29がない年があるので専用の判定を行う
        * return bool  
        */
        public bool isYearAnniversary(AsDate createDate, AsDate targetDate)
        {
            // Only targets whose month field is 1 or 2 can match, and never in the creation year.
            if (targetDate.month != 1 && targetDate.month != 2)
            {
                return false;
            }

            if (createDate.fullYear == targetDate.fullYear)
            {
                return false;
            }

            if (targetDate.month == 1 && targetDate.date == 29)
            {
                //閏年過ぎたらこちら
                return true;
            }
            // Date 1 of month 2 counts only when the calendar day before it, taken from mDateTime,
            // is the 28th.
            if (targetDate.month == 2 && targetDate.date == 1)
            {
                return isDayBefore28(targetDate);
            }
            return false;
        }

        private bool isDayBefore28(AsDate targetDate)
        {
            // The time part is kept by AddDays; only Day is compared.
            DateTime oneDayBefore = targetDate.mDateTime.AddDays(-1);
            return oneDayBefore.Day == 28;
        }
    }
}
