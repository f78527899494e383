/*
 * Plays a full-screen magic critical animation on the battle ground layer. The effect pins the
 * animation to the screen origin and sends its background colour to the monster each frame. When
 * the clip reaches "end", it is removed and the effect asks to be released.
 */
using pumpkin.display;
using UnityEngine;
using pumpkin.swf;
using pumpkin.geom;

/// <summary>
/// 魔法クリティカルの演出
/// </summary>
public class EffectMagicCritical : EffectBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mons">演出を出すモンスター</param>
	public EffectMagicCritical(BattleMonster mons)
	{
		_mons = mons;
		_mc = ResourceManager.getInstance().createResource("action", getSwfPath());
		// The clip goes on the ground sprite of the monster's manager, not on a caller-given
		// parent.
		_mons.m_manager.m_battleParam.m_sprGround.addChild(_mc);
	}
	
	/// <summary>
	/// 演出が使用するSWFのパス
	/// </summary>
	/// <returns>SWFのパス</returns>
	public static string getSwfPath()
	{
		return "Effect/MagicCritical.swf";
	}
	
	/// <summary>
	/// 廃棄処理
	/// </summary>
	public override void release()
	{
		base.release();
	}
	
	/// <summary>
	/// 演出のリクエスト廃棄判定
	/// </summary>
	public override bool m_bRequestRelease { get { return _mc == null ; } }
	
	/// <summary>
	/// プロセス
	/// </summary>
	public override void control()
	{
		if(_mc != null)
		{
			//背景色だけ追従
			_updateBackColor();

			// The global origin is turned into ground-local coordinates each frame, so the clip
			// stays at the top-left of the screen even when the ground scrolls.
			Vector2 localPos = _mons.m_manager.m_battleParam.m_sprGround.globalToLocal(new Vector2());
			_mc.x = localPos.x;
			_mc.y = localPos.y;

			//アニメーション終了
			if(_mc.currentLabel == "end")
			{
				_mc.parent.removeChild(_mc);
				// Clearing _mc stops later control calls and makes m_bRequestRelease true.
				_mc = null;
			}
		}
	}
	/// <summary>
	/// 背景の色更新
	/// </summary>
	protected virtual void _updateBackColor()
	{
		if (_mc != null)
		{
			MovieClip backMc = _mc.getChildByName("backColor") as MovieClip;
			// The colour is copied from the animated "backColor" child and sent as a
			// BATEVENT_SET_BACK_COLOR event, so listeners can tint the background to match.
			ColorTransform color = ASutil.NewColorTransform( backMc.colorTransform );
			
			_mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this, color));
		}
	}

	private MovieClip _mc;				//対象となるMC
	private BattleMonster _mons;			//対象となるモンスター
}
