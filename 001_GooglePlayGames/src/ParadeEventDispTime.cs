/*
 * Writes an event's schedule or remaining time into a clip's text fields. It picks one of three
 * phases by comparing the profile system's current epoch seconds with the start and end. Before
 * the start it shows the start–end range, in a one-line format when both fall on the same calendar
 * day. After the end it shows a fixed message, and in between it shows remaining time built by
 * _restDay. _setRestTimeText skips writing text identical to the last text written. It uses the
 * two-line field when asked and present, otherwise the one-line field.
 */
using pumpkin.display;

class ParadeEventDispTime {
  protected int _startTime;
  protected int _endTime;
  
  protected MovieClip _mc = null;
  protected int _time = 0;
  protected string _restText = null;

  // プロパティ.
  public int m_time { get { return _time; } }

  // メソッド
  public ParadeEventDispTime(int startTime, int endTime, MovieClip mc)
  {
    _startTime = startTime;
    _endTime = endTime;
    _mc = mc;
    _time = 0;
    _restText = string.Empty;
  }

  public void release()
  {
  }

  // 時間の更新
  public void updateTime()
  {
    int restTime;
    MessageManager mm = MessageManager.getInstance();
    if(ProfileSystem.getInstance().getNowEpochTime() <= _startTime)
    {
      // Stored times are seconds, and AsDate takes milliseconds, hence * 1000. Months print as
      // month + 1 because AsDate counts them from 0.
      AsDate start = new AsDate(AScomp.toDouble(_startTime) * 1000d);
      AsDate end = new AsDate(AScomp.toDouble(_endTime) * 1000d);
      string time = string.Empty;
      // 日付が同じだったら開始、終了一行で出す.
      if (start.fullYear == end.fullYear && start.month == end.month && start.date == end.date)
      {
        time = Printf.printf(mm.getMessage(1875), start.fullYear, start.month + 1, start.date, start.hours, start.minutes, end.hours, end.minutes);
      }
      else
      {
        time = Printf.printf(mm.getMessage(1876), start.fullYear, start.month + 1, start.date, start.hours, start.minutes, end.fullYear, end.month + 1, end.date, end.hours, end.minutes);
      }
      // The range goes into the two-line field if the clip has one, then the one-line field is
      // cleared.
      _setRestTimeText(time, false);
      _setRestTimeText(string.Empty, true);
      return;
    }
    else if(ProfileSystem.getInstance().getNowEpochTime() >= _endTime)
    {
      // イベント終了後.
      _setRestTimeText(mm.getMessage(1879), true);
      // Zeroing _time makes m_time 0, which ParadeEventItemBase._touch reads as time over.
      _time = 0;
      return;
    }
    else 
    {
      // イベント中.
      restTime = _endTime - ProfileSystem.getInstance().getNowEpochTime();
    }

    // Redraws only when the remaining seconds changed. It writes the one-line field, then clears
    // the two-line field where the clip has one.
    if(_time != restTime)
    {
      _setRestTimeText(Printf.printf(mm.getMessage(1877), _restDay(restTime)));
      if(_mc.getChildByTree("time2Mc.textDt") != null)
      {
        _setRestTimeText(string.Empty, false);
      }
      _time = restTime;
    }

    return;
  }

  private void _setRestTimeText(string restText, bool bOneLine = true)
  {
    // The cache compares only the text, not which field it went to.
    if(_restText != restText)
    {
      string oneLineTxt = "timeMc.textDt";
      string twoLineTxt = "time2Mc.textDt";
      DisplayObject textArea = null;

      string checkPath = oneLineTxt;
      if(!bOneLine)
      {
        checkPath = twoLineTxt;
        if(_mc.getChildByTree(checkPath) == null)
        {
          checkPath = oneLineTxt;
        }
      }
      textArea = (_mc.getChildByTree(checkPath));
      DebugUtil.assert(textArea != null, "テキストの表示エリアが無い - ParadeEventTispTime");
      if (textArea == null) {return;}
      TextControl.setText(textArea, restText);
      _restText = restText;
    }
  }

  private string _restDay(int time)
  {
    MessageManager mm = MessageManager.getInstance();
    string txt = string.Empty;

    // The first entry of sec2date's result is used if positive, else the second if positive, else
    // the third. Each has its own message.
    int[] origTime = ZnUtils.sec2date(time);
    if(origTime[0] > 0)
    {
      txt = Printf.printf(mm.getMessage(1872), origTime[0]);
    }
    else if(origTime[1] > 0)
    {
      txt = Printf.printf(mm.getMessage(1873), origTime[1]);
    }
    else
    {
      txt = Printf.printf(mm.getMessage(1874), origTime[2]);
    }

    return txt;
  }
}
