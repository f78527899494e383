/*
 * A quest icon marks the field of a hunt or delivery quest at the enemy point between the field's
 * two bases. The constructor finds that point by map-object name and calls `setup` with its
 * position. The other methods report whether a base touches this field and which base lies across
 * it.
 */
using pumpkin.display;
using pumpkin.events;

using UnityEngine;

public class AreaIconHuntQuest : AreaIconQuestBase
{
  /// <summary>
  /// `_getField` returns null for any attain type other than hunt or delivery, so only those quests
  /// can build this icon.
  /// </summary>
  public AreaIconHuntQuest(Equest quest, PriorityAreaMap priority, string resFile, AreaIconQuestBase.CallbackFunc cbFunction)
                           : base(quest, priority, resFile, cbFunction)
  {
    FieldSpec fieldSpec = _getField();
    setUpName(fieldSpec.fromBase, fieldSpec.toBase);
    setup(MapManager.GetInstance().GetMapObjectPosition(_nullName));
  }

  protected override MovieClip _createBaseIcon(string resFile)
  {
    _iconMc = ResourceManager.getInstance().createResource("SubjugationCourseMc", resFile);
    MovieClip mc = _iconMc.getChildByTree("infoMc.baseMc") as MovieClip;
    // Attain type 0 shows "subjugation"; every other type shows "itemCollect".
    ZnUtils.StopLabel(mc, (_getAttainType() == 0) ? "subjugation" : "itemCollect");
    return _iconMc;
  }

  /// <summary>
  /// Tries enemy&lt;prev&gt;_&lt;next&gt;, then the reversed order, because the map object may be
  /// named either way.
  /// </summary>
  public void setUpName(int prev, int next)
  {
    string prefix = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".enemyPoint.enemy";
    this._nullName = prefix + Printf.printf("%03d_%03d", prev, next);

    if (!MapManager.GetInstance().HasMapObject(_nullName))
    {
      _nullName = prefix + Printf.printf("%03d_%03d", next, prev);
    }
  }

  public bool isNextRoute(PlaceSpec spec)
  {
    return _getField().isBase(spec);
  }

  /// <summary>
  /// Example: for a field from base 3 to base 7, base 3 gives 7. Base 7, or any other base id,
  /// gives 3.
  /// </summary>
  public int getNextBaseId(PlaceSpec spec)
  {
    FieldSpec fieldSpec = _getField();
    if (fieldSpec.fromBase == spec.baseId)
    {
      return fieldSpec.toBase;
    }
    else
    {
      return fieldSpec.fromBase;
    }
  }

  /// <summary>
  /// Only the first field spec of the current phase is used.
  /// </summary>
  private FieldSpec _getField()
  {
    switch (_getAttainType())
    {
      case EquestAttainData.ATTAIN_HUNT:
        EquestAttainHuntData attainHuntData = _quest.m_currentPhaseData.m_attainData as EquestAttainHuntData;
        return attainHuntData.m_aFieldSpec[0] as FieldSpec;
      case EquestAttainData.ATTAIN_DELIVERY:
        EquestAttainDeliveryData deliveryData = _quest.m_currentPhaseData.m_attainData as EquestAttainDeliveryData;
        return deliveryData.m_aHuntField[0];
      default:
        return null;
    }
  }
}
