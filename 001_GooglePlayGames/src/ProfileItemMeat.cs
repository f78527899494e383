/*
 * Meat item data that holds a scout average from XML, which addAvg uses to raise a base
 * percentage.
 */
using UnityEngine;

public class ProfileItemMeat : ProfileItemData
{
	private float _scoutAv = 0;
	public float m_scoutAv {
		get { return _scoutAv; }
	}

	/// <summary>
	/// Adds _scoutAv * ratio to basePer. Effect type 0 replaces this bonus with effectValue, and
	/// type 1 scales it by effectValue percent, rounded up to tenths. Example: scout 2, ratio 1.5,
	/// type 1, value 25 gives 3 * 2.5 = 7.5, ceil 8, so 0.8 is added.
	/// </summary>
	public float addAvg( float basePer, float ratio, int effectType, int effectValue )
	{
		float add = _scoutAv * ratio;
		if ( effectType == 0 ) {
			add = effectValue;
		} else if ( effectType == 1 ) {
			add *= ( ( (float)effectValue ) / 100f ) * 10f;
			add = Mathf.Ceil( add ) / 10f;
		}
		basePer += add;
		return basePer;
	}

	public override void setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );

		_scoutAv = AScomp.toFloat( dataXml["@appear_av"] );
	}
}
