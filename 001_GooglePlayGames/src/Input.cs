/// <summary>
/// Holds static mouse state: stageX and stageY are copied by stagePos into one shared AsPoint, show
/// and hide toggle Unity's cursor visibility, and AsMouseCursor lists cursor names.
/// </summary>
public class Mouse
{
	public static string cursor;
	public static float stageX=0;
	public static float stageY=0;
	
	private static readonly AsPoint _stagePos = new AsPoint();

	public static void show()
	{
		UnityEngine.Cursor.visible = true;
	}

	public static void hide()
	{
		UnityEngine.Cursor.visible = false;
	}

	public static AsPoint stagePos(){
		_stagePos.x = stageX;
		_stagePos.y = stageY;
		return _stagePos;
	}
}

public class AsMouseCursor
{
	public static string ARROW = "arrow";
	public static string AUTO = "auto";
	public static string BUTTON = "button";
	public static string HAND = "hand";
	public static string IBEAM = "ibeam";
}
