/*
 * Shared behaviour for camp-facility screens: paged messages shown through a message window,
 * character label changes through a BackAndChar, a gold-changed event, and loading of facility
 * conversation XML. The message helpers read _backChar, _mesWnd and _profFac, which this class
 * never assigns, so a subclass has to set them first. A sequence is set up with _setMessageParam
 * or _setMessageParamKeyCursor and started with _startDispMessage. The window's end callback then
 * pulls each next page until none is left, and _procEndDispMessage runs.
 */
using System.Collections;
using pumpkin.events;



public class CampFacilities : EventDispatcherEx
{
	protected BackAndChar _backChar;	// バックとキャラ
	protected MessageWindow2 _mesWnd;	// メッセージウィンドウ
		
	protected string _msgName;		// 話者名称
	protected int _msgSe;			// 話者のSE
	
	protected ArrayList _aMessageLabel;	// メッセージ読み込み用
	protected bool _bMsgWaitKey;		// メッセージの入力待ち
	protected bool _bMsgWaitKeyCursor;	// メッセージはカーソル表記
	

	protected AreaCampFacilitiesConversation _commonMessage;	// 共通メッセージ。
	protected AreaCampFacilitiesConversation _messageSet;		// メッセージセット。
	protected AreaCampFacilitiesProfile _profFac;			// 施設情報。
	
	//------------------------------------------------------------
	// コンストラクタ。
	//------------------------------------------------------------
	public CampFacilities()
	{
	}
	
	//------------------------------------------------------------
	// 解放処理。
	//------------------------------------------------------------
	public override void release()
	{
		base.release();
	}
	
	//------------------------------------------------------------
	// 開始設定。
	//------------------------------------------------------------
	public virtual void start(AreaCampFacilitiesProfile profFac)
	{
	}
	
	//------------------------------------------------------------
	// 更新処理。
	//------------------------------------------------------------
	public virtual void control()
	{
	}
	
	//------------------------------------------------------------
	// プロパティ:
	//------------------------------------------------------------
	public virtual bool m_bEnd { 
		// Always false here; only an override can report that the facility has ended.
		get { return (false); }
	}
	
	//------------------------------------------------------------
	// 所持金額が変更されたことを送信。
	//------------------------------------------------------------
	protected virtual void _dispatchChangeGold()
	{
		// Sends a gold-changed app event with no payload to this dispatcher's listeners.
		dispatchEvent(new AppEvent("APPEVENT_CHANGE_GOLD", null));
	}
	
	//------------------------------------------------------------
	// メッセージ送りパラメータ設定。
	//------------------------------------------------------------
	protected virtual void _setMessageParam(ArrayList aML, bool bWaitKey, string name, int se)
	{
		// 浅いコピー。内容は変えない。
		_aMessageLabel = (ArrayList)aML.Clone();
		
		// _bMsgWaitKey decides only whether the last page waits for input; earlier pages always
		// wait.
		_bMsgWaitKey = bWaitKey;
		_msgName = name;
		_msgSe = se;
		
		// Reset here so a plain call made after a cursor-mode call does not keep cursor mode.
		_bMsgWaitKeyCursor = false;
	}
	
	//------------------------------------------------------------
	// メッセージ送りパラメータ設定。（入力待ちはカーソルあり）
	//------------------------------------------------------------
	protected virtual void _setMessageParamKeyCursor(ArrayList aML, string name, int se)
	{
		_setMessageParam(aML, true, name, se);
		// Must come after _setMessageParam, which resets this flag to false.
		_bMsgWaitKeyCursor = true;
	}
	
	//------------------------------------------------------------
	// メッセージ送り開始。
	//------------------------------------------------------------
	protected virtual void _startDispMessage()
	{
		// Takes the next page off the front of the cloned list; when no MessageLabel comes back,
		// the sequence ends.
		MessageLabel nextML = AScomp.shift(_aMessageLabel) as MessageLabel;
		
		if (nextML != null)
		{
			if (nextML.m_label != null)
			{
				// The page's label and the currently shown label go through the _adjustCharLabel
				// hook before the label is applied; pages without a label keep the current one.
				string adjustLabel = _adjustCharLabel(nextML.m_label, _backChar.getCharLabel());
				_backChar.setCharLabel(adjustLabel);
			}

			string message = nextML.m_message;
			// Example: with three pages and _bMsgWaitKey false, pages one and two wait for input
			// and the third is shown without waiting.
			bool bWaitKey = false;
			
			// 最終ページのみカーソルを表示する。
			if (_aMessageLabel.Count > 0)
			{
				bWaitKey = true;
			}
			// カーソルを表記したくないならば、最終ページでクリックした場行に送りが進むための印を付ける。
			else if (_bMsgWaitKey)
			{
				if (!_bMsgWaitKeyCursor)
				{
					// The <end> marker is added only when the last page waits without a cursor; in
					// key-cursor mode the message is left unchanged.
					message += "<end>";
				}
				bWaitKey = true;
			}
			
			// Each call shows exactly one page; _cbEndMessageWnd is the completion callback, and
			// it calls back into this method for the next page.
			_mesWnd.startMessage(
				new AsPoint(0, 0),
				false,
				_msgName,
				new ArrayList(){message},
				_msgSe,
				bWaitKey,
				_cbEndMessageWnd,
				null
			);
		}
		else
		{
			// Reached once the list yields no further page; subclasses react to the end of the
			// sequence here.
			_procEndDispMessage();
		}
		
	}
	
	//------------------------------------------------------------
	// メッセージ送り終了時。
	//------------------------------------------------------------
	protected virtual void _cbEndMessageWnd()
	{
		_startDispMessage();
	}
	
	//------------------------------------------------------------
	// メッセージが全部終了。
	//------------------------------------------------------------
	protected virtual void _procEndDispMessage()
	{
		// 派生先で頑張る。
	}
	
	//------------------------------------------------------------
	// 指定したラベルを補正した結果を返す。
	//------------------------------------------------------------
	protected virtual string _adjustCharLabel(string label, string preLabel)
	{
		// 派生先で頑張る。
		
		return (label);
	}
	
	//------------------------------------------------------------
	// xml読み込み。
	//------------------------------------------------------------
	protected virtual void _loadMessage(string filename)
	{
		XmlLoader xl = new XmlLoader();
		// The file is looked up under message/facility/ and the result arrives in _cbEndLoadXml,
		// which reads _profFac, so _profFac must be set before the load completes.
		xl.load("message/facility/"+filename, _cbEndLoadXml);
	}
	
	//------------------------------------------------------------
	// xml読み込み完了。
	//------------------------------------------------------------
	protected void _cbEndLoadXml(XmlLoader loader)
	{
		int messageSetNo = _profFac.m_messageSetNo;
		
		XMLNode xml = loader.m_xml;
		
		// 共通メッセージ：
		XMLNodeList nlCommon = xml.GetNodeList("common");
		if (nlCommon != null)
		{
			_commonMessage = new AreaCampFacilitiesConversation();
			// Only the first common node is used.
			_commonMessage.setXml(nlCommon[0] as XMLNode);
		}

		// メッセージセット：
		XMLNodeList nlMessageSet = xml.GetNodeList("messageSet");
		if (nlMessageSet != null)
		{
			_messageSet = new AreaCampFacilitiesConversation();
			// The same object is refilled from each messageSet in turn, and the loop stops at the
			// one whose id matches _profFac.m_messageSetNo; if none matches, it keeps whatever the
			// last setXml left.
			foreach (XMLNode xmlMessageSet in nlMessageSet)
			{
				_messageSet.setXml(xmlMessageSet);
				if (_messageSet.m_id == messageSetNo)
				{
					break;	// 発見。
				}
			}
		}
		
		// The loader is released only after its XML has been read into the conversation objects.
		loader.release();
	}
}
