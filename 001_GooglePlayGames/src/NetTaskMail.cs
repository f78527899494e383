/*
 * Fetches mails into a given MailboxManager and asks for all mails when bAll is true. On success
 * the mailbox is replaced with the reply's aMails when present, the unread count is recomputed
 * either way, and _receiveCommon runs last.
 */
using System.Collections;


public class NetTaskMail : NetTask
{
    protected MailboxManager _mailman;

    public NetTaskMail(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman, bool bAll = false)
        : base(cbRecv, true)
    {
        _mailman = mailman;
        _param["bAll"] = bAll;
    }

    public override void release()
    {
        // receive reads _mailman, so this reference must be cleared only after receive has run.
        _mailman = null;
        
        base.release();
    }

    public override int m_protocolId { get { return 4001; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            if (res.data["aMails"] != null)
            {
                _mailman.setMails(res.data["aMails"] as ArrayList);
            }

            _mailman.updateUnreadCount();

            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
