using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/** 奥行フィールド */
public class DepthField {
	/** 基本Depth値: アイテムパネル */
	public const int DEPTH_PICKUP = 576;
	/** 基本Depth値: エフェクト */
	public const int DEPTH_CHANT = 676;
	/** 基本Depth値: エフェクト */
	public const int DEPTH_EAT = 676;
	
	/** 本体 */
	private Sprite _sprMain = null;
	
	/** 影 */
	private Sprite _sprShadow = null;
	
	/** 疑似奥行 */
	private float _fieldBottom;		/* フィールド奥最大距離. */
	/// <summary>
	/// Top minus bottom, which is negative for a normal rectangle with y pointing down.
	/// </summary>
	private float _fieldRange;		/* フィールド奥距離範囲. */
	
	/** フィールド矩形 */
	private Rectangle _fieldRect;
	
	/** サイズ調整 */
	private float _min;				/* 最小. */
	private float _range;			/* 最小から最大の範囲. */
	
	/** 自動反映表示 */
	private bool _bDispObject;
	
	/**
		基本的に@param mainMc には親Spriteを渡す！
		
		DynamicMatrixFieldでは、@param mainMcがある前提で処理している。
		何となく子を渡すのはエレガントじゃない。
	*/
	
	/** 初期化 */
	public DepthField( Sprite mainMc, Sprite shadowMc ) {
		_sprMain = mainMc;						//親Sprite;
		_sprShadow = shadowMc;
		
		_bDispObject = true;
	}
	
	/** フィールド矩形を返す */
	public Rectangle m_fieldRect { get { return _fieldRect.clone(); } }
	
	/** 開放 */
	public void release() {
		// The sprites are owned elsewhere, so only the references are dropped.
		_sprMain = null;	//実体はここで解放しない.
		_sprShadow = null;	//実体はここで解放しない.
	}

	/** 影取得 */
	public Sprite m_sprShadow { get { return _sprShadow; } }
	
	/**
	 * セットアップ
	 * @param rect Rectangle フィールド範囲
	 * @param min fieldからmaxの値を算出するスケール値
	 * @param max fieldからmaxの値を算出するスケール値
	 */
	public void initialize( Rectangle rect, float min, float max ) {
		// A clone is stored so the caller's rectangle stays separate from later edits to the left
		// and right edges.
		_fieldRect = rect.clone();
		_fieldBottom = rect.bottom;
		_fieldRange = rect.top - rect.bottom;
		
		_min = min;
		_range = max - min;
	}
	
	/**
	 * 指定地点のDepthScaleを算出する
	 * @param depth 奥行き
	 * @return Number スケール値
	 */
	public float calcDepthScale( float depth ) {
		// p is 0 at the bottom of the field and 1 at the top. Example: top 100, bottom 300, min
		// 0.8, max 1.2. At depth 200 the scale is 0.5*0.4+0.8 = 1.0.
		float p = 1 - ( depth - _fieldBottom ) / _fieldRange;
		float result = p * _range + _min;		// 係数を利用して、算出。
		return result;
	}
	
	/**
	 * _fieldRectから座標を計算
	 * on 0-1
	 * @param pos Point 変換地点
	 * @return Point 変換地点
	 */
	public AsPoint calcNormalizePos( AsPoint pos ) {
		AsPoint p = new AsPoint();
		// Gives a 0 to 1 position inside the rectangle. A zero width or height divides by zero.
		p.x = ( pos.x - _fieldRect.left ) / _fieldRect.width;
		p.y = ( pos.y - _fieldRect.top ) / _fieldRect.height;
		p = p.clone();
		return p;
	}
	
	/**
	 * ポジションを制限内で矯正する(左右制限はオプション)
	 * @param pos Point チェック位置データ
	 * @param bWidthLimit 左右の制限をするかどうか
	 * @return Point 修正後　位置データ
	 */
	public AsPoint limitPosition( AsPoint pos, bool bWidthLimit=true ) {
		AsPoint checkPos = pos.clone();

        // The y value is always clamped to the field. The x value is clamped only when bWidthLimit
        // is set.
        if (checkPos.y < _fieldRect.top)
        {
            checkPos.y = _fieldRect.top;
        }
        if (checkPos.y > _fieldRect.bottom)
        {
            checkPos.y = _fieldRect.bottom;
        }

        if (bWidthLimit == true)
        {
            if (checkPos.x < _fieldRect.left)
            {
                checkPos.x = _fieldRect.left;
            }
            if (checkPos.x > _fieldRect.right)
            {
                checkPos.x = _fieldRect.right;
            }
        }
		return checkPos;
	}
	
	/**
	 * DepthObjectインスタンスを奥行にいれる
	 * @param dobj  IDepthObject
	 */
	public void addDepthObject( IDepthObject dobj ) {
		_sprMain.addChild( dobj.getMc() );
	}
	
	/**
	 * フィールド左端場所を修正する
	 * @param leftPos   フィールドの左端
	 */
	public void setLimitScreenLeft( float leftPos, float bgScale ) {
		// 1024を基準に伸び縮み.
		_fieldRect.left = leftPos + 32.0f;
		_fieldRect.right = leftPos + 1024.0f * ( 1.0f / bgScale );
	}
	
	/**
	 * Range機は、IDepthObjectを継承しないフィールドに配置されるため、モンスター召喚や
	 * 投げるアイテムアニメーションのためにDepthが必要になります。
	 * (depthを自分で作れないし、X座標はx0依存なので)
	 */
	public AsPoint calcDefaultRangePosition( AsPoint pos ) {		//元のyとは、別の値を返さなくてはいけない。
		AsPoint result = new AsPoint();
		// Maps y from the range 317 to 512 onto the field from top to bottom, clamped to the
		// field. The x value is shifted by the field's left edge.
		float px = (pos.y - 317.0f) / 195.0f;
		result.y = ZnUtils.limit( AScomp.toInt( ( _fieldRect.bottom - _fieldRect.top ) * px + _fieldRect.top ), AScomp.toInt( _fieldRect.top ), AScomp.toInt( _fieldRect.bottom ) );
		result.x =
            pos.x + _fieldRect.left;
        return (result);
	}
	
	
	/** 表示に合わせて、zソートする */
	public void zSortAndDraw( ArrayList aObject ) {
		// 表示許可になっていなければ、実行しない
		if( _bDispObject == true ) {
			// 奥行きに存在している場合のみ.
			aObject = AScomp.filter( aObject, delegate( object obj, int index, ArrayList arr ) {
				IDepthObject dobj = obj as IDepthObject;
				return ( dobj.getMc().parent == _sprMain );
			} );

			// ソート.
			AScomp.sort( aObject, delegate( object a, object b ) {
				IDepthObject dobjA = a as IDepthObject;
				IDepthObject dobjB = b as IDepthObject;
				// The depth difference is truncated to int, so objects less than 1 apart compare
				// as equal.
				int checkResult = AScomp.toInt( dobjB.getDepth() - dobjA.getDepth() );
				return ( checkResult < 0 );
			} );
			
			// インデックス変更.
			int num = aObject.Count;
			// Calling addChild again moves each child to the top in turn, so the last one in the
			// sorted list is drawn in front.
			for( int i = 0; i < num; i++ ) {
				IDepthObject dobj = aObject[ i ] as IDepthObject;
				_sprMain.addChild( dobj.getMc() );
			}
		}
	}

	/** 自動で表示を反映するかどうか */
	public void dispObject( bool bDisp ) {
		if( bDisp != _bDispObject ) {
			_bDispObject = bDisp;
		}
	}
	
	/** 表示可能か */
	public void dispEnable( bool enable ) {
		_sprMain.visible = enable;
		_sprShadow.visible = enable;
	}
}
