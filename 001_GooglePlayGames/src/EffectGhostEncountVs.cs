/*
 * Shows a versus screen between the player and a ghost opponent, with two monster parades that
 * slide in and Start and Cancel buttons. The constructor loads the "VersusMc" symbol and fills
 * both seats. It then builds the parades in _setup: the player's list goes in division 0, the
 * opponent's m_aEnemyMons goes in division 1, and each division gets its own DepthField. control()
 * runs once per frame and dispatches on _phase (in, stay, out). It also ticks every monster and
 * depth-sorts each division. The buttons stay disabled until the clip reaches its "stay" label.
 * Start moves to the out phase, and Cancel hands control back through the callback.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class EffectGhostEncountVs : EffectOneMc
{
	protected const int _PHASE_NONE			= 0;
	protected const int _PHASE_IN			= 1;
	protected const int _PHASE_STAY			= 2;
	protected const int _PHASE_OUT			= 3;
	
	/// <summary>
	/// Number of progress frames the stay phase keeps moving monsters before it stops updating
	/// them.
	/// </summary>
	protected const int _STAY_FRAME			= 90;
	
	protected const float _MONS_SCALE		= 1.0f;
	/// <summary>
	/// Horizontal distance each monster starts away from its end x: to the left in division 0 and
	/// to the right in division 1.
	/// </summary>
	protected const float _MONS_MOVE_DIST	= 512.0f;
	
	/// <summary>
	/// The first monster's slide starts after this many frames, and the other monsters follow it
	/// one progress step apart.
	/// </summary>
	protected static readonly int _MONS_MOVE_START_FRAME	= ASutil.Calc15FrameRateTo(5);
	protected static readonly int _MONS_MOVE_FRAME			= ASutil.Calc15FrameRateTo(8);
	protected static readonly int _SE_START_FRAME			= ASutil.Calc15FrameRateTo(5);
	
	public delegate void CancelCallback();
	
	protected CancelCallback			_cbCancel			= null;
	protected ProfileCaravanBattle		_profGhostEncount	= null;
	/// <summary>
	/// Division indices used in every loop; each one indexes the three two-slot lists _aaMipInfo,
	/// _aaMip and _aDepthField.
	/// </summary>
	protected ArrayList					_A_DIVISION			= new ArrayList(){ 0, 1 };
	/// <summary>
	/// One list per division holding MipInfo records, which carry the motion data _moveInMonster
	/// reads.
	/// </summary>
	protected ArrayList					_aaMipInfo			= null;			// MipInfo arrayList (array)
	/// <summary>
	/// One list per division of the same MonsterIconProf objects as in _aaMipInfo, passed to
	/// DepthField for sorting and drawing.
	/// </summary>
	protected ArrayList					_aaMip				= null;			// MonsterIconProf arrayList (array)
	protected ArrayList					_aDepthField		= null;			// DepthField arrayList (array)
	protected PngImageLoader			_playerCharaIcon		= null;
	protected PngImageLoader			_enemyCharaIcon		= null;
	
	/// <summary>
	/// Starts at _PHASE_NONE so that the constructor's _setPhase(_PHASE_IN) is not ignored as a
	/// repeat.
	/// </summary>
	protected int						_phase				= _PHASE_NONE;
	protected int						_animFrame			= 0;
	/// <summary>
	/// Accumulated progress frames since setup; every monster's slide is evaluated against it.
	/// </summary>
	protected int						_moveInFrame		= 0;
	protected ArrayList					_aMonsterList		= null;
	
	protected ButtonBase				_btnStart			= null;
	protected ButtonBase				_btnCancel			= null;
	
	protected int						_seFrame			= 0;			// SE開始フレーム
	protected bool						_bPlaySe			= false;
	
	
	public static string m_swfPath
	{
		get{ return "Caption/CaptionGhostEncount.swf"; }
	}
	
	/// <summary>
	/// Per-monster motion record: the icon, its division, the frame its slide starts and the x it
	/// ends at.
	/// </summary>
	private class MipInfo
	{
		public MonsterIconProf	m_mip;
		public int				m_division;
		public int				m_delayFrame;
		public AsPoint			m_endPos;
	}
	
	/// <summary>
	/// Frees the icons and buttons first, then releases the monsters and depth fields, then runs
	/// the base release; control() must not run after this because the lists are nulled.
	/// </summary>
	public override void release()
	{
		if(_playerCharaIcon != null)
		{
			_playerCharaIcon.release();
		}
		
		_playerCharaIcon = null;
		
		if(_enemyCharaIcon != null)
		{
			_enemyCharaIcon.release();
		}
		
		_enemyCharaIcon = null;
		
		if(_btnStart != null)
		{
			ButtonManager.getInstance().delButton(_btnStart, true);
		}
		
		_btnStart = null;
		
		if(_btnCancel != null)
		{
			ButtonManager.getInstance().delButton(_btnCancel, true);
		}
		
		_btnCancel = null;
		
		_tearDown();
		
		base.release();
	}
	
	/// <summary>
	/// win, continuous and total only affect the victory counter, which is shown when total is
	/// above zero.
	/// </summary>
	public EffectGhostEncountVs(DisplayObjectContainer parent, ProfileCaravanBattle profGhostEncount, ArrayList aMonsterList, CancelCallback cbCancel, int win = 0, int continuous = 0, int total = 0)
	{
		_profGhostEncount = profGhostEncount;
		_cbCancel = cbCancel;
		
		MovieClip mcEffect = ResourceManager.getInstance().createResource(m_symbol, m_swfPath);
		parent.addChild(mcEffect);
		
		construct(mcEffect, parent, Config.SCREEN_CENTER_POS, false);
		
		_aMonsterList = aMonsterList;
		
		{
			_btnStart = ButtonManager.getInstance().createButton(mcEffect.getChildByName("startBtn"), _cbStartBtn);
			_btnCancel = ButtonManager.getInstance().createButton(mcEffect.getChildByName("cancelBtn"), _cbCancelBtn);
			
			TextControl.setIdText(mcEffect.getChildByTree("startBtn.textMc.textDt"), 2384, false, true);
			TextControl.setIdText(mcEffect.getChildByTree("cancelBtn.textMc.textDt"), 2385, false, true);
			
			// Buttons are created disabled and are enabled only on entering the stay phase, so
			// neither can be pressed while the intro is playing.
			_enableBtn(false);
		}
		
		// Cleared here so that _setup is the only place that assigns the icons, and they remain
		// null if the icon table has no entry.
		_playerCharaIcon = null;
		_enemyCharaIcon = null;
		
		// Must run before the first control() call, because control() indexes _aaMip and
		// _aDepthField for both divisions.
		_setup();
		
		if(0 < total)
		{
			_mcEffect.getChildByName("victoryCountMc").visible = true;
			TeamMemberBattle.setVictoryCount(	_mcEffect.getChildByName("victoryCountMc") as MovieClip,
												win,
												continuous,
												total
										);
		}
		else
		{
			_mcEffect.getChildByName("victoryCountMc").visible = false;
		}

		// Enters the in phase, which starts the "in" label on the clip.
		_setPhase(_PHASE_IN);
	}
	
	public override void control()
	{
		switch(_phase)
		{
		case _PHASE_IN:
			_controlIn();
			break;
		
		case _PHASE_STAY:
			_controlStay();
			break;
		
		case _PHASE_OUT:
			_controlOut();
			break;
		}
		
		// Runs in every phase: each monster's own control() is ticked, then its division's
		// DepthField sorts and draws them.
		foreach(int nDivision in _A_DIVISION)
		{
			foreach(MonsterIconProf mip in _aaMip[nDivision] as ArrayList)
			{
				mip.control();
			}
			(_aDepthField[nDivision] as DepthField).zSortAndDraw(_aaMip[nDivision] as ArrayList);
		}
	}
	
	protected void _setup()
	{
		ProfileUser					profUser	= ProfileSystem.m_profileUser;
		
		CharacterIconBase	iconPlayer	= CharacterIconTable.GetCharacterIcon(ProfileSystem.m_profileUser.m_characterIconId);
		if( iconPlayer != null )
		{
			_playerCharaIcon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + iconPlayer.m_fileName);
		}
		// The opponent's seat is filled from the ghost profile's m_status, while the player's seat
		// comes from ProfileSystem.
		CharacterIconBase	iconEnemy	= CharacterIconTable.GetCharacterIcon(_profGhostEncount.m_status.m_otherIconId);
		if( iconEnemy != null )
		{
			_enemyCharaIcon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + iconEnemy.m_fileName);
		}
		
		
		MovieClip	mcPlayerMc1	= _mcEffect.getChildByName( "playerMc1" ) as MovieClip;
		MovieClip	mcPlayerMc2	= _mcEffect.getChildByName( "playerMc2" ) as MovieClip;
		_setupPlayerSeat(	mcPlayerMc1,
							profUser.m_name,
							profUser.m_level,
							profUser.m_titleId,
							_playerCharaIcon
							);
		_setupPlayerSeat(	mcPlayerMc2,
							_profGhostEncount.m_status.m_otherName,
							_profGhostEncount.m_status.m_otherLv,
							_profGhostEncount.m_status.m_otherTitleId,
							_enemyCharaIcon
							);
		
		// Each seat's background effect is clipped by its own mask clip inside playerBG.
		MovieClip	maskMc1 = mcPlayerMc1.getChildByTree("playerBG.mask1Mc") as MovieClip;
		mcPlayerMc1.getChildByTree("playerBG.effect_mask1Mc").setMask(maskMc1);
		MovieClip	maskMc2 = mcPlayerMc2.getChildByTree("playerBG.mask2Mc") as MovieClip;
		mcPlayerMc2.getChildByTree("playerBG.effect_mask2Mc").setMask(maskMc2);


		// Each list is given two null slots so that _createMonster can assign by division index.
		_aaMipInfo	= new ArrayList();
		_aaMipInfo.Add(null);
		_aaMipInfo.Add(null);
		_aaMip		= new ArrayList();
		_aaMip.Add(null);
		_aaMip.Add(null);
		_aDepthField= new ArrayList();
		_aDepthField.Add(null);
		_aDepthField.Add(null);
		
		// The parade1 clip hosts the player's monsters (division 0), and parade2 hosts the
		// opponent's (division 1, mirrored).
		_createMonster( _mcEffect.getChildByName("parade1") as MovieClip, 0, _aMonsterList);
		_createMonster( _mcEffect.getChildByName("parade2") as MovieClip, 1, _profGhostEncount.m_aEnemyMons);
		
		_moveInFrame	= 0;
		
		_seFrame		= 0;
		_bPlaySe		= false;
	}
	
	protected void _tearDown()
	{
		_releaseMonster();
	}
	
	/// <summary>
	/// Fills one seat with name, level text, title and icon; the title lookup result is used
	/// without a null check, so titleId must resolve.
	/// </summary>
	protected void _setupPlayerSeat( MovieClip seatMc, string name, int level, int titleId, PngImageLoader icon)
	{
		TextControl.setText(seatMc.getChildByTree("playerNameMc.textDt"), name, false, true);
		
		// The level text is message 32 followed by the level digits converted by
		// ZnUtils.str2zenkaku.
		string	strLv = MessageManager.getInstance().getMessage(32/*Lv*/);
		strLv += ZnUtils.str2zenkaku(level.ToString());
		TextControl.setText(seatMc.getChildByName("caranvanLvDt"), strLv, false, true);
		
		TitleInfo	titleInfo = PlayerProfileManager.getInstance().getTitleInfoById(titleId);
		TextControl.setText(seatMc.getChildByTree("playerTitleDt"), titleInfo.m_title, false, true);
		
		
		
		// アイコンセット
		seatMc.getChildByTree("imageIconMc.maskMc").setMaskTextureFilterMode(FilterMode.Bilinear);
		// The icon holder is masked by maskMc, using bilinear filtering on the mask texture.
		seatMc.getChildByTree("imageIconMc.iconNull").setMask(seatMc.getChildByTree("imageIconMc.maskMc"));
		
		
		// The icon is null when the icon table had no entry, in which case the seat keeps an empty
		// holder.
		if( icon != null )
		{
			( seatMc.getChildByTree("imageIconMc.iconNull") as DisplayObjectContainer ).addChild(icon);
		}
	}
	
	/// <summary>
	/// Builds one division's parade inside baseMc and stores the results in that division's slots
	/// of the three lists.
	/// </summary>
	protected void _createMonster(MovieClip baseMc, int division, ArrayList aProfMons)
	{
		// MonsterIconProf
		ArrayList	aMip		= new ArrayList();
		// Keeps the bare MonsterIconProf objects for DepthField, alongside the MipInfo records in
		// aMip.
		ArrayList	aDrawMip	= new ArrayList();
		
		
		// 描画範囲領域
		Rectangle	rcDrawArea	= new Rectangle(
													0.0f,
													0.0f,
													baseMc.srcWidth,
													baseMc.srcHeight
										);
		
		
		// 描画コンテナ生成
		Sprite	backSp      = new Sprite();
		// backSp is added before spriteLayer, so the monster layer sits above the back layer
		// within baseMc.
		baseMc.addChild(backSp);
		
		Sprite	spriteLayer	= new Sprite();
		baseMc.addChild(spriteLayer);
		
		
		// 描画フィールド生成
		DepthField	depthField	= new DepthField(spriteLayer, backSp);
		depthField.initialize(rcDrawArea, 1.0f, 1.0f);
		
		
		foreach(ProfileMonster profMons in aProfMons)
		{
			MipInfo				mipInfo	= new MipInfo();
			MonsterIconProf		info	= new MonsterIconProf(profMons);
			info.setDepthField(depthField);
			AsPoint				pos		= ProfileMonster.mapFormationPos(profMons.m_formationPos, rcDrawArea);
			
			float	fMoveDist	= -_MONS_MOVE_DIST;
			if(division == 1)
			{
				// Mirrors x across the draw area. With x 0 and width 400, a formation x of 100
				// becomes 300, and the icon is also flipped to face the other side.
				pos.x	= rcDrawArea.right - (pos.x - rcDrawArea.x);
				info.m_bFlipX	= true;
				
				fMoveDist	*= -1.0f;
			}
			info.setParent(spriteLayer);
			info.m_pos		= pos;
			// Offsets the icon by fMoveDist so it starts off to the side; _moveInMonster later
			// recomputes this same start from m_endPos.
			info.m_posX		= info.m_posX + fMoveDist;
			info.m_bIcon	= false;
			info.m_baseScale= _MONS_SCALE;
			info.setMotion("fight", false, false);
			
			mipInfo.m_mip		= info;
			// The end position is cloned so that later moves of the icon do not alter the target
			// that _moveInMonster slides toward.
			mipInfo.m_endPos	= pos.clone();
			mipInfo.m_division	= division;
			
			aMip.Add(mipInfo);
			aDrawMip.Add(info);
		}
		
		// Sorts a copy, so aMip and aDrawMip keep profile order; the MipInfo objects are shared,
		// so delays set through the copy show up in aMip too.
		ArrayList	aAlignMip	= aMip.Clone() as ArrayList;
		AScomp.sort(aAlignMip,
			delegate(object objA, object objB)
			{
				MipInfo	miA	= objA as MipInfo;
				MipInfo	miB	= objB as MipInfo;
				
				// The comparator compares end x positions and flips the sign for division 1, so
				// the mirrored side is ordered the same way relative to its own edge.
				int	sortValue	= AScomp.toInt(miB.m_endPos.x - miA.m_endPos.x);
				if(division == 1)
				{
					sortValue	*= -1;
				}
				return (0 < sortValue) ? true : false;
			}
		);
		
		int	frame	= _MONS_MOVE_START_FRAME;
		foreach(MipInfo mipInfo in aAlignMip)
		{
			// The first monster in sorted order starts at _MONS_MOVE_START_FRAME, and each
			// following monster starts one GetProgressFrame step later, which staggers the slides.
			mipInfo.m_delayFrame = frame;
			
			frame	+= ASutil.GetProgressFrame();
		}
		
		
		_aaMipInfo[division]	= aMip;
		_aaMip[division]		= aDrawMip;
		_aDepthField[division]	= depthField;
	}
	
	/// <summary>
	/// Releases each icon once through _aaMipInfo; _aaMip holds the same objects, so it is only
	/// nulled.
	/// </summary>
	protected void _releaseMonster()
	{
		if(_aDepthField != null)
		{
			foreach(DepthField depthField in _aDepthField)
			{
				if(depthField != null)
				{
					depthField.release();
				}
			}
			_aDepthField	= null;
		}
		
		if(_aaMipInfo != null)
		{
			foreach(ArrayList aMipInfo in _aaMipInfo)
			{
				foreach(MipInfo mipInfo in aMipInfo)
				{
					mipInfo.m_mip.release();
				}
			}
			_aaMipInfo	= null;
		}
		
		_aaMip	= null;
	}
	
	/// <summary>
	/// Advances the shared frame counter and sets each monster's x along its slide from start to
	/// end. Because each monster uses its own delay, the monsters arrive one after another.
	/// </summary>
	protected void _moveInMonster()
	{
		_moveInFrame	+= ASutil.GetProgressFrame();
		
		foreach(int nDivision in _A_DIVISION)
		{
			float	fMoveDist	= -_MONS_MOVE_DIST;
			if(nDivision == 1)
			{
				fMoveDist	*= -1.0f;
			}
			
			foreach(MipInfo mipInfo in _aaMipInfo[nDivision] as ArrayList)
			{
				int		startFrame	= mipInfo.m_delayFrame;
				int		endFrame	= startFrame + _MONS_MOVE_FRAME;
				float	endX		= mipInfo.m_endPos.x;
				// The start mirrors _createMonster: with endX 300 in division 1, startX is 812; in
				// division 0, endX 100 gives startX -412.
				float	startX		= endX + fMoveDist;
				float	setX		= Interpolate.GetF(
												startFrame,
												endFrame,
												startX,
												endX,
												(startX -  endX) / 4.0f,
												_moveInFrame);
				
				mipInfo.m_mip.m_posX	= setX;
			}
		}
	}
	
	/// <summary>
	/// Plays the opening sound effect once, after _SE_START_FRAME progress frames; _bPlaySe stops
	/// it from repeating. It is only called during the in phase.
	/// </summary>
	protected void _controlStartSe()
	{
		if(_bPlaySe == true)
		{
			return;
		}
		
		_seFrame	+= ASutil.GetProgressFrame();
		if(_seFrame < _SE_START_FRAME)
		{
			return;
		}
		
		AsSoundManager.getInstance().playSe(m_seId, 1f, 2, 0);
		_bPlaySe	= true;
	}
				
	/// <summary>
	/// Repeated requests for the current phase are ignored, so each entry handler runs once per
	/// change.
	/// </summary>
	protected void _setPhase(int phase)
	{
		if(_phase == phase)
		{
			return;
		}
		_phase	= phase;
		
		switch(_phase)
		{
		case _PHASE_IN:
			_changeIn();
			break;
		
		case _PHASE_STAY:
			_changeStay();
			break;
		
		case _PHASE_OUT:
			_changeOut();
			break;
		}	
	}
	
	
	protected string m_symbol
	{
		get{ return "VersusMc"; }
	}
	public static int m_seId
	{
		get{ return 99; }
	}
	
	protected void _changeIn()
	{
		_mcEffect.playLabel("in");
	}
	
	protected void _controlIn()
	{
		_moveInMonster();
		_controlStartSe();
		
		// The clip's "stay" label is polled; stopping there holds the clip on that frame while the
		// buttons wait for input.
		if(_mcEffect.currentLabel == "stay")
		{
			_mcEffect.stop();
			_setPhase(_PHASE_STAY);
		}
	}
	
	protected void _changeStay()
	{
		_animFrame	= 0;
		_enableBtn(true);
	}
	
	/// <summary>
	/// Keeps the slides running into the stay phase, then stops updating once _animFrame reaches
	/// _STAY_FRAME.
	/// </summary>
	protected void _controlStay()
	{
		if(_animFrame >= _STAY_FRAME)
		{
			return;
		}
		
		_moveInMonster();
		
		_animFrame	+= ASutil.GetProgressFrame();
	}
	
	protected void _changeOut()
	{
		_mcEffect.playLabel("out");
	}
	
	protected void _controlOut()
	{
	}
	
	
	/// <summary>
	/// Buttons are disabled first so that a second press cannot fire before the out label plays.
	/// </summary>
	protected void _cbStartBtn(ButtonBase btn, AsPoint pt)
	{
		_enableBtn(false);
		_setPhase(_PHASE_OUT);
	}
	
	protected void _cbCancelBtn(ButtonBase btn, AsPoint pt)
	{
		_enableBtn(false);
		// Called without a null check, so the constructor's cbCancel must be non-null.
		_cbCancel();
	}
	
	protected void _enableBtn(bool enable)
	{
		if(_btnStart != null)
		{
			_btnStart.enable(enable);
		}
		
		if(_btnCancel != null)
		{
			_btnCancel.enable(enable);
		}
	}
	
	
}
