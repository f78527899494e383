/*
 * Shows a species' PNG icon inside its own sprite. The image is loaded only when the sprite is
 * given a parent, and released when it is detached. Size, centering and horizontal flip requests
 * are stored so they can be applied again when the loader reports completion through _cbLoaded.
 */
using UnityEngine;

public class MonsterImageIcon
{
	protected int _speciesId;
	protected PngImageLoader _loader;
	protected bool _bLoaded;
	protected pumpkin.display.Sprite _spr;
	
	protected bool _bCenter = false;
	protected int _iconSize = 0;
	private bool _bFlipX = false;
	
	public MonsterImageIcon( int speciesId )
	{
		_bLoaded = false;
		_speciesId = speciesId;
		_spr = new pumpkin.display.Sprite();
	}
	
	public bool m_bLoaded{
		get{ return _bLoaded; }
	}
	
	public virtual bool m_bFlipX{
		get
		{
			return _bFlipX;
		}
		set
		{
			_bFlipX = value;
			
			_updateFlipX();
		}
	}
	
	/// <summary>
	/// Replays the stored size, centering and flip, so they take effect whether they were set
	/// before or after the load finished.
	/// </summary>
	protected void _cbLoaded( PngImageLoader loader )
	{
		this._loader = loader;
		this._bLoaded = true;
		_loader = loader;
		
		if( _iconSize > 0 )
		{
			setIconSize( _iconSize );
		}
		if( _bCenter )
		{
			setIconCenter();
		}
		
		_updateFlipX();
	}
	
	
	public void release()
	{
		// 画像開放.
		_releaseImage();
		
		if( _spr.parent != null )
		{
			_spr.parent.removeChild( _spr );
			_spr = null;
		}
	}
	
	public void setParent( pumpkin.display.DisplayObjectContainer parent, int idx = -1 )
	{
		if( parent == null )
		{
			if( _spr.parent != null ) { _spr.parent.removeChild( _spr ); }
			// Detaching drops the loader, so a later attach loads the image again.
			_releaseImage();
		}else
		{
			// Loads at most once while attached, since _loadImage skips when a loader exists. An
			// idx of -1 appends the sprite.
			_loadImage();
			
			if( idx != -1 )
			{
				parent.addChildAt( _spr, idx );
			}else
			{
				parent.addChild( _spr );
			}
		}
	}
	
	protected virtual void _loadImage()
	{
		if( _loader == null )
		{
			ProfileMonsterSpecies profMonsSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _speciesId );
			// The path is monsterIcon/ followed by the species image name from the species data.
			_loader = new PngImageLoader( "monsterIcon/"+profMonsSpecies.m_imageName, _cbLoaded);
			_spr.addChild( _loader );
		}
	}
	
	protected virtual void _releaseImage()
	{
		if( _loader != null )
		{
			_loader.release();
			_loader = null;
		}
	}
	
	public void setMask( pumpkin.display.DisplayObject mask )
	{
		_spr.setMask( mask );
	}
	
	public void setPosition( float ix, float iy )
	{
		_spr.x = ix;
		_spr.y = iy;
	}
	
    public float m_x {
        get { return _spr.x; }
        set { _spr.x = value; }
    }

    public float m_y {
        get { return _spr.y; }
        set { _spr.y = value; }
    }

	public pumpkin.geom.Rectangle getRect()
	{
		return AScomp.getRect( _spr, _spr.stage );
	}
	
	public void setIconCenter()
	{
		_bCenter = true;
		
		if( this._loader != null )
		{
			_loader.setIconCenter();
		}
	}
	
	public void setIconSize( int size )
	{
		_iconSize = size;
		
		if( _loader != null )
		{
			_loader.setIconSize( size );

			_updateFlipX();
		}
	}
	
	private void _updateFlipX()
	{
		// Flips only when the wanted direction differs from the sign of scaleX. Negating keeps the
		// magnitude, and a zero scaleX is left unchanged.
		if( _bFlipX != ( _spr.scaleX < 0.0f ) )
		{
			if( _spr.scaleX > 0.0f )
			{
                _spr.scaleX *= -1.0f;
			}else if( _spr.scaleX < 0.0f )
			{
                _spr.scaleX *= -1.0f;
			}
		}
	}
}
