/*
 * Mailbox helpers that work on lists of MailInfo and on mail text. The sort and filter methods
 * build a new ArrayList, so the caller's list keeps its order. The monster sorts first order the
 * copy by mail id, then by their own key. The date texts turn epoch seconds into millisecond
 * AsDate values and compare them with the profile's current time. The attachment builders branch
 * on m_divtype. The mail-text methods work on the first "<a ...>" tag found in a body.
 */
using System;
using System.Collections;

using pumpkin.events;
using pumpkin.display;


public class MailboxUtility
{
	//旧ソートのタイプ
	public static int SORT_TYPE_NEW			= 0;	/// 新着順
	public static int SORT_TYPE_OLD			= 1;	/// 古い順
	public static int SORT_TYPE_EXPIRE		= 2;	/// 有効期限が近い順
	public static int SORT_TYPE_SPID_ASC	= 3;	/// SPID昇順
	public static int SORT_TYPE_SPID_DSC	= 4;	/// SPID降順
	public static int SORT_TYPE_RANK_ASC	= 5;	/// レア度昇順
	public static int SORT_TYPE_RANK_DSC	= 6;	/// レア度降順
	public static int SORT_TYPE_LV_ASC		= 7;	/// LV昇順
	public static int SORT_TYPE_LV_DSC		= 8;	/// LV降順
	public static int SORT_TYPE_MAX			= 9;	/// ソート上限

	//フィルタのタイプ
	public static int FILTER_TYPE_ALL		= 0;	/// 全て
	/// <summary>
	/// The values from here to FILTER_TYPE_OTHER equal the m_divtype codes that filterMailInfoArray
	/// keeps.
	/// </summary>
	public static int FILTER_TYPE_GEAR		= 1;	/// ギア
	public static int FILTER_TYPE_MATERIAL	= 2;	/// 素材
	public static int FILTER_TYPE_MONSTER	= 3;	/// ペット
	public static int FILTER_TYPE_EQUIP		= 4;	/// 装備
	public static int FILTER_TYPE_OTHER		= 5;	/// その他
	public static int FILTER_TYPE_MAX		= 6;	/// フィルタ上限

	/// <summary>
	/// Millisecond durations, matching the AsDate values the date helpers build from epoch seconds
	/// times 1000; _ONE_DAY is 1000*60*60*24 = 86,400,000.
	/// </summary>
	private static long _ONE_SECOND		= 1000;
	private static long _ONE_MINUTE		= _ONE_SECOND * 60;
	private static long _ONE_HOUR		= _ONE_MINUTE * 60;
	private static long _ONE_DAY		= _ONE_HOUR * 24;

	/**
	 * 該当のソートを掛けたMailInfoの配列を返す
	 */
	public static ArrayList sortMailInfoArray(ArrayList aMailInfo, int sortType)
	{
		// The foreach casts each element to MailInfo, so any other element type throws here.
		var aTmpArray = new ArrayList();
		foreach (MailInfo info in aMailInfo)
		{
			aTmpArray.Add(info);
		}

		var nLenOfMail = aTmpArray.Count;

		// A sortType that matches no branch returns the copy in its original order.
		if (sortType == SORT_TYPE_NEW) 
		{
			//最新
			for (var j = 0; j < nLenOfMail; j++) 
			{
				var leftMailInfo = aTmpArray[j] as MailInfo;
				for (var k = j + 1; k < nLenOfMail; k++) 
				{
					var rightMailInfo = aTmpArray[k] as MailInfo;
					if (leftMailInfo.m_sendTime < rightMailInfo.m_sendTime) 
					{
						aTmpArray[j] = rightMailInfo;
						aTmpArray[k] = leftMailInfo;
						leftMailInfo = rightMailInfo;
					}
				}
			}
		}
		else if (sortType == SORT_TYPE_OLD) 
		{
			//古い順
			for (var j = 0; j < nLenOfMail; j++) 
			{
				MailInfo leftMailInfo = (MailInfo)aTmpArray[j];
				for (var k = j + 1; k < nLenOfMail; k++) 
				{
					MailInfo rightMailInfo = (MailInfo)aTmpArray[k];
					if (leftMailInfo.m_sendTime > rightMailInfo.m_sendTime) 
					{
						aTmpArray[j] = rightMailInfo;
						aTmpArray[k] = leftMailInfo;
						leftMailInfo = rightMailInfo;
					}
				}
			}
		}
		else if (sortType == SORT_TYPE_EXPIRE) 
		{
			//期限の近い順
			for (var j = 0; j < nLenOfMail; j++) 
			{
				var leftMailInfo = aTmpArray[j] as MailInfo;
				for (var k = j + 1; k < nLenOfMail; k++) 
				{
					var rightMailInfo = aTmpArray[k] as MailInfo;
					if (leftMailInfo.m_receiveValidTime > rightMailInfo.m_receiveValidTime) 
					{

						aTmpArray[j] = rightMailInfo;
						aTmpArray[k] = leftMailInfo;
						leftMailInfo = rightMailInfo;
					}
				}
			}
		}
		else if (sortType == SORT_TYPE_SPID_ASC) 
		{
			//SPID昇順
			_sortMonsterMailId(aTmpArray);

			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) => {
					MailInfo ia = a as MailInfo;
					MailInfo ib = b as MailInfo;

					ProfileMonsterSpecies spa = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(ia.m_monsSpecies);
					ProfileMonsterSpecies spb = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(ib.m_monsSpecies);
					return spa.m_kana.CompareTo(spb.m_kana) < 0;
				})
			);
		} 
		else if (sortType == SORT_TYPE_SPID_DSC) 
		{
			//SPID降順
			_sortMonsterMailId(aTmpArray);

			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) =>
				{
					MailInfo ia = a as MailInfo;
					MailInfo ib = b as MailInfo;

					ProfileMonsterSpecies spa = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(ia.m_monsSpecies);
					ProfileMonsterSpecies spb = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(ib.m_monsSpecies);
					return spb.m_kana.CompareTo(spa.m_kana) < 0;
				})
			);
		} 
		else if (sortType == SORT_TYPE_RANK_ASC) 
		{
			//レア度昇順
			_sortMonsterMailId(aTmpArray);
			// True when a's m_monsRank is lower: ranks 2 and 5 give a delta of -3.
			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) =>
				{
					var ia = a as MailInfo;
					var ib = b as MailInfo;

					var delta = ia.m_monsRank - ib.m_monsRank;
					return delta < 0;
				})
			);
		}
		else if (sortType == SORT_TYPE_RANK_DSC) 
		{
			//レア度降順
			_sortMonsterMailId(aTmpArray);
			// Operands swapped: a=5, b=2 gives 2 - 5 = -3, so true when a's rank is higher.
			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) =>
				{
					var ia = a as MailInfo;
					var ib = b as MailInfo;

					var delta = ib.m_monsRank - ia.m_monsRank;
					return delta < 0;
				})
			);
		}
		else if (sortType == SORT_TYPE_LV_ASC) 
		{
			//Lv昇順
			_sortMonsterMailId(aTmpArray);
			// Same pattern on m_monsLevel: true when a's level is lower.
			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) =>
				{
					var ia = a as MailInfo;
					var ib = b as MailInfo;

					var delta = ia.m_monsLevel - ib.m_monsLevel;
					return delta < 0;
				})
			);
		}
		else if (sortType == SORT_TYPE_LV_DSC) 
		{
			//Lv降順
			_sortMonsterMailId(aTmpArray);
			// Level with operands swapped: true when a's level is higher.
			AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
				(Object a, Object b) =>
				{
					var ia = a as MailInfo;
					var ib = b as MailInfo;

					var delta = ib.m_monsLevel - ia.m_monsLevel;
					return delta < 0;
				})
			);
		}
		return aTmpArray;
	}

	/// <summary>
	/// The callback returns true only when a's m_id is lower than b's. Ids 7 and 9 give -1 and
	/// true; equal ids give 0 and false.
	/// </summary>
	private static void _sortMonsterMailId(ArrayList aTmpArray)
	{
		AScomp.sort(aTmpArray, new ZnCallback.SortCallback(
			(Object a, Object b) =>
			{
				var ia = a as MailInfo;
				var ib = b as MailInfo;

				var tmpMonsterId = ib.m_id > ia.m_id ? -1 : (ib.m_id < ia.m_id ? 1 : 0);
				return tmpMonsterId < 0;
			})
		);
	}

	/**
	 * 該当のフィルタを掛けたMailInfoの配列を返す
	 */
	public static ArrayList filterMailInfoArray(ArrayList aMailInfo, int filterType)
	{
		// FILTER_TYPE_ALL copies every item, 1 to 5 keep items whose m_divtype equals the filter,
		// and any other filterType returns an empty list.
		var aTmpArray = new ArrayList();
		if (filterType == FILTER_TYPE_ALL) 
		{
			foreach (MailInfo info in aMailInfo)
			{
				aTmpArray.Add(info);
			}
		}
		else if (filterType == FILTER_TYPE_GEAR) 
		{
			foreach (MailInfo mailInfo in aMailInfo)
			{
				if (mailInfo.m_divtype == 1) 
				{
					aTmpArray.Add(mailInfo);
				}
			}
		}
		else if (filterType == FILTER_TYPE_MATERIAL) 
		{
			foreach (MailInfo mailInfo in aMailInfo)
			{
				if (mailInfo.m_divtype == 2) 
				{
					aTmpArray.Add(mailInfo);
				}
			}
		}
		else if (filterType == FILTER_TYPE_MONSTER) 
		{
			foreach (MailInfo mailInfo in aMailInfo)
			{
				if (mailInfo.m_divtype == 3) 
				{
					aTmpArray.Add(mailInfo);
				}
			}
		}
		else if (filterType == FILTER_TYPE_EQUIP) 
		{
			foreach (MailInfo mailInfo in aMailInfo)
			{
				if (mailInfo.m_divtype == 4) 
				{
					aTmpArray.Add(mailInfo);
				}
			}
		}
		else if (filterType == FILTER_TYPE_OTHER) 
		{
			foreach (MailInfo mailInfo in aMailInfo)
			{
				if (mailInfo.m_divtype == 5) 
				{
					aTmpArray.Add(mailInfo);
				}
			}
		}
		return aTmpArray;
	}

	/**
	 * 送信日時テキスト生成
	 */
	public static string createSendDateText(int sendTime)
	{
		// sendTime is in epoch seconds; both dates are built in milliseconds so they can be
		// compared with the _ONE_* values.
		var sendTimeDate = new AsDate();
		sendTimeDate.setTime((double)sendTime * 1000);

		var nowDate = new AsDate();
		nowDate.setTime(((double)ProfileSystem.getInstance().getNowEpochTime()) * 1000);

		// The gap is made absolute, so a future send time reads the same as a past one.
		long diff = sendTimeDate.getTime() - nowDate.getTime();
		if (diff < 0) 
		{
			diff = -diff;
		}

		string sendDateStr;
		// The first unit the gap fits picks the text, and the count uses integer division. 90
		// minutes (5,400,000 ms) fails the hour test, passes the day test and gives 1 with the
		// hour text. "%2d" pads the number to width 2 before str2zenkaku.
		if (diff < _ONE_HOUR) 
		{
			var minitues = diff / _ONE_MINUTE;
			sendDateStr = ZnUtils.str2zenkaku(Printf.printf("%2d", minitues));
			sendDateStr += MessageManager.getInstance().getMessage(1203);
		}
		else if (diff < _ONE_DAY) 
		{
			var hours = diff / _ONE_HOUR;
			sendDateStr = ZnUtils.str2zenkaku(Printf.printf("%2d", hours));
			sendDateStr += MessageManager.getInstance().getMessage(1205);
		}
		else 
		{
			var days = diff / _ONE_DAY;
			sendDateStr = ZnUtils.str2zenkaku(Printf.printf("%2d", days));
			sendDateStr += MessageManager.getInstance().getMessage(1207);
		}
		return sendDateStr;
	}

	/**
	 * 有効期限のテキストを作成
	 */
	public static string createLimitString(int epochTime)
	{
		var limitDate = new AsDate();
		limitDate.setTime((double)epochTime * 1000);

		var nowDate = new AsDate();
		nowDate.setTime(((double)ProfileSystem.getInstance().getNowEpochTime()) * 1000);

		// Past limits are clamped to 0. A gap of 0 passes none of the first three tests, so it is
		// shown through the day text with 0.
		long diff = limitDate.getTime() - nowDate.getTime();
		if (diff < 0) 
		{
			diff = 0;
		}

		string limitStr;
		if (diff > 0 && diff < _ONE_SECOND) 
		{
			var minitues = diff / _ONE_MINUTE;
			limitStr = MessageManager.getInstance().getMessage(1204);
			limitStr = limitStr.Replace("%d", ZnUtils.str2zenkaku(Printf.printf("%d", minitues)));
		}
		else if (diff > _ONE_SECOND && diff < _ONE_HOUR) 
		{
			var minitues = diff / _ONE_MINUTE;
			limitStr = MessageManager.getInstance().getMessage(1204);
			limitStr = limitStr.Replace("%d", ZnUtils.str2zenkaku(Printf.printf("%d", minitues)));
		}
		else if (diff > _ONE_HOUR && diff < _ONE_DAY) 
		{
			var hours = diff / _ONE_HOUR;
			limitStr = MessageManager.getInstance().getMessage(1206);
			limitStr = limitStr.Replace("%d", ZnUtils.str2zenkaku(Printf.printf("%d", hours)));
		}
		else 
		{
			var days = diff / _ONE_DAY;
			limitStr = MessageManager.getInstance().getMessage(1208);
			limitStr = limitStr.Replace("%d", ZnUtils.str2zenkaku(Printf.printf("%d", days)));
		}
		return limitStr;
	}

	//添付ファイルの受け取り制限のテキストを作成する。
	public static string createReceiveLimitString(int epochTime)
	{
		// An epochTime of -1 returns the message 1258 text in place of a date.
		if (epochTime == -1)
		{
			return MessageManager.getInstance().getMessage(1258);
		}
		// The tokens in the message 1257 text are filled from this date. The month is printed as
		// month + 1, and hours and minutes are padded to two digits, so 9:05 gives "09" and "05".
		var limitDate = new AsDate(((double)epochTime) * 1000);

		var str = MessageManager.getInstance().getMessage(1257);
		str = AScomp.replace(str, new RegexPack("/year/", String.Empty), limitDate.fullYear.ToString());
		str = AScomp.replace(str, new RegexPack("/month/", String.Empty), (limitDate.month + 1).ToString());
		str = AScomp.replace(str, new RegexPack("/date/", String.Empty), limitDate.date.ToString());
		str = AScomp.replace(str, new RegexPack("/hours/", String.Empty), Printf.printf("%02d", limitDate.hours));
		str = AScomp.replace(str, new RegexPack("/minutes/", String.Empty), Printf.printf("%02d", limitDate.minutes));
		return str;
	}

	/**
	 * お知らせ文を切り分ける
	 */
	private static string URL_TAG_BEGIN = "<a ";				// Href等の属性も含めたURLタグの先頭部分
	private static string URL_TAG_END = ">";					// Href等の属性も含めたURLタグの終端部分
	public static string convertMailText(string inText)
	{
		// Works on a copy, and an empty body is returned at once.
		var outText = new string(inText.ToCharArray());
		if (outText == String.Empty)
		{
			return inText;
		}

		//URLを取り出す
		var embeddedUrlTag = _getEmbeddedUrlTag(outText);
		if (embeddedUrlTag.Length > 0)
		{
			//まずURLを取りだす
			outText = AScomp.replace(outText, embeddedUrlTag, String.Empty);
		}

		//改行変換
		var newText = String.Empty;
		// Every "@" becomes a line break: "Hi@there" turns into "Hi" and "there" on two lines.
		for (int i = 0; i < outText.Length; i++)
		{
			var ch = AScomp.charAt(outText, i);
			if (ch == "@")
			{
				//改行に変換
				newText += "\n";
				continue;
			}
			newText += ch;
		}
		return newText;
	}

	/**
	 * URLタグが含まれているかの判定処理
	 */
	private static ArrayList _indexOfEmbeddedUrl(string mailBody)
	{
		// Returns [start, length] for the first "<a " through the next ">", or [-1, -1] when
		// either is missing. In "ab<a x>c" the start is 2 and ">" is at 6, so the length is 6 - 2
		// + 1 = 5, covering "<a x>".
		var indexes = new ArrayList(new int[] { -1, -1 });

		var beginIndex = AScomp.indexOf(mailBody, URL_TAG_BEGIN, 0);
		if (beginIndex == -1) { return indexes; }

		// The search for ">" starts just past "<a ", so a ">" earlier in the body is not matched.
		var endIndex = AScomp.indexOf(mailBody, URL_TAG_END, beginIndex + URL_TAG_BEGIN.Length);
		if (endIndex == -1) { return indexes; }

		indexes[0] = beginIndex;
		indexes[1] = endIndex - beginIndex + URL_TAG_END.Length;
		return indexes;
	}

	/**
	 * URLタグを取得
	 */
	private static string _getEmbeddedUrlTag(string mailBody)
	{
		var indexes = _indexOfEmbeddedUrl(mailBody);
		// Returns empty when either index is -1; the null and count tests guard the shape of the
		// list first.
		if (indexes == null || indexes.Count == 0 || AScomp.toInt(indexes[0]) == -1 || AScomp.toInt(indexes[1]) == -1)
		{
			return String.Empty;
		}

		int beginIndex = AScomp.toInt(indexes[0]);
		int length = AScomp.toInt(indexes[1]);

		return AScomp.substr(mailBody, beginIndex, length);
	}

	/**
	 * URLを取得
	 */
	public static string getEmbeddedUrl(string mailBody)
	{
		var embeddedUrlTag = _getEmbeddedUrlTag(mailBody);
		if (embeddedUrlTag == String.Empty) 
		{
			return String.Empty;
		}
		// Strips "<a " and ">" from the tag and returns what lies between, with any attributes as
		// written: "<a x>" gives "x".
		return AScomp.replace(embeddedUrlTag, URL_TAG_BEGIN, String.Empty).Replace(URL_TAG_END, String.Empty);
	}


	/**
	 * MailInfoから添付ファイルの名前のテキストを作成する。
	 */
	public static string createAttachmentNameTextByMailInfo(MailInfo mailInfo)
	{
		// Codes 1, 2 and 4 use the item name, with code 4 adding m_equipPlus via
		// EquipCommon.getDispPlusName. Code 3 uses the species name. Code 5 tries gold, then gem,
		// then category 6, then the item name. Codes 6, 7 and any other code give an empty string.
		var attName = String.Empty;
		ProfileItemData pData = null;
		if (mailInfo.m_divtype == 1) 
		{
			//ギア
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			attName = pData.m_name;
		} 
		else if (mailInfo.m_divtype == 2) 
		{
			//素材
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			attName = pData.m_name;
		} 
		else if (mailInfo.m_divtype == 3) 
		{
			//SPIDから名前を得る
			var spId = mailInfo.m_monsSpecies;
			var speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(spId);
			attName = speciesData.m_name;
		} 
		else if (mailInfo.m_divtype == 4) 
		{
			//装備
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			attName = EquipCommon.getDispPlusName(pData.m_name, mailInfo.m_equipPlus);
		} 
		else if (mailInfo.m_divtype == 5) 
		{
			//その他　ゴールドとジェムチェック
			if (mailInfo.m_gold > 0) 
			{
				attName = ZnUtils.str2zenkaku(Printf.printf("%d", mailInfo.m_gold));
				attName += MessageManager.getInstance().getMessage(1209);		//ゴールド
			} 
			else if (mailInfo.m_gem > 0) 
			{
				attName = ZnUtils.str2zenkaku(Printf.printf("%d", mailInfo.m_gem));
				attName += MessageManager.getInstance().getMessage(1210);		//ジェム
			}
			//7月5日ジェム火変対応
			else if(mailInfo.m_presentCategory == 6){
				attName = "";
			}
			else 
			{
				pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
				attName = pData.m_name;
			}
		}
		else if (mailInfo.m_divtype == 6) 
		{
			attName = String.Empty;
		}
		else if (mailInfo.m_divtype == 7)
		{
			attName = String.Empty;
		}
		return attName;
	}
	

	/**
	 * MailInfoから添付ファイルの受け取り数のテキストを作成する
	 */
	public static string createAttachmentNumTextByMailInfo(MailInfo mailInfo, bool bUnit)
	{
		// Only codes 1, 2 and 5 produce a count, padded to width 2 by "%2d". When bUnit is set,
		// the message 1213 text follows it.
		var attNum = String.Empty;
		if (mailInfo.m_divtype == 1) 
		{
			//ギア
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			if (bUnit)
			{
				attNum += MessageManager.getInstance().getMessage(1213);	// 個
			}
		} 
		else if (mailInfo.m_divtype == 2) 
		{
			//素材
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			if (bUnit)
			{
				attNum += MessageManager.getInstance().getMessage(1213);	// 個
			}
		} 
		else if (mailInfo.m_divtype == 3) 
		{
			//SPID
			attNum = String.Empty;
		} 
		else if (mailInfo.m_divtype == 4) 
		{
			//装備
			attNum = String.Empty;
		} 
		else if (mailInfo.m_divtype == 5) 
		{
			//その他　ゴールドチェック
			if (mailInfo.m_gold > 0 || mailInfo.m_gem > 0) 
			{
				//そのままリターン
				return attNum;
			}
			
			//7月5日ジェム火変対応
			if(mailInfo.m_presentCategory == 6){
				return attNum;
			}

			//AMC、GP
			var itemSpec = mailInfo.m_item.item;
			if (itemSpec.m_itemId == 589825 || itemSpec.m_itemId == 589832) 
			{
				//そのままリターン
				return attNum;
			}

			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			if (bUnit)
			{
				attNum += MessageManager.getInstance().getMessage(1213);	// 個
			}
		}
		else if (mailInfo.m_divtype == 6)
		{
			attNum = String.Empty;
		}
		else if (mailInfo.m_divtype == 7)
		{
			attNum = String.Empty;
		}
		return attNum;
	}


	public static string createAttachmentNumTextByMailInfoMulti(MailInfo mailInfo)
	{
		// Unlike createAttachmentNumTextByMailInfo, this always adds the unit, and codes 3 and 4
		// also show m_item.num. Code 3 uses the message 110 text as its unit, and codes 6 and 7
		// fall through to empty.
		var attNum = String.Empty;
		if (mailInfo.m_divtype == 1) {
			//ギア
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			attNum += MessageManager.getInstance().getMessage(1213);	// 個
		} 
		else if (mailInfo.m_divtype == 2) {
			//素材
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			attNum += MessageManager.getInstance().getMessage(1213);	// 個
		} 
		else if (mailInfo.m_divtype == 3) {
			//SPID
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			attNum += MessageManager.getInstance().getMessage(110);
		} 
		else if (mailInfo.m_divtype == 4) {
			//装備
			attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
			attNum += MessageManager.getInstance().getMessage(1213);	// 個
		} 
		else if (mailInfo.m_divtype == 5) {
			//その他　ゴールドチェック
			if (mailInfo.m_gold > 0) {
				//ゴールド
				attNum = String.Empty;
			} 
			else if (mailInfo.m_gem > 0) {
				//ジェム
				attNum = String.Empty;
			}
			//7月5日ジェム火変対応
			else if (mailInfo.m_presentCategory == 6) {
				attNum = String.Empty;
			}
			else {
				attNum = ZnUtils.str2zenkaku(Printf.printf("%2d", mailInfo.m_item.num));
				attNum += MessageManager.getInstance().getMessage(1213);	// 個
			}
		}
		return attNum;
	}
	
	/**
	 * MailInfoから小アイコン画像ファイル名を作成する。
	 */
	public static string getAttachmentSmallIconFilenameByMailInfo(MailInfo mailInfo)
	{
		// Codes 1, 2 and 4 take the file name from the item data with arguments 0 and true. Code 3
		// prefixes the species image name with "monsterIcon/".
		var imageFileName = String.Empty;
		ProfileItemData pData = null;
		if (mailInfo.m_divtype == 1) {
			//ギア
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			imageFileName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(pData, 0, true);
		} 
		else if (mailInfo.m_divtype == 2) {
			//素材
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			imageFileName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(pData, 0, true);
		} 
		else if (mailInfo.m_divtype == 3) {
			//SPID
			var speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(mailInfo.m_monsSpecies);
			imageFileName = "monsterIcon/" + speciesData.m_imageName;
		} 
		else if (mailInfo.m_divtype == 4) {
			//装備
			pData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(mailInfo.m_item.item);
			imageFileName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(pData, 0, true);
		} 
		else if (mailInfo.m_divtype == 5) {
			//その他
			//7月5日ジェム火変対応
			if(mailInfo.m_presentCategory == 6){
				return String.Empty;
			}
			imageFileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec(mailInfo.m_item.item, 0, true);
			
		}
		else if(mailInfo.m_presentCategory == 10 || mailInfo.m_presentCategory == 9)
		{
			var data = CharacterIconTable.GetCharacterIcon(mailInfo.m_teamLeaderIconId);
			if(data != null){
				return CharacterIconTable.m_characterBigIconPath+data.m_fileName;
			}
			return String.Empty;
		}
		return imageFileName;
	}
}
