/*
 * Arranges adventure-scene characters in two standing columns, left and right, and drives their
 * spotlight, entry, exit, offset-move and fade effects by character id. Characters live in two
 * ArrayLists, and most operations work on a fresh left-then-right snapshot from
 * getAllCharacterArray, with id lookups through findCharacter. A scene step runs as beginUpdate,
 * which assigns column positions and starts each character, then control once per frame until
 * isUpdateDone finds every fade, colour change and move finished and clears _bUpdate. While
 * automatic adjustment is off, the entry, exit, offset-move, beginUpdate and endUpdate calls
 * return without doing anything.
 */
using System.Collections;
using pumpkin.display;

public class AdventureSystemManager
{
    // UI位置名
    public const int SLOT_LEFT = 0;
    public const int SLOT_RIGHT = 1;

    // screeninの入退場モードについて
    public const int SCREENIN_MODE_IDLE = -1;          // IDLE
    public const int SCREENIN_MODE_FADE = 0;           // フェードイン
    public const int SCREENIN_MODE_SIDE = 1;           // 横から入場
    public const int SCREENIN_MODE_BOTTOM = 2;         // 下から入場

    public const int SCREENOUT_MODE_IDLE = -1;         // IDLE
    public const int SCREENOUT_MODE_FADE = 0;          // フェードアウト
    public const int SCREENOUT_MODE_SIDE = 1;          // 横から退場
    public const int SCREENOUT_MODE_BOTTOM = 2;        // 下に退場

    // offsetMoveのモード
    public const int OFFSETMOVE_MODE_IDLE = -1;          // IDLE
    public const int OFFSETMOVE_MODE_NORMAL = 0;         // offsetMove

    // UIの配置プログラム座標
    public const int LEFT_STAND_FIRST = 512;
    public const int LEFT_STAND_LAST = 0;
    public const int LEFT_STAND_SIZE = LEFT_STAND_LAST - LEFT_STAND_FIRST;

    public const int RIGHT_STAND_FIRST = 1024;
    public const int RIGHT_STAND_LAST = 512;
    public const int RIGHT_STAND_SIZE = RIGHT_STAND_LAST - RIGHT_STAND_FIRST;

    // setParamater用
    public const int _PARAMETER_SPOT_LIGHT_FRAME = 0;
    public const int _PARAMETER_SPOT_LIGHT_OFF_COLOR = 1;
    /// <summary>
    /// Computed at run time by ASutil.Calc15FrameRateTo, so it can only be static readonly and not
    /// const like the two ids above it.
    /// </summary>
    public static readonly int _PARAMETER_SHIFT_MOVE_FRAME =
        ASutil.Calc15FrameRateTo(2);

    // スポットライトの初期値
    private const int _SPOT_LIGHT_FRAME = 0;             // 変化にかかるフレーム数
    private const int _SPOT_LIGHT_OFF_COLOR = 128;  // スポットライトオフ時の明るさ

    // フレーム数
    private static readonly int _SHIFT_MOVE_FRAME =
        ASutil.Calc15FrameRateTo(16);

    /// <summary>
    /// Both column lists hold AdventureCharacter objects, and list position decides which column
    /// slot a visible character is given.
    /// </summary>
    private EventClipManager _eventClipManager = null;
    private ArrayList _aLeftCharacters = null;
    private ArrayList _aRightCharacters = null;

    // パラメーター
    private int _spotLightFrame;
    public int m_spotLightFrame {
        get{return _spotLightFrame;}
        set{_spotLightFrame=value;}
    }
    private int _spotLightOffColor;
    public int m_spotLightOffColor {
        get{return _spotLightOffColor;}
        set{_spotLightOffColor=value;}
    }
    private int _shiftMoveFrame;
    public int m_shiftMoveFrame {
        get{return _shiftMoveFrame;}
        set{_shiftMoveFrame=value;}
    }

    // 処理状態
    private bool _bUpdate = false;  // 更新中か？
    private bool _bAutomaticAdjustment = true;  // 自動調整は有効か？

    // アドベンチャーで利用するMCをロードしたか
    private bool _bLoadResourceFiles = false;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="eventClipManager">MCのマネージャー.</param>
    public AdventureSystemManager(EventClipManager eventClipManager)
    {
        _eventClipManager = eventClipManager;

        _aLeftCharacters = new ArrayList();
        _aRightCharacters = new ArrayList();
        _spotLightFrame = _SPOT_LIGHT_FRAME;
        _spotLightOffColor = _SPOT_LIGHT_OFF_COLOR;
        _shiftMoveFrame = _SHIFT_MOVE_FRAME;

        _bUpdate = false;
        _bAutomaticAdjustment = true;
    }

    // 自動UI調整ON/OFF
    public void setAutomaticAdjustment(bool bValue)
    {
        _bAutomaticAdjustment = bValue;
    }

    /// <summary>
    /// リソースファイルを読み込む.
    /// </summary>
    public void loadResourceFiles()
    {
        // Only the first call requests the manpu resource; later calls do nothing because the flag
        // stays true.
        if (!_bLoadResourceFiles)
        {
            // 読み込むリソースファイル
            ResourceManager.getInstance().load("Event/manpu.swf", null, null, false);

            _bLoadResourceFiles = true;
        }
    }

    /// <summary>
    /// 管理しているものを全部開放
    /// </summary>
    public void release()
    {
        // 参照を破棄
        _eventClipManager = null;
        // Later calls that walk the character lists need them, so release must be the last call
        // made on this manager.
        _aLeftCharacters = null;
        _aRightCharacters = null;
    }

    /// <summary>
    /// 制御.
    /// </summary>
    public void control()
    {
        if (_bUpdate)
        {
            // update advances every character; the result of isUpdateDone is dropped here, and the
            // call matters for its side effect of clearing _bUpdate once everything has finished.
            this.update();
            this.isUpdateDone();
        }
    }

    /// <summary>
    /// パラメーター設定.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    /// <param name="value">Value.</param>
    public void setParamater(int parameter, int value)
    {
        // The order of tests matters: _PARAMETER_SHIFT_MOVE_FRAME is computed at run time, so if
        // it came out as 0 or 1 the earlier branch would take the value.
        if (parameter == _PARAMETER_SPOT_LIGHT_FRAME)
        {
            _spotLightFrame = value;
        }
        else if (parameter == _PARAMETER_SPOT_LIGHT_OFF_COLOR)
        {
            _spotLightOffColor = value;
        }
        else if (parameter == _PARAMETER_SHIFT_MOVE_FRAME)
        {
            _shiftMoveFrame = value;
        }
        else
        {
            DebugUtil.assert(false, "AdventureSystemManager.as:123");
        }
    }

    /// <summary>
    /// 管理しているキャラクターを全て取得.
    /// </summary>
    /// <returns>管理しているキャラクター.</returns>
    public ArrayList getAllCharacterArray()
    {
        // Shallow copy of the left list with the right list appended, so callers can iterate while
        // the column lists are replaced; the characters themselves are shared.
        ArrayList a = _aLeftCharacters.Clone() as ArrayList;
        a.AddRange(_aRightCharacters);
        return a;
    }

    /// <summary>
    /// ユニークなキャラクターIDを生成.
    /// </summary>
    /// <returns>キャラクターID.</returns>
    public int generateCharacterID()
    {
        // Returns the smallest non-negative id that no managed character holds, rescanning all
        // characters for each candidate; with ids 0, 1 and 3 in use it rejects 0 and 1 and returns
        // 2. Ids of deleted characters are therefore handed out again.
        int id = 0;
        ArrayList aAll = this.getAllCharacterArray();

        for (; ; )
        {
            bool bDouble = false;
            for (int i = 0; i < aAll.Count; i++)
            {
                AdventureCharacter c = aAll[i] as AdventureCharacter;
                if (c.m_id == id)   // 同じIDを持っていたらNG
                {
                    bDouble = true;
                    break;
                }
            }

            if (!bDouble)
            {
                break;
            }

            id++;
        }

        return id;
    }

    /// <summary>
    /// IDによるキャラクターの検索.
    /// </summary>
    /// <param name="id">検索するキャラクターID.</param>
    /// <returns>該当するキャラクター.</returns>
    private AdventureCharacter findCharacter(int id)
    {
        // Linear scan over both columns that returns null when no character has the id; the
        // wrappers at the end of the class call straight into the result, so they expect an id
        // that is currently managed.
        ArrayList aAll = this.getAllCharacterArray();
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            if (c.m_id == id)
            {
                return c;
            }
        }
        return null;
    }

    // ［キャラクター制御群］
    /// <summary>
    /// キャラクターの生成.
    /// </summary>
    /// <param name="filename">MCファイル名.</param>
    /// <param name="slot">表示位置（スロット）.</param>
    /// <param name="x">Offset.</param>
    /// <param name="y">Offset.y.</param>
    /// <param name="layer">レイヤ.</param>
    /// <param name="flipx">水平フリップ.</param>
    /// <returns>生成したキャラクターのID.</returns>
    public int makeCharacter(string filename, int slot, int x, int y, 
        int layer, int flipx)
    {
        int id = this.generateCharacterID();
        AdventureCharacter character = new AdventureCharacter(this, id, 
            slot, _eventClipManager, filename, x, y, layer, flipx);

        // A slot other than SLOT_LEFT or SLOT_RIGHT keeps the character out of both lists, so
        // later lookups by the returned id will not find it.
        if (slot == SLOT_LEFT)
        {
            _aLeftCharacters.Add(character);
        }
        else if (slot == SLOT_RIGHT)
        {
            _aRightCharacters.Add(character);
        }

        return id;
    }

    /// <summary>
    /// キャラクターの削除.
    /// </summary>
    /// <param name="id">キャラクターのID.</param>
    public void deleteCharacter(int id)
    {
        // 左列
        ArrayList aList = new ArrayList();
        // Each column is rebuilt without the matching character, which is released; all other
        // characters keep their relative order, and because ids are unique at most one character
        // is removed.
        for (int i = 0; i < _aLeftCharacters.Count; i++)
        {
            AdventureCharacter c = _aLeftCharacters[i] as AdventureCharacter;
            if (c.m_id == id)   // 指定したキャラクターなら削除対象
            {
                c.release();
            }
            else    // 指定したキャラクターでないならリストに戻して配列ロールオーバー
            {
                aList.Add(c);
            }
        }
        _aLeftCharacters = aList;
        aList = null;

        // 右列
        aList = new ArrayList();
        for (int i = 0; i < _aRightCharacters.Count; i++)
        {
            AdventureCharacter c = _aRightCharacters[i] as AdventureCharacter;
            if (c.m_id == id)
            {
                c.release();
            }
            else
            {
                aList.Add(c);
            }
        }
        _aRightCharacters = aList;
        aList = null;
    }

    /// <summary>
    /// キャラクターにスポットライトを当てる.
    /// </summary>
    /// <param name="id">スポットライトを当てるキャラクターのID.</param>
    /// <param name="mode">スポットライトを当てる方向.</param>
    public void setSpotLightCharacter(int id, int mode)
    {
        ArrayList aAll = this.getAllCharacterArray();

        // 全追加キャラクタにスポットライトセット
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;

            // An id of -1 dims every character; otherwise the character with that id, if any, is
            // lit and all others dimmed, e.g. with ids 0, 1, 2 and id 1, characters 0 and 2 go
            // dark and 1 goes bright.
            if (id == -1)   // 全部暗転
            {
                c.setSpotLight(false, mode);
            }
            else if (c.m_id == id)  // 対象のキャラだけ明転
            {
                c.setSpotLight(true, mode);
            }
            else    // 対象のキャラだけ暗転
            {
                c.setSpotLight(false, mode);
            }
        }
    }

    /// <summary>
    /// キャラクターのスポットライト変更が終了したか.
    /// </summary>
    /// <param name="id">キャラクターのID.</param>
    /// <returns>スポットライト変更に成功したか.</returns>
    public bool isSetSpotLightDoneCharacter(int id)
    {
        // Checks every managed character and returns false while any of them still reports its
        // spotlight change unfinished.
        ArrayList aAll = this.getAllCharacterArray();
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            bool ret = c.isSetSpotLightDone();
            if (!ret)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// キャラクターの画面入場.
    /// </summary>
    /// <param name="id">キャラクターのID.</param>
    /// <param name="mode">画面入場モード.</param>
    /// <param name="frame">時間.</param>
    public void screenInCharacter(int id, int mode, int frame)
    {
        if (!_bAutomaticAdjustment)
        {
            return;
        }
        // The named character is moved to the end of its column list, so the next
        // computeAdjustPositionCharacters gives it the last, outermost slot of that column while
        // the others keep their order.
        AdventureCharacter target = null;

        // 左列
        ArrayList aList = new ArrayList();
        for (int i = 0; i < _aLeftCharacters.Count; i++)
        {
            AdventureCharacter c = _aLeftCharacters[i] as AdventureCharacter;
            if (c.m_id != id)   // 指定したキャラクターで無ければリスト送り
            {
                aList.Add(c);
            }
            else     // 指定したキャラクターは一時保存
            {
                target = c;
            }
        }
        // 指定したキャラクターを最後にし、後のキャラクターの手前に表示する
        if (target != null)
        {
            aList.Add(target);
        }
        _aLeftCharacters = aList;

        target = null;

        // 右列
        aList = new ArrayList();
        for (int i = 0; i < _aRightCharacters.Count; i++)
        {
            AdventureCharacter c = _aRightCharacters[i] as AdventureCharacter;
            if (c.m_id != id)   // 指定したキャラクターで無ければリスト送り
            {
                aList.Add(c);
            }
            else    //指定したキャラクターは一時保存
            {
                target = c;
            }
        }
        // 指定したキャラクターを最後にし、後のキャラクターの手前に表示する
        if (target != null)
        {
            aList.Add(target);
        }
        _aRightCharacters = aList;

        // findCharacter returns null for an id in neither column, so the id must belong to a
        // managed character.
        AdventureCharacter character = this.findCharacter(id);
        character.screenIn(mode, frame);
    }

    /// <summary>
    /// キャラクターの画面退場.
    /// </summary>
    /// <param name="id">退場させるキャラクターのID.</param>
    /// <param name="mode">退場モード.</param>
    /// <param name="frame">時間.</param>
    public void screenOutCharacter(int id, int mode, int frame)
    {
        if (!_bAutomaticAdjustment)
        {
            // Unlike screenInCharacter and offsetMoveCharacter, this path logs a warning when it
            // skips the request.
            DebugUtil.printf("[WARNING]Automatic adjustment.GetType() == disabled.");
            return;
        }
        ArrayList aAll = this.getAllCharacterArray();
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            if (id == c.m_id)
            {
                c.screenOut(mode, frame);
            }
        }
    }

    /// <summary>
    /// キャラクターのオフセット移動.
    /// </summary>
    /// <param name="id">対象のキャラクターのID.</param>
    /// <param name="x">移動量.</param>
    /// <param name="y">移動量.</param>
    /// <param name="mode">移動モード.</param>
    /// <param name="frame">時間.</param>
    public void offsetMoveCharacter(int id, int x, int y, int mode, int frame)
    {
        // The offset, mode and frame go unchanged to every character whose id matches.
        if (!_bAutomaticAdjustment)
        {
            return;
        }
        ArrayList aAll = this.getAllCharacterArray();
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            if (id == c.m_id)
            {
                c.offsetMove(x, y, mode, frame);
            }
        }
    }

    /// <summary>
    /// 更新開始.
    /// </summary>
    public void beginUpdate()
    {
        if (!_bAutomaticAdjustment)
        {
            return;
        }
        // 自動調整が有効なら自動キャラ位置調整を行う
        this.computeAdjustPositionCharacters();

        // Each character's beginUpdate runs only after computeAdjustPositionCharacters has
        // assigned the column positions.
        ArrayList aAll = this.getAllCharacterArray();

        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            c.beginUpdate();
        }

        // 制御開始
        _bUpdate = true;
    }

    /// <summary>
    /// 更新終了.
    /// </summary>
    public void endUpdate()
    {
        if (!_bAutomaticAdjustment)
        {
            return;
        }
        ArrayList aAll = this.getAllCharacterArray();

        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;
            c.endUpdate();
        }
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    public void update()
    {
        // control already tests _bUpdate, so this guard matters for direct calls made before
        // beginUpdate.
        if (_bUpdate)
        {
            //[ChangeScreen]更新処理
            ArrayList aAll = this.getAllCharacterArray();

            for (int i = 0; i < aAll.Count; i++)
            {
                AdventureCharacter c = aAll[i] as AdventureCharacter;
                c.update();
            }
        }
    }

    /// <summary>
    /// 更新が終了したか否か.
    /// </summary>
    /// <returns>更新が確定したか.</returns>
    public bool isUpdateDone()
    {
        //[ChangeScreen]更新処理終了
        ArrayList aAll = this.getAllCharacterArray();
        // Returns false at the first character whose fade, colour change or move is still running,
        // checked in that order; only when every character reports all three done is _bUpdate
        // cleared. With no characters the flag is cleared and true returned at once.
        for (int i = 0; i < aAll.Count; i++)
        {
            AdventureCharacter c = aAll[i] as AdventureCharacter;

            // フェードの処理が終わったか？
            if (!c.isFadeDone())
            {
                return false;
            }

            // 色変更の処理が終わったか？
            if (!c.isColorDone())
            {
                return false;
            }

            // 移動の処理が終わったか？
            if (!c.isMoveDone())
            {
                return false;
            }
        }

        _bUpdate = false;
        return true;
    }

    /// <summary>
    /// 全キャラクター（左右）の位置調整座標を計算する.
    /// _bAutomaticAdjustmentが無効だった場合、キャラクターの現在位置を使う。
    /// </summary>
    public void computeAdjustPositionCharacters()
    {
        // 自動調整が無効ならキャラの現在位置をそのまま調整座標にする
        if (!_bAutomaticAdjustment)
        {
            // This branch runs only on direct calls, since beginUpdate returns early while
            // adjustment is off; each character keeps the position it already has.
            foreach (AdventureCharacter c in _aLeftCharacters)
            {
                c.m_adjustPosition = c.getPosition();
            }
            foreach (AdventureCharacter c in _aRightCharacters)
            {
                c.m_adjustPosition = c.getPosition();
            }
            return;
        }

        int cnt = 0;
        int i;
        // Only visible characters are counted and given a slot; hidden ones keep their previous
        // adjust position.
        for (i = 0; i < _aLeftCharacters.Count; ++i)
        {
            AdventureCharacter c = _aLeftCharacters[i] as AdventureCharacter;
            if (c.m_bVisible)
            {
                ++cnt;
            }
        }

        int x;
        int w;
        if (cnt > 0)
        {
            // The column is split into cnt+1 equal steps by integer division, and visible
            // characters take the interior points in list order from 512 toward 0: one sits at
            // 256, two at 342 and 172 (w = -512 / 3 = -170), three at 384, 256 and 128.
            w = LEFT_STAND_SIZE / (cnt + 1);
            x = LEFT_STAND_FIRST + w;
            for (i = 0; i < _aLeftCharacters.Count; ++i)
            {
                AdventureCharacter c = _aLeftCharacters[i] as AdventureCharacter;
                if (c.m_bVisible)
                {
                    // Only x is adjusted; y is taken from the character's base position, not its
                    // current one.
                    c.m_adjustPosition = new AsPoint((float)x, 
                        c.m_basePosition.y);
                    x += w;
                }
            }
        }

        cnt = 0;
        for (i = 0; i < _aRightCharacters.Count; ++i)
        {
            AdventureCharacter c = _aRightCharacters[i] as AdventureCharacter;
            if (c.m_bVisible)
            {
                ++cnt;
            }
        }

        if (cnt > 0)
        {
            // With w negative, x -= w moves rightward: one character sits at
            // 768, and two sit at 682 and 852.
            w = RIGHT_STAND_SIZE / (cnt + 1);
            x = RIGHT_STAND_LAST - w;
            for (i = 0; i < _aRightCharacters.Count; ++i)
            {
                AdventureCharacter c = _aRightCharacters[i] as AdventureCharacter;
                if (c.m_bVisible)
                {
                    c.m_adjustPosition = new AsPoint((float)x, 
                        c.m_basePosition.y);
                    x -= w;
                }
            }
        }
    }

    public void setEmotionCharacter(int id, int emotionIndex)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.setEmotion(emotionIndex);
    }

    public void palyAnimationCharacter(int id, string label, int playmode)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.playAnimation(label, playmode);
    }

    public bool waitAnimationCharacter(int id, string label)
    {
        AdventureCharacter p = this.findCharacter(id);
        bool ret = p.waitAnimation(label);
        return ret;
    }

    public void setScaleCharacter(int id, float x, float y)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.setScale(x, y);
    }

    /// <summary>
    /// true maps to show and false to hide.
    /// </summary>
    public void setVisibleCharacter(int id, bool bVisible)
    {
        AdventureCharacter p = this.findCharacter(id);
        if (bVisible)
        {
            p.show();
        }
        else
        {
            p.hide();
        }
    }

    public void setFadeInCharacter(int id, int frame)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.fadeIn(frame);
    }

    public void setFadeOutCharacter(int id, int frame)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.fadeOut(frame);
    }

    public bool isFadeDoneCharacter(int id)
    {
        AdventureCharacter p = this.findCharacter(id);
        bool ret = p.isFadeDone();
        return ret;
    }

    /// <summary>
    /// The float coordinates are converted with AScomp.toInt before being forwarded.
    /// </summary>
    public void setPositionCharacter(int id, float x, float y, int frame, int mode)
    {
        AdventureCharacter p = this.findCharacter(id);
        p.setPosition(AScomp.toInt(x), AScomp.toInt(y), frame, mode);
    }

    public bool isMoveDoneCharacter(int id)
    {
        AdventureCharacter p = this.findCharacter(id);
        bool ret = p.isMoveDone();
        return ret;
    }
}
