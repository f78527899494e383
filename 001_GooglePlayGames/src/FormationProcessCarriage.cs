/*
 * Formation screen for the carriage party: membership is read and written through each monster's
 * m_bCarriageParty flag, and every monster may be placed. Once the formation is sent to the
 * server, the screen steps to the decide animation.
 */
using pumpkin.display;
using pumpkin.events;

public class FormationProcessCarriage : FormationProcessBase
{
    public FormationProcessCarriage()
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_processId
    {
        get
        {
            return 10;
        }
    }

    protected override void _loadOption()
    {
        if (!ProfileSystem.getInstance().isSystemSwitch(5))
        {
        }
    }

    protected override void _createFormationDrag()
    {
        // The drag handler receives the monster, shadow and dish layers plus the drag, drop and
        // status callbacks, and is then initialized.
        this._formationDrag = new FormationDrag(this, this._formationStatus, this._depthField, this._mcMonster, this._mcDishShadow, this._mcDishMonster, new FormationDrag.ProfCallbackFunc(this._cbDragMonster), new FormationDrag.ProfCallbackFunc(this._cbDropMonster), new FormationDrag.ProfCallbackFunc(this._cbStatus));
        this._initFormationDrag();
    }

    protected override bool _getPartyFlag(ProfileMonster profile)
    {
        return profile.m_bCarriageParty;
    }

    protected override void _setPartyFlag(ProfileMonster profile, bool bArrangement)
    {
        profile.m_bCarriageParty = bArrangement;
    }

    protected override bool _isUseFormation(ProfileMonster profile)
    {
        // No monster is excluded from the carriage formation.
        return true;
    }

    protected override void _sendExist()
    {
        // _cbReceiveNetworkSend handles the reply.
        NetMediator.getInstance().request(new NetTaskFormationSend(new ZnCallback.NetResultCallback(this._cbReceiveNetworkSend)));
    }

    protected override void _enableButton(bool bEnable)
    {
        base._enableButton(bEnable);
    }

    /// <summary>
    /// Once the formation is sent the process moves to the decide animation whatever the reply.
    /// </summary>
    protected void _cbReceiveNetworkSend(NetResult rsult)
    {
        this._step(PHASE_DECIDE_ANIME);
    }
}
