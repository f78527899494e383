/*
 * Exposes the Bitmap's texture through a public getTexture method.
 */
using UnityEngine;
using pumpkin.display;

// 専用ビットマップ取り出しキー
public class BitmapArk : Bitmap
{
	public BitmapArk(Texture2D _Tex, float _W, float _H, string _Ps, bool _Smt) : base(_Tex, _W, _H, _Ps, _Smt) {}

	public Texture2D getTexture()
	{
		return texture;
	}
}
