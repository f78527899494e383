/*
 * Wraps one menu entry's image URL and its start and end epoch times. m_bTime is true when now
 * lies in that inclusive range: with start 100 and end 200, a time of 200 passes and 201 fails.
 */
using System.Collections;


public class ProfileGrandMenuItem
{
	string			_imageURL;
	int				_startTime;
	int				_endTime;
	
	public ProfileGrandMenuItem( Hashtable data )
	{
		_imageURL  = data["image"].ToString();
		_startTime = (int)data["start"];
		_endTime   = (int)data["end"];
	}
	
	public string	m_imageURL { get { return _imageURL; } }
	
	public bool		m_bTime {
		get {
			int		nowTime = ProfileSystem.getInstance().getNowEpochTime();
			
			if ((nowTime < _startTime) || (nowTime > _endTime)) {
				return false;
			}
			return true;
		}
	}
}
