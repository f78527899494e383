/**
 * @file ShopAgeConfirmWindow.cs
 * @brief ショップ：年齢確認ウィンドウ
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/**
 * @brief ショップ：年齢確認ウィンドウ
 */
public class ShopAgeConfirmWindow : WindowYesNoWindow {
	/// <summary>
	/// Two replacement rules, each pairing a keyword pattern with a callback that supplies its
	/// text.
	/// </summary>
	protected ArrayList _A_REPL_INFO = new ArrayList();
	private MovieClip _textMc;
	private int _year;
	private int _month;

	public ShopAgeConfirmWindow(WindowYesNoWindowConfig config) : base(config) {
		// The callbacks read `_year` and `_month` when replacement happens, so the values stored
		// by `open` are the ones used.
		this._A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/year/", "g"), new MessageReplaceInfo.ReplaceCallback(this._cbReplYear)));
		this._A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/month/", "g"), new MessageReplaceInfo.ReplaceCallback(this._cbReplMonth)));

		// `config.m_image` must be a `MovieClip`; the next line reads a child from it.
		this._textMc = config.m_image as MovieClip;
		TextControl.setIdText(this._textMc.getChildByTree("textMc.textDt") as TextField, 1914, false, true);
	}

	public override void release() {
		base.release();

		this._textMc = null;
	}

	/// <summary>
	/// Stores the year and month, builds the text with both keywords replaced, and only then opens
	/// the window.
	/// </summary>
	public void open(int year, int month) {
		this._year = year;
		this._month = month;

		string text = MessageManager.getInstance().getMessage(1917);
		text = MessageUtil.keywordReplace(text, this._A_REPL_INFO);
		TextControl.setText(this._textMc.getChildByTree("agoDecisionMc.textDt"), text, false, true);
		// `_open` is overridden as empty below, so any call the base class makes to it does
		// nothing. Only this direct `base._open` call shows the window.
		base._open();
	}

	protected override void _open() {}

	protected string _cbReplYear() {
		return (ZnUtils.str2zenkaku(Printf.printf("%d", this._year)));
	}

	protected string _cbReplMonth() {
		return (ZnUtils.str2zenkaku(Printf.printf("%d", this._month)));
	}

	public string getNetAgeString() {
		// The month is padded to two digits. For example, month 3 gives the year followed by
		// "-03", while the year is not padded.
		return (this._year +"-"+ Printf.printf("%02d", this._month));
	}
}
