/*
 * Scroll list of MVP rows. Its mask clip uses bilinear filtering and is exposed through m_mask,
 * which rows use to ignore presses outside the visible area.
 */
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;

public class TeamMvpScrollView : ScrollViewBase
{
	private List<TeamMvpScrollItem> _aTeamMvpItem = new List<TeamMvpScrollItem>();

	public DisplayObject m_mask
	{
		get {
			return _baseMc.getChildByName("maskMc");
		}
	}

	public TeamMvpScrollView(MovieClip listMc, int inputLevel) : base(listMc, null, null, null, inputLevel)
	{
		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode(FilterMode.Bilinear);
	}

	public void addItem(TeamMvpScrollItem item)
	{
		_addItem(item);
		_aTeamMvpItem.Add(item);
	}
}
