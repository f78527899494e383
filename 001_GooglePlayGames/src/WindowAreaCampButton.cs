/*
 * Text button for one camp list entry, labelled with param.m_name and given the place's packed id
 * as its base id, while getResultId reports the list index.
 */
using pumpkin.text;

//======================================================================
// @brief	テキスト入りボタン
//======================================================================
public class WindowAreaCampButton : WindowTextButton
{
	protected AreaCampListParam _param;
	protected int _index;

	//======================================================================
	// @brief	ウインドウのコンストラクタ
	//======================================================================
	public WindowAreaCampButton(AreaCampListParam param, int index, float scale = 1.0f)
		: base(param.m_name, param.m_place.m_placeId, scale)
	{
		_param = param;
		_index = index;
	}

	// メンバ変数
	public AreaCampListParam m_param
	{
		get
		{
			return (_param);
		}
	}

	//======================================================================
	// @brief	Selectウインドウボタンから戻す結果配列を返す
	//======================================================================
	public override int getResultId()
	{
		// Returns the index from construction, not the place id passed to the base.
		return (_index);
	}
}
