/*
 * Manages one monster on the scouting screen: its icon, the status panel under it, its scout meter
 * and the food items given to it. The constructor only stores data, so setup must run next to
 * create the icon, attach the meter and build the panel's buttons. After that, control is called
 * each frame to advance the icon, meter, effect clip, entrance sequence, horizontal move and
 * smoke. Every item change goes through _getPer, which recomputes the meter value from the
 * starting rate by folding in each held item in order. The result is pushed into ScoutMeter as a
 * difference display and then as the new base. Button presses reach the owner through callbacks
 * that carry the profile's unique id.
 */
using System.Collections;

// スカウトのMonster処理クラス.
public class ScoutMonster {
    /// <summary>
    /// Both callbacks receive m_profile.m_uniqId of the monster whose button was pressed.
    /// </summary>
    public delegate void SelectCallback( int uniqueId );
    public delegate void PropatyCallback( int uniqueId );


    protected ProfileMonster _profile;          // 基本になるプロフ.
    /// <summary>
    /// Starting rate before any item; _getPer always recomputes from it, so held items are never
    /// applied twice.
    /// </summary>
    private float _per;                         // 初期Per.

    // メンバ.
    private MonsterIconProf       _monster;     // 移動などモンスター情報.
    private pumpkin.display.MovieClip _statusMc;    // 下のステータスMC.
    private pumpkin.display.MovieClip _resultMc;  // 上のリザルトMC.
    private bool    _bWindowVisible = false;      // Window開閉フラグ.
    private pumpkin.display.MovieClip _animeMc = null;   // 追加アニメMC.

    // スカウトメーター.
    private ScoutMeter _scoutMeter = null;

    // アイテムリスト.
    private ArrayList _aItemPer = new ArrayList();

    // 食事効果.
    protected int _foodEffectType;
    protected int _foodEffectValue;

    private ScoutFutureStatus _futureStatus = null;     // 予定ステータス.
    private ButtonBase _monsBtn = null;
    private ButtonBase _selectBtn = null;

    // 派手に変形用のボタンが選択された.
    private SelectCallback _cbSelect;

    private ButtonBase _propatyBtn = null;

    // ボタンが選択された.
    private PropatyCallback _cbPropaty;

    // 登場専用処理.
    private const int _APPEAR_PHASE_START = 0;
    private const int _APPEAR_PHASE_SHAKE = 1;
    private const int _APPEAR_PHASE_END = 2;
    /// <summary>
    /// -1 means no entrance is running; startAppear sets START, and _controlAppear moves it through
    /// SHAKE to END, where it stays.
    /// </summary>
    private int _appearPhase = -1;
    protected EffectSmokeProf _effSmoke = null;

    // 出現時のリザルトのSE鳴らしてるやつ.
    private bool _bResultShake = false;

    // 出現時の出たもんすたが止まった.
    private bool _bMonsStay = false;

    // 移動.
    private static float SELECT_HIT_RANGE = 320f;
    /// <summary>
    /// Start point that startMove takes from the panel's current position; only its x is used.
    /// </summary>
    private AsPoint _defPos;
    private AsPoint _movePos;
    private int _moveCount;
    /// <summary>
    /// -1 means no move is running, which isEndMove reports.
    /// </summary>
    private int _moveFrame = -1;


    // .ctor.
    public ScoutMonster(
        ProfileMonster  profile = null, 
        float           per = 0,
        Hashtable       futureStatus = null,
        int             effectType = -1,
        int             effectValue = -1
    ) {
        _profile    = profile;
        _per        = per;
        _futureStatus = new ScoutFutureStatus();
        // The hashtable is passed to the future status as is, including when it is the null
        // default.
        _futureStatus.setNetData( futureStatus );
        _bWindowVisible = false;
        _monsBtn   = null;
        _selectBtn = null;
        _propatyBtn = null;
        _effSmoke = null;

        _aItemPer = new ArrayList();
        _foodEffectType = effectType;
        _foodEffectValue = effectValue;
    }

    // プロバティ.
    public ProfileMonster m_profile {
        get { return  _profile; }
    }

    // Monster.
    public MonsterIconProf m_monster {
        get { return  _monster; }
    }
    // MonsterMc.
    public pumpkin.display.MovieClip m_mc {
        get { return  _monster.getMc(); }
    }

    public string m_nick {
        get { return _profile.m_nick; }
    }

    public pumpkin.display.MovieClip m_statusMc {
        get { return  _statusMc; }
    }

    public ScoutMeter m_scoutMeter {
        get { return _scoutMeter;  }
    }

    // アイテム.
    public ArrayList m_aItem {
        // Returns a shallow copy, so callers can't add or remove held entries, though the item
        // objects are shared.
        get { return _aItemPer.Clone() as ArrayList; }
    }

    public ScoutFutureStatus m_futureStatus {
        get { return _futureStatus; }
    }


    // イメージファイルリストの取得.
    public static ArrayList getRegistFileNameArray() {
		// While tutorial resources are loaded, no smoke files are requested.
		if(ResourceManager.getInstance().m_bTutorialResourceLoad == true) return new ArrayList();
        // スモーク.
        return EffectSmokeProf.getRegistFileNameArray();
    }


    // Release処理.
    public void release() {
        if ( _effSmoke != null ) {
            _effSmoke.release();
            _effSmoke = null;
        }
        if ( _propatyBtn != null ) {
            _propatyBtn.release();
            _propatyBtn = null;
        }
        if ( _monsBtn != null ) {
            _monsBtn.release();
            _monsBtn = null;
        }
        if ( _selectBtn != null ) {
            _selectBtn.release();
            _selectBtn = null;
        }

        if ( _monster != null ) {
            // Unlike the buttons and the smoke, _monster keeps its reference after release.
            _monster.release();
        }
    }


    // Setup.
    public void setup( 
        pumpkin.display.MovieClip  statusMc,
        pumpkin.display.MovieClip  resultMc,
        ScoutMeter  scoutMeter,
        SelectCallback cbSelect,
        PropatyCallback cbPropaty
    ) {
        _statusMc = statusMc;
        _resultMc   = resultMc;
        // The icon is created here, not in the constructor, so m_mc, setMotion, setAlpha, getAlpha
        // and isHit need setup to have run first.
        _monster  = new MonsterIconProf( _profile );
        _monster.setMotion("stay");
        _scoutMeter = scoutMeter;
        _cbSelect = cbSelect;
        _cbPropaty = cbPropaty;

        // ステータスの初期化.
        updateStatus();
    }


    // ステータスの更新.
    public void updateStatus() {

        // With no profile nothing is built and the buttons stay null, so the button methods rely
        // on a profile having been given.
        if ( _profile != null ) {
            pumpkin.display.MovieClip infoMc   = _statusMc.getChildByTree( "miniInfoMc.miniInfoAnimMc" ) as pumpkin.display.MovieClip;
        
            // テキスト.
            TextControl.setText( _statusMc.getChildByTree("LvNameMc.textDt"),      Printf.printf("%sLv%s", m_nick, m_profile.m_dispLevel ), false, true );

            // Rank and sex are 0-based; the +1 turns each into the 1-based frame to stop on.
            ZnUtils.StopLabel( infoMc.getChildByName( "rankMc" ), _profile.m_rank+1 );
            ZnUtils.StopLabel( infoMc.getChildByName( "sexMc" ),  _profile.m_sex+1 );


            // テキスト設定.
            ArrayList  strId = new ArrayList(new int[] { 71, 72, 73, 74 });
            TextControl.setText( infoMc.getChildByTree("statusMc.textMc.textDt"),    MessageManager.getInstance().getMessage( 54 ), false, true );
            TextControl.setText( infoMc.getChildByTree("valueMc.textMc.textDt"),     MessageManager.getInstance().getMessage( (int)strId[_profile.m_profSpecies.m_tacticalForm] ), false, true );
            TextControl.setText( infoMc.getChildByTree("costMc.textMc.textDt"),      _profile.m_cost.ToString(), false, true );


            // 各アイテム表示.
            infoMc.getChildByName( "skillMc" ).visible     = _profile.m_aMonsSkill.Count > 0;
            infoMc.getChildByName( "HiLvIconMc" ).visible  = _profile.m_level > 1;
            infoMc.getChildByName( "newMc" ).visible       = _profile.m_bNew;

            // ボタンの登録.
            _monsBtn = new ButtonBase( _statusMc.getChildByName("monsSelectBtn"), _cbSelectMons );
            // The monster button and the invite button both call _cbSelectMons; the invite button
            // stays hidden until setMonsBtn enables it.
            _selectBtn = new ButtonBase( _statusMc.getChildByName("invitetBtn"), _cbSelectMons );
            _selectBtn.visible( false );

            _propatyBtn = new ButtonBase( _statusMc.getChildByName("monsDetailBtn"), _cbPropatyMons );
            TextControl.setText( _statusMc.getChildByTree("monsDetailBtn.textMc.textDt"), MessageManager.getInstance().getMessage( 18 ), false, true );
            // The detail button starts disabled, unregistered and hidden.
            setPropatyBtn( false, false );
        }
    }

    // ステータスの設定.
    public void setMotion( string label ) {
        _monster.setMotion( label );
    }


    // 頻繁なコントロール.
    public void control() {

        // The null checks let control run before setup, when neither the icon nor the meter exists
        // yet.
        if ( _monster  != null ) {
            _monster.control();
        }
        if ( _scoutMeter != null ) {
            _scoutMeter.control();
        }

        _controlAnime();
        _controlAppear();
        _controlMove();

        if ( _effSmoke != null ) {
            _effSmoke.control();
        }
    }

    // 付加情報の表示非表示.
    public void visibleStatus( bool bVisible, bool bWindowVisible ) {

        // Visible.
        _statusMc.visible = bVisible;

        // Windowの開閉.
        if ( _bWindowVisible != bWindowVisible ) {
            // The in/out animation plays only when the state changes, so repeated calls with the
            // same state don't restart it.
            if ( bWindowVisible ) {
                ZnUtils.playLabel( _statusMc.getChildByName( "miniInfoMc" ), "in" );
            } else {
                ZnUtils.playLabel( _statusMc.getChildByName( "miniInfoMc" ), "out" );
            }
            _bWindowVisible = bWindowVisible;
        }
    }


    // 出現演出.
    public void startAppear( AsPoint defPos ) {
        m_statusMc.x = defPos.x;
        m_statusMc.y = defPos.y;

        // Resets both completion flags, so a repeated entrance waits for both sides again.
        _appearPhase = _APPEAR_PHASE_START;
        _bResultShake = false;
        _bMonsStay = false;
        ZnUtils.playLabel( _statusMc, "in" );
    }

    // 登場終了確認.
    public bool isEndAppear() {
        
        return  _appearPhase == _APPEAR_PHASE_END;
    }


    // 出現演出管理.
    private void _controlAppear() {

        if ( _appearPhase == -1 )   return;

        switch ( _appearPhase ) {
            case _APPEAR_PHASE_START:
            {
                // Advances once the panel's timeline reaches the shake label; with no result clip,
                // the result side counts as done at once.
                if ( AScomp.currentFrameLabel( _statusMc ) == "shake" ) {
                    if ( _resultMc != null ) {
                        ZnUtils.playLabel( _resultMc, "shake" );
                        AsSoundManager.getInstance().playSe( 31, 1f, 2, 0 );
                    } else {
                        _bResultShake = true;
                    }
                    _appearPhase = _APPEAR_PHASE_SHAKE;
                }
            }
            break;

            case _APPEAR_PHASE_SHAKE:
            {
                // リザルトの病院待機.
                if ( !_bResultShake && AScomp.currentFrameLabel( _resultMc ) == "pause" ) {
                    ZnUtils.StopLabel(_resultMc, "end2");
                    _bResultShake = true;
                }

                // 待機開始で登場モーションの停止.
                if ( !_bMonsStay && AScomp.currentFrameLabel( _statusMc ) == "stay" ) {
                        ZnUtils.StopLabel( _statusMc, "stay" );
                        _bMonsStay = true;
                }

                // ２つの完了を待って.
                if ( _bResultShake && _bMonsStay ) {
                    _appearPhase = _APPEAR_PHASE_END;
                }
            }
            break;
        }
    }


    // 移動開始.
    public void startMove( AsPoint pos, int frame ) {
        // Starts a horizontal move from the panel's current x to pos.x over frame frames, which
        // _controlMove counts.
        _movePos    = pos;
        _defPos     = new AsPoint( m_statusMc.x, m_statusMc.y );
        _moveCount  = 0;
        _moveFrame  = frame;
    }


    // 移動終了の確認.
    public bool isEndMove() {
        return _moveFrame == -1;
    }


    // 移動管理.
    private void _controlMove() {

        if (_moveFrame == -1) return;
		// x is interpolated between start and target by the elapsed count; pos.y is never used.
		float x = Interpolate.GetF( 0, _moveFrame, _defPos.x, _movePos.x, 0, _moveCount );
		m_statusMc.x = x;
        
        // The end test comes after positioning. With frame 10 and one frame per call, counts 0 to
        // 11 each place the panel, and the move ends on the call with count 11.
        if ( _moveCount > _moveFrame ) {
            _moveFrame = -1;
            _moveCount = 0;
        }

        _moveCount += ASutil.GetProgressFrame();
    }

    // メーターの表示非表示.
    public void visibleMeter( bool bVisible ) {
        // When showing, the meter first takes the current item total as its base, which hides any
        // leftover difference.
        if ( bVisible ) setBasePer();
        _scoutMeter.visible( bVisible );
    }

    // 名前の表示非表示.
    public void visibleName( bool bVisible ) {
        _statusMc.getChildByName("LvNameMc").visible = bVisible;
    }

    // 透明度.
    public void setAlpha( float alpha ) {
        _statusMc.alpha = alpha;
        _monster.getMc().alpha = alpha;
    }

    public float getAlpha() {
        return _monster.getMc().alpha;
    }



    // スケールの対しないように修正.
    public void notScale( float scale ) {

        // Cancels a parent scale so the panel keeps its size: scale 2 gives 0.5, and a scale of 0
        // divides to infinity.
        float ascale = 1f / scale;
        _statusMc.scaleX = _statusMc.scaleY = ascale;
    }


    // 指定の位置がMonsterと当たっているかどうか.
    public bool isHit( AsPoint pt ) {
        AsPoint globalPos   = _monster.m_globalPos;

        // 範囲に近いか.
        if ( globalPos.x-SELECT_HIT_RANGE/2 < pt.x && globalPos.x+SELECT_HIT_RANGE/2 > pt.x ) {

            // さらにステータス範囲にあっているか.
            return
                _monster.isHitGlobalPos( pt ) ||
                AScomp.hitTestPoint( _statusMc.getChildByName("miniInfoMc"), pt.x, pt.y );
        }

        return false;
    }

    // 演出のアニメセット.
    public void setAnime( pumpkin.display.MovieClip animeMc ) {
        _animeMc = animeMc;
        // The clip joins the panel hidden; _controlAnime then drives the icon from its monsterMc
        // child until the clip reaches end.
        m_statusMc.addChild( _animeMc );
        _animeMc.visible = false;
    }

    // 演出のアニメセット確認.
    public bool isAnime() {
        // True while an effect clip is attached and has not yet reached end.
        return !(_animeMc == null);
    }

    // 登場時にエクスクラメーションを出す.
    public void startExclamation() {
        AsSoundManager.getInstance().playSe( 37, 1f, 2, 0 );
        ZnUtils.playLabel( _statusMc.getChildByName("bikuriMc"), "in" );
    }


    // クリア処理のみ.
    public ArrayList clearUseItem() {

        ArrayList useItem = new ArrayList();
        // Each pass removes one entry through delItem, which also updates the meter, so the loop
        // relies on every delItem call shrinking the list.
        while( _aItemPer.Count > 0 ) {

            useItem.Add( (_aItemPer[0] as ScoutItemMeat).m_profile );
            delItem( (_aItemPer[0] as ScoutItemMeat).m_profile );
        }
        return useItem;
    }

    /// <summary>
    /// Lists the held item profiles in order without removing them, unlike clearUseItem.
    /// </summary>
    public ArrayList getUseItem() {
        ArrayList useItem = new ArrayList();
        foreach ( ScoutItemMeat item in _aItemPer ) {
            useItem.Add( item.m_profile );
        }
        return useItem;
    }

    // アイテムをあげることができるかどうか.
    public bool isAddItem() {
        // Compares the meter-scale total against 999 (99.9); at 998 one more item is still
        // allowed, even if it would pass the cap.
        float newPer = _getPer( _aItemPer );
        return (newPer < 999);
    }


    // 加算処理.
    public void addItem(  ProfileItemMeat item, bool bScriptAdd ) {
        _aItemPer.Add( new ScoutItemMeat( item, bScriptAdd ) );

        // 増差分表示.
        _scoutMeter.setPlus( _getPer( _aItemPer ) );
        setBasePer();
    }


    // 削除処理.
    public void delItem(  ProfileItemMeat item ) {

        // Removes only the first held entry whose spec matches.
        _deleteItemPlus( item );
        // If the new total is zero or less, setMinus falls back to the base.
        _scoutMeter.setMinus( _getPer( _aItemPer) );
        setBasePer();
    }


    // アイテムの個数.
    public int getItemNum() {
        return _aItemPer.Count;
    }

    // 基本PERを設定する.
    public void setBasePer() {
        // The meter's base becomes the current total and its target returns to it, which hides any
        // difference display.
        _scoutMeter.m_basePer = _getPer( _aItemPer );
        _scoutMeter.resetPer();
    }

    // Plus表示の更新.
    public void dispPlus( ScoutItemMeat item ) {
        // Previews the total with item added, without changing the held list or the meter's
        // target.
        _scoutMeter.dispPlus( _getPer( _aItemPer, item ) );
    }

    // Minus表示の更新.
    public void dispMinus( ScoutItemMeat item ) {
        // Previews the total with one matching entry removed.
        _scoutMeter.dispMinus( _getPer( _aItemPer, item, true ) );
    }

    // Plus表示の更新.
    public void dispReset() {
        _scoutMeter.dispReset();
    }

    // ボタンの有効無効.
    public void setMonsBtn( bool enable ) {

        if ( enable ) {
            // Both buttons are registered under the monster's unique id, and the invite button's
            // visibility follows enable.
            ButtonManager.getInstance().addButton( _monsBtn, m_profile.m_uniqId );
            ButtonManager.getInstance().addButton( _selectBtn, m_profile.m_uniqId );
        } else {
            ButtonManager.getInstance().delButton( _monsBtn );
            ButtonManager.getInstance().delButton( _selectBtn );
        }

        _selectBtn.visible( enable );
    }

    // ボタンの有効無効.
    public void setPropatyBtn( bool enable, bool bVisible = true ) {

        if ( enable ) {
            ButtonManager.getInstance().addButton( _propatyBtn, m_profile.m_uniqId );
        } else {
            ButtonManager.getInstance().delButton( _propatyBtn );
        }
        
        // Visibility is set apart from enable, so the detail button can stay visible while
        // disabled.
        _propatyBtn.enable( enable );
        _propatyBtn.visible( bVisible );
    }

    // SMOKE発生.
    public void startSmoke() {
        // The smoke is created in the icon's parent, beside the icon.
        _effSmoke = new EffectSmokeProf( m_mc.parent, _monster );
        _effSmoke.start();
    }

    // 音発生終了.
    public bool isEndSmoke() {
        // No smoke counts as finished; a finished smoke is released here, so once this returns
        // true it keeps returning true.
        if ( _effSmoke == null )    return true;

        if ( _effSmoke.m_bEnd ) {
            _effSmoke.release();
            _effSmoke = null;
            return true;
        }

        return false;
    }

//---------------------------------------------------------
// private.
//---------------------------------------------------------
    // debug.
    private void _printItem() {

        string li = string.Empty;
        foreach ( ScoutItemMeat item in _aItemPer ) {

            li = li+item.m_profile.m_id+ " : "+ item.m_profile.m_scoutAv + " / ";
        }

    }


    // 自分が持ってるアイテムから自分を除く
    // （押した瞬間の自分が持つアイテムにする）.
    private void _deleteItemPlus( ProfileItemMeat item ) {
        ArrayList _list = new ArrayList();
        bool  bDel = true;
        // bDel turns false after the first match, so later entries with the same spec are kept;
        // three equal items leave two.
        foreach ( ScoutItemMeat i in _aItemPer ) {
            if ( bDel && item.m_spec.isEqual( i.m_profile.m_spec ) ) {
                bDel = false;
            } else {
                _list.Add( i );
            }
        }

        _aItemPer = _list;
    }

    // 現在の値を取得（計算）.
    private int _getPer( ArrayList aItem, ScoutItemMeat itemAdd = null, bool bMinus = false ) {
        // Always starts from the starting rate and recomputes the whole list, so the result does
        // not depend on earlier calls.
        float per = _per;
        // Works on a copy, so previews never change _aItemPer.
        ArrayList aItemTmp = aItem.Clone() as ArrayList;

        // 上げる場合の次の増減値.
        if ( itemAdd != null ) {
            bool  delFlag = false;
            // For a minus preview, only the first matching entry is dropped, as in
            // _deleteItemPlus.
            if ( bMinus ) {
                aItemTmp = new ArrayList();
                foreach ( ScoutItemMeat item in aItem ) {
                    if ( !delFlag && item.m_profile.m_spec.isEqual( itemAdd.m_profile.m_spec ) ) {
                        delFlag = true;
                    } else {
                        aItemTmp.Add( item );
                    }
                }
            } else {
                aItemTmp.Add( itemAdd );
            }
        }

        // 現在値を計算.
        foreach ( ScoutItemMeat item in aItemTmp ) {
            // Each item folds into the running value using the ratio for the monster's rank and
            // the food effect, so each item sees the value left by those before it.
            per = item.m_profile.addAvg( per, AScomp.toFloat(ScoutFoodRatio.aScoutFoodRatio[m_profile.m_rank]), _foodEffectType, _foodEffectValue );
        }

        // メーター用に、10倍.
        return AScomp.toInt( per * 10 );
    }



    // アニメ管理.
    private void _controlAnime() {

        // アニメが設定されていたら動く.
        if ( _animeMc != null ) {

            MCMonsterIcon    mcMons = _monster.getMc() as MCMonsterIcon;
            // Copies the effect clip's monsterMc y, negated, and its scale onto the icon each
            // frame, so the icon follows the effect.
            mcMons.m_skyHeight = -_animeMc.getChildByName( "monsterMc" ).y;
            mcMons.m_adjustScale = new AsPoint(
                _animeMc.getChildByName( "monsterMc" ).scaleX,
                _animeMc.getChildByName( "monsterMc" ).scaleY
            );

            // 表示が終わったら消す.
            if ( AScomp.currentFrameLabel( _animeMc ) == "end" ) {
                if ( _animeMc.parent != null ) {
                    _animeMc.parent.removeChild( _animeMc );
                }
                _animeMc = null;
            }
        }
    }


    // 移動ボタンが押された.
    private void _cbSelectMons( ButtonBase btn, AsPoint pt ) {
        // Presses are ignored when no callback was given.
        if ( _cbSelect != null ) {
            _cbSelect( m_profile.m_uniqId );
        }
    }

    // Detailボタンが押された.
    private void _cbPropatyMons( ButtonBase btn, AsPoint pt ) {
        if ( _cbPropaty != null ) {
            _cbPropaty( m_profile.m_uniqId );
        }
    }
}
