using UnityEngine;

/// <summary>
/// Sends a team name, an introduction, an approval setting, a password and a slogan id under
/// protocol 6300. On errorCode 0 it clears the local team board messages before the common
/// handling.
/// </summary>
public class NetTaskTeamCreate : NetTask
{
	public NetTaskTeamCreate(ZnCallback.NetResultCallback cbRecv, string teamName,string introduction,int approval,string password,int slogan) : base(cbRecv, true)
	{
		_param["teamName"] = teamName;
		_param["introduction"] = introduction;
		_param["approval"] = approval;
		_param["password"] = password;
		_param["slogan"] = slogan;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6300;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_team.resetBoardMessage();
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
