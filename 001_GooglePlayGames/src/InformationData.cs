/*
 * Read-only record of one information entry, converted once from a server Hashtable with
 * AScomp.toInt and toString. InformationList compares startAt and endAt with the current time, and
 * an endAt of -1 means the entry never expires.
 */
using System.Collections;

public class InformationData
{
	private int _id;
	private int _startAt;
	private int _endAt;
	private string _category;
	private string _title;
	private int _iconType;
	private string _detail;
	private string _bannerUri;

	public InformationData( Hashtable obj ) {
		_id = AScomp.toInt( obj["id"] );
		_startAt = AScomp.toInt( obj["startAt"] );
		_endAt = AScomp.toInt( obj["endAt"] );
		// The category comes from the "categoryStr" key. The filter and the list item compare it
		// against localized message text.
		_category = AScomp.toString( obj["categoryStr"] );
		_title = AScomp.toString( obj["title"] );
		_iconType = AScomp.toInt( obj["iconType"] );
		_detail = AScomp.toString( obj["detail"] );
		_bannerUri = AScomp.toString( obj["bannerUrl"] );
	}

	public int m_id { 
		get { return this._id; } 
	}
	
	public int m_startAt { 
		get { return this._startAt; } 
	}

	public int m_endAt { 
		get { return this._endAt; } 
	}

	public string m_category {
		get { return this._category; }
	}

	public string m_title {
		get { return this._title; }
	}

	public int m_iconType {
		get { return this._iconType; }
	}

	public string m_detail {
		get { return this._detail; }
	}

	public string m_bannerUrl {
		get { return this._bannerUri; }
	}
}
