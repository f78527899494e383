/*
 * Builds an animated carriage from a base clip and part files chosen by the user's profile, and
 * wraps it in a positioned map icon. CarriageBase creates each part file once and takes named
 * child clips out of those files. It shifts and rotates them to fit the base layout and attaches
 * them into named slots of the base's "monster" clip, doing so again after every motion change.
 * Each control call advances a frame counter while walking and not paused, and every registered
 * part is set to a frame worked out from that counter, the speed and the wheel circumference.
 * CarriageIcon holds one CarriageBase, copies its own position to the display on each control call
 * and moves the carriage's shadow into a separate layer, while CharacterIconBase only stores
 * values read from a hashtable.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;


//----------------------------------------
// 馬車の本体
//----------------------------------------
public class CarriageBase : MovieClip
{
    // アニメの種類
    enum PARTS_NO
    {
        /// <summary>
        /// These values serve as int keys in _aParts; PARTS_EXTRA and PARTS_HORSE are registered
        /// only when the profile has an extra or a horse.
        /// </summary>
        PARTS_WHEEL_F,  // 前タイヤ
        PARTS_WHEEL_B,  // 後タイヤ
        PARTS_ROD_F,    // 前タイヤ接続部
        PARTS_ROD_B,    // 後タイヤ接続部
        PARTS_WALL_F,   // 前壁
        PARTS_WALL_B,   // 後壁
        PARTS_SEAT,     // 座席
        PARTS_PROOF,    // 屋根
        PARTS_EXTRA,    // 荷台

        PARTS_HORSE     // 馬
    };

    /// <summary>
    /// Indexes into the list from getRegistFileNameArray: 0 base, 1 wheel, 2 body, 3 roof, then the
    /// extra and horse files only when present. HORSE is correct only when an extra exists; without
    /// one the horse file sits at index EXTRA, which is why _resetParts and _setParts choose
    /// between the two.
    /// </summary>
    private const int BASE = 0;
    private const int WHEEL = 1;
    private const int CARRIAR = 2;
    private const int PROOF = 3;
    private const int EXTRA = 4;
    private const int HORSE = 5;


    /// <summary>
    /// Root clip made from the base file; the parts, shadows, damage area and icon slot are all
    /// found among its children by name.
    /// </summary>
    private MovieClip _baseMc;          // 空の構成物
    /// <summary>
    /// The "monster" child of _baseMc; _addChild fetches it again before attaching parts.
    /// </summary>
    private MovieClip _carriageMc;      // 馬車
    private CarriageAvater _pAvater;    // アバター
    /// <summary>
    /// Maps a part file name to the clip created from it, so a file named by several slots is
    /// created only once.
    /// </summary>
    private Hashtable _partsObject;     // パーツを登録
    /// <summary>
    /// Maps a PARTS_NO value, as an int, to the clip placed in that slot; _changeWheelFrame steps
    /// every clip held here, not only the wheels.
    /// </summary>
    private Hashtable _aParts;          // ParentContainerに貼る物
    /// <summary>
    /// Wheel circumference set in _setParts from the wheel file's layout; wheel positions wrap at
    /// this value.
    /// </summary>
    private float _wheelSize;
    private float _speed;
    /// <summary>
    /// Counts control calls while walking; _walk resets it to 0.
    /// </summary>
    private int _frame;

    private bool _bWalk;     // true=アニメ中を更新する
    private bool _bPause;    // true=ポーズ中

    protected FilterManager _filterManager;  // フィルター管理クラス

    private bool _bShadow;          // 影フラグ
    protected MovieClip _icon;      // アイコン
    private Sprite _shadow;         // 影マスクのコピー
    private Sprite _cartShadow;     // 馬車の影のコピー


    //----------------------
    // コンストラクタ
    //----------------------
    public CarriageBase()
    {
        // 素材の生成
        _baseMc = (MovieClip)ResourceManager.getInstance().createResource("CarriageMc", ((string)getRegistFileNameArray()[BASE]));
        // CarriageIcon.m_iconScale overwrites this scale whenever it is set.
        _baseMc.scaleX = 0.75F;
        _baseMc.scaleY = 0.75F;
        _shadow = new Sprite();
        _cartShadow = new Sprite();

        // 各パーツのmovieclipを取得
        _carriageMc = _baseMc.getChildByName("monster") as MovieClip;
        // The damage child is hidden but kept as an area for m_damageGlobalRect and
        // m_defenceGlobalPos.
        _baseMc.getChildByName("damage").visible = false;

        // 御者アバターの生成
        _pAvater = new CarriageAvater();

        // 馬車を生成
        _resetParts();
        // _setParts starts with its own _resetParts call and then positions the parts; _addChild
        // must come after it so the slots receive the positioned clips.
        _setParts();
        _addChild();

        // フィルター管理クラス
        _filterManager = new FilterManager();

        // 初期速度
        _speed = ProfileSystem.m_profileUser.m_carriage.getSpeed();

        // フラグ
        _bWalk = true;
        // Because _bWalk is already true, control advances the wheels without a prior
        // setMotion("walk"); pause starts off.
        _bPause = false;
        _bShadow = true;
        _icon = null;
    }



    // ========================================
    // プロパティ
    // ========================================

    // ベースMc
    public MovieClip m_baseMc
    {
        get
        {
            return _baseMc;
        }
    }

    // 移動速度
    public float m_speed
    {
        // Speed multiplies the frame count in _changeWheelFrame. The wheel position is recomputed
        // as _frame × _speed on each call, so changing speed while walking can make the wheels
        // jump.
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
        }
    }

    // ダメージ判定のグローバル座標
    public Rectangle m_damageGlobalRect
    {
        get
        {
            // Bounds of the hidden damage child, given in the stage's coordinate space.
            return _baseMc.getChildByName("damage").getBounds(_baseMc.stage);
        }
    }

    // 防衛判定のグローバル座標
    public AsPoint m_defenceGlobalPos
    {
        get
        {
            // The origin of the damage shape is converted with localToGlobal, so the result is in
            // global coordinates.
            AsPoint pos = new AsPoint(_baseMc.getChildByName("damage").localToGlobal(new AsPoint().v));	// 範囲指定図形のグローバル座標
            return pos;
        }
    }



    // --------------------------------------------------------------
    // 登録ファイル名の取得
    // --------------------------------------------------------------
    // 説　明：表示に必要な全ファイルを取得する
    // --------------------------------------------------------------
    public static ArrayList getRegistFileNameArray()
    {
        // Index positions are read back through the constants BASE to HORSE, so entries must keep
        // this order: base, wheel, body, roof, extra, horse, then avatar files. Example: with no
        // extra but a horse, the list is base, wheel, body, roof, horse, so the horse sits at
        // index 4.
        string _path = "Carriage/";
        ArrayList list = new ArrayList(new string[] { _path + "carriage_base.swf" });
        list.Add(_path + ProfileSystem.m_profileUser.m_carriage.m_wheel.m_swfFile);
        list.Add(_path + ProfileSystem.m_profileUser.m_carriage.m_carriar.m_swfFile);
        list.Add(_path + ProfileSystem.m_profileUser.m_carriage.m_proof.m_swfFile);

        // 荷台
        if (ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1)
        {
            list.Add(_path + ProfileSystem.m_profileUser.m_carriage.m_extra.m_swfFile);
        }

        // 馬
        if (ProfileSystem.m_profileUser.m_carriage.m_horse.m_id != -1)
        {
            list.Add(_path + ProfileSystem.m_profileUser.m_carriage.m_horse.m_swfFile);
        }

        // Avatar files are appended last so they never move the part indexes.
        list.AddRange(CarriageAvater.getRegistFileNameArray());
        return list;
    }

    // --------------------------------------
    // 解放
    // --------------------------------------
    public void release()
    {
        // Parts are detached first, and the icon is removed while _baseMc still exists, since
        // delIcon looks up "iconNull" on it.
        _releaseParts();
        delIcon();

        if (_pAvater != null)
        {
            _pAvater.release();
            _pAvater = null;
        }

        if (_filterManager != null)
        {
            _filterManager.Release();
            _filterManager = null;
        }

        // Each object is taken off its current parent before its reference is cleared; the null
        // checks mean a second release finds nothing left to do here.
        if (_shadow != null)
        {
            if (_shadow.parent != null)
            {
                _shadow.parent.removeChild(_shadow);
            }
        }
        _shadow = null;

        if (_cartShadow != null)
        {
            if (_cartShadow.parent != null)
            {
                _cartShadow.parent.removeChild(_cartShadow);
            }
        }
        _cartShadow = null;

        if (_baseMc != null)
        {
            if (_baseMc.parent != null)
            {
                _baseMc.parent.removeChild(_baseMc);
            }
        }
        _baseMc = null;
        _carriageMc = null;
    }



    // ==========================================
    // Motion
    // ==========================================

    // ----------------------------------------------------
    // モーションの設定
    // ----------------------------------------------------
    // 説　明：各アニメの設定
    // 引　数：label：
    // ----------------------------------------------------
    public void setMotion(string label)
    {
        // A label outside the three cases changes no motion, but _addChild still runs below.
        switch (label)
        {
            case "walk":		// 移動時の処理
                _walk();
                break;

            case "stop":		// 停止の処理
                _stop();
                break;

            case "damage":		// ダメージ受け時の処理
                _damage();
                break;
        }

        // Parts are attached again after every label change, into the "monster" child that
        // _addChild fetches anew.
        _addChild();
    }

    // ----------------------------------------------------
    // アバターのアニメ
    // ----------------------------------------------------
    public void avaterMotion(string label, object param = null)
    {
        // This and the following avatar methods only forward to the CarriageAvater made in the
        // constructor, so they need to run before release, which sets it to null.
        _pAvater.StepMotion(label, param);
    }

    // ----------------------------------------------------
    // アバターのアニメエンド
    // ----------------------------------------------------
    public void avaterEndMotion()
    {
        _pAvater.endMotion();
    }

    // ----------------------------------------------------
    // 終了後にどのラベルに行くかをセットする
    // ----------------------------------------------------
    public void setEndFrameGotoLabel(string label)
    {
        _pAvater.setEndFrameGotoLabel(label);
    }

    // ----------------------------------------------------
    // アバターのモーションが終了したか
    // ----------------------------------------------------
    public bool isAvaterMotionStop()
    {
        return _pAvater.isAvaterMotionStop();
    }

    // ----------------------------------------------------
    // アバターのaddEventHandlerによるアニメーションを無限までせずに戻る
    // ----------------------------------------------------
    public bool m_bAvaterAutoMotionReturn
    {
        set
        {
            _pAvater.m_bAutoMotionReturn = value;
        }
    }

    // ----------------------------------------------------
    // アイテムヌルの座標を取得
    // ----------------------------------------------------
    public AsPoint getItemNullGlobalPos()
    {
        return _pAvater.getItemNullGlobalPos();
    }

    // ----------------------------------------------------
    // 手前のアイテムヌルの座標を取得
    // ----------------------------------------------------
    public AsPoint getArrowGlobalPos()
    {
        return _pAvater.getArrowGlobalPos();
    }

    // ----------------------------------------------------
    // 手前のアイテムヌルのアニメを変更
    // ----------------------------------------------------
    public void changeArrowAnim(string label)
    {
        _pAvater.changeArrowAnim(label);
    }

    // ----------------------------------------------------
    // アバターのエフェクトコンテナゲット
    // ----------------------------------------------------
    public Sprite m_sprEffect
    {
        get
        {
            return _pAvater.m_sprEffect;
        }
    }



    // ----------------------------------------------------
    // モーション：walk
    // ----------------------------------------------------
    protected void _walk()
    {
        _setMotion("walk");
        _pAvater.StepMotion("walk");
        // The counter restarts at 0, so the wheels start again from their first frame on the next
        // control call.
        _frame = 0;
        _bWalk = true;
    }

    // ----------------------------------------------------
    // モーション：stop
    // ----------------------------------------------------
    protected void _stop()
    {
        _setMotion("stop");
        // The wheels are set once to the frame for the current counter; then _bWalk false stops
        // control from moving them further.
        _changeWheelFrame();
        _bWalk = false;
    }

    // ----------------------------------------------------
    // モーション：damage
    // ----------------------------------------------------
    protected void _damage()
    {
        _setMotion("damage");
        _pAvater.StepMotion("damage");
        // Damage also plays the avatar's damage motion; the wheels are frozen in the same way as
        // for stop.
        _changeWheelFrame();
        _bWalk = false;
    }

    // ----------------------------------------------------
    // ポーズの処理
    // ----------------------------------------------------
    // 説　明：ポーズの状態に移行する
    // 引　数：bPouse：false＝通常状態、true＝ポーズ状態
    // ----------------------------------------------------
    public void pause(bool bPause)
    {
        // The "monster" child is paused or resumed, with the avatar's base clip passed in a list
        // to ZnUtils.pauseMc, and the wheels are set to the frame for the unchanged counter. While
        // _bPause is true, control neither counts frames nor runs filters, but the avatar's
        // control still runs.
        ZnUtils.pauseMc(_baseMc.getChildByName("monster") as MovieClip, bPause, new ArrayList { _pAvater.m_pBase });
        _changeWheelFrame();

        _bPause = bPause;
    }

    // ----------------------------------------------------------
    // 着せ替えを行う（変更する箇所が複数あるのでこの関数を作成）
    // ----------------------------------------------------------
    public void changeParts()
    {
        // The profile and file list are read again, so part files changed in the profile are
        // picked up here.
        _resetParts();
        _setParts();
        _addChild();
    }



    // ========================================
    // 制御
    // ========================================

    // --------------------------------------------------
    // 制御
    // --------------------------------------------------
    public void control()
    {
        // Wheel and filter updates need both walking and not paused; the avatar's control runs on
        // every call.
        if (!_bPause && _bWalk)
        {
            _frame++;
            _changeWheelFrame();
            _drawFilter();
        }

        if (_pAvater != null)
        {
            _pAvater.control();
        }
    }

    // ----------------------------------------
    // 文字列のキー値を作成
    // ----------------------------------------
    private string createCacheKeyword(MovieClip shadowMc)
    {
        // The key is the bounds width and height joined by a comma, for example 120 by 40 gives
        // "120,40", so two clips of equal size give the same key. Bounds are measured in the
        // clip's own space.
        Rectangle rect = AScomp.getRect(shadowMc, shadowMc);
        return Printf.printf("{0},{1}", rect.width, rect.height);
    }

    // ----------------------------------------------------------
    // 影の作成
    // ----------------------------------------------------------
    // 説　明：渡されたスプライトに影を作成する
    // 引　数：sprite：影を作成したい範囲
    // ----------------------------------------------------------
    public void drawShadow(Sprite sprite)
    {
        // A null sprite only sets _bShadow back to true, so the next _addChild shows the shadow
        // clips inside the carriage again.
        if (sprite != null)
        {
            // 車体の影をコピーする
            MovieClip shadowA = _carriageMc.getChildByName("shadow_a") as MovieClip;
            // The transform is copied so the moved children keep the placement they had inside
            // shadow_a.
            _shadow.x = shadowA.x;
            _shadow.y = shadowA.y;
            _shadow.scaleX = shadowA.scaleX;
            _shadow.scaleY = shadowA.scaleY;
            if (0 < shadowA.numChildren)
            {
                _shadow.removeAllChildren();
            }

            while (0 < shadowA.numChildren)
            {
                _shadow.addChild(shadowA.getChildAt(0));
            }

            // 車輪の影をコピーする
            MovieClip shadowB = _carriageMc.getChildByName("shadow_b") as MovieClip;
            _cartShadow.x = shadowB.x;
            _cartShadow.y = shadowB.y;
            _cartShadow.scaleX = shadowB.scaleX;
            _cartShadow.scaleY = shadowB.scaleY;
            if (0 < shadowB.numChildren)
            {
                _cartShadow.removeAllChildren();
            }

            while (0 < shadowB.numChildren)
            {
                _cartShadow.addChild(shadowB.getChildAt(0));
            }

            // The target sprite takes the base clip's scale and position so the shadow lines up
            // with the carriage; CarriageIcon._draw then replaces the position.
            sprite.scaleX = _baseMc.scaleX;
            sprite.scaleY = _baseMc.scaleY;
            sprite.addChild(_shadow);
            sprite.addChild(_cartShadow);

            sprite.x = _baseMc.x;
            sprite.y = _baseMc.y;

            // With _bShadow false, the next _addChild hides shadow_a and shadow_b inside the
            // carriage.
            _bShadow = false;
        }
        else
        {
            _bShadow = true;
        }
    }

    // ----------------------------------------------------
    // 車輪アニメの制御
    // ----------------------------------------------------
    // 説　明：アニメーションする
    // ----------------------------------------------------
    private void _changeWheelFrame()
    {
        // This is the distance travelled, _frame × _speed, wrapped at one wheel circumference.
        // Example: circumference 62.8, _frame 30 and _speed 3 give 90, which wraps to about 27.2
        // before AScomp.toInt turns it into an int.
        int frame = AScomp.toInt(_frame * _speed % _wheelSize);

        foreach (MovieClip mc in _aParts.Values)
        {
            _anime(mc, frame);
        }
    }

    // ----------------------------------------------------
    // フィルターの処理
    // ----------------------------------------------------
    protected void _drawFilter()
    {
        // FilterManager.Control is called only from control, so filters advance only while walking
        // and not paused.
        _filterManager.Control();
    }

    // ----------------------------------------------------
    // フィルターの消去
    // ----------------------------------------------------
    public void clearFilter()
    {
        _filterManager.Clear();
    }

    // ----------------------------------------------------
    // フィルターを追加する
    // ----------------------------------------------------
    public void addFilter(FilterBase filterBase)
    {
        _filterManager.AddFilter(filterBase);
    }

    // ----------------------------------------------------
    // フィルターの削除
    // ----------------------------------------------------
    public void deleteFilter(string filterName)
    {
        _filterManager.DeleteFilter(filterName);
    }

    // ----------------------------------------------------
    // フィルターの取得
    // ----------------------------------------------------
    public FilterBase getFilterClass(string filtername)
    {
        return _filterManager.GetFilterClass(filtername);
    }



    // =========================================
    // 内部処理
    // =========================================

    // ----------------------------------------
    // モーションに移行する
    // ----------------------------------------
    private void _setMotion(string label)
    {
        // The label is applied to the whole base clip through ZnUtils.StopLabel.
        ZnUtils.StopLabel(_baseMc, label);
    }

    // ----------------------------------------
    // 車輪のアニメーション
    // ----------------------------------------
    private void _anime(MovieClip mc, int frame)
    {
        // Maps the wheel position onto this clip's own timeline: position divided by the
        // circumference, times totalFrames, wrapped at totalFrames. Example: position 27, 24
        // frames and circumference 62.8 give about 10.3, so about frame 10; the +1 turns this
        // 0-based number into the 1-based frame shown.
        frame = AScomp.toInt(frame * mc.totalFrames / _wheelSize % mc.totalFrames);
        ZnUtils.StopLabel(mc, frame + 1);
    }

    // ------------------------------------------
    // パーツのリセット
    // ------------------------------------------
    private void _resetParts()
    {
        // _aParts is emptied and _partsObject replaced, so every part file is created again from
        // the current profile.
        _releaseParts();
        _partsObject = new Hashtable();
        _aParts = new Hashtable();
        // WHEEL, CARRIAR and PROOF are the wheel, body and roof files, in the order getRegistFileNameArray
        // builds them. BASE is the base file and is not a part.
        _addParts((string)getRegistFileNameArray()[WHEEL]);
        _addParts((string)getRegistFileNameArray()[CARRIAR]);
        _addParts((string)getRegistFileNameArray()[PROOF]);
        if (ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1)
        {
            _addParts((string)getRegistFileNameArray()[EXTRA]);
        }
        if (ProfileSystem.m_profileUser.m_carriage.m_horse.m_id != -1)
        {
            // The horse file's index depends on the extra: it is HORSE (5) with an extra and EXTRA
            // (4) without one.
            _addParts((string)getRegistFileNameArray()[ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1 ? HORSE : EXTRA]);
        }
    }

    // ---------------------------
    // パーツの追加
    // ---------------------------
    private void _addParts(string filename)
    {
        // A file already in the table is not created again, so slots naming the same file share
        // one clip.
        if (!_partsObject.ContainsKey(filename))
        {
            _partsObject[filename] = ResourceManager.getInstance().createResource("PartsMc", filename);
        }
    }

    // ---------------------------------
    // 中から指定パーツを引っ張ってくる
    // ---------------------------------
    private MovieClip _getParts(int id)
    {
        // Looks up the file name at list index id, so the index must match the one used in
        // _resetParts; an absent file yields null through the as cast.
        return _partsObject[AScomp.toString(getRegistFileNameArray()[id])] as MovieClip;
    }

    // -----------------------------------------
    // 親コンテナにはPanetsMcを設置
    // -----------------------------------------
    private void _setParts()
    {
        // The clips are created fresh here, so the offsets and rotations below never add up across
        // calls.
        _resetParts();

        // パーツの取得
        MovieClip wheel_parts = _getParts(WHEEL);
        MovieClip wall_parts = _getParts(CARRIAR);
        MovieClip roof_parts = _getParts(PROOF);

        //位置の計算
        int frontWall_height = AScomp.toInt(_carriageMc.getChildByName("wheel_front").y - _carriageMc.getChildByName("cart_wall_front").y - (wheel_parts.getChildByName("wheel_front").y - wheel_parts.getChildByName("cart_wall_front").y));
        int backWall_height = AScomp.toInt(_carriageMc.getChildByName("wheel_back").y - _carriageMc.getChildByName("cart_wall_back").y - (wheel_parts.getChildByName("wheel_back").y - wheel_parts.getChildByName("cart_wall_back").y));
        int seat_height = AScomp.toInt(_carriageMc.getChildByName("wheel_front").y - _carriageMc.getChildByName("cart_seat").y - (wheel_parts.getChildByName("wheel_front").y - wheel_parts.getChildByName("cart_seat").y));

        // 御者の移動
        _pAvater.m_pBase.y = seat_height;

        // 馬車の移動
        _wheelSize = (wheel_parts.getChildByName("wheel_front").y - wheel_parts.getChildByName("cart_wall_front").y) * 2 * UnityEngine.Mathf.PI;

        // タイヤ
        _addMovieClip((int)PARTS_NO.PARTS_WHEEL_F, wheel_parts.getChildByName("wheel_front") as MovieClip);
        _addMovieClip((int)PARTS_NO.PARTS_WHEEL_B, wheel_parts.getChildByName("wheel_back") as MovieClip);

        // タイヤ接続部
        _addMovieClip((int)PARTS_NO.PARTS_ROD_F, wall_parts.getChildByName("cart_rod_front") as MovieClip);
        _addMovieClip((int)PARTS_NO.PARTS_ROD_B, wall_parts.getChildByName("cart_rod_back") as MovieClip);

        // 側面
        _addMovieClip((int)PARTS_NO.PARTS_WALL_F, wall_parts.getChildByName("cart_wall_front") as MovieClip);
        _addMovieClip((int)PARTS_NO.PARTS_WALL_B, wall_parts.getChildByName("cart_wall_back") as MovieClip);

        // 座席
        _addMovieClip((int)PARTS_NO.PARTS_SEAT, wall_parts.getChildByName("cart_seat") as MovieClip);

        // 屋根
        _addMovieClip((int)PARTS_NO.PARTS_PROOF, roof_parts.getChildByName("cart_roof") as MovieClip);

        // 荷台
        if (ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1)
        {
            // The extra comes from index EXTRA, which exists only when the extra's m_id is not -1.
            MovieClip extra_parts = _getParts(EXTRA);
            _addMovieClip((int)PARTS_NO.PARTS_EXTRA, extra_parts.getChildByName("cart_extra") as MovieClip);
        }

        // 馬
        if (ProfileSystem.m_profileUser.m_carriage.m_horse.m_id != -1)
        {
            // This uses the same index choice as _resetParts.
            MovieClip horse_parts = _getParts(ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1 ? HORSE : EXTRA);
            _addMovieClip((int)PARTS_NO.PARTS_HORSE, horse_parts.getChildByName("cart_horse") as MovieClip);
        }

        // 移動
        MovieClip mc;
        // Offsets are added to the zeroed positions: front rod and wall by frontWall_height, back
        // rod and wall by backWall_height, and seat and roof by seat_height.
        mc = _aParts[(int)PARTS_NO.PARTS_ROD_F] as MovieClip;		// 前タイヤ接続部
        mc.y += frontWall_height;
        mc = _aParts[(int)PARTS_NO.PARTS_WALL_F] as MovieClip;		// 前側面
        mc.y += frontWall_height;
        mc = _aParts[(int)PARTS_NO.PARTS_ROD_B] as MovieClip;		// 後タイヤ接続部
        mc.y += backWall_height;
        mc = _aParts[(int)PARTS_NO.PARTS_WALL_B] as MovieClip;		// 後側面
        mc.y += backWall_height;
        mc = _aParts[(int)PARTS_NO.PARTS_SEAT] as MovieClip;		// 座席部
        mc.y += seat_height;
        mc = _aParts[(int)PARTS_NO.PARTS_PROOF] as MovieClip;		// 屋根
        mc.y += seat_height;

        // 回転
        float rotation = _getDeg(_carriageMc.getChildByName("cart_rod_front_horse").x, _carriageMc.getChildByName("cart_rod_front_horse").y, _carriageMc.getChildByName("cart_rod_front").x, _carriageMc.getChildByName("cart_rod_front").y - frontWall_height) - _getDeg(_carriageMc.getChildByName("cart_rod_front_horse").x, _carriageMc.getChildByName("cart_rod_front_horse").y, _carriageMc.getChildByName("cart_rod_front").x, _carriageMc.getChildByName("cart_rod_front").y);
        (_aParts[(int)PARTS_NO.PARTS_ROD_F] as MovieClip).rotation = -rotation;		// 前タイヤ前側
        (_aParts[(int)PARTS_NO.PARTS_ROD_B] as MovieClip).rotation = -rotation;		// 前タイヤ後側
        (_aParts[(int)PARTS_NO.PARTS_WHEEL_F] as MovieClip).stop();		            // 前車輪
        (_aParts[(int)PARTS_NO.PARTS_WHEEL_B] as MovieClip).stop();		            // 後車輪
    }

    // ----------------------------------------------------
    // 表示リストに描画
    // ----------------------------------------------------
    private void _addChild()
    {
        // Parts go into the named slot clips; extra and horse, which have no slot, go straight
        // onto the carriage clip. shadow_a and shadow_b visibility then follows _bShadow, and the
        // avatar goes into chr_player.
        if (_aParts != null)
        {
            // 配置し直す
            _carriageMc = _baseMc.getChildByName("monster") as MovieClip;

            // タイヤ
            (_carriageMc.getChildByName("wheel_front") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_WHEEL_F] as DisplayObject);
            (_carriageMc.getChildByName("wheel_back") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_WHEEL_B] as DisplayObject);

            // タイヤ接続部
            (_carriageMc.getChildByName("cart_rod_front") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_ROD_F] as DisplayObject);
            (_carriageMc.getChildByName("cart_rod_back") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_ROD_B] as DisplayObject);

            // 側面
            (_carriageMc.getChildByName("cart_wall_front") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_WALL_F] as DisplayObject);
            (_carriageMc.getChildByName("cart_wall_back") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_WALL_B] as DisplayObject);

            // 座席
            (_carriageMc.getChildByName("cart_seat") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_SEAT] as DisplayObject);

            // 屋根
            (_carriageMc.getChildByName("cart_roof") as DisplayObjectContainer).addChild(_aParts[(int)PARTS_NO.PARTS_PROOF] as DisplayObject);

            // 荷台
            if (ProfileSystem.m_profileUser.m_carriage.m_extra.m_id != -1)
            {
                // Added directly to the carriage clip after the slotted parts.
                _carriageMc.addChild(_aParts[(int)PARTS_NO.PARTS_EXTRA] as DisplayObject);
            }

            // 馬
            if (ProfileSystem.m_profileUser.m_carriage.m_horse.m_id != -1)
            {
                _carriageMc.addChild(_aParts[(int)PARTS_NO.PARTS_HORSE] as DisplayObject);
            }

            // 馬車の影
            _carriageMc.getChildByName("shadow_b").visible = _carriageMc.getChildByName("shadow_a").visible = _bShadow;

            // アバター
            (_carriageMc.getChildByName("chr_player") as DisplayObjectContainer).addChild(_pAvater.m_pBase);
        }
    }

    // ----------------------------------------------------
    // MovieClipを登録する
    // ----------------------------------------------------
    private void _addMovieClip(int type, MovieClip mc)
    {
        // A type already registered is overwritten; position is zeroed so the clip sits at its
        // slot's origin before any offset.
        _aParts[type] = mc;
        mc.x = 0;
        mc.y = 0;
    }

    // ----------------------------------------------------
    // ２次元で回転を求める
    // ----------------------------------------------------
    private float _getDeg(float sx, float sy, float ox, float oy)
    {
        // Returns, in degrees, the Atan2 angle of the vector from (ox, oy) to (sx, sy). _setParts
        // subtracts the angle to the rod point from the angle to the same point with y reduced by
        // frontWall_height, and sets both rods to the negation. Example: horse point (0, 0), rod
        // (100, 0), height 10 gives about 174.3 minus 180, so the rods are rotated by about 5.7.
        // The wheels are then stopped so only _changeWheelFrame moves them.
        float rdx = sx - ox;
        float rdy = sy - oy;
        float rad = UnityEngine.Mathf.Atan2(rdy, rdx);
        if (rad > 0 && rdy < 0)
        {
            rad -= UnityEngine.Mathf.PI;
        }
        else if (rad < 0 && rdy > 0)
        {
            rad += UnityEngine.Mathf.PI;
        }

        return rad * 180 / UnityEngine.Mathf.PI;
    }

    // ----------------------------------------
    // パーツの解放
    // ----------------------------------------
    private void _releaseParts()
    {
        // Clips are taken off their slots and the table emptied; _partsObject is left for
        // _resetParts to replace.
        if (_aParts != null)
        {
            foreach (MovieClip mc in _aParts.Values)
            {
                if (mc.parent != null)
                {
                    mc.parent.removeChild(mc);
                }
            }
            _aParts = new Hashtable();
        }
    }

    // ------------------------------
    // アイコンを表示する
    // ------------------------------
    public void dispIcon(MovieClip icon)
    {
        // Any previous icon is removed first, so iconNull holds at most one icon set through these
        // methods.
        delIcon();
        (_baseMc.getChildByName("iconNull") as DisplayObjectContainer).addChild(icon);
        _icon = icon;
    }

    // -----------------------------
    // アイコンを削除する
    // -----------------------------
    public void delIcon()
    {
        // Does nothing when no icon is set; otherwise the icon is removed from iconNull, which
        // needs _baseMc to still exist.
        if (_icon != null)
        {
            (_baseMc.getChildByName("iconNull") as DisplayObjectContainer).removeChild(_icon);
            _icon = null;
        }
    }
};

//----------------------------------------
// 馬車
//----------------------------------------
public class CarriageIcon : EventDispatcherEx, IDepthObject
{
    /// <summary>
    /// Its clip is shown by default; changeIcon can take it out of _baseMc and show a special icon
    /// clip instead.
    /// </summary>
    CarriageBase _carriageBase;         // 台座
    protected EffectManager _effectManager;
            
    /// <summary>
    /// Map position; copied to _baseMc on each control call and returned as the depth.
    /// </summary>
    protected AsPoint _pos;                  // 表示位置
    protected MovieClip _baseMc;             // 表示（AreaObject自体の表示オブジェクト）
    /// <summary>
    /// Set through m_shadowLayer; while it is null, the shadow sprite is not placed anywhere.
    /// </summary>
    protected DisplayObjectContainer _shadowLayer = null; // 影のレイヤー
    protected Sprite _sprShadow;             // 影描画レイヤー

    /// <summary>
    /// Name of the special icon file; while it is empty, the carriage itself is shown and
    /// chagneIconAnime does nothing.
    /// </summary>
    string _changeIconFile = string.Empty;
    MovieClip _changeIconMc;

    //----------------------
    // コンストラクタ
    //----------------------
    public CarriageIcon()
    {
        _pos = new AsPoint();
        _carriageBase = new CarriageBase();

        _baseMc = new MovieClip();
        _sprShadow = new Sprite();
        _effectManager = new EffectManager();

        // The carriage clip becomes a child of _baseMc, so positioning _baseMc moves the carriage.
        _baseMc.addChild(_carriageBase.m_baseMc);
    }

    // ----------------------------------------------------
    // 解放
    // ----------------------------------------------------
    // 説　明：各表示オブジェクトを解放する
    // ----------------------------------------------------
    public override void release()
    {
        // Effects are released first; the carriage clip and shadow sprite are detached before
        // CarriageBase.release clears its own objects, and base.release runs last.
        if (_effectManager != null)
        {
            _effectManager.release();
            _effectManager = null;
        }

        if (_carriageBase.m_baseMc.parent != null)
        {
            _carriageBase.m_baseMc.parent.removeChild(_carriageBase.m_baseMc);
        }

        if (_sprShadow.parent != null)
        {
            _sprShadow.parent.removeChild(_sprShadow);
        }
        _sprShadow = null;

        _carriageBase.release();
        _carriageBase = null;

        base.release();
    }

    /// <summary>
    /// Depth is the map y position; geDepth returns the same value.
    /// </summary>
    public float getDepth()
    {
        return _pos.y;
    }

    // ------------------------
    // プロパティための
    // ------------------------
    public AsPoint m_pos
    {
        get
        {
            // Returns a clone, so changing the returned point does not move the icon; the setter
            // copies the fields into the existing point.
            return _pos.clone();
        }
        set
        {
            _pos.x = value.x;
            _pos.y = value.y;
        }
    }
    public float m_posX
    {
        get
        {
            return _pos.x;
        }
        set
        {
            _pos.x = value;
        }
    }
    public float m_posY
    {
        get
        {
            return _pos.y;
        }
        set
        {
            _pos.y = value;
        }
    }

    // ------------------------------------------
    // 表示/非表示
    // ------------------------------------------
    public bool m_bVisible
    {
        get
        {
            return _baseMc.visible;
        }
        set
        {
            _baseMc.visible = value;
        }
    }

    // ------------------------------------------
    // 表示リスト上にあるか
    // ------------------------------------------
    public bool m_bStage
    {
        get
        {
            // True when _baseMc is on a display list that reaches a stage.
            return (_baseMc.stage != null);
        }
    }

    // ------------------------------------------
    // アイコンスケール
    // ------------------------------------------
    public float m_iconScale
    {
        set
        {
            // Replaces the 0.75 scale that CarriageBase set on its base clip.
            _carriageBase.m_baseMc.scaleX = value;
            _carriageBase.m_baseMc.scaleY = value;
        }
    }

    // ------------------------------------------
    // 範囲制御図形のグローバル位置
    // ------------------------------------------
    public AsPoint m_globalPos
    {
        get
        {
            // The origin of _baseMc in global coordinates, which is where control placed the icon.
            AsPoint pos = new AsPoint(_baseMc.localToGlobal(new AsPoint().v));	// 範囲指定図形のグローバル座標
            return pos;
        }
    }

    // ------------------------------------------
    // 範囲判定のグローバル座標
    // ------------------------------------------
    public Rectangle m_globalRect
    {
        get
        {
            // Bounds of the carriage clip in stage coordinates.
            return AScomp.getRect(_carriageBase.m_baseMc, _carriageBase.m_baseMc.stage);
        }
    }

    // ------------------------------------------
    // 各表示層のグローバル座標を渡すと各表示層内部のローカル座標に変換します
    // ------------------------------------------
    public AsPoint globalToLayer(AsPoint pos)
    {
        // Converts through the parent because _pos is in the parent's space; this and
        // layerToGlobal need _baseMc to have a parent.
        AsPoint area = new AsPoint(_baseMc.parent.globalToLocal(pos.v));
        return area;
    }

    // ------------------------------------------
    // 各表示層内部のローカル座標を渡すと各表示層のグローバル座標に変換します
    // ------------------------------------------
    public AsPoint layerToGlobal(AsPoint pos)
    {
        AsPoint area = new AsPoint(_baseMc.parent.localToGlobal(pos.v));
        return area;
    }

    // ------------------------------------------
    // 影用表示リスト
    // ------------------------------------------
    public DisplayObjectContainer m_shadowLayer
    {
        set
        {
            _shadowLayer = value;
        }
    }

    // ----------------------------------------------------
    // 並び順用深度取得
    // ----------------------------------------------------
    // 説　明：並び順用深度を取得する
    // ----------------------------------------------------
    public float geDepth()
    {
        return _pos.y;
    }

    // ----------------------------------------------------
    // 内包MovieClip取得
    // ----------------------------------------------------
    // 説　明：内包のMovieClipを取得する
    // ----------------------------------------------------
    public MovieClip getMc()
    {
        return _baseMc;
    }

    // ------------------------------------------
    // 馬車
    // ------------------------------------------
    public MovieClip m_carriageMc
    {
        get
        {
            return _carriageBase.m_baseMc;
        }
    }



    //===================================
    // 制御
    //===================================

    // ----------------------------------------------------
    // 制御
    // ----------------------------------------------------
    // 説　明：毎FPS毎に更新が必要な処理内容を記載する
    // ----------------------------------------------------
    public void control()
    {
        // Position and animation are updated before the shadow is drawn, so the shadow uses this
        // call's position.
        _controlAft();
        _draw();
    }

    // ----------------------------------------------------
    // フィルターを追加する
    // ----------------------------------------------------
    public void addFilter(FilterBase filterBase)
    {
        _carriageBase.addFilter(filterBase);
    }


    // ----------------------------------------------------
    // フィルターを削除する
    // ----------------------------------------------------
    public void deleteFilter(string filterName)
    {
        _carriageBase.deleteFilter(filterName);
    }

    // ----------------------------------------------------
    // 馬車モーションの制御
    // ----------------------------------------------------
    // 説　明：馬車のモーションを制御する
    // ----------------------------------------------------
    public void setMotion(string label)
    {
        _carriageBase.setMotion(label);
    }

    // ------------------------------------------
    // 表示リスト上に変化させる
    // ------------------------------------------
    public void setParent(DisplayObject parent)
    {
        // Keeps the icon at the same screen point when it moves to another layer: the old position
        // is turned into a global point through the old parent and back into the new parent's
        // space. On a first call there is no parent yet, so _pos is kept unchanged.
        AsPoint globalPos = null;

        // エリアモンスターが表示リスト上にあるときは状態のグローバル座標を取得
        if (_baseMc.parent != null)
        {
            globalPos = layerToGlobal(_pos);
        }

        // エリアモンスターの表示層を再設定します
        (parent as DisplayObjectContainer).addChild(_baseMc);

        // エリアモンスターのレイヤーグローバル座標から特殊状態のレイヤー座標に変換
        if (globalPos != null)
        {
            _pos = globalToLayer(globalPos);
        }
    }

    // ------------------------------------------
    // 着せ替えを行う（変更する箇所が複数あるのでこの関数を作成）
    // ------------------------------------------
    public void changeParts()
    {
        _carriageBase.changeParts();
    }

    // ------------------------------------------
    // アイコン変更
    // ------------------------------------------
    public void changeIcon(string filename)
    {
        _changeIconFile = filename;
        // Removes every child of _baseMc, including the carriage clip. A special icon is loaded
        // and added in the load callback, so _baseMc stays empty until that callback runs; an
        // empty name puts the carriage back at once.
        ZnUtils.removeMcAllChild(_baseMc);

        if (filename != string.Empty)
        {
            // 特別アイコン
            string iconFile = "map/AreaMap/icon/" + filename + ".swf";
            ResourceManager.getInstance().load(iconFile, (ResourceManager.IResourceLoader loader) =>
                {
                    _changeIconMc = ResourceManager.getInstance().createResource("IconMc", iconFile);
                    _baseMc.addChild(_changeIconMc);
                });
        }
        else
        {
            // 通常アイコン
            _baseMc.addChild(_carriageBase.m_baseMc);
        }
    }

    // ------------------------------------------
    // 疑似アニメ
    // ------------------------------------------
    public void chagneIconAnime(string anime)
    {
        if (_changeIconFile != string.Empty)
        {
            // The label is applied to the special icon clip through ZnUtils.StopLabel.
            ZnUtils.StopLabel(_changeIconMc, anime);
        }
    }



    //===========================
    // 内部処理
    //===========================

    // -----------------------------------------
    // 制御後に行う処理
    // -----------------------------------------
    protected void _controlAft()
    {
        // The display follows _pos only here, so setting m_pos moves the icon on the next control
        // call.
        _baseMc.x = _pos.x;
        _baseMc.y = _pos.y;
        _carriageBase.control();
        _effectManager.control();
    }

    // ----------------------------------------------------
    // 描画
    // ----------------------------------------------------
    // 説　明：描画に必要な処理を行う
    // ----------------------------------------------------
    protected void _draw()
    {
        // レイヤー０に影を生成
        _carriageBase.drawShadow(_sprShadow);
        // drawShadow gets _sprShadow on every call, which keeps _bShadow false in CarriageBase and
        // the built-in shadows hidden at its next _addChild.
        if (_shadowLayer != null)
        {
            // The icon's origin is converted into the shadow layer's space so the shadow sits
            // under the icon while living in another container; it is added to the layer again on
            // each call.
            AsPoint pos = new AsPoint(_baseMc.localToGlobal(new AsPoint(0, 0).v));
            pos = new AsPoint(_shadowLayer.globalToLocal(pos.v));
            _sprShadow.x = pos.x;
            _sprShadow.y = pos.y;
            _shadowLayer.addChild(_sprShadow);
        }
    }
};

//=============================================================
// 人物アイコン基底クラス
//=============================================================
public class CharacterIconBase
{
    // ファイル設定用キー値
    protected int _Id;         // id
    protected string _name;       // 表示名
    protected string _fileName;   // ファイル名
    protected string _listName;   // リスト名
    protected string _kana;       // かな

    /// <summary>
    /// Fields keep their defaults, 0 and null, until setObject is called.
    /// </summary>
    public CharacterIconBase()
    {
    }


    // ----------------------------------------------------
    // id取得
    // ----------------------------------------------------
    public int m_Id
    {
        get
        {
            return _Id;
        }
    }


    // ----------------------------------------------------
    // 名前取得
    // ----------------------------------------------------
    // 説　明：引数無、名前を取得
    // 戻り値：名前
    // ----------------------------------------------------
    public string m_name
    {
        get
        {
            return _name;
        }
    }


    // ----------------------------------------------------
    // ファイル名取得
    // ----------------------------------------------------
    // 説　明：引数無、ファイル名を取得
    // 戻り値：ファイル名
    // ----------------------------------------------------
    public string m_fileName
    {
        get
        {
            return _fileName;
        }
    }


    // ----------------------------------------------------
    // リスト名取得
    // ----------------------------------------------------
    // 説　明：引数無、リスト名を取得
    // 戻り値：名前
    // ----------------------------------------------------
    public string m_listName
    {
        get
        {
            return _listName;
        }
    }


    // ----------------------------------------------------
    // かな取得
    // ----------------------------------------------------
    // 説　明：引数無、かなを取得
    // 戻り値：かな
    // ----------------------------------------------------
    public string m_kana
    {
        get
        {
            return _kana;
        }
    }


    // ----------------------------------------------------
    // ハッシュ設定
    // ----------------------------------------------------
    // 説　明：ハッシュを値に設定
    // 引　数：obj：設定用ハッシュ
    // ----------------------------------------------------
    public void setObject(Hashtable obj)
    {
        // Reads five keys; the display name comes from "iconName". A missing key leaves that
        // string field null, since Hashtable returns null, and a value that is not a string makes
        // the (string) cast throw InvalidCastException.
        _Id = AScomp.toInt(obj["id"]);     // id
        _name = (string)obj["iconName"];  // 名前
        _fileName = (string)obj["fileName"];  // ファイル名
        _listName = (string)obj["listName"];  // リスト名
        _kana = (string)obj["kana"];      // かな
    }
};
