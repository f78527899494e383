/// <summary>
/// Sends protocol 6400 with the given token string as its only extra parameter. On errorCode 0 it
/// applies just the shared reply handling and returns true; any other code returns false without
/// changing any state.
/// </summary>
public class NetTaskDeviceRegistration : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskDeviceRegistration(ZnCallback.NetResultCallback cbRecv, string token) : base(cbRecv, true)
	{
		_param["token"] = token;
	}

	/// <summary>
	/// インスタンス解放
	/// </summary>
	public override void release()
	{
		base.release();
	}


	/// <summary>
	/// プロトコルID
	/// </summary>
	public override int m_protocolId { get { return 6400; } }


	/// <summary>
	/// 要求を送信
	/// </summary>
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, new NetSender.RetryCallback(this._cbRetry));
	}


	/// <summary>
	/// 要求受信
	/// </summary>
	/// <returns><c>true</c>受信OK<c>false</c>受信NG</returns>
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0 ){
			_receiveCommon(res);
			return true;
		}else{
			return false;
		}
	}
}
