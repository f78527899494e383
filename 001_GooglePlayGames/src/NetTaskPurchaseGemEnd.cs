/// <summary>
/// Completes a gem purchase by sending the purchase info's receipt data, signature and bridge
/// transaction id, together with the bSync flag. On a reply with no error, the reply's money value
/// is passed to verifyGem, then _receiveCommon runs; an error returns false.
/// </summary>
public class NetTaskPurchaseGemEnd : NetTask
{
    public NetTaskPurchaseGemEnd(ZnCallback.NetResultCallback cbRecv, InAppPaymentPurchaseInfo pInfo, bool bSync)
        : base(cbRecv, true)
    {
        _param["purchaseData"] = pInfo.receiptData;						
        _param["dataSignature"] = pInfo.signature;						
        _param["bSync"] = bSync;						
        _param["bridgeTransId"] = pInfo.bridgeTransId;						
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 2922; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["money"]));
            
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
