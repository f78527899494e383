/*
 * Selection popup offering six category filters for the information list. Each button's localized
 * label is mapped in _hFilterFunc to a predicate of AScomp.filterFunc shape. After the user picks,
 * getResultFilterFunc looks up _resultLabel and returns its predicate, or null if that label has
 * no entry. The predicates compare InformationData.m_category with the same localized category
 * texts, so a match needs the category string to equal that message text exactly.
 */
using pumpkin.display;
using pumpkin.events;
using System.Collections;
using System.Collections.Generic;

//========================================
//	クラス
//========================================
public class InformationListFilter : WindowSelectSingleWindowBase
{
	protected Hashtable _hFilterFunc;


	//========================================
	//	関数
	//========================================
	public InformationListFilter( DisplayObjectContainer parent,  ArrayList aSort ) {
		// Must exist before the _createButton calls below, which fill it.
		this._hFilterFunc = new Hashtable();
		MessageManager mgr = MessageManager.getInstance();
		List<WindowSelectButtonBase> alabelFunc = new List<WindowSelectButtonBase>();
		alabelFunc.Add( this._createButton( mgr.getMessage(1890), _cbAll ) ) ;
		alabelFunc.Add( this._createButton( mgr.getMessage(1891), _cbNews ) ) ;
		alabelFunc.Add( this._createButton( mgr.getMessage(1894), _cbEvent ) ) ;
		alabelFunc.Add( this._createButton( mgr.getMessage(1893), _cbUpdate ) ) ;
		alabelFunc.Add( this._createButton( mgr.getMessage(1895), _cbMaintenance ) ) ;
		alabelFunc.Add( this._createButton( mgr.getMessage(1896), _cbObstacle ) ) ;
		base._changeSymbolName = "NarrowDownWinMc";
		base.construct( parent, mgr.getMessage(1889), aSort, alabelFunc );
	}
	public AScomp.filterFunc getResultFilterFunc()
	{
		if( this._hFilterFunc.ContainsKey( this._resultLabel ) ) {
			AScomp.filterFunc result = this._hFilterFunc[this._resultLabel] as AScomp.filterFunc;
			return result;
		}
		return null;
	}

	protected WindowSelectButtonFilter _createButton( string label, AScomp.filterFunc func ) {
		WindowSelectButtonFilter result = new WindowSelectButtonFilter( label, func, null );
		// Keyed by label text, so two buttons with the same label would keep only the later
		// predicate.
		this._hFilterFunc[ label ] = func;
		return result;
	}

	protected bool _cbAll( object a, int index, ArrayList ary ) {
		return true;
	}

	protected bool _cbUpdate( object a, int index, ArrayList ary ) {
		// An element that is not InformationData makes data null, and reading its property throws
		// NullReferenceException.
		InformationData data = a as InformationData;
		return ( data.m_category == MessageManager.getInstance().getMessage(1893) );
	}

	protected bool _cbEvent( object a, int index, ArrayList ary ) {
		InformationData data = a as InformationData;
		return ( data.m_category == MessageManager.getInstance().getMessage(1894) );
	}

	protected bool _cbMaintenance( object a, int index, ArrayList ary ) {
		InformationData data = a as InformationData;
		return ( data.m_category == MessageManager.getInstance().getMessage(1895) );
	}

	protected bool _cbObstacle( object a, int index, ArrayList ary ) {
		InformationData data = a as InformationData;
		return ( data.m_category == MessageManager.getInstance().getMessage(1896) );
	}

	protected bool _cbNews( object a, int index, ArrayList ary ) {
		InformationData data = a as InformationData;
		// News accepts two categories, messages 1891 and 1892, and 1892 has no button of its own.
		return ( ( data.m_category == MessageManager.getInstance().getMessage(1891) ) || ( data.m_category == MessageManager.getInstance().getMessage(1892) ) );
	}
}
