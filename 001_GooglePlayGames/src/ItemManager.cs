/*
 * Owns the list of live field items and drives them each frame. control shifts the
 * scroll-following items, runs every item, and then runs a pass that gives the last click to the
 * items. That pass also removes items that asked for release, dispatching an item-get event for
 * collected ones. Shadows are drawn even while paused. The class also creates treasure boxes,
 * dropped items and gold coins, and forwards treasure-monster events raised by items.
 */
using UnityEngine;
using System.Collections;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemManager : EventDispatcherEx {
	
	private ArrayList _aItem;
	private int _pauseCount;
	private BattleParam _battleParam;
	
	protected AsPoint _lastClickPos = new AsPoint();
	
	public ItemManager( BattleParam battleParam ) {
		_aItem = new ArrayList();
		_pauseCount = 0;
		_battleParam = battleParam;
	}
	
	protected static int _TREASURE_STEP = AScomp.toInt( 480f * 1.28f );
	
	public BattleParam m_battleParam {
		get {
			return _battleParam;
		}
	}

	public override void release() {
		foreach( ItemBase item in _aItem ) {
			item.release();
		}
		_aItem = null;
	}
	
	public void control( ArrayList aMonster, CreatureCarriage carriage ) {
		// Updates run only when the pause counter is exactly 0; a negative count from extra
		// resumes also stops them.
		if( _pauseCount == 0 ) {
			//スクロール連動する場合に、スクロール量を引く
			_battleParam.m_bgInfo.adjustScrollObject( _aItem );
			
			//普通にコントロール
			foreach( ItemBase item in _aItem ) {
				item.control();
			}
			
			_itemGetCheck( true, aMonster, carriage );
		}
		drawShadow();
	}
	
	protected void _itemGetCheck( bool bClickCheck, ArrayList aMonster, CreatureCarriage carriage ) {
		ArrayList aNewItemList = new ArrayList();
		
		foreach( ItemBase item in _aItem ) {
			//アイテム獲得処理
			if( bClickCheck ) {
				// The sentinel value marks that no click is pending. The first item visited takes
				// the click and resets it, so later items in the same pass see the sentinel.
				if( _lastClickPos.x != -2.1474836e+09f && _lastClickPos.y != -2.1474836e+09f ) {
					item.checkHit( aMonster, carriage, _lastClickPos );
					_lastClickPos.x = -2.1474836e+09f;
					_lastClickPos.y = -2.1474836e+09f;
				}
			}
			
			//解放リクエスト確認
			if( item.m_bRequestRelease ) {
				if( item.m_bGet ) {
					//ItemManagerへの通知
					_getItem( item );
				}
				item.release();
			} else {
				aNewItemList.Add( item );
			}
		}
		
		// Building a new list means the foreach over the old list never removes anything from the
		// list it is walking.
		_aItem = aNewItemList;
	}
	
	public void clearItem() {
		foreach( ItemBase i in _aItem ) {
			i.release();
		}
		AScomp.splice( _aItem );
	}
	
	public void fieldGoldAllGet() {
		foreach( ItemBase item in _aItem ) {	//Goldのみを消す
			ItemGold2 gold = item as ItemGold2;
			if( gold != null ) {
				gold.forceGetGold();
			}
		}
		
		// Runs the removal pass at once, with no click handling, so forced coins raise get events
		// and leave the list now.
		_itemGetCheck( false, null, null );
	}
	
	public void drawShadow() {
		foreach( ItemBase item in _aItem ) {
			item.drawShadow();
		}
	}
	
	public ArrayList getItemList() {
		return _aItem;
	}
	
	public void createFieldTreasureBox( ProfileTreasureBox treasureBox, int scrollLength ) {
		if( treasureBox != null ) {
			int numMons = treasureBox.m_aProfMons.Count;
			int numTbox = treasureBox.m_numTreasure + numMons;

			ArrayList aPosTreasureX = _decideTreasureX( numTbox, scrollLength );
			
			// There may be fewer positions than boxes asked for, so the count is cut to match.
			// Monster flags go first and are then shuffled: 3 positions and 1 monster give true,
			// false, false before the shuffle.
			numTbox = aPosTreasureX.Count;

			ArrayList aHasMons = new ArrayList();
			for( int i=0; i<numTbox; i++ ) {
				aHasMons.Add( i < numMons );
			}
			ZnUtils.shuffleArray( aHasMons );
			
			int numMonsterAdded = 0;
			for( int pos=0; pos<numTbox; pos++ ) {
				float posX = AScomp.toFloat( aPosTreasureX[ pos ] );
				ProfileMonster profMons = null;
				if( (bool)aHasMons[ pos ] ) {
					profMons = treasureBox.m_aProfMons[ numMonsterAdded ] as ProfileMonster;
					numMonsterAdded ++;
				}
				_addItem( new ItemFieldBox( this, new AsPoint( posX, 317f ), profMons, _battleParam.m_depthField ) );
			}
		}
	}

	public void addResumeFieldTreasureBox( AsPoint pos, ProfileMonster profMons ) {
		_addItem( new ItemFieldBox( this, pos, profMons, _battleParam.m_depthField ) );
	}

	public void clearTreasure() {
		for( int i=0; i<_aItem.Count; i++ ) {
			ItemFieldBox item = _aItem[ i ] as ItemFieldBox;
			if( item != null ) {
				item.release();
				// Stepping i back after a removal keeps the next item from being skipped.
				AScomp.splice( _aItem, i, 1 );
				i --;
			}
		}
	}

	/// <summary>
	/// Positions start at x 1024 and advance by _TREASURE_STEP (614) up to an end of 1224 plus 100
	/// to 200. A second position at 1638 lies past any such end, so at most one results. Random
	/// offsets are taken from the spare window, shuffled together with the remainder, and summed.
	/// For example, an end of 1324 leaves a window of 300; an offset of 100 with remainder 200 puts
	/// the box at 1124 or 1224.
	/// </summary>
	protected ArrayList _decideTreasureX( int numTreasure, int scrollLength ) {
		ArrayList aResult = new ArrayList();
		
		//配置のうるさいの発生
		int iTreasureX, iTreasureXNow;
		int iStartX = 1024;
		int iEndX = iStartX + 200 + ZnRandom.globalInstance().getRange16( 100, 200 );
		iTreasureXNow = iStartX;
		for( int i=0; i<numTreasure; i++ ) {
			if( iTreasureXNow > iEndX ) {
				break;
			}
			aResult.Add( iTreasureXNow );
			iTreasureXNow += _TREASURE_STEP;
		}
		numTreasure = aResult.Count;
		if( numTreasure > 0 ) {
			int iTrashWindow = iEndX - AScomp.toInt( aResult[ aResult.Count - 1 ] );
			ArrayList aBuff = new ArrayList();
			for( int i=0; i<numTreasure; i++ ) {
				//アトランダムに飛ばされるオフセット値算出
				iTreasureX = ZnRandom.globalInstance().getRange16( AScomp.toInt( ( AScomp.toFloat( iTrashWindow ) * 0.25f ) ), AScomp.toInt( ( AScomp.toFloat( iTrashWindow ) * 0.5f ) ) );
				iTrashWindow -= iTreasureX;
				aBuff.Add( iTreasureX );
			}
			aBuff.Add( iTrashWindow );
			aBuff = ZnUtils.shuffleArray( aBuff ) as ArrayList;
			
			//アトランダムに飛ばされるオフセット値と等間隔の播を合算
			int iTrash = 0;
			for( int i=0; i<numTreasure; i++ ) {
				iTrash += AScomp.toInt( aBuff[ i ] );
				aResult[ i ] = AScomp.toInt( aResult[ i ] ) + iTrash;
			}
		}
		
		return aResult;
	}

	public void addDropItemMonster( ProfileMonster profMons, AsPoint pos, float size ) {
		if( profMons.m_dropItem == null ) {
			addDropGoldMonster( profMons, pos, size );
		} else {
			_addItem( new ItemDrop( this, profMons.m_uniqId, profMons.m_dropItem.m_spec, pos, _battleParam.m_depthField ) );
		}
	}

	public void addDropGoldMonster( ProfileMonster profMons, AsPoint pos, float size ) {
		int remainG = profMons.m_enemyGold;
		// The first coin waits Calc15FrameRateTo(2) frames; later coins wait a random 0 to 30.
		int waitFrame = ASutil.Calc15FrameRateTo( 2 );
		while( remainG > 0 ) {	//散らばる速度&方向を決める
			// A random direction scaled to a random length up to size; a zero vector leaves the
			// coin at the drop point.
			AsPoint movePos = new AsPoint( UnityEngine.Random.value * 2f - 1, UnityEngine.Random.value * 2f - 1 );
			if( movePos.length != 0 ) {
				movePos.normalize( UnityEngine.Random.value * size );
			}

			// The split is greedy: 125 gold makes one 100 coin, two 10 coins and five 1 coins.
			if( remainG >= 100 ) {
				remainG -= 100;
				_addItem( new ItemGold2( this, movePos.add( pos ), 100, waitFrame, _battleParam.m_depthField ) );
			} else if( remainG >= 10 ) {
				remainG -= 10;
				_addItem( new ItemGold2( this, movePos.add( pos ), 10, waitFrame, _battleParam.m_depthField ) );
			} else if( remainG > 0 ) {
				remainG --;
				_addItem( new ItemGold2( this, movePos.add( pos ), 1, waitFrame, _battleParam.m_depthField ) );
			}

			waitFrame = AScomp.toInt( Mathf.Floor( UnityEngine.Random.value * 30 ) );
		}
	}

	public void setColorTransform( ColorTransform color ) {
		foreach( ItemBase item in _aItem ) {
			item.setColorTransform( color );
		}
	}
	
	public void pause( bool bPause ) {
		if( bPause ) {
			_pauseCount ++;
		} else {
			_pauseCount --;
		}
	}

	/// <summary>
	/// The stored position is used up by the next removal pass in control.
	/// </summary>
	public void mouseUp( AsPoint pos ) {
		_lastClickPos.x = pos.x;
		_lastClickPos.y = pos.y;

		foreach( ItemBase item in _aItem ) {
			item.mouseUp( pos );
		}
	}

	public void LogParamInit() {
		
	}

	/**
	 * アイテムのイベントで、マネージャが処理すべき処理
	 */
	private void _getItem( ItemBase item ) {
		dispatchEvent( new BattleEvent( "BATEVENT_ITEM_GET", item, null ) );
	}
	
	/// <summary>
	/// Items added here also have their treasure-monster events forwarded; addDropItem alone does
	/// not subscribe.
	/// </summary>
	protected void _addItem( ItemBase item ) {
		addDropItem( item );
		item.addEventListener( "BATEVENT_APPEAR_TREASURE_MONSTER", _cbEvents );
	}
	
	public void addDropItem( ItemBase item ) {
		_battleParam.m_depthField.addDepthObject( item );
		_aItem.Add( item );
	}
	
	private void _cbEvents( CEvent cevent ) {
		BattleEvent e = cevent as BattleEvent;
		// Sent again as a new event from the manager, so the manager's own listeners receive it.
		dispatchEvent( new BattleEvent( e.type, e.param, e.paramSub ) );
	}
}
