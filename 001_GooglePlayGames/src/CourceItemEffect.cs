/*
 * Holds a category, an id and its own copy of a target list, and packs them into a Hashtable with
 * a further copy of the list.
 */
using System.Collections;

using UnityEngine;

public class CourceItemEffect{
	
	protected int _category;
	protected int _id;
	protected ArrayList _aTarget;

	public CourceItemEffect(int category, int id, ArrayList aTarget)
	{
		_category = category;
		_id = id;
		_aTarget = aTarget.Clone() as ArrayList;
	}


	public void release(){
		_aTarget = null;
	}



	public int m_category{ get{ return _category; }}
	public int m_id{ get{ return _id; }}
	public ArrayList m_aTarget{ get{ return _aTarget; } }
	
	public object getNetCourceItemEffect(){
		Hashtable data = new Hashtable();
		
		data["category"] = m_category;
		data["id"] = m_id;
		// Copies the list again so the packed data and the stored list stay separate.
		data["aTargetMons"] = m_aTarget.Clone() as ArrayList;
		
		return data;
	}
}
