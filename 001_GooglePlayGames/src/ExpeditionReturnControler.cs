/*
 * Drives the return animation shown when an expedition ends. It fills up to ten cart slots with
 * monster icons, sets a join message and plays the action clip from its in label. Taps move the
 * clip to 1out or 10out when one or ten monsters were scouted. control sets m_bEnd and closes the
 * message once the clip reaches the matching out label or end. The owner calls control every frame
 * and release when done.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

/// <summary>
/// 探索帰還演出 コントローラー.
/// </summary>
public class ExpeditionReturnControler {
	/**
	 * 変数
	 */
	private MovieClip							_mcAction;
	private bool								_bEnd;
	private int									_scoutCount;
	private List<MonsterIcon>					_aMonsIcon;
	private ExpeditionMonsterIcon				_iconSlime;
	private ReturnMessage						_retMessage;

	/**
	 * コンストラクタ
	 */
	public ExpeditionReturnControler(ExpeditionMainField expeditionMainField, List<ExpeditionScoutData> aScout ) {
		this._mcAction = expeditionMainField.m_mcEnd;

		// Reverse reorders the caller's list in place, so slot 1 gets the last scout entry and the
		// caller sees the reversed order afterward.
		aScout.Reverse();
		MovieClip mcBase = expeditionMainField.m_mcBase;

		this._scoutCount = aScout.Count;

		// スライム
		this._iconSlime = new ExpeditionMonsterIcon( this._mcAction.getChildByTree("mainTramMc.slimeNull") as DisplayObjectContainer, true);

		// モンスター一覧
		this._aMonsIcon = new List<MonsterIcon>();
		// All ten slots are visited, and those past the scout count are hidden: 3 scouts fill
		// subTram1Mc to subTram3Mc and hide 4 to 10. Entries beyond ten get no slot.
		for( int i=0; i<10; ++i ){
			MovieClip mc = this._mcAction.getChildByName("subTram" + (i + 1) + "Mc") as MovieClip;
			if ( i>= aScout.Count ) {
				mc.visible = false;
			}
			else {
				ExpeditionScoutData scoutMons = aScout[i];

				DisplayObjectContainer monsters = mc.getChildByName("monsters") as DisplayObjectContainer;
				float iconSize = monsters.width;
				monsters.removeAllChildren();
				MonsterIcon mons = new MonsterIcon(scoutMons.m_monster.m_speciesId, false);
				mons.m_bIcon = false;
				mons.m_bIconCenter = false;
				mons.setMotion( "stay", false, false);
				mons.m_iconSize = iconSize;
				mons.setParent( monsters );

				this._aMonsIcon.Add(mons);
			}
		}

		// 文言制御
		MovieClip mcJoinMesage = mcBase.getChildByName("joinMessageMc" ) as MovieClip;
		// Message 195 is used for exactly one scout, and 196 for any other count.
		TextControl.setIdText( mcJoinMesage.getChildByTree("textMc.textDt"), this._scoutCount == 1 ? 195 : 196);
		this._retMessage = new ReturnMessage(mcJoinMesage);

		InputManager im = InputManager.getInstance();
		im.addMouseCallback( this, 0, null, this._cbClick );

		this._mcAction.playLabel("in");

	}

	/**
	 * メンバー変数：歓迎演出おわってるか
	 */
	public bool m_bEnd {
		get{ return this._bEnd;}
	}

	/**
	 * 廃棄
	 */
	public void release() {
		InputManager im = InputManager.getInstance();
		im.delMouseCallback(this);

		if( this._retMessage!=null ) this._retMessage.release();
		this._retMessage = null;

		this._mcAction = null;

		foreach ( MonsterIcon mons in this._aMonsIcon ) {
			mons.release();
		}
		this._aMonsIcon.Clear();

		if( this._iconSlime!=null ) this._iconSlime.release();
		this._iconSlime = null;
	}

	/**
	 * 制御
	 */
	public void control() {
		foreach ( MonsterIcon mons in this._aMonsIcon ) {
			mons.control();
		}

		if (this._bEnd) {
			return;
		}

		// A count other than 1 or 10 finishes only when the clip reaches end.
		if ((this._mcAction.currentLabel == "1out" && this._scoutCount == 1 ) || (this._mcAction.currentLabel == "10out" && this._scoutCount == 10) || (this._mcAction.currentLabel == "end")) {
			this._bEnd = true;
			this._retMessage.close();
		}
	}

	/**
	 * ボタン処理:クリック
	 */
	protected bool _cbClick(CEvent cevent) {
		string label = this._mcAction.currentLabel;

		if (this._scoutCount == 1 && label == "in") {
			this._mcAction.playLabel("1out");
		}

		// With ten scouts, a tap during in or 1out jumps to 10out; counts other than 1 or 10 are
		// never moved by taps.
		if (this._scoutCount == 10) {
			if (label == "in" || label == "1out") {
				this._mcAction.playLabel("10out");
			}
		}

		return true;
	}


	/***********************************************************/
	// スライムメッセージ
	/***********************************************************/
	private class ReturnMessage {
		private InStayOutClip						_isoMain;

		public ReturnMessage(MovieClip mc) {
			this._isoMain = new InStayOutClip(mc, false);
			this._isoMain.startIn(null, false);
		}

		public void release() {
			if (this._isoMain != null) {
				this._isoMain.release();
			}
			this._isoMain = null;
		}

		public void close() {
			this._isoMain.startOut(null, false);
		}

	}


}
