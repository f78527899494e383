/*
 * Holds the bitmap size limits of 4096 by 2800; its constructor and clear have empty bodies.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFieldBitmap
{
	public const int MAX_WIDTH = 4096;
	public const int MAX_HEIGHT = 2800;
	
	public AreaMapFieldBitmap() {
	}
	
	public void clear() {
	}
}
