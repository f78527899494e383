/*
 * Gathers delegate types used as callback signatures; ButtonCallback, for instance, is the click
 * handler shape that WindowYesNoWindow passes to ButtonBase, receiving the clicked button and a
 * point.
 */
using System.Collections;

using UnityEngine;

public class ZnCallback
{
	public delegate void ArrayCallback(ArrayList a);

	public delegate void BoolCallback(bool a);

	public delegate void ButtonCallback(ButtonBase buttonbase, AsPoint pt);

	public delegate void CharWndCallback(CharaWnd a);

	public delegate void DefaultCallback();

	public delegate void IntCallback(int a);

	public delegate bool IntCallbackBool(int a);

	public delegate void NetResultCallback(NetResult a);

	public delegate AsPoint PointSortCallback(AsPoint pt);

	public delegate bool SortCallback(object a, object b);

	public delegate void StringCallback(string a);

	public delegate Vector3 Vector3Callback(Vector3 pt);
}
