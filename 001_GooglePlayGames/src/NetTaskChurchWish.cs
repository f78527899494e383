/// <summary>
/// 悪魔合体儀式
/// プロトコルID	2800
/// </summary>
public class NetTaskChurchWish : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskChurchWish(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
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
	public override int m_protocolId { get { return 2800; } }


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
	/// <param name='res'>
	/// 1:受信可
	/// 0:受信不可
	/// </param>
	public override bool receive(NetResult res)
	{
		// No reply fields of its own; only the common sections are applied on errorCode 0.
		if(res.errorCode == 0){
			_receiveCommon(res);			
			return true;
		}
		return false;
	}


}
