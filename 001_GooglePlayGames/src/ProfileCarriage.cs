/*
 * Models a carriage as five part slots: 0 carriar, 1 wheel, 2 proof, 3 horse, 4 extra. setProfile
 * looks up each part by category and id in the item data manager. Proof, carriar and wheel entries
 * must be present, while horse and extra may be missing and then become blank ProfileItemCarriage
 * objects. getHP sums the first three parts, and getSpeed scales m_moveSpeed against
 * Config.DEFAULT_SPEED.
 */
using System.Collections;

public class ProfileCarriage : ProfileBase
{
    private const int MAX_CARRIAGE_PARTS_SLOT = 5;
    private ProfileItemCarriage[] _aParts;

    public ProfileCarriage()
    {
        this._aParts = new ProfileItemCarriage[MAX_CARRIAGE_PARTS_SLOT];
    }

    public ProfileItemCarriage m_proof
    {
        get
        {
            return this._aParts[2];
        }
        set
        {
            this._aParts[2] = value;
        }
    }

    public ProfileItemCarriage m_carriar
    {
        get
        {
            return this._aParts[0];
        }
        set
        {
            this._aParts[0] = value;
        }
    }

    public ProfileItemCarriage m_wheel
    {
        get
        {
            return this._aParts[1];
        }
        set
        {
            this._aParts[1] = value;
        }
    }

    public ProfileItemCarriage m_horse
    {
        get
        {
            return this._aParts[3];
        }
        set
        {
            this._aParts[3] = value;
        }
    }

    public ProfileItemCarriage m_extra
    {
        get
        {
            return this._aParts[4];
        }
        set
        {
            this._aParts[4] = value;
        }
    }

    public float m_moveSpeed { get; set; }

    public override void setProfile(Hashtable objectData)
    {
        Hashtable proofData = objectData["proof"] as Hashtable;
        Hashtable carriarData = objectData["carriar"] as Hashtable;
        Hashtable wheelData = objectData["wheel"] as Hashtable;
        Hashtable horseData = objectData["horse"] as Hashtable;
        Hashtable extraData = objectData["extra"] as Hashtable;
        // The as cast gives null if the looked-up item is not a ProfileItemCarriage.
        this.m_proof = ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(proofData["category"]), AScomp.toInt(proofData["id"])) as ProfileItemCarriage;
        this.m_carriar = ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(carriarData["category"]), AScomp.toInt(carriarData["id"])) as ProfileItemCarriage;
        this.m_wheel = ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(wheelData["category"]), AScomp.toInt(wheelData["id"])) as ProfileItemCarriage;
        if (horseData != null)
            this.m_horse = ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(horseData["category"]), AScomp.toInt(horseData["id"])) as ProfileItemCarriage;
        if (extraData != null)
            this.m_extra = ProfileSystem.m_pItemDataManager.getItemObjectFromId(AScomp.toInt(extraData["category"]), AScomp.toInt(extraData["id"])) as ProfileItemCarriage;
        // After this step horse and extra are never null, even when their data was missing or the
        // lookup failed.
        if (this.m_horse == null)
            this.m_horse = new ProfileItemCarriage();
        if (this.m_extra == null)
            this.m_extra = new ProfileItemCarriage();
    }

    /// <summary>
    /// Valid slots are 0 to 4; any other index throws IndexOutOfRangeException.
    /// </summary>
    public ProfileItemCarriage getParts(int slot)
    {
        return this._aParts[slot];
    }

    /// <summary>
    /// Horse and extra are not counted. Parts with 100, 50 and 30 HP give 180.
    /// </summary>
    public int getHP()
    {
        return this.m_proof.m_hp + this.m_carriar.m_hp + this.m_wheel.m_hp;
    }

    /// <summary>
    /// setProfile does not set m_moveSpeed, so it is 0 until assigned. A move speed equal to
    /// DEFAULT_SPEED gives 1.
    /// </summary>
    public float getSpeed()
    {
        return this.m_moveSpeed / Config.DEFAULT_SPEED;
    }
}
