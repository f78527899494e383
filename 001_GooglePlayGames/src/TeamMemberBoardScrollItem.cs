/*
 * A scroll-list row for one bulletin-board message that is created cheaply and built into its real
 * movie clip only when it first scrolls into range. The constructor picks a clip label and a line
 * limit from the message's systemType and stores a height estimate supplied by the list. _inRange
 * then calls _updateUserMessage, which creates the clip and fills in the text, leader badge, icon
 * and delete button; for a system message it instead picks a label by line count and takes the
 * real height. After that, updateMessage refreshes a built, attached row in place, and a delete
 * tap hands the row back through DeleteButtonCallBack.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections.Generic;

public class TeamMemberBoardScrollItem : ScrollViewItemBase {
    public delegate void DeleteButtonCallBack( TeamMemberBoardScrollItem item );    
	// 削除ボタンのコールバックデリゲート

    #region 定数

    private const int TEXT_LINE_MAX = 18;
	// テキスト行数の最大値

	public static int TEXT_LINE_MAX_SYSTEM = 30;
	// システムメッセージのテキスト行数の最大値

    #endregion


    #region メンバ変数

    private TeamBoardMessage        _message;	// メッセージ
    private PngImageLoader          _icon;	// アイコン
    private ButtonBase              _deleteBtn;	// 削除ボタン
    private DeleteButtonCallBack    _cbDeleteBtn;	// 削除ボタンのコールバック

	private string					_label;		// ラベル
	private MovieClip				_baseMc;	// 基本MC
    private float                   _height;	// 高さ
	/// <summary>
	/// Icon id that the current _icon was made for; _updateDisplay compares it with the message's
	/// id to skip rebuilding an unchanged icon.
	/// </summary>
	private int						_iconId;	// アイコンID
	/// <summary>
	/// Stays 0 for any systemType other than 0, 1 and 2, because the constructor assigns it only in
	/// those branches.
	/// </summary>
	private int						_lineMax;	// テキスト行数の最大値

    #endregion


    #region プロパティ

    /// <summary>
    /// 高さ
    /// </summary>
    public float m_height { get { return _height; } }

	/// <summary>
	/// メッセージ
	/// </summary>
	public TeamBoardMessage m_message { get { return _message; } }

    #endregion


    #region 基本関数

    /// <summary>
    /// dummyHeight is the list's estimate, used for scroll layout until the real clip exists. The
    /// placeholder MovieClip given to construct keeps the row measurable before _updateUserMessage
    /// swaps in the real clip. The label defaults to the other-player clip. It becomes the
    /// own-player clip when the sender's inquiry id equals the local user's, and the system clip
    /// for systemType 1.
    /// </summary>
    public TeamMemberBoardScrollItem( TeamBoardMessage msg, DeleteButtonCallBack cbDeleteBtn, float dummyHeight ) {

        _message = msg;
        _cbDeleteBtn = cbDeleteBtn ;
        
        _label = "BoardOthersListBtnMc" ;
		if( _message.m_systemType == 0 || _message.m_systemType == 2 ) {
			
			_lineMax = TEXT_LINE_MAX ;
			// UIデータ（ユーザメッセージ）や一覧メッセージの場合で…

			if( _message.m_inquiryId == ProfileSystem.getInstance().m_inquiryId ) {
				// 自分のメッセージなら自分のUIデータにする

				_label = "BoardPlayerListBtnMc" ;
			}
		} else if( _message.m_systemType == 1 ) {
			// システムメッセージの場合は

			_lineMax = TEXT_LINE_MAX_SYSTEM ;
			// テキスト行数の最大値

			_label = "boardSystemMessageMc" ;
		}

		
		// A null here is what makes the first _inRange build the real clip.
		_baseMc = null ;
		// 基本MCをNULLに

        _height = dummyHeight;

        //スプライトを作る
        construct( new MovieClip() );

    }


    /// <summary>
    /// 開放
    /// </summary>
    public override void release() {

		base.release() ;

        if( _icon != null ) {
            _icon.release();
        }
        _icon = null;

    }


    /// <summary>
    /// 可動状態にする
    /// </summary>
    public override void enable(bool bEnable) {

        // Null until setUserMessage has run, so rows not yet built, and system rows, only pass the
        // state on to the base.
        if( _deleteBtn != null ) {
            _deleteBtn.enable(bEnable);
        }

        base.enable(bEnable);

    }
    protected void _updateUserMessage() {

		// The clip is built only once; later entries into range just refresh through
		// _updateDisplay.
		if( _baseMc == null ) {
			_mc.graphics.clear();
			m_sprite.removeAllChildren();

			_baseMc = ResourceManager.getInstance().createResource( _label, "Team/UI_bulletinBoard.swf" ) ;
			
			
			if( _message.m_systemType == 0 || _message.m_systemType == 2 ) {
				// UIデータ（ユーザメッセージ）か一覧メッセージの場合は

		        _baseMc = ResourceManager.getInstance().createResource( _label, "Team/UI_bulletinBoard.swf" ) ;
				// UIデータを作る
			}

            //スプライトを作る
			construct( _baseMc );

			
			if( _message.m_systemType == 0 || _message.m_systemType == 2 ) {
				// UIデータ（ユーザメッセージ）か一覧メッセージの場合は

				// メッセージデータをセットする
                setUserMessage();


				// アイコンを作る
                CharacterIconBase charabase = CharacterIconTable.GetCharacterIcon( _message.m_iconId );
				// キャラクターアイコンを取得する

				if( charabase != null ) {
                	// キャラクター画像を表示する

					_createIcon();
                    // キャラクター画像を表示可能にし、今の画像を解放する

        			if( _mc.getChildByTree("noImageMc") != null) {
        				_mc.getChildByTree("noImageMc").visible = false;
        			}
				}
				
			}
                        
			else if( _message.m_systemType == 1 ) {
				// システムメッセージの場合は
				
				// 行数を計算する
	            List<string> messages = TeamUtils.checkMessageLine( _message.m_message, _lineMax );

				// The system clip holds one label per line count, so a three-line message stops at
				// "line3". _height is then replaced by the measured clip height, so the list
				// layout follows the real size.
				ZnUtils.StopLabel( _baseMc, "line" + messages.Count ) ;


				// メッセージを表示する
                setSystemMessage();

                _height = _baseMc.height;

			}
		} else {
			_updateDisplay(_message);
		}

    }

	
    protected override void _inRange() {

		base._inRange() ;

		// Because building happens here, rows that never come into range never load a clip or an
		// icon.
		_updateUserMessage();

    }


    protected override void _outOfRange() {

		base._outOfRange() ;

    }


    protected override float _getScrollSize() {
        // The list lays rows out by this value, which stays the constructor's estimate until a
        // system row measures its clip.
        return _height;
    }

	public void updateMessage(TeamBoardMessage msg) {

        _updateDisplay(msg);

    }

    /// <summary>
    /// Always stores msg, but redraws only when the clip exists and the sprite has a parent;
    /// otherwise the stored message is drawn once the row enters range. Only systemType 0 or 2 rows
    /// are refreshed, so system text is not redrawn here.
    /// </summary>
    public void _updateDisplay( TeamBoardMessage msg ) {
        _message = msg;

		if( _baseMc != null && m_sprite.parent != null ) {
			// 基本MCがNULLでない && 表示状態のとき

			if( msg.m_systemType == 0 || msg.m_systemType == 2 ) {
				// UIデータ

				// 入団席次を設定する
	            _setUserExecutiveLevel( msg.m_inquiryId );

				
				// テキストを取得する
				if( msg.m_bDelete ) {
	            	// Only the deleted case rewrites the body on this path; a body that is not
	            	// deleted keeps the text drawn by setUserMessage.
	            	TextControl.setIdText( _mc.getChildByTree("textMc.textDt"), 2332 ) ;
				}

				
				// キャラクター画像のメッセージを更新する
        		if(msg.m_iconId == -1) {
 					// アイコンIDが無効な場合は

					if(_icon != null) {
						// キャラクター画像があれば解放する
						_icon.release();
						_icon = null ;
					}

					if(_mc.getChildByTree("noImageMc") != null) {
						// キャラクター画像無しにするMCが存在すれば

						_mc.getChildByTree("noImageMc").visible = true;
						// キャラクター画像無しの表示にする
					}
				} else {
		            // IDが一致していない場合は

 					if(_iconId != msg.m_iconId) {
	                	// 画像を表示する

						_createIcon() ;
					}
				}

				
				// 時間を表示する
            	TextControl.setText( _mc.getChildByTree("timeMc.textDt"), TeamUtils.createSendDateText( _message.m_time ) ) ;


				
				// 削除ボタンの表示状態、操作状態を更新する
                _updateDeleteButton() ;

			}
		}

    }
	
	

	
	/// <summary>
	/// 入団席次を設定する
	/// </summary>
	/// <param name="inquiryId">問合せID</param>
	private void _setUserExecutiveLevel(uint inquiryId) {

        ProfileTeamInfo teamInfo = ProfileSystem.m_profileUser.m_team;
		// 団体情報を取得する
		
		
        if( inquiryId == teamInfo.m_leaderInquiryId ) {
			// リーダーの問合せIDと等しい場合は

        	TextControl.setIdText( _mc.getChildByTree("leaderSymbolMc.leaderMc.textDt"), 2136, false );
			// リーダーの役割をテキストにセットする
			
            // 念のためラベル変更
		    ZnUtils.StopLabel( _mc.getChildByTree("leaderSymbolMc"), "leader" );
			// 表示するMCラベルを設定する

		} else if( teamInfo.m_aSubLeaderInquiryId.IndexOf( inquiryId ) >= 0 ) {
			// リーダーの問合せID以外で、一致する問合せIDがあれば

        	TextControl.setIdText( _mc.getChildByTree("leaderSymbolMc.subLeaderMc.textDt"), 2135, false );
			// サブリーダーの役割をテキストにセットする
			
            // 念のためラベル変更
		    ZnUtils.StopLabel( _mc.getChildByTree("leaderSymbolMc"), "sub" );
			// 表示するMCラベルを設定する

		}
		
	}
		


	
	/// <summary>
	/// メッセージを表示する
	/// </summary>
	private void setUserMessage() {

		// テキストを表示する
		if( ! _message.m_bDelete ) {
        	// The body is limited through TeamUtils.checkTextLength with TEXT_LINE_MAX; for user
        	// rows this equals _lineMax. This method also creates the delete button and registers
        	// it with _addButton, so it must run before _updateDeleteButton.
        	TextControl.setText( _mc.getChildByTree("textMc.textDt"), TeamUtils.checkTextLength( _message.m_message, TEXT_LINE_MAX, 2 ) ) ;

		} else {
            TextControl.setIdText( _mc.getChildByTree("textMc.textDt"), 2332 ) ;

		}


		// 名前を表示する
       	TextControl.setText( _mc.getChildByTree("nameMc.nameMc.textDt"), _message.m_name ) ;

		// 入団席次を設定する
        _setUserExecutiveLevel( _message.m_inquiryId ) ;
		
		
		// 送信時間を表示する
       	TextControl.setText( _mc.getChildByTree("timeMc.textDt"), TeamUtils.createSendDateText( _message.m_time ) ) ;
		

       	// 削除ボタン作成
        _deleteBtn = new ButtonBase(_mc.getChildByTree("deleteBtn"), cbDeleteButton, null, null, null );
		

		// 削除ボタンの表示状態、操作状態を更新する
		_updateDeleteButton() ;



       	// ボタン設定
        _addButton(_deleteBtn);

    }

	
	/// <summary>
	/// 削除ボタンの表示状態、操作状態を更新する
	/// </summary>
	private void _updateDeleteButton() {

    	// The button starts hidden and disabled each time, so it stays off for deleted messages
    	// and for viewers without authority.
    	_deleteBtn.enable( false );
    	
    	_deleteBtn.visible( false ) ;
		// ボタン初期化
    	
    	
		if( ! _message.m_bDelete ) {
			// 削除されてないならば

			int level = ProfileSystem.m_profileUser.m_team.getLeaderAuthInBBS(
						ProfileSystem.getInstance().m_inquiryId ) ;
			// 問合せIDから掲示板の権限を取得する

			bool bDeleteAuth =
				( level == _message.m_kind
				&& _message.m_inquiryId == ProfileSystem.getInstance().m_inquiryId )
				|| level > _message.m_kind ;
			// 削除権限がある

			// 削除ボタンを有効にするかどうか
			if( bDeleteAuth == true ) {
				// Deletion is allowed when the viewer's board level equals the message's kind and
				// the viewer sent it, or when the level is higher than the kind. Example: level 2
				// may delete any kind 1 message, level 1 may delete a kind 1 message only if it is
				// their own, and a lower level never may.
				_deleteBtn.enable( true );
				_deleteBtn.visible( true );
			}
		}

	}
	
	/// <summary>
	/// キャラクターアイコンを表示する
	/// </summary>
	private void _createIcon() {
		
		// 既にアイコンが存在している場合は
		if(_icon != null) {
			_icon.release();
			_icon = null ;
		}
		
        // An iconId of -1 leaves the row without an icon, which _updateDisplay pairs with the
        // noImageMc placeholder.
        if(_message == null 
			|| (_message != null && _message.m_iconId == -1)) {
            return;
        }
		
        CharacterIconBase charabase = null;

		// With system switch 5 on, every row shows the local user's own character icon instead of
		// the sender's.
		if( ProfileSystem.getInstance().isSystemSwitch(5) ) {
			// スイッチが入っている場合(ユーザーアイコン)
			charabase = CharacterIconTable.GetCharacterIcon( ProfileSystem.m_profileUser.m_characterIconId );
		} else {
			// スイッチが入っていない場合(対象アイコン)
        	charabase = CharacterIconTable.GetCharacterIcon( _message.m_iconId );
		}
        // アイコンIDからキャラクターアイコンを取得する

        if(charabase != null) {
            // The message's id is recorded even when switch 5 picked the user's icon, so change
            // detection follows the message. When no CharacterIconBase is found, _icon stays null
            // and _iconId unchanged, so a later _updateDisplay tries again.
            _iconId = _message.m_iconId ;
			// アイコンIDを覚えておく
			
            _icon = new PngImageLoader( CharacterIconTable.m_characterBigIconPath + charabase.m_fileName );
			// アイコンの参照データを設定する
			// png画像データを追加する

            DisplayObjectContainer name = _mc.getChildByName("monsNull") as DisplayObjectContainer;
            // Requires the clip to have a child named monsNull that is a DisplayObjectContainer;
            // otherwise name is null here.
            name.addChild(_icon);
			// モンスター表示する場所のMCに追加する
			
			
        }
    }
	


	/// <summary>
	/// システムメッセージを表示する
	/// </summary>
	private void setSystemMessage() {
		
		// 改行を文字列にし直す
		string mess = string.Empty ;		// 文字列
		// Every line, the last one included, gets a trailing newline; for example, lines "a" and
		// "b" become "a\nb\n".
		List<string> messages = TeamUtils.checkMessageLine( _message.m_message, _lineMax ) ;
        for (int i = 0; i < messages.Count; i++) {
			mess += messages[i] + "\n" ;
        }
        
		// 内容を表示する
        TextControl.setText( _mc.getChildByTree("textMc.textDt"), mess ) ;
		
	}
	
	
	
	
    private void cbDeleteButton( ButtonBase btn, AsPoint pos ) {
        // Disabling first stops a second tap from reporting the same row twice before the owner
        // reacts.
        btn.enable( false );
        _cbDeleteBtn( this ) ;
    }

    #endregion


    #region ボタン系

    protected override void _onMouseItem( AsPoint pos ) {
        // Remembers the pressed button so that _offMouseItem can release it later.
        ButtonBase button = _getHitButton( pos );
        if( button != null ) {
            button.onButton( pos );
            _onButton = button;
            _bOnBUtton = true;
        }
    }
    protected override void _offMouseItem() {
        if( _onButton != null ) {
            _onButton.offButton( null );
        }
        _onButton = null;
        _bOnBUtton = false;
    }

    protected override Rectangle _getRect() {
        // The row's rectangle is the base sprite's bounds at the given priority, with _height
        // added to its height.
        Rectangle rect = AScomp.getRect( _baseSpr, ProcessMain.getInstance().getPriority(1) );
        rect.height += _height;
        return rect;
    }

    protected override bool _touch() {
        // Taps, long presses and touch-downs on the row itself are all reported as unhandled; only
        // the button hits in _onMouseItem act on input.
        return false;
    }
    protected override bool _longTouch() {
        return false;

    }
    protected override bool _touchDown() {
        return false;
    }

    #endregion

}
