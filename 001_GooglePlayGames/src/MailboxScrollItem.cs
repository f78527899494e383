/*
 * A scroll list entry for one text. Its height is measured once in the constructor, right after
 * the text is set, and that cached value is reported as its scroll size.
 */
using System.Linq;

using pumpkin.display;
using pumpkin.text;


/**
 *	お知らせリストメニュー アイテム
 */
public class MailboxScrollItem : ScrollViewItem
{
	private float _height;		//リスト要素のサイズ

	//--------------------------------------------------------------------------

	public MailboxScrollItem(MovieClip baseMc, string text)
	:	base(baseMc)
	{
		//サイズを先に計算しておく
		_height = TextControl.setText(_mc.getChildByTree<TextField>("textDt"), string.Join("\n", new string[] { text })).getHeight();
	}

	protected override float _getScrollSize()
	{
		return _height;
	}
}
