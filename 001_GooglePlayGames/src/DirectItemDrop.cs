/*
 * Animates one dropped item icon into place and offers a help balloon for it. The constructor
 * starts a DirectDrop at a random point and creates a smoke effect and a balloon filled with the
 * item's name and explanation, placed at the icon within helpParent and hidden. control() advances
 * the drop each frame and moves the icon, and on the landing frame it plays a sound and attaches
 * the smoke to the icon. mouseControl shows the balloon while m_enabled is set and the point hits
 * the icon, and release() removes the smoke, the balloon and the DirectDrop.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

public class DirectItemDrop
{
	//--------------------------------------------------------------------------
	// ドロップが終了したかどうか
	public bool isEnd()	{ if(_directDrop != null){ return _directDrop.isEnd(); } return false; }

	//--------------------------------------------------------------------------
	// コンストラクタ
	public DirectItemDrop( DisplayObjectContainer helpParent, ItemIcon itemIcon, ProfileItem profile, float prevX, float prevY )
	{
		_itemIcon = itemIcon;
		// The start x lies in [-prevX/2, 0], e.g. -100 to 0 for prevX 200, and y is prevY;
		// DirectDrop moves toward (0, 0), so the icon lands at its parent's origin.
		_directDrop = new DirectDrop( new AsPoint(-prevX / 2 + UnityEngine.Random.value * prevX / 2, prevY) );

		_smokeMc = ResourceManager.getInstance().createResource("MystifyEffectMc", "Effect/mystifyEffect.swf");
		_helpMc = ResourceManager.getInstance().createResource("ItmeExBalloonMc", "UserInterface/UI_result.swf");

		var itemProf = ProfileSystem.m_pItemDataManager.getItemObject(profile);

		TextField itemNameDt = _helpMc.getChildByTree("itemNameMc.textDt") as TextField;
		TextControl.setText(itemNameDt, itemProf.m_name);
		TextField explainTextDt = _helpMc.getChildByTree("explainTextMc.textDt") as TextField;
		TextControl.setText(explainTextDt, itemProf.m_explanation);

		// Read before _updateItemMcXY moves the icon, so the balloon sits where the icon was when
		// passed in.
		UnityEngine.Vector2 pos = _itemIcon.localToGlobal();
		pos = helpParent.globalToLocal(pos);

		helpParent.addChild(_helpMc);
		_helpMc.x = pos.x;
		_helpMc.y = pos.y;
		_helpMc.visible = false;

		// The smoke is held at frame 1 until landing plays it from frame 3.
		ZnUtils.StopLabel(_smokeMc, 1);
		_updateItemMcXY();
	}

	//--------------------------------------------------------------------------
	public void release()
	{
		_releaseSmokeMc();
		_releaseHelpMc();

		if( _directDrop != null ) {
			_directDrop.release();
			_directDrop = null;
		}
	}

	//--------------------------------------------------------------------------
	// ドロップアニメーションを進める
	public bool control()
	{
		// Returns true only on the call where the drop finishes; before that, after it, and after
		// release it returns false.
		if( _directDrop != null ) {
			if(_directDrop.isEnd()){
				return false;
			}
			_directDrop.control();
			_updateItemMcXY();
			if( _directDrop.isEnd() ) {
				AsSoundManager.getInstance().playSe(35, 1.0f, 2, 0);
				_itemIcon.addChild(_smokeMc);
				ZnUtils.playLabel(_smokeMc, 3);
			}
			return _directDrop.isEnd();
		}
		return false;
	}

	public bool mouseControl(float x, float y)
	{
		if(!m_enabled)
		{
			return false;
		}
		var bHit = _itemIcon.hitTestPoint(x, y);
		dispOnCursorHelp(bHit);
		return bHit;
	}

	//--------------------------------------------------------------------------
	// 強制終了
	public void skip()
	{
		// Removes the smoke and jumps the icon to its final point; control() then returns false at
		// once, so no landing sound plays. Needs _directDrop, which release() clears.
		_releaseSmokeMc();
		_directDrop.skip();
		_itemIcon.x = _directDrop.m_nextPt.x;
		_itemIcon.y = _directDrop.m_nextPt.y;
	}

	public bool m_enabled
	{
		private get{ return _enabled; }
		set
		{
			_enabled = value;
			// Disabling hides the balloon at once.
			if(!_enabled)
			{
				dispOnCursorHelp(false);
			}
		}
	}

	private void _updateItemMcXY()
	{
		_itemIcon.x = _directDrop.m_nextPt.x;
		_itemIcon.y = _directDrop.m_nextPt.y;
	}
	private void _releaseSmokeMc()
	{
		// The reference is cleared only for a clip that has a parent.
		if( this._smokeMc == null ) return;
		if( this._smokeMc.parent != null ){
			this._smokeMc.parent.removeChild( this._smokeMc );
			this._smokeMc = null;
		}
	}

	private void _releaseHelpMc()
	{
		if (this._helpMc == null) return;
		if (this._helpMc.parent != null)
		{
			this._helpMc.parent.removeChild(this._helpMc);
			this._helpMc = null;
		}
	}

	private void dispOnCursorHelp(bool visible)
	{
		if (null == _helpMc)
		{
			return;
		}
		_helpMc.visible = visible;
	}

	//--------------------------------------------------------------------------
	private DirectDrop	_directDrop;
	private bool _enabled;
	private ItemIcon _itemIcon;
	private MovieClip _smokeMc;
	private MovieClip _helpMc;
}
