/*
 * Static helpers for team screens. They map numeric codes to MessageManager texts, fill
 * placeholders in quest text, format countdowns and relative times, check team names and
 * passwords, cut text into fixed-width lines, and fill a dialog clip and an experience display.
 * Most lookups return an empty string for codes they do not handle. The time helpers compare an
 * epoch-seconds value with ProfileSystem's current epoch time. checkTextLength and
 * checkMessageLine split text on newlines and pass each line to stringCount to cut it into
 * fixed-width pieces.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.text;

public class TeamUtils
{
	// 改行タグ
	public static string REPLACE_ENTER_R = "\r";
	public static string REPLACE_ENTER_N = "\n";

	// 重要ダイアログのラベル
	private const string LABEL_IMPORTANT_LARGE = "large";
	private const string LABEL_IMPORTANT_SMALL = "small";

	// 役職（m_teamExecutive、ConstDefine.TEAM_LEADER_AUTH_TYPE_*）
	public const int EXECUTIVE_MEMBER = ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER;
	public const int EXECUTIVE_SUB_LEADER = ConstDefine.TEAM_LEADER_AUTH_TYPE_SUB_LEADER;
	public const int EXECUTIVE_LEADER = ConstDefine.TEAM_LEADER_AUTH_TYPE_LEADER;
	// 加入条件（m_acceptType、TeamFilterStatusWindow の選択）
	public const int ACCEPT_TYPE_NORMAL = TeamFilterStatusWindow.MENU_ID_ANYONE;
	public const int ACCEPT_TYPE_IMPOSSIBLE = TeamFilterStatusWindow.MENU_ID_BLOCK;
	public const int ACCEPT_TYPE_PASSWORD = TeamFilterStatusWindow.MENU_ID_PASSWORD;
	// 入力種別（TeamInputSimple）
	public const int INPUT_TYPE_TEAM_NAME = TeamInputSimple.INPUT_TYPE_TEAM_NAME;
	public const int INPUT_TYPE_INVITE_ID = TeamInputSimple.INPUT_TYPE_USER_ID;
	public const int INPUT_TYPE_PASSWORD = TeamInputSimple.INPUT_TYPE_PASSWORD;

	/// <summary>
	/// Durations in milliseconds, matching AsDate times built from seconds times 1000; a month is
	/// counted as 30 days.
	/// </summary>
	public static long _ONE_SECOND = 1000;
	public static long _ONE_MINUTE = _ONE_SECOND * 60;
	public static long _ONE_HOUR = _ONE_MINUTE * 60;
	public static long _ONE_DAY = _ONE_HOUR * 24;
	public static long _ONE_WEEK = _ONE_DAY * 7;
	public static long _ONE_MONTH = _ONE_DAY * 30;

	// ある掲示板種類のラベルを返します
	public static string getIntroductionDispLabel( int dispType )
	{
		// Returns "shout" for every dispType.
		string contribution = "shout";
		return contribution;
	}
	
	public static string getSloganTypeString(int sloganType)
	{
		string sloganTypeString = String.Empty;
		switch (sloganType)
		{
		case 0:
			// Codes 0 to 5 map to messages 2306 to 2311; any other code gives an empty string.
			sloganTypeString = MessageManager.getInstance().getMessage(2306);
			break;
		case 1:
			sloganTypeString = MessageManager.getInstance().getMessage(2307);
			break;
		case 2:
			sloganTypeString = MessageManager.getInstance().getMessage(2308);
			break;
		case 3:
			sloganTypeString = MessageManager.getInstance().getMessage(2309);
			break;
		case 4:
			sloganTypeString = MessageManager.getInstance().getMessage(2310);
			break;
		case 5:
			sloganTypeString = MessageManager.getInstance().getMessage(2311);
			break;
		default:
			break;
		}
		return sloganTypeString;
	}
	
	public static string getAcceptTypeString(int acceptType)
	{
		string acceptTypeString = String.Empty;
		switch (acceptType)
		{
		// The message ids are not in code order: 1 maps to 2140 and 2 maps to 2138.
		case 0:
			acceptTypeString = MessageManager.getInstance().getMessage(2137);
			break;
		case 1:
			acceptTypeString = MessageManager.getInstance().getMessage(2140);
			break;
		case 2:
			acceptTypeString = MessageManager.getInstance().getMessage(2138);
			break;
		default:
			break;
		}
		return acceptTypeString;
	}
	
	public static string getNoticeMessage(int noticeType)
	{
		string noticeMessage = String.Empty;
		switch (noticeType)
		{
		// Codes 0 to 5 map to messages 2320 to 2325; with no default branch, other codes return an
		// empty string.
		case 0:
			noticeMessage = MessageManager.getInstance().getMessage(2320);
			break;
		case 1:
			noticeMessage = MessageManager.getInstance().getMessage(2321);
			break;
		case 2:
			noticeMessage = MessageManager.getInstance().getMessage(2322);
			break;
		case 3:
			noticeMessage = MessageManager.getInstance().getMessage(2323);
			break;
		case 4:
			noticeMessage = MessageManager.getInstance().getMessage(2324);
			break;
		case 5:
			noticeMessage = MessageManager.getInstance().getMessage(2325);
			break;
		}
		return noticeMessage;
	}
	
	public static string getQuestMessage( string questMessage, int targetType, TeamQuestInfo questInfo, ProfileTeamQuestManager profTeamQuestMgr )
	{
		int maxCount = questInfo.m_maxCount;
		int count = questInfo.m_count;
		// Clamps the shown progress, so 12 done out of 10 shows as 10.
		if (count > maxCount)
		{
			count = maxCount;
		}
		string areaName = string.Empty;
		int digit = 0;
		// Without a manager, digit stays 0, which makes target type 1 produce an empty string, and
		// "/targetArea/" is left in the text.
		if (profTeamQuestMgr != null)
		{
			areaName = profTeamQuestMgr.getAreaName(questInfo.m_targetArea);
			ProfileTeamQuest profileTeamQuest = profTeamQuestMgr.getItemData(questInfo.m_questId);
			if (profileTeamQuest != null)
			{
				digit = profileTeamQuest.m_digit;
			}
		}
		// Each placeholder is replaced at every occurrence, in this order.
		questMessage = AScomp.replace(questMessage, new RegexPack("/targetValue/", "g"), getQuestTarget(targetType, questInfo, digit));
		if (profTeamQuestMgr != null)
		{
			questMessage = AScomp.replace(questMessage, new RegexPack("/targetArea/", "g"), areaName);
		}
		questMessage = AScomp.replace(questMessage, new RegexPack("/count/", "g"), ZnUtils.int2zen(count));
		questMessage = AScomp.replace(questMessage, new RegexPack("/maxCount/", "g"), ZnUtils.int2zen(maxCount));
		questMessage = AScomp.replace(questMessage, new RegexPack("/replace/", "g"), questInfo.m_replaceStr);
		return questMessage;
	}
	
	public static string getQuestTarget(int type, TeamQuestInfo questInfo, int digit)
	{
		string questTarget = string.Empty;
		switch (type)
		{
		case 0:
			questTarget = ZnUtils.int2zen(questInfo.m_targetValue);
			break;
		case 1:
			if (digit > 0)
			{
				// digit sets the zero-padded width; for example, digit 3 and value 7 give "%03d",
				// then "007" in full-width form.
				string fmt = "%0" + digit + "d";
				questTarget = ZnUtils.str2zenkaku(Printf.printf(fmt, questInfo.m_targetValue));
			}
			break;
		case 2:
		{
			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(questInfo.m_targeId);
			if (speciesData != null)
			{
				questTarget = speciesData.m_name;
			}
			break;
		}
		case 3:
			questTarget = MonsterCommon.getRankName(questInfo.m_targetValue) + MessageManager.getInstance().getMessage(52);
			break;
		case 4:
			// Id 1 uses message 1330; any other id shows id minus 1 followed by message 1331, so 4
			// shows "3" plus that message.
			if (questInfo.m_targeId == 1)
			{
				questTarget = MessageManager.getInstance().getMessage(1330);
			}
			else
			{
				questTarget = Printf.printf("%d", questInfo.m_targeId - 1);
				questTarget = ZnUtils.str2zenkaku(questTarget);
				questTarget += MessageManager.getInstance().getMessage(1331);
			}
			break;
		case 5:
		{
			TraitParam traitParam = SkillManager.getInstance().getTraitParam(questInfo.m_targeId);
			if (traitParam != null)
			{
				questTarget = traitParam.m_name;
			}
			break;
		}
		case 6:
			questTarget = EquipCommon.statusEffectName(questInfo.m_targeId);
			break;
		case 7:
		{
			ItemSpec specFromId = ItemSpec.getSpecFromId(questInfo.m_targeId);
			ProfileItemData itemObjectFromId = ProfileSystem.m_pItemDataManager.getItemObjectFromId(specFromId.m_category, specFromId.m_id);
			if (itemObjectFromId != null)
			{
				questTarget = itemObjectFromId.m_name;
			}
			break;
		}
		default:
			break;
		}
		return questTarget;
	}
	
	public static string getTeamItemLabel(int iconType)
	{
		switch (iconType)
		{
		case 0:
			return "forever";
		case 1:
			return "term";
		case 2:
			return "teamSP";
		default:
			// Unknown icon types fall back to the same label as type 0.
			return "forever";
		}
	}
	
	public static string getJoinLimitTimeString(int limit)
	{
		// Splits the remaining seconds into hours, minutes and seconds; 3725 shows hours and
		// minutes (1, 2), 125 shows minutes and seconds (2, 5), and 45 shows seconds only.
		int num = limit - ProfileSystem.getInstance().getNowEpochTime();
		int num2 = num % 60;
		int num3 = num / 60 % 60;
		int num4 = num / 3600;
		string text = string.Empty;
		if (num4 > 0)
		{
			text = AScomp.toString(num4) + MessageManager.getInstance().getMessage(121);
		}
		if (num4 > 0 || num3 > 0)
		{
			text = text + AScomp.toString(num3) + MessageManager.getInstance().getMessage(120);
		}
		if (num4 <= 0)
		{
			text = text + AScomp.toString(num2) + MessageManager.getInstance().getMessage(119);
		}
		return text;
	}
	
	public static bool isTeamName(string name)
	{
		bool result = true;
		// Rejects an empty name or one whose first character trims to nothing, such as a leading
		// space.
		if (name.Length == 0 || name.Substring(0, 1).Trim().Length == 0)
		{
			result = false;
		}
		return result;
	}
	
	public static bool isTeamPassword(string pass)
	{
		string str = string.Empty;
		for (int i = 0; i < pass.Length; i++)
		{
			string text = pass.Substring(i, 1);
			str += text.Trim();
		}
		// Needs 1 to 8 characters with no whitespace; str drops each character that trims away, so
		// "ab c" gives 3 against 4 and fails.
		return pass.Length >= 1 && pass.Length <= 8 && str.Length == pass.Length;
	}

	/// <summary>
	/// 一行に表示できる文字数を指定する
	/// </summary>
	public static string checkTextLength(string msg, int lineTextMax, int lineMax)
	{
		// Splits only on '\n', so any '\r' stays inside a line and counts toward its width.
		string[] split = msg.Split(new char[] { '\n', '\n'});

		List<string> strLists = new List<string>();
		for(int n = 0;n < split.Length;n++)
		{
			string text = split[n];
			if ( text != null )
			{
				// Conversion happens before chunking, so lineTextMax counts converted characters.
				text = ZnUtils.str2zenkaku(text);
				text = ZnUtils.str2zenkakuKana(text);
			}
			strLists.AddRange(stringCount(text, lineTextMax));
		}
		string retText = string.Empty;
		// Keeps at most lineMax lines and joins them with "\n", with no trailing newline.
		int length = strLists.Count >= lineMax ? lineMax : strLists.Count;
		for(int lineNum = 0;lineNum < length;lineNum++)
		{
			retText += strLists[lineNum];

			// 改行する
			if(lineNum < length - 1)
			{
				retText += REPLACE_ENTER_N;
			}
		}
		return retText;
	}
	
	public static List<string> checkMessageLine(string message, int lineMax)
	{
		string[] split = message.Split(new char[] { '\n'});
		List<string> texts = new List<string>();
		for(int n = 0;n < split.Length;n++)
		{
			string text = split[n];
			texts.AddRange(stringCount(text, lineMax));
		}
		return texts;
	}
	
	public static List<string> stringCount(string text, int lineMax)
	{
		// 挿入される数
		int lineCount = (int)Math.Ceiling((double)text.Length / lineMax);
		List<string> texts = new List<string>();
		for (int lineCounter = 0; lineCounter < lineCount; lineCounter++)
		{
			int start = lineMax * lineCounter;
			if (start >= text.Length) {
				break;
			}
			if(start + lineMax > text.Length)
			{
				texts.Add(text.Substring(start));
			}
			else
			{
				texts.Add(text.Substring(start, lineMax));
			}
		}
		return texts;
	}
	
	/// <summary>
	/// CreateSendDateText
	/// 送信日テキスト作成
	/// </summary>
	/// <returns>
	/// The send date text.
	/// </returns>
	/// <param name='sendTime'>
	/// Send time.
	/// </param>
	public static string createSendDateText(int sendTime)
	{
		AsDate sendDate = new AsDate();
		// Seconds are scaled to milliseconds to match the _ONE_ constants.
		sendDate.setTime(AScomp.toDouble(sendTime) * 1000);
		AsDate nowDate = new AsDate();
		nowDate.setTime(AScomp.toDouble(ProfileSystem.getInstance().getNowEpochTime()) * 1000);
		
		// The absolute difference treats past and future times the same way.
		long sa = sendDate.getTime() - nowDate.getTime();
		if(sa < 0)
		{
			sa = -sa;
		}
		string retStr;		
		// Under an hour shows minutes, under a day shows hours, under 30 days shows days, and
		// anything longer shows message 2331; for example, 90 minutes gives 5,400,000 ms, which is
		// 1 hour, printed as " 1" in full-width form.
		if( sa < _ONE_HOUR )
		{
			long pSa = sa / _ONE_MINUTE;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2328);

		}else if( sa < _ONE_DAY )
		{
			long pSa = sa / _ONE_HOUR;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2329);
			
		}else if( sa < _ONE_MONTH )
		{
			long pSa = sa / _ONE_DAY;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2330);
		}else{
			retStr = MessageManager.getInstance().getMessage(2331);
		}
		return retStr;
	}
	
	
	
	/// <summary>
	/// createLastLoginText
	/// 最終ログイン日テキスト作成
	/// </summary>
	/// <returns>
	/// The last login text.
	/// </returns>
	/// <param name='lastLoginTime'>
	/// Last login time.
	/// </param>
	public static string createLastLoginText(int lastLoginTime)
	{
		AsDate lastLoginDate = new AsDate();
		// ミリ秒なので
		lastLoginDate.setTime(AScomp.toDouble(lastLoginTime) * 1000);
		AsDate nowDate = new AsDate();
		nowDate.setTime(AScomp.toDouble(ProfileSystem.getInstance().getNowEpochTime()) * 1000);
		
		long sa = lastLoginDate.getTime() - nowDate.getTime();
		if(sa < 0)
		{
			sa = -sa;
		}
		string retStr;		
		// Unlike createSendDateText, this adds a week bucket: days are shown only under 7 days,
		// and 7 to 30 days gives the fixed message 2338.
		if(sa < _ONE_HOUR)
		{
			long pSa = sa / _ONE_MINUTE;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2335);
			
		}else if(sa < _ONE_DAY)
		{
			long pSa = sa / _ONE_HOUR;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2336);
			
		}else if(sa < _ONE_WEEK)
		{
			long pSa = sa / _ONE_DAY;
			retStr = ZnUtils.str2zenkaku(Printf.printf("%2d", pSa));
			retStr += MessageManager.getInstance().getMessage(2337);
			
		}else if(sa < _ONE_MONTH)
		{
			retStr =  MessageManager.getInstance().getMessage(2338);
			
		}else{
			retStr =  MessageManager.getInstance().getMessage(2331);
		}
		return retStr;
	}
	
	/**
	 * 重要なダイアログを生成する.
	 * @param body 本文
	 * @param bSmall 小さいダイアログかどうか
	 */
	public static pumpkin.display.MovieClip createImportantWinMc(string body, bool bSmall)
	{
		// リソースを開く
		MovieClip alertDialog = ResourceManager.getInstance().createResource("importantWinLMc", "Team/UI_team.swf");
		// When the resource cannot be created, null is returned with no setup.
		if (alertDialog != null)
		{
			// The frame label picks the small or large layout before the title (message 2145) and
			// the body are set.
			ZnUtils.StopLabel(alertDialog, bSmall ? LABEL_IMPORTANT_SMALL : LABEL_IMPORTANT_LARGE);
			
			TextControl.setIdText(alertDialog.getChildByTree("titleMc.textDt"), 2145, false, true);
			TextControl.setText(alertDialog.getChildByTree("textMc.textDt"), body, false, true, null);
		}
		
		return alertDialog;
	}
	
	/// <summary>
	/// setTeamLevelText
	/// レベルとメーターをセット
	/// </summary>
	/// <param name='teamInfo'>
	/// Team info.
	/// </param>
	/// <param name='nowExpTextObj'>
	/// Now exp text object.
	/// </param>
	/// <param name='nextExpTextObj'>
	/// Next exp text object.
	/// </param>
	/// <param name='barMc'>
	/// Bar mc.
	/// </param>
	public static void setTeamLevelText(TeamDetailInfo teamInfo,
	                                    DisplayObject nowExpTextObj,
	                                    DisplayObject nextExpTextObj,
	                                    DisplayObject barMc = null)
	{
		if(teamInfo == null){
			return;
		}
		
		// テキストをセット
		string nowExpStr = string.Empty;
		string nextExpStr = string.Empty;
		float expRate = 1;
		// A next-exp of -1 takes the else branch: both texts get the 0xFFE600 color tag, the next
		// text becomes message 216, and the bar stays at scale 1.
		if(teamInfo.m_nextExp != -1)
		{
			nowExpStr = ZnUtils.int2zen(teamInfo.m_exp);
			// 次のレベルまでの経験値を求める
    		int nextExp = teamInfo.m_nextExp - teamInfo.m_exp;
	    	nextExpStr = ZnUtils.int2zen(nextExp);
			
			// 経験値割合を求める
			float haveExp = teamInfo.m_exp - teamInfo.m_prevExp;
			float maxStY = teamInfo.m_nextExp - teamInfo.m_prevExp;
			if(maxStY > 0)
			{
				expRate = haveExp / maxStY;
			}
			
		}else{
			nowExpStr = TextControl.createColorTag(0xFFE600u) + ZnUtils.int2zen(teamInfo.m_exp);
			nextExpStr = TextControl.createColorTag(0xFFE600u) + MessageManager.getInstance().getMessage(216);
		}
		
		// テキストをセットする
		if(nowExpStr != null)
		{
			TextControl.setText(nowExpTextObj, nowExpStr, false, true, null);
		}
		if(nextExpStr != null)
		{
			TextControl.setText(nextExpTextObj, nextExpStr, false, true, null);
		}
		if(barMc != null)
		{
			// The bar fills by horizontal scale, from 0 for empty to 1 for full.
			barMc.scaleX = expRate;
		}
	}
}
