/*
 * Requests protocol 3810. On success it turns each raw icon table in aCharacterIcon into a
 * PlayerProfileCharacterIconData before the shared handling runs.
 */
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 使用可能なキャラクターアイコン一覧取得
/// プロトコルID	3810
/// </summary>
public class NetTaskCharacterIconList : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskCharacterIconList(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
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
	public override int m_protocolId { get { return 3810; } }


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
		if (res.errorCode == 0) {
			List<PlayerProfileCharacterIconData> aCharacterIconData = new List<PlayerProfileCharacterIconData>();
			foreach (Hashtable qdata in res.data["aCharacterIcon"] as ArrayList) {
				PlayerProfileCharacterIconData pData = new PlayerProfileCharacterIconData();
				pData.setCharacterIcon(qdata);
				aCharacterIconData.Add(pData);
			}
			// The raw ArrayList in res.data is replaced by the typed List, so code that reads this
			// reply afterwards finds PlayerProfileCharacterIconData objects instead of Hashtables.
			res.data["aCharacterIcon"] = aCharacterIconData;

			//	らくしょ部の共通処理
			_receiveCommon(res);
			return true;
		}
		return false;
	}


}
