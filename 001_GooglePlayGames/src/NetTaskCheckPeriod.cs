/// <summary>
/// Sends a window of seconds before and after a reference point as protocol 1019. The reply only
/// goes through the common sections.
/// </summary>
public class NetTaskCheckPeriod : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCheckPeriod(ZnCallback.NetResultCallback cbRecv, uint before, uint after) : base(cbRecv, true)
	{
		_param["before"] = before;		//	検査基準より～何秒前。
		_param["after"] = after;		//	検査基準より～何秒後。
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
	public override int m_protocolId { get { return 1019; } }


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
		if(res.errorCode == 0){
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
