// ステータス情報.
public class ScoutStatus : pumpkin.display.MovieClip {
    public delegate void DetailOpenCloseCallback( bool bOpen );
    /// <summary>
    /// Created once and reused; later setStatus calls clear it and refill it.
    /// </summary>
    private WindowMenu  _window;        // ステータスをもってるウインドウ.
    private ProfileMonster  _profile;       // 現在のステータス.


    // .ctor.
    public ScoutStatus( ProfileMonster profile, ScoutFutureStatus future, bool bMargin ) {
        // _window is still null here, so setStatus creates it.
        setStatus( profile, future, bMargin );
    }


    // release処理.
    public void release() {
        _profile = null;
        // After this, _window is null, and every method except control reads it without a check.
        _window.release();
        _window = null;
    }

    // コントロール.
    public void control() {

        if ( _window != null ) {
            _window.control();
        }
    }

    // ステータスの更新.
    public void setStatus( ProfileMonster profile, ScoutFutureStatus future, bool bMargin ) {
        _profile = profile;

        // Winodwの作成処理.
        if ( _window != null ) {
            // On reuse, the window keeps the style chosen when it was created, so a different
            // bMargin changes only the items.
            _window.clearWindowItem();
        } else {
            // ステータスウインドウのスタイル.
            WindowStyle    _style = new WindowStyle();
            // The margin pulls the window's top up by 6, and only when the window is first
            // created.
            if ( bMargin ) {
                _style.m_topMargin = -6f;
            }
            _window = new WindowMenu( null, 0, _style );
        }

        // Items are added top to bottom: heading, separator, status title, level row, a spacer of
        // 6, six stat rows, separator, then the skill rows.
        _window.addWindowItem( _getCenteringWindowText(29), false );

        // 仕切り.
        _window.addWindowItem( new global::WindowSeparator(), false );

        // ステータス.
        _window.addWindowItem( new global::WindowScoutStatusTitle((future.level != -1), bMargin ), false );
        // Each row takes a message id, the current value, the future value, bMargin and the cap.
        _window.addWindowItem( new global::WindowScoutStatus(32, _profile.m_level,   future.level,   bMargin, _profile.m_levelMax ), false );

        _window.addWindowItem( new global::WindowItemSpace(6f), false );
        _window.addWindowItem( new global::WindowScoutStatus(33, _profile.m_orgHp,    future.Hp,      bMargin, _profile.m_maxHp ), false );
        _window.addWindowItem( new global::WindowScoutStatus(34, _profile.m_orgMp,    future.Mp,      bMargin, _profile.m_maxMp ), false );
        _window.addWindowItem( new global::WindowScoutStatus(37, _profile.m_orgAtk,   future.Atk,     bMargin, _profile.m_maxAtk ), false );
        _window.addWindowItem( new global::WindowScoutStatus(38, _profile.m_orgDef,   future.Def,     bMargin, _profile.m_maxDef ), false );
        _window.addWindowItem( new global::WindowScoutStatus(39, _profile.m_orgAgl,   future.Agl,     bMargin, _profile.m_maxAgl ), false );
        _window.addWindowItem( new global::WindowScoutStatus(40, _profile.m_orgInt,   future.Int,     bMargin, _profile.m_maxInt ), false );

        _window.addWindowItem( new global::WindowSeparator(), false );

        // スキルのステータス.
        if ( _profile.m_aMonsSkill.Count > 0 ) {
            _window.addWindowItem( _getCenteringWindowText(87), false );
            int  num = 0;
            foreach ( ProfileMonsterSkill monsSkill in profile.m_aMonsSkill ) {
                _window.addWindowItem( new global::WindowScoutSkill( profile, monsSkill, 0, bMargin ), false );
                ++num;
            }
            // Pads the skill list with blank rows up to four; with four or more skills, no rows
            // are added.
            for ( ; num < 4; ++num ) {
                _window.addWindowItem( new WindowScoutSkill(null, null, 0, bMargin), false );
            }
        } else {
            // With no skills, five rows are added and only the middle one gets the profile, so it
            // alone shows the none and empty texts.
            _window.addWindowItem( new WindowScoutSkill(null, null, 0, bMargin), false );
            _window.addWindowItem( new WindowScoutSkill(null, null, 0, bMargin), false );
            _window.addWindowItem( new WindowScoutSkill(profile, null, 0, bMargin), false );
            _window.addWindowItem( new WindowScoutSkill(null, null, 0, bMargin), false );
            _window.addWindowItem( new WindowScoutSkill(null, null, 0, bMargin), false );
        }
    }

    // オープン.
    public void open( pumpkin.display.DisplayObjectContainer parent, float ix, float iy ) {
        // Opening an already open window does nothing; otherwise the window is attached to parent,
        // button pushes are turned off, and it opens at ix, iy.
        if ( !_window.isOpen() ) {
            parent.addChild( _window );
            _window.setButtonPush( false );
            _window.open( ix, iy, 1 );
        }
    }

    // ステータスウインドウを再開.
    public void restart() {
        // Refreshes the window's contents before restarting it.
        _window.update();
        _window.restart( true, false );
    }

    // クローズ.
    public void close() {
        _window.close();
    }

    // ウィンドウが開いてるかどうか.
    public bool isOpen() {
        return _window.isOpen();
    }

    // Windowが開ききったか.
    public bool isEnd() {
        return _window.isEnd();
    }

    // センタリングしてるテキストを作る.
    private WindowText _getCenteringWindowText( int id ) {
        
        // m_adjust is set to 0 on each text made here.
        return new WindowText( MessageManager.getInstance().getMessage( id ),
                                    1f, false, true ){ m_adjust = 0 };
    }

    // 有効・無効の切り替え.
    public void enable( bool bEnable ) {
        if ( bEnable ) {
            _window.enable( true );
        } else {
            _window.enable( false );
        }
    }

    // 詳細ボタンファイル名.
    public static string   detailButtonFileName;
    public static string   detailButtonSymbolName;
}
