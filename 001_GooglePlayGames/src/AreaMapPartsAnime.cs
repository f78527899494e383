/*
 * Wraps one named map object held by MapManager, caching the centre of its bounding box in _pt and
 * forwarding visibility changes by name.
 */
using UnityEngine;
//----------------------------------------------------------------------
// @ エリアマップ　パーツアニメ
//----------------------------------------------------------------------
public class AreaMapPartsAnime
{
	protected string _name;
	protected Vector3 _pt;

	//----------------------------------------------------------------------
	// public:
	//----------------------------------------------------------------------
	public AreaMapPartsAnime(string name)
	{
		_name = name;
		MapManager.GetInstance().FindMapObject(name);
		Bounds mapObjectBoundingBox = MapManager.GetInstance().GetMapObjectBoundingBox(name);
		// The centre is the midpoint of min and max on each axis; min (0,2,0) and max (4,6,2) give
		// (2,4,1).
		_pt = new Vector3((mapObjectBoundingBox.max.x + mapObjectBoundingBox.min.x) * 0.5f, (mapObjectBoundingBox.max.y + mapObjectBoundingBox.min.y) * 0.5f, (mapObjectBoundingBox.max.z + mapObjectBoundingBox.min.z) * 0.5f);
	}

	// メンバ変数
	public string m_name
	{
		get
		{
			return _name;
		}
	}

	public Vector3 m_pt
	{
		get
		{
			return _pt;
		}
	}

	//----------------------------------------------------------------------
	// @brief	開放
	//----------------------------------------------------------------------
	public virtual void release()
	{
	}

	public virtual void visible(bool bVisible)
	{
		MapManager.GetInstance().SetMapObjectVisible(_name, bVisible);
	}
}
