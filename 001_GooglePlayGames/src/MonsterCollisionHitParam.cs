/*
 * Keeps a hit area (rectangle, centre point, size) together with a touch counter.
 */
using pumpkin.geom;
using UnityEngine;

public class MonsterCollisionHitParam
{
	private int _touchNum;

	private Rectangle _rect;

	private AsPoint _pos;

	private float _size;

	public MonsterCollisionHitParam(Rectangle rect)
	{
		_touchNum = 0;
		_rect = rect.clone();
		// The centre is the rectangle's midpoint: x 10 and width 40 give a centre x of 30.
		_pos = new AsPoint(_rect.x + _rect.width * 0.5f, _rect.y + _rect.height * 0.5f);
		_size = _rect.width;
	}

	public int m_touchNum
	{
		get
		{
			return _touchNum;
		}
		set
		{
			_touchNum = value;
		}
	}

	public Rectangle m_rect => _rect;

	public AsPoint m_pos => _pos;

	public float m_size => _size;

	public void setCollision(float ix, float iy, float size)
	{
		_pos = new AsPoint(ix, iy);
		// Size is 0.8 of the input but at least 32: an input of 30 gives 24, which becomes 32. The
		// rectangle keeps the full width at 0.8 height, centred on the point.
		_size = Mathf.Max(AScomp.toFloat(size * 0.8f), AScomp.toFloat(32f));
		float height = size * 0.8f;
		_rect = new Rectangle(ix - size / 2f, iy - height / 2f, size, height);
	}
}
