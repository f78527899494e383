/// <summary>
/// プレイヤーアイコン設定
/// プロトコルID	3811
/// </summary>
public class NetTaskCharacterIconSet : NetTask
{

	/// <summary>
	/// Kept so that receive can apply the requested id; receive does not read the id from the
	/// reply.
	/// </summary>
	int		_characterIconId;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCharacterIconSet(ZnCallback.NetResultCallback cbRecv, int iconId) : base(cbRecv, true)
	{
		_characterIconId = iconId;
		_param["characterIconId"] = _characterIconId;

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
	public override int m_protocolId { get { return 3811; } }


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
		// On success the requested id is also written into res.data, so later readers of the reply
		// find it there.
		if (res.errorCode == 0) {

			//	ユーザープロフィールにいったん作成
			res.data["characterIconId"] = _characterIconId;
			
			//	プロフィール情報設定
			ProfileSystem.m_profileUser.m_characterIconId = _characterIconId;
			// Runs after m_characterIconId is updated, so it sees the new icon id.
			ProfileSystem.m_profileUser.m_team.updateMyBoardMessageByIconId();

			//	らくしょ部の共通処理
			_receiveCommon(res);
			return true;
		}
		return false;
	}


}
