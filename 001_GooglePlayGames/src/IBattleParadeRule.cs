/*
 * Declares rule members for entering, exiting, lowering, showing, enabling, event mode and
 * release.
 */
using UnityEngine;

interface IBattleParadeRule
{
	void release();

	void startIn();

	void startOut();

	void down();

	void show(bool bShow);

	void setEnable(bool bEnable);

	void setEventMode(bool bEventEnable);
}
