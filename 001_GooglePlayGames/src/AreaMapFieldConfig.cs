/*
 * Shared tuning values for the area map camera, zoom and icon fading. The field subclasses read
 * them in their constructors. Values without a prefix form the default set. Those prefixed UP_
 * form the set chosen when an area profile's camera type is non-zero. The subclasses pass the
 * float erase distances through AScomp.toInt, so only whole values survive. Everything is const
 * except the return frame count, which comes from a method call.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFieldConfig
{
	//カメラ角度
	public static readonly int CAMERA_OVER_RET_FRAME	= ASutil.Calc15FrameRateTo(15);
	public const int   CIRCLE_LENGTH					= 6000;

	public const float CAMERA_ANGLE						= 40f;
	public const float ICON_SCALE						= 0.3f;

	public const float EYE_Y							= 110f;//視線
	public const float EYE_Z							= 50f;//視線

	public const float NORMAL_CAMERA_Y					= 969f;
	public const float NORMAL_CAMERA_Z					= 525f;
	public const float SELECT_CAMP_SCALE_IN_Y			= 1f;
	public const float SELECT_CAMP_SCALE_IN_Z			= 0.9f;
	public const float NORMAL_SELECT_CAMP_SCALE_OUT_Y	= 0.1f;
	public const float NORMAL_SELECT_CAMP_SCALE_OUT_Z	= 2f;

	//ズーム
	public const float CAMERA_INIT_LENGTH				= 1.75f;
	public const float CAMERA_DEFAULT_LENGTH			= 2.5f;
	public const float CAMERA_ZOOM_LENGTH				= 1.25f;//ズーム
	public const float CAMERA_PINCH_ZOOM_LENGTH			= 0.75f;
	public const float CAMERA_PINCH_ZOOM_LENGTH_MAX		= 5f;

	/// <summary>
	/// Pinch zoom may pass the normal limit by this overrun range before being limited again. The
	/// trailing comment marks it as the range where going past the edge is allowed.
	/// </summary>
	public const float CAMERA_OVER_LENGTH				= 0.5f;
	public const float CAMERA_OVER_LENGTH_MAX			= 10f;//はみ出てもOKな範囲


	/**************************砂漠の遺跡用*************************************/
	public const float UP_CAMERA_PINCH_ZOOM_LENGTH		= 1.2f;
	public const float UP_CAMERA_PINCH_ZOOM_LENGTH_MAX	= 2f;

	public const float UP_CAMERA_OVER_LENGTH			= 0.5f;
	public const float UP_CAMERA_OVER_LENGTH_MAX		= 3.5f;


	public const int   CAMERA_ZOOM_INT_LENGTH			= 12;

	/// <summary>
	/// Declared as float but turned into int fields by the subclasses, so for example 500 becomes
	/// 500 and any fraction would be dropped.
	/// </summary>
	public const float NORMAL_FIELD_ERASE_MIN			= 500;
	public const float NORMAL_FIELD_ERASE_MAX			= 650;

	public const float NORMAL_DUNGEON_ERASE_MIN			= 400;
	public const float NORMAL_DUNGEON_ERASE_MAX			= 550;


	//アイテムダンジョン専用
	public const float UP_CAMERA_Y						= 775.2f;
	public const float UP_CAMERA_Z						= 1470f;

	/// <summary>
	/// Despite the OUT in the name, AreaMapFieldDungeon stores these in its zoom-in scale when the
	/// camera type is not 0.
	/// </summary>
	public const float UP_CAMP_SCALE_OUT_Y				= 0.75f;//フィールドのキャンプ弱拡大度
	public const float UP_CAMP_SCALE_OUT_Z				= 0.85f;

	public const float UP_FIELD_ERASE_MIN				= 800;
	public const float UP_FIELD_ERASE_MAX				= 900;


	/// <summary>
	/// Pointer movement below this size counts as a tap rather than a drag, per the comment.
	/// </summary>
	public const float IGNORE_DRAG_SIZE					= 8;	//ドラッグとタップを判別するドラッグの大きさ
}
