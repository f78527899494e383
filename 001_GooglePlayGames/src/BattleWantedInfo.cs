/*
 * Shows a battle caption with quest progress, cycling through the quests given at construction in
 * ascending id order. The caller calls start() once, then control() each frame to drive the phases
 * (loading, intro, exec, change, outro, end), and draw() each frame to keep the caption pinned to
 * the screen; open() and close() replay the intro or the outro. During exec a frame countdown
 * advances _iconIdx. The change phase then plays a child animation that rewrites the counter,
 * title, target name and icon for the new quest. update() swaps in newer quest objects by id and
 * rewrites only the counters.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections;
using UnityEngine;

/// <summary>
/// クエスト情報
/// </summary>
public class BattleWantedInfo
{
	// キャプションID
	protected const int ID_CAPTION_SUBDUE_ACHIEVE = 0;					// 討伐クエスト進行状況

  // フェーズ
  protected const int _PHASE_NONE = 0;           // 設定なし（初期状態）
  protected const int _PHASE_LOADING = 1;           // ロード中
  protected const int _PHASE_IN = 2;           // イントゥルーション
  protected const int _PHASE_EXEC = 3;           // 実行中
  protected const int _PHASE_CHANGE = 4;           // 討伐対象を変更
  protected const int _PHASE_OUT = 5;           // アウトロ
  protected const int _PHASE_END = 6;           // 終了

  // アイコン
  protected const int _FRONT_ICON = 0;           // 現在のアイコン
  protected const int _CHANGE_ICON = 1;           // 変更後のアイコン

  // パラメータ
  protected int _phase;		                      // フェーズ
  protected DisplayObjectContainer _parent;     // 親になるオブジェクト

  /// <summary>
  /// Shallow copy of the caller's list, sorted by m_id; update() replaces its entries rather than
  /// reordering them.
  /// </summary>
  protected ArrayList _aEquest;			              // クエスト
  protected MovieClip _infoMc;		                // 情報
  /// <summary>
  /// Index into _aEquest of the quest being shown; wraps to 0 after the last quest.
  /// </summary>
  protected int _iconIdx;			                    // アイコンインデックス
  /// <summary>
  /// Set to -1 by _stepChange and to _iconIdx when _updateDisp reaches its full-refresh part, so
  /// _stepChange can tell whether the display was rebuilt.
  /// </summary>
  protected int _tempIdx;			                    // アイコンをテンポラリーにして置いた場所でチェンジ
  /// <summary>
  /// Frames left before the next quest is shown; -1 until exec first starts.
  /// </summary>
  protected int _iconWait;		                    // アイコンの待ち時間
  /// <summary>
  /// Two slots, indexed by _FRONT_ICON and _CHANGE_ICON, each holding the icon attached to that
  /// clip, or null.
  /// </summary>
  protected ArrayList _aIcon;                       // アイコンリスト

  private ItemIcon _itemIcon;                       // アイコン

  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="parent">親になるオブジェクト</param>
  public BattleWantedInfo(DisplayObjectContainer parent, ArrayList aEquest)
  {
    _phase = _PHASE_NONE;
    _parent = parent;

    _iconWait = -1;
    _tempIdx = -1;
    _iconIdx = 0;
    _aIcon = new ArrayList();
    // Both slots must exist before _updateIcon assigns by index.
    _aIcon.Add(null);
    _aIcon.Add(null);

    // Cloning keeps the sort below from reordering the caller's list.
    _aEquest = aEquest.Clone() as ArrayList;

    // クエストNoの少ない方が配列の前にくるようソート
    for (int i = 0; i < _aEquest.Count - 1; i++)
    {
      Equest eA = _aEquest[i] as Equest;

      for (int j = i + 1; j < _aEquest.Count; j++)
      {
        Equest eB = _aEquest[j] as Equest;

        // Swaps whenever a later entry has a smaller id, so eA stays the smallest seen so far.
        // Example: ids 3,1,2 become 1,3,2 after i=0, then 1,2,3 after i=1.
        if (eA.m_id > eB.m_id)
        {
          _aEquest[j] = eA;
          _aEquest[i] = eB;
          eA = eB;
        }
      }
    }
  }

  /// <summary>
  /// キャプションに使用するSWF一覧取得 
  /// </summary>
  protected static ArrayList _getSwfPath()
  {
    // 使用するキャプション
    ArrayList aPath = new ArrayList(new string[]{
			"Caption/CaptionSubdueAchieve.swf",				// 討伐クエスト進行状況
		});

    return aPath;
  }


  /// <summary>
  /// 解放
  /// </summary>
  public void release()
  {
    // Each slot is released according to its concrete type; null slots are skipped.
    for (int i = 0; i < _aIcon.Count; i++)
    {
      if (_aIcon[i] != null)
      {
        if (_aIcon[i] is MonsterImageIcon)
        {
          (_aIcon[i] as MonsterImageIcon).release();
        }
        if (_aIcon[i] is ItemIcon)
        {
          (_aIcon[i] as ItemIcon).Release();
        }
      }
    }
    // Clearing leaves no slots at all, so this suits teardown only.
    _aIcon.Clear();

    if (_infoMc != null)
    {
      // Removes the caption from the parent and drops the reference.
      _parent.removeChild(_infoMc);
      _infoMc = null;
    }
  }


  /// <summary>
  /// 登録ファイル名テーブル
  /// </summary>
  public ArrayList aRegistFileName
  {
    get
    {
      ArrayList aRet = new ArrayList();

      // Adds one file name for each quest whose target is a hunt (type 0, monster icon path) or a
      // delivery (type 2, item file). Other types add nothing, so the result can be shorter than
      // _aEquest.
      foreach (Equest e in _aEquest)
      {
        EquestPhaseData d = e.m_currentPhaseData;
        switch (d.m_attainData.m_attainType)
        {
          case 0: // 撃破
            int monsId = (d.m_attainData as EquestAttainHuntData).m_monsId;
            ProfileMonsterSpecies st = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsId);
            aRet.Add("monsterIcon/" + st.m_imageName);
            break;
          case 2: // 納品
            aRet.Add(ProfileSystem.m_pItemDataManager.getFileNameFromId((d.m_attainData as EquestAttainDeliveryData).m_dropItem.m_category, (d.m_attainData as EquestAttainDeliveryData).m_dropItem.m_id));
            break;
        }
      }

      return aRet;
    }
  }

  /// <summary>
  /// 開始
  /// </summary>
  public void start()
  {
    // Only the first call acts; later calls find the phase already past NONE.
    if (_phase == _PHASE_NONE)
    {
      _step(_PHASE_LOADING);
    }
  }

  /// <summary>
  /// アイコン出現開始
  /// </summary>
  public void open()
  {
    // Replaying the intro is allowed only once an outro has started or finished; in exec or change
    // the call is ignored.
    if ((_phase == _PHASE_OUT) ||
        (_phase == _PHASE_END))
    {
      _step(_PHASE_IN);
    }
  }

  /// <summary>
  /// アイコン消去開始
  /// </summary>
  public void close()
  {
    // Ignored outside exec, so a close during an icon change does nothing.
    if (_phase == _PHASE_EXEC)
    {
      _step(_PHASE_OUT);
    }
  }

  /// <summary>
  /// フェーズ設定
  /// </summary>
  protected void _step(int phase)
  {
    // Re-entering the current phase is a no-op, so each setup method runs once per transition.
    if (_phase != phase)
    {
      _phase = phase;

      switch (_phase)
      {
        case _PHASE_LOADING:
          _stepLoading();
          break;

        case _PHASE_IN:
          _stepIn();
          break;

        case _PHASE_EXEC:
          _stepExec();
          break;

        case _PHASE_CHANGE:
          _stepChange();
          break;

        case _PHASE_OUT:
          _stepOut();
          break;
      }
    }
  }

  /// <summary>
  /// 制御
  /// </summary>
  public void control()
  {
    // NONE and END have no per-frame work.
    switch (_phase)
    {
      case _PHASE_LOADING:
        _controlLoading();
        break;

      case _PHASE_IN:
        _controlIn();
        break;

      case _PHASE_EXEC:
        _controlExec();
        break;

      case _PHASE_CHANGE:
        _controlChange();
        break;

      case _PHASE_OUT:
        _controlOut();
        break;
    }
  }

  /// <summary>
  /// リアル更新
  /// </summary>
  public void draw()
  {
    // 表示物更新
    if (_infoMc != null)
    {
      // Places the caption at the parent's local point for the global origin, so it stays at the
      // screen's top-left whatever the parent offset.
      Vector2 point = _parent.globalToLocal(new Vector2());
      _infoMc.x = point.x;
      _infoMc.y = point.y;
      // Cancels the zoom of the parent's grandparent. With scaleX 2 the caption is scaled to 0.5,
      // which keeps its on-screen size constant.
      float scale = 1.0f / _parent.parent.parent.scaleX;
      _infoMc.scaleX = _infoMc.scaleY = scale;
    }
  }

  /// <summary>
  /// 更新
  /// </summary>
  public void update(ArrayList aEquest)
  {
    // Matches by m_id and overwrites in place, so the sorted order is kept; quests not already
    // held are ignored.
    foreach (Equest e in aEquest)
    {
      for (int i = 0; i < _aEquest.Count; i++)
      {
        Equest eO = _aEquest[i] as Equest;
        if (eO.m_id == e.m_id)
        {
          _aEquest[i] = e;
          break;
        }
      }
    }

    // false rewrites only the remaining-count texts, not the title, name or icon.
    _updateDisp(false, _infoMc, _FRONT_ICON);
  }

  #region private
  /// <summary>
  /// ロード開始
  /// </summary>
  protected void _stepLoading()
  {
    ResourceManager.getInstance().loadArray(_getSwfPath());
  }

  /// <summary>
  /// ロード制御
  /// </summary>
  protected void _controlLoading()
  {
    // Polled each frame from control(); the intro starts once the resource manager reports loading
    // done.
    if (ResourceManager.getInstance().isLoaded(""))
    {
      _step(_PHASE_IN);
    }
  }

  /// <summary>
  /// イントゥルーション開始
  /// </summary>
  protected void _stepIn()
  {
    // インアニメ
    if (_infoMc == null)
    {
      // The caption clip is created and fully filled only the first time; later intros replay the
      // same clip.
      _infoMc = ResourceManager.getInstance().createResource("wantedMc", _getSwfPath()[ID_CAPTION_SUBDUE_ACHIEVE] as string);
      _parent.addChild(_infoMc); 
      _updateDisp(true, _infoMc, _FRONT_ICON);
    }    
    
    ZnUtils.playLabel(_infoMc, "in");
  }

  /// <summary>
  /// イントゥルーション制御
  /// </summary>
  protected void _controlIn()
  {
    // The intro is treated as finished when the caption reaches its "stay" label.
    if (AScomp.currentFrameLabel(_infoMc) == "stay")
    {
      // 実行開始
      _step(_PHASE_EXEC);
    }
  }

  /// <summary>
  /// 実行開始
  /// </summary>
  protected void _stepExec()
  {
    // Number of frames the current quest stays on screen before switching.
    _iconWait = 75;
  }

  /// <summary>
  /// 実行制御
  /// </summary>
  protected void _controlExec()
  {
    // Subtracts the frames elapsed since the last call, so the wait follows frame time rather than
    // call count.
    _iconWait -= ASutil.GetProgressFrame();

    if (_iconWait <= 0)
    {
      _iconIdx++;
      // Wraps around. Example: with 3 quests, index 2 advances to 3 and resets to 0.
      if (_iconIdx >= _aEquest.Count)
      {
        _iconIdx = 0;
      }
      _step(_PHASE_CHANGE);
    }
  }

  /// <summary>
  /// 討伐対象を変更開始
  /// </summary>
  protected void _stepChange()
  {
    // The change animation is a child of the caption and uses its own icon slot, _CHANGE_ICON.
    MovieClip mcChangeAnim = _infoMc.getChildByName("changeAnimMc") as MovieClip;

    // Resetting to -1 lets the check below see whether _updateDisp got past its early return. With
    // no quests it returns early, and the in animation is not played.
    _tempIdx = -1;
    int nTempIdx = _tempIdx;

    _updateDisp(true, mcChangeAnim, _CHANGE_ICON);
    if (nTempIdx != _tempIdx)
    {
      ZnUtils.playLabel(mcChangeAnim, "in");
    }
  }

  /// <summary>
  /// 討伐対象を変更制御
  /// </summary>
  protected void _controlChange()
  {
    MovieClip mcChangeAnim = _infoMc.getChildByName("changeAnimMc") as MovieClip;
    // While the change animation sits on "change", the front caption is rebuilt for the new quest,
    // icon included.
    if (mcChangeAnim.currentLabel == "change")
    {
      _updateDisp(true, _infoMc, _FRONT_ICON);
    }
    // On "end", exec restarts, and _stepExec resets the wait to 75 frames.
    if (mcChangeAnim.currentLabel == "end")
    {
      _step(_PHASE_EXEC);
    }
  }

  /// <summary>
  /// アウトロ開始
  /// </summary>
  protected void _stepOut()
  {
    ZnUtils.playLabel(_infoMc, "out");
  }

  /// <summary>
  /// アウトロ制御
  /// </summary>
  protected void _controlOut()
  {
    // The outro is done when the caption reaches "end"; END then waits for open().
    if (AScomp.currentFrameLabel(_infoMc) == "end")
    {
      _step(_PHASE_END);
    }
  }

  /// <summary>
  /// アイコンアップデート
  /// </summary>
  protected void _updateIcon(MovieClip mc, int idx)
  {
    // The quest comes from _iconIdx; idx only selects which slot's icon is replaced.
    Equest e = _aEquest[_iconIdx] as Equest;
    EquestPhaseData p = e.m_currentPhaseData;

    DisplayObject guideMc = mc.getChildByTree("wantedMonsMc.symbolMc.guideMc");
    // The guide shape only supplies a size: it is hidden, and its width sets the monster icon
    // size.
    guideMc.visible = false;

    // The old icon in this slot is released before the new one is made.
    _releaseIcon(_aIcon[idx]);
    _aIcon[idx] = null;

    // モンスターの場合
    if (_isDispMonster(_iconIdx))
    {
      ProfileMonsterSpecies st = ProfileMonsterSpeciesManager.getInstance().getSpeciesData((p.m_attainData as EquestAttainHuntData).m_monsId);
      MonsterImageIcon icon = new MonsterImageIcon(st.m_speciesId);
      // Monster icons are mirrored and centred before being parented under symbolMc.
      icon.m_bFlipX = true;
      icon.setIconCenter();
      icon.setIconSize((int)(guideMc.width));

      _aIcon[idx] = icon;
      icon.setParent(mc.getChildByTree("wantedMonsMc.symbolMc") as DisplayObjectContainer);
    }
    // アイテムの場合
    else
    {
      ItemSpec spec = (p.m_attainData as EquestAttainDeliveryData).m_dropItem;
      // Kept only in the slot list, which release() and _releaseIcon use to free it.
      ItemIcon _itemIcon = new ItemIcon(spec, 0);
      _aIcon[idx] = _itemIcon;
      (mc.getChildByTree("wantedMonsMc.symbolMc") as DisplayObjectContainer).addChild(_itemIcon);
    }
  }

  /// <summary>
  /// アップデート
  /// </summary>
  protected void _updateDisp(bool bFirst, MovieClip mc, int idx)
  {
    // クエスト数が0の場合
    if (_aEquest.Count == 0)
    {
      // With no quests nothing is written, and the clip's texts stay as they were.
      return;
    }

    int i = _iconIdx;

    Equest e = _aEquest[i] as Equest;

    // モンスターの場合
    if (_isDispMonster(i))
    {
      EquestAttainHuntData st = (e.m_currentPhaseData.m_attainData as EquestAttainHuntData);
      // If the cast yields null, the counter is skipped and its previous text stays.
      if (st != null)
      {
        // Shows remaining against required. Example: m_numMons 5 and progress 2 pass 3 and 5 to
        // the format from message 830.
        int curr = st.m_numMons - e.m_phaseProgressNow;
        int max = st.m_numMons;

        TextControl.setText(mc.getChildByTree("numberMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(830), curr, max));
        TextControl.setIdText(mc.getChildByTree("subjugationMc.textDt"), 1025);
      }
    }
    // アイテムの場合
    else
    {
      // Any target type other than 0 is read as delivery data here.
      EquestAttainDeliveryData st = (e.m_currentPhaseData.m_attainData as EquestAttainDeliveryData);
      if (st != null)
      {
        int curr = st.m_numItem - e.m_phaseProgressNow;
        int max = st.m_numItem;

        TextControl.setText(mc.getChildByTree("numberMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(832), curr, max));
        TextControl.setIdText(mc.getChildByTree("subjugationMc.textDt"), 1026);
      }
    }

    // 初回作成時のみ
    if (!bFirst)
    {
      // Counters are rewritten on every call; the number, title, name and icon only when bFirst is
      // true.
      return;
    }

    // クエスト番号
    TextControl.setText(mc.getChildByTree("questMc.questNumDt"), e.m_data.m_questNo.ToString());

    // クエストタイトル
    EquestPhaseData p = e.m_currentPhaseData;
    TextControl.setText(mc.getChildByTree("questMc.questTitleDt"), p.m_title);

    // モンスターの場合
    if (_isDispMonster(i))
    {
      int monsId = (p.m_attainData as EquestAttainHuntData).m_monsId;
      ProfileMonsterSpecies st = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsId);
      TextControl.setText(mc.getChildByTree("monsterNameMC.textDt"), st.m_name);
    }
    // アイテムの場合
    else
    {
      int category = (p.m_attainData as EquestAttainDeliveryData).m_dropItem.m_category;
      int itemId = (p.m_attainData as EquestAttainDeliveryData).m_dropItem.m_id;

      TextControl.setText(mc.getChildByTree("monsterNameMC.textDt"), ProfileSystem.m_pItemDataManager.getItemNameFromId(category, itemId));
    }

    // テンポラリーに番号をセット
    _tempIdx = _iconIdx;

    // モンスターアイコン更新
    _updateIcon(mc, idx);
  }

  /// <summary>
  /// 討伐対象がモンスター
  /// </summary>
  private bool _isDispMonster(int index)
  {
    Equest e = _aEquest[index] as Equest;
    // Type 0 is a hunt target; callers treat every other type as a delivery item.
    return e.m_currentPhaseData.m_attainData.m_attainType == 0 ? true : false;
  }
  #endregion

  /// <summary>
  /// Releases an icon according to its concrete type; null or other objects are ignored.
  /// </summary>
  private void _releaseIcon(System.Object icon) {
    if (icon is MonsterImageIcon) {
      (icon as MonsterImageIcon).release();
    }
    if (icon is ItemIcon) {
      (icon as ItemIcon).Release();
    }
  }
}
