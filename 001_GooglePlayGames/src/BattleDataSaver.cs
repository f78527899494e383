/*
 * Saves a snapshot of the current battle encounter to a temporary file, and later replays that
 * snapshot into a new battle so it can resume. The file name is an MD5 hash of the profile user's
 * name plus ".dmp", so each user gets their own file. initialize must run first, because load and
 * save use the file object without a null check. save writes one Hashtable under fixed keys, and
 * resumeData reads the same keys back, so a key renamed on one side breaks resume. load keeps the
 * file's data only while the profile has a resume type set; otherwise it clears the file.
 */
using System.Collections;

//---------------------------------------------------------------------------------------
//! 戦闘データセーブ
//---------------------------------------------------------------------------------------
public class BattleDataSaver
{
	public BattleDataSaver()
	{
	}

	//! 初期化
	public void initialize()
	{
		MD5 md5 = new MD5();
		_filer = new TemporaryFile(md5.hash(ProfileSystem.m_profileUser.m_name) + ".dmp", false);
	}

	//! クリア
	public void clear()
	{
		if(_filer != null) {
			_filer.clear();
		}
		// Resetting to an empty table makes m_encountAreaIdx return 0 and isExistResumeData return
		// false until the next load.
		_loadData = new Hashtable();
	}

	//! クエスト種別チェック
	public bool isParadeResume(int type)
	{
		// Returns true for the four listed quest types; every other value, including
		// EquestType.NULL, gives false.
		switch (type) {
		case EquestType.ORDER:
		case EquestType.JOURNEY:
		case EquestType.JOURNEY_START:
		case EquestType.JOURNEY_END:
			return true;
		}
		return false;
	}

	//! セーブ
	public void save(int encountIdx, BattleParam param, ArrayList aMonster, ItemManager itemMgr)
	{
		// Every key written here is read back under the same name by resumeData, and its value
		// types must match how resumeData converts them.
		Hashtable data = new Hashtable();
		data["encountIdx"] = encountIdx;
		data["scrollPos"] = param.m_bgManager.m_bgInfo.m_scrollPos;
		data["aUseItem"] = param.m_resultParam.m_aUseItem;

		data["aMonster"]     = _createMonsterData(aMonster);
		data["aMonsKillInfo"] = param.m_resultParam.getNetMonsKillInfoAry();
		data["aItemEffect"]   = param.m_resultParam.getNetCourceItemEffectAry();
		// This first holds the drops already collected; ItemDrop objects still on the field are
		// added in the loop below, so on resume they come back as collected items.
		data["aItem"]        = new ArrayList();
		foreach (ItemInfo item in param.m_resultParam.m_aItemList) {
			Hashtable h = new Hashtable();
			h["id"] = item.m_spec.m_itemId;
			h["monsId"] = item.m_uniqueId;
			(data["aItem"] as ArrayList).Add(h);
		}
		// Only item ids are stored, so resumeData rebuilds these boxes with unique id 0.
		data["aTreasure"] = new ArrayList();
		foreach (ItemInfo item in param.m_resultParam.m_aFieldTreasureBox) {
			(data["aTreasure"] as ArrayList).Add(item.m_spec.m_itemId);
		}
		// Uncollected gold on the field is added to the collected total, e.g. result gold 100 plus
		// field coins of 20 and 30 saves 150.
		int gold = param.m_resultParam.m_gold;

		// 余った戦利品を詰め替え
		data["aRemainTreasure"] = new ArrayList();
		ArrayList aItemBase = itemMgr.getItemList();
		for (int i = 0; i < aItemBase.Count; ++i) {
			// Field treasure boxes are not collected yet, so their position and owning monster are
			// saved so resumeData can place them back. A box with no monster stores -1.
			if (aItemBase[i] is ItemFieldBox) {
				ItemFieldBox fitem = aItemBase[i] as ItemFieldBox;
				Hashtable h = new Hashtable();
				h["posX"] = fitem.m_pos.x;
				h["posY"] = fitem.m_pos.y;
				ProfileMonster prof = fitem.m_profMons;
				int profKey = (prof != null) ? prof.m_uniqId : -1;
				h["monsterUniqId"] = profKey;
				(data["aRemainTreasure"] as ArrayList).Add(h);
			} else if (aItemBase[i] is ItemGold2) {
				ItemGold2 gitem = aItemBase[i] as ItemGold2;
				gold += gitem.m_info.m_numGold;
			} else if (aItemBase[i] is ItemDrop) {
				ItemDrop titem = aItemBase[i] as ItemDrop;
				Hashtable h = new Hashtable();
				h["id"] = titem.m_info.m_spec.m_itemId;
				h["monsId"] = titem.m_info.m_uniqueId;
				(data["aItem"] as ArrayList).Add(h);
			}
		}
		data["gold"] = gold;

		// The "damage" key is left out when there is no max damage info; resumeData checks for its
		// absence.
		if (param.m_maxDamageInfo != null) {
			data["damage"] = param.m_maxDamageInfo.getDamageInfoHashData();
		}

		data["sumHashData"] = param.getSumHashData();

		_filer.save(data);
	}

	//! モンスターデータ作成
	protected ArrayList _createMonsterData(ArrayList aMonster)
	{
		ArrayList ret = new ArrayList();
		foreach (BattleMonster item in aMonster) {
			// Friendly monsters are skipped; only non-friend monsters are saved.
			if (item.m_bFriend == false) {
				ProfileMonster prof = item.m_profMons;
				Hashtable data = new Hashtable();

				data["id"] = prof.m_uniqId;
				data["bDead"] = prof.m_bDead;
				// HP 0 marks the monster dead both in the saved data and in its profile itself.
				if (item.m_hp == 0) {
					data["bDead"] = true;
					prof.m_bDead = true;
				}
				data["HP"] = item.m_hp;
				data["MP"] = item.m_mp;
				data["praise"] = item.m_numPraise;
				data["numKill"] = item.m_status.m_kill;
				data["strategy"] = prof.m_strategy;
				AsPoint formationPos = prof.m_formationPos;
				// Positions are stored as strings built from AScomp.toInt, and resumeData reads
				// them back with AScomp.toFloat.
				data["formationX"] = AScomp.toInt(formationPos.x).ToString();
				data["formationY"] = AScomp.toInt(formationPos.y).ToString();

				data["aPermit"] = new ArrayList();
				// The permit list is saved in index order, because resumeData restores each entry
				// by its index through setSkillPermitId.
				ArrayList tmp = prof.m_aPermitSkill.Clone() as ArrayList;
				for (int i = 0; i < tmp.Count; ++i) {
					(data["aPermit"] as ArrayList).Add(tmp[i]);
				}
				data["exp"] = prof.m_nowExp;

				ret.Add(data);
			}
		}
		return ret;
	}

	//! 探索データ取得
	public int m_encountAreaIdx
	{
		get {
			// Gives 0 when nothing is loaded or the key is missing; isExistResumeData treats only
			// values above 0 as resumable.
			return (_loadData != null && _loadData.ContainsKey("encountIdx")) ? AScomp.toInt(_loadData["encountIdx"]) : 0;
		}
	}

	//! 戦闘情報取得
	public ArrayList m_aEncountMonsKillInfo
	{
		get {
			// Returns a shallow copy, so callers cannot change the stored list; before resumeData
			// runs it gives an empty list.
			return (_aEncountMonsKillInfo != null) ? _aEncountMonsKillInfo.Clone() as ArrayList : new ArrayList();
		}
	}

	//! ロード
	public void load()
	{
		// With no resume type set, the saved file is cleared instead of read.
		if(ProfileSystem.getInstance().m_resumeType != EquestType.NULL) {
			_loadData = _filer.load();
		} else {
			clear();
		}
	}

	//! レジュームデータが存在するかチェック
	public bool isExistResumeData()
	{
		return (isParadeResume(ProfileSystem.getInstance().m_resumeType) &&
				m_encountAreaIdx > 0);
	}

	//! レジュームデータ再現
	public int resumeData(BattleParam param, ArrayList aBattleMonster, ItemManager itemMgr)
	{
		// Assumes load has filled _loadData with every key save writes.
		Hashtable data = _loadData;

		param.m_resultParam.m_aUseItem = data["aUseItem"] as ArrayList;
		// アイテム減らす
		ArrayList aUseItem = data["aUseItem"] as ArrayList;
		foreach (Hashtable useItem in aUseItem) {
			int category = AScomp.toInt(useItem["category"]);
			int id = AScomp.toInt(useItem["id"]);
			int num = AScomp.toInt(useItem["num"]);
			// Subtracts the saved usage from the user's stock, e.g. 5 owned minus num 2 sets 3.
			// Each call subtracts again, so run it once per loaded snapshot.
			ProfileSystem.m_profileUser.setItemNum(category, id, ProfileSystem.m_profileUser.getItemNum(category, id) - num);
		}
		ArrayList aProfMons = param.m_profJourney.getEncountAllProfMonsAry();
		ArrayList aKillInfo = data["aMonsKillInfo"] as ArrayList;
		// Each kill entry is matched to an encounter profile monster by uniqId; an entry with no
		// match is skipped.
		foreach (Hashtable killInfo in aKillInfo) {
			foreach (ProfileMonster prof in aProfMons) {
				if (AScomp.toInt(killInfo["uniqId"]) == prof.m_uniqId) {
					param.addResumeKillMonster(prof, AScomp.toInt(killInfo["killType"]), AScomp.toInt(killInfo["overKill"]), killInfo["aKiller"] as ArrayList);
					break;
				}
			}
		}
		// This is the list that m_aEncountMonsKillInfo later hands out copies of.
		_aEncountMonsKillInfo = param.m_aNowEncountMonsKillInfo;
		param.winOneEncount();

		// 戦闘中に拾ったアイテムの効果を加算
		foreach (Hashtable itemEffect in data["aItemEffect"] as ArrayList) {
			param.m_resultParam.addCourceItemEffect(new CourceItemEffect(
				AScomp.toInt(itemEffect["category"]),
				AScomp.toInt(itemEffect["id"]),
				(itemEffect["aTargetMons"] as ArrayList).Clone() as ArrayList));
		}
		// ドロップ品
		foreach (Hashtable item in data["aItem"] as ArrayList) {
			ItemInfo itemInfo = new ItemInfo(ItemSpec.getSpecFromId(AScomp.toInt(item["id"])), AScomp.toInt(item["monsId"]));
			param.m_resultParam.m_aItemList.Add(itemInfo);
		}
		// 宝箱品
		foreach (int item in data["aTreasure"] as ArrayList) {
			// Unique id 0 is used because save stored only the item id.
			ItemInfo itemInfo = new ItemInfo(ItemSpec.getSpecFromId(item), 0);
			param.m_resultParam.m_aFieldTreasureBox.Add(itemInfo);
		}
		// 残った戦利品
		foreach (Hashtable item in data["aRemainTreasure"] as ArrayList) {
			// フィールドに置く宝箱の取得
			AsPoint pos = new AsPoint();
			pos.x = AScomp.toInt(item["posX"]);
			pos.y = AScomp.toInt(item["posY"]);
			ProfileMonster profMons = null;
			int key = AScomp.toInt(item["monsterUniqId"]);
			// -1 or an id not found among the treasure box monsters both leave the box with no
			// owner.
			if (key != -1) {
				foreach (ProfileMonster mons in param.m_profJourney.m_treasureBox.m_aProfMons) {
					if (mons.m_uniqId == key) {
						profMons = mons;
						break;
					}
				}
			}
			itemMgr.addResumeFieldTreasureBox(pos, profMons);
		}

		// データ再現
		foreach (Hashtable monsData in data["aMonster"] as ArrayList) {
			// A saved entry restores only the battle monster whose profile uniqId matches;
			// unmatched monsters keep their current values.
			foreach (BattleMonster mons in aBattleMonster) {
				if (AScomp.toInt(monsData["id"]) == mons.m_profMons.m_uniqId) {
					ProfileMonster prof = mons.m_profMons;

					if (AScomp.toBoolean(monsData["bDead"])) {
						mons.changeCoffinMonster();
					}
					mons.setExtraParam(AScomp.toInt(monsData["praise"]), AScomp.toInt(monsData["numKill"]));

					prof.m_strategy = AScomp.toInt(monsData["strategy"]);
					prof.m_formationPos.x = AScomp.toFloat(monsData["formationX"]);
					prof.m_formationPos.y = AScomp.toFloat(monsData["formationY"]);
					mons.m_posX = AScomp.toFloat(monsData["formationX"]);
					mons.m_posY = AScomp.toFloat(monsData["formationY"]);
					for (int i = 0; i < (monsData["aPermit"] as ArrayList).Count; ++i) {
						bool permit = AScomp.toBoolean((monsData["aPermit"] as ArrayList)[i]);
						prof.setSkillPermitId(i, permit);
					}
					prof.m_nowExp = AScomp.toInt(monsData["exp"]);
					mons.battleEndAddExp(0, 0, true);
					// HP and MP are assigned after the calls above, so the saved values are the
					// ones left on the status.
					mons.m_status.m_hp = AScomp.toInt(monsData["HP"]);
					mons.m_status.m_mp = AScomp.toInt(monsData["MP"]);
					break;
				}
			}
		}
		param.m_resultParam.m_gold = AScomp.toInt(data["gold"]);
		Hashtable damage = data["damage"] as Hashtable;
		// When no damage was saved, m_maxDamageInfo is left as it is.
		if (damage != null) {
			param.m_maxDamageInfo = new DamageInfo(-1, -1, 0, 0, 0);
			param.m_maxDamageInfo.setDamageInfoHashData(damage);
		}
		param.setSumHashData(data["sumHashData"] as Hashtable);

		int scrollEncountIdx = AScomp.toInt(data["encountIdx"]);
		// The background scroll is advanced only when the saved encounter index is above 0; that
		// same index is returned.
		if (scrollEncountIdx > 0) {
			param.m_bgManager.m_bgInfo.addCount(AScomp.toFloat(data["scrollPos"]));
		}
		return scrollEncountIdx;
	}

	private TemporaryFile _filer = null;
	private ArrayList _aEncountMonsKillInfo = null;
	private Hashtable _loadData = null;
}
