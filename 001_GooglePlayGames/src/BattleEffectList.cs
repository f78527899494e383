/*
 * Battle-screen effects built from clips loaded out of swf resources. One group plays captions:
 * each plays an "in" label, may fire a callback once its clip reaches "end", and an outer team
 * caption drives an inner victory-count caption's in and out. EffectFbg creates up to three clips
 * from one swf, as front, back and ground layers under separate parents, and applies visibility,
 * position, scale, color and pause to whichever layers exist. EffectFbg asks to be released once
 * every layer shows "end". Its subclasses and the follow effects reposition themselves on each
 * control() call from a monster's global point.
 */
using UnityEngine;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;


public sealed class EffectCaptionQuestStart : EffectInStayOut
{
	// .ctor
	///////////////////////////////////////
	public EffectCaptionQuestStart(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbEnded) : base(ResourceManager.getInstance().createResource("QuestStartMc", "Caption/CaptionParade.swf"), parent, new AsPoint(512, 288))
	{
		// control() fires this callback the first time the clip's current label is "end".
		_cbEnded = cbEnded;
		m_autoOutFrame = 30;
		playIn();
	}

	// privates
	///////////////////////////////////////
	private ZnCallback.DefaultCallback		_cbEnded;

	// methods
	///////////////////////////////////////
	// override
	public sealed override void control()
	{
		if(_mcEffect != null){
			// Clearing the callback right after calling it makes it fire once, even if the clip
			// stays on "end" for several frames.
			if(_mcEffect.currentLabel == "end" && _cbEnded != null){
				_cbEnded();
				_cbEnded = null;
			}
		}
		
		// The base update runs on every call, whether or not the callback fired.
		base.control();
	}
	
	public sealed override void release()
	{
		// The callback is dropped before the base release, so a released caption can never invoke
		// it.
		_cbEnded = null;
		base.release();
	}
}



public class EffectCaptionTeamMemberBattle : EffectCaption
{
	/// <summary>
	/// The inner caption's in and out are driven by this class: startVictoryCount, endLoop and
	/// playOut.
	/// </summary>
	private EffectCaptionVictoryCount _victoryCount;

	public EffectCaptionTeamMemberBattle(MovieClip mc, DisplayObjectContainer parent, string name, int win, int continuous, int total):
	base(mc, parent, Config.SCREEN_CENTER_POS, -1)
	{
		// The inner caption is parented to the "victoryCountPos" node of this caption's clip, so
		// it moves with the caption.
		_victoryCount = new EffectCaptionVictoryCount(mc.getChildByName( "victoryCountPos" ), name, win, continuous, total);
	}

	public static string getSwfPath{
		get{
			return "Caption/CaptionGhostEncount.swf";
		}
	}

	public override void release()
	{
		base.release();
	}


	public void startVictoryCount()
	{
		// The constructor does not call this, so the caller chooses when the count animates in.
		_victoryCount.playIn();
	}

	public override void endLoop()
	{
		base.endLoop();
		// The count leaves with the caption, both when the loop ends and on an explicit playOut.
		_victoryCount.playOut();
	}

	public override void playOut()
	{
		base.playOut();
		_victoryCount.playOut();
	}
}


///////////////////////////////////////////////////////////////////////////////
//	チームで挑戦するグループ戦闘の勝敗エフェクト
///////////////////////////////////////////////////////////////////////////////
public class EffectCaptionVictoryCount : EffectOneMc
{
	public EffectCaptionVictoryCount(DisplayObject parent, string name, int win, int continuous, int total)
	{
		// The clip is created from the class's static swf path and added to the given parent,
		// which must be a DisplayObjectContainer.
		_mcEffect = ResourceManager.getInstance().createResource("VictoryCountMc", getSwfPath);

        (parent as DisplayObjectContainer).addChild(_mcEffect);

		string caption = Printf.printf( MessageManager.getInstance().getMessage(2386), name );	//「{0}の勝敗」
		TextControl.setText( m_mcEffect.getChildByTree("windowMc.playerTitleMc.textDt"), caption );

		// The win, continuous and total counts are written into the "windowMc" child by
		// TeamMemberBattle.setVictoryCount.
		TeamMemberBattle.setVictoryCount( (m_mcEffect.getChildByName("windowMc") as MovieClip), win, continuous, total );
	}

	public static string getSwfPath{
		get{
			return "Caption/CaptionGhostEncount.swf";
		}
	}

	public override void release()
	{
		base.release();
	}

	public void playIn()
	{
		ZnUtils.playLabel( _mcEffect, "in" );
	}
	
	public void playOut()
	{
		ZnUtils.playLabel( _mcEffect, "out" );
	}
}



public class EffectCarriageCounter : EffectFbg
{
	public EffectCarriageCounter(CreatureCarriage carriage) : base(true)
	{
		// All three layers share the carriage's "effectNull" node as parent. With the base name
		// "wrap", the clips looked up are "wrap_front", "wrap_back" and "wrap_ground".
		_createFbgClip(getRegistFileNameArray()[0] as string, "wrap",
			carriage.getMc().getChildByName("effectNull") as DisplayObjectContainer,
			carriage.getMc().getChildByName("effectNull") as DisplayObjectContainer,
			carriage.getMc().getChildByName("effectNull") as DisplayObjectContainer
			);
		
		// This is the frame of the first "damage" label found on any layer, or -1 if no layer has
		// one. It is read back through m_damageFrame.
		_damageFrame = _searchLabelFbg("damage");
	}

	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList(new string[] {
			"Effect/CarriageCounterEffect.swf"
		});
	}

	public int m_damageFrame{
		get{
			return _damageFrame;
		}
	}

	// privates
	protected int _damageFrame;
}


public class EffectChant : EffectFbg
{
	public EffectChant(BattleMonster mons) : base(true)
	{
		_mons = mons;

		MCMonster mc = _mons.m_mcMons;
		// In tactical-sky mode the ground layer goes under the monster's own ground sprite.
		// Otherwise it goes under the battle's shared ground sprite.
		DisplayObjectContainer spr = (_mons.m_bTacticalSky ? mc.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);
		_createFbgClip(getSwfPath()[CHANT_PAHT] as string, "effect", mc.m_sprFrontNorm, mc.m_sprBackNorm, spr);

		AsPoint scale = new AsPoint();
		// The scale comes from calcBottomPosScale against the ground parent. setScaleFgb then
		// multiplies it by _defScale, which is 0.6 here because of base(true); a computed 1.5
		// becomes 0.9.
		scale.x = scale.y = AScomp.toFloat(mc.calcBottomPosScale(spr).scale);
		setScaleFgb(scale);
	}

	public override void release()
	{
		_mons = null;
		base.release();
	}

	public static new ArrayList getSwfPath()
	{
		return new ArrayList(new string[] {
			"Effect/chantEffect.swf"
		});
	}

	public override void control()
	{
		// While paused, the layers keep their last position.
		if(_pauseCount > 0){
			return;
		}

		// base.control() is not called. Each update re-anchors every layer to the monster's bottom
		// global point.
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}

	public const int CHANT_PAHT			= 0;
	public const int CHANT_QUICK_PATH	= 1;

	protected BattleMonster			_mons;
}



public class EffectDashMystify : EffectOneMc
{
	public const string RESOURCE_PATH = "Effect/ParadeEffect.swf";

	public EffectDashMystify(DisplayObjectContainer parent, AsPoint pos, float scale, int type = 0, bool bIgnore = false)
	: base(ResourceManager.getInstance().createResource("Dash" + MonsterCommon.getMystfyType(type), RESOURCE_PATH), parent, null, bIgnore)
	{
		_mcEffect.scaleX = scale;
		ZnUtils.playLabel(_mcEffect, 2);
		// pos is global, so it is converted into the parent's local space before the clip is
		// placed.
		AsPoint lpoint = new AsPoint(parent.globalToLocal(pos.v));
		_mcEffect.x = lpoint.x;
		_mcEffect.y = lpoint.y;
	}
	
	public override void release()
	{
		base.release();
	}
	
	/// <summary>
	/// The empty override means no per-frame work runs, including the base update.
	/// </summary>
	public override void control()
	{
	}
}



public class EffectDead : EffectOneMc
{
	public EffectDead(DisplayObjectContainer parent, PosScale ps)
	: base(ResourceManager.getInstance().createResource("DeathEffectMc", "Effect/ParadeEffect.swf"), parent, ps.pos, false)
	{
		_bScrollFollow = true;
		_bAdjustScroll = true;
		
		// Mapping the global points (0,0) and (s,s) into the parent's local space measures s in
		// local units. With ps.scale 2 and a parent scaled 0.5 globally, the distance is 4, which
		// gives a scale of 2.4. Abs keeps the scale positive under a flipped parent.
		AsPoint p0 = new AsPoint(parent.globalToLocal(new AsPoint(0, 0).v));
		AsPoint p1 = new AsPoint(parent.globalToLocal(new AsPoint(AScomp.toFloat(ps.scale), AScomp.toFloat(ps.scale)).v));
		float scale = Mathf.Abs(p0.x - p1.x) * 0.6f;

		_mcEffect.scaleX = scale;
		_mcEffect.scaleY = scale;
	}
	
	public override void release()
	{
		base.release();
	}
}



/**
	制圧達成Ｃａｐｔｉｏｎ
**/
public class EffectDestroyComplete : EffectInStayOut
{
	protected const int ID_CAPTION_SUBDUE_ACHIEVE = 0;			//< 制圧達成Ｃａｐｔｉｏｎ
	protected const int _STAY_FRAME 		= 0;			//< Phase移行演出のフレーム数

	public EffectDestroyComplete(DisplayObjectContainer parent, Equest equest) : base(
	ResourceManager.getInstance().createResource("functusOfficioMc", (string)getSwfPath()[ID_CAPTION_SUBDUE_ACHIEVE]), parent, null)
	{
		// The caption text is filled only when the current phase's attain data is hunt data;
		// otherwise the clip keeps the text it was authored with.
		EquestAttainHuntData d = equest.m_currentPhaseData.m_attainData as EquestAttainHuntData;
		if(d != null){
			ProfileMonsterSpecies prof = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(d.m_monsId);
			int num = d.m_numMons;

			string caption;
			caption = MessageManager.getInstance().getMessage(1022);
			caption = AScomp.replace(caption, new RegexPack("/monster/", "g"), prof.m_name);
			// Every "/monster/" and "/totalKill/" is replaced. The kill count is padded to three
			// characters by "%3d" (5 becomes "  5") and then passed through ZnUtils.str2zenkaku.
			caption = AScomp.replace(caption, new RegexPack("/totalKill/", "g"), ZnUtils.str2zenkaku(Printf.printf("%3d", num)));
			
			TextControl.setText(_mcEffect.getChildByTree("TargetMc.textMc.textDt") as TextField, caption);
			TextControl.setIdText(_mcEffect.getChildByTree("valueMc.textMc.textDt") as TextField, 1027);
			
		}
		m_autoOutFrame = 0;
		playIn();
	}
	
	public static new ArrayList getSwfPath()
	{
		ArrayList pathArray = new ArrayList(new string[] {
			"Caption/CaptionSubdueAchieve.swf"
		});

		return pathArray;
	}
}



public class EffectFbg : EffectBase
{
	// definitions
	protected const int EFF_IDX_FRONT 		= 0;
	protected const int EFF_IDX_BACK		= 1;
	protected const int EFF_IDX_GROUND 		= 2;
	protected const int NUM_EFF				= 3;

	protected const string _LABEL_END		= "end";
	// .ctor
	public EffectFbg(bool bMonsScale)
	{
		// With bMonsScale true, every scale set through setScaleFgb is multiplied by 0.6.
		_defScale = bMonsScale ? 0.6f : 1.0f;
	}

	// methods
	///////////////////////////////////////
	// override
	public override void release()
	{
		// Each layer is detached from its parent before the table is dropped. No other method here
		// may run after release, because they all iterate _aEffectMc.
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null && mc.parent != null){
				mc.parent.removeChild(mc);
			}
		}
		_aEffectMc = null;
		base.release();
	}
	
	public override bool m_bRequestRelease{
		get{
			// Release is requested as soon as isEndFbg reports that every layer has ended.
			return isEndFbg();
		}
	}

	public override void setColorTransform(ColorTransform color)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				ASutil.TransformColor(mc, color);
			}
		}
	}
	
	public override void addScrollPos(AsPoint pos)
	{
		// Indexes 0..NUM_EFF-1 line up with EFF_IDX_FRONT/BACK/GROUND; a missing layer reads as null.
		for(int i=0; i<NUM_EFF; i++){
			MovieClip mc = _aEffectMc[i] as MovieClip;
			// _abAdjustScroll holds boxed bools; every clip created by _createFbgClip gets an entry,
			// and only clips whose flag is true are shifted.
			if(mc != null && _abAdjustScroll[i] is bool && (bool)_abAdjustScroll[i]){
				mc.x += pos.x;
				mc.y += pos.y;
			}
		}
	}


	// privates
	protected Hashtable		_aEffectMc;
	/// <summary>
	/// This uses the same keys as _aEffectMc and gets an entry only for layers that were created.
	/// </summary>
	protected Hashtable		_abAdjustScroll;
	protected float			_defScale;

	// methods
	public bool isExistMcFbg()
	{
		// This returns true if at least one layer clip was created.
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				return true;
			}
		}
		return false;
	}
	
	public bool isEndFbg()
	{
		// Starting at true means an effect with no layers counts as ended. Otherwise every layer
		// must be on "end": front on "end" with ground on any other label gives false.
		bool bExist = true;
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){		
				bExist = bExist && mc.currentLabel == _LABEL_END;
			}
		}
		return bExist;
	}
	
	// 表示非表示
	public void setVisibleFbg(bool bVisible)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				mc.visible = bVisible;
			}
		}
	}

	// 座標(グローバル座標)
	public void setGlobalPosFgb(AsPoint globalPos)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				// Each layer converts the point through its own parent, so layers under different
				// parents still land on the same global point.
				AsPoint lpos = new AsPoint(mc.parent.globalToLocal(globalPos.v));
				mc.x = lpos.x;
				mc.y = lpos.y;
			}
		}
	}

	// 座標
	public void setPosFgb(AsPoint pos)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				// Local coordinates are applied unchanged to every layer, whatever its parent.
				mc.x = pos.x;
				mc.y = pos.y;
			}
		}	
	}

	// スケール
	public void setScaleFgb(AsPoint scale)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				mc.scaleX = scale.x * _defScale;
				mc.scaleY = scale.y * _defScale;
			}
		}
	}
	
	public int m_currentFrameFbg{
		get{
			// The result is the highest current frame among the layers, or 0 when none exist.
			int frame = 0;
			foreach(MovieClip mc in _aEffectMc.Values){
				if(mc != null){
					if(frame < mc.currentFrame){
						frame = mc.currentFrame;
					}
				}
			}
			return frame;
		}
	}

	protected void _createFbgClip(string swfPath, string baseName, DisplayObjectContainer parentF, DisplayObjectContainer parentB, DisplayObjectContainer parentG)
	{
		// This must run before every other member that reads the tables, since they are created
		// here.
		_aEffectMc = new Hashtable();
		_abAdjustScroll = new Hashtable();
		
		MovieClip mc;
		string mcName;
		mcName = baseName + "_front";
		// This is called before each of the three lookups. A null result leaves that layer out of
		// both tables.
		McManager.NoErrorCheck();
		mc = ResourceManager.getInstance().createResource(mcName, swfPath);
		if(mc != null){
			parentF.addChild(mc);
			_aEffectMc[EFF_IDX_FRONT] = mc;
			_abAdjustScroll[EFF_IDX_FRONT] = false;
		}

		mcName = baseName + "_back";
		McManager.NoErrorCheck();
		mc = ResourceManager.getInstance().createResource(mcName, swfPath);
		if(mc != null){
			parentB.addChild(mc);
			_aEffectMc[EFF_IDX_BACK] = mc;
			_abAdjustScroll[EFF_IDX_BACK] = false;
		}
		
		mcName = baseName + "_ground";
		McManager.NoErrorCheck();
		mc = ResourceManager.getInstance().createResource(mcName, swfPath);
		if(mc != null){
			parentG.addChild(mc);
			_aEffectMc[EFF_IDX_GROUND] = mc;
			_abAdjustScroll[EFF_IDX_GROUND] = false;
		}
	}

	protected void _createFbgClipForMons(string swfPath, string baseName, BattleMonster mons)
	{
		MCMonster mc = mons.m_mcMons;
		// This is the same parent choice as EffectChant, offered to subclasses that follow a
		// monster.
		DisplayObjectContainer spr = (mons.m_bTacticalSky ? mc.m_sprGroundNorm : mons.m_manager.m_battleParam.m_sprGround);
		_createFbgClip(swfPath, baseName, mc.m_sprFrontNorm, mc.m_sprBackNorm, spr);
	}

	protected override void _pause(bool bPause)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				ZnUtils.pauseMc(mc, bPause);
			}
		}
	}

	protected int _searchLabelFbg(string label)
	{
		foreach(MovieClip mc in _aEffectMc.Values){
			if(mc != null){
				// The first matching label wins. Hashtable enumeration order is not defined, so
				// when layers carry the label at different frames, which frame is returned is not
				// fixed.
				FrameLabel[] frameLabels = mc.currentLabels;
				foreach(FrameLabel frameLabel in frameLabels){
					if(frameLabel.name == label){
						return frameLabel.frame;
					}
				}
			}
		}
		// -1 means no layer has the label.
		return -1;
	}
}


///////////////////////////////////////////////////////////////////////////////
// モンスターのＸＹ座標にぴったり重ねるための演出
///////////////////////////////////////////////////////////////////////////////
public class EffectFbgBottom : EffectFbg
{
	public EffectFbgBottom(BattleMonster mons) : base(true)
	{
		_mons = mons;
	}

	public override void control()
	{
		// While paused, the position is not updated.
		if(_pauseCount > 0){
			return;
		}

		_updateDispPos();
	}

	/// <summary>
	/// This is virtual so that subclasses can choose another anchor; the default is the monster's
	/// bottom global point.
	/// </summary>
	protected virtual void _updateDispPos()
	{
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}

	protected BattleMonster _mons;
}



public class EffectFollowMons : EffectOneMc
{
	public EffectFollowMons(MovieClip mc, DisplayObjectContainer parent, MCMonster mcMons)
	{
		_mcMons = mcMons;
		// _mcMons is assigned before construct and the first position update, so the clip is
		// placed correctly from the start.
		construct(mc, parent);
		_updateMonsPos();
	}

	public override void control()
	{
		_updateMonsPos();
	}
	

	protected virtual void _updateMonsPos()
	{
		// Off stage, the monster's global position is not read, and the effect keeps its last
		// position.
		if(_mcMons.stage != null){
			// The global position of the monster clip's local origin becomes the effect's
			// position.
			setGlobalPos(new AsPoint(_mcMons.localToGlobal(new AsPoint().v)));
		}
	}


	protected MCMonster _mcMons;
}



public class EffectFollowMonsCaption : EffectFollowMons
{
	public EffectFollowMonsCaption(MovieClip mc, DisplayObjectContainer parent, MCMonster mcMons) : base(mc, parent, mcMons)
	{
	}

	protected override void _updateMonsPos()
	{
		if(_mcMons.stage != null){
			// This follows the monster's caption anchor instead of its origin.
			setGlobalPos(_mcMons.m_captionGlobalPos);
		}
	}
}
