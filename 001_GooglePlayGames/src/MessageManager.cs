/*
 * Looks up game text by numeric id or by key and puts it on screen inside the pumpkin display
 * tree. MessageManager is a lazily created singleton that owns one MessageTable. The table parses
 * message/message_jpn.xml through ResourceManager into id and key dictionaries, and reloads it
 * through load(). The MessageManager helpers pick a per-language child clip and fill its "textMC"
 * field. MessageUtil splits '@'-separated messages and fills keyword placeholders through
 * callbacks. TextControl hides an authored TextField and redraws its text as one scaled
 * BitmapTextField sprite per line inside a container named "<field>_trc", which it scrolls over
 * several frames while control() is called.
 */
using UnityEngine;
using System.Collections;
using pumpkin.text;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using Sprite = pumpkin.display.Sprite;


public sealed class MessageManager {
	//========================================
	// メッセージID
	//========================================
	public const int MESSAGE_0037		= 37;
	public const int MESSAGE_2032		= 2032;
	public const int MESSAGE_2033		= 2033;
	public const int MESSAGE_2036		= 2036;
	public const int MESSAGE_2052		= 2052;
	public const int MESSAGE_LABEL_0572	= 572;
	public const int MESSAGE_LABEL_0573	= 573;
	public const int MESSAGE_LABEL_0574	= 574;
	public const int MESSAGE_LABEL_0575	= 575;
	public const int MESSAGE_LABEL_0582	= 582;

	/// <summary>
	/// ショップ画面のメッセージID
	/// </summary>
	public static class Message {
		/// <summary>
		/// Shop screen ids, consecutive from 3160 to 3172, passed to getMessage(int) like the
		/// constants above.
		/// </summary>
		public const int BACK							= 3160;
		public const int ERROR_BILLING					= 3161;
		public const int GEM							= 3162;
		public const int HAVING_TICKET_COUNT			= 3163;
		public const int SHOP_TITLE						= 3164;
		public const int SHOP_WELCOME					= 3165;
		public const int SHOP_OTER						= 3166;
		public const int SHOP_END						= 3167;
		public const int SHOP_ITEM_GEM					= 3168;
		public const int SHOP_ITEM_MONSTER_BOX			= 3169;
		public const int SHOP_ITEM_MONSTER_EQUIP		= 3170;
		public const int SHOP_ITEM_STAMINA_RECOVER		= 3171;
		public const int SHOP_ITEM_EXPEDITION_COUPON	= 3172;
	}

	//========================================
	// メンバ変数
	//========================================
	private MessageTable _messageTable;

	public	Font	m_font;

	/// <summary>
	/// The language is fixed to "ja" here, so the table always reads message/message_jpn.xml.
	/// </summary>
	private MessageManager() {
		_messageTable = new MessageTable("ja");
	}

	//========================================
	// シングルトン
	//========================================
	private static MessageManager _inscance = null;
	/// <summary>
	/// The instance is created on the first call and every later call returns it, so all callers
	/// share one table and one loaded flag.
	/// </summary>
	public static MessageManager getInstance() {
		if(_inscance == null) {
			_inscance = new MessageManager();
		}
		
		return _inscance;
	}
	
	/// <summary>
	/// 初期化・読み込み
	/// </summary>
	public void initialize() {
		// Clears the loaded flag and starts a reload, and Isloaded stays false until a
		// ResourceManager callback fires.
		_messageTable.load();
	}
	
	/// <summary>
	/// 再初期化（言語切替用）
	/// </summary>
	public void reinitialize() {
		// Reloads the file chosen at construction; the language itself does not change here.
		initialize();
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void finalize() {
	}

	/// <summary>
	/// ロード済みかどうか
	/// </summary>
	public bool Isloaded() {
		// Turns true in both the success and the failure callback of load, so true means the load
		// finished, not that it succeeded.
		return _messageTable.m_bLoaded;
	}

	/// <summary>
	/// メッセージ取得（ID指定）
	/// </summary>
	public string getMessage(int id) {
		// An id missing from the file gives null, which setMessageId then writes into the field as
		// its text.
		return _messageTable.select(id);
	}
	/// <summary>
	/// メッセージ取得（キー指定：message の key 属性）
	/// </summary>
	public string getMessage(string key) {
		return _messageTable.select(key);
	}
	//========================================
	// MessageManager
	//========================================
	public static void visibleMessageMc(MovieClip mc)
    {
        // Every child is hidden first, so only the language clip shown below stays visible.
        for (int i = 0; i < mc.numChildren; ++i)
        {
            MovieClip tmpMc = mc.getChildAt(i) as MovieClip;

            tmpMc.visible = false;
        }

        // Because language is the literal "ja", only the "jpnMc" branch runs; note these names end
        // in "Mc", while getLanguageMc looks for names ending in "MC".
        string language = "ja";
        switch (language)
        {
            case "ja":
                mc.getChildByName("jpnMc").visible = true;
                break;
            case "en":
                mc.getChildByName("engMc").visible = true;
                break;
            case "fr":
                mc.getChildByName("fraMc").visible = true;
                break;
            case "de":
                mc.getChildByName("gerMc").visible = true;
                break;
            case "it":
                mc.getChildByName("itaMc").visible = true;
                break;
            case "es":
                mc.getChildByName("spaMc").visible = true;
                break;
            case "ko":
                mc.getChildByName("korMc").visible = true;
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Writes the looked-up text into the field, then lets ASutil.SetTextFieldSize resize the field
	/// to it.
	/// </summary>
	public void setMessageId ( TextField textField , int id , bool bBold = true) {
		string message = getMessage(id);
		textField.text = message;
		ASutil.SetTextFieldSize(textField);
	}
	public void setMessageText ( TextField textField , string text , bool bBold = true) {
		textField.text = text;
		ASutil.SetTextFieldSize(textField);
	}
	public void setMessageIdInMc ( MovieClip mc , int id , bool bBold = true) {
		// getLanguageMc also removes the other language clips from mc before "textMC" is looked up
		// in the clip it keeps.
		TextField textField = getLanguageMc(mc).getChildByName("textMC") as TextField;
		setMessageId(textField,id,bBold);
	}
	public void setMessageTextInMc ( MovieClip mc , string text , bool bBold = true) {
		TextField textField = getLanguageMc(mc).getChildByName("textMC") as TextField;
		setMessageText ( textField , text , bBold );
	}
	
	/// <summary>
	/// Reads "textMC" straight from mc, without getLanguageMc. It records the clip size before the
	/// text changes, widens a narrower field back to that width (keeping its x), and then scales mc
	/// down if the new text made it larger. For example, a width of 200 that grows to 250 gives
	/// scaleX = 200 / 250 = 0.8.
	/// </summary>
	public void setIDTextAdjust(MovieClip mc, int id, bool bBold) {
		TextField textField = mc.getChildByName("textMC") as TextField;
		
		float mcWidth	= mc.width;
		float mcHeight	= mc.height;
		
		string text = MessageManager.getInstance().getMessage(id);
		
		float x = textField.x;

		textField.text	= text;
		
		if (mcWidth > textField.width) {
			textField.width	= mcWidth;
			textField.x		= x;
		}
		
		if (mc.width > mcWidth) {
			mc.scaleX = mcWidth / mc.width;
		}
		
		if (mc.height > mcHeight) {
			mc.scaleY = mcHeight / mc.height;
		}
	}
	
	/// <returns>The language mc.</returns>
	/// <param name="mc">Mc.</param>
	public MovieClip getLanguageMc(MovieClip mc)
    {
        // With language fixed to "ja", only "jpnMC" is tried before the fallbacks below.
        MovieClip langMc = null;

        string language = "ja";
        switch (language)
        {
		case "ja"	: langMc = mc.getChildByName("jpnMC")	as MovieClip;break;
		case "en"	: langMc = mc.getChildByName("engMC")	as MovieClip;break;
		case "fr"	: langMc = mc.getChildByName("fraMC")	as MovieClip;break;
		case "de"	: langMc = mc.getChildByName("gerMC")	as MovieClip;break;
		case "it"	: langMc = mc.getChildByName("itaMC")	as MovieClip;break;
		case "es"	: langMc = mc.getChildByName("spaMC")	as MovieClip;break;
		case "ko"	: langMc = mc.getChildByName("korMC")	as MovieClip;break;
		default		: break;
        }
		
		// If no language clip exists, a "defMC" child is used, and failing that mc itself holds
		// the text.
		if(langMc == null){
			langMc = mc.getChildByName("defMC") as MovieClip;
			if(langMc == null)langMc = mc;
		}
		
		// Children are collected into a list first, so removing them in the second loop does not
		// shift the indices still being walked. When mc itself is the language clip, its "textMC"
		// entry is popped right after being added, so that field survives. For example, with
		// children jpnMC, engMC and defMC, only jpnMC is left under mc.
		ArrayList aChild = new ArrayList();
		for(int i=0;i<mc.numChildren;i++){
			DisplayObject	tmpMc	= mc.getChildAt(i);
            aChild.Add(tmpMc);
            if (langMc == mc && tmpMc.name == "textMC") {
                AScomp.pop(aChild);
            }
		}
		
		foreach(DisplayObject tmpMc in aChild){
			// Only direct children of mc other than the chosen clip are removed, so a second call
			// on the same mc finds just the kept clip.
			if(tmpMc != langMc && tmpMc.parent == mc){
				mc.removeChild(tmpMc);
			}
		}
		
		return langMc;
	}
	
	/// <returns>The text mc.</returns>
	/// <param name="mc">Mc.</param>
	public TextField getTextMc (MovieClip mc){
		// Goes through getLanguageMc, so it has the same side effect of removing the other
		// language children.
		MovieClip langMc = getLanguageMc(mc);
		return langMc.getChildByName("textMC") as TextField;
	}
	
	/// <summary>
	/// FontをTextFieldに設定(Dynamic Font用)
	/// </summary>
	/// <param name="textField">Text field.</param>
	public void setFont(TextField textField){
	}
	
	/// <summary>
	/// FontをTextFieldに設定(Static Font用)
	/// </summary>
	/// <param name="textField">Text field.</param>
	public void setStaticFont(TextField textField){
	}

	public void setStaticFontAll(MovieClip mc){
		int tmpLen = mc.numChildren;
		for(int i=0;i<tmpLen;i++){
			DisplayObject	tmpMc	= mc.getChildAt(i);
			// Dispatches on the exact runtime type name, so a subclass of MovieClip or TextField
			// with another name falls to default and is skipped.
			switch(tmpMc.GetType().Name){
			case "MovieClip":
				setStaticFontAll(tmpMc as MovieClip);
				break;
			case "TextField":
				setFont(tmpMc as TextField);
				break;
			default:
				break;
			}
		}
	}
	

	
	/// <summary>
	/// メッセージテーブル
	/// </summary>
	private class MessageTable {
		private string						_filePath;
		/// <summary>
		/// Maps message ids to their converted text and holds every id read from the file.
		/// </summary>
		private Dictionary<int, string>		_messageDic			= new Dictionary<int, string>();
		/// <summary>
		/// Maps the optional key attribute to the same converted text that the id maps to.
		/// </summary>
		private Dictionary<string, string>	_keyDic				= new Dictionary<string, string>();
		private bool						_bLoaded;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageTable(string language) {
			// 言語に応じたファイル決定
			switch(language) {
            case "ja"	: _filePath = "message_jpn.xml"; break;
            case "en"	: _filePath = "message_eng.xml"; break;
            case "fr"	: _filePath = "message_fra.xml"; break;
            case "de"	: _filePath = "message_gen.xml"; break;
            case "it"	: _filePath = "message_ita.xml"; break;
            case "es"	: _filePath = "message_spa.xml"; break;
            case "ko"	: _filePath = "message_kor.xml"; break;
				default:
					DebugUtil.assert(false, "未対応な言語指定");
					break;
			}
			// Every message file sits in the "message/" folder.
			_filePath = "message/" + _filePath;

			// Parses once at construction, so lookups work before load() has been called.
			_update();
		}
		
		/// <summary>
		/// 読み込み
		/// </summary>
		public void load() {
			_bLoaded = false;

			// Forcing an unload first makes the following load fetch the file again rather than
			// reuse the held resource.
			ResourceManager.getInstance().forceUnload(_filePath);
			ResourceManager.getInstance().load(
					_filePath,
					(loader) => {
								// On success the file is parsed again before the flag is set, so
								// Isloaded turning true means the new entries are in place.
								_update();
								_bLoaded = true;
							},
					(loader) => {
								// On failure nothing is parsed, and entries from any earlier parse
								// stay in the dictionaries.
								_bLoaded = true;
							},
					false
			);
		}
		
		//========================================
		// MessageTable
		//========================================
		/// <summary>
		/// ロード済みかどうか
		/// </summary>
		public bool m_bLoaded {
			get {
				return _bLoaded;
			}
		}
		
		/// <summary>
		/// 検索
		/// </summary>
		public string select(int messageId) {
			if(!_messageDic.ContainsKey(messageId)){
				return null; 
			}

			return _messageDic[messageId];
		}
		public string select(string key) {
			// An unknown key gives null, the same as an unknown id.
			if(key == null || !_keyDic.ContainsKey(key)){
				return null;
			}
			return _keyDic[key];
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		private void _update() {
			// XMLファイルからロード

			XMLNode rootNode = ResourceManager.getInstance().createXml(_filePath);
			
			// Reads each "message" element's id, text and optional key. Entries are added or
			// overwritten but never cleared, so a reload overlays the old table, and a later
			// duplicate id or key wins.
			XMLNodeList	nodeList = rootNode.elements("message");
			int length = nodeList.length();
			for(int i=0; i<length; ++i) {
				// int.Parse throws on a non-numeric id, which ends the parse partway through the
				// list.
				int		id		= int.Parse((nodeList[i] as XMLNode).attribute("id"));
				// "/n/" becomes a newline, and square brackets become angle brackets, so tags
				// written as [name] in the XML reach TextControl as <name>. For example,
				// "[name]/n/ok" becomes "<name>\nok".
				string	text	= (nodeList[i] as XMLNode).attribute("text").Replace("/n/","\n").Replace("[","<").Replace("]",">");
				
				if (_messageDic.ContainsKey(id)) {
					_messageDic[id]	= text;
				}
				else {
					_messageDic.Add(id, text);
				}
				// A message may also carry a key, for the callers that ask by name.
				string	key		= (nodeList[i] as XMLNode).attribute("key");
				if (!string.IsNullOrEmpty(key)) {
					_keyDic[key] = text;
				}
			}
		}
	}
}

	//============================================================================
	// メッセージ置換クラス
	//============================================================================
	public class MessageReplaceInfo{
		/// <summary>
		/// Pairs a regex with a callback; the callback is called only when the regex matches, so
		/// the replacement text is produced on demand.
		/// </summary>
		public delegate string ReplaceCallback();
		
		public				RegexPack			m_keyward;
		public				ReplaceCallback		m_cbReplace;
		
		public	MessageReplaceInfo( RegexPack keyward, ReplaceCallback cbReplace ){
			m_keyward		= keyward;
			m_cbReplace	= cbReplace;
		}
	}
	
	//============================================================================
	// メッセージユーティリティクラス
	//============================================================================
	public class MessageUtil{
		//============================================================================
		// インスタンスメソッド
		//============================================================================
		public MessageUtil() {
		}
		
		//============================================================================
		// スタティックメソッド
		//============================================================================
		/*
		*	基本置換情報
		*/
		private static ArrayList _A_DEFAULT_REPL_INFO	= new ArrayList(
			new MessageReplaceInfo[]{
				
				new MessageReplaceInfo(		// /name/ プレイヤー名に置換
					new RegexPack("/name/", "g"),
					_cbReplName
				),

				new MessageReplaceInfo(     // /gold/ 所持金に置換
					new RegexPack("/gold/", "g"),
					_cbReplGold
			)
		});
		
		/*
		*	@用メッセージ分割処理
		*/
		public static ArrayList splitMessage( string msg ) {
			// Splits on '@' (the char taken from the string "@"), then strips at most one newline
			// from the start and one from the end of each piece. The patterns have no Multiline
			// option, so ^ and $ anchor to the whole piece. For example, "a\n@\nb" gives "a" and
			// "b", and an empty message gives one empty string.
			ArrayList aRetMsg = new ArrayList( msg.Split("@"[0]) );
			
			for( int l = 0; l < aRetMsg.Count; l++ ){
				aRetMsg[l]		= System.Text.RegularExpressions.Regex.Replace(
									System.Text.RegularExpressions.Regex.Replace(
										aRetMsg[l] as string, "^\n", string.Empty ),
									"\n$", string.Empty );
			}
			
			return aRetMsg;
		}
		/*
		*	@用ラベルメッセージ配列生成
		*/
		public static ArrayList createMessageLabelAry( string msg, string label ){
			// Every piece from splitMessage becomes a MessageLabel that carries the same label.
			ArrayList aMsg = splitMessage(msg);
			
			int iMsgL = aMsg.Count;
			
			ArrayList aRetMsgLabel = new ArrayList();
			
			for( int m = 0; m < iMsgL; m++ ){
				aRetMsgLabel.Add( new MessageLabel( aMsg[m] as string, label ) );
			}
			
			return aRetMsgLabel;
		}
		
		/*
		*	キーワード置換処理
		*/
		public static string keywordReplace(
			string						msg,
			ArrayList	aAddReplInfo	= null
		){
			// The defaults are cloned so that entries added by the caller never build up in the
			// shared static list.
			ArrayList	aReplInfo		= _A_DEFAULT_REPL_INFO.Clone() as ArrayList;
			if( aAddReplInfo != null ){
				aReplInfo.AddRange(aAddReplInfo);
			}
			
			// Infos run in list order, defaults before caller additions, so a later pattern sees
			// the text already changed by earlier ones.
			foreach( MessageReplaceInfo replInfo in aReplInfo ){
				if(replInfo.m_keyward.IsMatch( msg )) {
					string replText		= replInfo.m_cbReplace();
					msg					= replInfo.m_keyward.Replace( msg, replText );
				}
			}
			
			return msg;
		}
		
		/*
		*	コールバックメソッド
		*/
		private static string _cbReplName() {
			return ProfileSystem.m_profileUser.m_name;
		}
		private static string _cbReplGold() {
			return ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_gold.ToString());
		}
	}
	
	
	//============================================================================
	// テキスト操作クラス
	//============================================================================
	public class TextControl {
		
		/// <summary>
		/// Alignment codes, compared against _align in _setText; anything other than CENTER or
		/// RIGHT is laid out as left.
		/// </summary>
		public const int LEFT	= 0;			// 左
		public const int CENTER	= 1;			// 中央
		public const int RIGHT	= 2;			// 右
		
		/// <summary>
		/// X offset, in unscaled embed units, applied to left- and right-aligned lines.
		/// </summary>
		protected const	float _ADJUST_ORG_SCALE_LEFT		= -6;

		/// <summary>
		/// Reduces the target width and sets the x position when a line is squeezed to fit in
		/// auto-size mode.
		/// </summary>
		protected const	float _ADJUST_AUTOSIZE_SPACING		= -4;
		
		protected string					_text;
		
		protected DisplayObjectContainer	_baseMc;
		protected Sprite					_textSpr;
		
		protected TextField					_textField;
		protected TextFormat				_textFormat;
		
		protected float						_x;
		protected float 					_y;
		
		protected float						_size;
		protected float						_top;
		
		protected	int						_index;
		
		protected	int						_align;
		
		protected	bool					_bAutoReturn;
		protected	bool					_bAutoSize;
		protected	float					_maxWidth;
		
		protected	bool					_bRubi;

		/// <summary>
		/// Used only by getHeight, which adds a third of the font size per line when rubi is on.
		/// </summary>
		private const float					RUBI_SIZE		= 1.0f / 3.0f;				// ルビの大きさ(文字の何分の１か)
		private const float					SPACING			= 2.0f;						// 行間
	
		public const string					EMBED_FONT		= "TBUD丸ゴシック Std H";	// フォント指定

		public const float					EMBED_FONT_SIZE	= 32.0f;					// フォントサイズ(fla組んだ時の大きさ)
		/// <summary>
		/// Line advance at a 32pt font size, scaled in the constructor to the field's real size.
		/// </summary>
		public const float					EMBED_RET_SIZE	= 55.0f;					// 改行サイズ(fla組んだ時の大きさ)
		public const float					EMBED_FONT_POS_Y_ADJUST = -8.0f;			// 文字Y座標微調整用定数(ドロップシャドウ対策)
		
		public const float					RUBI_POS_Y_ADJUST_RATE	= 1.2f;				//	ルビ座標＝フォントサイズ×数値

		private const	int					PHASE_NORMAL	= 0;
		private const	int					PHASE_SCROLL	= 1;
		/// <summary>
		/// Frames spent moving up each line while scrolling.
		/// </summary>
		private const	int					SCROLL_FRAME	= 3;
		
		private	Sprite						_trcSprite;
		
		/// <summary>
		/// Holds one sprite per drawn line in the order drawn; a finished scroll shifts lines off
		/// the front.
		/// </summary>
		private	ArrayList					_aTextLine;				// 行単位で折り返された文字列リスト
		
		private	float						_retSize;
		
		private	int							_textWidth;
		private	float						_innerWidth;
		
		/// <summary>
		/// A value of -1 or 0 turns off automatic scrolling, because _returnText scrolls only when
		/// this is positive.
		/// </summary>
		private	int							_lineSize;
		
		private	ColorTransform				_ct;
		
		private	int							_phase;
		
		private	int							_countFrame;

		private	int							_scrollPrevPos;
		/// <summary>
		/// Reset to 0 and added to _y in m_textPos.
		/// </summary>
		private	int							_scrollPos;		// 現在スクロールしている位置
		
		private	int							_scrolLineSize;

		private	int							_printLine;
		private	int							_messageLine;

		private bool						_bScroll;
		
		private float						_nextPos;

		protected		bool				_bAlineLineMode;
		/// <summary>
		/// The text field must already have a parent, since the line container is added to that
		/// parent.
		/// </summary>
		public TextControl(DisplayObject textMc , bool bRubi = true  , int lineSize = -1 , ColorTransform ct = null) {
			_textField	= textMc as TextField;
			
			_baseMc		= textMc.parent;
			DebugUtil.assert(_baseMc != null , "親のいないTextFieldは設定できません");
			
			_bRubi		= bRubi;
			
			_lineSize	= lineSize;
			_ct			= ct;
			
			_scrollPos	= 0;
			_printLine	= 0;
			
			_phase		= PHASE_NORMAL;
			
			_countFrame	= 0;
			
			// The format is cloned, so a change made through m_color does not touch the authored
			// field.
			_textFormat		= _textField.textFormat.clone();
			_size			= _textFormat.size;
			
			TextField sizeField		= new TextField();
			sizeField.textFormat	= _textFormat;
			sizeField.text			= "\u3000";
			ASutil.SetTextFieldSize( sizeField );
			
			_innerWidth		= _textWidth	= (int)_textField.width;
			// With size 16 and leading 2, this gives 2 + 55 * (16 / 32) = 29.5 pixels per line.
			_retSize		= _textFormat.leading + EMBED_RET_SIZE * (_size / EMBED_FONT_SIZE);
			
			_align			= _textFormat.align;
			
			// The authored field is hidden, and the text is shown only by the sprites built in
			// _setText.
			textMc.visible	= false;
			
			_bAutoSize		= false;
			
			_bScroll		= false;
			
			_aTextLine		= new ArrayList();
		}

	//============================================================================
	// アクセサ
	//============================================================================
		/*
		*	スプライト(getteronly)
		*/
		public Sprite m_textSpr {
			get {
				return _textSpr;
			}
		}

		/*
		*	位置(getteronly)
		*/
		public AsPoint m_textPos {
			get {
				// The y value includes _scrollPos.
				return new AsPoint( _x, _y + _scrollPos );
			}
		}
		
		/*
		*	文字長(getterOnly)
		*/
		public int m_textWidth {
			get {
				return _textWidth;
			}
		}
		
		/*
		*	文字高(getterOnly)
		*/
		public int m_textHeight {
			get {
				return (int)_size;
			}
		}
		
		/*
		*	最大テキスト行(getterOnly)
		*/
		public int m_maxTextLine {
			get {
				return _aTextLine.Count;
			}
		}
		
		/*
		*	アライン(setterOnly)
		*/
		public int m_align {
			set {
				_align	= value;
			}
		}
		
		/*
		*	便利なアラインモード(setterOnly)
		*/
		public	bool	m_bAlignLineMode {
			set {
				_bAlineLineMode	= value;
			}
		}
		
		/*
		*	色(getter/setter)
		*/
		public uint m_color {
			get {
				return AScomp.toUint(_textFormat.color);
			}
			set {
				// Splits 0xRRGGBB into 0..1 channels by shifting 16, 8 and 0 bits; for example,
				// 0xFF8000 gives (1, about 0.502, 0).
				_textFormat.color = new Color( ( value >> (4 * 4) & 0xff ) / (float)0xff, ( value >> (4 * 2) & 0xff ) / (float)0xff, ( value >> (4 * 0) & 0xff ) / (float)0xff );
			}
		}
		
	//============================================================================
	// インスタンスメソッド
	//============================================================================
		public void release() {
			// The sprite is dropped only when it is attached, but the talk sound is stopped either
			// way.
			if ( _textSpr != null && _textSpr.parent != null ) {
				_textSpr.parent.removeChild( _textSpr );
				_textSpr = null; 
			}
			//voiceの停止
			AsSoundManager.getInstance().stopTalkSe();
		}
		
		/// <summary>
		/// Must be called every frame while isScroll() is true, because the scroll only advances
		/// here.
		/// </summary>
		public void control() {
			switch( _phase ){
			case PHASE_NORMAL:
				break;
				
			case PHASE_SCROLL:
				_scroll();
				break;
			}
		}
		
		/// <summary>
		/// Each frame moves the container up by _retSize / SCROLL_FRAME. For example, with _retSize
		/// 30 and one line, frames 1 to 3 move it up 10, 20 and 30, and the last frame ends the
		/// scroll.
		/// </summary>
		private void _scroll() {
			string				trcName	= _textField.name + "_trc";
			Sprite				trcSpr	= _baseMc.getChildByName(trcName) as Sprite;
			
			if ( trcSpr == null ) {
				return;
			}
			
			if( _countFrame == 0 ) {
				_scrollPrevPos	= (int)trcSpr.y;
			}
			
			if( _countFrame < SCROLL_FRAME * _scrolLineSize ) {
				_countFrame++;
			}
			
			trcSpr.y		= _scrollPrevPos - ( _retSize / SCROLL_FRAME ) * _countFrame;
			
			if( _countFrame == SCROLL_FRAME * _scrolLineSize ){
				_scrollPrevPos	= (int)trcSpr.y;
				
				// Moving every line up by _nextPos while setting the container back to y = 0 keeps
				// the lines in the same place on screen but normalises the container.
				foreach( Sprite textLineSpr in _aTextLine ){
					textLineSpr.y -= _nextPos;
				}
				
				// Exactly _scrolLineSize lines are shifted from the list, and any line now one
				// full line or more above the top is removed from the display.
				for( int i = 0; i < _scrolLineSize; i++ ) {
					Sprite spr = AScomp.shift(_aTextLine) as Sprite;
					
					if( spr.y <= -_retSize ) {
						trcSpr.removeChild(spr);
					}
				}
				
				trcSpr.y	= 0;
				
				_scrollPos	= 0;
				_y			= _printLine * _retSize;
				
				_bScroll	= false;
				
				_phase = PHASE_NORMAL;
				
				// Deleting the cached text holder makes the next setText with the same string
				// rebuild instead of reusing the scrolled container.
				TextHolder	textHolder	= _baseMc.getChildByName( _textField.name + "orgText" ) as TextHolder;
				if( textHolder != null ){
					textHolder.parent.removeChild(textHolder);
				}
				
				return;
			}
		}
		
		public bool isScroll() {
			return _phase == PHASE_SCROLL;
		}
		
		/*
		*	メッセージID指定でテキスト設定
		*/
		public void setMessage(int id) {
			// startMessage resets the state, and _setMessage then draws the lines.
			startMessage(MessageManager.getInstance().getMessage(id));
			_setMessage();
		}
		
		protected void _setMessage( ) {
			nextMessage();

			_textSpr.scaleX = 1;
		}
		
		private int _getTextLineWidth( ArrayList aText ) {
			if( aText.Count > 0 ){
				Sprite lastSpr = aText[aText.Count - 1] as Sprite;
				return (int)(lastSpr.x + _size - (aText[0] as Sprite).x);
			}
			return 0;
		}
		
		/// <summary>
		/// Any running scroll is finished at once before the old container is thrown away.
		/// </summary>
		public void startMessage(string text) {
			exitScroll();
			
			_startMessage(text);
			_messageLine	= 1;
			_printLine		= 0;
		}
		
		/// <summary>
		/// Appends to the current text without drawing it; nextMessage draws it later.
		/// </summary>
		public void addMessage(string text){
			exitScroll();
			
			_addMessage(text);
			// The test for more than 3 lines in _addMessage sees the count from before this reset
			// to 1.
			_messageLine	= 1;
		}
		
		/// <summary>
		/// The new container is named "&lt;field&gt;_trc" and placed at the field's position, so
		/// that _scroll, setText, getFieldSize and setFieldCenter can find it again by name.
		/// </summary>
		protected void _startMessage(string text) {
			text			= _replaceText( text );
			
			_index			= 0;
			
			string	trcName	= _textField.name + "_trc";
			
			Sprite	trcSpr	= _baseMc.getChildByName( trcName ) as Sprite;
			
			if ( trcSpr != null && trcSpr.parent != null ) {
				trcSpr.parent.removeChild( trcSpr );
			}
			
			AScomp.splice( _aTextLine, 0, -1, null );
			
			_textSpr				= new Sprite();

			if( _ct != null ){
				ASutil.TransformColor(_textSpr, _ct);
			}
			_baseMc.addChild(_textSpr);
		
			_textSpr.name			= trcName;
			_textSpr.x				= _textField.x;
			_textSpr.y				= _textField.y;
			
			_maxWidth				= _textField.width;
			
			_y						= 0;
			
			_text					= text;
		}
		
		protected void _addMessage( string text ) {
			nextLine();
			
			if( _messageLine > 3 ) {
				_setScroll(1);
			}
			
			text					= _replaceText( text );

			_text					+= text;
		}

		/// <summary>
		/// Tags are replaced only when a profile user exists; otherwise the text comes back
		/// unchanged, tags included.
		/// </summary>
		protected string _replaceText( string text ) {
				if( ProfileSystem.m_profileUser != null ) {

					text = AScomp.replace(text, new RegexPack("（主人公の名前）", "g"), ProfileSystem.m_profileUser.m_name);

					text			= AScomp.replace( text , new RegexPack( "<name>" , "g"	) , ProfileSystem.m_profileUser.m_name						);
					text			= AScomp.replace( text , new RegexPack( "<gold>" , "g"	) , ProfileSystem.m_profileUser.m_gold.ToString()			);
				
				
					text			= AScomp.replace( text , new RegexPack( "<end>" , "g"	) , string.Empty											);
					
					// "<return>\n" is handled before "<return>", so a tag followed by a newline
					// gives one break, not two; "a<return>\nb" becomes "a\nb".
					text			= AScomp.replace( text , new RegexPack( "<return>\n" , "g"	) , "\n"									);
					
					text			= AScomp.replace( text , new RegexPack( "<return>" , "g"	) , "\n"									);
					
					text			= AScomp.replace( text , new RegexPack( "<noKeyWait>" , "g"	) , string.Empty								);
					
					text			= AScomp.replace( text, new RegexPack("\\u9C80e3"	, "g"),	"～"													);
				}

			return text;
		}

		/*
		*	ページ送り
		*/
		public bool nextMessage() {
			if( _text == null ){
				return false;
			}
			
			if( _phase != PHASE_NORMAL ){
				return true;
			}
			
			_innerWidth = 0;
			
			string[] texts = _text.Split('\n');
			
			for( int t = 0; t < texts.Length; t++ ){
				if( t != 0 ){
					_returnText();
				}
				
				_setText( texts[t] );
			}
			
			return false;
		}
		
		/// <summary>
		/// Each line is drawn at EMBED_FONT_SIZE and the sprite is scaled by size / 32. For size 16
		/// the ratio is 0.5, and a letterSpacing of 1 becomes 2 in embed units. Five visible
		/// characters then give a width of (32 + 2) * 5 + 1 = 171, and an on-screen width of 85.5.
		/// </summary>
		protected void _setText( string text ) {
			float ratio				= _size/EMBED_FONT_SIZE;
			
			float invRatio			= 1/ratio;

			TextFormat	textFmt		= _textFormat.clone();

			textFmt.size			= EMBED_FONT_SIZE;
			textFmt.leading			= textFmt.leading / invRatio;
			textFmt.letterSpacing	= textFmt.letterSpacing * invRatio;
			textFmt.font			= EMBED_FONT;
			textFmt.fontClassName	= string.Empty;
			
			float	width			= ( EMBED_FONT_SIZE + textFmt.letterSpacing ) * _getStringLength( text ) + 1;
			float	outerWidth		= width * ratio;
			
			if( outerWidth > _innerWidth && !_bAutoSize ) {
				_innerWidth = outerWidth;
			}
			
			BitmapTextField textField	= new BitmapTextField(textFmt);

			textField.width				= width;
			textField.height			= _textField.height;
			textField.text				= text;

			Rectangle bounds			= textField.getBounds(textField);
			
			if( _align == CENTER ) {
				// Centring works in embed units, so the field width is multiplied by invRatio
				// before the bounds width is taken off.
				textField.x				= (_textField.width * invRatio - bounds.width) / 2 - bounds.left + textField.m_offsetAlign;
			} else {
				textField.x				= _ADJUST_ORG_SCALE_LEFT;
			}

			if( _align == RIGHT ) {
				// Right alignment adds to the left offset already set, shifting by the free width
				// plus _ADJUST_ORG_SCALE_LEFT a second time.
				textField.x				+= _textField.width * invRatio - width + _ADJUST_ORG_SCALE_LEFT;
			}
			
			if(_bAutoSize && _textField.width < width * ratio) {
				float scX				= (_textField.width + _ADJUST_AUTOSIZE_SPACING) / (width * ratio);
				textField.scaleX		= scX;
				textField.x				= _ADJUST_AUTOSIZE_SPACING;
			}

			Sprite text2Spr				= new Sprite();

			text2Spr.addChild(textField);
			text2Spr.scaleX				= ratio;
			text2Spr.scaleY				= ratio;

			_x							= 0;
			text2Spr.x					= _x;
			text2Spr.y					= _y;
			
			_textSpr.addChild(text2Spr);
			
			_aTextLine.Add(text2Spr);
		}
		
		private void _returnText() {
			nextLine();

			// Scrolls one line once the printed line count reaches the limit, and only when a
			// positive limit was set.
			if( _printLine >= _lineSize && _lineSize > 0 ) {
				_setScroll(1);
			}
		}
		
		public void nextLine() {
			// Moves the next line down one line height and counts it both as printed and as part
			// of the message.
			_y				+= _retSize;
			_printLine		+= 1;
			_messageLine	+= 1;
		}
		
		/// <summary>
		/// Counts only the characters outside &lt;...&gt;, with the brackets themselves not
		/// counted, so "&lt;name&gt;ab" counts 2. An unclosed '&lt;' hides the rest of the string.
		/// </summary>
		protected int _getStringLength(string str) {
			int			len				= 0;
			int			slen			= str.Length;
			bool		htmlTag			= false;
			
			for( int s = 0; s < slen; s++ ){
				if( AScomp.charAt( str, s ) == "<" ){
					htmlTag = true;
				}
				if( !htmlTag ){
					len++;
				}
				if( AScomp.charAt( str, s ) == ">" ){
					htmlTag = false;
				}
			}

			return len;
		}

		public void adjustScroll(){
			if(_printLine >= _messageLine) {
				// This reduces to _printLine + 1 - _messageLine; for example, printLine 4 and
				// messageLine 3 scroll 2 lines.
				int num = (_lineSize - _messageLine) - (_lineSize - (_printLine+1));
				_setScroll(num);
			}			
		}
		
		public void exitScroll() {
			if(_bScroll){
				// The literal 3 is SCROLL_FRAME, so one _scroll call jumps straight to the last
				// frame and runs the end-of-scroll clean-up.
				_countFrame = 3 * _scrolLineSize;
				_scroll();
			}
		}
		
		private void _setScroll(int num = 1) {
			_x = 0;
			// A scroll already running is finished first, so the offsets of two scrolls never
			// stack.
			if( _bScroll ) {
				exitScroll();
			}
			
			_nextPos		= num * _retSize;
			_scrolLineSize	= num;
			_printLine		-= num;
			
			_countFrame		= 0;
			_phase			= PHASE_SCROLL;
			_bScroll		= true;
			
			//スクロール時の音をのとき
			AsSoundManager.getInstance().stopSe(56);
			AsSoundManager.getInstance().stopSe(57);
			AsSoundManager.getInstance().stopSe(58);
		}

		
		public bool setText(string text) {
			// A hidden TextHolder named "<field>orgText" remembers the last string drawn. The same
			// string reuses the existing container and returns false. A new string is drawn again,
			// stored in the holder, and returns true.
			TextHolder	textHolder	= _baseMc.getChildByName( _textField.name + "orgText" ) as TextHolder;
			if( textHolder == null || textHolder.text != text ) {
				_startMessage(text);
				_setMessage();
				
				if( textHolder == null ) {
					textHolder					= new TextHolder();
					textHolder.name	= _textField.name + "orgText";
					_baseMc.addChild(textHolder);
				}
				textHolder.text				= text;
				
				return true;
			}
			else {
				string	trcName	= _textField.name + "_trc";
				_textSpr		= _baseMc.getChildByName(trcName) as Sprite;
			}
			
			return false;
		}

		/// <summary>
		/// A Sprite that only serves as a named record, under the base clip, of the text last
		/// drawn.
		/// </summary>
		private class TextHolder : Sprite {
			public	string								text;

			public	TextHolder() {
				text					= string.Empty;
			}
		}
		
		/*
		*	自動改行を利用するか否か(setter)
		*/
		public void setAutoReturn(bool bFlag){
			_bAutoReturn = bFlag;
		}
		
		/*
		*	自動サイズ調整を利用するか否か(setter)
		*/
		public void setAutoSize(bool bFlag){
			_bAutoSize = bFlag;
		}
		
		/*
		*	幅を返す
		*/
		public float getWidth() {
			return _innerWidth;
		}
		
		/*
		*	高さを返す
		*/
		public float getHeight() {
			// Per line this is the line advance plus a third of the font size when rubi is on. For
			// example, 29.5 + 16 / 3 is about 34.83, multiplied by the number of lines.
			float height = _retSize;

			if( _bRubi ) {
				height	+= _size * RUBI_SIZE;
			}
			
			return height * _aTextLine.Count;
		}
		
		/*
		*	リーディング（行送りの高さ）を取得
		*/
		public int getLeading() {
			return (int)_retSize;
		}
		
		public Sprite getTextSpr() {
			return _textSpr;
		}

		
	//============================================================================
	// スタティックメソッド
	//============================================================================
		public static TextControl setText( DisplayObject textObj , string text, bool bRubi = false, bool auto_Reduction = true, ColorTransform ct = null) {
			TextField				textField	= textObj as TextField;

			// Each call builds a new controller with no line limit, so text set this way never
			// scrolls by itself.
			TextControl				textCtrl	= new TextControl(textField,bRubi , -1 , ct);
			textCtrl.setAutoSize(auto_Reduction);
			textCtrl.setText(text);

			return textCtrl;
		}
		
		public static TextControl setIdText( DisplayObject textObj , uint id , bool bRubi = false , bool auto_Reduction = true ) {
			// Casting to int makes ids above int.MaxValue negative.
			return setIdText( textObj, (int)id, bRubi, auto_Reduction );
		}
		public static TextControl setIdText( DisplayObject textObj , int id , bool bRubi = false , bool auto_Reduction = true ) {
			TextField	textField	= textObj as TextField;
			string		text		= MessageManager.getInstance().getMessage(id);
			
			return setText( textField, text , bRubi , auto_Reduction );
		}
		
		// 本文テキスト
		public static void setTextGradation(
			DisplayObject							dispObj,
			string									text,
			bool bRubi = false,
			bool bAutoSize = true
		){
			// The clip must hold "textMc.textDt" and "gradationMc"; "captureMc" is created and
			// prepared with ZnUtils only on the first call, and later calls reuse it.
			MovieClip		mc		= dispObj as MovieClip;
			
			// 受け取りテキストフィールドのテキストを初期化
			(mc.getChildByTree("textMc.textDt") as TextField).text	= string.Empty;
			
			// 受け取りテキストフィールドにテキストをセット
			setText(mc.getChildByTree("textMc.textDt") as TextField, text, bRubi, bAutoSize, null);

			// キャプチャMCを置いてないならば、置く
			MovieClip		captureMc	= mc.getChildByName("captureMc") as MovieClip;
			if(captureMc == null) {
				captureMc	= new MovieClip();
				mc.addChild(captureMc);
				captureMc.name	= "captureMc";
			
				// キャプチャMCに二次元カラーを重ねて表示できるよう加工
				ZnUtils.removeMcAllChild( captureMc );
				ZnUtils.changeMcBmp( captureMc, mc );
			}
			
			// 受け取りグラデーションMCを隠す
			mc.getChildByName("gradationMc").visible	= false;
		}

		// 本文テキスト
		public static void setIdTextGradation(
			MovieClip						baseMc,
			int								messageId,
			bool bRubi = false,
			bool bAutoSize = true
		){
			string text	= MessageManager.getInstance().getMessage(messageId);
			
			setTextGradation(baseMc, text, bRubi, bAutoSize);
		}
		
	//============================================================================
	// ユーティリティメソッド
	//============================================================================
		/// <summary>
		/// 指定のDispObject領域内すべてのTextFieldにsetText
		/// </summary>
		/// <param name="mc">扱う範囲のMovieClip</param>
		public static void setFontAll(MovieClip mc) {
			// A null clip is ignored. Each TextField found is drawn again from its own current
			// text through a new TextControl, and each child clip is searched the same way.
			if(mc != null) {
				int						tmpLen	= mc.numChildren;
				for(int i = 0; i < tmpLen; i++) {
					DisplayObject		tmpMc	= mc.getChildAt(i);
					
					if(tmpMc is TextField) {
						TextField	textField	= tmpMc as TextField;
						
						setText( textField, textField.text, false );
					}
					
					if(tmpMc is MovieClip) {
						setFontAll(tmpMc as MovieClip);
					}
				}
			}
		}

		/// <summary>
		/// 色(uint値)をHTML表記(0xXXXXXX)へ変換
		/// </summary>
		/// <param name="colorVal">色(uint値)</param>
		public static string createColorTag(uint colorVal) {
			return "<color 0x" + ASutil.ToBaseNString(colorVal, 16) + ">";
		}
		
		public AsPoint getFieldSize() {
			string	trcName		= _textField.name + "_trc";
			Sprite	trcMc	= _baseMc.getChildByName(trcName) as Sprite;
			// Measures the drawn container found by name rather than the hidden authored field.
			return new AsPoint(trcMc.width , trcMc.height);
		}
		
		public static void SetFontToTextFormat( TextFormat tf ){
			tf.font			= string.Empty;
			tf.fontClassName = null;
		}
		
		public static void SetFontToTextField( TextField tf ){
			SetFontToTextField( tf , tf.textFormat.size );
		}
		public static void SetFontToTextField( TextField tf , float size ){
			SetFontToTextFormat( tf.textFormat );
		}
		
		public static void setFieldCenter( DisplayObject textObj ){
			TextField				textField	= textObj as TextField;

			if(textField.parent != null){
				string	trcName		= textField.name + "_trc";
				DisplayObject				trc	= textField.parent.getChildByName(trcName);
	
				// Centres the drawn container over the field's srcWidth; for example, srcWidth
				// 200, container width 120 and x 10 give 10 + 40 = 50.
				trc.x	= textField.x + (textField.srcWidth - trc.width) / 2;
			}
		}
	}
