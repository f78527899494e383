/*
 * Requests home screen data. On success it copies the system profile and several counters into the
 * user profile and sets the next home reload time, before the shared handling.
 */
using UnityEngine;

public class NetTaskHome : NetTask
{
	/// <summary>
	/// Added to the current epoch time to produce m_homeReloadTime.
	/// </summary>
	private float _RELOAD_WAIT_TIEM = 300.0f;

	public NetTaskHome( ZnCallback.NetResultCallback cbRecv )
		:base( cbRecv, true )
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 1050; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		// Read when request runs, not at construction, so it reflects the authentication state at
		// send time.
		_param[ "bAchievementOn" ]	= SocialWrapper.getInstance().isAuthenticated;
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			ProfileSystem.getInstance().setSystemProfile( res.data );
			ProfileSystem.m_profileUser.m_homeReloadTime				= AScomp.toUint(ProfileSystem.getInstance().getNowEpochTime() + _RELOAD_WAIT_TIEM);
			ProfileSystem.m_profileUser.m_mailBoxUnreadCount			= AScomp.toInt( res.data[ "mailBoxUnreadCount" ] );
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt( res.data[ "gem" ] ));
			int	info													= AScomp.toInt( res.data[ "informationUnreadCount" ] );
			// Unread information is added to the local count (2 held plus 3 returned gives 5),
			// while the mail count is replaced.
			ProfileSystem.m_profileUser.m_informationUnreadCount		= ProfileSystem.m_profileUser.m_informationUnreadCount + info;
			ProfileSystem.m_profileUser.m_bPlantCompletion				= System.Convert.ToBoolean( res.data[ "bPlantCompletion" ] );
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
