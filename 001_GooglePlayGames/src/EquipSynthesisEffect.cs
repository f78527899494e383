/*
 * Plays the synthesis or deletion animation on one movie clip, advancing by frame labels. The
 * owner calls play, then control every frame, and polls m_bEnd. _aPhaseList and _aControlList are
 * indexed by the PHASE_ constants: setPhase runs the entry handler, and control runs the per-frame
 * check for the current phase. Reaching the stop label moves to the result phase. Deletion goes
 * straight to the close animation, while synthesis first shows a result window until its close
 * button finishes the out-animation. Reaching the end label stops the clip and sets PHASE_END.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

// 合成・削除演出用クラス
public class EquipSynthesisEffect
{
	// 定数
	public const int PLAY_EFFECT_SYNTHESIS			= 1;
	public const int PLAY_EFFECT_DELETE				= 2;

	protected const string LABEL_SYNTHESIS_START	= "synthesize";
	protected const string LABEL_SYNTHESIS_SKIP		= "skip";
	protected const string LABEL_SYNTHESIS_STOP		= "synthesize_end";
	protected const string LABEL_SYNTHESIS_CLOSE	= "close";
	protected const string LABEL_SYNTHESIS_END		= "close_end";

	protected const string LABEL_DELETE_START		= "delete";
	protected const string LABEL_DELETE_SKIP		= "delete_skip";
	protected const string LABEL_DELETE_STOP		= "delete_end";
	protected const string LABEL_DELETE_CLOSE		= "deleteClose";
	protected const string LABEL_DELETE_END			= "deleteClose_end";

	/// <summary>
	/// Indices into _labelList. play fills that list with either the synthesis or the deletion
	/// label names.
	/// </summary>
	protected const int LABEL_START					= 0;
	protected const int LABEL_SKIP					= 1;
	protected const int LABEL_STOP					= 2;
	protected const int LABEL_CLOSE					= 3;
	protected const int LABEL_END					= 4;

	protected const int PHASE_NONE					= 0;
	protected const int PHASE_EFFECT_PLAY			= 1;
	protected const int PHASE_RESULT				= 2;
	protected const int PHASE_END					= 3;

	protected int			_phase;					// 現在のフェーズ
	protected bool			_bSynthesis;			// 合成演出かどうか

	// メソッド格納変数
	protected List<ZnCallback.DefaultCallback>		_aPhaseList;
	public	 delegate bool EquipSynthesisFunction();
	protected List<EquipSynthesisFunction>			_aControlList;

	// メンバー変数
	protected string[]								_labelList;
	/// <summary>
	/// Icons added under the clip's slots by setSynthesisData, kept so that resetIconList can
	/// detach them.
	/// </summary>
	protected ArrayList								_aIcon;
	protected MovieClip								_baseMc;
	protected MovieClip								_resultMc;
	protected InStayOutClip							_resultIso;
	protected ProfileEquip							_newEquip;
	protected ProfileEquip							_baseEquip;
	protected ProfileEquip							_addEquip;
	protected ProfileEquipAugment					_overAugment;
	protected ButtonBase							_resultCloseBtn;
	protected ButtonBase							_skipBtn;

	public EquipSynthesisEffect(DisplayObjectContainer parent)
	{
		_baseMc									= ResourceManager.getInstance().createResource("Synthesize", EquipSynthesizeMain.fileName);
		parent.addChild(_baseMc);
		_baseMc.x								= 512.0f;
		_baseMc.y								= 288.0f;

		_resultMc								= ResourceManager.getInstance().createResource("resultWindowMc", EquipSynthesizeMain.fileName);
		(_baseMc.getChildByTree("windowNull") as MovieClip).addChild(_resultMc);
		_resultIso								= new InStayOutClip(_resultMc, false);

		_skipBtn								= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("skipBtn"), cbSkipButton, null, null);
		_skipBtn.enable(false);
		TextControl.setIdText(_baseMc.getChildByTree("skipBtn.textMc.textDt"), 7, false, true);
		_resultCloseBtn							= ButtonManager.getInstance().createButton(_resultMc.getChildByTree("windowSetMc.decideBtn"), cbResultCloseButton, null, null);
		_resultCloseBtn.enable(false);
		TextControl.setIdText(_resultMc.getChildByTree("windowSetMc.decideBtn.textMc.textDt"), 10, false, true);
		_aIcon									= new ArrayList();

		_aPhaseList								= new List<ZnCallback.DefaultCallback>();
		// Index 0 (PHASE_NONE) has no handler, so the entries line up with PHASE_EFFECT_PLAY,
		// PHASE_RESULT and PHASE_END.
		_aPhaseList.Add(null);
		_aPhaseList.Add(phaseEffectPlay);
		_aPhaseList.Add(phaseResult);
		_aPhaseList.Add(phaseClose);

		_aControlList							= new List<EquipSynthesisFunction>();
		_aControlList.Add(null);
		_aControlList.Add(controlEffectPlay);
		_aControlList.Add(controlResult);
		_aControlList.Add(controlClose);

		// _phase already defaults to PHASE_NONE, so this returns early and no handler runs until
		// play is called.
		setPhase(PHASE_NONE);
	}

	// 装備決定説明表示フラグ取得
	public bool m_bDisplayNews { get { return (_phase == PHASE_RESULT || _phase == PHASE_END); } }

	// 破棄
	public void release()
	{
		if(_skipBtn != null)
		{
			ButtonManager.getInstance().delButton(_skipBtn, true);
		}
		_skipBtn												= null;
		if(_resultCloseBtn != null)
		{
			ButtonManager.getInstance().delButton(_resultCloseBtn, true);
		}
		_resultCloseBtn											= null;
		if(_resultIso != null)
		{
			_resultIso.release();
		}
		if((_resultMc != null) && (_resultMc.parent != null))
		{
			_resultMc.parent.removeChild(_resultMc);
		}
		_resultMc												= null;
		if((_baseMc != null) && (_baseMc.parent != null))
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc													= null;
	}

	// 制御
	public void control()
	{
		// The bool returned by the control handler is ignored here.
		if((_aControlList != null)&&(_aControlList[_phase] != null))
		{
			_aControlList[_phase]();
		}
	}

	// 装備の合成・削除演出を開始
	public void play(bool			bSynthesis,
					 ProfileEquip	baseEquip,
					 ProfileEquip	addEquip,
					 ProfileEquip	newEquip,
					 ProfileEquipAugment overAugment = null)
	{
		_bSynthesis												= bSynthesis;
		_newEquip												= newEquip;
		_baseEquip												= baseEquip;
		_addEquip												= addEquip;
		_overAugment											= overAugment;
		_labelList												= new string[5];
		if(_bSynthesis)
		{
			_labelList[LABEL_START]								= LABEL_SYNTHESIS_START;
			_labelList[LABEL_SKIP]								= LABEL_SYNTHESIS_SKIP;
			_labelList[LABEL_STOP]								= LABEL_SYNTHESIS_STOP;
			_labelList[LABEL_CLOSE]								= LABEL_SYNTHESIS_CLOSE;
			_labelList[LABEL_END]								= LABEL_SYNTHESIS_END;
		}
		else
		{
			_labelList[LABEL_START]								= LABEL_DELETE_START;
			_labelList[LABEL_SKIP]								= LABEL_DELETE_SKIP;
			_labelList[LABEL_STOP]								= LABEL_DELETE_STOP;
			_labelList[LABEL_CLOSE]								= LABEL_DELETE_CLOSE;
			_labelList[LABEL_END]								= LABEL_DELETE_END;
		}
		setPhase(PHASE_EFFECT_PLAY);
	}

	// 演出修了？
	public bool m_bEnd
	{
		get
		{
			return (_phase == PHASE_END);
		}
	}

	// フェーズ設定
	private void setPhase(int phase)
	{
		// Setting the same phase again does nothing, so an entry handler runs only on an actual
		// change.
		if(_phase == phase)
		{
			return;
		}

		_phase													= phase;

		if(_aPhaseList[_phase] != null)
		{
			_aPhaseList[_phase]();
		}
	}

	// フェーズ：演出再生
	private void phaseEffectPlay()
	{
		// アイテムのセットアップ
		setSynthesisData();

		_skipBtn.enable(true);
		playLabel(LABEL_START);
	}

	// 制御：演出再生
	private	bool controlEffectPlay()
	{
		// Only one label matches currentLabel at a time, so at most one of these checks takes
		// effect per call.
		if(checkPlayLabel(LABEL_STOP))
		{
			setPhase(PHASE_RESULT);
		}

		if(checkPlayLabel(LABEL_SKIP))
		{
			_skipBtn.enable(false);
		}

		if(checkPlayLabel(LABEL_END))
		{
			// Switching to PHASE_END runs phaseClose, whose own setPhase(PHASE_END) call then
			// returns early.
			setPhase(PHASE_END);
		}

		return true;
	}

	// フェーズ：結果表示
	private void phaseResult()
	{
		if(!_bSynthesis)
		{
			playLabel(LABEL_CLOSE);
			// _phase is written directly rather than through setPhase, so phaseEffectPlay does not
			// run again. Running it again would rebuild the icons and restart the start label;
			// instead, controlEffectPlay watches for the end label.
			_phase		= PHASE_EFFECT_PLAY;
		}
		else
		{
			setNewEquipParameter();
			_resultIso.startIn(null, false);
			_resultCloseBtn.enable(true);
		}
	}

	// 制御：結果表示
	private bool controlResult()
	{
		// Set once cbResultCloseButton's out-animation has finished. The icons are then removed
		// and the close animation plays.
		if(_resultIso.m_bEnd)
		{
			resetIconList();
			playLabel(LABEL_CLOSE);
			_phase	 = PHASE_EFFECT_PLAY;
		}
		return true;
	}

	// フェーズ：演出終了
	private void phaseClose()
	{
		_baseMc.gotoAndStop("stop");
		setPhase(PHASE_END);
	}

	// 制御：演出終了
	private bool controlClose()
	{
		return true;
	}


	// 装備パラメータのセットアップ
	private void setNewEquipParameter()
	{
	}

	// ラベル再生
	private void playLabel(int index)
	{
		if((_labelList[index] != null)&&(_labelList[index] != string.Empty))
		{
			_baseMc.gotoAndPlay(_labelList[index]);
		}
	}

	// ラベル再生チェック
	private bool checkPlayLabel(int index)
	{
		bool bRet				= false;
		if((_labelList[index] != null)&&(_labelList[index] != string.Empty))
		{
			string label		= _labelList[index];
			if(_baseMc.currentLabel == label)
			{
				bRet			= true;
			}
		}

		return bRet;
	}

	// 合成・削除で使う装備の情報をセットする
	private void setSynthesisData()
	{
		// Without a base or new equipment, no icons or result text are set up.
		if((_baseEquip == null)||(_newEquip == null))
		{
			return;
		}
		resetIconList();
		ItemIcon icon1								= new ItemIcon(_baseEquip.m_equip.m_spec, 0);
		ItemIcon icon2								= new ItemIcon(_newEquip.m_equip.m_spec, 0);
		(_baseMc.getChildByName("item_base") as MovieClip).addChild(icon1);
		(_baseMc.getChildByName("icon_new") as MovieClip).addChild(icon2);
		_aIcon.Add(icon1);
		_aIcon.Add(icon2);

		if(_addEquip != null)
		{
			ItemIcon icon3							= new ItemIcon(_addEquip.m_equip.m_spec, 0);
			(_baseMc.getChildByName("item_add") as MovieClip).addChild(icon3);
			_aIcon.Add(icon3);
		}

		if(_bSynthesis)
		{
			// The result text shows the last augment of the new equipment, or overAugment when one
			// is passed, in place of /result/.
			ProfileEquipAugment augment				= _newEquip.m_aAugments[_newEquip.m_aAugments.Count-1] as ProfileEquipAugment;
			string str								= MessageManager.getInstance().getMessage(2009);
			string param							= EquipCommon.statusNameAndParam(augment.m_type, augment.m_valaue);
			if(_overAugment != null)
			{
				param								= EquipCommon.statusNameAndParam(_overAugment.m_type, _overAugment.m_valaue);
			}
			str										= str.Replace("/result/", param);
			TextControl.setText(_resultMc.getChildByTree("windowSetMc.textMc.textDt"), str);
		}
	}

	// アイコンリストをリセット
	private void resetIconList()
	{
		if((_aIcon == null)||(_aIcon.Count == 0))
		{
			return;
		}
		foreach(ItemIcon icon in _aIcon)
		{
			// Each icon is detached from its slot clip, and the list is then replaced with an
			// empty one.
			icon.parent.removeChild(icon);
		}
		_aIcon									= new ArrayList();
	}

	////////////////////////////////////////////
	// ボタン押下時に呼ばれるメソッド(ここから)
	// スキップボタン
	private void cbSkipButton(ButtonBase btn, AsPoint pos)
	{
		AsSoundManager.getInstance().stopSe(116);
		// Jumps the clip to the skip label and disables the button so it cannot be pressed twice.
		playLabel(LABEL_SKIP);
		_skipBtn.enable(false);
	}

	// 結果表示：決定ボタン
	private void cbResultCloseButton(ButtonBase btn, AsPoint pos)
	{
		// Ignored until the result window has finished its in-animation.
		if(!_resultIso.m_bStay)
		{
			return;
		}

		_resultCloseBtn.enable(false);
		_resultIso.startOut(null, false);
	}
	// ボタン押下時に呼ばれるメソッド(ここまで)
	////////////////////////////////////////////

}
