/*
 * Popup for a single item, showing its name, an effect title, its explanation text and its icon
 * inside a WindowYesNoWindow that has a close button. The owner drives it by calling control,
 * which forwards to the window. Closing the window runs the cbClose callback given to the
 * constructor. release frees the icon, detaches the content clip and releases the window.
 */
using pumpkin.display;
using pumpkin.geom;

public class HoldItemListItemDetail
{
	public const string RESOURCE_PATH = "UserInterface/UI_EquipItemDetail.swf";

	private WindowYesNoWindow _window;
	private MovieClip _mc;
	private ZnCallback.DefaultCallback _cbClose;
	private ItemIcon _imgItem;

	public HoldItemListItemDetail(ProfileItemData itemData, DisplayObjectContainer parent, ZnCallback.DefaultCallback cbClose)
	{
		_cbClose = cbClose;

		_mc = ResourceManager.getInstance().createResource("ItemDetailsMc", RESOURCE_PATH);

		TextControl.setText(((DisplayObjectContainer) _mc).getChildByTree("ItemNameMc.textDt"), itemData.m_name, false, true, null);
		TextControl.setIdText(((DisplayObjectContainer) _mc).getChildByTree("EffectTitleTextMc.textDt"), 2079, false, true);
		TextControl.setText(((DisplayObjectContainer) _mc).getChildByTree("DetailsTextMc.textDt"), itemData.m_explanation, false, true, null);

		_imgItem = new ItemIcon(itemData.m_spec);
		DisplayObjectContainer imgParent = (((DisplayObjectContainer) _mc).getChildByName("ItemNull") as DisplayObjectContainer);
		imgParent.addChild(_imgItem);

		//-----------------------------
		// ウィンドウ
		//-----------------------------
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addParent(parent);
		config.addCloseButton(10);
		config.addImage(_mc);
		// Closing goes through _cbCloseButton, which calls cbClose only when it is not null.
		config.addClosedCallback(_cbCloseButton);
		_window = new WindowYesNoWindow(config);
	}




	public void release()
	{
		_imgItem.Release();
		_imgItem = null;
		// The content clip is detached before the window is released.
		ZnUtils.removeParent(_mc);
		_mc = null;
		if (_window != null) _window.release();
		_window = null;
	}

	public void control()
	{
		if (_window != null) _window.control();
	}

	private void _cbCloseButton(WindowYesNoWindow window)
	{
		if (_cbClose != null)
			_cbClose.Invoke();
	}
}
