/*
 * A Sprite that stacks a fixed number of child sprites as draw layers. Callers add their content
 * to getPriorityMc(layer), and the layers stay in index order.
 */
using UnityEngine;
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


public class PriorityBase : Sprite
{
	//================================================================================
	// メンバ変数
	//================================================================================
	protected ArrayList   _aPrioMc;

	
			
	//================================================================================
	// 初期化・解放
	//================================================================================
	// コンストラクタ
	public PriorityBase( int num ){
		// _create is virtual and runs from this constructor, so a subclass override runs before
		// the subclass's own constructor body.
		_create( num );
		addEventListener( CEvent.REMOVED_FROM_STAGE, _cbRemove );
	}
	
	// 解放
	public virtual void release(){
		if( parent != null ){
			parent.removeChild( this );
		}
	}


	//================================================================================
	// 各種操作
	//================================================================================
	// 指定したプライオリティのスプライトを取得
	public virtual Sprite getPriorityMc( int prio ){
		// prio is used directly as a list index, so a value outside 0 to count-1 makes ArrayList
		// throw.
		return _aPrioMc[ prio ] as Sprite;
	}

	// 指定したプライオリティ以下の子を削除
	public virtual void removeChildinPriority( int prio ) {
		Sprite spr = _aPrioMc[ prio ] as Sprite;
		
		// Empties only the given layer, always taking child 0 because each removal shifts the
		// remaining children down.
		while( spr.numChildren > 0 )
		{
			DisplayObject child = spr.getChildAt( 0 );
			child.parent.removeChild( child );
		}
	}
	

	//================================================================================
	// 内部処理
	//================================================================================
	// 生成
	protected virtual void _create( int num ){
		_aPrioMc = new ArrayList();
		
		// Layers are added in index order and named "prio_" plus their index.
		for( int i=0; i<num; ++i ){
			Sprite spr = new Sprite();
			spr.name = "prio_"+i;
			_aPrioMc.Add( spr );
			addChild( spr );
		}
	}
	
	// マウスチェックオフ・ロジック
	protected virtual void _mouseCheckOff( Sprite spr )
	{
	}
	
	// 削除
	protected virtual void _cbRemove( CEvent cevent ){
		// The listener removes itself the first time the sprite leaves the stage.
		removeEventListener( CEvent.REMOVED_FROM_STAGE, _cbRemove );
	}

}
