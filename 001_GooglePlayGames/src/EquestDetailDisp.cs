/*
 * Fills the quest detail panel's movie clips from an Equest. The constructor caches fixed title
 * texts and two InStayOutClip wrappers for the clear and continued animations. setEquest writes
 * the quest number, title, kind label, state-dependent message, first-clear reward, accept or
 * finish date, clear stamp and accept terms, or blanks them all for a null quest, and then resets
 * both animation clips. The start*Anim methods play a sound and the intro of a clip, then call the
 * caller back. After release the clip wrappers are null, so setEquest would throw.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

/// <summary>
/// エクエスト詳細情報の表示を司るクラス
/// </summary>
public class EquestDetailDisp
{
    /*===    デリゲート    ===*/
    #region delegate

    public delegate void EquestDetailDispCallback(EquestDetailDisp detailDisp);

    #endregion delegate

    /*===    定数    ===*/
    #region const

    private const bool _CHARGE = true;

    #endregion const


    /*===    変数    ===*/
    #region member variables
    protected MovieClip _detailMc;
    /// <summary>
    /// Optional panel; every use checks it for null first.
    /// </summary>
    protected MovieClip _termsMc;
    protected InStayOutClip _clearLIsoc;
    protected InStayOutClip _continuedLIsoc;

    protected Equest _equest;
    /// <summary>
    /// The phase being shown; when setEquest isn't given one, it falls back to the quest's current
    /// phase.
    /// </summary>
    protected EquestPhaseData _equestPhaseData;
    #endregion member variables

    /*===    メソッド    ===*/
    #region member functions	

    public EquestDetailDisp(MovieClip detailMc, MovieClip termsMc)
    {
        _detailMc = detailMc;
        _termsMc = termsMc;

        /* 名前等を固定部分で設定しておく */
        TextControl.setIdText(_detailMc.getChildByTree("questRewardTitle1Mc.textDt") as TextField, 105, false, true);
        TextControl.setIdText(_detailMc.getChildByTree("questRewardTitle1Mc.textDt") as TextField, 875, false, true);
        if(_termsMc != null) {
            TextControl.setIdText(_termsMc.getChildByTree("termsTitleMc.textDt") as TextField, 107, false, true);
        }

        _clearLIsoc		= new InStayOutClip(_detailMc.getChildByName("clear_L_Mc") as MovieClip, false);
        _continuedLIsoc	= new InStayOutClip(_detailMc.getChildByName("continued_L_Mc") as MovieClip, false);		
		
        _equest			= null;	
        _equestPhaseData = null;	
    }

    public void release()
    {
        _clearLIsoc.release();
        _clearLIsoc = null;
        _continuedLIsoc.release();
        _continuedLIsoc = null;		
    }

    #endregion member functions

    #region properties

    public Equest m_equest { get { return _equest; } }

    #endregion properties

    /*===   公開関数  ===*/
    #region public function
    
	public void setEquest(Equest equest, EquestPhaseData equestPhaseData = null)
	{
		_equest = equest;
		_equestPhaseData = equestPhaseData;
		if (_equest != null)
		{
			EquestData questData = equest.m_data;
			
			// The parameter is also updated because the code below reads equestPhaseData, not the
			// field.
			if (_equestPhaseData == null)
			{
				_equestPhaseData = _equest.m_currentPhaseData;
				equestPhaseData = _equestPhaseData;
			}
			
			// Three-digit zero-padded number converted to full-width characters, e.g. questNo 7
			// gives "007" in full-width form.
			string questNumStr = ZnUtils.str2zenkaku(Printf.printf("%03d", _equest.m_data.m_questNo));
			TextControl.setText(
				_detailMc.getChildByTree("questNumMc.textDt")
                                    as TextField, questNumStr, false, true);
			
			TextControl.setText(
				_detailMc.getChildByTree("questTitleMc.textDt")
                                    as TextField, equestPhaseData.m_title, false, true);
			
			// The label starts hidden. Type 0 shows message 844; otherwise a hard quest shows 845.
			// Type 0 wins when both apply.
			if(_detailMc.getChildByName("questKindMc") != null) {
				_detailMc.getChildByName("questKindMc").visible = false;
				if(questData.m_type == 0) {
					_detailMc.getChildByName("questKindMc").visible = true;
					TextControl.setIdText(_detailMc.getChildByTree("questKindMc.textDt") as TextField, 844, false, true);
				} else if(questData.m_isHard) {
					_detailMc.getChildByName("questKindMc").visible = true;
					TextControl.setIdText(_detailMc.getChildByTree("questKindMc.textDt") as TextField, 845, false, true);
				}
			}
			
			// The raw phase message is kept only for states other than 0 to 3.
			string equestInfo       = AScomp.toString(equestPhaseData.m_message);
			
			// Progress argument: -1 for state 0, 0 once the clear battle flag is set, the phase
			// progress otherwise in state 1, and -2 for states 2 and 3.
			switch(_equest.m_state) {
				case 0:
					equestInfo = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, -1);
					break;
				case 1:
					if(_equest.m_clearBattleFlag) {
						equestInfo = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, 0);
					} else {
						equestInfo = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, _equest.m_phaseProgress);
					}
                    break;
				case 2:
				case 3:
					equestInfo = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, -2);
					break;
			}
			// Replaces every match of the name pattern with the player's profile name.
			equestInfo = AScomp.replace(equestInfo, new RegexPack("/name/", "g"), ProfileSystem.m_profileUser.m_name);
			
			TextControl.setText(
				_detailMc.getChildByTree("questInfotextMc.textDt")
                                    as TextField, equestInfo, false, true);
			
			_updateReward(_detailMc.getChildByName("questReward1Mc"), _equest.m_data.m_rewardFirst);
			
			// The reward panel and its optional seat are shown only when a first-clear reward
			// exists.
			if(_equest.m_data.m_rewardFirst != null) {
				if(_detailMc.getChildByName("rewardSeatMc") != null) {
					_detailMc.getChildByName("rewardSeatMc").visible = true;
				}
				_detailMc.getChildByName("questRewardTitle1Mc").visible = true;
				_detailMc.getChildByName("questReward1Mc").visible = true;
			} else {

				if(_detailMc.getChildByName("rewardSeatMc") != null)
				{
					_detailMc.getChildByName("rewardSeatMc").visible = false;
				}
				_detailMc.getChildByName("questRewardTitle1Mc").visible = false;
				_detailMc.getChildByName("questReward1Mc").visible = false;
			}
			
			// Time 0 is the fallback date used when the quest has no start or end date (-1).
			AsDate asdate = new AsDate();
			asdate.setTime(0);
			
			// The month is zero-based, hence the +1; for example, month 0 is printed as 01.
			string dateStr = Printf.printf("%04d　%02d／%02d　%02d：%02d", asdate.fullYear, asdate.month + 1, asdate.date, asdate.hours, asdate.minutes);
			
			/* クエストの状態を見て受託日か完了日を出す */
			string dateTimeString = string.Empty;
			// State 0 shows no date. State 1 shows label 877 or 878 by quest type plus the accept
			// date. States 2 and 3 show label 880 plus the end date.
			switch(_equest.m_state) {
				case 0:
					dateTimeString = string.Empty;
					break;
				case 1:
                    if(questData.m_type == 0) {
                        dateTimeString = MessageManager.getInstance().getMessage(877);
                    } else if(questData.m_type == 1) {
                        dateTimeString = MessageManager.getInstance().getMessage(878);
                    }

                    if(_equest.m_startDate != -1) {
						// Dates are stored in seconds and multiplied into milliseconds, e.g. 1000
						// becomes 1,000,000.
						asdate.setTime(AScomp.toDouble(_equest.m_startDate) * 1000);
						dateStr = Printf.printf("%04d　%02d／%02d　%02d：%02d", asdate.fullYear, asdate.month + 1, asdate.date, asdate.hours, asdate.minutes);
					}
					dateTimeString = dateTimeString + " " + dateStr;
					break;
				case 2:
				case 3:
                    dateTimeString = MessageManager.getInstance().getMessage(880);

                    if(_equest.m_endDate != -1) {
						asdate.setTime(AScomp.toDouble(_equest.m_endDate) * 1000);
						dateStr = Printf.printf("%04d　%02d／%02d　%02d：%02d", asdate.fullYear, asdate.month + 1, asdate.date, asdate.hours, asdate.minutes);
					}
					dateTimeString = dateTimeString + " " + dateStr;
					
					break;				
            }
			// The whole string, digits included, is converted to full-width.
			dateTimeString = ZnUtils.str2zenkaku(dateTimeString);		
			TextControl.setText(_detailMc.getChildByTree("questCompletionDateMc.textDt"), dateTimeString, false, true);
			
			
			// The clear stamp appears for states 2 and 3 only.
			if(_equest.m_state == 2) {
                            _detailMc.getChildByName("clear_s_Mc").visible = true;
			} else if(_equest.m_state == 3)	{
                            _detailMc.getChildByName("clear_s_Mc").visible = true;
			} else {
                            _detailMc.getChildByName("clear_s_Mc").visible = false;
			}
			
			if(_termsMc != null) {
				_termsMc.visible = true;
				ArrayList termsTextArray = EquestUtil.createAcceptTermsTextArray(questData.m_acceptTerms
					, questData.m_acceptParam1
					, questData.m_acceptParam2
                    , questData.m_acceptParam3);
				
				// Reads the first two entries of the array built from the accept terms and their
				// three parameters.
				TextControl.setText(_termsMc.getChildByTree("termsText1Mc.textDt"), termsTextArray[0] as string, false, true);
				TextControl.setText(_termsMc.getChildByTree("termsText2Mc.textDt"), termsTextArray[1] as string, false, true);
				
				// 存在していない受託条件ならリタイアMC表示しない
				if(questData.m_acceptTerms == 0) {
					// When acceptTerms is 0 the panel is hidden again, even though its text was
					// just written.
					_termsMc.visible = false;
				}
			}
		} else {
            // With no quest, every text field is blanked and the reward title goes back to message
            // 875.
            TextControl.setText(_detailMc.getChildByTree("questNumMc.textDt"),  string.Empty , false, true);
            TextControl.setText(_detailMc.getChildByTree("questTitleMc.textDt"), string.Empty , false, true);
            TextControl.setText(_detailMc.getChildByTree("questInfotextMc.textDt"), string.Empty , false, true);
            TextControl.setIdText(_detailMc.getChildByTree("questRewardTitle1Mc.textDt"), 875, false, true);


			_updateReward(_detailMc.getChildByName("questReward1Mc"), null);

            TextControl.setText(_detailMc.getChildByTree("questCompletionDateMc.textDt"), string.Empty , false, true);


            _detailMc.getChildByName("clear_s_Mc").visible = false;

            
			if(_termsMc != null) {
				_termsMc.visible = false; 
                TextControl.setText(_termsMc.getChildByTree("termsText1Mc.textDt"), string.Empty, false, true);
                TextControl.setText(_termsMc.getChildByTree("termsText2Mc.textDt"), string.Empty, false, true);
			}
		}
        // Both animation clips are reset whichever branch ran, so a later start*Anim call begins
        // from a hidden state.
        _clearLIsoc.m_bOffVisible		= false;
        _clearLIsoc.m_bStay 		= false;
        _continuedLIsoc.m_bOffVisible	= false;
        _continuedLIsoc.m_bStay     	= false;
	}
	
	public void setAcceptTermsVisible(bool bVisible)
	{
		if (_termsMc != null)
		{
			_termsMc.visible = bVisible;
		}
	}
	
	public void setClearVisible (bool bVisible)
	{
		DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:234");
		_detailMc.getChildByName("clear_s_Mc").visible = bVisible;
	}
	
	public void setEmptyAcceptedDate()
	{
		DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:241");
		// Puts the text of message 878 where the date would go.
		TextControl.setIdText(
			_detailMc.getChildByTree("questCompletionDateMc.textDt")
                                , 878, false, true);
	}
	
	public void setEmptyFinishedDate()
	{
		DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:248");
		TextControl.setIdText(
			_detailMc.getChildByTree("questCompletionDateMc.textDt")
                                , 880, false, true);
	}

    /*エンドプロット用テキスト表示*/
    public void setEndPlotText() 
    {
        // Runs only for states 2 and 3 with a non-empty end message, and replaces the info text
        // resolved earlier by setEquest.
        if(_equest != null && _equestPhaseData != null) {
            if( _equest.m_state == 2 ||  _equest.m_state == 3) { 
                string endPlotStr = _equestPhaseData.m_endMessage;

                if(endPlotStr != null && endPlotStr != AScomp.toString(string.Empty)) {
                    endPlotStr = EquestUtil.resolveMessageByEquestPhaseData(endPlotStr, _equestPhaseData, -2);
                    endPlotStr = AScomp.replace(endPlotStr, new RegexPack("/name/", "g"), ProfileSystem.m_profileUser.m_name);
                    TextControl.setText(_detailMc.getChildByTree("questInfotextMc.textDt"), endPlotStr, false, true);
                }
            }
        }
    }
    #endregion public function
	
	#region public functions

    /// <summary> バレッドクリア演出を再生する </summary>
    /// <param name="cbEnd"></param>
    public void startClearAnim(EquestDetailDisp.EquestDetailDispCallback cbEnd)
    {
        // The clear and continued animations play the same sound effect.
        AsSoundManager.getInstance().playSe(31, 1f, 2, 0);

        _clearLIsoc.m_bOffVisible = true;
        // The clip is made visible and switched on before its intro starts, and the callback fires
        // when the intro ends.
        _clearLIsoc.m_bOn = true;
        _clearLIsoc.startIn(new InStayOutClip.EndCallback(
            (InStayOutClip target) => 
            {
                _cbEndClearAnim(cbEnd);
            }
            ), true);
    }

    /// <summary>	クリア演出終了時のコールバック  </summary>
    /// <param name="cbEnd"></param>
    private void _cbEndClearAnim(EquestDetailDisp.EquestDetailDispCallback cbEnd)
    {
        // cbEnd may be null, in which case the animation just ends.
        if(cbEnd != null) { cbEnd(this); }
    }

    /// <summary> コンテニュードクリア演出を再生する </summary>
    /// <param name="cbEnd"></param>
    public void startContinuedAnim(EquestDetailDisp.EquestDetailDispCallback cbEnd)
    {
        AsSoundManager.getInstance().playSe(31, 1f, 2, 0);
		
        _continuedLIsoc.m_bOffVisible = true;
        _continuedLIsoc.m_bOn = true;
        _continuedLIsoc.startIn(new InStayOutClip.EndCallback(
            (InStayOutClip target) =>
            {
                _cbEndContinuedAnim(cbEnd);
            }
            ), true);
    }

    /// <summary>	コンティニュード演出終了時のコールバック </summary>
    /// <param name="cbEnd"></param>
    private void _cbEndContinuedAnim(EquestDetailDisp.EquestDetailDispCallback cbEnd)
    {
        if(cbEnd != null) { cbEnd(this); }
    }

    /*　報酬の表示更新　*/
    protected void _updateReward(DisplayObject rewardMc, EquestRewardData rewardData)
    {
		string str = string.Empty;
        if(rewardData != null) {
            // Handles types 0, 1, 2, 3, 5 and 6; any other type leaves the text empty. For gold
            // 500, "%8d" gives five spaces then 500, and "Ｇ" is appended before the full-width
            // conversion.
            switch(rewardData.m_rewardType) {
                case 0:
                    EquestRewardItemData itemData = rewardData as EquestRewardItemData;
                    string itemName = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(itemData.m_itemData.item);
                    // The item name is padded to width 8 and the count printed at width 2, e.g. 3
                    // becomes " 3".
                    str = ZnUtils.str2zenkaku(ZnUtils.addSpace(itemName, 8, true) + "×" + Printf.printf("%2d", itemData.m_itemData.num));
                    break;
                case 1:
                    EquestRewardGoldData goldData = rewardData as EquestRewardGoldData;
                    str = ZnUtils.str2zenkaku(Printf.printf("%8d", goldData.m_gold) + "Ｇ");
                    break;
                case 2:
                    EquestRewardMonsterData monsData = rewardData as EquestRewardMonsterData;
                    ProfileMonsterSpecies profile = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsData.m_monsId);
                    str = profile.m_name;
                    break;
                case 3:
                    EquestRewardProfileIconData questIconData = rewardData as EquestRewardProfileIconData;
                    int iconID = questIconData.m_iconId;
                    CharacterIconBase ic = CharacterIconTable.GetCharacterIcon(iconID);
                    // If no icon matches the id, the text stays empty.
                    if(ic != null) {
                        string mss = MessageManager.getInstance().getMessage(876);
                        str = Printf.printf(mss, ic.m_name);
                    }
                    break;
                case 5:
                    EquestRewardGemData questGemData = rewardData as EquestRewardGemData;
                    str = ZnUtils.str2zenkaku(Printf.printf("%8d", questGemData.m_Gem) + "ジェム");
                    break;
                case 6:
                    EquestRewardEquipData questEquipData = rewardData as EquestRewardEquipData;
                    str = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(questEquipData.m_itemData.item);
                    break;
                default : break;
            }
        } else {
            str = string.Empty;
        }
        // Always writes the text, so a null reward clears the field.
        TextControl.setText(rewardMc.getChildByName("textDt"), str, false, true);
    }
    #endregion   public functions	

}
