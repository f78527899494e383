/*
 * Mirrors an ActionScript Point around a Unity Vector2. add, subtract and clone return new points,
 * while normalize and offset change this point in place.
 */
using UnityEngine;

public class AsPoint
{
	public Vector2 v;
	
	public AsPoint()
	{
		v = new Vector2(0, 0);
	}
	public AsPoint(float _PosX, float _PosY)
	{
		v = new Vector2(_PosX, _PosY);
	}
	public AsPoint(int _PosX, int _PosY)
	{
		v = new Vector2(_PosX, _PosY);
	}
	public AsPoint(Vector2 _Pos)
	{
		v = _Pos;
	}
	
	//
	// ベクトルの長さを返す
	//
	public float length { get { return v.magnitude; } }
	//
	// XY値の呼び出しをそれっぽくしておく
	//
	public float x
	{
		set { v.x = value; }
		get { return v.x; }
	}
	public float y
	{
		set { v.y = value; }
		get { return v.y; }
	}
	
	//
	// ベクトルを加算する
	//
	public AsPoint add(AsPoint _Tar)
	{
		return new AsPoint(v + _Tar.v);
	}
	
	//
	// ベクトルを減算する
	//
	public AsPoint subtract(AsPoint _Tar)
	{
		return new AsPoint(v - _Tar.v);
	}
	
	//
	// 正規化する
	//
	public void normalize(float _Len)
	{
		// Normalizes and then scales, so the result has length _Len; a zero vector stays zero.
		v.Normalize();
		v *= _Len;
	}
	
	//
	// 座標の席を移動させる
	//
	public void offset(float _OfsX, float _OfsY)
	{
		v.x += _OfsX;
		v.y += _OfsY;
	}
	
	//
	// ベクトル同士の比較を行う
	//
	public bool equals(AsPoint _Pos)
	{
		// Uses Vector2 ==, which in Unity compares approximately rather than exactly.
		return (v == _Pos.v);
	}
	
	public AsPoint clone()
	{
		return new AsPoint(v);
	}
	
	public static float distance(AsPoint _P0, AsPoint _P1)
	{
		return (_P0.v - _P1.v).magnitude;
	}
	
	public static AsPoint polar(float _Len, float _Angle)
	{
		// _Angle is in radians, as Mathf.Cos and Mathf.Sin expect.
		return new AsPoint(Mathf.Cos(_Angle) * _Len, Mathf.Sin(_Angle) * _Len);
	}
}
