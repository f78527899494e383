using UnityEngine;
using pumpkin.display;

/**
 * プライオリティ付きのリンクボタン.
 */
public class ButtonWithPriority : ButtonBase
{
	/* ----------------------------- initialize.--------------------------------------- */

	/**
	 * コンストラクタ.
	 * 
	 * @param	dispObj	表示物
	 * @param	prio	実行優先順位
	 * @param	clickFunc	クリック時の処理
	 * @param	onFunc	ON時の処理
	 * @param	offFunc	OFF時の処理
	 * @param   downFunc	押したときの処理
	 */
	public ButtonWithPriority(
		DisplayObject dispObj,
		int prio,
		ZnCallback.ButtonCallback clickFunc,
		ZnCallback.ButtonCallback onFunc = null,
		ZnCallback.ButtonCallback offFunc = null,
		ZnCallback.ButtonCallback downFunc = null
	) : base( dispObj, clickFunc, onFunc, offFunc, downFunc)
	{
		// The priority is set after the base constructor, so it overrides any value the base set.
		_prio = prio;
	}
}
