/*
 * One row of the input list, holding an integer value. The value is written into the row text
 * after load. A touch counts only when the input point hits the row clip, and each row's scroll
 * size is its height plus a margin of 6.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

//####################################################################################################
//####################################################################################################
//####################################################################################################

public class ShopInputListItem : ScrollViewItemBase
{
	/// <summary>
	/// Added to the clip height in _getScrollSize.
	/// </summary>
	private const float MARGIN_HEIGHT		= 6f;
	//------------------------------
	private int _data;
	
	//####################################################################################################
	//####################################################################################################
	//####################################################################################################
	
	public ShopInputListItem(int data)
		: base(ResourceManager.getInstance().createResource("agoDecisionBaseBtn", "main/Shop.swf"))
	{
		this._data = data;
	}

	//##############################################################
	/// <summary>
	/// データ
	/// </summary>
	public int m_data
	{
		get {
			return this._data;
		}
	}
	
	//##############################################################
	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		base.release();
	}

	//##########################################################################
	public override void control()
	{
		base.control();
	}

	//##########################################################################
	public void touchEnd()
	{
		// Lets ShopInputList end the touch on this row before reporting it.
		this._touchEnd(this);
	}

	//##############################################################
	/// <summary>
	/// 選択可能か判定する
	/// </summary>
	protected override bool _touch()
	{
		// Hit-tests the current input point against this row's clip.
		AsPoint point = InputManager.getInstance().getPoint();
		if (AScomp.hitTestPoint(this._mc, point.x, point.y)) {
			return true;
		}
		return false;
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 長押し選択可能か判定する
	/// </summary>
	protected override bool _longTouch()
	{
		return false;
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 選択可能か判定する
	/// </summary>
	protected override bool _touchDown()
	{
		return false;
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 読み込んだ後
	/// </summary>
	protected override void _afterLoad()
	{
		// The text is set only after load, from the stored value passed through ZnUtils.int2zen.
		TextControl.setText(this._mc.getChildByTree("agoSelectMc.textDt"), ZnUtils.int2zen(this._data), false, true);
	}
	
	//##############################################################
	protected override float _getScrollSize()
	{
		// Example: a clip 40 high gives a scroll size of 46.
		return this._mc.height + MARGIN_HEIGHT;
	}
}
