/*
 * Shows a scrollable history list fetched through PresentManager, one row per PresentInfo with its
 * request code, name and formatted date. open() enters _PHASE_RECIEVE, which requests the history
 * and polls for it each frame from control(), builds the rows once ready, then enters _PHASE_MAIN
 * to enable the close button and play the InStayOutClip in-animation. The fetched list is kept
 * between opens by _bRecieve, which only _bResetRecieve clears. The close button sets _PHASE_NONE
 * and plays the out-animation, after which m_bClose turns true.
 */
using System;
using System.Collections;
using pumpkin.text;
using pumpkin.display;
using pumpkin.geom;
public class OtherRequestList : ScrollViewBase
{
    private const int _PHASE_NONE = 0;
    private const int _PHASE_RECIEVE = 1;
    private const int _PHASE_MAIN = 2;
    private AndroidBackKey _backkey;
 
    private int _phase;
    private bool _bRecieve;
    private MovieClip _mc;
    private InStayOutClip _isoMc;
    private PresentManager _presentManager = null;

    private ButtonBase _closeBtn;

    public OtherRequestList( Sprite parent )
    {
        _mc = ResourceManager.getInstance().createResource("otherGiftCodeListMc", OtherScrollMenu.FILE_PATH );
        _isoMc = new InStayOutClip( _mc, false );

        parent.addChild( _mc );

        // The close button starts disabled and is enabled only in phaseMain, once the list is
        // ready.
        _closeBtn = ButtonManager.getInstance().createButton( _mc.getChildByTree( "titleBarMc.backBtn" ) as MovieClip, cbCloseButton, null, null );
        _closeBtn.enable( false );
        
        TextControl.setIdText( _mc.getChildByTree( "titleBarMc.backBtn.textMc.textDt" ), 10, false, true );
        TextControl.setIdText( _mc.getChildByTree( "titleBarMc.titleMc.textDt" ), 1808, false, true );
        _bRecieve  = false;
        // The back key is tied to the close button, so it goes through cbCloseButton.
        _backkey = new AndroidBackKey(this, 0);
        _backkey.addBackKeyButton(_closeBtn);


        // ここでスクロールビュー作成
        this.construct( _mc.getChildByTree( "otherGiftCodeMc.listMc" ) as DisplayObjectContainer, null, null, null, 0 );
    }

    public override void release ()
    {
        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        if( _closeBtn != null )
        {
            ButtonManager.getInstance().delButton( _closeBtn, true );
        }
        _closeBtn = null;

        if( _isoMc != null )
        {
            _isoMc.release ();
        }
        _isoMc = null;

        base.release ();

        if( _mc != null && _mc.parent != null )
        {
            _mc.parent.removeChild( _mc );
        }
        _mc = null;
    }

    public override void control()
    {
        switch( _phase )
        {
            case _PHASE_RECIEVE: controlRecieve(); break;
            case _PHASE_MAIN: controlMain(); break;
        }

        base.control();
    }

    public override void enable( bool bEnable )
    {
        base.enable( bEnable );
        //  項目ボタンも全部切り替え
        for( int i = _aItem.Count, dex = 0; dex < i; ++dex )
        {
            ScrollViewItemBase item = _aItem[ dex ] as ScrollViewItemBase;
            item.enable( bEnable );
        }
    }

    public void open()
    {
        setPhase( _PHASE_RECIEVE );
    }
    
    /// <summary>
    /// True only after the close button has set _PHASE_NONE and the out-animation has ended.
    /// </summary>
    public bool m_bClose { get { return _phase == _PHASE_NONE && _isoMc.m_bEnd; } }

    public void _bResetRecieve() 
    { 
        _bRecieve = false; 
    }

    private void setPhase( int phase )
    {
        if( _phase != phase )
        {
            _phase = phase;
            switch( _phase )
            {
                case _PHASE_RECIEVE: phaseRecieve(); break;
                case _PHASE_MAIN: phaseMain(); break;
            }
        }
    }

    private void phaseRecieve()
    {
        // With history already fetched, the rows built earlier are kept and the view goes straight
        // to _PHASE_MAIN.
        if( _bRecieve ) 
        {
            setPhase( _PHASE_MAIN );
            return;
        }
        // Any earlier PresentManager is released before a new history request.
        if (_presentManager != null)
        {
            _presentManager.release();
            _presentManager = null;
        }
        _presentManager = new PresentManager();
        _presentManager.requestHistory();
    }

    private void controlRecieve()
    {
        // Polls each frame; rows are built only once the history request reports ready.
        if (_presentManager.isReadyRequestHistory()) {
            _bRecieve = true;
            createList();
            setPhase( _PHASE_MAIN );
        }
    }

    private void phaseMain()
    {
        _closeBtn.enable( true );
        _isoMc.startIn();
    }

    private void controlMain()
    {
    }

    /// <summary> アイテム支度 </summary>
    private void createList()
    {
        // reset() clears earlier rows before rebuilding from the history array.
        reset();
        ArrayList presentInfoList = _presentManager.getHistoryArray();
        for( int i = 0; i < presentInfoList.Count; ++ i )
        {
            MovieClip mc = ResourceManager.getInstance().createResource( "otherGiftCodeListBtn", OtherScrollMenu.FILE_PATH );
            ScrollViewItem item = new ScrollViewItem( mc );
            PresentInfo presentInfo = presentInfoList[i] as PresentInfo;
            this._addItem( item );


            int uxTime = presentInfo.m_date;
            AsDate date = new AsDate();
            // m_date is taken as seconds and scaled to milliseconds; the cast to double comes
            // first, since any value above 2,147,483 would overflow int when multiplied by 1000.
            date.setTime( ( double )uxTime * 1000 );
            // The month is printed plus one, so a month value of 0 shows as 01, and fullYear
            // prints in full since %02d sets only a minimum width. The result goes through
            // str2zenkaku before display.
            string time = Printf.printf( "%02d/%02d/%02d %02d:%02d", date.fullYear, date.month + 1, date.date, date.hours, date.minutes );
            time = ZnUtils.str2zenkaku( time );   // 全角化

            TextControl.setText( mc.getChildByTree( "itemCodeMc.textDt" ), presentInfo.m_requestCode, false, true );
            TextControl.setText( mc.getChildByTree( "itemNameMc.textDt" ), presentInfo.m_name, false, true );
            TextControl.setText( mc.getChildByTree( "numMc.textDt" ), time, false, true );


                  
        }
        // The empty-list label shows message 1846 when there is no history and is cleared
        // otherwise.
        TextField empty = _mc.getChildByTree( "otherGiftCodeMc.textMc.textDt" ) as TextField;
        if( presentInfoList.Count == 0 )
        {
            TextControl.setIdText( empty, 1846, false, true ); 
        }
        else
        {
            TextControl.setText( empty, string.Empty, false, true );
        }
    }

    private void cbCloseButton( ButtonBase btn, AsPoint pos )
    {
        // Closing sets _PHASE_NONE, so control() runs no phase step while the out-animation plays.
        setPhase( _PHASE_NONE );
        _closeBtn.enable( false );
        _isoMc.startOut();
    }
}
