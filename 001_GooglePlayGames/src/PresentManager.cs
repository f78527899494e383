/*
 * Fetches present-code history and submits codes or keywords through NetMediator, using a
 * request-then-poll pattern. Each request method sends a net task and resets its status; the
 * matching callback later fills in the data. The caller polls isReadyRequestHistory,
 * isReadySendCode or isReadySendKeyword until the status changes. sendCode and sendKeyword share
 * _sendCodeResult and _resultInfo, so a later call's outcome replaces an earlier one.
 */
using System;
using System.Collections;


public class PresentManager
{
  /// <summary>
  /// RESULT_BUSY (0) means a send is still pending; positive values are successes and negative
  /// values are failures.
  /// </summary>
  public static int RESULT_BUSY = 0;
  public static int RESULT_SUCCESS = 1;
  public static int RESULT_SUCCESS_MAILBOX = 2;
  public static int RESULT_FAILED = -1;
  public static int RESULT_FAILED_EXPIRE = -2;          /// 有効期限切れ
  public static int RESULT_FAILED_EARLY_TIME_ENTRY = -3;   /// 指定日時より早い
  public static int RESULT_FAILED_INPUT_LIMIT = -4;          /// ユーザごと入力回数制限
  public static int RESULT_FAILED_OVER_CERTAIN_PERIOD = -5;          /// プレイヤー情報登録日時 からの 経過日時を判定（プレイヤー情報登録直後のプレイヤーは使えない）

  
  protected ArrayList   _aPresent;
  protected bool _bHistoryReady;
  protected int _sendCodeResult;
  protected PresentInfo _resultInfo;


  public PresentManager()
  {
    _aPresent = null;
  }

  public void release()
  {
    _aPresent           = null;
  }
  
  public ArrayList getHistoryArray()
  {
    return _aPresent;
  }

  public void requestHistory()
  {
    // A fresh list is made for each request and filled by _cbRequestHistory, so the array returned
    // before readiness is empty.
    _aPresent = new ArrayList();
    NetMediator.getInstance().request( new NetTaskCodeGetlist( new ZnCallback.NetResultCallback( _cbRequestHistory ) ) );
    _bHistoryReady = false;
  }

  public bool isReadyRequestHistory()
  {
    return _bHistoryReady;
  }

  public void sendCode( String requestCode )
  {
    NetMediator.getInstance().request( new NetTaskCodeRequest( new ZnCallback.NetResultCallback( _cbSendCode ), requestCode ) );
    _sendCodeResult = RESULT_BUSY;
    _resultInfo = null;
  }

  public int isReadySendCode()
  {
    return _sendCodeResult;
  }

  public void sendKeyword( String requestCode )
  {
    NetMediator.getInstance().request( new NetTaskCodePresentRequest( new ZnCallback.NetResultCallback( _cbSendKeyword ), requestCode ) );
    _sendCodeResult = RESULT_BUSY;
    _resultInfo = null;
  }

  public int isReadySendKeyword()
  {
    return _sendCodeResult;
  }

  public PresentInfo getInfo()
  {
    return _resultInfo;
  }


  void _cbRequestHistory( NetResult res )
  {
    // A response with no "aPresent" still marks the history ready, with an empty list.
    if ( res.data[ "aPresent" ] != null )
    {
      ArrayList aList = res.data[ "aPresent" ] as ArrayList;
      
      foreach ( Hashtable infoObj in aList ) {
        PresentInfo  info = new PresentInfo();
        info.setXML( infoObj );
        _aPresent.Add( info );
      }
    }

    _bHistoryReady = true;
  }

  void _cbSendCode( NetResult res )
  {
    int iResult = AScomp.toInt( res.data[ "result" ] );

    //int ret的なもの
    _resultInfo = new PresentInfo();
    // Server result 0, or any code not listed, counts as success and loads the "present" table
    // when it exists. On failure _resultInfo stays an empty PresentInfo with id -1, so it is
    // non-null after any callback.
    switch( iResult )
    {
      case 1:
      // Codes 1 and 8005 both map to a plain failure.
      case 8005:
        _sendCodeResult = PresentManager.RESULT_FAILED;
        break;
      case 2:
        _sendCodeResult = PresentManager.RESULT_FAILED_EXPIRE;
        break;
      case 3:
        _sendCodeResult = PresentManager.RESULT_FAILED_EARLY_TIME_ENTRY;
        break;
      case 4:
        _sendCodeResult = PresentManager.RESULT_FAILED_INPUT_LIMIT;
        break;
      case 5:
        _sendCodeResult = PresentManager.RESULT_FAILED_OVER_CERTAIN_PERIOD;
        break;
      case 0:
      default:
        _sendCodeResult = PresentManager.RESULT_SUCCESS;
        if ( res.data[ "present" ] != null )
        {
          _resultInfo.setXML( res.data["present"] as Hashtable );
        }
        break;
    }
  }

  void _cbSendKeyword( NetResult res )
  {
    int iResult = AScomp.toInt( res.data[ "result" ] );
    
    //int ret的なもの
    _resultInfo = new PresentInfo();
    // Keyword results map only codes 1 to 3 to failures; every other code counts as success.
    switch( iResult )
    {
      case 1:
        _sendCodeResult = PresentManager.RESULT_FAILED;
        break;
      case 2:
        _sendCodeResult = PresentManager.RESULT_FAILED_EXPIRE;
        break;
      case 3:
        _sendCodeResult = PresentManager.RESULT_FAILED_EARLY_TIME_ENTRY;
        break;
      case 0:
      default:
        _sendCodeResult = PresentManager.RESULT_SUCCESS;
        if ( res.data[ "present" ] != null )
        {
          _resultInfo.setXML( res.data["present"] as Hashtable );
        }
        break;
    }
  }
}
