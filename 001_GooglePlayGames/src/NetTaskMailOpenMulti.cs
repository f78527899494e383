/*
 * Opens several mails at once. The ids of the mails selected in mailbox 0 are gathered when the
 * task is built and sent as aMailIdx, and a reply with no error is passed to _receiveCommon.
 */
using System.Collections;


public class NetTaskMailOpenMulti : NetTask
{
    protected MailboxManager _mailman;

    public NetTaskMailOpenMulti(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman, int divtype = 0)
        : base(cbRecv, true)
    {
        _mailman = mailman;

        ArrayList aMailUiInfo;
        ArrayList checkMail = new ArrayList();

        aMailUiInfo = _mailman.getMailbox(0);

        foreach (MailInfo mailinfo in aMailUiInfo)
        {
            // Unselected mails are skipped, and a selected mail whose m_presentCategory is 10 is
            // also left out of the ids sent. For example, of three selected mails with categories
            // 1, 10 and 2, only the first and third are sent.
            if (mailinfo.m_selectFlag && (mailinfo.m_presentCategory != 10))
            {
                checkMail.Add(mailinfo.m_id);
            }
        }

        _param["aMailIdx"] = checkMail;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 4004; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
