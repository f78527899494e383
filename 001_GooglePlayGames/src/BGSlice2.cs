/*
 * Shows one background slice: it loads a file, then either draws it as a bitmap onto its own
 * sprite or adds it to that sprite as a movie clip, depending on the slice type. The slice's base
 * point is the parameter position shifted right by its index. calcScrollPosition moves the sprite
 * for parallax scrolling, wraps it within the loop length, adds it to the given parent, and
 * detaches it when it is off the stage.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.geom;

public class BGSlice2
{
	Sprite _baseSpr;
	AsPoint _pt;
	BGParamSlice _param;

	string _filename;
	BitmapArk _srcBmp = null;
	MovieClip _srcMc = null;

	public BGSlice2(string filename, BGParamSlice param)
	{
		_filename = filename;
		_param = param;

		ResourceManager.getInstance().load(_filename, _cbLoaded, null, false);

		_baseSpr = new Sprite();
		_pt = _param.m_pos.clone();
		// For example, m_pos.x 100 with index 2 gives a starting x of 102.
		_pt.x += _param.m_index;
	}
	
	public DisplayObject m_clip
	{
		get
		{
			// Type 0 returns the bitmap and any other type returns the movie clip; both stay null
			// until _cbLoaded has run.
			return (_param.m_type == 0) ? (DisplayObject)_srcBmp : (DisplayObject)_srcMc;
		}
	}
	public AsPoint m_pt
	{
		get{return _pt;}
	}
	public AsPoint m_orgPt
	{
		get{return _param.m_pos;}
	}
	public float m_speed
	{
		get{return _param.m_scrollSpeed;}
	}
	public float m_width
	{
		get{return _param.m_width;}
	}
	public float m_index
	{
		get{return _param.m_index; }
	}
	public BGParamSlice m_param
	{
		get { return _param; }
	}
	void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		if(_param.m_type == 0)
		{
			_srcBmp = ResourceManager.getInstance().createBitmap(_filename);
			_baseSpr.graphics.clear();
			_baseSpr.graphics.drawRectUV(_srcBmp.getTexture(), new Rect(0,0,1,1), new Rect(0,0, _srcBmp.width,_srcBmp.height));
			
			// This puts the sprite's bottom edge at _pt.y minus 96.
			_baseSpr.y = _pt.y - _baseSpr.height - 96; //HARDCODE
		}
		else
		{
			_srcMc = ResourceManager.getInstance().createResource("MapBgMc", _filename); 
			_baseSpr.addChild(_srcMc);
			_baseSpr.y = 0;
		}
		
		_baseSpr.x = _pt.x;
	}
	public void release()
	{
		if(_baseSpr != null)
		{
			if(_baseSpr.parent != null)
				_baseSpr.parent.removeChild(_baseSpr);
			_baseSpr = null;
		}
		_pt = null;
	}
	public void setNextSlice(BGSlice2 nextSlice, ColorTransform filter)
	{

	}
	public void changeScoutType(int type)
	{
	}
	public void reset()
	{
		_baseSpr.x = _pt.x;
	}
	public float getDefault()
	{
		return _pt.x;
	}
	public bool isLoad()
	{
		return true;
	}
	public Sprite m_bg
	{
		get
		{
			return _baseSpr;
		}
	}
	const float STAGE_WIDTH = 1024.0f;
	public void calcScrollPosition(Sprite prioSpr, float scroll, float length, float offset, float scale)
	{
		// A zero loop length skips wrapping and attaches the sprite at its current x.
		if (length == 0)
		{
			prioSpr.addChild(_baseSpr);
			return;
		}
		// For example, x 500, scroll 200 and speed 0.5 give 400; with offset 100, the correction
		// adds 100 - 50, which gives 450.
		float diff = _pt.x - scroll * _param.m_scrollSpeed;
		float diff2 = 0;
		//オフセット補正
		if (_param.m_scrollSpeed > 0 )
		{
			diff2 = offset - offset * _param.m_scrollSpeed;
			diff += diff2;
		}
		while (diff < -(_param.m_width * scale) + offset) diff += length;
		while (diff >= (1024f*1.4f) + offset) diff -= length; //HARDCODE
		_baseSpr.x = diff;
		
		prioSpr.addChild(_baseSpr);
	
		//画面内にいるかどうかチェック
		Rectangle rect = _baseSpr.getBounds(prioSpr.stage);
		// The sprite's bounds are measured in stage space, with one slice width of margin on each
		// side.
		if (rect.left > STAGE_WIDTH + _param.m_width || rect.right < -_param.m_width)
		{
			_baseSpr.parent.removeChild(_baseSpr);
		}
	}
	//外にある画像を表示させる
	public void forceDispOuterPicture(Sprite prioSpr, float scroll)
	{
		// Unlike calcScrollPosition, this does no wrapping and no off-screen removal.
		_baseSpr.x = _pt.x - scroll * _param.m_scrollSpeed;
		prioSpr.addChild(_baseSpr);
	}
}
