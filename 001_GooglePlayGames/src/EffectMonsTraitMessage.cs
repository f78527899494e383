/*
 * Shows a monster's triggered-trait names in a small window that stacks above any
 * EffectMonsMessage bubbles on the same monster. EffectMonsTraitMessage follows the monster and
 * asks for release once ActivateTraitTitle reports that all lines have timed out.
 * ActivateTraitTitle keeps a WindowMenu of TraitTitleItem lines, drops each line when its
 * countdown ends and centres the window above its origin. TraitTitleItem counts frames down only
 * while it is enabled. insertMessage must be called before the first control, or the empty list
 * ends the effect at once.
 */
using System;
using System.Collections;
using System.Linq;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;

/// <summary>
/// モンスターの発動特性用のエフェクト
/// </summary>
public class EffectMonsTraitMessage : EffectOneMc
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="targetMons">モンスター</param>
	/// <param name="parent">親になるオブジェクト</param>
	/// <param name="ofsY">オフセットY</param>
	/// <param name="autoCloseFrame">消える時間</param>
	public EffectMonsTraitMessage(
		BattleMonster			targetMons,
		DisplayObjectContainer	parent,
		double					ofsY,
		int						autoCloseFrame
		)
	{
		// The stage is an empty clip made here, not loaded from a resource, and the trait window
		// is drawn into it.
		_traitTitleStage = new MovieClip();
		_activateTraitTitle = new ActivateTraitTitle(_traitTitleStage);
		
		construct( _traitTitleStage ,  parent , null , false );
		
		_creatureManager	= targetMons.m_manager;
		_targetId			= targetMons.m_uniqId;
		// The close time is kept here and given to each line when insertMessage adds it.
		_autoCloseFrame		= autoCloseFrame;
		_ofsY				= ofsY;
	}
	
	/// <summary>
	/// 廃棄処理
	/// </summary>
	//─────────────────────────────────────
	//デストラクタ
	public override void release()
	{
		// The title window is released before the base removes the stage clip.
		if( _activateTraitTitle != null )
		{
			_activateTraitTitle.release();
		}
		_activateTraitTitle = null;
		base.release();
	}

	//─────────────────────────────────────
	//	閉じる
	public void close()
	{
		_bClosed = true;
	}

	/// <summary>
	/// プロセス
	/// </summary>
	override public void control()
	{
		//座標更新
		_updatePos();
		
		// Once every line has timed out, the effect closes, and the manager releases it on the
		// same frame.
		if(_activateTraitTitle != null)
		{
			//プロセス
			_activateTraitTitle.control();
			
			//終了
			if(_activateTraitTitle.isEnd())
				close();
		}
	}
	//─────────────────────────────────────
	//	廃棄要求確認
	override public bool m_bRequestRelease {
		get {
			return _bClosed;
		}
	}
	
	/// <summary>
	/// 表示文章の追加
	/// </summary>
	/// <param name="message">表示文章</param>
	public void insertMessage( string message )
	{
		// Each message gets the full _autoCloseFrame lifetime from the moment it is added, and
		// messages already shown are skipped.
		_activateTraitTitle.insertText(message, _autoCloseFrame);
	}
	
	/// <summary>
	/// 座標更新
	/// </summary>
	protected void _updatePos()
	{
		BattleMonster monster = _creatureManager.getMonster( _targetId );
		if(monster != null)
		{
			//モンスターのEffect郡の中からEffectMonsMessageを探す。見つかれば座標を合わせる操作に入る
			ArrayList effectMonsMessageArray = monster.m_effectManager.findEffectAryByClass(typeof(EffectMonsMessage));
			
			//吹き出し座標は ウィンドウの左隅
			AsPoint pos = monster.m_captionGlobalPos.clone();
			pos.y += (float)_ofsY;
			
			//モンスターエフェクトの最初のものを参考にして、表示位置を演出する
			if(0 < effectMonsMessageArray.Count)
			{
				EffectMonsMessage msgMcMons = effectMonsMessageArray[0] as EffectMonsMessage;
				AsPoint msgMcMonsPos = msgMcMons.getGlobalPos();
				if(msgMcMonsPos != null)
				{
					// The window is placed above every bubble, based on the first one. With that
					// bubble at y 200, height 40, two bubbles and an offset of -10, y becomes 200
					// - 80 - 10 = 110.
					pos.y = (float)(msgMcMonsPos.y - msgMcMons.m_height * effectMonsMessageArray.Count + _ofsY);
				}
			}
			
			setGlobalPos( pos );
		}
	}
	
	//─────────────────────────────────────
	//private
	protected CreatureManager	_creatureManager;
	protected int				_targetId;				//対象モンスター
	protected double			_ofsY;					//１つ前のエフェクトの高さ
	protected bool				_bClosed;				//閉じた
	protected MovieClip 		_traitTitleStage;		//表示オブジェクト
	protected ActivateTraitTitle _activateTraitTitle;	//表示クラス
	/// <summary>
	/// The constructor always overwrites this -1 default.
	/// </summary>
	protected int _autoCloseFrame = -1;					//表示時間
}

//以下は画面に表示するためのクラス

public class ActivateTraitTitle
{
	//-------------------------------------------------------
	public ActivateTraitTitle(MovieClip parent)
	{
		// Negative margins make the window frame hug the text more tightly.
		WindowStyle sty = new WindowStyle();
		sty.m_topMargin = -12;
		sty.m_bottomMargin = -12;
		sty.m_leftMargin = -12;
		sty.m_rightMargin = -12;
		_textWindow = new WindowMenu(null, 0, sty);
		_textWindow.m_bOuterClickCancel = false;
		_textWindow.changeHorz(1, 1.0f);
		_textWindow.setButtonPush(false);
		parent.addChild(_textWindow);
		
	}
	//-------------------------------------------------------
	//	デストラクタ
	public void release()
	{
		if(_textWindow != null)
		{
			_textWindow.release();
		}
		_textWindow = null;
		// Replacing the list with an empty one makes isEnd return true after release.
		_aTitleItem = new ArrayList();
	}
	//-------------------------------------------------------
	//	フレーム更新
	public void control()
	{
		//生成されていない
		if(_textWindow == null)
		{
			return;
		}

		ArrayList list = new ArrayList();
		bool bUpdated = false;
		// Lines that timed out are removed from the window and left out of the new list.
		foreach(TraitTitleItem titleItem in _aTitleItem)
		{
			if( titleItem.isTimeup() == false )
			{
				list.Add(titleItem);
			}
			else
			{
				_textWindow.delWindowItem(titleItem);
				bUpdated = true;
			}
		}
		_aTitleItem = list;
		
		if(bUpdated)
		{
			// The window is opened again only when lines were removed, so its size matches what
			// remains.
			_textWindow.opened(0f, 0f, 6);
		}
		
		// This centres the window on its origin and puts it above it: a 200×60 window gets x -100
		// and y -60.
		_textWindow.x = -_textWindow.m_width / 2;
		_textWindow.y = -_textWindow.m_height;
		
		_textWindow.control();
	}
	
	//-------------------------------------------------------
	//	IDが指定のものに結果をくっつける
	public void insertText(string text, int dispFrame)
	{
		//同じものがあれば何もしない
		if(_isName(text))
			return;
		
		//挿入開始

		//新しく挿入する→現在表示中のものより後に追加される
		TraitTitleItem titleItem = new TraitTitleItem(text, dispFrame);
		_textWindow.addWindowItem(titleItem);
		_aTitleItem.Add(titleItem);
		
		// A closed window plays its open animation; an open one is resized straight away, and
		// control runs at once so the new line appears this frame.
		if(!_textWindow.isOpen())
		{
			_textWindow.open(0f, 0f, 6);
		}
		else
		{
			_textWindow.opened(0f, 0f, 6);
			_textWindow.control();
		}

	}
	//-------------------------------------------------------
	//	まだ時間でていないのある？
	public bool isEnd()
	{
		// An empty list means every line has timed out or none was ever added.
		return _aTitleItem.Count <= 0;
	}
	
	//private
	//-------------------------------------------------------
	private bool _isName(string text)
	{
		foreach(TraitTitleItem titleItem in _aTitleItem)
		{
			if(titleItem.m_title == text)
			{
				return true;
			}
		}
		return false;}
	//-------------------------------------------------------
	
	
	//表示に利用するパーツ
	WindowMenu _textWindow;
	
	//メンバ変数
	ArrayList _aTitleItem = new ArrayList();
	const double _TEXT_SCALE = 0.8;
}

class TraitTitleItem : WindowText
{

/// <summary>
/// Every line is shown at 0.8 scale.
/// </summary>
public TraitTitleItem(string title, int lifeFrameCount) : base(title, (float)_TEXT_SCALE)
{
	_restFrameCountdown = lifeFrameCount;
	_title = title;
}

public override void control ()
{
	base.control ();
	
	//非表示なら処理しない
	if(_bEnable == false)
	{
		return;
	}
	
	//フレームデクリメント
	if(0 < _restFrameCountdown)
	{
		// One frame is taken per call, no matter how many frames passed, and the countdown stops
		// at zero.
		--_restFrameCountdown;
	}
}
	
	public bool isTimeup()
	{
		// A lifetime of 0 or less makes the line time out at the first check.
		return _restFrameCountdown <= 0;
	}

	public string m_title{ get { return _title; }}
	
	//-------------------------------------------------------
	const double _TEXT_SCALE = 0.8;
	int _restFrameCountdown;
	string _title;
}
