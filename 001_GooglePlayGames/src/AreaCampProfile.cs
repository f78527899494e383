/*
 * Holds one camp on the area map, filled from a server hashtable by setProfile. Each connection
 * entry becomes an AreaCampConnectProfile, and each town facility becomes an
 * AreaCampFacilitiesProfile. Only the camp whose id equals the user's current base id reads the
 * town details (character count, message, bgm, image, entry script), and its facilities go through
 * setProfile; facilities of any other camp go through setProfileId instead. The quest count comes
 * from EquestManager for the user's current world and area at load time. verifyBarQuest later
 * recounts only the quests whose state is 0.
 */
using System.Collections;

public class AreaCampProfile : ProfileBase
{
    // m_condition のビット: 1・2・8 は表示、4 は新しく現れた拠点
    public const int CNDITION_NEW_POINT = 1 << 2;
    // m_type（ConstDefine.BASE_TYPE_*）: 船が着くのはエリア移動専用の拠点
    public const int TYPE_ID_SHIP = ConstDefine.BASE_TYPE_GOTO;

    private int _id;
    private string _name;
    private int _condition;
    /// <summary>
    /// Holds AreaCampConnectProfile entries in hashtable order. m_aConnect hands out a shallow
    /// clone, so callers can reorder their copy without touching this list, but the entries
    /// themselves are shared.
    /// </summary>
    private ArrayList _aConnect;
    /// <summary>
    /// False only when the loaded type is 2. For example, type 0 or 1 gives true.
    /// </summary>
    private bool _bCamp;
    private int _type;
    private string _iconFile;
    private int _questNum;
    private int _chrNum;
    private string _chrMes;
    private int _bgm;
    private int _image;
    /// <summary>
    /// Loaded only for the current base camp. Afterwards clearInScript and setInScript change it,
    /// and AreaProfile.changeWelcomeScriptId reaches it through them.
    /// </summary>
    private uint _inScript;
    private ArrayList _aFacilities;
    private int _moveFlag;

    public AreaCampProfile()
    {
    }

    public int m_id
    {
        get
        {
            return this._id;
        }
    }

    public string m_name
    {
        get
        {
            return this._name;
        }
        set
        {
            this._name = value;
        }
    }

    public int m_condition
    {
        get
        {
            return this._condition;
        }
        set
        {
            this._condition = value;
        }
    }

    public ArrayList m_aConnect
    {
        get
        {
            return this._aConnect.Clone() as ArrayList;
        }
    }

    public bool m_bCamp
    {
        get
        {
            return this._bCamp;
        }
    }

    public int m_type
    {
        get
        {
            return this._type;
        }
    }

    /// <summary>
    /// Reads _aFacilities directly, so setProfile or reset must have run first, because the list is
    /// created only there.
    /// </summary>
    public bool m_bFacilities
    {
        get
        {
            return this._aFacilities.Count > 0;
        }
    }

    public string m_iconFile
    {
        get
        {
            return this._iconFile;
        }
    }

    public int m_questNum
    {
        get
        {
            return this._questNum;
        }
    }

    public int m_chrNum
    {
        get
        {
            return this._chrNum;
        }
    }

    public string m_chrMes
    {
        get
        {
            return this._chrMes;
        }
    }

    public int m_bgm
    {
        get
        {
            return this._bgm;
        }
    }

    public int m_image
    {
        get
        {
            return this._image;
        }
    }

    public uint m_inScript
    {
        get
        {
            return this._inScript;
        }
    }

    /// <summary>
    /// Unlike m_aConnect, this returns the stored list itself, so a caller that adds or removes
    /// entries changes this profile.
    /// </summary>
    public ArrayList m_aFacilities
    {
        get
        {
            return this._aFacilities;
        }
    }

    public int m_moveFlag
    {
        get
        {
            return this._moveFlag;
        }
    }

    public override void setProfile(Hashtable objectData)
    {
        this._id = AScomp.toInt(objectData["id"]);
        this._name = (string)objectData["name"];
        this._condition = AScomp.toInt(objectData["condition"]);
        this._type = AScomp.toInt(objectData["type"]);
        this._bCamp = this._type != 2;
        // The quest lookup combines the user's current world and area with this camp's id. This
        // means ProfileSystem.m_profileUser must already be set before camps are loaded.
        PlaceSpec spec = ProfileSystem.m_profileUser.m_placeSpec;
        PlaceSpec needSpec = new PlaceSpec(spec.world, spec.area, this._id);
        // Counts every returned equest whatever its state; verifyBarQuest narrows this to state 0.
        this._questNum = EquestManager.getInstance().getDishonorEquestList(needSpec).Count;
        this._moveFlag = AScomp.toInt(objectData["moveFlag"]);
        this._aConnect = new ArrayList();
        // aConnect must be present, since the foreach enumerates it directly.
        foreach (Hashtable hashObject in objectData["aConnect"] as ArrayList)
        {
            AreaCampConnectProfile areaCampConnectProfile = new AreaCampConnectProfile();
            areaCampConnectProfile.setProfile(hashObject);
            this._aConnect.Add(areaCampConnectProfile);
        }
        this._iconFile = (string)objectData["icon"];
        this._aFacilities = new ArrayList();
        // townInfo is optional. Without it the facility list stays empty and the town fields keep
        // their defaults (0 or null on a new object).
        if (objectData["townInfo"] != null)
        {
            Hashtable hashtable = objectData["townInfo"] as Hashtable;
            // Town details are read only for the camp the user currently stands on.
            if (this._id == ProfileSystem.m_profileUser.m_baseId)
            {
                this._chrNum = AScomp.toInt(hashtable["chrNum"]);
                this._chrMes = (string)hashtable["chrMes"];
                this._bgm = AScomp.toInt(hashtable["bgm"]);
                this._image = AScomp.toInt(hashtable["image"]);
                this._inScript = AScomp.toUint(hashtable["inScript"]);
            }
            foreach (Hashtable hashObject in hashtable["aFacilities"] as ArrayList)
            {
                AreaCampFacilitiesProfile areaCampFacilitiesProfile = new AreaCampFacilitiesProfile();
                // The current base gets full facility data; other camps use setProfileId on the
                // same hashtable.
                if (this._id == ProfileSystem.m_profileUser.m_baseId)
                    areaCampFacilitiesProfile.setProfile(hashObject);
                else
                    areaCampFacilitiesProfile.setProfileId(hashObject);
                this._aFacilities.Add(areaCampFacilitiesProfile);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first facility with a matching m_id, or null if none matches.
    /// </summary>
    public AreaCampFacilitiesProfile findFacilitiesProfile(int facId)
    {
        foreach (AreaCampFacilitiesProfile campFacilitiesProfile in this._aFacilities)
        {
            if (campFacilitiesProfile.m_id == facId)
                return campFacilitiesProfile;
        }
        return (AreaCampFacilitiesProfile)null;
    }

    public int getFacilitiesChr(int id)
    {
        return 0;
    }

    /// <summary>
    /// Clears the id and name and recreates both lists. Type, condition, quest count and town
    /// fields keep their values.
    /// </summary>
    public override void reset()
    {
        this._id = 0;
        this._name = string.Empty;
        this._aConnect = new ArrayList();
        this._aFacilities = new ArrayList();
    }

    public void clearInScript()
    {
        this._inScript = 0U;
    }

    /// <summary>
    /// Converts the int id to uint through AScomp.toUint before storing it as the entry script.
    /// </summary>
    public void setInScript(int id)
    {
        this._inScript = AScomp.toUint((object)id);
    }

    /// <summary>
    /// Resets the count to 0 and then counts only equests with m_state 0. The place is taken from
    /// m_worldId and m_areaId rather than m_placeSpec as setProfile does.
    /// </summary>
    public void verifyBarQuest()
    {
        this._questNum = 0;
        PlaceSpec needSpec = new PlaceSpec(ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, this._id);
        foreach (Equest equest in EquestManager.getInstance().getDishonorEquestList(needSpec))
        {
            if (equest.m_state == 0)
                ++this._questNum;
        }
    }
}
