/*
 * Bulletin-board variant of TeamInputBase that opens a multiline keyboard and limits text through
 * TeamUtils.checkTextLength with 18 and 2.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

public class TeamInputBoardClass : TeamInputBase
{
  public const int MAX_TEXT_COUNT = 18;
  public const int MAX_LINE_COUNT = 2;
  private MovieClip _baseMc;

  public TeamInputBoardClass(DisplayObject textDt, string startText, bool bControlledGrandmenu)
  {
    this.construct(textDt, startText, true, true, bControlledGrandmenu);
  }

  /// <summary>
  /// Only closes the keyboard; the text object stays in the board movie clip owned by
  /// TeamInputBoard.
  /// </summary>
  public override void release()
  {
    SystemKeyboard.getInstance().Close();
  }

  /// <summary>
  /// Closes the keyboard if it is still active after the base reports that input ended.
  /// </summary>
  public override void control()
  {
    base.control();
    if (!this._bEnd || !SystemKeyboard.getInstance().isActive())
      return;
    SystemKeyboard.getInstance().Close();
  }

  /// <summary>
  /// Splits text into 18-character pieces, with the last one shorter. 40 characters give
  /// ceil(40/18)=3 pieces of 18, 18 and 4; empty text gives none.
  /// </summary>
  private List<string> stringCount(string text)
  {
    int num1 = (int) Mathf.Ceil((float) text.Length / 18f);
    List<string> stringList = new List<string>();
    for (int index = 0; index < num1; ++index)
    {
      int num2 = 18 * index;
      if (num2 >= text.Length)
        break;
      if (num2 + 18 > text.Length)
        stringList.Add(text.Substring(num2));
      else
        stringList.Add(text.Substring(num2, 18));
    }
    return stringList;
  }

  /// <summary>
  /// Passes literals equal to MAX_TEXT_COUNT and MAX_LINE_COUNT, so changing those constants alone
  /// does not change this limit.
  /// </summary>
  protected override string _checkCodeLength(string inputName)
  {
    return TeamUtils.checkTextLength(inputName, 18, 2);
  }
}
