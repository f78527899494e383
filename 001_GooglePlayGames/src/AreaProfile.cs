/*
 * Holds one area map. setProfile reads its ids, names and flags, and builds its camp, route,
 * dungeon, move and recovery lists from the server hashtable. Camps must be built before routes,
 * because each AreaRouteProfile finds its two end camps by scanning the camp list in setCamp. The
 * road list is filled separately by _cbInfoLoaded from an XML file named after the user's current
 * world and area, not after this profile's id. List getters return shallow clones, and the lookup
 * methods scan linearly and return null when nothing matches.
 */
using System.Collections;
using UnityEngine;

public class AreaProfile : ProfileBase
{
	// 拠点の状態（AreaCampProfile.m_condition、表示ビット 1・2・8 のどれか）
	public static class Condition {
		public const int ENABLE = 1 << 0;
		public const int DISABLE = 1 << 1;
		public const int ROAD_ONLY = 1 << 3;	// 道からだけ見える
	}
	// アイコンの種類（AreaIconBase.m_iconType）
	public static class ICON_TYPE {
		public const int PLACE = AreaIconBase.ICON_CAMP;
		public const int DUNGEON = AreaIconBase.ICON_DUNGEON;
	}

    private int _id;
    private string _areaFile;
    private string _campImage;
    private string _captionImage;
    private string _name;
    /// <summary>
    /// Settable from outside; setProfile loads it from bInit.
    /// </summary>
    private bool _bInit;
    private ArrayList _aCamp;
    private ArrayList _aDungeon;
    private ArrayList _aMove;
    private ArrayList _aRoute;
    private ArrayList _aRecovery;
    /// <summary>
    /// Holds AreaRoadProfile entries. It is created empty in setProfile and filled only when
    /// XmlLoader invokes _cbInfoLoaded.
    /// </summary>
    private ArrayList _aRoadCamp;
    private int _movePrev;
    /// <summary>
    /// Copy of movePrev taken at load. It has no setter, so it keeps the loaded value after
    /// m_movePrev is changed.
    /// </summary>
    private int _prevBaseId;
    private int _bgm;
    private bool _bDestruct;
    private int _areaType;
    private int _cameraType;

    public AreaProfile()
    {
    }

    public int m_id
    {
        get
        {
            return this._id;
        }
    }

    public string m_areaFile
    {
        get
        {
            return this._areaFile;
        }
    }

    public string m_campImage
    {
        get
        {
            return this._campImage;
        }
    }

    public string m_captionImage
    {
        get
        {
            return this._captionImage;
        }
    }

    public string m_name
    {
        get
        {
            return this._name;
        }
    }

    public bool m_bInit
    {
        get
        {
            return this._bInit;
        }
        set
        {
            this._bInit = value;
        }
    }

    public ArrayList m_aCamp
    {
        get
        {
            return this._aCamp.Clone() as ArrayList;
        }
    }

    public ArrayList m_aDungeon
    {
        get
        {
            return this._aDungeon.Clone() as ArrayList;
        }
    }

    public ArrayList m_aMove
    {
        get
        {
            return this._aMove.Clone() as ArrayList;
        }
    }

    /// <summary>
    /// The setter stores the given list itself, without copying, while the getter still returns a
    /// clone.
    /// </summary>
    public ArrayList m_aRoute
    {
        get
        {
            return this._aRoute.Clone() as ArrayList;
        }
        set
        {
            this._aRoute = value;
        }
    }

    public ArrayList m_aRecovery
    {
        get
        {
            return this._aRecovery.Clone() as ArrayList;
        }
    }

    /// <summary>
    /// reset does not create this list and release does not clear it; only setProfile replaces it.
    /// </summary>
    public ArrayList m_aRoadCamp
    {
        get
        {
            return this._aRoadCamp.Clone() as ArrayList;
        }
    }

    public int m_movePrev
    {
        get
        {
            return this._movePrev;
        }
        set
        {
            this._movePrev = value;
        }
    }

    public int m_prevBaseId
    {
        get
        {
            return this._prevBaseId;
        }
    }

    public int m_bgm
    {
        get
        {
            return this._bgm;
        }
    }

    public bool m_bDestruct
    {
        get
        {
            return this._bDestruct;
        }
        set
        {
            this._bDestruct = value;
        }
    }

    public int m_areaType
    {
        get
        {
            return this._areaType;
        }
    }

    public int m_cameraType
    {
        get
        {
            return this._cameraType;
        }
    }

    /// <summary>
    /// Drops five of the lists. Until setProfile or reset runs again, the clone getters and the
    /// finders have no list to read. _aRoadCamp and the scalar fields are kept.
    /// </summary>
    public void release()
    {
        this._aCamp = null;
        this._aRoute = null;
        this._aDungeon = null;
        this._aMove = null;
        this._aRecovery = null;
    }

    public override void setProfile(Hashtable objectData)
    {
        this._id = AScomp.toInt(objectData["id"]);
        this._name = (string)objectData["name"];
        this._areaFile = (string)objectData["filename"];
        this._campImage = (string)objectData["campImage"];
        // captionSwf is optional; when the key is missing or null, the caption becomes an empty
        // string rather than null.
        this._captionImage = objectData["captionSwf"] == null ? string.Empty : (string)objectData["captionSwf"];
        this._bInit = AScomp.toBoolean(objectData["bInit"]);
        this._movePrev = AScomp.toInt(objectData["movePrev"]);
        this._prevBaseId = this._movePrev;
        this._bgm = AScomp.toInt(objectData["bgm"]);
        this._bDestruct = AScomp.toBoolean(objectData["bDestruct"]);
        this._areaType = AScomp.toInt(objectData["areaType"]);
        this._cameraType = AScomp.toInt(objectData["cameraType"]);
        this._aCamp = new ArrayList();
        foreach (Hashtable hashObject in objectData["aCamp"] as ArrayList)
        {
            AreaCampProfile areaCampProfile = new AreaCampProfile();
            areaCampProfile.setProfile(hashObject);
            this._aCamp.Add(areaCampProfile);
        }
        this._aRoute = new ArrayList();
        foreach (Hashtable hashObject in objectData["aRoute"] as ArrayList)
        {
            AreaRouteProfile areaRouteProfile = new AreaRouteProfile();
            areaRouteProfile.setProfile(hashObject);
            // Needs _aCamp to be complete already, because setCamp searches it for the camp whose
            // connections name this route.
            areaRouteProfile.setCamp(this._aCamp);
            this._aRoute.Add(areaRouteProfile);
        }
        this._aDungeon = new ArrayList();
        foreach (Hashtable hashObject in objectData["aDungeon"] as ArrayList)
        {
            AreaDungeonProfile areaDungeonProfile = new AreaDungeonProfile();
            areaDungeonProfile.setProfile(hashObject);
            this._aDungeon.Add(areaDungeonProfile);
        }
        this._aMove = new ArrayList();
        foreach (Hashtable hashObject in objectData["aMove"] as ArrayList)
        {
            AreaMoveProfile areaMoveProfile = new AreaMoveProfile();
            areaMoveProfile.setProfile(hashObject);
            this._aMove.Add(areaMoveProfile);
        }
        this._aRecovery = new ArrayList();
        foreach (Hashtable hashtable in objectData["aRecovery"] as ArrayList)
        {
            // Recovery entries are built directly from placeId and areaName, without going through
            // a ProfileBase subclass.
            AreaMapRecoveryInfo areaMapRecoveryInfo = new AreaMapRecoveryInfo(AScomp.toInt(hashtable["placeId"]), (string)hashtable["areaName"]);
            this._aRecovery.Add(areaMapRecoveryInfo);
        }
        this._aRoadCamp = new ArrayList();
        XmlLoader xmlLoader = new XmlLoader();
        int worldId = ProfileSystem.m_profileUser.m_worldId;
        int areaId = ProfileSystem.m_profileUser.m_areaId;
        // Uses two-digit zero padding. For example, world 3 and area 12 give
        // "map/AreaMap/area_03_12.xml".
        string path = Printf.printf("map/AreaMap/area_%02d_%02d.xml", (object)worldId, (object)areaId);
        // The road list is filled in the callback, so it is complete only after the loader has
        // called _cbInfoLoaded.
        xmlLoader.load(path, new XmlLoader.CallbackFunc(this._cbInfoLoaded));
    }

    /// <summary>
    /// Reads the first "info" element, so the file must have at least one. Each of its "route"
    /// children becomes an AreaRoadProfile, appended in file order.
    /// </summary>
    private void _cbInfoLoaded(XmlLoader loader)
    {
        XMLNode xmlNode1 = loader.m_xml;
        XMLNodeList xmlNodeList1 = xmlNode1.elements("info");
        XMLNode xmlNode2 = xmlNodeList1[0] as XMLNode;
        XMLNodeList xmlNodeList2 = xmlNode2.elements("route");
        int count2 = xmlNodeList2.length();
        for (int index = 0; index < count2; ++index)
        {
            XMLNode routeXml = xmlNodeList2[index] as XMLNode;
            AreaRoadProfile areaRoadProfile = new AreaRoadProfile();
            areaRoadProfile.setXmlProfile(routeXml);
            this._aRoadCamp.Add(areaRoadProfile);
        }
    }

    /// <summary>
    /// Returns the first camp whose m_id equals baseId, or null.
    /// </summary>
    public AreaCampProfile findCampProfile(int baseId)
    {
        foreach (AreaCampProfile areaCampProfile in this._aCamp)
        {
            if (areaCampProfile.m_id == baseId)
                return areaCampProfile;
        }
        return (AreaCampProfile)null;
    }

    /// <summary>
    /// Matches only dungeons whose type is 2. An entry with the same id but another type is
    /// skipped, and null is returned.
    /// </summary>
    public AreaDungeonProfile findDungeonProfile(int baseId)
    {
        foreach (AreaDungeonProfile areaDungeonProfile in this._aDungeon)
        {
            if (areaDungeonProfile.m_id == baseId && areaDungeonProfile.m_type == 2)
                return areaDungeonProfile;
        }
        return (AreaDungeonProfile)null;
    }

    public AreaRouteProfile getRouteProfile(int routeId)
    {
        foreach (AreaRouteProfile areaRouteProfile in this._aRoute)
        {
            if (areaRouteProfile.m_id == routeId)
                return areaRouteProfile;
        }
        return (AreaRouteProfile)null;
    }

    /// <summary>
    /// Equal ids return null without scanning. Otherwise isRoute accepts either direction, so (5,
    /// 7) also finds a route stored as 7 to 5.
    /// </summary>
    public AreaRouteProfile getRouteProfileFormToBaseId(int fromId, int toId)
    {
        if (fromId != toId)
        {
            foreach (AreaRouteProfile areaRouteProfile in this._aRoute)
            {
                if (areaRouteProfile.isRoute(fromId, toId))
                    return areaRouteProfile;
            }
        }
        return (AreaRouteProfile)null;
    }

    /// <summary>
    /// Compares names with string ==, which is exact and case-sensitive, and returns the first
    /// match or null.
    /// </summary>
    public AreaRoadProfile getRoadData(string name)
    {
        foreach (AreaRoadProfile areaRoadProfile in this._aRoadCamp)
        {
            if (areaRoadProfile.m_name == name)
                return areaRoadProfile;
        }
        return (AreaRoadProfile)null;
    }

    /// <summary>
    /// Sets the id to 1, not 0. Road list, flags, bgm, images and move fields are left unchanged.
    /// </summary>
    public override void reset()
    {
        this._id = 1;
        this._areaFile = string.Empty;
        this._name = string.Empty;
        this._aCamp = new ArrayList();
        this._aDungeon = new ArrayList();
        this._aMove = new ArrayList();
        this._aRoute = new ArrayList();
        this._aRecovery = new ArrayList();
    }

    /// <summary>
    /// An id of -1 clears the current base camp's entry script; any other id sets it. The camp for
    /// ProfileSystem.m_profileUser.m_baseId must be in _aCamp, since the result is used without a
    /// null check.
    /// </summary>
    public void changeWelcomeScriptId(int id)
    {
        AreaCampProfile areaCampProfile = this.findCampProfile(ProfileSystem.m_profileUser.m_baseId);
        if (id == -1)
            areaCampProfile.clearInScript();
        else
            areaCampProfile.setInScript(id);
    }
}
