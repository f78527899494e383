//****************************************************************//
// EquestRewardData
//****************************************************************//
public class EquestRewardData
{
	//----- method -----
	public EquestRewardData(){
	}
	
	/// <summary>
	/// Has nothing to free here; each subclass override in this file only calls this base version.
	/// </summary>
	public virtual void release(){
	}
	
	//----- accessor -----
	public virtual int m_rewardType {
		// -1 marks a plain EquestRewardData; each subclass returns its own EquestRewardType value,
		// so this value tells which subclass an instance is.
		get { return -1; }
	}
}

//****************************************************************//
// EquestRewardEquipData
//****************************************************************//
public class EquestRewardEquipData : EquestRewardData
{
	//----- params -----
	protected ItemSpecNum _itemData;
	
	//----- method -----
	public EquestRewardEquipData(){
	}
	
	/// <summary>
	/// Nothing to free beyond the base; the item spec is only dropped with the object.
	/// </summary>
	public override void release(){
		base.release ();	
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.Equip; }
	}
	public ItemSpecNum m_itemData {
		// Returns a copy, so callers cannot alter the decoded item; throws if decodeXml has not
		// run, because _itemData is still null.
		get { return _itemData.clone(); }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		// Item decoding is shared with EquestRewardItemData through
		// EquestData.decodeXmlItemSpecNum; the two classes differ only in the reward type they
		// report.
		_itemData = EquestData.decodeXmlItemSpecNum(xml);
	}
}

//****************************************************************//
// EquestRewardGemData
//****************************************************************//
public class EquestRewardGemData : EquestRewardData
{
	//----- params -----
	private int _gem;
	
	//----- method -----
	public EquestRewardGemData(){
	}
	
	/// <summary>
	/// Nothing to free beyond the base; the gem count is a plain int.
	/// </summary>
	public override void release(){
		base.release ();	
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.Gem; }
	}
	public int m_Gem {
		get { return _gem; }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		// The gem count comes from the num attribute, the same attribute that gold rewards read.
		_gem = AScomp.toInt( xml["@num"] );
	}
}

//****************************************************************//
// EquestRewardGoldData
//****************************************************************//
public class EquestRewardGoldData : EquestRewardData
{
	//----- params -----
	protected int _gold;
	
	//----- method -----
	public EquestRewardGoldData(){
	}
	
	public override void release(){
		base.release ();	
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.Gold; }
	}
	public int m_gold {
		get { return _gold; }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		// Read through AScomp.toInt from the num attribute.
		_gold = AScomp.toInt( xml["@num"] );
	}
}

//****************************************************************//
// EquestRewardItemData
//****************************************************************//
public class EquestRewardItemData : EquestRewardData
{
	//----- params -----
	protected ItemSpecNum _itemData;
	
	//----- method -----
	public EquestRewardItemData(){
	}
	
	public override void release(){
		base.release ();
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.Item; }
	}
	public ItemSpecNum m_itemData {
		// Same copy rule as the equip reward: a fresh clone on each call, and a null reference
		// failure before decodeXml.
		get { return _itemData.clone(); }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		_itemData = EquestData.decodeXmlItemSpecNum(xml);
	}
}


//****************************************************************//
// EquestRewardMonsterData
//****************************************************************//
public class EquestRewardMonsterData : EquestRewardData
{
	//----- params -----
	protected int _monsId;
	
	//----- method -----
	public EquestRewardMonsterData(){
	}
	
	public override void release(){
		base.release ();	
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.Monster; }
	}
	public int m_monsId {
		get { return _monsId; }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		// Monster rewards read an id attribute rather than a num, so one element yields one
		// monster id.
		_monsId = AScomp.toInt( xml["@id"] );
	}
}

//****************************************************************//
// EquestRewardProfileIconData
//****************************************************************//
public class EquestRewardProfileIconData : EquestRewardData
{
	//----- params -----
	protected int _iconId;
	
	//----- method -----
	public EquestRewardProfileIconData(){
	}
	
	public override void release(){
		base.release ();	
	}
	
	//----- accessor -----
	public override int m_rewardType {
		get { return (int)EquestRewardType.ProfileIcon; }
	}
	public int m_iconId {
		get { return _iconId; }
	}
	
	//----- operation -----
	public void decodeXml( XMLNode xml ){
		// The icon id comes from the id attribute; no count is read.
		_iconId = AScomp.toInt( xml["@id"] );
	}
}
