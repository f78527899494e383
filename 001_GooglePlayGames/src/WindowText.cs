/*
 * Shows text as a window item. _createTextMc builds the TextWindow clip once and reuses it on
 * later calls. It scales the font from the clip's original size, sets the text and measures the
 * item size. It then aligns the text through setWidth. SetText runs the same steps again with new
 * text.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;

// 文字のみの表示用
public class WindowText : WindowItem
{
	public const int CENTER = 0; // 中寄せ
	public const int LEFT = 1; // 左寄せ
	public const int RIGHT = 2; // 右寄せ
	
	private MovieClip _textFieldMc;
	private TextControl _textControl;
	private float _scale;
	private bool _bOrgSize;
	private bool _bRubi;
	private float _width;
	private float _textSize;
	private int _adjust;
	
	// コンストラクタ
	public WindowText(string text,float scale = 1,bool bOrgSize = false,bool bRubi = true)
	{
		_scale = scale;
		_bOrgSize = bOrgSize;
		_bRubi = bRubi;
		// Left aligned by default. A change to m_adjust takes effect on the next setWidth.
		_adjust = LEFT;
		_createTextMc(text);
	}

	public int m_adjust
	{
		get { return _adjust; }
		set { _adjust = value; }
	}

	public TextField m_textField
	{
		get { return _textFieldMc.getChildByName("TextMc") as TextField; }
	}
	
	private void _createTextMc(string text)
	{
		// フォント変換
		ArrayList aText = AScomp.split(text,"\n");
		MovieClip mc;
		if(_textFieldMc == null)
		{
			mc = ResourceManager.getInstance().createResource("TextWindow","UserInterface/UI_Window.swf");
			// The original font size is captured only once, so repeated SetText calls scale from
			// it instead of compounding.
			_textSize = (mc.getChildByName("TextMc") as TextField).textFormat.size;
		}
		else
			mc = _textFieldMc;
			
		TextFormat tf = (mc.getChildByName("TextMc") as TextField).textFormat;
		// For example, a size of 20 with scale 1.25 gives 25, and scale 0.9 gives 18.
		tf.size = UnityEngine.Mathf.Ceil(AScomp.toFloat(_textSize) * _scale);
		(mc.getChildByName("TextMc") as TextField).textFormat = tf;
		
		// テキスト設定
		_textControl = new TextControl(mc.getChildByName("TextMc"), _bRubi, -1, null);
		// The size is updated only when setText succeeds. Otherwise the previous size stays.
		if(_textControl.setText(text))
		{
			_size.x = _textControl.getWidth();
			// With bOrgSize, the height is the line height times the line count, for example (20 +
			// 4) * 3 = 72. Otherwise the measured height is used.
			_size.y = tf.size + tf.leading;
			if(_bOrgSize)
				_size.y = _size.y * aText.Count;
			else
				_size.y = _textControl.getHeight();
			
			// The field width and the row width come from the measured text.
			mc.getChildByName("TextMc").width = _size.x;
			mc.getChildByName("TextMc").height = _size.y;
		}
		_textFieldMc = mc;
		addChild(_textFieldMc);
		// _width is 0 on the first call, so the alignment is right only once the owner calls
		// setWidth. Later SetText calls reuse the last width.
		setWidth(_width);
	}

	override public void release()
	{
		if(_textFieldMc.parent != null)
			_textFieldMc.parent.removeChild(_textFieldMc);
	}
	
	override public bool isExit()
	{
		// Plain text never finishes or exits on its own.
		return false;	
	}

	override public void enable(bool bEnable)
	{
		if(bEnable)
			_textFieldMc.alpha = 1f;
		else
			_textFieldMc.alpha = 0.5f;
		base.enable(bEnable);
	}
	
	public void SetText(string message)
	{
		_createTextMc(message);
	}
	
	public override void setWidth(float width)
	{
		base.setWidth(width);
		// 文字中央適応
		switch(_adjust)
		{
		case CENTER:
			// For example, a row width of 300 and a text width of 120 give x = 90.
			_textFieldMc.x = (width - this.getOrgSize().x) / 2;
			break;
		case LEFT:
			_textFieldMc.x = 0;
			break;
		case RIGHT:
			_textFieldMc.x = width - this.getOrgSize().x; 
			break;
		}
		_width = width;
	}
	
	// 大きさ
	public override AsPoint getOrgSize()
	{
		AsPoint pt = _size.clone();
		// The width is measured from the current text, and the height is the stored one.
		pt.x = _textControl.getWidth();
		return pt;
	}
}
