/*
 * Shows one row of the monster list. The item is first built on a placeholder clip. When the base
 * class calls _afterLoad, it swaps in the "probListBtn" symbol and fills in the rank label, the
 * name and a 64-pixel species icon. All three touch overrides return false.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class ExpeditionMonsterInfoScrollItem : ScrollViewItemBase {
	public const string SYMBOL_NAME	= "probListBtn";
	
	ExpeditionMonsterInfoData _monsInfo;
	
	MonsterImageIcon _monsIcon;
	
	public ExpeditionMonsterInfoScrollItem( ExpeditionMonsterInfoData mons, MovieClip mcDummy ) {
		_monsInfo	= mons;
		construct( mcDummy );
	}
	
	public override void release() {
		_monsInfo	= null;

		if( _monsIcon != null ) { _monsIcon.release(); }
		_monsIcon = null;		
		
		base.release();
	}
	
	protected override void _afterLoad() {
		
		// _monsIcon is set only at the end of this block, so the symbol swap happens once even if
		// _afterLoad runs again.
		if( _monsIcon == null ) {
			// The placeholder is removed before construct() installs the real clip.
			_baseSpr.removeChild( _mc );
			
			MovieClip mc	= ResourceManager.getInstance().createResource( SYMBOL_NAME, "Expedition/UI_Expedition.swf" );
			construct( mc );

			// ランクラベル更新
			ZnUtils.StopLabel( _mc.getChildByName( "rankMc" ) as MovieClip, AScomp.toString( MonsterCommon.A_LABEL_RANK[ _monsInfo.m_rank ] ) );

			// 名前更新
			string text	= _monsInfo.m_name;
			// The name is converted with str2zenkaku before it is shown, whether it came from the
			// expedition data or from the species profile.
			text	= ZnUtils.str2zenkaku( text );
			TextControl.setText( _mc.getChildByTree( "textMc.textDt" ) as TextField, text, false, true );
			
			// アイコン更新
			_monsIcon	= new MonsterImageIcon( _monsInfo.m_profile.m_speciesId );
			_monsIcon.setIconCenter();
			// The icon is centred and sized to 64 so that it fits in the row's "monsnull" anchor.
			_monsIcon.setIconSize( 64 );
			_monsIcon.setParent( _mc.getChildByName( "monsnull" ) as MovieClip );
		}
	}
	
	protected override bool _touch(){
		return( false );
	}

	protected override bool _longTouch(){
		return( false );
	}
	
	protected override bool _touchDown(){
		return( false );
	}
}
