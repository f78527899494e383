//ウィンドウスタイル　使用のみは、setWindowStyle 
public class WindowStyle
{
	private bool _bItemFade;
	private float _leftMargin;
	private float _topMargin;
	private float _rightMargin;
	private float _bottomMargin;
	private float _vertMargin;
	private float _horzMargin;
	private AsPoint _fixedSize;
	private ButtonManager _buttonManager;

	public WindowStyle()
	{
		// Item fade is on by default. All margins start at 0.
		_bItemFade = true;
		_leftMargin = 0;
		_topMargin = 0;
		_rightMargin = 0;
		_bottomMargin = 0;
		_vertMargin = 0;
		_horzMargin = 0;
		_fixedSize = new AsPoint(0,0);
		// The default manager is the shared instance, and a style can point at another one.
		_buttonManager = ButtonManager.getInstance();
	}
	public bool m_bItemFade 
	{
		get { return _bItemFade; }
		set { _bItemFade = value; }
	}
	public float m_leftMargin
	{
		get { return _leftMargin; }
		set { _leftMargin = value; }
	}
	public float m_topMargin
	{
		get { return _topMargin; }
		set { _topMargin = value; }
	}
	public float m_rightMargin
	{
		get { return _rightMargin; }
		set { _rightMargin = value; }
	}
	public float m_bottomMargin
	{
		get { return _bottomMargin; }
		set { _bottomMargin = value; }
	}
	public float m_vertMargin
	{
		get { return _vertMargin; }
		set { _vertMargin = value; }
	}
	public float m_horzMargin
	{
		get { return _horzMargin; }
		set { _horzMargin = value; }
	}
	public AsPoint m_fixedSize
	{
		// Both the getter and the setter clone, so a point the caller holds is never shared with
		// the style.
		get { return _fixedSize.clone(); }
		set { _fixedSize = value.clone(); }
	}

	public ButtonManager m_buttonManager
	{
		get { return _buttonManager; }
		set { _buttonManager = value; }
	}
	

	/// <summary>
	/// A copy gets its own fixed-size point but keeps the same ButtonManager reference.
	/// </summary>
	public WindowStyle clone()
	{
		return new WindowStyle()
		{
			_bItemFade = this._bItemFade,
				_leftMargin = this._leftMargin,
				_topMargin = this._topMargin,
				_rightMargin = this._rightMargin,
				_bottomMargin = this._bottomMargin,
				_vertMargin = this._vertMargin,
				_horzMargin = this._horzMargin,
				_fixedSize = this._fixedSize.clone(),
				_buttonManager = this._buttonManager,
				};
	}
	
	public static WindowStyle getDefaultWindowStyle()
	{
		return new WindowStyle();
	}
	
	public static WindowStyle getDebugWindowStyle()
	{
		// Same as the default style but with a fixed size of 400 by 300. The initializer sets x
		// and y on the point the constructor created.
		return new WindowStyle()
		{
			_fixedSize = {x = 400,y = 300},
		};
	}
}
