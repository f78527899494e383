/*
 * Builds a clickable window button from the "TextButton" clip in UI_Window.swf, with a text label
 * inside it. The whole clip is stretched sideways by a fixed factor. The constructor scales the
 * font, wires the button callbacks, and calls setText, which measures the label into _size for
 * layout. setWidth and getOrgSize resize or report sizes relative to that stretch factor.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;


//中央にテキストが用意されたWindows用の縦長いボタンです
//最小指定幅の制定、スケールの設定などが可能です
public class WindowTextButton : WindowButtonBase
{
	//----------------------------------------
	protected MovieClip _textButtonMc;   //ボタンのMovieClip
	protected TextControl _textControl;  //テキスト操作クラス
	protected float _widthScale;         //幅のスケール

	//----------------------------------------
	//コンストラクタ
	//スケールを指定することでテキストの拡大上限を指定可能
	//forceWidth 最低幅を決定します
	public WindowTextButton(string text, int resultId, float scale = 1f, float forceWidth = 1f)
    : base(resultId)
	{
		// The stretch factor is applied to the whole clip. It also divides into the selectBase
		// background, so the background is not stretched twice.
		_widthScale = forceWidth;
		_textButtonMc = ResourceManager.getInstance().createResource("TextButton", "UserInterface/UI_Window.swf");
		TextField textField = _textButtonMc.getChildByTree("textMc.TextMc") as TextField;
		TextFormat tf = textField.textFormat;
		// The scaled font size is rounded up. For example, size 15 with scale 1.5 gives ceil(22.5)
		// = 23.
		tf.size = Mathf.Ceil(AScomp.toInt(tf.size) * scale);
		textField.textFormat = tf;
		_textControl = new TextControl(textField, true);
		_button = new ButtonBase(_textButtonMc, _cbClick, _cbOn, _cbOff);
		_innerEnable(false);
		_textButtonMc.name = "ButtonBase:" + text;
		addChild(_textButtonMc);
		setText(text);
		// This must run after setText, because _size.y is only computed there. The extra 1 adds
		// padding to the background height.
		_textButtonMc.getChildByName("selectBase").height = _size.y+1f;
		// With _widthScale 2, the clip is drawn twice as wide, and the next line sets selectBase
		// scaleX to 0.5, so its net scale stays 1.
		_textButtonMc.scaleX = _widthScale;
		(_textButtonMc.getChildByName("selectBase")).scaleX = 1f / _widthScale;
		_size.x = _textControl.getWidth()*_widthScale;
	}
	
	public MovieClip m_textButtonMc
	{get{return _textButtonMc;}}
	public TextControl m_textControl
	{get{return _textControl;}}
	public bool m_bSe
	{set{_button.m_bSe = value;}}
	public override void release()
	{
		if(_textButtonMc.parent != null)
		{
			_textButtonMc.parent.removeChild(_textButtonMc);
		}
		base.release();
	}
	
	//テキストの設定
	public void setText(string text)
	{
		_textControl.setText(text);
		TextField textField = _textButtonMc.getChildByTree("textMc.TextMc") as TextField;
		textField.text = string.Empty;
		textField.width = 0f;
		// The layout width includes the stretch factor. For example, text width 80 with
		// _widthScale 1.5 gives 120.
		_size.x = _textControl.getWidth()*_widthScale;
		_size.y = _textControl.getHeight();

		////高さはフォントのサイズから取得の力技だがなぜかうまく行く
		_size.y = (textField.textFormat.size * 1.4f);
	}
	
	//幅を設定する（縦が強制的に長くなるように自動調整されます）
	public override void setWidth(float xs)
	{
		(_textButtonMc.getChildByName("selectBase")).width = xs * (1f / _widthScale);
	}
	
	//通常サイズの取得
	public override AsPoint getOrgSize()
	{
		AsPoint ret = _size.clone();
		// Reports the unscaled text width, unlike _size.x, which includes _widthScale.
		ret.x = _textControl.getWidth();
		return ret;
	}
}
