/*
 * Holds the settings of one quest phase read from an XML node: display texts, two script strings,
 * two allow flags, two limit id lists, an optional borrowed item and one attain-condition object.
 * decodeXml fills the fields from the node's attributes and child elements, and picks the
 * attain-data subclass from the type value of the AttainType element. The accessors then hand the
 * data out, returning copies of the lists and the borrowed item. If the node carries an AttainType
 * element, release must run before decodeXml is called again on the same object, because decoding
 * asserts that no attain data is set yet.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

//****************************************************************//
// EquestPhaseData
//****************************************************************//
public class EquestPhaseData
{
	//----- params -----
	protected string _message;
	protected string _endMessage;
	protected string _title;
	protected string _startScriptC;
	protected string _endScriptC;
	protected bool _bAllowRura;
	protected bool _bAllowUseItem;
	/// <summary>
	/// Boxed int ids gathered from LimitMonster elements, in document order; the list is recreated
	/// empty on each decodeXml.
	/// </summary>
	protected ArrayList _aLimitMonsId;
	protected ArrayList _aLimitCarriageItemId;
	protected EquestAttainData _attainData;
	/// <summary>
	/// Stays null unless the node has a BorrowItem element.
	/// </summary>
	protected ItemSpecNum _borrowItem;
	
	//----- method -----
	public EquestPhaseData(){
	}
	
	/// <summary>
	/// Releases only the attain data; the texts, flags, lists and borrowed item stay as decoded.
	/// </summary>
	public void release(){
		if( _attainData != null ){
			_attainData.release ();
			_attainData = null;
		}
	}
	
	//----- accessor -----
	public string m_title {
		get { return _title; }
	}
	public string m_message {
		get { return _message; }
	}
	public string m_endMessage {
		get { return _endMessage; }
	}
	public string m_startScriptC {
		get { return _startScriptC; }
	}
	public string m_endScriptC {
		get { return _endScriptC; }
	}
	public bool m_bAllowRura {
		get { return _bAllowRura; }
	}
	public bool m_bAllowUseItem {
		get { return _bAllowUseItem;}
	}
	public ArrayList m_aLimitMonsId {
		// Returns a shallow copy, so callers can add or remove ids without changing this phase;
		// throws if decodeXml has not run, since the list is still null.
		get { return _aLimitMonsId.Clone() as ArrayList; }
	}
	public ArrayList m_aLimitCarriageItemId {
		get { return _aLimitCarriageItemId.Clone() as ArrayList; }
	}
	public EquestAttainData m_attainData {
		get { return _attainData; }
	}
	public ItemSpecNum m_borrowItem {
		// A clone, or null when no BorrowItem element was decoded.
		get { return _borrowItem != null ? _borrowItem.clone() : null; }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		_title = AScomp.toString(xml["@title"]);
		// The escaped pattern matches the literal text [br], so a message attribute A[br]B becomes
		// two lines, A and B.
		_message = System.Text.RegularExpressions.Regex.Replace( AScomp.toString(xml["@message"]), Regex.Escape("[")+"br]", "\n" );
		_endMessage = System.Text.RegularExpressions.Regex.Replace( AScomp.toString(xml["@endMessage"]), Regex.Escape("[")+"br]", "\n" );
		_startScriptC = AScomp.toString(xml["@startScriptC"]);
		_endScriptC = AScomp.toString(xml["@endScriptC"]);
		// Only the exact string true sets the flag and any other value gives false; the attribute
		// read here is bArrowRura.
		_bAllowRura = (AScomp.toString(xml["@bArrowRura"]) == "true");
		_bAllowUseItem = (AScomp.toString(xml["@bAllowUseItem"]) == "true");
		
		// Lists are rebuilt on every decode, so ids from an earlier decode do not carry over.
		_aLimitMonsId = new ArrayList();
		_aLimitCarriageItemId = new ArrayList();
		
		foreach( XMLNode node in xml.elements() ){
			switch (node.localName().ToString()){
			default:
				break;
			case ("BorrowItem"):
			{
				int category = AScomp.toInt( node["@category"] );
				int iId = AScomp.toInt( node["@id"] );
				int num = AScomp.toInt( node["@num"] );
				// If several BorrowItem elements appear, the last one wins.
				_borrowItem = new ItemSpecNum( new ItemSpec(category, iId), num );
				break;	
			}
			case ("LimitMonster"):
				_aLimitMonsId.Add( AScomp.toInt( node["@id"] ) );
				break;
			case ("LimitCarriage"):
				_aLimitCarriageItemId.Add( AScomp.toInt( node["@id"] ) );
				break;
			case ("AttainType"):
				
				// A second AttainType element, or a decode on an object whose attain data was not
				// released, trips this assert.
				DebugUtil.assert(_attainData == null, "EquestPhaseData.as:83" );
				// Types -1, 0, 1 and 2 pick the none, hunt, move and delivery data classes; any
				// other value leaves _attainData unset.
				switch( AScomp.toInt(node["@type"]) ){
				case -1:
					EquestAttainNoneData noneData = new EquestAttainNoneData();
					noneData.decodeXml( node );
					_attainData = noneData;
					break;
				case 0:
					EquestAttainHuntData huntData = new EquestAttainHuntData();
					huntData.decodeXml( node );
					_attainData = huntData;
					break;
				case 1:
					EquestAttainMoveData moveData = new EquestAttainMoveData();
					moveData.decodeXml( node );
					_attainData = moveData;
					break;
				case 2:
					EquestAttainDeliveryData deliverData = new EquestAttainDeliveryData();
					deliverData.decodeXml( node );
					_attainData = deliverData;
					break;
				}
				
				break;
			}
		}
	}
}
