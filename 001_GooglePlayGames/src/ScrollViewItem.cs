/*
 * A concrete list item that wraps a movie clip. Its touch, long-touch and touch-down hooks all
 * return false, so it takes no action of its own on any touch.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;



/// <summary>スクロールビューの項目</summary>
public class ScrollViewItem : ScrollViewItemBase {

	/// <summary>コンストラクタ</summary>
	public ScrollViewItem(MovieClip itemMc) : base(itemMc) {
	}

	/// <summary>タッチ</summary>
	/// <returns>true:処理完了/false:処理無し</returns>
	protected override bool _touch() {
		return false;
	}

	/// <summary>長押し</summary>
	/// <returns>true:処理完了/false:処理無し</returns>
	protected override bool _longTouch() {
		return false;
	}

	/// <summary>押し込み中</summary>
	/// <returns>true:処理完了/false:処理無し</returns>
	protected override bool _touchDown() {
		return false;
	}
}
