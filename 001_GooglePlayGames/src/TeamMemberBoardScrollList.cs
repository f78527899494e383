/*
 * A scroll list of team bulletin-board rows that rebuilds itself from each fetched message list
 * while keeping the reader's place. The constructor measures the user row clip and each label of
 * the system row clip once, so new rows have a height before their clip is built. setListItem
 * reuses rows whose message index is already shown, creates rows for new messages and releases
 * rows that are no longer present. It then sets the scroll position according to the update type.
 * Delete taps from rows are only recorded in m_deleteSelectItem for the owner to read.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;

public class TeamMemberBoardScrollList : ScrollViewBase {
	// リスト帳簿のスクロールリスト（団員用）

    public const int UPDATE_TYPE_REQUEST = 1;
	// リクエストで取ってきたリストの更新
	
    public const int UPDATE_TYPE_MY_MESSAGE = 2;
	// 自分が送信した時のリストの更新

    private const int   _SCROLL_REQUEST_LENGHT = 50;
	// リクエスト要求するためのリストの長さの変え方

	private const float _SCROLL_MARGIN = 20;
	// スクロールしたかどうかの判定用余裕マージン


    private TeamMemberBoardScrollItem	_deleteSelectItem;
	// 削除アイテムの選択アイテム

    private ArrayList	_aMessageList;
	// メッセージリスト

	private float		_dummyUserHeight;
    // ダミーメッセージの高さ
    
	private ArrayList	_aDummySystemHeight ;
	// システムメッセージのダミー高さ配列
	
    private bool		_bRequestOk;
	// リクエストできるかどうか

    private int			_requestType ;
	// リクエストの種類

	private bool		_bBottomList;
	// リストの一番下にいたかどうか

	private bool		_bScroll;
	// スクロールしているかどうか



    public TeamMemberBoardScrollList( DisplayObjectContainer baseMc, int inputLevel ) :
                                                              base( baseMc, null, null, null, inputLevel ) {

        MovieClip movieMc = _baseMc.getChildByName("maskMc") as MovieClip;
        movieMc.setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear) ;

		// ユーザ用ダミー
        MovieClip tempMovie = ResourceManager.getInstance().createResource("BoardPlayerListBtnMc", "Team/UI_bulletinBoard.swf") ;
        _dummyUserHeight = tempMovie.height;

		// システム用ダミー
		tempMovie = ResourceManager.getInstance().createResource("boardSystemMessageMc", "Team/UI_bulletinBoard.swf") ;
		_aDummySystemHeight = new ArrayList() ;
		// Entry i holds the system clip's height at label i+1, so a message of n lines later reads
		// entry n-1; a three-line message uses the height measured at label 3.
		for( int label = 0; label < tempMovie.currentLabels.Length; label ++ ) {
			ZnUtils.StopLabel( tempMovie, label + 1 ) ;
			_aDummySystemHeight.Add( tempMovie.height ) ;
		}


        _requestType = 0;            
        
        // Starts true so that the first request scrolls to the bottom.
        _bBottomList = true ;
		// リストの一番下にいることは事実
    }

	/// <summary>
	/// 削除したいアイテムの選択アイテム
	/// </summary>
	public TeamMemberBoardScrollItem  m_deleteSelectItem {
		get { return _deleteSelectItem ; }
		set { _deleteSelectItem = value ; }
	}


	/// <summary>
	/// リクエストのタイプを取得する
	/// </summary>
	public int m_requestType {
		get { return _requestType ; }
	}

	/// <summary>
	/// リストの一番下かどうか
	/// </summary>
	public bool m_bBottomList {
		set { _bBottomList = value ; }
	}
	
	/// <summary>
	/// スクロールしているかどうか
	/// </summary>
	public bool m_bScroll { get { return _bScroll ; } }


    public override void release() {
        base.release();
        
        _deleteSelectItem = null;
    }


    public override void control() {
        base.control();

        
		// スクロール状態を更新する
		if( _calcTouchScroll.m_scrollSize - _SCROLL_MARGIN > - _calcTouchScroll.m_scrollPos ) {
			
			_bScroll = true;
			// スクロールしている場合は
			
		} else {
			// スクロールしていない場合は
			
			_bScroll = false ;
			
		}
    }


    public override void reset(){
        _deleteSelectItem = null;
		// An empty list makes the next setListItem fall back to a TeamMessageIndex built from null
		// as its reference index.
		_aMessageList = new ArrayList();

        base.reset();
    }

    public bool isRequest() {
        // Reports the flag once and clears it, so each pending request is taken by a single
        // caller.
        if(_bRequestOk) {
            _bRequestOk = false;
            return true;
        } else {
            return false;
        }
    }

    public void updateList() {
    }


	public int m_itemCount {
		get { return _aItem.Count; }
	}
	
	/// <summary>
	/// メッセージリストでリスト化する
	/// </summary>
	/// <param name="messageList">メッセージリスト</param>
	/// <param name="updateType">リストの更新のタイプ</param>
	public void setListItem( ArrayList messageList, int updateType ) {
        // 古いインデックス
		TeamMessageIndex oldIndex ;
		// oldIndex is the index of the first message in the previous list; incoming messages with
		// a lower index add their height to scrollWidth.
		if( _aMessageList != null && _aMessageList.Count > 0 ) {
			oldIndex = ( _aMessageList[ 0 ] as TeamBoardMessage ).m_index ;
		} else {
			oldIndex = new TeamMessageIndex( null ) ;
		}
		
		// スクロールする幅
		float		scrollWidth = 0 ;

		// 更新後のビューの先頭の高さ
		float		newScrollHeight = 0 ;

		// 表示位置
		float		viewPos = 0 ;		// 表示位置

		// 前回表示していたアイテムと同じアイテム
		TeamMemberBoardScrollItem	oldViewEraseItem = null ;
		// 前回表示していたアイテムと同じアイテム

		// 自分が送信して送れているのをサーバの接続でリストで作り直す場合、リストの一番下にまたスクロールされる
		TeamMemberBoardScrollItem	sendMyMessageItem = null ;
		// 自分が送信しているかどうかのアイテム
		
		
		// 新リスト
		ArrayList	newListItem = new ArrayList() ;
		
        // リストの作り直し
        foreach( TeamBoardMessage message in messageList ) {
            

			// 同じアイテムがあるかどうか検索する
			TeamMemberBoardScrollItem		item = _getItem( message.m_index ) ;


			// Reused rows are pulled out of _aItem, so after the loop _aItem holds only rows whose
			// messages have gone. The first reused row lying below y 0 is remembered, together
			// with the height of the rows before it in the new list.
			if( item != null ) {
				// 同じアイテムがあった


				// 古いリストから除外する
				_aItem.Remove( item ) ;
				
				// 同じものがあればそのデータで更新する
				item.updateMessage( message ) ;

				
				// 新しい表示可能な一覧にあるメッセージデータか
				if( oldViewEraseItem == null && item.m_sprite.y > 0 ) {
					// 最初の一致したアイテムを記憶する

					// 一致したアイテムを記憶する
					oldViewEraseItem = item ;
					// 一致したアイテムを記憶する
					
					viewPos = newScrollHeight ;
					// 一致したアイテムの表示位置を記憶する

				}
				// 一致アイテムをはみ出さないか検索する
				
			} else {
				// 同じアイテムがないなら

				float		height = 0 ;		// 高さ
				// New rows get an estimated height. User messages (0 and 2) use the user dummy,
				// system messages (1) use the measured height for their line count, and any other
				// type gets 0. The system lookup requires a line count between 1 and the number of
				// labels.
				if( message.m_systemType == 0 || message.m_systemType == 2 ) {
					// ユーザメッセージ

		            height = _dummyUserHeight;

				} else if( message.m_systemType == 1 ) {
					// システムメッセージ

		            List<string> messages = TeamUtils.checkMessageLine( message.m_message,
								TeamMemberBoardScrollItem.TEXT_LINE_MAX_SYSTEM );
					// For UPDATE_TYPE_MY_MESSAGE, the newly created row with the highest index is
					// kept as sendMyMessageItem.
					height = AScomp.toFloat( _aDummySystemHeight[ messages.Count - 1 ] );

				}
				

				// アイテムを作成する
				item = new TeamMemberBoardScrollItem( message, cbDeleteButton, height );


				// 自分が送信したアイテムを探すなら
				if( updateType == UPDATE_TYPE_MY_MESSAGE ) {

					// 自分が送信したアイテムを探す
					if( sendMyMessageItem == null || sendMyMessageItem != null 
								&& sendMyMessageItem.m_message.m_index < item.m_message.m_index ) {
						// 自分が送信したアイテムがnullかそれまでのものよりもインデックスが新しいなら

						// 新規をセットしておく
						sendMyMessageItem = item ;

					}
				}
				// 自分が送信したアイテムを探すなら
			}

		
			
			// 表示可能な一覧にあるメッセージデータか？
			if( oldIndex > message.m_index ) {
				// 記憶したメッセージインデックスよりも古いなら足しておく

				// スクロール幅に足す
				scrollWidth += item.m_height ;
			}
			

			// 新リストに足しておく
			newListItem.Add( item ) ;


			// 表示している幅に足す
			newScrollHeight += item.m_height + 2 ;
        }
        

		// 削除予備幅を計算する
		scrollWidth -= ( _aItem.Count - 1 ) * 2 ;


		// 予備幅を計算する

		// 同じものは削除しない
		float		eraseHeight = 0 ;		// 削除予備高さ
		// Leftover rows are subtracted from scrollWidth and summed with their 2-unit gaps into
		// eraseHeight, then released. Example: one 100-high older row added and two 50-high rows
		// removed give 100 - 2 - 50 - 50 = -2.
		foreach( TeamMemberBoardScrollItem item in _aItem ) {
			
			scrollWidth -= item.m_height ;
			// スクロール幅から除外する
			
			
			eraseHeight += item.m_height + 2 ;
			// 消す予定の先頭までの高さを足しておく
			

	        item.release();
		}


        // A shallow copy, so that later changes to the caller's list do not alter the stored list.
        // For UPDATE_TYPE_MY_MESSAGE, -(y + (size - y)) reduces to -m_scrollSize, so the view goes
        // to the bottom whether or not a sent row was found. Other types put the remembered row
        // back at its offset, or else shift by scrollWidth, and then clamp at 0.
        _aMessageList = messageList.Clone() as ArrayList;
        // _updateItemList is called before m_scrollSize or row positions are read, and once more
        // at the end to apply the final position.
        _aItem = newListItem;
		// 新しいリストデータのデータをセットする


		// 最終的にスクロール位置を設定する
        if( updateType == UPDATE_TYPE_REQUEST ) {
            // リクエストの場合は
			
			// アイテムリストの表示を更新する
			_updateItemList() ;


			// A reader at the bottom stays at the bottom. Otherwise the view moves by the height
			// erased above it and is clamped at the top. Afterwards the bottom flag stays false
			// until the owner sets m_bBottomList again.
			if( _bBottomList ) {
				// 一番下を見ていた場合
				
				// 常に一番下に
				_calcTouchScroll.m_scrollPos = - _calcTouchScroll.m_scrollSize ;

			} else {
				// 一番下ではない
				
				// 見ていた文字がズレないように下に下げる
				_calcTouchScroll.m_scrollPos += eraseHeight ;

				if( _calcTouchScroll.m_scrollPos > 0 ) {
					_calcTouchScroll.m_scrollPos = 0 ;
				}
			}
			

			// 常に一番下ではない
            _bBottomList = false ;
			
        } else if( updateType == UPDATE_TYPE_MY_MESSAGE ) {
			// 自分が送信したタイミングの場合は
			
			// アイテムリストの表示を更新する
			_updateItemList() ;

			
			// 自分が送信したアイテムが見える位置にスクロールする
			if( sendMyMessageItem != null ) {
				// 自分が送信したアイテムがあるなら

				_calcTouchScroll.m_scrollPos = - ( sendMyMessageItem.m_sprite.y
						 + ( _calcTouchScroll.m_scrollSize - sendMyMessageItem.m_sprite.y ) ) ;

			} else {
				// 自分が送信したことがなかった場合

				_calcTouchScroll.m_scrollPos = - _calcTouchScroll.m_scrollSize ;
			}
			
        } else {
			// それ以外の場合は見ていた位置が合うように更新しておく

			
			// 記憶していたところに同じものが残っている場合はそこにスクロールする
			if( oldViewEraseItem != null ) {
				// 一致したアイテムが残っている場合は

				_calcTouchScroll.m_scrollPos 
					= oldViewEraseItem.m_sprite.y - viewPos ;
				
			} else {
				// 一致したアイテムがない場合は
	        	_calcTouchScroll.m_scrollPos -= scrollWidth;
			}

			
			// スクロールを合わせる
			if( _calcTouchScroll.m_scrollPos > 0 ) {
				// 0以上になったら

				_calcTouchScroll.m_scrollPos = 0 ;
			}

		}

		
		// アイテムリストの表示を更新する
		_updateItemList() ;
		
    }


    private TeamMemberBoardScrollItem _getItem( TeamMessageIndex index ) {
        foreach( TeamMemberBoardScrollItem item in _aItem ) {
            // Linear search that returns the first row whose message index equals index, or null
            // when there is none.
            if( item.m_message.m_index == index ) {
                return item;
            }
        }
        return null;
    }

    
	
	/// <summary>
	/// メッセージを新規追加する
	/// </summary>
	/// <param name="message">メッセージ</param>
	public void addListItem( TeamBoardMessage message ) {

        // Added rows always use the user-row height estimate, whatever the message type.
        TeamMemberBoardScrollItem item = new TeamMemberBoardScrollItem( message, cbDeleteButton, _dummyUserHeight ) ;

        _addItem( item ) ;
    }

    private void cbDeleteButton( TeamMemberBoardScrollItem item ) {
        // Only records the row; deleting it is left to whoever reads m_deleteSelectItem, and both
        // release and reset clear it.
        _deleteSelectItem = item;
    }

}
