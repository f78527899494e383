/*
 * Variant of the category row that can also show the level of the next effect. It takes an
 * extended parameter carrying a show-next-level flag and the level number. Its sealed _afterLoad
 * repeats the base row setup and, when the flag is set, adds the next-level text and switches the
 * text movie to its noItem label.
 */
using pumpkin.display;


/** TeamItemScrollViewのカテゴリ行アイテム */
public class TeamCategoryListItemScroll : TeamCategoryItemScroll {

	/** コンストラクタ */
	public TeamCategoryListItemScroll( ProfileTeamItemCategory profCategory, TeamCategoryItemParameter parm,
		ScrollViewBase.CallbackFunc cbSelect, ScrollViewBase.CallbackFunc cbDetail ) :
		base( profCategory, parm, cbSelect, cbDetail ) {
	}
	/// <summary>
	/// The constructor only accepts a TeamCategoryItemParameter, so this cast returns the object
	/// stored in the base field.
	/// </summary>
	private TeamCategoryItemParameter m_parm {
		get { return _parm as TeamCategoryItemParameter; }
	}

	/** ロード完了後 */
	protected sealed override void _afterLoad() {
		// 以降なし
		if( m_parm.m_bDispNextLevel ) {
			// This is done before the title is set, so the title is written after the text movie
			// has moved to the noItem label.
			ZnUtils.StopLabel( _mc.getChildByName( "textMc" ), "noItem" );
		}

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

		// 次の効果
		if( m_parm.m_bDispNextLevel ) {
			// 次の効果の説明
			MovieClip condMc = _mc.getChildByName( "conditionTextMc" ) as MovieClip;
			// The condition text uses string id 2292, and the level number goes through
			// ZnUtils.int2zen before it is shown.
			TextControl.setIdText( condMc.getChildByName( "textDt" ), 2292 );
	
			// レベルの表示
			TextControl.setText( condMc.getChildByName( "numDt" ), ZnUtils.int2zen( m_parm.m_nextLevel ) );
		}

		// 情報ボタン
		MovieClip detailBtnMc = _mc.getChildByName( "detailBtn" ) as MovieClip;
		// The detail button exists only for a category with a non-empty explanation; otherwise it
		// is hidden and _detailBtn stays null, so touches never go to it.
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


	/** カテゴリ行アイテムのパラメータ */
	public sealed class TeamCategoryItemParameter : Parameter {

		// パラメータ生成
		public TeamCategoryItemParameter( string title, int iconType, bool bNew, bool bSoldOut, bool bDispNextLevel, int nextLevel ) :
			base( title, iconType, bNew, bSoldOut ) {
			// Both values are fixed at construction, because their setters are private.
			m_bDispNextLevel	= bDispNextLevel;
			m_nextLevel			= nextLevel;
		}

		public bool	m_bDispNextLevel	{ get; private set; }	/** 次のレベルの表示をするか */
		public int	m_nextLevel			{ get; private set; }	/** 次のレベル */
	}
}
