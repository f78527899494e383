/*
 * A quest icon marks the destination town of a move or delivery quest. It reads the place from the
 * current quest phase and finds the town's map object by name. It then calls `setup` with that
 * object's position.
 */
using pumpkin.display;
using pumpkin.events;

using UnityEngine;

public class AreaIconMoveQuest : AreaIconQuestBase
{
  public AreaIconMoveQuest(Equest quest, PriorityAreaMap priority, string resFile, AreaIconQuestBase.CallbackFunc cbFunction)
                           : base(quest, priority, resFile, cbFunction)
  {
    PlaceSpec questPlace = _getPlaceSpec();

    // Example: base id 5 gives the name ending ".iconMc.city005".
    this._nullName = Printf.printf((ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".iconMc.city%03d", questPlace.baseId);
    setup(MapManager.GetInstance().GetMapObjectPosition(_nullName));
  }

  protected override MovieClip _createBaseIcon(string resFile)
  {
    _iconMc = ResourceManager.getInstance().createResource("QuestDestinationMc", resFile);
    MovieClip mc = _iconMc.getChildByTree("infoMc.baseMc") as MovieClip;
    // Move quests show "questDestination"; all other types show "itemDeliver".
    ZnUtils.StopLabel(mc, (_getAttainType() == EquestAttainData.ATTAIN_MOVE) ? "questDestination" : "itemDeliver");
    return _iconMc;
  }

  /// <summary>
  /// Returns null for types other than move and delivery, and the constructor then reads `baseId`
  /// from that null result.
  /// </summary>
  private PlaceSpec _getPlaceSpec()
  {
    switch (_getAttainType())
    {
      case EquestAttainData.ATTAIN_MOVE:
        EquestAttainMoveData attainMoveData
          = _quest.m_currentPhaseData.m_attainData as EquestAttainMoveData;
        return attainMoveData.m_placeSpec;
      case EquestAttainData.ATTAIN_DELIVERY:
        EquestAttainDeliveryData deliveryData
          = _quest.m_currentPhaseData.m_attainData as EquestAttainDeliveryData;
        return deliveryData.m_placeSpec;
      default:
        return null;
    }
  }
}
