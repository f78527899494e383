/*
 * Builds a monster icon clip directly from a ProfileMonster and measures a recommended display
 * scale and vertical centre for it. DbMonsterIconProf overrides the icon-creation hook to
 * construct a DbMCMonsterIconProf, and stores that one object in both _mcMonsIconProf and _mcMons.
 * When the base class signals that the monster clip exists, the clip subclass does three things
 * before passing control back to the base hook: it freezes the clip on the "stop" motion, removes
 * the shadow, and measures the "monster" child.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using UnityEngine;

//! モンスター画像クラス

//! モンスター画像(Movieclip)
public class DbMCMonsterIconProf : MCMonsterIconProf
{
	/// <summary>
	/// Set only by _calcRecommendIconScale. It is 0.8 times a factor of at most 1, rounded to two
	/// places, so it never exceeds 0.8.
	/// </summary>
	protected		float							_recommendIconScale;	////!<より大きくならないようおすすめのスケール	
	/// <summary>
	/// Offset that moves the centre of the monster's bounds onto the clip origin. Example: top -100
	/// and bottom 0 give (0 - -100) / 2 - 0 = 50.
	/// </summary>
	protected		int								_recommendCenterY;		////!<より大きくならないようおすすめのY軸位置	

	public DbMCMonsterIconProf(ProfileMonster profMons, bool bCoffin) : base(profMons, bCoffin)
	{}

	public override void release()
	{
		base.release();
	}


	public float m_recommendIconScale
	{
		get
		{
			return _recommendIconScale;
		}
	}

	public int m_recommendCenterY
	{
		get
		{
			return _recommendCenterY;
		}
	}

	public float m_defaultIconScale
	{
		set
		{
			// The scale is rounded to two places before the comparison, so a change beyond the
			// second decimal does not trigger _calcIconScale.
			value = ZnUtils.numberRound(value, 2);
			if (_defaultIconScale != value)
			{
				_defaultIconScale = value;
				_calcIconScale();
			}
		}
		get { return _defaultIconScale; }
	}

	public int m_defaultCenterY
	{
		set
		{
			if (_defaultCenterY != value)
			{
				_defaultCenterY = value;
			}
		}
		get { return _defaultCenterY; }
	}

	/// <summary>
	/// The recommended values are computed first, before the base implementation runs.
	/// </summary>
	protected override void _afterCreateMonsClip()
	{
		_calcRecommendIconScale();

		base._afterCreateMonsClip();
	}

	//! おすすめのアイコンスケール＆位置の取得
	protected    void _calcRecommendIconScale()
	{
		//	待機モーションを指定
		setMotion("stop", true, false);

		//	影を削除する
		DisplayObject   shadow = _mcMons.getChildByTree("monster.shadow");
		// The shadow is removed before measuring, so its size is not counted in the width and
		// height.
		if (shadow != null)
		{
			(_mcMons.getChildByName("monster") as DisplayObjectContainer).removeChild(shadow);
		}

		//	最終結果
		AsPoint   result = new AsPoint(_mcMons.getChildByName("monster").width, _mcMons.getChildByName("monster").height);  //!< 最終結果

		float _adjust;

		// Only height limits the scale; an image that is wider than 160 but no taller keeps a
		// factor of 1. Example: height 200 gives 160 / 200 = 0.8, then 0.8 * 0.8 = 0.64.
		if (result.x > 160.0f || result.y > 160f)
		{
			_adjust = 1.0f;

			//	縦は指定値を上限にしておく
			if (result.y > 160.0f)
			{
				_adjust = 160.0f / result.y;
			}
		}
		else
		{
			_adjust = 1;
		}

		//pivotに対してどれくらい引いていいか
		const float addPivot = 0.8f;
		_recommendIconScale = _adjust * addPivot;
		_recommendIconScale = ZnUtils.numberRound(_recommendIconScale, 2);

		Rectangle   rBase = AScomp.getRect(_mcMons.getChildByName("monster"), _mcMons);
		_recommendCenterY = AScomp.toInt(Mathf.Round((rBase.bottom - rBase.top) / 2.0f - rBase.bottom));

		return;
	}

}

//! モンスターのマスターロードを経由しないで、モンスター画像を生成する
public class DbMonsterIconProf : MonsterIconProf
{
	public DbMonsterIconProf(ProfileMonster prof):
		base(prof)
	{}

	public override void release()
	{
		base.release();
	}

	public DbMCMonsterIconProf m_dbMcMons
	{
		// Null before the clip is created, or when the created clip is not a DbMCMonsterIconProf.
		get { return _mcMonsIconProf as DbMCMonsterIconProf; }
	}

	//! MC画像の生成
	protected override void _createMCMonsterIcon(int speciesId, bool bDispCoffin)
	{
		// speciesId is not used; the clip is built from the stored profile instead.
		_mcMonsIconProf			= new DbMCMonsterIconProf(_profMons, bDispCoffin);

		_mcMons					= _mcMonsIconProf;
	}

}
