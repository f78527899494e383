/*
 * Builds a menu button for an inventory item. It combines a text button clip from the window UI
 * resource, an icon bitmap for the item, and a label. The label joins the item name padded towards
 * ten characters, an optional count and an optional gold price, each passed through
 * ZnUtils.str2zenkaku. The button is a click button, or a hover-only ButtonOver when
 * BUTTON_TYPE_OVER is given. _size follows the measured text and is recomputed on every update,
 * which also redraws the text. setFigure changes the price width and rebuilds the label.
 */
using System.Linq;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class WindowItemButton : WindowButtonBase
{
	public const int BUTTON_TYPE_NORMAL	= 0;
	public const int BUTTON_TYPE_OVER	= 1;
	protected MovieClip			_textButtonMc;
	protected TextControl		_textControl;
	protected ProfileItem		_profItem;
	
	protected Bitmap			_iconBmp;
	protected Sprite			_itemSpr;

	protected bool				_bIcon = true;
	protected bool				_bDispNum;
	protected int				_gold;
	protected float				_textSize;
	protected string			_text;
	protected string			_suffix = null;
	private int _figure;

	public WindowItemButton(ProfileItem profile, int resultId, bool bDispNum, int gold, float scale = 1.0f, string suffix= null, int buttonType = BUTTON_TYPE_NORMAL)
		: base(resultId)
	{
		_profItem = profile;
		_bDispNum = bDispNum;
		_gold = gold;
		_suffix = suffix;
		// Default width of the gold field, used as the printf field width; for example, 5 gives
		// "%5dG".
		_figure = 5;
		_itemSpr = new Sprite();
		_textButtonMc = ResourceManager.getInstance().createResource("TextButton", "UserInterface/UI_Window.swf");
		_iconBmp = ResourceManager.getInstance().createBitmap(ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(_profItem, 0, true));
		TextField textField = (TextField)(_textButtonMc.getChildByTree("textMc.TextMc"));
		TextFormat format = textField.textFormat;
		// Font size is scaled and rounded up; for example, size 20 with scale 1.1 gives 22. This
		// value also sizes and offsets the icon.
		_textSize = UnityEngine.Mathf.Ceil(AScomp.toInt(format.size) * scale);
		format.size = _textSize;
		textField.textFormat = format;
		_textControl = new TextControl(textField);
		_itemSpr.addChild(_textButtonMc);
		if (buttonType == BUTTON_TYPE_OVER)
		{
			// No click callback is passed to ButtonOver; only the on and off callbacks are wired.
			this._button = new ButtonOver(_textButtonMc, new ZnCallback.ButtonCallback(_cbOn), new ZnCallback.ButtonCallback(_cbOff));
		}
		else
		{
			this._button = new ButtonBase(_textButtonMc , new ZnCallback.ButtonCallback(this._cbClick) , new ZnCallback.ButtonCallback(this._cbOn) , new ZnCallback.ButtonCallback(this._cbOff));
		}
		_innerEnable(false);
		this.addChild(_itemSpr);
		_text = string.Concat("　" , _getItemMenuText(profile));
		if (suffix != null )
		{
			_text += suffix;
		}
		
		_setText(_text);
		// The selection highlight is two units taller than the measured text.
		_textButtonMc.getChildByName("selectBase").height = _size.y + 2;
		_size.x = _textButtonMc.width;
		// The icon goes behind the text at index 0, sized to the text size plus 8 and moved left
		// by 8. The whole clip then moves right by the text size, and that amount is added to the
		// width.
		if (_bIcon == true)
		{
			_textButtonMc.addChildAt(_iconBmp, 0);
			_iconBmp.width = _iconBmp.height = _textSize + 8;
			_iconBmp.x -= 8;
			_textButtonMc.x += _textSize;
			_size.x += _textSize;
		}
	}
	
	public ProfileItem m_profItem {get { return _profItem; } }

	private void addIconBmp(ButtonBase button)
	{
		if (_iconBmp == null)
		{
			return;
		}
		int oldIndex = _textButtonMc.getChildIndex(_iconBmp);
		if (oldIndex < 0)
		{
			_textButtonMc.addChildAt(_iconBmp, 0);
		}
	}

	public override void release()
	{
		// Detaches the clip from its parent before the base class removes the button from the
		// manager.
		if (_textButtonMc.parent != null)
		{
			_textButtonMc.parent.removeChild(_textButtonMc);
		}
		base.release();
	}

	public void createBalloon(TextField textField)
	{
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
		// Disabling dims only the icon, to half opacity.
		if (bEnable == true)
		{
			_iconBmp.alpha = 1.0f;
		}
		else
		{
			_iconBmp.alpha = 0.5f;
		}
	}

	public override void update()
	{
		base.update();
		_setText(_text);
		// Width becomes the text clip's width plus one font size, which replaces the value
		// _setText has just stored.
		_size.x = _textButtonMc.getChildByName("textMc").width + (_textButtonMc.getChildByName("textMc").getChildByName("TextMc") as TextField).textFormat.size;
	}

	private void _createText()
	{
		_text = string.Concat("　" , _getItemMenuText(_profItem));
		if (_suffix != null)
		{
			_text = string.Concat(_text , _suffix);
		}
	}

	private void _setText(string text)
	{
		_textControl.setText(_text);
		TextField tField = (TextField)_textButtonMc.getChildByTree("textMc.TextMc");
		// After the TextControl takes the text, the raw field is emptied and set to zero width,
		// and the size is read from the TextControl.
		tField.text = string.Empty;
		tField.width = 0;
		_size.x = _textControl.getWidth();
		_size.y = _textControl.getHeight();
	}

	public override void setWidth(float xs)
	{
		// The highlight is narrower by the text size, which matches the right shift by the same
		// amount applied in the constructor.
		float width = xs - _textSize;
		_textButtonMc.getChildByName("selectBase").width = width;
	}

	protected string _getItemMenuText(ProfileItem profile)
	{
		ProfileItemDataManager itemDataMana = ProfileSystem.m_pItemDataManager;
		string name = itemDataMana.getItemNameFromId(profile.m_category , profile.m_id);
		// Pads the name towards ten characters; for example, a 6-character name gets
		// createSpaceString(4).
		string spc = ZnUtils.createSpaceString(10 - name.Length);
		int num = ProfileSystem.m_profileUser.getItemNum(profile.m_category , profile.m_id);
		string str = ZnUtils.str2zenkaku(string.Concat(name , spc));

		if (_bDispNum == true)
		{
			// The count is printed in a two-wide field followed by 個.
			str = string.Concat(str, ZnUtils.str2zenkaku(Printf.printf("%2d個",num)));
		}

		// The price is shown only when it is positive.
		if (_gold > 0)
		{
			str = string.Concat(str , ZnUtils.str2zenkaku(Printf.printf("%" + _figure + "dG" , _gold)));
		}
		return str;
	}

	public void setFigure(int figure)
	{
		_figure = figure;
		// The label is rebuilt first, so update draws it with the new field width.
		_createText();
		update();
	}
}
