/*
 * Draws the guide arrow that points from the screen centre toward a quest's target position on the
 * area map. The constructor centres a sprite holding the guide clip and its button. Each frame,
 * draw rotates the arrow toward the target, stretches it by direction, and attaches or detaches it
 * depending on whether the target is already near the centre or its camp is shown. Button
 * registration changes only through _enableButton, and subclasses may override _createMc and
 * _setParent.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

/**
 * 《アリア》クエストの進行目標地点のガイド矢印、エリアマップで作成されます。
 */
public class AreaCampDestination {
	// 画面端からの幅
	protected static int _GUIDE_LIMIT = 100;
	
	
	protected MovieClip _guideMc;
	protected Sprite _parentMc;
	protected Sprite _guideSpr;
	
	protected Rectangle _rect;
	protected Vector3 _pos;
	
	protected float _arrowLength;	// ガイド矢印の長さ
	protected bool _bEnable;
	protected bool _bButton;
	protected ButtonWithPriority _button;
	protected AreaCamp _camp; // 飛ばなければならないキャンプ
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parentMc">親MC</param>
	public AreaCampDestination( Sprite parentMc , Vector3 pos , AreaCamp camp , string resFileName , ZnCallback.ButtonCallback cbDestination)
	{
		_parentMc = parentMc;
		_pos = pos;
		_camp = camp;
		_guideSpr = new Sprite();
		_bEnable = true;
		
		// With _GUIDE_LIMIT 100 this gives x 200, y 100, width 624, height 376.
		_rect = new Rectangle( _GUIDE_LIMIT * 2 , _GUIDE_LIMIT ,
			1024 - ( _GUIDE_LIMIT * 4 ) , 576 - ( _GUIDE_LIMIT * 2 ) );
		
		_createMc(resFileName);
		
		// -144 is both the initial clip offset and the base length that draw scales.
		_guideMc.y = _arrowLength = -144;
		_guideSpr.addChild( _guideMc );
		
		_guideSpr.x = 1024*0.5f;
		_guideSpr.y = 576*0.5f;
		
		// Priority -3; clicks go straight to the caller's callback.
		_button = new ButtonWithPriority( _guideMc.getChildByName( "btnMc" ) , -3 , cbDestination , null , null , null );
		_button.m_bSe = false;
	}
	
	public MovieClip m_guideMc
	{
		get{
			return _guideMc;
		}
	}
	public bool m_bEnable
	{
		get{
			return _bEnable;
		}
	}
	
	/// <summary>
	/// オリジナルリソースを解放、派生クラスでもリリースメソッドで親クラスのリリースメソッドを呼ぶこと
	/// </summary>
	public virtual void release()
	{
		// Unregisters the button if registered before detaching; _guideSpr is then null, so draw
		// must not run afterwards.
		_enableButton(false);
		if( _guideSpr.parent != null )
			_guideSpr.parent.removeChild( _guideSpr );
		_guideSpr = null;
	}
	
	protected virtual void _createMc(string resFileName)
	{
		_guideMc = ResourceManager.getInstance().createResource( "MoveGuideMc" , resFileName );
	
        TextControl.setIdText( _guideMc.getChildByTree("btnMc.textMc.textDt") , 149 , false , true );
	}

	/// <summary>
	/// 有効・無効の切り替え
	/// </summary>
	/// <param name="bEnable">有効フラグ</param>
	public void enable( bool bEnable )
	{
		// Hides the clip at once; button registration follows at the next draw or release through
		// _enableButton.
		_bEnable = bEnable;
		_guideMc.visible = bEnable;
	}
	
	private void _enableButton( bool bEnable )
	{
		// Adds or removes only when the combined state changes, so per-frame calls from draw do
		// not repeat registration.
		bool bResult=_bEnable && bEnable;
		if(_bButton != bResult)
		{
			_bButton = bResult;
			if(_bButton)
			{
				ButtonManager.getInstance().addButton( _button , 0 , false );
			}
			else
			{
				ButtonManager.getInstance().delButton( _button , false );
			}
		}
	}
	
	/// <summary>
	/// 矢印の描画
	/// </summary>
	/// <param name="field">エリアフィールド</param>
	public void draw( AreaMapField field)
	{
		// Angle on the x–z plane from the field's look point to the target, in degrees; a target
		// straight along +x gives 90.
		float r = Mathf.Atan2( _pos.x - field.m_look.x , _pos.z - field.m_look.z );
		float a = r * 180 / Mathf.PI;
		
		// Counter-rotates the button so its net rotation with the sprite is zero.
		_guideMc.getChildByName("btnMc").rotation = -a;
		_guideSpr.rotation = a;
		
		Vector2 vec = _guideSpr.localToGlobal( new Vector2( 0 , _arrowLength ) );
		
		// Stretch from the unscaled tip's height. With the sprite centred the tip circles at 144,
		// so pointing up gives d = 1 (length 144) and pointing sideways gives vec.y 288, d = 2.5
		// (length 360).
		float d = ( 1.0f - Mathf.Abs( 576 * 0.5f - vec.y ) / ( 576 * 0.5f ) * 2.0f ) * 1.5f + 1.0f;
		
		_guideMc.y = _arrowLength * d;
		
		// 親が変わる可能性がある
		
		Vector3 posFromScreen = ASutil.GetMainDriver().getScreenPoint(_pos);
		// Raises the target point by 24, then makes both points centre-relative before comparing
		// them.
		posFromScreen.y -= 24;
		AsPoint pos = new AsPoint( posFromScreen );
		// ガイド矢印が餃子とかキャンプに隠れてしまう為
		AsPoint basePos = new AsPoint( _guideMc.localToGlobal( new Vector2 ( 0 , 0 ) ) );
		//保険の為ベース座標を1024,576調整しておく
		pos.x -= 1024 * 0.5f;
		pos.y -= 576 * 0.5f;
		basePos.x -= 1024 * 0.5f;
		basePos.y -= 576 * 0.5f;
		
		// Hides the guide and drops its button when the target's offset length is within 60 of the
		// arrow base's, or when the camp is attached itself (m_bAddChild). E.g. a target 300 away
		// with a base at 360 stays hidden.
		if( pos.length <= basePos.length + 60
			|| _camp.m_bAddChild )
		{
			_setParent(true);
			_enableButton(false);
		}
		else
		{
			_setParent(false);
			_enableButton(true);
		}
	}
	/// <summary>
	/// 親を登録し直す
	/// </summary>
	/// <param name="bAdd">追加する側か消す側</param>
	protected virtual void _setParent( bool bAdd )
	{
		// true detaches the sprite; false attaches it to the stored parent only if it has none.
		if( bAdd == true )
		{
			if( _guideSpr.parent != null )
				_guideSpr.parent.removeChild( _guideSpr );
		}
		else
		{
			if( _guideSpr.parent == null )
				_parentMc.addChild( _guideSpr );
		}
	}
	/// <summary>
	/// 現在位置セット
	/// </summary>
	/// <param name="pos">散布図座標</param>
	public void setPos( Vector3 pos )
	{
		_pos = pos;
	}
	
}
