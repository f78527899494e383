/*
 * Exposes a display MovieClip together with a float depth value.
 */
using UnityEngine;

public interface IDepthObject
{
	pumpkin.display.MovieClip getMc();

	float getDepth();
}
