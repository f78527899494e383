/*
 * Represents one team bulletin-board entry, copied field by field out of a Hashtable in the
 * constructor. The index becomes a TeamMessageIndex, which the scroll list uses to match entries
 * across refreshes. Every property has a public setter, and m_bDelete starts false until a caller
 * marks the entry deleted.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

// 団掲示板のメッセージ
public class TeamBoardMessage {
    public TeamBoardMessage( Hashtable obj ) {

        this.m_index = new TeamMessageIndex( obj["index"] as Hashtable );

		this.m_inquiryId		= AScomp.toUint( obj["inquiryId"] );	// （相手の）問合せID
		
        this.m_name             = AScomp.toString( obj["userName"] );
        this.m_iconId               = AScomp.toInt( obj["iconId"] );	// 相手のアイコン

		this.m_time    		= AScomp.toInt( obj["sendTime"] ) ;
        // m_kind is read from "role"; the scroll item compares it with the viewer's board
        // authority level to decide whether the delete button appears.
        this.m_kind             = AScomp.toInt( obj["role"] );
        this.m_message = AScomp.toString( obj["message"] );
        // The scroll item draws values 0 and 2 as user messages and 1 as a system message.
        this.m_systemType       = AScomp.toInt( obj["systemType"] );

		// 削除された状態
        this.m_bDelete = false;
    }

    public TeamMessageIndex m_index{
		get ;
		set ;
    }


	/// <summary>
	/// 問合せID
	/// </summary>
	public uint m_inquiryId {
		get ;
		set ;
	}


	/// <summary>
	/// 送信時刻				
	/// </summary>
	public int m_time {
		get ;
		set ;
	}

	/// <summary>
	/// メッセージ
	/// </summary>
	public string		m_message {
		get ;
		set ;
	}



	/// <summary>
	/// ユーザ名
	/// </summary>
	public string		m_name {
		get ;
		set ;
	}

	/// <summary>
	/// 送信者のユーザのアイコンID
	/// </summary>
	public int		m_iconId {
		get ;
		set ;
	}


	/// <summary>
	/// 種別
	/// </summary>
	public int		m_kind {
		get ;
		set ;
	}

	/// <summary>
	/// システムメッセージかどうか
	/// </summary>
	public int		m_systemType {
		get ;
		set ;
	}

	/// <summary>
	/// 削除されたかどうか
	/// </summary>
	public bool		m_bDelete {
		get ;
		set ;
	}

}
