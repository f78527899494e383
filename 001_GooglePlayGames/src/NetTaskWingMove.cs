/*
 * Requests a wing move to a place and applies the large reply to the local profile: carriage and
 * monsters, accepted quests, the aWingMove list, the mini-map, passengers, guild ranking and the
 * new-mail flag.
 */
using System.Collections;


public class NetTaskWingMove : NetTask
{
	public				NetTaskWingMove( ZnCallback.NetResultCallback cbRecv, int placeId, bool bRula ) : base( cbRecv, true ) {
		// A known placeId is split into world, area and base point via PlaceSpec; App.id.UNKNOWN
		// instead sends -1 for all three with bRula forced to false, whatever bRula was passed.
		if (placeId != (int)App.id.UNKNOWN)
		{
			PlaceSpec spec = PlaceSpec.getSpecFromId(placeId);
			_param["toWorld"] = spec.world;
			_param["toArea"] = spec.area;
			_param["toBp"] = spec.baseId;
			_param["bRula"] = bRula;
		}
		else
		{
			_param["toWorld"] = -1;
			_param["toArea"] = -1;
			_param["toBp"] = -1;
			_param["bRula"] = false;
		}
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_WING_MOVE; }
	}


	public override void			request( NetSender.EndCallback cbResult ) {
		NetManager.getInstance().sendProtocol(
			m_protocolId,
			_param,
			cbResult,
			new NetSender.RetryCallback( _cbRetry ) );
	}


	public override bool			receive( NetResult res ) {
		if (res.errorCode == (int)NetTask.ERROR.SUCCESS) {

			if (res.data["userData"] != null)
			{
				ProfileSystem.m_profileUser.setCarriageProfile(res.data["userData"] as Hashtable);
				// The monster list is applied only when userData is present; a reply with
				// aMonsterList but no userData leaves the monsters unchanged.
				if (res.data["aMonsterList"] != null)
					ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
			}

			// resetClearFlag runs before the returned quests are reapplied with
			// updateAcceptEquest, so the updates from this reply are applied after the reset.
			EquestManager.getInstance().resetClearFlag();
			if (res.data["aQuestInfo"] != null)
			{
				var questInfos = res.data["aQuestInfo"] as ArrayList;
				foreach (Hashtable info in questInfos)
					EquestManager.getInstance().updateAcceptEquest(info, true);
			}
			ProfileSystem.m_profileUser.addWingMove(res.data["aWingMove"] as ArrayList);

			ProfileSystem.m_profileUser.m_miniMap.verifyProfile(res.data["miniMap"] as Hashtable);

			// Passengers and guild rank info are replaced only when the reply has them; a missing
			// key keeps the previous lists.
			if (res.data["aPassenger"] != null)
				ProfileSystem.m_profileUser.m_aPassenger = res.data["aPassenger"] as ArrayList;

			if (res.data["aGuildRankInfo"] != null)
				ProfileSystem.m_profileUser.m_aGuildRankInfo = res.data["aGuildRankInfo"] as ArrayList;

			ProfileSystem.m_profileUser.m_bNewMail = AScomp.toBoolean(ASutil.GetHash(res.data, "bNewMail"));

			_receiveCommon(res);
			return true; 
		}
		return false;
	}
}
