/*
 * Builds one category row for a team item scroll view from a UI resource and routes touches on it.
 * The constructor stores the category profile, the display parameters and two callbacks. After the
 * resource loads, _afterLoad fills in the title, the icon label and the new and sold-out markers,
 * and it creates an information button only when the category has explanation text. Touches inside
 * that button go to the button and end in the detail callback. Other touches reach the select
 * callback only when one was given.
 */
using pumpkin.display;
using pumpkin.geom;

/** TeamItemScrollViewのカテゴリ行アイテム */
public class TeamCategoryItemScroll : TeamItemScrollViewItemBase {

	protected Parameter _parm;					// カテゴリアイテムのパラメータ
	protected ProfileTeamItemCategory _profCategory;	// カテゴリアイテムプロフィール
	/// <summary>
	/// Stays null until _afterLoad creates it, and stays null for categories with an empty
	/// explanation, which _isHitDetailBtn relies on.
	/// </summary>
	protected ButtonBase _detailBtn;						// 情報ボタン
	private ScrollViewBase.CallbackFunc _cbSelect;			// 選択時のコールバック
	private ScrollViewBase.CallbackFunc _cbDetail;			// 情報選択時のコールバック

	/** コンストラクタ */
	public TeamCategoryItemScroll( ProfileTeamItemCategory profCategory, Parameter parm,
		ScrollViewBase.CallbackFunc cbSelect, ScrollViewBase.CallbackFunc cbDetail ) :
		base( ResourceManager.getInstance().createResource( "teamSkillListCategoryBtnMc", "Team/UI_team.swf" ) ) {
		_profCategory	= profCategory;
		_parm			= parm;
		_cbSelect		= cbSelect;						// アイテムタッチ時のコールバック
		_cbDetail		= cbDetail;						// 情報ボタンのコールバック
	}

	/** カテゴリアイテムのプロフィール取得 */
	public ProfileTeamItemCategory m_profCategory {
		get { return _profCategory; }
	}
	/** 表示名取得 */
	public string m_title {
		get { return _parm.m_title; }
	}

	/** リリース */
	public override void release() {
		// Releases the detail button and drops the profile and both callbacks, so no further
		// callbacks fire from this row.
		base.release();
		if( _detailBtn != null ) {
			_detailBtn.release();
			_detailBtn = null;
		}
		_profCategory	= null;
		_cbSelect		= null;
		_cbDetail		= null;
	}

	/** アイテムがタッチされた時 */
	protected override void _onMouseItem( AsPoint pos ) {
		// A touch inside the detail button takes priority over the row. A touch elsewhere reaches
		// the base handler only when a select callback exists, so rows built with a null select
		// callback ignore row touches.
		if( _isHitDetailBtn( pos ) ) {
			_detailBtn.onButton( pos );
		}
		else if( _cbSelect != null ) {
			base._onMouseItem( pos );
		}
	}

	/** 詳細ボタンの上か */
	private bool _isHitDetailBtn( AsPoint pos ) {
		if( _detailBtn == null ) return false;
		// Bounds are taken in stage coordinates so they can be compared directly with the touch
		// point.
		Rectangle rc = _detailBtn.movie.getBounds( _detailBtn.movie.stage );
		return rc.contains( pos.x, pos.y );
	}

	/** ロード完了後 */
	protected override void _afterLoad() {
		// タイトル
		TextControl.setText( _mc.getChildByTree( "textMc.textDt" ), _parm.m_title );

		// アイコン
		MovieClip iconMc = _mc.getChildByName( "iconMc" ) as MovieClip;
		ZnUtils.StopLabel( iconMc, TeamUtils.getTeamItemLabel( _parm.m_iconType ) );

		// new表示
		MovieClip newMc = _mc.getChildByName( "newMc" ) as MovieClip;
		newMc.visible = _parm.m_bNew;

		// 売切表示
		MovieClip selloutMc = _mc.getChildByName( "selloutMc" ) as MovieClip;
		selloutMc.visible = _parm.m_bSoldOut;

		// 情報ボタン
		MovieClip detailBtnMc = _mc.getChildByName( "detailBtn" ) as MovieClip;
		if( _profCategory.m_explanation.Length > 0 ) {
			// 情報ボタンの生成
			_detailBtn = new ButtonBase( _mc.getChildByName( "detailBtn" ),
				new ZnCallback.ButtonCallback( this._cbClickDetailBtn ), null, null, null );
			TextControl.setIdText( _detailBtn.getMc().getChildByTree( "textMc.textDt" ), 18 );
			_addButton( _detailBtn );
		}
		else {
			// 情報ボタンは消しておく
			detailBtnMc.visible = false;
		}
	}

	/** アイテムをタッチした時 */
	protected override bool _touch() {
		// With no select callback the row never consumes the touch; otherwise it consumes it only
		// when the point hits the row's movie.
		if( _cbSelect == null ) return false;
		AsPoint pos = InputManager.getInstance().getPoint();
		if( AScomp.hitTestPoint( _mc, pos.x, pos.y ) ) {
			_cbSelect( this );
			return true;
		}
		return false;
	}

	/** 情報ボタンが押された */
	protected void _cbClickDetailBtn( ButtonBase btn, AsPoint pos ) {
		if( _cbDetail != null ) {
			_cbDetail( this );
		}
	}

	// タッチ終了用
	public void touchEnd() {
		_touchEnd( this );
	}


	/** カテゴリ行アイテムのパラメータ */
	public class Parameter {

		// パラメータ生成
		public Parameter( string title, int iconType, bool bNew, bool bSoldOut ) {
			m_title			= title;
			m_iconType		= iconType;
			m_bNew			= bNew;
			m_bSoldOut		= bSoldOut;
		}

		public string	m_title			{ get; private set; }		/** タイトル */
		public int		m_iconType		{ get; private set; }		/** バッジ種別 */
		public bool		m_bNew			{ get; private set; }		/** new表示するか */
		public bool		m_bSoldOut		{ get; private set; }		/** 売り切れ表示するか */
	}
}
