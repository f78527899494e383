/// <summary>
/// シリアルコード一覧取得
/// プロトコルID	6000
/// </summary>
public class NetTaskCodeGetlist : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCodeGetlist(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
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
	public override int m_protocolId { get { return 6000; } }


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
		// The reply carries nothing specific to this task; only the common sections are applied.
		if (res.errorCode == 0) {
			//	らくしょ部の共通処理
			_receiveCommon(res);
			return true;
		}

		return false;
	}


}

/// <summary>
/// シリアルコード一覧プレゼントリクエスト
/// プロトコルID	６００２
/// </summary>
public class NetTaskCodePresentRequest : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCodePresentRequest(ZnCallback.NetResultCallback cbRecv, string msg) : base(cbRecv, true)
	{
		// The code string is sent unchanged as requestCode. Protocols 6001 and 6002 both use this
		// key.
		_param["requestCode"] = msg;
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
	public override int m_protocolId { get { return 6002; } }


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
		// Only the common sections are applied on success.
		if (res.errorCode == 0) {
			//	らくしょ部の共通処理
			_receiveCommon(res);
			return true;
		}

		return false;
	}


}

/// <summary>
/// シリアルコードリクエスト
/// プロトコルID	６００１
/// </summary>
public class NetTaskCodeRequest : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCodeRequest(ZnCallback.NetResultCallback cbRecv, string msg) : base(cbRecv, true)
	{
		// Same key as the 6002 request; only the protocol id differs.
		_param["requestCode"] = msg;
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
	public override int m_protocolId { get { return 6001; } }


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
		// Only the common sections are applied on success.
		if (res.errorCode == 0) {
			//	らくしょ部の共通処理
			_receiveCommon(res);
			return true;
		}

		return false;
	}


}
