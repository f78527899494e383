/*
 * Combines ten single-slot panels into one list of material monsters and presents them through the
 * base panel's interface. setMonster adds or removes icons, moves empty slots toward the end and
 * gives each new icon a free position index from 0 to 9. Most queries and animation calls then go
 * to every slot. The info panel shows the expected experience, worked out from rank experience,
 * current experience, the campaign, team, same-kind and membership multipliers, and the metal
 * bonus from ProfileMetalBonus. An AnimetionTaskManager plays these results. release drops the
 * slot list and the manager, so it must be the last call.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

// 合成モンスター表示制御（追加型）.
public class MonsterSynthesizeParamAdd : MonsterSynthesizeParam
{
	/** メタルボーナスアニメ */
	private MovieClip _metalBonusMc;
	/** メタルボーナスデータ */
	private ProfileMetalBonus _profileMetalBonus;
	/** 前回のサークル判定 */
	private bool _bLastCheckCircle;
	/** キャンペーン状況による経験値の倍率 */
	private double _campainExpProb = 1.0;
	/** チーム効果による経験値の倍率 */
	private double _teamExpProb = 1.0;
	/** チーム効果による大成功率の倍率の増加分 */
	private double _teamGreatSuccessAddProb;
	/** 同じモンスターが合成された場合の経験値倍率ボーナス */
	private double _sameBonusProb = 1.0;
	/** 素材カードガチャの月額会員ボーナスによる経験値倍率ボーナス */
	private double _expProb = 1.0;
	/** 前回追加数 */
	protected int _lastAddMonsterNum;
	/** アニメ制御 */
	protected AnimetionTaskManager _animTaskManager = new AnimetionTaskManager();
	/** 合成モンスター表示制御（単体型） */
	protected ArrayList _aSynthesizeParam = new ArrayList();

	/**
	 * コンストラクタ.
	 */
	public MonsterSynthesizeParamAdd(MovieClip baseMc, MovieClip circleMc, MovieClip infoMc, MovieClip metalBonusMc, ProfileMetalBonus profileMetalBonus) :
		base(baseMc, circleMc, infoMc)
	{
		// Ten MonsterSynthesizeParamAddOne slots are created here, and all of them share this
		// object's base, circle and info clips. The same limit of 10 is used by calcRestSize and
		// _findEmptyPosIndex.
		for(int i = 0; i < 10; i++)
		{
			_aSynthesizeParam.Add(new MonsterSynthesizeParamAddOne(baseMc, circleMc, infoMc));
		}
		// メタルボーナス表示設定.
		_metalBonusMc = metalBonusMc;
		// The metal bonus clip stays hidden until visibleInfo opens the panel with a positive
		// bonus.
		_metalBonusMc.visible = false;
		// 表示用.
		_profileMetalBonus = profileMetalBonus;
	}

	/**
	 * 解放.
	 */
	public override void release()
	{
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			msp.release();
		}
		// Only control checks _animTaskManager for null. Any method that touches _aSynthesizeParam
		// must not run after this point.
		_aSynthesizeParam = null;
		// アニメ制御削除.
		if(null != _animTaskManager)
		{
			_animTaskManager.release();
		}
		_animTaskManager = null;
		_metalBonusMc = null;
		_profileMetalBonus = null;
	}

	/**
	 * 表示制御.
	 */
	public override void control()
	{
		// 後ろから制御.
		for(int i = _aSynthesizeParam.Count - 1; 0 <= i; i--)
		{
			(_aSynthesizeParam[i] as MonsterSynthesizeParam).control();
		}
		// アニメ.
		if(null != _animTaskManager)
		{
			// The animation manager advances after every slot has repositioned itself.
			_animTaskManager.control();
		}
	}

	/** モンスターの情報と合成経験値の表示更新を行う */
	public void visibleAndUpdateInfo(bool bVisible, MonsterSynthesizeParam baseSynthesizeParam, bool bDrag = false)
	{
		// visibleInfo may force the panel closed when no slot is filled, but the exp update still
		// follows the caller's bVisible.
		visibleInfo(bVisible);
		if (bVisible)
		{
			// 合成経験値、メタルボーナス表示更新.
			_updateSyntheExpAndMetalBonus(baseSynthesizeParam, bDrag);
		}
	}

	/** 合成経験値、メタルボーナス表示更新 */
	private void _updateSyntheExpAndMetalBonus(MonsterSynthesizeParam baseSynthesizeParam, bool bDrag)
	{
		// キャンペーンボーナス
		MovieClip expMultiplyBonusMc = _infoMc.getChildByName("expMultiplyBonusMc") as MovieClip;
		// The campaign badge shows only above 1.001, so a multiplier of 1.0 keeps it hidden. Its
		// text is message 401 formatted with the multiplier and converted to full-width
		// characters.
		expMultiplyBonusMc.visible = (1.001 < _campainExpProb);
		string szName = MessageManager.getInstance().getMessage(401);
		szName = Printf.printf(szName, _campainExpProb);
		TextControl.setText(_infoMc.getChildByTree("expMultiplyBonusMc.expMultiplyBonusNumMc.textDt"), ZnUtils.str2zenkaku(szName), false, true, null);

		// 表示更新.
		if(0 < calcSize())
		{
			// リセット.
			_animTaskManager.forceEnd();
			// Pending animations are forced to finish and then cleared before new ones are queued,
			// so numbers from an earlier update can't play over this one.
			_animTaskManager.release();
			// 合計.
			int synthExpTotal = calcSynthExpTotal(baseSynthesizeParam);
			// EXPボーナス価.
			int expBonus	= calcExpBonus(baseSynthesizeParam);
			// メタルボーナス.
			int bonus = calcMetalBonus();
			// ドラッグ中は増加分を反映しない.
			if (bDrag)
			{
				// While dragging, the same-kind increase is taken out. For example, a total of 900
				// with a bonus of 150 is shown as 750 with a bonus of 0.
				synthExpTotal -= expBonus;
				expBonus = 0;
			}
			// チーム効果
			bool bTeamAnim = (_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).playSyntheExpAndMetalBonus(_animTaskManager, _metalBonusMc, synthExpTotal, expBonus, _teamExpProb, bonus);

			// 同種のモンスターに大成功ボーナスのアニメーションを再生する
			if (null != baseSynthesizeParam.m_monster && bTeamAnim && !bDrag)
			{
				// A blank parent task receives one fine animation for each filled slot whose
				// speciesId equals the base monster's. The base monster's own animation is added
				// only when at least one slot matched; otherwise the blank task stays empty.
				AnimetionTask task = AnimetionTask.generateBlankAnim();
				_animTaskManager.add(task);
				// 大成功単体のみ.
				ArrayList vals = selectSynthesizeParam(false);
				bool bTeam = false;
				foreach ( MonsterSynthesizeParam paramTeam in vals )
				{
					if (baseSynthesizeParam.m_monster.m_profMons.m_speciesId != paramTeam.m_monster.m_profMons.m_speciesId)
					{
						continue;
					}
					task.addChild( AnimetionTask.generateFineAnim(paramTeam.m_monster) );
					bTeam = true;
				}
				if (bTeam)
				{
					task.addChild( AnimetionTask.generateFineAnim(baseSynthesizeParam.m_monster) );
				}
			}
			// 前回量を保持
			_lastAddMonsterNum = calcSize();
		}else{
			// リセット.
			_animTaskManager.forceEnd();
			_animTaskManager.release();
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).playSyntheExpAndMetalBonus(_animTaskManager, _metalBonusMc, 0, 0, 0, 0);
			// With no material, slot 0 plays the display with every value set to 0, which resets
			// it, and the stored count goes back to 0.
			_lastAddMonsterNum = 0;
		}
	}

	/**
	 * モンスターゲージ表示
	 */
	public override void visibleGauge(bool bVisible)
	{
		// 後はモンスターが配置されているものか. なんでもいい.
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			// After each slot has set its gauge, base.visibleInfo runs instead of this class's
			// override. It reads the inherited _monster field, which this class never assigns, so
			// it hides _infoMc, clears _bInfo and then calls the _updateInfo override.
			msp.visibleGauge(bVisible);
		}
		// 情報は常に表示しない.
		base.visibleInfo(false);
	}

	/**
	 * モンスターアイコン表示の情報部分更新
	 */
	protected override void _updateInfo()
	{
		// 元を非表示にしては、何もせずに消しとく.
		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}

	/** モンスター設定情報時の変更 */
	public override void setMonster(MonsterSyntheIcon monster)
	{ 
		// A null argument removes the last filled slot, for example index 2 when three are filled.
		// A new icon is ignored if it is already present. Otherwise it goes into the first empty
		// slot, or into slot 9 when all ten are full. It gets a free position index before
		// setMonster fills the slot, so that slot's old index does not count as taken.
		if(null == monster)
		{
			// 削除
			// 最後のものを削除.
			int iIndex = calcSize() - 1;
			removeMonster(iIndex);
			// 埋めチェック.
			_shiftBlanks();
		}else{
			// 追加.
			if(-1 == indexOf(monster))
			{
				// 最後のもの.
				int iIndex = _calcInsertIndex();
				// インデックスは新形式のPOS
				(_aSynthesizeParam[iIndex] as MonsterSynthesizeParamAddOne).m_posIndex = _findEmptyPosIndex();
				(_aSynthesizeParam[iIndex] as MonsterSynthesizeParam).setMonster(monster);
				// 埋めチェック.
				_shiftBlanks();
			}
		}
		// モンスター判定をfalseに.
		if(_bLastCheckCircle)
		{
			// サークルの点滅表示を消しとく.
			if("end" != AScomp.currentFrameLabel(_circleMc))
			{
				// This mirrors the circle reset in the base class but is tracked by
				// _bLastCheckCircle.
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bLastCheckCircle = false;
		}
	}

	/** 指定モンスター削除 */
	public void removeMonster(int index)
	{
		(_aSynthesizeParam[index] as MonsterSynthesizeParam).setMonster(null);
		// 埋めチェック.
		_shiftBlanks();
		// When the last material is removed, slot 0's animation cache is cleared, since slot 0 is
		// the slot that plays the exp display.
		if(0 == calcSize())
		{
			// １番目.
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).clearAnimCache();
		}
	}

	/**
	 * 空きを削除し詰める.
	 */
	private void _shiftBlanks()
	{
		// 必ず、モンスターが詰まっている状態にする.
		for(int i = 0; i < (_aSynthesizeParam.Count - 1); i++)
		{
			// インデックスの前者がモンスターがなければswap.
			int iNext = i + 1;
			// This is one forward pass. An empty slot at i trades places with slot i+1, so a
			// single gap is carried to the end: [A, empty, B, C] becomes [A, B, C, empty]. The
			// slot objects themselves move, and each keeps its own m_posIndex.
			if (null == ((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster))
			{
				MonsterSynthesizeParam wk = _aSynthesizeParam[i] as MonsterSynthesizeParam;
				_aSynthesizeParam[i] = _aSynthesizeParam[iNext];
				_aSynthesizeParam[iNext] = wk;
			}
		}
		// インデックスを振りなおす.
		(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).m_posIndex = 0;
		if(calcSize() <= 0)
		{
			return;
		}
	}

	/**
	 * サークル描画上で指定位置にカーソル（タッチ位置）があるかチェック..
	 */
	public override bool checkCircle(AsPoint pos)
	{
		bool bCircleHit = false;
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			// Once one slot reports a hit, the ternary stops calling checkCircle on the slots
			// after it, so their state stays as it was. Every slot plays labels on the shared
			// circle clip, and this object plays it again only when the combined result changes.
			bCircleHit = bCircleHit ? bCircleHit :  msp.checkCircle(pos);
		}

		// 表示の反転.
		if(_bLastCheckCircle != bCircleHit)
		{
			// サークルの表示のみ変更.
			if(bCircleHit)
			{
				ZnUtils.playLabel(_circleMc, "in");
			}else{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = bCircleHit;
			// _bLastCheckCircle is the flag that setMonster checks before fading the circle out.
			_bLastCheckCircle = bCircleHit;
		}
		return(bCircleHit);
	}

	/** モンスターPOS上にあるかチェック */
	public override bool isHitPositon(AsPoint pos)
	{
		bool hitResult = false;
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			// The result is true if any slot reports a hit; slots after the first hit are not
			// asked.
			hitResult = hitResult ? hitResult :  msp.isHitPositon(pos);
		}
		return(hitResult);
	}

	/** ヒットチェック. */
	public override bool checkHit(AsPoint pos, object keyObj)
	{
		// findHitMonster stops at the first slot that hits, and that slot's checkHit has already
		// set its selection and added the TargetCursor entry.
		if(null != findHitMonster(pos, keyObj))
		{
			return(true);
		}
		return(false);
	}

	/**
	 * ランクアップアニメーションを開始
	 */
	public override void rankupIn()
	{
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			msp.rankupIn();
		}
	}
	/** ランクアップアニメ完了状態取得 */
	public override bool isRankupStay()
	{
		bool bStay = false;	// 一個でもstayなら.
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			bStay = bStay ? bStay : msp.isRankupStay();
		}
		return(bStay);
	}
	/** ランクアップアニメ終了状態取得 */
	public override bool isRankupEnd()
	{
		bool bEnd = false;	// 一個でもendなら.
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			bEnd = bEnd ? bEnd : msp.isRankupEnd();
		}
		return(bEnd);
	}
	/** ランクアップのアニメーション終了表示にする */
	public override void rankupOut()
	{
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			msp.rankupOut();
		}
	}

	/** 合成されるexp設定 */
	public override void setSynthExp(int val)
	{
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			msp.setSynthExp(val);
		}
	}

	/** 最後の挿入位置計算 */
	protected int _calcInsertIndex()
	{
		// Returns the first empty slot. When all ten are full it returns 9, so that slot's icon is
		// replaced.
		for(int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			if(null == (_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster)
			{
				return(i);
			}
		}
		return(_aSynthesizeParam.Count - 1);
	}

	/** サイズ取得 */
	public int calcSize()
	{
		int i = 0;
		for(int j = 0; j < _aSynthesizeParam.Count; j++)
		{
			if(null != (_aSynthesizeParam[j] as MonsterSynthesizeParam).m_monster)
			{
				i ++;
			}
		}
		return(i);
	}

	/** 残りの枠数 */
	public int calcRestSize()
	{
		// For example, three filled slots leave 7.
		return(10 - calcSize());
	}

	/** 指定モンスター設定インデックス取得 */
	public int indexOf(MonsterIconProf target)
	{
		for(int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			// The object casts force a reference comparison, so any == overload on the icon types
			// is bypassed. Returns -1 when the target is not found.
			if((object)(_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster == (object)target)
			{
				return(i);
			}
		}
		return(-1);
	}

	/** 指定indexの取得 */
	public MonsterSynthesizeParam findIndex(int index)
	{
		// An out-of-range index gives null instead of throwing.
		if(index < 0 || _aSynthesizeParam.Count <= index)
		{
			return(null);
		}
		return(_aSynthesizeParam[index] as MonsterSynthesizeParam);
	}
	/** 空いている最初のインデックス取得 */
	public int emptyIndex()
	{
		return(_calcInsertIndex());
	}

	/**
	 * @brief	指定条件一致しているモンスター合成ParamのArrayList取得
	 * @param	true:モンスターがいない箇所もインデックスに含める
	 */
	public ArrayList selectSynthesizeParam(bool bEnableNullMonster)
	{
		ArrayList ret = new ArrayList();
		for(int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			// With false, only filled slots are returned, in slot order. With true, all ten slots
			// are returned.
			if(null == (_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster
			&& false == bEnableNullMonster)
			{
				continue;
			}
			ret.Add(_aSynthesizeParam[i] as MonsterSynthesizeParam);
		}
		return(ret);
	}

	/** 指定ポジションがモンスター上にあるか検索 */
	public MonsterSyntheIcon findHitMonster(AsPoint pos, object keyObj)
	{
		// Slots after the first hit are not checked, so their m_bSelected keeps its previous
		// value.
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			if(msp.checkHit(pos, keyObj))
			{
				return(msp.m_monster);
			}
		}
		return(null);
	}

	/** モンスター取得 */
	public override MonsterSyntheIcon m_monster
	{
		// Returns the last filled slot's icon, so a null check on this object means "no material
		// placed".
		get{ return(m_lastMonster);}
	}
	/** モンスター取得. */
	public ArrayList m_aMonster
	{
		get
		{
			ArrayList aMonster = new ArrayList();
			ArrayList aMsp		 = selectSynthesizeParam(false);
			foreach(MonsterSynthesizeParam msp in aMsp)
			{
				aMonster.Add(msp.m_monster);
			}
			return(aMonster);
		}
	}
	/** モンスター取得 */
	public MonsterSyntheIcon m_lastMonster
	{
		get{
			if(0 == calcSize())
			{
				return(null);
			}
			// This relies on filled slots sitting at the front, so that index calcSize()-1 is the
			// last filled slot.
			return((_aSynthesizeParam[calcSize() - 1] as MonsterSynthesizeParam).m_monster);
		}
	}
	/** 一番上のモンスター */
	public MonsterSyntheIcon m_topMonster
	{
		get{
			if(0 == calcSize())
			{
				return(null);
			}
			return((_aSynthesizeParam[0] as MonsterSynthesizeParam).m_monster);
		}
	}

	/// 反転表示制御セット
	public override bool m_bReverse
	{
		// Only slot 0 receives the reverse flag.
		set{ (_aSynthesizeParam[0] as MonsterSynthesizeParam).m_bReverse = value; }
	}

	/** 合成に使われるexpを取得 */
	public int calcSynthExpTotal(MonsterSynthesizeParam baseSynthesizeParam)
	{
		// メタルボーナス分取得.
		int iMetalOffset = calcMetalBonus();
		// モンスター.
		ArrayList aMsp = selectSynthesizeParam(false);
		// Each filled slot's exp is added up, with the same-family bonus judged against the base
		// monster's m_familyId. The metal bonus from calcMetalBonus is added at the end.
		int iExpectExpTotal = 0;
		foreach(MonsterSynthesizeParam msp in aMsp)
		{
			// With no base monster, -1 is compared against each slot's family id.
			int iBaseFamilyId = (null != baseSynthesizeParam.m_monster) ? baseSynthesizeParam.m_monster.m_profMons.m_familyId : -1;
			int iFamilyId			= msp.m_monster.m_profMons.m_familyId;
			int iRank					= msp.m_monster.m_profMons.m_rank;
			int iNowExp				= msp.m_monster.m_profMons.m_nowExp;
			iExpectExpTotal += _calcSynthMonsterExp(iBaseFamilyId, iFamilyId, iRank, iNowExp, true);
		}
		// モンスター合計 + メタルボーナス.
		return(iExpectExpTotal + iMetalOffset);
	}

	/*
	 * モンスター追加時にgetされるexp総和を求める.
	 */
	private int _calcSynthMonsterExp(int baseFamilyId, int addFamilyId, int addMonsterRank, int addMonsterExp, bool bCalcSameTribeBonus)
	{
		// キャンペーンボーナスとチーム効果のボーナスを合成.
		double dNowExpProb = _normalizeExpProb(new List<double>(){_campainExpProb, _teamExpProb});
		// float型にして扱うと誤差が出てしまい、理論上の値よりも1低くなるので誤差を修正.
		double dAddMonsterExp = (ProfileMonsterSynthManager.getInstance().getRankExp(addMonsterRank) + addMonsterExp * _expProb) * dNowExpProb;
		// 同種族内の合成ではボーナスがつく.
		if (bCalcSameTribeBonus && baseFamilyId == addFamilyId)
		{
			dAddMonsterExp *= _sameBonusProb;
		}
		// Example: if getRankExp gives 200, nowExp is 100, _expProb is 1.0 and the combined
		// multiplier is 1.7, the result is 510. A same-family match with _sameBonusProb 1.5 gives
		// 765. Rounding to three places before Ceiling turns a product such as 510.0000000001 into
		// 510 rather than 511, while a real fraction like 510.25 still rounds up to 511.
		return AScomp.toInt(System.Math.Ceiling(System.Math.Round(dAddMonsterExp, 3)));
	}
	/** 経験値の倍率の演算 */
	private double _normalizeExpProb(List<double> aExpProb)
	{
		double dProb = 0;
		foreach(double iProb in aExpProb)
		{
			// The multipliers add up as increases over 1, not as products. Campaign 1.5 and team
			// 1.2 give 0.5 + 0.2 + 1 = 1.7, not 1.8. An empty list gives 1.0.
			dProb += System.Math.Round(iProb - 1, 3);
		}
		return System.Math.Round(dProb + 1, 3);
	}

	/** 追加モンスターのみでの合成に使われるexpを取得 */
	public int calcAddMonsterExp()
	{
		// モンスター.
		ArrayList aMsp						= selectSynthesizeParam(false);
		int iExpectExpTotal				= 0;
		foreach(MonsterSynthesizeParam msp in aMsp)
		{
			// speciesId is passed here, but the base id is -1 and the same-kind bonus is switched
			// off, so the id does not change the result.
			int iFamilyId			= msp.m_monster.m_profMons.m_speciesId;
			int iRank					= msp.m_monster.m_profMons.m_rank;
			int iNowExp				= msp.m_monster.m_profMons.m_nowExp;
			iExpectExpTotal += _calcSynthMonsterExp(-1, iFamilyId, iRank, iNowExp, false);
		}
		return(iExpectExpTotal);
	}

	/** 各モンスターのメタルボーナスを取得 */
	public int calcMetalBonus()
	{
		ArrayList aMsp = selectSynthesizeParam(false);
		int val = 0;
		foreach(MonsterSynthesizeParam msp in aMsp)
		{
			int iId = msp.m_monster.m_profMons.m_speciesId;
			// Each filled slot adds its own metal bonus by speciesId, so duplicates are counted
			// once per slot.
			val += _getMetalBonus(iId);
		}
		return(val);
	}

	/** ボーナスexpを取得. */
	public int calcExpBonus(MonsterSynthesizeParam baseSynthesizeParam)
	{
		int iAddExpTotal = calcAddMonsterExp();
		// モンスター.
		ArrayList aMsp						= selectSynthesizeParam(false);
		int iExpectExpTotal				= 0;
		foreach(MonsterSynthesizeParam msp in aMsp)
		{
			if (null == baseSynthesizeParam.m_monster)
			{
				continue;
			}
			int iFamilyId = msp.m_monster.m_profMons.m_speciesId;
			int iRank			= msp.m_monster.m_profMons.m_rank;
			int iNowExp		= msp.m_monster.m_profMons.m_nowExp;
			iExpectExpTotal += _calcSynthMonsterExp(baseSynthesizeParam.m_monster.m_profMons.m_speciesId, iFamilyId, iRank, iNowExp, true);
		}
		// The bonus is the total with the same-species multiplier measured against the base
		// monster, minus the plain total, for example 765 - 510 = 255. With no base monster every
		// slot is skipped, so the result is 0.
		return ((0 < iExpectExpTotal) ? iExpectExpTotal - iAddExpTotal : 0);
	}

	/** アニメ用キャッシュクリア */
	public void clearAnimCache()
	{
		if(null != _aSynthesizeParam[0])
		{
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).clearAnimCache();
		}
	}

	/** idからのメタルボーナスを取得 */
	private int _getMetalBonus(int id)
	{
		return(_profileMetalBonus.selectMetalBonus(id));
	}

	/**
	 * 全ての名前.
	 */
	private void _updateLeaderName()
	{
		// とりあえずずーっと非表示.
		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}
	/**
	 * アイコン群の表示更新.
	 * @note	先頭以外に表示するように.
	 */
	private void _updateIconDisp()
	{
		// Rank and name/level display are cleared on every filled slot, then switched back on for
		// all of them except the first.
		ArrayList aParam = selectSynthesizeParam(false);
		// ランクと名前Lv表示設定を初期化.
		for(int i = 0; i < aParam.Count; i++)
		{
			MonsterSynthesizeParam msp = (MonsterSynthesizeParam) aParam[i];
			msp.m_monster.m_bDispRank = false;
			msp.m_monster.m_bDispNameLv = false;
		}
		// 先頭以外に表示.
		for(int i = 1; i < aParam.Count; i++)
		{
			MonsterSynthesizeParam msp = (MonsterSynthesizeParam) aParam[i];
			msp.m_monster.m_bDispRank = true;
			msp.m_monster.m_bDispNameLv = true;
		}
	}

	/** モンスター情報表示 */
	public override void visibleInfo(bool bVisible)
	{
		// The panel is forced closed while no slot holds a monster.
		if (false == _isSetMosnster())
		{
			bVisible = false;
		}
		if(_bInfo != bVisible)
		{
			// リセット.
			_animTaskManager.forceEnd();
			_animTaskManager.release();
			// 情報mc.
			if(bVisible)
			{
				ZnUtils.playLabel(_infoMc, "in");
			}else{
				ZnUtils.playLabel(_infoMc, "out");
			}
			_bInfo = bVisible;
			_infoMc.visible = bVisible;
			// The metal bonus clip shows only when the panel opens and calcMetalBonus is positive.
			_metalBonusMc.visible = ((0 < calcMetalBonus()) && bVisible) ? true : false;

			// ダイアログ更新.
			_updateTeamBalloon(_infoMc, _teamExpProb, _teamGreatSuccessAddProb);
		}
		// 情報を更新.
		_updateInfo();
	}
	private void _updateTeamBalloon(MovieClip infoMc, double teamExpProb, double teamSuccessAddProb)
	{
		// 経験値のチーム効果.
		bool bExp = (1.001 < teamExpProb);
		// 大成功初期出現率上昇
		bool bSucc = (0.0001 < teamSuccessAddProb);
		// ダイアログ更新.
		DisplayObject baloon = infoMc.getChildByName("teamSkill2Mc");
		if(bExp)
		{
			string szExp = MessageManager.getInstance().getMessage(419);
			double dProb = teamExpProb - 1.0;
			// The excess over 1 is shown as a percentage: 1.15 gives "15%" and 1.125 gives
			// "12.5%". This balloon appears only above 1.001, and teamSkill1Mc appears only when
			// the success increase is above 0.0001.
			szExp = szExp.Replace("/percentage/", dProb.ToString("0.#%"));
			TextControl.setText(baloon.getChildByTree("textMc.textDt"), szExp, false, true, null);
			baloon.visible = true;
		}else{
			baloon.visible = false;
		}
		infoMc.getChildByName("teamSkill1Mc").visible = bSucc;
	}

	/** 何かモンスターが配置されているかチェック */
	private bool _isSetMosnster()
	{
		foreach(MonsterSynthesizeParam msp in _aSynthesizeParam)
		{
			if(null != msp.m_monster)
			{
				return(true);
			}
		}
		return(false);
	}

	/**
	 * @brief 名前取得
	 */
	protected override string _getName()
	{
		// An empty name, together with the _updateNameInfo override that does nothing, means this
		// object never writes its own name text.
		return(string.Empty);
	}

	/**
	 * @brief 名前のglb用テクスト更新.
	 */
	protected override void _updateNameInfo()
	{
		// 名前情報は、parent側で更新.
	}

	/** キャンペーンによる倍数設定 */
	public double m_campainExpProb {
		// The multiplier defaults of 1.0 leave exp unchanged. These setters only store values: the
		// new value is used by the next exp calculation or visibleInfo call and does not redraw
		// anything.
		set { _campainExpProb = value; }
	}
	/** チーム効果による倍数設定 */
	public double m_teamExpProb {
		set { _teamExpProb = value; }
	}
	/** チーム効果による大成功発生率アップ設定 */
	public double m_teamGreatSuccessAddProb {
		set { _teamGreatSuccessAddProb = value; }
	}
	/** 同一種による倍数ボーナス設定 */
	public double m_sameBonusProb {
		set { _sameBonusProb = value; }
	}
	/** 月額会員ボーナスによる倍数設定 */
	public double m_expProb {
		set { _expProb = value; }
	}

	/** 末尾追加したモンスターのインデックスPOS */
	public int getPosIndexLastAdd()
	{
		int iSize = calcSize();
		if(0 == iSize)
		{
			return(0);
		}
		// Returns 0 when nothing is placed, which is also a valid position index.
		return((_aSynthesizeParam[iSize - 1] as MonsterSynthesizeParamAddOne).m_posIndex);
	}

	/** 指定indexのモンスターのインデックスPOS */
	public int getPosIndexAt(int index)
	{
		if(index < 0 || _aSynthesizeParam.Count <= index)
		{
			return(0);
		}
		// An out-of-range index gives 0.
		return((_aSynthesizeParam[index] as MonsterSynthesizeParamAddOne).m_posIndex);
	}

	/** 空いているモンスターのインデックスPOS算出 */
	private int _findEmptyPosIndex()
	{
		// Returns the smallest value from 0 to 9 not held by a filled slot. For example, filled
		// slots with 0, 1 and 3 give 2, and stale indexes on empty slots are ignored.
		for(int i = 0; i < 10; i++)
		{
			bool bOk = true;
			for(int j = 0; j < _aSynthesizeParam.Count; j++)
			{
				if(null != (_aSynthesizeParam[j] as MonsterSynthesizeParam).m_monster
				 && (_aSynthesizeParam[j] as MonsterSynthesizeParamAddOne).m_posIndex == i)
				{
					bOk = false;
					break;
				}
			}
			if(bOk)
			{
				return(i);
			}
		}
		// ダメだよ.
		return(_aSynthesizeParam.Count - 1);
	}
}
