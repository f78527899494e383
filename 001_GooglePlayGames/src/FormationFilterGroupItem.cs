/*
 * A non-interactive scroll row that shows a filter group's headings. The constructor picks the
 * clip label: one text line, or two lines holding the skill and resist headings. Every touch,
 * mouse, button and range override does nothing or returns false or null, so the row never reacts
 * to input. Only its rect and its scroll size take part in layout.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class FormationFilterGroupItem : ScrollViewItem {

	protected float _height;
	
	public FormationFilterGroupItem(MovieClip itemMc, string skillTitle, string resistTitle, bool bSingleFilter) : base(itemMc) {
		if (bSingleFilter) {
            ZnUtils.StopLabel(_mc, "text1");
			// Shows the resist heading when the skill heading is empty.
			TextControl.setText(_mc.getChildByTree("filteringText1Mc.textDt"), (skillTitle != string.Empty) ? skillTitle : resistTitle);
		} else {
			ZnUtils.StopLabel(_mc, "text2");
			TextControl.setText(_mc.getChildByTree("filteringText1Mc.textDt"), skillTitle);
			TextControl.setText(_mc.getChildByTree("filteringText2Mc.textDt"), resistTitle);
		}
	}

	// settingされた後に呼ばれます
	protected override void _afterLoad() {
	}

	/// <summary>
	/// リストのタッチコールバックを設定する
	/// このアイテムでは一切動作しない
	/// </summary>
	/// <param name="cbStart"></param>
	/// <param name="cbLongTouch"></param>
	/// <param name="cbTouchDown"></param>
	/// <param name="cbEnd"></param>
	public override void setTouchCallback(ScrollViewBase.CallbackFunc cbStart, ScrollViewBase.CallbackFunc cbLongTouch, ScrollViewBase.CallbackFunc cbTouchDown, ScrollViewBase.CallbackFunc cbEnd) {
	}

	/// <summary>
	/// 制御ループ
	/// このアイテムでは動作しない
	/// </summary>
	public override void control() {
	}
	
	protected override void _outOfRange() {
	}
	
	protected override void _inRange() {
	}

	public override void enable(bool bEnable) {
	}

	public override bool touch(AsPoint pos) {
		return false;
	}
	
	public override void touchStart() {
	}

	public override bool longTouch(AsPoint pos) {
		return false;
	}
	
	public override bool touchDown(AsPoint pos) {
		return false;
	}
	
	public override void onMouse(AsPoint pos) {
	}

	public override void offMouse() {
	}

	protected override void _onMouseItem(AsPoint pos) {
	}

	protected override void _offMouseItem() {
	}
	
	public override bool isTouch(AsPoint pos) {
		return false;
	}
	
	protected override bool _checkTouch(AsPoint pos) {
		return false;
	}

	protected override void _touchStart(ScrollViewItemBase item) {
	}

	protected override void _longTouchStart(ScrollViewItemBase item) {
	}

	protected override void _touchDownStart(ScrollViewItemBase item) {
	}
	
	protected override void _touchEnd(ScrollViewItemBase item) {
	}

	protected override Rectangle _getRect() {
		// Bounds are measured from the base sprite against ProcessMain's priority-1 layer.
		return AScomp.getRect(_baseSpr, ProcessMain.getInstance().getPriority(1));
	}
	
	protected override float _getScrollSize() {
		// The row's scroll size is the clip's height.
		return _mc.height;
	}

	protected override void _addButton(ButtonBase button) {
	}
	
	protected override void _delButton(ButtonBase button) {
	}
	
	protected override ButtonBase _getHitButton(AsPoint pos) {
		return null;
	}
	protected override bool _checkHitButton(AsPoint pos) {
		return false;
	}

	protected override void _buttonEnable(bool bEnable) {
	}
}
