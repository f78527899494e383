/*
 * Area map field for islands. Unlike the dungeon variant, it ignores the camera type and always
 * applies the default preset values. Its three overrides only call the base class.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFieldIsland : AreaMapField
{
	public AreaMapFieldIsland( AreaProfile areaProfile, ZnCallback.BoolCallback cbEnableUI ) : base( areaProfile, cbEnableUI )
	{
		// Same offsets as the dungeon field: -240 for the base point and -200 for the zoom point.
		_baseAddPoint = -240;
		_zoomAddPoint = -200;

		//奥にもっていくスケール
		_zoomInScale.y = 2.0f;
		_zoomInScale.z = 0.1f;

		// The erase distances are floats in the config and are converted to int here, giving 500
		// and 650.
		_iconEraseLengthMin = AScomp.toInt(AreaMapFieldConfig.NORMAL_FIELD_ERASE_MIN);
		_iconEraseLengthMax = AScomp.toInt(AreaMapFieldConfig.NORMAL_FIELD_ERASE_MAX);
		_pinchZoomLength	= AreaMapFieldConfig.CAMERA_PINCH_ZOOM_LENGTH;
		_pinchZoomLengthMax = AreaMapFieldConfig.CAMERA_PINCH_ZOOM_LENGTH_MAX;
		_pinchOverLengthMin = AreaMapFieldConfig.CAMERA_OVER_LENGTH;
		_pinchOverLengthMax = AreaMapFieldConfig.CAMERA_OVER_LENGTH_MAX;
	}

	public override void release()
	{
		base.release();
	}

	protected override void _createBaseData(pumpkin.display.Sprite mapSpr)
	{
		base._createBaseData(mapSpr);
	}

	protected override void _createMapModel(string res)
	{
		base._createMapModel(res);
	}
}
