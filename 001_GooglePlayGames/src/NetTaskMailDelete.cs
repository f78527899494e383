/*
 * Deletes the mails that are selected in mailbox 0 of the given manager. On success only
 * _receiveCommon runs, and an error returns false.
 */
using System.Collections;


public class NetTaskMailDelete : NetTask
{
    protected MailboxManager _mailman;

    public NetTaskMailDelete(ZnCallback.NetResultCallback cbRecv, MailboxManager mailman)
        : base(cbRecv, true)
    {
        _mailman = mailman;

        // The selection is read once, here, so the ids sent are those selected when the task is
        // built; with nothing selected, an empty list is sent.
        ArrayList aMail = _mailman.getMailbox(0);
        ArrayList checkMail = new ArrayList();

        foreach (MailInfo mail in aMail)
        {
            if (mail.m_selectFlag)
            {
                checkMail.Add(mail.m_id);
            }
        }

        _param["aMailIdx"] = checkMail;
    }

    public override void release()
    {
        _mailman = null;
        
        base.release();
    }

    public override int m_protocolId { get { return 4003; } }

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
