/*
 * Controls the on-screen panel for one monster slot on the synthesis screen. It holds the slot's
 * base, circle and info MovieClips and the MonsterSyntheIcon currently placed in it. setMonster
 * attaches or clears the icon and redraws the name. Each control call moves the base clip so it
 * sits over the icon. checkCircle and checkHit turn touch positions into circle animations,
 * selection flags and TargetCursor entries. The rank-up methods drive the rankupMc frame labels.
 * Protected hooks such as _control, _setMonster, _checkCirclePosX, _getName and _updateNameInfo
 * let subclasses change single steps.
 */
using pumpkin.display;

// 合成モンスター表示制御.
public class MonsterSynthesizeParam
{
	/** ベースmc */
	protected MovieClip _baseMc;
	/** サークルmc */
	protected MovieClip _circleMc;
	/** モンスター情報mc */
	protected MovieClip _infoMc;
	/** アイコン表示ユーティリティ */
	protected MonsterSyntheIcon _monster;
	/** モンスター対象か */
	protected bool _bOnMonster;
	/** 反転表示するか */
	protected bool _bReverse;
	/** 合成されるexp */
	protected int _synthExp;
	/** 情報表示してるか */
	protected bool _bInfo;
	/** 名前、Lv表示するか */
	protected bool _bDispNameLv;
	/** 表示文字数 */
	protected static int NAME_LENGTH = 13;

	/**
	 * コンストラクタ
	 */
	public MonsterSynthesizeParam(MovieClip baseMc, MovieClip circleMc, MovieClip infoMc)
	{
		// A new panel starts with no monster and with the circle not lit. The name and rank
		// children stay hidden until visibleGauge or _updateInfo shows them again.
		_baseMc   = baseMc;
		_circleMc = circleMc;
		_infoMc   = infoMc;
		_bOnMonster = false;
		// 名前とか消しとく.
		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}

	/**
	 * モンスター取得
	 */
	public virtual MonsterSyntheIcon m_monster
	{
		get { return _monster; }
	}

	/** 反転表示制御セット */
	public virtual bool m_bReverse
	{
		set{ _bReverse = value; }
	}
	/** 名前、Lv表示制御 */
	public bool m_bDispNameLv
	{
		get { return _bDispNameLv; }
		set{ _bDispNameLv = value; }
	}

	/** 解放 */
	public virtual void release()
	{
	}

	/** 制御 */
	public virtual void control()
	{
		// Nothing happens until a monster is set. The _control hook runs after the icon's own
		// update and before the panel is repositioned.
		if (null != _monster)
		{
			_monster.control();
			_control();
			// 親からの位置に相対的に位置を変更.
			AsPoint pos = _monster.m_orgPos;
			// The icon's original position goes from its layer to global space, then into the
			// space of baseMc's parent, so baseMc follows the icon each frame however the layers
			// are nested.
			pos = _monster.layerToGlobal(pos);
			pos = new AsPoint(_baseMc.parent.globalToLocal(pos.v));
			_baseMc.x = pos.x;
			_baseMc.y = pos.y;
		}
	}

	/** 制御するもの */
	protected virtual void _control()
	{
	}

	/**
	 * モンスター情報表示
	 */
	public virtual void visibleInfo(bool bVisible)
	{
		if (null != _monster)
		{
			// Labels play only when the requested state differs from _bInfo, so repeated calls
			// don't restart the in or out animation. With no monster, the clip is hidden at once
			// and no out label is played.
			if(_bInfo != bVisible)
			{
				// 情報mc.
				if(bVisible)
				{
					ZnUtils.playLabel(_infoMc, "in");
				}else{
					ZnUtils.playLabel(_infoMc, "out");
				}
				_bInfo = bVisible;
				_infoMc.visible = bVisible;
			}
		}else{
			// モンスター非選択.
			_infoMc.visible = false;
			_bInfo = false;
		}
		// 情報を更新.
		_updateInfo();
	}

	/**
	 * モンスターゲージ表示
	 */
	public virtual void visibleGauge(bool bVisible)
	{
		// 名前、ランクも表示制御.
		_baseMc.getChildByName("TextMc").visible = true;
		_baseMc.getChildByName("rankMc").visible = true;
		// ゲージmcは表示可能.
		_baseMc.getChildByName("gaugeMc").visible = bVisible;
		// The level-up text inside the gauge is hidden on every call, whatever bVisible is.
		_baseMc.getChildByTree("gaugeMc.lvUpTextMc").visible = false;
	}

	/**
	 * モンスターアイコン表示の情報部分更新
	 */
	protected virtual void _updateInfo()
	{
		if(null != _monster)
		{
			// 名前、ランク、レベル表示設定.
			_updateNameInfo();
		}
		// モンスターに関わらず消しとく.
		_baseMc.getChildByName("TextMc").visible = _bInfo;
		// Name and rank visibility follows _bInfo, so they appear only while the info panel is
		// open.
		_baseMc.getChildByName("rankMc").visible = _bInfo;
	}

	/** モンスター設定情報時の変更 */
	public virtual void setMonster(MonsterSyntheIcon monster)
	{
		// Passing the icon that is already set skips the state change, but the circle reset below
		// still runs.
		if (_monster != monster)
		{
			// 状態変更
			bool bMonster = (null != monster);
			_monster = monster;
			_setMonster(bMonster);

			// アイコン表示に情報表示.
			if (bMonster)
			{
				// A new icon takes the stored reverse flag and leaves icon mode before its name is
				// drawn. Clearing with null only runs the _setMonster hook.
				_monster.m_bFlipX = _bReverse;
				_monster.m_bIcon	= false;
				_updateNameInfo();
			}
		}
		// モンスター判定をfalseに.
		if(_bOnMonster)
		{
			// サークルの点滅表示を消しとく.
			if("end" != AScomp.currentFrameLabel(_circleMc))
			{
				// The out label is skipped when the circle clip already rests on "end", so a
				// finished fade is not replayed.
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = false;
		}
	}

	/** モンスター設定情報時の変更するモノ */
	protected virtual void _setMonster(bool bMonster)
	{
	}

	/**
	 * サークル描画上で指定位置にカーソル（タッチ位置）があるかチェック..
	 */
	public virtual bool checkCircle(AsPoint pos)
	{
		// The circle clip is tested first. Only for points with y below 576 is the
		// _checkCirclePosX hook asked, and the base class answers false there. The circle
		// animation changes only when the result flips, and _bOnMonster keeps the result so
		// setMonster can fade the circle out.
		bool bCircleHit = AScomp.hitTestPoint(_circleMc, pos.x, pos.y);
		if(false == bCircleHit)
		{
			// かぶってない場合は背景上にあるか.
			if(pos.y < 576f)
			{
				bCircleHit = _checkCirclePosX(pos.x);
			}
		}

		// 表示の反転.
		if(_bOnMonster != bCircleHit)
		{
			// サークルの表示のみ変更.
			if(bCircleHit)
			{
				ZnUtils.playLabel(_circleMc, "in");
			}else{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = bCircleHit;
		}
		return(bCircleHit);
	}

	/** X位置検索 */
	protected virtual bool _checkCirclePosX(float  pos)
	{
		return(false);
	}

	/** モンスターPOS上にあるかチェック */
	public virtual bool isHitPositon(AsPoint pos)
	{
		// Precondition: _monster must be set; checkHit checks this before calling.
		return(_monster.isHitGlobalPos(pos));
	}

	/** ヒットチェック. pos:指定ポジション */
	public virtual bool checkHit(AsPoint pos, object keyObj)
	{
		if (null != _monster)
		{
			// ヒット判定制御
			if(isHitPositon(pos))
			{
				// On a hit, the icon's collision point is registered with TargetCursor under
				// keyObj with 0. m_bSelected both records the result and is the value returned.
				TargetCursor.getInstance().addPointedPos(keyObj, 0, _monster.m_collisionGlobalPos);
				_monster.m_bSelected = true;
			}else{
				_monster.m_bSelected = false;
			}
			return(_monster.m_bSelected);
		}
		return(false);
	}

	/**
	 * ランクアップアニメーションを開始
	 */
	public virtual void rankupIn()
	{
		ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"), "in");
	}
	/** ランクアップアニメ完了状態取得 */
	public virtual bool isRankupStay()
	{
		return(AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "stay");
	}
	/** ランクアップアニメ終了状態取得 */
	public virtual bool isRankupEnd()
	{
		return(AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "end");
	}
	/** ランクアップのアニメーション終了表示にする */
	public virtual void rankupOut()
	{
		// From "stay" the out animation plays; from any other frame the clip is stopped on "stop".
		if(isRankupStay())
		{
			ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"), "out");
		}else{
			ZnUtils.StopLabel(_baseMc.getChildByName("rankupMc"), "stop");
		}
	}

	/**
	 * 名前取得
	 */
	protected virtual string _getName()
	{
		// The nickname, a full-width space, message 212 and the display level are joined, and
		// _updateNameInfo measures the length of this string.
		return (_monster.m_profMons.m_nick + "　" + MessageManager.getInstance().getMessage(212)+_monster.m_profMons.m_dispLevel);
	}

	/**
	 * 名前表示情報.
	 */
	protected virtual void _updateNameInfo()
	{
		string szName = _getName();
		TextControl tc = TextControl.setText(_baseMc.getChildByTree("TextMc.TextDt"), szName, false, true, null);
		// 表示初期値は中心なので、後は、半分ずらせば良い.
		float fShift = (NAME_LENGTH - szName.Length) * tc.m_textHeight / 2;
		// The rank mark moves by half the unused width. For example, a 9-character name with a
		// text height of 20 gives (13 - 9) * 20 / 2 = 40.
		_baseMc.getChildByTree("rankMc.baseMc").x = fShift;
		// The rank frame label is looked up in A_LABEL_RANK by m_rank, so the rank must be a valid
		// index into that array.
		ZnUtils.StopLabel(_baseMc.getChildByTree("rankMc.baseMc"), MonsterCommon.A_LABEL_RANK[_monster.m_profMons.m_rank]);
	}

	/**
	 * 合成されるexp設定.
	 */
	public virtual void setSynthExp(int val)
	{
		_synthExp = val;
	}
}
