/*
 * Turns quest data into text, yes-or-no checks and map positions for display. The accept-terms
 * helpers all take the same four values, a terms code from 0 to 3 and up to three parameters; they
 * produce message text or a two-entry list, and test the code against the current profile user.
 * The other helpers read an Equest's current phase and its attain data to append hunt progress to
 * a message, to pick the place the quest points at, and to set symbols on a MiniAreaMap from that
 * place and the player's position. Profile facts come from ProfileSystem.m_profileUser, and
 * unknown codes hit DebugUtil asserts.
 */
using System.Collections;

//****************************************************************//
// class EquestUtil
//****************************************************************//
public class EquestUtil
{
	//----- method -----
	public EquestUtil(){
	}
	
	//----- operation -----
	public static string createAcceptTermsText( int acceptTerms, int acceptParam1, int acceptParam2, int acceptParam3 ){
		// Each terms code selects one message id; codes outside 0 to 3 assert and return null, so
		// callers must handle a null result.
		string text = string.Empty;
		
		if( acceptTerms == 0 ){
			text = MessageManager.getInstance().getMessage(860);
		}
		else if( acceptTerms == 1 ){
			// Code 1 formats acceptParam1 into the message as the single Printf argument; for
			// example, 10 is passed as 10.
			text = Printf.printf( MessageManager.getInstance().getMessage(863), acceptParam1 );
		}
		else if( acceptTerms == 2 ){
			string monsterName = "test";
			text = Printf.printf( MessageManager.getInstance().getMessage(869), monsterName );
		}
		else if( acceptTerms == 3 ){
			string weekName = "test";
			text = Printf.printf( MessageManager.getInstance().getMessage(872), weekName );
		}
		else{
			DebugUtil.assert(false, "EquestUtil.as:37");
			return null;
		}
		
		return text;
	}
	
	/// <summary>
	/// Builds the same terms as two list entries instead of one string: the first is a fixed
	/// message, and the second is formatted with a value when the code needs one. Unknown codes
	/// assert and return null.
	/// </summary>
	public static ArrayList createAcceptTermsTextArray( int acceptTerms, int acceptParam1, int acceptParam2, int acceptParam3 ){
		ArrayList arr = new ArrayList();
		
		if( acceptTerms == 0 ){
			arr.Add(MessageManager.getInstance().getMessage(861));
			arr.Add(MessageManager.getInstance().getMessage(862));
		}
		else if( acceptTerms == 1 ){
			arr.Add(MessageManager.getInstance().getMessage(864));
			arr.Add( Printf.printf( MessageManager.getInstance().getMessage(865), acceptParam1 ) );
		}
		else if( acceptTerms == 2 ){
			string monsterName = "test";
			arr.Add(MessageManager.getInstance().getMessage(870));
			arr.Add( Printf.printf( MessageManager.getInstance().getMessage(871), monsterName ) );
		}
		else if( acceptTerms == 3 ){
			// Error stays only when acceptParam1 is outside 0 to 6.
			string weekName = "Error";
			if( acceptParam1 == 0 ){
				// Values 0 through 6 map to the weekday names from Sunday to Saturday, so an
				// acceptParam1 of 3 formats the Wednesday name into message 874.
				weekName = "日曜";
			}
			else if( acceptParam1 == 1 ){
				weekName = "月曜";
			}
			else if( acceptParam1 == 2 ){
				weekName = "火曜";
			}
			else if( acceptParam1 == 3 ){
				weekName = "水曜";
			}
			else if( acceptParam1 == 4 ){
				weekName = "木曜";
			}
			else if( acceptParam1 == 5 ){
				weekName = "金曜";
			}
			else if( acceptParam1 == 6 ){
				weekName = "土曜";
			}
			arr.Add(MessageManager.getInstance().getMessage(873));
			arr.Add( Printf.printf( MessageManager.getInstance().getMessage(874), weekName ) );
		}
		else{
			DebugUtil.assert(false, "EquestUtil.as:73");
			return null;
		}
		
		return arr;
	}
	
	/// <summary>
	/// Codes 0 and 3 always pass; codes 1 and 2 pass only when their test holds and otherwise fall
	/// through to the final false. Unknown codes assert and return false.
	/// </summary>
	public static bool checkCanAccept( int acceptTerms, int acceptParam1, int acceptParam2, int acceptParam3 ){
		if( acceptTerms == 0 ){
			return true;
		}
		else if( acceptTerms == 1 ){
			// True when acceptParam1 is at least the user's level: with an acceptParam1 of 10, a
			// level 8 user passes and a level 12 user does not.
			if( acceptParam1 >= ProfileSystem.m_profileUser.m_level ){
				return true;
			}
		}
		else if( acceptTerms == 2 ){
			// Code 2 passes if any formation monster has the species id acceptParam1; an empty
			// formation gives false.
			ArrayList monstersArr = ProfileSystem.m_profileUser.getFormationMonsters();
			foreach( ProfileMonster monster in monstersArr ){
				if( monster.m_speciesId == acceptParam1 ){
					return true;
				}
			}
		}
		else if( acceptTerms == 3 ){
			return true;
		}
		else{
			DebugUtil.assert(false, "EquestUtil.as:106");
			return false;
		}
		
		return false;
	}
	
	public static bool checkCanAcceptByEquest( Equest equst ){
		DebugUtil.assert( equst != null, "EquestUtil.as:114" );
		DebugUtil.assert( equst.m_data != null, "EquestUtil.as:115" );
		
		bool result = checkCanAccept( equst.m_data.m_acceptTerms, equst.m_data.m_acceptParam1, equst.m_data.m_acceptParam2, equst.m_data.m_acceptParam3 );
		return result;
	}
	
	public static bool checkCanCancelByEquest( Equest equest ){
		DebugUtil.assert( equest != null, "EquestUtil.as:125" );
		DebugUtil.assert( equest.m_data != null, "EquestUtil.as:126" );
		
		// Cancel needs all three checks to hold: the state is Accepting, the type is not Main, and
		// the data allows cancel; the first failing check returns false.
		if( equest.m_state != (int)EquestState.Accepting ){
			return false;
		}
		if( equest.m_data.m_type == EquestType.Main ){
			return false;
		}
		if( equest.m_data.m_bCancelAccept == false ){
			return false;
		}
		
		return true;
	}
	
	public static string resolveMessageByEquestPhaseData( string text, EquestPhaseData equestPhaseData, int value ){
		DebugUtil.assert( equestPhaseData != null, "EquestUtil.as:161" );
		EquestAttainData attainData = equestPhaseData.m_attainData;
		DebugUtil.assert( attainData != null, "EquestUtil.as:164" );
		
		// A null text falls back to the phase's own message, so callers may pass null to get the
		// default.
		if( text == null ){
			 text = equestPhaseData.m_message;
		}
		
		// Only hunt phases change the text; none, move and delivery phases return it unchanged,
		// and an unknown type asserts but still returns the text.
		if( attainData.m_attainType == (int)EquestAttainType.None ){
		}
		else if( attainData.m_attainType == (int)EquestAttainType.Hunt ){
			EquestAttainHuntData equestAttainHunt = attainData as EquestAttainHuntData;
			// If the cast fails, the text is returned without progress.
			if( equestAttainHunt != null ){
				string hunt_progress = MessageManager.getInstance().getMessage(883);
				string huntText = "\n";
				// -1 shows 0 done and -2 shows all done; any other value counts as the number
				// still to hunt, so 5 monsters with a value of 2 format 3 and 5.
				if( value == -1 ){
					huntText += Printf.printf( hunt_progress, 0, equestAttainHunt.m_numMons );
				}
				else if( value == -2 ){
					huntText += Printf.printf( hunt_progress, equestAttainHunt.m_numMons, equestAttainHunt.m_numMons );
				}
				else{
					huntText += Printf.printf( hunt_progress, equestAttainHunt.m_numMons-value, equestAttainHunt.m_numMons );
				}
				// The progress line follows a newline after the message.
				text += huntText;
			}
		}
		else if( attainData.m_attainType == (int)EquestAttainType.Move ){
		}
		else if( attainData.m_attainType == (int)EquestAttainType.Delivery ){
		}
		else{
			DebugUtil.assert( false, "EquestUtil.as:184" );
		}
		
		return text;
	}
	
	/// <summary>
	/// Returns the place an Equest's current phase points at, using the same rules as
	/// setupMiniAreaMapByEquest but keeping only the start base for hunts. It asserts when no place
	/// is found and can then return null.
	/// </summary>
	public static PlaceSpec getBasePlaceSpec( Equest equest ){
		PlaceSpec placeSpec = null;
		FieldSpec fieldSpec = null;
		
		EquestPhaseData equestPhaseData = equest.m_currentPhaseData;
		DebugUtil.assert( equestPhaseData != null, "EquestUtil.as:206" );
		EquestAttainData attainData = equestPhaseData.m_attainData;
		DebugUtil.assert( attainData != null, "EquestUtil.as:208" );
		
		switch( attainData.m_attainType ){
		case (int)EquestAttainType.None:
		{
			EquestAttainNoneData equestAttain = attainData as EquestAttainNoneData;
			DebugUtil.assert( equestAttain != null, "EquestUtil.as:213" );
			// For none phases, the toBase of the first field spec gives a fallback place, and
			// m_placeSpec replaces it when its world, area and baseId are all other than -1.
			if( equestAttain.m_fieldSpec != null && equestAttain.m_fieldSpec.Count >= 1 ){
				fieldSpec = equestAttain.m_fieldSpec[0] as FieldSpec;
				placeSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.toBase );
			}
			if( equestAttain.m_placeSpec.world != -1 && equestAttain.m_placeSpec.area != -1 && equestAttain.m_placeSpec.baseId != -1 ){
				placeSpec = equestAttain.m_placeSpec;
			}
			break;
		}
		case (int)EquestAttainType.Hunt:
		{
			EquestAttainHuntData equestAttain = attainData as EquestAttainHuntData;
			// Hunt phases point at the fromBase of the first field spec; a null or empty list
			// leaves the result null.
			if( equestAttain.m_aFieldSpec != null && equestAttain.m_aFieldSpec.Count > 0 ){
				fieldSpec = equestAttain.m_aFieldSpec[0] as FieldSpec;
				placeSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.fromBase );
			}
			break;
		}
		case (int)EquestAttainType.Move:
		{
			EquestAttainMoveData equestAttain = attainData as EquestAttainMoveData;
			// Move and delivery phases return their stored place spec.
			placeSpec = equestAttain.m_placeSpec;
			break;
		}
		case (int)EquestAttainType.Delivery:
		{
			EquestAttainDeliveryData equestAttain = attainData as EquestAttainDeliveryData;
			placeSpec = equestAttain.m_placeSpec;
			break;
		}
		default:
			DebugUtil.assert( false, "EquestUtil.as:249" );
			break;
		}
		
		DebugUtil.assert( placeSpec != null, "EquipUtil.cs:240" );
		return placeSpec;
	}
	
	/// <summary>
	/// Points a MiniAreaMap at the quest's place and redraws its symbols. The place is chosen as in
	/// getBasePlaceSpec, but hunt phases also keep the from and to places of the first field spec
	/// and the full field spec list.
	/// </summary>
	public static void setupMiniAreaMapByEquest( MiniAreaMap miniAreaMap, Equest equest ){
		DebugUtil.assert( miniAreaMap != null, "EquestUtil.as:197" );
		DebugUtil.assert( equest != null, "EquestUtil.as:198" );
		PlaceSpec placeSpec = null;
		PlaceSpec fromPlaceSpec = null;
		PlaceSpec toPlaceSpec = null;
		FieldSpec fieldSpec = null;
		
		ArrayList aFieldSpec = null;
		
		EquestPhaseData equestPhaseData = equest.m_currentPhaseData;
		DebugUtil.assert( equestPhaseData != null, "EquestUtil.as:206" );
		EquestAttainData attainData = equestPhaseData.m_attainData;
		DebugUtil.assert( attainData != null, "EquestUtil.as:208" );
		
		switch( attainData.m_attainType ){
		case (int)EquestAttainType.None:
		{
			EquestAttainNoneData equestAttain = attainData as EquestAttainNoneData;
			DebugUtil.assert( equestAttain != null, "EquestUtil.as:213" );
			if( equestAttain.m_fieldSpec != null && equestAttain.m_fieldSpec.Count >= 1 ){
				fieldSpec = equestAttain.m_fieldSpec[0] as FieldSpec;
				placeSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.toBase );
			}
			if( equestAttain.m_placeSpec.world != -1 && equestAttain.m_placeSpec.area != -1 && equestAttain.m_placeSpec.baseId != -1 ){
				placeSpec = equestAttain.m_placeSpec;
			}
			break;
		}
		case (int)EquestAttainType.Hunt:
		{
			EquestAttainHuntData equestAttain = attainData as EquestAttainHuntData;
			if( equestAttain.m_aFieldSpec != null ){
				if( equestAttain.m_aFieldSpec.Count > 0 ){
					fieldSpec = equestAttain.m_aFieldSpec[0] as FieldSpec;
					fromPlaceSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.fromBase );
					toPlaceSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.toBase );
					// The hunt place that sets the map's world and area is the start base of the
					// first field spec.
					placeSpec = fromPlaceSpec;
				}
				aFieldSpec = equestAttain.m_aFieldSpec;
			}
			break;
		}
		case (int)EquestAttainType.Move:
		{
			EquestAttainMoveData equestAttain = attainData as EquestAttainMoveData;
			placeSpec = equestAttain.m_placeSpec;
			break;
		}
		case (int)EquestAttainType.Delivery:
		{
			EquestAttainDeliveryData equestAttain = attainData as EquestAttainDeliveryData;
			placeSpec = equestAttain.m_placeSpec;
			break;
		}
		default:
			DebugUtil.assert( false, "EquestUtil.as:249" );
			break;
		}
		
		if( placeSpec != null ){
			miniAreaMap.setWorldAndArea( placeSpec.world, placeSpec.area );
			miniAreaMap.clearAllSymbol();
			// When the player is in the same world and area, hunt phases mark the middle of each
			// field spec's from and to bases; otherwise they mark only the first start base. Other
			// types mark their base as the destination.
			if( attainData.m_attainType == (int)EquestAttainType.Hunt ){
				if( placeSpec.world == ProfileSystem.m_profileUser.m_worldId && placeSpec.area == ProfileSystem.m_profileUser.m_areaId ){
					AsPoint fromPoint = miniAreaMap.getBasePoint( fromPlaceSpec.baseId, 0 );
					AsPoint toPoint = miniAreaMap.getBasePoint( toPlaceSpec.baseId, 0 );
					AsPoint pointCenter = new AsPoint();
					// Midpoint of the two base points: from at (10, 20) and to at (30, 40) gives
					// (20, 30).
					pointCenter.x = (fromPoint.x + toPoint.x)/2f;
					pointCenter.y = (fromPoint.y + toPoint.y)/2f;
					miniAreaMap.addSymbolByPoint( pointCenter, (int)MiniAreaMapSymbolType.Equest, 0 );
					
					// Index 0 was drawn above, so the loop starts at 1; each base id is looked up
					// on the map set from the first field spec, whatever world and area the later
					// specs name.
					for( int i = 1 ; i < aFieldSpec.Count ; ++i ){
						fieldSpec = aFieldSpec[i] as FieldSpec;
						fromPlaceSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.fromBase );
						toPlaceSpec = new PlaceSpec( fieldSpec.world, fieldSpec.area, fieldSpec.toBase );
						fromPoint = miniAreaMap.getBasePoint( fromPlaceSpec.baseId, 0 );
						toPoint = miniAreaMap.getBasePoint( toPlaceSpec.baseId, 0 );
						pointCenter.x = (fromPoint.x + toPoint.x)/2f;
						pointCenter.y = (fromPoint.y + toPoint.y)/2f;
						miniAreaMap.addSymbolByPoint( pointCenter, (int)MiniAreaMapSymbolType.Equest, 0 );
					}
				}
				else{
					miniAreaMap.setSymbol( fromPlaceSpec.baseId, (int)MiniAreaMapSymbolType.Equest, 0 );
				}
			}
			else{
				miniAreaMap.setSymbol( placeSpec.baseId, (int)MiniAreaMapSymbolType.Destination, 0 );
			}
			// The player symbol is added only when the player stands in the shown world and area.
			if( placeSpec.world == ProfileSystem.m_profileUser.m_worldId && placeSpec.area == ProfileSystem.m_profileUser.m_areaId ){
				miniAreaMap.addSymbol( ProfileSystem.m_profileUser.m_baseId, (int)MiniAreaMapSymbolType.Player, 0 );
			}
		}
		else{
			// Without a place, the map falls back to the player's world and area and shows only
			// the player symbol.
			miniAreaMap.setWorldAndArea( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId );
			miniAreaMap.clearAllSymbol();
			miniAreaMap.setSymbol( ProfileSystem.m_profileUser.m_baseId, (int)MiniAreaMapSymbolType.Player, 0 );
		}
	}
}
