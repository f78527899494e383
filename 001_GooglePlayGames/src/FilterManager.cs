/*
 * Keeps a list of filter objects and, on each Control call, collects their results into two lists:
 * all results from visible filters, and the subset whose effect is also marked valid. FilterBase
 * counts calls and disables itself when the count reaches its limit; its Control returns null, and
 * subclasses override it to return a filter object. A filter whose Control returns null is dropped
 * from the list.
 */
using System.Collections;

public class FilterBase
{
	protected int 		_count;
	protected int 		_countMax;
	protected bool 		_bEnable;
    protected object	_filter;
	protected bool		_bEffectValid = true;

	public FilterBase( int count )
	{
		_count = 0;
		_countMax = count;
		_bEnable = true;
		_bEffectValid = true;
	}

	public bool m_bEnable
	{
		get
		{
			return _bEnable;
		}
		set
		{
			_bEnable = value;
		}
	}

	public bool m_bEffectValid
	{
		get
		{
			return _bEffectValid;
		}
	}

	public virtual bool isEnable()
	{
		return _bEnable;
	}

	public virtual bool isVisible()
	{
		return true;
	}

	public virtual void reset(){}

	public virtual object Control()
	{
		_count++;
		// Example: with count 3 the third call sets _bEnable false; with a count of 0 or less the
		// equality is never reached.
		if( _count == _countMax ){
			_bEnable = false;
		}
		return null;
	}

	public virtual void Release(){}
	public virtual void Disable()
	{
		_bEnable = false;
	}

}

public class FilterManager
{
	ArrayList	_aFilterClass;
    ArrayList   _aFilters;
    ArrayList   _aFiltersEffect;

	public FilterManager()
	{
        _aFilters = new ArrayList();
        _aFiltersEffect = new ArrayList();
        _aFilterClass = new ArrayList();
	}

	public void Release()
	{
		Clear();
	}

	public void Clear()
	{
		foreach( FilterBase fb in _aFilterClass )
		{
			fb.Release();
		}
		AScomp.splice( _aFilterClass, 0, -1 );
	}

	public void reset()
	{
		foreach( FilterBase fb in _aFilterClass )
		{
			fb.reset();
		}
	}

	public void Control()
	{
		ArrayList 	aFilters        = new ArrayList();		// リストに表示させる用のフィルタ
		ArrayList	aFiltersEffect	= new ArrayList();		// 実際につけるかどうかの用のフィルタ
		ArrayList 	aNewClass       = new ArrayList();
		foreach( FilterBase fb in _aFilterClass )
		{
			object result = fb.Control();
			if( result != null )
			{
				// A result from a filter that is not visible goes into neither list, but the
				// filter is still kept.
				if( fb.isVisible() ){
					aFilters.Add(result);
					if( fb.m_bEffectValid ){
						aFiltersEffect.Add(result);
					}
				}
				aNewClass.Add(fb);
			}
		}
		// The lists are replaced, not cleared, so a list returned earlier by GetFilters keeps its
		// old contents.
		_aFilters 			= 	aFilters;
		_aFiltersEffect 	= 	aFiltersEffect;
        _aFilterClass       =   aNewClass;

	}

	public ArrayList GetFilters()
	{
		return _aFilters;
	}

	public ArrayList GetEffectFilters()
	{
		return _aFiltersEffect;
	}

	public FilterBase GetFilterClass( string filtername )
	{
		// Matches the runtime type name, the same way DeleteFilter does.
		string name_s = filtername;
		foreach( FilterBase fb in _aFilterClass )
		{
			string name_t = fb.GetType().Name;
			if( name_t == name_s ){
				return fb;
			}
		}
		return null;
	}

	public void AddFilter( FilterBase filterBase )
	{
		_aFilterClass.Add(filterBase);
	}

	// 削除できない問題。実際に削除はせず、動かないようにする。
	public void DeleteFilter( string filtername )
	{
		ArrayList aNewClass	= new ArrayList();
		foreach( FilterBase fb in _aFilterClass )
		{
			string name_t = fb.GetType().Name;
			if( name_t == filtername )
			{
				// Every filter with that type name is disabled and left out of the rebuilt list,
				// not just the first.
				fb.Disable();
			}
			else{
				aNewClass.Add(fb);
			}
		}
        _aFilterClass = aNewClass;
	}

}
