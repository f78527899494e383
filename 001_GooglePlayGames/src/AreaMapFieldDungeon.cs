/*
 * Area map field for dungeons. Its constructor overwrites the base class's camera offsets, zoom-in
 * scale, icon fade distances and pinch limits. It picks one of two preset groups from
 * AreaMapFieldConfig based on the profile's camera type. Release only forwards to the base class.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFieldDungeon : AreaMapField
{
	public AreaMapFieldDungeon( AreaProfile areaProfile, ZnCallback.BoolCallback cbEnableUI ) : base( areaProfile, cbEnableUI )
	{
		// Both offsets are set after the base constructor has run, so any base setup that reads
		// them during construction still sees the base values.
		_baseAddPoint = -240;
		_zoomAddPoint = -200;

		//奥にもっていくスケール
		if( areaProfile.m_cameraType == 0 )//def
		{
			_zoomInScale.y	= 2.0f;
			_zoomInScale.z	= 0.1f;

			// Type 0 uses the field erase range of 500 to 650, converted to int, and the default
			// pinch limits of 0.75 to 5 with overrun of 0.5 to 10.
			_iconEraseLengthMin	= AScomp.toInt(AreaMapFieldConfig.NORMAL_FIELD_ERASE_MIN);
			_iconEraseLengthMax	= AScomp.toInt(AreaMapFieldConfig.NORMAL_FIELD_ERASE_MAX);

			_pinchZoomLength	= AreaMapFieldConfig.CAMERA_PINCH_ZOOM_LENGTH;
			_pinchZoomLengthMax	= AreaMapFieldConfig.CAMERA_PINCH_ZOOM_LENGTH_MAX;
			_pinchOverLengthMin	= AreaMapFieldConfig.CAMERA_OVER_LENGTH;
			_pinchOverLengthMax	= AreaMapFieldConfig.CAMERA_OVER_LENGTH_MAX;
		}
		else//up
		{
			// Any camera type other than 0 takes this branch. That gives a zoom-in scale of 0.75
			// and 0.85, an erase range of 800 to 900, pinch limits of 1.2 to 2 and overrun of 0.5
			// to 3.5.
			_zoomInScale.y	= AreaMapFieldConfig.UP_CAMP_SCALE_OUT_Y;
			_zoomInScale.z	= AreaMapFieldConfig.UP_CAMP_SCALE_OUT_Z;

			_iconEraseLengthMin	= AScomp.toInt(AreaMapFieldConfig.UP_FIELD_ERASE_MIN);
			_iconEraseLengthMax	= AScomp.toInt(AreaMapFieldConfig.UP_FIELD_ERASE_MAX);

			_pinchZoomLength	= AreaMapFieldConfig.UP_CAMERA_PINCH_ZOOM_LENGTH;
			_pinchZoomLengthMax	= AreaMapFieldConfig.UP_CAMERA_PINCH_ZOOM_LENGTH_MAX;
			_pinchOverLengthMin	= AreaMapFieldConfig.UP_CAMERA_OVER_LENGTH;
			_pinchOverLengthMax	= AreaMapFieldConfig.UP_CAMERA_OVER_LENGTH_MAX;
		}
	}

	public override void release()
	{
		base.release();
	}
}
