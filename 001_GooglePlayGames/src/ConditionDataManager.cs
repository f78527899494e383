/// <summary>
/// Lazily created singleton holding every ConditionData in a Hashtable keyed by id. initialize
/// loads parameter/condition.xml through ResourceManager, replaces the table, and stores each child
/// element named Condition; a later duplicate id overwrites an earlier one. getConditionData gives
/// null for unknown ids, so initialize must run before any Condition is built.
/// </summary>
public class ConditionDataManager
{
	// 効果の定義ID（ConditionID）
	public enum CondID
	{
		ID_REZAORARU = ConditionID.REZAORARU,
	}

	private ConditionDataManager(){}
	static ConditionDataManager _inscance = null;
	public static ConditionDataManager getInstance()
	{
		if(_inscance == null)
		{
			_inscance=new ConditionDataManager();
		}
		return	_inscance;
	}

	private System.Collections.Hashtable _aConditionData = new System.Collections.Hashtable();

	public static  string getRegistFileName()
	{
		return	"parameter/condition.xml";
	}

	public void initialize()
	{
		XMLNode node = ResourceManager.getInstance().createXml(getRegistFileName());

		_aConditionData	= new System.Collections.Hashtable();
		
		XMLNodeList xmlNodeList = node.elements();
		foreach(XMLNode conditionNode in xmlNodeList)
		{
			if(conditionNode.localName().ToString() == "Condition"){
				ConditionData data = new ConditionData();
				data.setXmlData(conditionNode);
				_aConditionData[data.m_id] = data;
			}
		}
	}
	public void release()
	{
	}

	public ConditionData getConditionData( int id )
	{
		return _aConditionData[id] as ConditionData;
	}

}
