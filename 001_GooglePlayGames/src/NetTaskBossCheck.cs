using System.Collections;

//=============================================================================
/// <summary>
/// ボス情報決着報告依頼
///
/// ProtocoldID		5300
/// @param	bossId
/// @param	toId
///
/// @retval	aBossResult					ボスとの戦い結果
/// @retval		bossId				ボスID
/// @retval		ownerSide			勝った方の陣営を識別するためのID
/// @retval		aTurnResult			ターン結果
/// @retval			turn			ターン数
/// @retval			ownerSide		陣営(どっち側が攻撃したのか分かっていればいい)
/// @retval			seed			描画時にModel.all.side.nextの代わりに使ってください
/// @retval			skillId			実行したスキル
/// @retval			aActorDological	ダメージ結果
/// @retval			aActorChanged	状態変化
/// @retval			weatherChanged	天候変化
/// @retval			strong			"強"属性かどうか
/// @retval			weak			"弱"属性かどうか
/// @retval			reaction		"反射"かどうか
/// @retval			evation			"回避"かどうか
/// @retval			absorb			"吸収"かどうか
/// @retval			invigoraion		"活力"かどうか
/// @retval			hit_protect		"攻撃の盾が役立ったか"かどうか
/// @retval			count_protect	何回目の攻撃の盾が役立ったか	aActorDelogicalのindexを使ってもいいです
/// @retval			devilStolen		デビル奪われ
/// @retval			isCritical		クリティカルが発生したか
/// @retval			additional		追加攻撃が発生したか
/// @retval			aHpChanged		hp変化(0以上)
/// @retval			aHpChangedMinus	hp変化(0以下)
///
/// </summary>
//=============================================================================
public class NetTaskBossCheck : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskBossCheck(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj) : base(cbRecv, true)
	{
		// Only bossId and toId are copied. A key missing from sendObj is sent as null.
		_param["bossId"] = sendObj["bossId"];
		_param["toId"] = sendObj["toId"];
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
	public override int m_protocolId { get { return 5300; } }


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
		// Apart from the common sections, the battle result stays in res.data untouched.
		if(res.errorCode == 0){
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
