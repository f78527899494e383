/*
 * Holds camp connection data and facility conversation text. AreaCampConnectProfile fills three
 * integers from a Hashtable row, and reset sets them back to 0. AreaCampFacilitiesConversation
 * builds one AreaCampFacilitiesMessage for each "msg" child of an XML node and looks up message
 * text by id. Call setXml before getMessage, because the message array stays null until then.
 */
using System;
using System.Collections;


public class AreaCampConnectProfile : ProfileBase
{
	//-----------------------------------
	// メンバー変数
	//-----------------------------------
	int		_id;
	int		_condition;	// 開通条件
	int		_routeId;

	//-----------------------------------
	// アクセッサ
	//-----------------------------------
	public int m_id{
		get{ return _id; }
	}
	/// <summary>
	/// m_condition is the only accessor here with a setter, so the condition can be changed after
	/// setProfile has filled it.
	/// </summary>
	public int m_condition{
		get{ return _condition; }
		set{ _condition = value; }
	}
	public int m_routeId{
		get{ return _routeId; }
	}


	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public AreaCampConnectProfile()
	{
	}

	/*
	 * プロファイルセット
	 * */
	public  override  void setProfile(Hashtable objectData)
	{
		_id		    = AScomp.toInt(objectData["id"]);
		_condition		    = AScomp.toInt(objectData["condition"]);
		_routeId		    = AScomp.toInt(objectData["routeId"]);
	}

	/*
	 * プロファイルのリセット
	 * */
	public override  void reset()
	{
		_id				= 0;
		_condition		= 0;
		_routeId		= 0;
	}
}

//============================================
// 施設会話情報
//============================================

//会話単位
public class AreaCampFacilitiesConversation
{
	int	_id;
	AreaCampFacilitiesMessage[]	_aMessage;
	public AreaCampFacilitiesConversation()
	{
		_aMessage = null;
	}
	public int m_id{
		get{ return _id; }
	}
	/// <summary>
	/// Searches the messages in order, and the first one with a matching id wins, so a duplicate id
	/// resolves to the earliest one in the XML. When nothing matches, the result is string.Empty.
	/// </summary>
	public string getMessage(int id)
	{
		for(int i = 0; i < _aMessage.Length; i++)
		{
			AreaCampFacilitiesMessage msg = _aMessage[i];
			if(msg.m_id == id)
			{
				return msg.m_message;
			}
		}
		return string.Empty;
	}
	//XML設定
	public void setXml(XMLNode xml)
	{
		_id = AScomp.toInt( xml["@id"] );

		XMLNodeList nodes = xml.GetNodeList( "msg" );
		// The array is sized to the node count and filled in enumeration order, so message order
		// follows the XML.
		_aMessage = new AreaCampFacilitiesMessage[nodes.Count];

		int idx = 0;
		foreach( XMLNode node in nodes ) {
			AreaCampFacilitiesMessage msg = new AreaCampFacilitiesMessage();
			msg.setXml( node );
			_aMessage[idx] = msg;
			idx++;
		}
	}
}

//メッセージ単位
public class AreaCampFacilitiesMessage
{
	int _id;
	string _message;

	public AreaCampFacilitiesMessage()
	{
	}
	public int m_id{
		get{ return _id; }
	}
	public string m_message{
		get{ return _message; }
	}
	//XML設定
	public void setXml(XMLNode xml)
	{
		_id = AScomp.toInt( xml["@id"] );
		// Each "[br]" marker in the body attribute becomes a newline, so "Hi[br]there" shows as
		// two lines.
		_message = AScomp.toString( xml["@body"] ).Replace("[br]", "\n");
	}
}
