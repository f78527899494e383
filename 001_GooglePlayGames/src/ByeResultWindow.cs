/*
 * Shows a result dialog with a gold amount and a scrolling list of equipment counts grouped by
 * display name. The constructor builds all content with scrolling off; open turns scrolling on and
 * creates the dialog, whose close button calls close, and control must then run every frame.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;


public class ByeResultWindow : ScrollViewBase
{
	protected const float				_OFFSET_Y		= -84f;
	
	protected Sprite					_baseLayer;
	protected Sprite					_windowLayer;
	protected Sprite					_mesLayer;
	
    /// <summary>
    /// True before open, since no dialog exists yet.
    /// </summary>
    public bool m_bClosed { get { return _wnd != null ? _wnd.m_bClosed : true; } }
	
	protected WindowYesNoWindow			_wnd;
	
	protected MovieClip					_resultMc;
					
	/// <summary>
	/// price is shown in full-width digits; aEquip holds equipment ids looked up in the user
	/// profile, and ids without an entry are skipped.
	/// </summary>
	public ByeResultWindow(DisplayObjectContainer parent, int price, ArrayList aEquip)
	{
		_baseLayer = new Sprite();
		parent.addChild(_baseLayer);
		
		_windowLayer = new Sprite();
		_baseLayer.addChild(_windowLayer);
		
		_mesLayer = new Sprite();
		_baseLayer.addChild(_mesLayer);
		
		_resultMc = ResourceManager.getInstance().createResource("ResultComeBackMc", "main/Farm.swf");
		
		_windowLayer.addChild(_resultMc);
		
		construct(_resultMc.getChildByName("listMc"), null, null, null, 7);
		
		enable(false);
		
		TextControl.setIdText(_resultMc.getChildByTree("text01Mc.textDt"), 796);
		TextControl.setIdText(_resultMc.getChildByTree("text02Mc.textDt"), 797);
		
		TextControl.setIdText(_resultMc.getChildByTree("GoldTitletextMc.textDt"), 207);
		TextControl.setText(_resultMc.getChildByTree("GoldtextMc.textDt"), ZnUtils.int2zen(price));
		
		// Counts by m_dispPlusName: three ids where two share a name give rows with 2 and 1. Rows
		// follow Hashtable order, not input order.
		var aHash = new Hashtable();
		
		foreach (int id in aEquip)
		{
			var profEquip = ProfileSystem.m_profileUser.getProfileEquip(id);
			
			if (profEquip != null)
			{
				if (aHash.ContainsKey(profEquip.m_dispPlusName))
				{
					aHash[profEquip.m_dispPlusName] = AScomp.toInt(aHash[profEquip.m_dispPlusName]) + 1;
				}
				else
				{
					aHash[profEquip.m_dispPlusName] = 1;
				}
			}
		}
		
		if (aHash.Count > 0)
		{
			foreach (DictionaryEntry entry in aHash)
			{
				var mc = ResourceManager.getInstance().createResource("ReturnArmamentMc", "main/Farm.swf");
				
				TextControl.setText(mc.getChildByTree("ReturnArmamentTextMc.textDt"), AScomp.toString(entry.Key));
				TextControl.setText(mc.getChildByTree("NumberTextMc.textDt"), ZnUtils.int2zen(AScomp.toInt(entry.Value)));
			
				_addItem(new ScrollViewItem(mc));
			}
		}
		else
		{
			// With nothing counted, a single row shows message 798 and an empty count.
			var mc = ResourceManager.getInstance().createResource("ReturnArmamentMc", "main/Farm.swf");
			
			TextControl.setIdText(mc.getChildByTree("ReturnArmamentTextMc.textDt"), 798);
			TextControl.setText(mc.getChildByTree("NumberTextMc.textDt"), "");
			
			_addItem(new ScrollViewItem(mc));
			
			enable(false);
		}
			
	}

    /// <summary>
    /// Detaches each layer that still has a parent and releases the dialog before the base class
    /// releases the scroll view.
    /// </summary>
    public override void release()
    {
        if (_resultMc.parent != null)
        {
            _resultMc.parent.removeChild(_resultMc);
            _resultMc = null;
        }

        if (_baseLayer.parent != null)
        {
            _baseLayer.parent.removeChild(_baseLayer);
            _baseLayer = null;
        }

        if (_windowLayer.parent != null)
        {
            _windowLayer.parent.removeChild(_windowLayer);
            _windowLayer = null;
        }

        if (_mesLayer.parent != null)
        {
            _mesLayer.parent.removeChild(_mesLayer);
            _mesLayer = null;
        }

        if (_wnd != null)
        { 
            _wnd.release();
        }

        _wnd = null;

        base.release();
    }

    public override void  control()
    {
	    if (_wnd != null)
	    {
	        _wnd.control();
	    }
	    base.control();
    }
	
	/// <summary>
	/// Creates a dialog with one close button and no auto close; its click goes to _cbClicked.
	/// </summary>
	public void open()
	{
		enable(true);
		
		var config = new WindowYesNoWindowConfig();

		config.addParent(_windowLayer);
		config.addImage(_resultMc);
		config.addCloseButton(MessageManager.getInstance().getMessage(10));
		config.addAutoClose(false);
		config.addClickedCallback(_cbClicked);

		_wnd = new WindowYesNoWindow(config);
	}
	
	/// <summary>
	/// Turns scrolling off and closes the dialog only if open has created one.
	/// </summary>
	public void close()
	{
		enable(false);
		
		if (_wnd != null)
		{
			_wnd.close();
		}
	}
	
	protected void _cbClicked(WindowYesNoWindow window)
	{
		close();
	}
}
