/*
 * One entry in the scroll list, showing a text label and, when asked, a quest count for its
 * PlaceSpec. _afterLoad fills the text once the clip exists and hides the quest parts when there
 * is nothing to show. ScrollWingMoveMenu finds entries by m_placeSpec and calls selectItem and
 * checkTouchItem on them. Only a plain touch is accepted, and only while the item is enabled.
 */
using System.Collections;
using pumpkin.display;

//======================================================================
// @brief スクロールウインドウ壁移動リストアイテムクラス
//======================================================================
public class ScrolWingMoveMenuItem : ScrollViewItemBase
{
	//======================================================================
	// @brief メンバ変数
	//======================================================================
	int _id;
	string _strText;
	bool _bQuestCount;
	/// <summary>
	/// Used both for the quest lookup and by the menu's place id match.
	/// </summary>
	PlaceSpec _placeSpec;
	//======================================================================
	// @brief	コンストラクター
	//======================================================================
	public ScrolWingMoveMenuItem(MovieClip baseMc, string strtext, bool bQuestCount = false, PlaceSpec placeSpec = null)
		: base(baseMc)
	{
		_strText = strtext;
		_bQuestCount = bQuestCount;
		_placeSpec = placeSpec;
	}

	public int m_id
	{
		get
		{
			return _id;
		}
	}

	/// <summary>
	/// Set apart from construction; it stays 0 until then.
	/// </summary>
	public void setId(int id)
	{
		_id = id;
	}

	public PlaceSpec m_placeSpec
	{
		get
		{
			return _placeSpec;
		}
	}

	//======================================================================
	// @brief	読み込み完了後
	//======================================================================
	protected override void _afterLoad()
	{
		TextControl.setText(_mc.getChildByTree("textMc.textDt"), _strText);
		// Quest parts stay visible only when counting is requested and getEquestList returns a
		// non-empty list for this place.
		if (_bQuestCount)
		{
			ArrayList equestList = EquestManager.getInstance().getEquestList(_placeSpec);
			if (equestList.Count > 0)
			{
				TextControl.setText(_mc.getChildByTree("questTextMc.textDt"), "未受注：");
				// The shown number comes from getDishonorEquestList, not from the list checked
				// above, and is converted to full-width digits by ZnUtils.str2zenkaku; it can
				// therefore read 0 while the parts are visible.
				TextControl.setText(_mc.getChildByTree("questTextMc.numDt"), ZnUtils.str2zenkaku(EquestManager.getInstance().getDishonorEquestList(_placeSpec).Count.ToString()));
			}
			else
			{
				disableEquest();
			}
		}
		else
		{
			disableEquest();
		}
	}

	//======================================================================
	// @brief	エクエストなしの場合はボタンを削除してしまう
	//======================================================================
	void disableEquest()
	{
		// Each part is checked for null, so clips without quest parts are left as they are.
		if (_mc.getChildByTree("questSeatMc") != null)
		{
			_mc.getChildByTree("questSeatMc").visible = false;
		}
		if (_mc.getChildByTree("questTextMc") != null)
		{
			_mc.getChildByTree("questTextMc").visible = false;
		}
	}

	//======================================================================
	// @brief	選択アイテムの背景変更(選択項目の下地)
	//======================================================================
	public void selectItem(bool bSelect)
	{
		if (bSelect)
		{
			// Holds the list seat clip on the "on" or "off" label instead of playing it.
			ZnUtils.StopLabel(_mc.getChildByTree("baseMc.listSeatMc"), "on");
		}
		else
		{
			ZnUtils.StopLabel(_mc.getChildByTree("baseMc.listSeatMc"), "off");
		}
	}

	//======================================================================
	// @brief	壁の移動+アロー ウインドウアイテム内に存在するか
	// @param pos ワールド座標
	// @return res 存在するか
	//======================================================================
	public bool checkTouchItem(AsPoint pos)
	{
		// False until the clip exists; pos is in world coordinates.
		if (_mc != null && AScomp.hitTestPoint(_mc, pos.x, pos.y))
		{
			return true;
		}
		return false;
	}

	//======================================================================
	// @brief	スクロール終了処理
	//======================================================================
	public void touchEnd()
	{
		_touchEnd(this);
	}

	//======================================================================
	// @brief タッチ処理
	//======================================================================
	protected override bool _touch()
	{
		// A touch counts only while the item is enabled.
		if (_bEnable)
		{
			return true;
		}
		return false;
	}

	//======================================================================
	// @brief ロングタッチ処理
	//======================================================================
	protected override bool _longTouch()
	{
		// This item never handles long touches; _touchDown likewise always returns false.
		return false;
	}

	//======================================================================
	// @brief タッチ処理
	//======================================================================
	protected override bool _touchDown()
	{
		return false;
	}
}
