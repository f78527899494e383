/*
 * Drives the game's bottom menu bar: building it from UI_GrandMenu.swf, showing and hiding it,
 * sliding it open and closed, popping up submenus and starting moves to another process. Public
 * calls such as visible, enable and the button callbacks do little work themselves; they queue
 * ICommand objects on one CommandController, which control() advances once per call. Each command
 * runs begin once, then control until it returns false, then end, so loading, animations and
 * process changes happen in the order they were queued. The menu has two modes: a fixed Home bar
 * with six buttons and an Other bar that slides in and out and also has open, close and Home
 * buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;

/// <summary>
/// ホーム画面メニュー.
/// </summary>
public sealed class Grandmenu
{
	/// <summary>
	/// Pairs process ids with the menu type they belong to. visible() reads it forward to pick the
	/// menu type for m_currentProcessId. _cbMenuButton reads it backward to find the process id for
	/// a tapped button, for example Scout gives 54 and Home gives 100. Several ids map to Blank, so
	/// reverse lookups of Blank are never made.
	/// </summary>
	private static readonly Dictionary<int, MenuTypes> _processIdToMenuDict = new Dictionary<int, MenuTypes>()
	{
		{6,  MenuTypes.Parade},
		{100,  MenuTypes.Home},
		{53,  MenuTypes.Shop},
		{51,  MenuTypes.Other},
		{54,  MenuTypes.Scout},
		{21,  MenuTypes.Blank},
		{24,  MenuTypes.Blank},
		{10,  MenuTypes.Blank},
	};

	// メニュータイプ
	public enum MenuTypes
	{
		// 各メニューボタンの並び順番
		Parade = 0,		// パレード
		Scout,			// スカウト
		Shop,			// 買物
		Monster,		// とーばつビルド
		Reinforce,		// 特訓合成
		Other,			// メニュー
		Home,			// ホーム
		/// <summary>
		/// Number of real menu types. Each value above is an index into _buttons, so reordering
		/// them moves buttons between slots.
		/// </summary>
		MenuTypeNum,

		/// <summary>
		/// Means "no menu type". _enable and _enableMenuButtonSubMenu check for it before indexing
		/// _buttons.
		/// </summary>
		Blank = -1,		// 無効
	}

	// メニュー表示モード
	private enum DispMode
	{
		/// <summary>
		/// Blank is the starting value and matches neither real mode, so the first _switchModeMenu
		/// call always builds the menu.
		/// </summary>
		Blank = 0,		// 設定なし
		Home,			// ホームメニュー
		Other,			// その他メニュー
	}

	// メニュー描画デリゲート
	public delegate bool decideGrandmenuDelegate( int nextProcessId, float wipeX, float wipeY);

	// コマンドインターフェース
	private interface ICommand
	{
		/// <summary>
		/// Contract every queued step follows: begin runs once when the step reaches the head of
		/// the queue, control returns true while the step still needs more calls, and end runs once
		/// it returns false.
		/// </summary>
		void begin(Grandmenu root);
		bool control(Grandmenu root);
		void end(Grandmenu root);
	}

	/// <summary>
	/// コマンドコントローラ
	/// </summary>
	private class CommandController 
	{
		// 現在実行中のコマンド
		private ICommand _current;

		// 強制で次のコマンドへ移行
		private bool _bForceNext = false;

		// コマンド保持リスト
		private List< ICommand > _commands = new List< ICommand >();

		/// <summary>
		/// Holds the FIFO queue of commands. Only the head command is ever active.
		/// </summary>
		public CommandController()
		{
		}

		// コマンドを追加
		public void add( ICommand command )
		{
			// Commands added while another command runs go to the tail. The running loop picks
			// them up within the same control call.
			_commands.Add( command );
		}

		// コマンドを削除
		public void remove( ICommand command)
		{
			// Removes the first matching instance. control always removes the head command, which
			// is _current.
			if ( _commands.IndexOf( command) != -1) _commands.Remove( command);
		}

		// コマンド制御
		public void control( Grandmenu grandmenu )
		{
			// Runs commands one after another until one reports it still needs time. A chain of
			// instant commands, such as VisibleCommand followed by the Wakeup it queues, therefore
			// finishes within a single call.
			while ( !empty())
			{
				// コマンドがないならスタート
				if ( _current == null)
				{
					// begin is called lazily, only when a command reaches the head. Work done
					// there sees every command queued before it as already finished.
					_current = _commands[0];
					_current.begin( grandmenu);
				}

				// このコマンドが終了するまで
				if ( _current.control( grandmenu) && !_bForceNext) break;

				// 終了コマンドに移行
				_current.end( grandmenu);
				// Clearing _bForceNext here limits a forced skip to the command that was current
				// when forceNext was called.
				remove( _current);
				_current = null;
				_bForceNext = false;
			}
		}

		// 空か判定
		public bool empty()
		{
			// Returns true when no commands are queued.
			return (_commands.Count <= 0) ? true : false;
		}

		/// <summary>
		/// 現在のコマンドが与えられた型か
		/// </summary>
		public bool currentTypeIs( System.Type type )
		{
			// With no command running, no type matches.
			if( _current == null )
			{
				return false;
			}

			// Compares exact runtime types, so a derived class does not match its base. In
			// particular SelectParadeMenuCommand is not reported as SelectSubmenuCommand.
			return ( _current.GetType() == type ) ? true : false;
		}

		/// <summary>
		/// 次のコマンドへ強制移行
		/// </summary>
		public void forceNext()
		{
			// Makes the current command end after its next control call, even if that call asks to
			// continue.
			_bForceNext = true;
		}
	}

	/// <summary>
	/// ダウンロードコマンド.
	/// </summary>
	private class DownloadCommand : ICommand
	{
		public DownloadCommand()
		{
		}

		/// <summary>
		/// Loads both SWFs the menu and its submenus build from, and marks them so they are kept
		/// when a process unloads its resources. visible() queues this before VisibleCommand, so
		/// createResource in _createMenu runs only after loading finishes.
		/// </summary>
		public void begin( Grandmenu root)
		{
			ResourceManager.getInstance().load( UI_GrandMenuSwf, null, null, false);
			ResourceManager.getInstance().skipProcessUnload( UI_GrandMenuSwf, true);
			ResourceManager.getInstance().load( UI_FunctionSwf, null, null, false);
			ResourceManager.getInstance().skipProcessUnload( UI_FunctionSwf, true);
		}

		/// <summary>
		/// Keeps the queue waiting until both files report loaded.
		/// </summary>
		public bool control( Grandmenu root)
		{
			if ( ResourceManager.getInstance().isLoaded( Grandmenu.UI_GrandMenuSwf) == true &&
				 ResourceManager.getInstance().isLoaded( Grandmenu.UI_FunctionSwf) == true) return false;
			return true;
		}

		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// ウェイクアップコマンド
	/// </summary>
	private class WakeupCommand : ICommand
	{
		public WakeupCommand()
		{
		}

		/// <summary>
		/// Used in Other mode to reshow the bar in its closed position. The main buttons are
		/// removed, and only the open toggle stays registered until an OpenCommand finishes.
		/// </summary>
		public void begin( Grandmenu root)
		{
			root._forceClosed();
			root._removeButtonAll();
			if ( root.m_grandMenuMc != null) root.m_parent.addChild( root.m_grandMenuMc);
			root._openButtons.ForEach( e => root.m_buttonManager.addButton( e));
			root._closeButtons.ForEach( e => root.m_buttonManager.delButton( e, true));
		}

		public bool control( Grandmenu root)
		{
			return false;
		}

		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// スリープコマンド.
	/// </summary>
	private class SleepCommand : ICommand
	{
		public SleepCommand()
		{
		}

		/// <summary>
		/// Detaches the menu movie and unregisters every button list, so nothing on the hidden bar
		/// can receive taps.
		/// </summary>
		public void begin( Grandmenu root)
		{
			root._forceClosed();
			root._removeButtonAll();
			if ( root.m_grandMenuMc != null && root.m_grandMenuMc.parent != null) root.m_grandMenuMc.parent.removeChild( root.m_grandMenuMc);
			root._openButtons.ForEach( e => root.m_buttonManager.delButton( e, true));
			root._closeButtons.ForEach( e => root.m_buttonManager.delButton( e, true));
		}

		public bool control( Grandmenu root)
		{
			return false;
		}

		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// オープンコマンド
	/// </summary>
	private class OpenCommand : ICommand
	{
		public OpenCommand()
		{
		}

		/// <summary>
		/// Blocks all input and starts the slide-in animation. The BBS delegate is told false while
		/// the bar is opening.
		/// </summary>
		public void begin( Grandmenu root)
		{
			if( root.m_changeEnableBBSDelegate != null )
			{
				root.m_changeEnableBBSDelegate( false);
			}

			root.m_inputManager.inputEnable( false);
			root.m_inStayOut.startIn();
		}

		/// <summary>
		/// Ends as soon as the bar either reaches its stay position or has m_bOffVisible cleared.
		/// _createMenu sets m_bOffVisible to true.
		/// </summary>
		public bool control( Grandmenu root)
		{
			// 非表示なら終了
			if ( root.m_inStayOut.m_bOffVisible == false) return false;

			// 見える位置なら終了
			if ( root.m_inStayOut.m_bStay == true) return false;
			else return true;
		}

		/// <summary>
		/// Runs after the slide-in: it re-enables input, swaps the open toggle for the close
		/// buttons and registers the main buttons. The mail mark is forced to replay its "in"
		/// label.
		/// </summary>
		public void end( Grandmenu root)
		{
			root._updateMailMark( true);
			root._updateButtonAddOn();
			root.m_inputManager.inputEnable( true);
			root._openButtons.ForEach( e => root.m_buttonManager.delButton( e, true));
			root._closeButtons.ForEach( e => root.m_buttonManager.addButton( e));

			root._addButtonAll();
		}
	}

	/// <summary>
	/// クローズコマンド
	/// </summary>
	private class CloseCommand : ICommand
	{
		private bool _bNoPlayAnime = false;

		public CloseCommand()
		{
		}

		/// <summary>
		/// The main buttons are unregistered and input is blocked before the slide-out, so taps
		/// cannot start other commands mid-animation.
		/// </summary>
		public void begin( Grandmenu root)
		{
			if( root.m_changeEnableBBSDelegate != null )
			{
				root.m_changeEnableBBSDelegate( root.isEnable());
			}

			root._removeButtonAll();
			root.m_inputManager.inputEnable( false);

			// When the bar is already at its end position, or is not attached to a parent at all,
			// no animation is started and control finishes on its first call.
			if ( root._isInStayOutEnd() == false)
			{
				root.m_inStayOut.startOut();
			}
			else
			{
				_bNoPlayAnime = true;
			}
		}

		public bool control( Grandmenu root)
		{
			// 非表示なら終了
			if ( _bNoPlayAnime == true || root.m_inStayOut.m_bOffVisible == false) return false;

			if ( root._isInStayOutEnd() == true || _bNoPlayAnime == true) return true;
			else return false;
		}

		/// <summary>
		/// Leaves the bar closed: input is on, only the open toggle is registered, and the main
		/// buttons stay unregistered.
		/// </summary>
		public void end( Grandmenu root)
		{
			root._updateMailMark( true);
			root._updateButtonAddOn();
			root.m_inputManager.inputEnable( true);
			root._openButtons.ForEach( e => root.m_buttonManager.addButton( e));
			root._closeButtons.ForEach( e => root.m_buttonManager.delButton( e, true));
		}
	}

	/// <summary>
	/// 決定コマンド
	/// </summary>
	private class DecideCommand : ICommand
	{
		private int _nextProcessId;
		private float _wipeX;
		private float _wipeY;

		/// <summary>
		/// Work in this constructor happens when the command is queued, not when it starts. The
		/// menu is disabled, input type level 13 is entered and the menu's button manager is turned
		/// off at once, so no further taps are accepted while earlier commands are still running.
		/// </summary>
		public DecideCommand( Grandmenu root, int nextProcessId, float wipeX, float wipeY)
		{
			_nextProcessId = nextProcessId;
			_wipeX = wipeX;
			_wipeY = wipeY;

			// Sets _bEnable to false and disables every button, because _enable applies to all
			// three lists.
			root._enable( false);
			root.m_inputManager.startTypeLevel( 13);
			root.m_buttonManager.enable( false);

			// 遷移先の必要なリソースを事前に読み込んでおくモードを通知する。
			ProcessMain.getInstance().preloadProcessResource( nextProcessId);
		}

		public void begin( Grandmenu root)
		{
		}

		/// <summary>
		/// Asks _decideDelegate on every call, with the same id and tap point, until it agrees to
		/// the move. Only then is the input type level ended and the button manager turned back on.
		/// The menu's own enabled state is not restored here.
		/// </summary>
		public bool control( Grandmenu root)
		{
			// 続けて読み込みを継続する
			if ( root._decideDelegate( _nextProcessId, _wipeX, _wipeY))
			{
				// パレードイベントリストの
				// パレードルート決定後に破棄しないと
				// コールバックが実行されない。
				root._releaseEventParadeList();

				root.m_inputManager.endTypeLevel( 13);
				root.m_buttonManager.enable( true);
				return false;
			}

			return true;
		}

		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// ホームウェイクアップコマンド
	/// </summary>
	private class HomeWakeupCommand : ICommand
	{
		public HomeWakeupCommand()
		{
		}

		/// <summary>
		/// The Home bar does not slide: moveStay puts it straight at its open position and the main
		/// buttons are registered at once.
		/// </summary>
		public void begin( Grandmenu root)
		{
			if ( root.m_grandMenuMc != null) root.m_parent.addChild( root.m_grandMenuMc);
			root.m_inStayOut.moveStay();
			root._addButtonAll();
		}

		// プロセス処理
		public bool control( Grandmenu root)
		{
			return false;
		}

		// 終了処理
		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// 表示制御コマンド
	/// </summary>
	private class VisibleCommand : ICommand
	{
		// 表示オンオフ
		private readonly bool _bVisible;
		private readonly DisplayObjectContainer _parent;
		// 観た目のメニュー設定
		private readonly MenuTypes _nextMenuType;

		/// <summary>
		/// Stores the arguments so _visible runs when the command reaches the head of the queue,
		/// after the DownloadCommand queued just before it.
		/// </summary>
		public VisibleCommand( bool bVisible, DisplayObjectContainer parent, MenuTypes nextMenuType)
		{
			_bVisible = bVisible;
			_parent = parent;
			_nextMenuType = nextMenuType;
		}

		// 開始処理
		public void begin( Grandmenu root)
		{
			// May queue a Sleep or Wakeup command. The controller runs it right after this command
			// within the same control call.
			root._visible( _bVisible, _parent, _nextMenuType);
		}

		// プロセス処理
		public bool control( Grandmenu root)
		{
			return false;
		}

		// 終了処理
		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// 有効、無効コマンド
	/// </summary>
	private class EnableCommand : ICommand
	{
		// 有効化のオンオフ
		private readonly bool _bEnable;

		/// <summary>
		/// Holds the state that _enable applies in begin. enable() is the only caller shown.
		/// </summary>
		public EnableCommand( bool bEnable)
		{
			_bEnable = bEnable;
		}

		// 開始処理
		public void begin( Grandmenu root)
		{
			// Delaying this through the queue means an enable call takes effect only after earlier
			// opens, closes or downloads have finished.
			root._enable( _bEnable);
		}

		// プロセス処理
		public bool control( Grandmenu root)
		{
			return false;
		}

		// 終了処理
		public void end( Grandmenu root)
		{
		}
	}

	/// <summary>
	/// 決められた箇所のみ有効にするコマンド
	/// </summary>
	private class EnableExpeditionButtonCommand : ICommand
	{
		private readonly bool _bEnable;
		/// <summary>
		/// Static, so the arrow created by one instance can be removed by a later instance that
		/// disables the mode.
		/// </summary>
		private static MovieClip _mcExpeditionArrow;

		public EnableExpeditionButtonCommand( bool bEnable)
		{
			_bEnable = bEnable;
		}

		/// <summary>
		/// Starts loading the SWF that holds the arrow movie end creates.
		/// </summary>
		public void begin( Grandmenu root )
		{
			ResourceManager.getInstance().load( "Event/howToWindow.swf", null, null, false);
		}

		public bool control( Grandmenu root )
		{
			if ( ResourceManager.getInstance().isLoaded( string.Empty)) return false;
			return true;
		}

		/// <summary>
		/// The arrow is created or removed only when the requested state differs from
		/// root._bEnableExpeditionOnly, but the Scout button's enabled state is set on every run.
		/// When _enable requeues this command with the flag already true, only the button is
		/// re-enabled.
		/// </summary>
		public void end( Grandmenu root )
		{
			ButtonBase btn = root._buttons[ (int)MenuTypes.Scout];
			
			if ( root._bEnableExpeditionOnly != _bEnable)
			{
				root._bEnableExpeditionOnly = _bEnable;
				
				// ガラスアイコン表示用のＭＣを作る
				if ( root._bEnableExpeditionOnly)
				{
					// The arrow is stopped on its "right" label and its inner arrowAnimMc plays
					// "in". It is added to the Scout button's parent, so it shares the button's
					// coordinate space.
					_mcExpeditionArrow = ResourceManager.getInstance().createResource( "directionArrowMc", "Event/howToWindow.swf");
					ZnUtils.StopLabel( _mcExpeditionArrow, "right");

					DisplayObject arrow = _mcExpeditionArrow.getChildByName( "arrowAnimMc");
					ZnUtils.playLabel( arrow, "in");

					btn.movie.parent.addChild( _mcExpeditionArrow);
					_mcExpeditionArrow.x = btn.movie.x;
					// Places the arrow at the button's x and half a button height below its y. For
					// a button at y 100 with height 80, the arrow sits at y 140.
					_mcExpeditionArrow.y = btn.movie.y + (btn.movie.height * 0.5f);
				}
				// 削除
				else if (_mcExpeditionArrow != null && _mcExpeditionArrow.parent != null)
				{
					_mcExpeditionArrow.parent.removeChild( _mcExpeditionArrow);
				}
			}

			// ボタンの有効状態を切り替え
			btn.enable( _bEnable);
		}
	}

	/// <summary>
	/// サブメニューを開くコマンドの基底クラス
	/// </summary>
	private class SelectSubmenuCommandBase : ICommand
	{
		// メニュータイプ
		protected MenuTypes _type;
		// ボタンマネージャ
		protected ButtonManager _buttonManager = new ButtonManager();
		// メニューボタンリスト
		protected List< ButtonBase > _buttonList = new List< ButtonBase >();
		// グランドメニュー参照
		protected Grandmenu _grandmenu;
		// MCのインスタンス
		protected MovieClip _mc;
		// メニュー表示制御クラス
		protected InStayOutClip _inStayOut;
		// selectSubMenu.mcのボタンが押された際に辞書にプロセスIDを登録
		protected Dictionary<ButtonBase,int> _buttonToProcessIdDict = new Dictionary<ButtonBase,int>();
		// ループ継続フラグ
		protected bool _bContinue = true;
		// 次の遷移先を開くプロセスID
		protected int _nextProcessId = 0;

		// 開いたメニュー選択座標保持用
		protected float _tapX=0;
		/// <summary>
		/// Tap position passed on to _gotoNextProcess when a submenu choice leads to another
		/// process.
		/// </summary>
		protected float _tapY=0;

		/// <summary>
		/// The type says which main button opened the submenu. Derived classes use it to pick
		/// layout and content, and begin shows that button as pressed.
		/// </summary>
		public SelectSubmenuCommandBase( MenuTypes type)
		{
			_type = type;
		}

		// 開始処理
		public void begin( Grandmenu root)
		{
			// 参照クラスの登録
			_grandmenu = root;
			// Order matters here. Input is blocked and the main buttons are disabled first. Then
			// the derived _initialize builds the movie, and _createButton can only fill buttons
			// once that movie exists.
			root._bExecuteSubmenu = true;

			// 入力制御（操作不可に）
			_inputEnable( false);
			// メニュー操作不可
			root._enableMenuButtonSubMenu( false, _type);

			// 表示する内容を初期化
			this._initialize();
			// m_currentProcessId is passed so a derived class can disable the entry for the
			// process already showing.
			_createButton(root.m_currentProcessId);

			// 外を操作したら閉じるボタンを追加
			root.m_inputManager.addMouseCallback(this,
			                                     _buttonManager.m_inputLevel,
			                                     _defaultMouseEventHandler,
			                                     _defaultMouseEventHandler,
			                                     (CEvent e) => {
				// Mouse-up handler: a release outside every submenu button closes the submenu. A
				// release on a button returns false and leaves the event to the button.
				if (_defaultMouseEventHandler(e) == false) return false;
				_closeMenu();
				return true;
			}, _defaultMouseEventHandler);

			// 開く際のアニメを行うクラスを生成
			_inStayOut = new InStayOutClip( _mc, false);
			// Buttons are registered only after the slide-in finishes. Disabled ones, such as the
			// entry for the current process, are never registered.
			_inStayOut.startIn((InStayOutClip a) => {
				_buttonList.ForEach(b => {
					if (b.isEnable() == true) {
						// ボタンを有効にする
						_buttonManager.addButton(b);
					}
				});

				// 入力制御（操作可能に）
				this._inputEnable(true);
			});
		}

		// プロセス処理
		public virtual bool control( Grandmenu root)
		{
			// ループが終わっていたらプロセス終了
			if (_bContinue == false)
			{
				// 祭りの特別処理の場合
				if ( _nextProcessId == -1)
				{
					// The choice mapped to -1 runs the festival action instead of a process move.
					root._cbFestival();
				}
				// 遷移処理が入っている場合
				else if (_nextProcessId != 0 && root.m_currentProcessId != _nextProcessId)
				{
					// Queues a DecideCommand, which disables the menu at once, so end leaves it
					// disabled. For example, choosing process 6 while already in process 6 falls
					// to the else branch instead.
					root._gotoNextProcess(_nextProcessId,_tapX, _tapY);
				}
				else
				{
					// Resetting to 0 makes end re-enable the main menu, because no process move
					// follows.
					_nextProcessId = 0;
				}
			}
			// ループが継続なら
			return _bContinue;
		}

		// 終了処理
		public virtual void end( Grandmenu root)
		{
			// 参照クラスの解除
			root._bExecuteSubmenu = false;
			// Removes every mouse callback registered with this command as key, including the
			// outside-tap closer.
			root.m_inputManager.delMouseCallback( this);

			// 表示の解放
			this._releaseButton();

			if (_inStayOut != null) _inStayOut.release();
			_inStayOut = null;

			// Detaches the submenu movie from the holder it was put in by _initialize.
			if (this._mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
			_mc = null;

			// プロセスが正しく続かなかった場合
			if ( _nextProcessId == 0)
			{
				// メニュー操作可能状態に戻す
				root._enableMenuButtonSubMenu( true, MenuTypes.Blank);
			}
		}

		// このｸﾗｽと派生クラスが開いたサブメニュー落とす
		protected void _closeMenu() {
			// The callback is removed before _releaseButton because its handlers read
			// _buttonManager, which _releaseButton sets to null.
			_grandmenu.m_inputManager.delMouseCallback(this);
			this._releaseButton();

			// Control keeps returning true until the slide-out completes and sets _bContinue to
			// false. Only then does the queue reach end.
			_inStayOut.startOut((InStayOutClip a) => {
				// ループを終了させて、後片付けさせる
				_bContinue = false;
			});
		}

		/// <summary>
		/// サブメニューボタンが押された時に呼ばれる
		/// </summary>
		protected void _cbDecideButton( ButtonBase buttonbase, AsPoint pt)
		{
			// Every button built with this callback is added to _buttonToProcessIdDict in
			// _createButton, so the lookup finds it.
			_nextProcessId = _buttonToProcessIdDict[buttonbase];
			_tapX = pt.x;
			_tapY = pt.y;
			this._closeMenu();
		}

		// 生成処理
		protected virtual void _initialize()
		{
			// The submenu gets its own button manager, at the same input level as the main menu's
			// manager.
			_buttonManager.initialize(_grandmenu.m_buttonManager.m_inputLevel);
			_buttonManager.enable(true);
			_buttonManager.SetCallback((CEvent e) => false,
			        (CEvent e) => _buttonManager.isButton( InputManager.getInstance().getPoint().x, InputManager.getInstance().getPoint().y),
			        (CEvent e) => _buttonManager.isButton( InputManager.getInstance().getPoint().x, InputManager.getInstance().getPoint().y),
			        false);
		}

		/// <summary>
		/// ボタンの生成、初期化
		/// </summary>
		protected virtual void _createButton( int currentProcessId)
		{
		}

		/// <summary>
		/// 解放
		/// </summary>
		protected void _releaseButton()
		{
			// Buttons are unregistered before being released, and the manager is finalized last. A
			// second call is harmless: the lists are empty and the null check skips finalize.
			_buttonList.ForEach( b => _buttonManager.delButton( b, true));
			_buttonList.ForEach( b => b.release());
			_buttonList.Clear();
			_buttonToProcessIdDict.Clear();
			// After this the manager is null, so a command instance cannot build buttons again. A
			// new submenu needs a new command.
			if (_buttonManager != null) _buttonManager.finalize();
			_buttonManager = null;
		}

		protected void _inputEnable( bool bEnable)
		{
			_grandmenu.m_inputManager.inputEnable( bEnable);
		}

		/// <summary>
		/// Returns true only when the pointer is not over a submenu button, so taps on buttons are
		/// not handled as outside taps.
		/// </summary>
		protected bool _defaultMouseEventHandler(CEvent e) {
			AsPoint pt = InputManager.getInstance().getPoint();
			return(_buttonManager.isButton(pt.x, pt.y)) ? false : true;
		}
	}

	//パレード選択のサブメニュー
	private class SelectParadeMenuCommand : SelectSubmenuCommandBase
	{
		/// <summary>
		/// Festival banner shown inside the event button. control updates it every call and end
		/// releases it.
		/// </summary>
		private GrandmenuBanner _banner;
		private bool _bHasTeamEvent;
		private DisplayObject _teamIconMc;

		public SelectParadeMenuCommand (MenuTypes type) : base(type) {}

		/// <summary>
		/// Clears paradeSubMenuNull before adding the new movie, so a previous submenu movie never
		/// stays stacked underneath.
		/// </summary>
		protected override void _initialize()
		{
			//外見読み込み
			this._mc = ResourceManager.getInstance().createResource("ParadeSubMenuMc", UI_GrandMenuSwf);
			((DisplayObjectContainer)((DisplayObjectContainer)_grandmenu.m_grandMenuMc).getChildByTree("paradeSubMenuNull")).removeAllChildren();
			((DisplayObjectContainer)((DisplayObjectContainer)_grandmenu.m_grandMenuMc).getChildByTree("paradeSubMenuNull")).addChild((DisplayObject)this._mc);

			base._initialize();
		}

		/// <summary>
		/// Builds two fixed entries. The story button maps to process 6, and the event button maps
		/// to -1, which base control routes to _cbFestival.
		/// </summary>
		protected override void _createButton(int currentProcessId)
		{
			List< int > createProcessIdList = new List< int >();

			createProcessIdList.Add( 6);

			// 新ストーリー
			MovieClip storyBtn = (MovieClip)((DisplayObjectContainer)_mc).getChildByTree("subMenuTopMc.paradeStoryBtn");
			// The "new" badge follows the profile's new-story flag, and the count text is message
			// 2125 filled with quest number and maximum, then turned into full-width characters.
			storyBtn.getChildByName ("newMc").visible = ProfileSystem.getInstance ().m_profileGrandMenu.m_bNewStory;

			TextControl.setIdText( storyBtn.getChildByTree ("barQuestNumMc.titleMc.textDt"),169, false, true);
			TextControl.setText( storyBtn.getChildByTree ("barQuestNumMc.numMc.textDt"),
			                    ZnUtils.str2zenkaku (Printf.printf (MessageManager.getInstance ().getMessage (2125),
			                                                       ProfileSystem.getInstance ().m_profileGrandMenu.m_questNum,
			                                                       ProfileSystem.getInstance ().m_profileGrandMenu.m_questMax)), false, true);

			ButtonBase myButton = new ButtonBase(storyBtn,
			                                     this._cbDecideButton);
			// Unlike SelectSubmenuCommand, neither entry is disabled for the current process.
			// Choosing the story button while in process 6 reaches the reset branch in base
			// control and re-enables the menu.
			this._buttonToProcessIdDict.Add( myButton, 6);
			this._buttonList.Add( myButton);

			//FESTIVAL
			MovieClip eventBtn = (MovieClip)((DisplayObjectContainer)_mc).getChildByTree("subMenuTopMc.paradeEventBtn");
			// -1 is the value base control treats as the festival choice.
			int processId = -1;
			myButton = new ButtonBase(eventBtn,
			                          this._cbDecideButton);
			this._buttonToProcessIdDict.Add( myButton, processId);
			this._buttonList.Add( myButton);


			//FESTIVAL-ICON
			MovieClip iconMc = (MovieClip)((DisplayObjectContainer)_mc).getChildByTree("subMenuTopMc.sessionIconMc");
			// The team icon's first visibility is taken from the banner as it is built.
			_banner = new GrandmenuBanner(((DisplayObjectContainer)eventBtn).getChildByName("baseMc") as MovieClip, iconMc);
			_bHasTeamEvent = _banner.m_bHasTeamEvent;

			// コラボキバナーの有無でチームイベントアイコンの表示を切り替える
			_teamIconMc = ((DisplayObjectContainer)_mc).getChildByTree("subMenuTopMc.teamIconMc");
			_teamIconMc.visible = _bHasTeamEvent;
		}

		public override bool control( Grandmenu root)
		{
			// The banner is advanced before base.control. If it changes its team-event flag, the
			// icon is updated in the same call.
			if (_banner != null)
			{
				_banner.control();
				if (_bHasTeamEvent != _banner.m_bHasTeamEvent)
				{
					_bHasTeamEvent = _banner.m_bHasTeamEvent;
					_teamIconMc.visible = _bHasTeamEvent;
				}
			}
			return base.control( root);
		}

		public override void end( Grandmenu root)
		{
			// Released before base.end removes the submenu movie the banner draws into.
			if (_banner != null) _banner.release();
			base.end( root);
		}
	}

	// 祭りバナー派生
	private class GrandmenuBanner : FestivalBanner
	{
		/// <summary>
		/// Adds nothing to FestivalBanner; it only supplies the two movies.
		/// </summary>
		public GrandmenuBanner(MovieClip bannerMc, MovieClip sessionIconMc) : base(bannerMc, sessionIconMc) { }
	}

	//合成・強化選択のサブメニュー
	private class SelectSubmenuCommand : SelectSubmenuCommandBase
	{
		public SelectSubmenuCommand (MenuTypes type) : base(type) {}

		/// <summary>
		/// Monster submenus go into subMenuNull1 and all other types into subMenuNull2, so the two
		/// submenus can sit over their own buttons.
		/// </summary>
		protected override void _initialize()
		{
			//外見読み込み
			this._mc = ResourceManager.getInstance().createResource("SubMenuMc", UI_GrandMenuSwf);
			((DisplayObjectContainer)((DisplayObjectContainer)_grandmenu.m_grandMenuMc).getChildByTree((_type == MenuTypes.Monster) ? "subMenuNull1" : "subMenuNull2")).
				removeAllChildren();
			((DisplayObjectContainer)((DisplayObjectContainer)_grandmenu.m_grandMenuMc).getChildByTree((_type == MenuTypes.Monster) ? "subMenuNull1" : "subMenuNull2")).
				addChild((DisplayObject)this._mc);

			base._initialize();
		}

		/// <summary>
		/// Both tables are keyed by process id: one gives the message id for the title, the other
		/// the frame label for the icon. Every id that can reach createProcessIdList has an entry
		/// in both.
		/// </summary>
		protected override void _createButton(int currentProcessId)
		{
			// サブメニューのテキスト
			Dictionary<int, int> titleTextDictionary = new Dictionary<int, int>();
			titleTextDictionary[10] = 1966;
			titleTextDictionary[11] = 1968;
			titleTextDictionary[25] = 1970;
			titleTextDictionary[24]= 1967;
			titleTextDictionary[46]= 1969;
			titleTextDictionary[21]= 1971;

			// ラベルテーブル プロセスid フレーム名
			Dictionary<int, string> labelNameList = new Dictionary<int, string>();
			labelNameList[10] = "formation";
			labelNameList[11] = "farm";
			labelNameList[25] = "reference";
			labelNameList[24] = "synthesize";
			labelNameList[46] = "couple";
			labelNameList[21] = "equipSynthesize";
			
			// サブメニュー生成
			List< int > createProcessIdList = new List< int >();
			// Monster always gets three entries. The other type gets up to three, each left out
			// when its system switch is on: switch 0 drops 24, switch 9 drops 46 and switch 1
			// drops 21.
			if ( _type == Grandmenu.MenuTypes.Monster)
			{
				createProcessIdList.Add( 10);
				createProcessIdList.Add( 11);
				createProcessIdList.Add( 25);
			}
			else
			{
				if ( ProfileSystem.getInstance().isSystemSwitch( 0) == false)
				{
					createProcessIdList.Add( 24);
				}
				if ( ProfileSystem.getInstance().isSystemSwitch( 9) == false)
				{
					createProcessIdList.Add( 46);
				}
				if ( ProfileSystem.getInstance().isSystemSwitch( 1) == false)
				{
					createProcessIdList.Add( 21);
				}
			}
			// Only a three-entry list stops the top movie on "3btn". With fewer entries its frame
			// is left unchanged.
			if (3 <= createProcessIdList.Count) ZnUtils.StopLabel(((DisplayObjectContainer)_mc).getChildByTree("subMenuTopMc"), "3btn");

			// プロセスIDからsubMenu.mcのどのボタンを表示するか決定
			for (int i = 0; i < createProcessIdList.Count; ++i) {
				// Entries fill subMenuBtn1, subMenuBtn2 and so on, in list order. With switch 9
				// on, the list is [24, 21], so subMenuBtn1 shows "synthesize" and subMenuBtn2
				// shows "equipSynthesize".
				int processId = createProcessIdList[i];
				string btnPath = "subMenuTopMc.subMenuBtn" + (i + 1);

				// ボタンを連動
				string label = labelNameList[ processId];
				ZnUtils.StopLabel(((DisplayObjectContainer)_mc).getChildByTree(btnPath + ".iconSetMc"), label);

				// テキスト設定
				if (label == "farm")
				{
					// The "farm" title is split across two text fields at the fifth character. The
					// message must be at least five characters long, or Substring throws.
					string str = MessageManager.getInstance().getMessage(titleTextDictionary[processId]);

					TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree(btnPath + ".iconSetMc.textMc.textDt1"),
					                    str.Substring(0, 5),//大地と
					        false, true);
					TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree(btnPath + ".iconSetMc.textMc.textDt2"),
					                    str.Substring(5),//奮闘!
					        false, true);
				}
				else
				{
					TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree(btnPath + ".iconSetMc.textMc.textDt"),
					                      titleTextDictionary[processId],
					        false, true);
				}

				// ボタンを責任を持って生成
				ButtonBase myButton = new ButtonBase(
					(MovieClip)((DisplayObjectContainer)_mc).getChildByTree(btnPath),
					this._cbDecideButton);

				// ボタンに遷移先のプロセス情報をくくりつけて辞書に登録
				this._buttonToProcessIdDict.Add( myButton, processId);
				// コンポジット貼りを簡易化する為にリストに登録
				this._buttonList.Add( myButton);
				// 現在のプロセスと同じ遷移先のボタンは決定不可に
				if ( currentProcessId == processId ||
				     currentProcessId == 58 && processId == 10) myButton.enable( false);
			}
		}
	}

	/// <summary>
	/// パレードイベント一覧コマンド.
	/// </summary>
	private class ParadeEventCommand : ICommand
	{
		public ParadeEventCommand()
		{
		}
		
		// 開始処理
		public void begin( Grandmenu root)
		{
			// push here and pop in control are paired around the list view's lifetime.
			ButtonManager.getInstance().push();
			root._paradeEventList = new ParadeEventListView( root.m_parent, null);
			root._paradeEventList.m_bSuccesClose = false;
		}
		
		public bool control( Grandmenu root)
		{
			// The view is driven from this command each call until it reports it has ended.
			root._paradeEventList.control();
			
			if( root._paradeEventList.isEnd())
			{
				// Both values are read before any branch, because the cancel branch releases the
				// view.
				bool bCancel = root._paradeEventList.m_bCancel;
				int cmd = root._paradeEventList.m_exitCommand;
				
				if( bCancel == false )
				{
					const int SKIP_ID = -1;
					int processId = SKIP_ID;
					
					// Maps the view's exit command to a process. Any value not listed keeps
					// SKIP_ID, so nothing is queued and the menu stays disabled.
					switch( cmd )
					{
					// The briefing's parade type chooses between process 56 and 57, and both
					// battle lists are told to continue to process 100.
					case 1:
						ProfileEventBriefing briefing = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
						if ( briefing.m_paradeType == 1)
						{
							processId = 56;
							EventListBossBattle.setNextProcessId( 100);
						}
						else
						{
							processId = 57;
							EventListNormalBattle.setNextProcessId( 100);
						}
						break;
					case 4:
						processId = 11;
						break;
					case 2:
						processId = 24;
						break;
					case 3:
						processId = 21;
						break;
					case 5:
						processId = 58;
						break;
					}
					
					// A fixed tap point is used because no tap from the menu led here.
					if ( processId != SKIP_ID )
					{
						root._gotoNextProcess( processId, 512f, 288f);
					}
				}
				else
				{
					// Cancel re-enables the menu and releases the view. On success the view is
					// kept until DecideCommand releases it.
					root._enable( true);
					root._releaseEventParadeList();
				}
				
				// Runs on both branches, so the state pushed in begin is always restored.
				ButtonManager.getInstance().pop();
				
				return false;
			}
			
			return true;
		}
		
		public void end( Grandmenu root)
		{
		}
	}

	// 現在のプロセスID
	public int m_currentProcessId { get; set; }

	/// <summary>
	/// Always the shared InputManager, so mouse callbacks registered here are keyed by the object
	/// passed as owner.
	/// </summary>
	private InputManager m_inputManager { get { return InputManager.getInstance();}}
	/// <summary>
	/// Null until the first mode switch creates the menu. control and _updateMailMark test it
	/// before use.
	/// </summary>
	private MovieClip m_grandMenuMc { get; set; }
	private DisplayObjectContainer m_parent { get; set; }
	/// <summary>
	/// Slide animation for the bar. It is replaced on every mode switch, together with the movie it
	/// animates.
	/// </summary>
	private InStayOutClip m_inStayOut { get; set; }
	/// <summary>
	/// Null until _switchModeMenu creates it, so pauseButton and the button helpers need the menu
	/// to exist first.
	/// </summary>
	private ButtonManager m_buttonManager { get; set; }
	// サブメニューを除いたボタンリスト
	private List< ButtonBase > _buttons = new List< ButtonBase >();
	/// <summary>
	/// Active while the bar is closed: the toggle that opens it.
	/// </summary>
	private List< ButtonBase > _openButtons = new List< ButtonBase >();
	/// <summary>
	/// Active while the bar is open: an inert seat button that ignores taps, plus the toggle that
	/// closes it.
	/// </summary>
	private List< ButtonBase > _closeButtons = new List< ButtonBase >();
	private decideGrandmenuDelegate _decideDelegate;		// プロセス遷移判定デリゲート.

	// 遷移の処理用コマンドを導入
	private readonly CommandController _commandController = new CommandController();
	/// <summary>
	/// Which layout is built. _switchModeMenu rebuilds everything only when this changes.
	/// </summary>
	private DispMode _menuMode = DispMode.Blank;			// 描画状態.
	private MenuTypes _currentMenuType = MenuTypes.Blank;	// 現在の描画状態.
	private MenuTypes _nextMenuType = MenuTypes.Blank;		// 次の描画状態.
	private bool _bEnable = false;							// 有効状態.
	private bool _bNewMail = false;							// ニューメール.
	private ZnCallback.DefaultCallback _cbFestivalExec = null;
	private ParadeEventListView _paradeEventList;
	private bool _bExecuteSubmenu = false;				// サブメニュー実行中判定
	/// <summary>
	/// Set by EnableExpeditionButtonCommand.end and cleared by _gotoNextProcess. While it is true,
	/// each _enable call requeues the expedition command.
	/// </summary>
	private bool _bEnableExpeditionOnly = false;		// スカウトボタンだけを有効判定

	/// <summary>
	/// Every image loader _updateButtonAddOn has created. unloadPngGrandmenu releases them.
	/// </summary>
	private ArrayList _aLoadPng = new ArrayList ();// 画像ポインタの配列
	
	/// <summary>
	/// Loaded by DownloadCommand and used for the bar and submenu movies.
	/// </summary>
	private static string UI_GrandMenuSwf{get{ return "UserInterface/UI_GrandMenu.swf";}}
	private static string UI_FunctionSwf{get{ return "UserInterface/UI_Function.swf";}}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Grandmenu (decideGrandmenuDelegate decideDelegate) {

		// The delegate is polled by DecideCommand to confirm a process move.
		_decideDelegate = decideDelegate;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release() {
		// The delegate is cleared first so _releaseMenu cannot notify it. The menu is released
		// before its button manager because _releaseMenu unregisters buttons from that manager.
		m_changeEnableBBSDelegate = null;
		_releaseMenu();
		_releaseButtonManager();
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control() {

		// コマンド制御
		_commandController.control(this);

		//メニュー生成前にその値を参照する場合はここに通過しない。メニュー生成後のみ値が入る。
		if (m_grandMenuMc == null) return;
		// それ以外は常に更新
		if (_menuMode != DispMode.Home) {

			// 新エンティティの有無通知.
			if (_bNewMail != ProfileSystem.m_profileUser.m_bNewMail) {
				// Checked every call in Other mode so a newly arrived mail shows without any
				// button action.
				_bNewMail = ProfileSystem.m_profileUser.m_bNewMail;
				_updateMailMark( true);
			}
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void visible(bool bVisible, DisplayObjectContainer parent) {
		// ダウンロード管理へ追加
		_commandController.add( new DownloadCommand());

		// A process id missing from the map gives Blank, which _switchModeMenu treats as Other
		// mode. For example, id 100 selects the Home layout and 53 selects the Other layout with
		// Shop as the current button.
		_commandController.add( new VisibleCommand( bVisible, parent, (_processIdToMenuDict.ContainsKey(m_currentProcessId)) ? _processIdToMenuDict[m_currentProcessId] : MenuTypes.Blank));
	}

	/// <summary>
	/// 有効設定
	/// </summary>
	public void enable(bool bEnable) {
		// 有効化コマンドの追加
		_commandController.add( new EnableCommand( bEnable));

		// 必要なら閉じる
		if ( bEnable == false && _isVisible() && m_inStayOut.m_bStay && _menuMode != DispMode.Home) _commandController.add(new CloseCommand());
	}

	/// <summary>
	/// 有効取得
	/// </summary>
	public bool isEnable() {
		// Reflects the last _enable call, which may come from queued commands rather than
		// enable().
		return _bEnable;
	}

	/// <summary>
	/// スカウトボタン有効化
	/// </summary>
	public void enableExpeditionButton( bool bEnable )
	{
		// Queued, so the arrow and Scout button change only after earlier commands finish.
		_commandController.add( new EnableExpeditionButtonCommand( bEnable));
	}

	/// <summary>
	/// グランドメニューの画像を一掃する
	/// </summary>
	public void unloadPngGrandmenu()
	{
		// Removes each loader from its holder before releasing it, then forgets all of them.
		foreach(PngImageLoader png in _aLoadPng ){
			if(png.parent != null) png.parent.removeChild (png);
			png.release();
		}
		_aLoadPng.Clear ();
	}

	/// <summary>
	/// ボタン停止
	/// </summary>
	public void pauseButton( bool bPause )
	{
		// Acts on the button manager at once, without going through the queue.
		m_buttonManager.enable( !bPause );
	}

	// メニュー表示かどうか判定
	public bool m_bOpened() {
		// The Home bar never counts as opened. Otherwise the bar counts as opened both while
		// stayed and while sliding in.
		if (_menuMode == DispMode.Home) return false;
		return (m_inStayOut.m_bStay || m_inStayOut.m_bInAnim);
	}

	// サブメニューの再生中判定
	public bool isExecuteSubmenu()
	{
		// True from a submenu command's begin until its end.
		return _bExecuteSubmenu;
	}

	// コラボ再生の差し替え
	public void setFestivalCallback( ZnCallback.DefaultCallback callback )
	{
		// When set, the festival choice calls this instead of queuing ParadeEventCommand.
		_cbFestivalExec = callback;
	}

	// 処理順イベントハンドラ登録用デリゲート
	public System.Action<bool> m_changeEnableBBSDelegate
	{
		// Only this class reads the delegate. It is told whether the rest of the screen should
		// accept input as the menu opens, closes or changes state.
		private get;
		set;
	}

	// 入力制御レベル取得
	public static int m_inputLevel
	{
		get {
			// Input level for the main menu's button manager. Submenu managers reuse the same
			// level.
			return 3;
		}
	}

	/// <summary>
	/// 描画
	/// </summary>
	private void _visible( bool bVisible, DisplayObjectContainer parent, MenuTypes nextMenuType) {
		// Only changes the visible flag. Detaching from the parent is left to SleepCommand.
		if (m_grandMenuMc != null) m_grandMenuMc.visible = bVisible;

		// 非表示化コマンドを追加して終了
		if( !bVisible)
		{
			// The current menu type is left unchanged when hiding.
			_commandController.add(new SleepCommand());
			return;
		}

		// モードが変わった場合
		_switchModeMenu(parent, nextMenuType);

		// ウェイクアップコマンドを追加
		_commandController.add( (_menuMode == DispMode.Home) ? (ICommand)new HomeWakeupCommand() : new WakeupCommand());
		// 次のメニュータイプへ
		_currentMenuType = nextMenuType;
	}

	/// <summary>
	/// 有効
	/// </summary>
	private void _enable( bool bEnable) {
		// _bEnable is set before the delegate call at the end of this method, which reads it.
		_bEnable = bEnable;

		// 有効設定
		_buttons.ForEach( e => e.enable( bEnable));
		_openButtons.ForEach( e => e.enable( bEnable));
		_closeButtons.ForEach( e => e.enable( bEnable));

		// 現在のメニューが押させない
		if (_currentMenuType != MenuTypes.Blank && (int)(_currentMenuType) < _buttons.Count) {
			// The button for the current menu type stays disabled so it cannot reopen itself.
			// Parade is exempt. In Home mode the Home type (6) is not below the six button slots,
			// so nothing is disabled.
			if( (int)(_currentMenuType) != 0 )
			{
				_buttons[(int)_currentMenuType].enable(false); // Parade(筋トレ勧誘ページから遷移した時にタップ出来なかった。)
			}
		}

		// スカウトボタンを有効時のみ、見るもの選択を促すアイコンを表示する
		if( _bEnableExpeditionOnly == true )
		{
			// Requeues the expedition command because disabling above also turned the Scout button
			// off.
			this.enableExpeditionButton( _bEnableExpeditionOnly);
		}

		_updateMailMark(true);
		_updateButtonAddOn();

		if( m_changeEnableBBSDelegate != null )
		{
			// Other input is allowed only when the menu is enabled and not open.
			m_changeEnableBBSDelegate( _bEnable && !m_bOpened());
		}
	}

	// sub-menuのボタンを触れない状態にする
	private void _enableMenuButtonSubMenu( bool bEnable, MenuTypes selectedMenuType )
	{
		// Applies to every menu button, including the one that opened the submenu.
		this._enable( bEnable);

		// 無効化時は選択したボタンを押下表示にする
		if ( bEnable == false  && selectedMenuType != MenuTypes.Blank && (int)(selectedMenuType) < _buttons.Count)
		{
			// Shows the button that opened the submenu in its pressed frame. Blank skips this,
			// which is how the re-enable call avoids it.
			ZnUtils.StopLabel( _buttons[ (int)(selectedMenuType)].movie, "onMouse");
		}
	}

	/// <summary>
	/// パレードのselect-subメニューを開く
	/// </summary>
	private void _cbOpenParadeSubMenu( ButtonBase button, AsPoint pt)
	{
		// Parade always uses its own submenu class.
		_commandController.add( new SelectParadeMenuCommand (Grandmenu.MenuTypes.Parade));
	}

	/// <summary>
	/// 進化のselect-subメニューを開く.
	/// </summary>
	private void _cbOpenSubMenuButton( ButtonBase button, AsPoint pt)
	{
		// The button's slot gives its menu type, so only Monster or Reinforce reach this callback.
		int menuType = _buttons.IndexOf( button);
		DebugUtil.assert(menuType != -1, "無効なボタンインデックス." + button.m_name);

		// サブメニュー表示コマンドを生成して登録.
		_commandController.add( new SelectSubmenuCommand( (MenuTypes)menuType));
	}

	/// <summary>
	/// メニューボタン操作(次にgotoNextProcessする)
	/// </summary>
	private void _cbMenuButton( ButtonBase button, AsPoint pt)
	{
		// Records the tapped type and looks up its process id in the reverse map. A type with no
		// entry gives -1.
		int menuType = _buttons.IndexOf( button);
		DebugUtil.assert(menuType != -1, "無効なボタンインデックス." + button.m_name);

		//タップした次の遷移先を保存
		_nextMenuType = (MenuTypes)(menuType);

		// First is safe because ContainsValue was checked. Shop, for example, gives 53.
		int nextProcessId = _processIdToMenuDict.ContainsValue(_nextMenuType) ? _processIdToMenuDict.First(x => x.Value == _nextMenuType).Key : -1;

		this._gotoNextProcess(nextProcessId, pt.x, pt.y);

		// Makes an open SelectSubmenuCommand end on its next control call, so the DecideCommand
		// queued above can run.
		if ( _commandController.currentTypeIs( typeof( SelectSubmenuCommand)))
		{
			_commandController.forceNext();
		}
	}

	/// <summary>
	/// プロセス遷移先の割り込みが発生した場合
	/// </summary>
	private void _gotoNextProcess( int nextProcessId, float tapX, float tapY)
	{
		// Clears the flag without queuing the command that removes the arrow.
		_bEnableExpeditionOnly = false;
		_commandController.add( new DecideCommand( this, nextProcessId, tapX, tapY));
	}

	/// <summary>
	/// 開く閉じるボタン
	/// </summary>
	private void _cbOpenCloseButton( ButtonBase button, AsPoint pt)
	{
		// 表示位置
		// Open means the bar is at its stay position; anything else, including mid animation,
		// queues an open.
		bool bInEnd = m_inStayOut.m_bStay;
		// The choice is made when tapped, but the command runs only after anything already queued.
		if ( bInEnd == true)
		{
			_commandController.add( new CloseCommand());
		}
		else
		{
			_commandController.add(new OpenCommand());
		}
	}

	private void _addButtonAll()
	{
		// Registers the main buttons with the menu's button manager so they accept taps.
		_buttons.ForEach( e => m_buttonManager.addButton( e));
	}

	private void _removeButtonAll()
	{
		// Unregisters the main buttons. With an empty list, m_buttonManager is never touched, so
		// this is harmless before the menu exists.
		_buttons.ForEach( e => m_buttonManager.delButton( e, true));
	}

	// 強制で閉じた状態にする
	private void _forceClosed()
	{
		// Jumps the bar to its end position with no animation and leaves only the open toggle
		// registered.
		if ( m_inStayOut != null) m_inStayOut.moveEnd();
		_openButtons.ForEach( e => m_buttonManager.addButton( e));
		_closeButtons.ForEach( e => m_buttonManager.delButton( e, true));
	}

	/// <summary>
	/// モードを切り替え.
	/// </summary>
	/// <param name="parent">親MC</param>
	/// <param name="nextMenuType">切り替え先のモード</param>
	private void _switchModeMenu( DisplayObjectContainer parent, MenuTypes nextMenuType) {
		// Home selects the Home layout. Every other type, Blank included, selects Other.
		_nextMenuType = nextMenuType;

		// 必要なら切り替え.
		DispMode nextMode = (_nextMenuType == MenuTypes.Home) ? DispMode.Home : DispMode.Other;
		// Same mode: the existing menu is kept and only moved to a new parent.
		if ( _menuMode == nextMode) {
		
			// 親MCを調整.
			if ( parent != null && m_parent != parent) {
				m_parent = parent;
				if ( m_grandMenuMc != null) m_parent.addChild( m_grandMenuMc);
			}
			
			return;
		}
		// The mode is stored before _createMenu, which reads it to choose the movie and button
		// count.
		_menuMode = nextMode;

		// 表示の解放
		_releaseMenu();
		// The menu is released before the manager because _releaseMenu still needs the manager. On
		// the first call both lists are empty, so the null manager is never used.
		_releaseButtonManager();

		// ボタンマネージャの生成
		m_buttonManager = new ButtonManager();
		m_buttonManager.initialize(m_inputLevel);
		m_buttonManager.enable(true);
		m_buttonManager.SetCallback(
			(CEvent e) => false,
			(CEvent e) => m_buttonManager.isButton( InputManager.getInstance().getPoint().x, InputManager.getInstance().getPoint().y),
			(CEvent e) => m_buttonManager.isButton( InputManager.getInstance().getPoint().x, InputManager.getInstance().getPoint().y),
			false);
		// 外を操作したら閉じるボタンを追加
		if (nextMode == DispMode.Other){
			// Only the Other bar closes on a tap outside its buttons, and only while enabled and
			// fully open. Returning false leaves the event for other handlers.
			m_inputManager.addMouseCallback(this, m_buttonManager.m_inputLevel, null, null, null, (CEvent e) => {
				AsPoint pt = InputManager.getInstance().getPoint();
				if (m_buttonManager.isButton(pt.x, pt.y) == false) {
					if (_bEnable && m_inStayOut.m_bStay) {
						_commandController.add(new CloseCommand());
					}
				}
				return false;
			}, 0);
		}

		// The parent is only stored here. Wakeup commands attach the movie to it.
		m_parent = parent;
		
		// 新規生成
		_createMenu();

		// 有効化を更新
		_enable(false);
	}

	/// <summary>
	/// 生成.
	/// </summary>
	private void _createMenu() {
		// 表示モードによって表示MCを切り替
		m_grandMenuMc = ResourceManager.getInstance().createResource((_menuMode == DispMode.Home) ? "GrandMenuHomeMc" : "GrandMenuMc", UI_GrandMenuSwf);

		// m_bOffVisible starts true, which OpenCommand and CloseCommand check in control.
		m_inStayOut = new InStayOutClip( m_grandMenuMc, false);
		m_inStayOut.m_bOffVisible = true;
		DisplayObjectContainer topMc = m_grandMenuMc.getChildByName("grandMenuTopMc") as DisplayObjectContainer;
		
		// Fires if buttons from an earlier build were left in _buttons, since _releaseMenu empties
		// it.
		DebugUtil.assert(_buttons.Count < (int)MenuTypes.MenuTypeNum, "ボタンの生成が重複している");

		// パレードボタン生成
		MovieClip btnMc = (topMc.getChildByName("paradeBtn") as MovieClip);
		// Same badge update as _updateButtonAddOn, done here so the first frame is already
		// correct.
		btnMc.getChildByName ("newMc").visible = ProfileSystem.getInstance ().m_profileGrandMenu.m_bNewStory;

		// ボタンリストをモードに応じた数で確保
		_buttons = new List< ButtonBase >( new ButtonBase[ (_menuMode != DispMode.Home) ? 7 : 6]);

		_buttons[(int)MenuTypes.Parade]
			= new ButtonBase(
				btnMc,
				this._cbOpenParadeSubMenu);

		// スカウトボタン
		btnMc = (topMc.getChildByName("gachaScoutBtn") as MovieClip);
		btnMc.getChildByName("onceFreeIconMc").visible = ProfileSystem.getInstance().m_profileExpedition.m_bFree;

		// The coupon counter uses the "normal" label when coupons can be used, is shown only when
		// at least one coupon exists, and shows message 1425 filled with the count.
		MovieClip countMc = (MovieClip)btnMc.getChildByName("ticketCountMc");
		ZnUtils.StopLabel( countMc, ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "normal" : "disable");

		countMc.visible = ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0;
		TextControl.setText( countMc.getChildByTree( "textMc.textDt"), Printf.printf( MessageManager.getInstance().getMessage(1425), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon), false, true);

		MovieClip ssMc = (MovieClip)btnMc.getChildByName ("ssGetIconMc");
		if (ssMc != null) {
			// Shown only for campaign id 1. Some layouts lack this movie, hence the null check.
			ssMc.visible= (ProfileSystem.getInstance().m_profileExpedition.m_campaignId == 1 );
		}

		_buttons[(int)MenuTypes.Scout]
			= new ButtonBase(
				btnMc,
				this._cbMenuButton);
		
		// ショップボタン
		_buttons[(int)MenuTypes.Shop]
			= new ButtonBase(
				(topMc.getChildByName("shopBtn") as MovieClip),
				this._cbMenuButton);
		
		// 合成ボタン
		_buttons[(int)MenuTypes.Monster]
			= new ButtonBase(
				(topMc.getChildByName("monstersBtn") as MovieClip),
				this._cbOpenSubMenuButton);
		
		// 強化ボタン
		_buttons[(int)MenuTypes.Reinforce]
			= new ButtonBase(
				(topMc.getChildByName("reinforceBtn") as MovieClip),
				this._cbOpenSubMenuButton);
		
		// メニューボタン
		_buttons[(int)(MenuTypes.Other)]
			= new ButtonBase(
				(topMc.getChildByName("etcBtn") as MovieClip),
				this._cbMenuButton);

		// ホームボタンを生成
		if( _menuMode != DispMode.Home )
		{
			// Only the Other layout has a Home slot. The Home layout has six slots, so index 6 is
			// never written there.
			_buttons[(int) MenuTypes.Home ]
				= new ButtonBase(
					(topMc.getChildByName("homeBtn") as MovieClip),
					this._cbMenuButton);
		}

		
		// 開くボタン
		if( _menuMode != DispMode.Home )
		{
			// The toggle's callback is passed in the fifth constructor slot, unlike the close
			// toggle below. Both wrap the same seetInBtn movie.
			ButtonBase btn = new ButtonBase(
				(m_grandMenuMc.getChildByName("seetInBtn") as MovieClip),
				null,
				null,
				null,
				this._cbOpenCloseButton
			);
			btn.m_bDownSe = true;

			_openButtons.Add( btn);
			
			// Its empty callback and silenced sound leave the seat as a button that does nothing
			// when tapped.
			btn = new ButtonBase(
				(topMc.getChildByName("seatMc") as MovieClip),
				( _, __) => {});
			btn.m_bSe = false;

			_closeButtons.Add( btn);
		}
		
		
		// 閉じるボタン
		if( _menuMode != DispMode.Home )
		{
			// Second wrapper of seetInBtn. Only one of the two is registered at a time, depending
			// on whether the bar is open.
			_closeButtons.Add(
				new ButtonBase(
					(m_grandMenuMc.getChildByName("seetInBtn") as MovieClip),
					this._cbOpenCloseButton
				));
		}

		// Saved so control() notices the next change in the mail flag.
		_bNewMail = ProfileSystem.m_profileUser.m_bNewMail;

		// false: a mark already visible is not replayed while building.
		_updateMailMark(false);
		_updateButtonAddOn();
	}

	// 解放.
	private void _releaseMenu() {
		
		// 登録しているボタンを解除
		this._removeButtonAll();
		// Both toggle lists are unregistered and emptied, so the next build starts from empty
		// lists.
		this._openButtons.ForEach( e => m_buttonManager.delButton( e, true));
		this._openButtons.Clear();
		this._closeButtons.ForEach( e => m_buttonManager.delButton( e, true));
		this._closeButtons.Clear();
		this._buttons.ForEach( e => e.release());
		this._buttons.Clear();
		// The slide animation is released before the movie it controls is detached.
		if ( m_inStayOut != null)
		{
			m_inStayOut.release ();
			m_inStayOut = null;
		}

		m_grandMenuMc = ZnUtils.removeParent( m_grandMenuMc);
	}

	// ボタンマネージャの解放
	private void _releaseButtonManager()
	{
		// Drops the outside-tap callback added in _switchModeMenu, which is keyed by this.
		m_inputManager.delMouseCallback(this);
		// The shared singleton manager is never finalized here.
		if (m_buttonManager != null && m_buttonManager != ButtonManager.getInstance()) m_buttonManager.finalize();
		m_buttonManager = null;
	}

	// 表示状態判定
	private bool _isVisible()
	{
		// Visible means attached to a parent, not the movie's visible flag.
		return (m_grandMenuMc != null && m_grandMenuMc.parent != null);
	}

	private bool _isInStayOutEnd()
	{
		// A detached bar counts as at its end, which makes CloseCommand skip its animation.
		if ( !_isVisible()) return true;
		return m_inStayOut.m_bEnd;
	}

	/// <summary>
	/// 通常時のパレード祭りコール
	/// </summary>
	private void _cbFestival(){
		// Without an external callback, the festival opens the parade event list inside the menu's
		// own queue.
		if(_cbFestivalExec != null)
		{
			_cbFestivalExec();
		}
		else
		{
			_commandController.add(new ParadeEventCommand());
		}
	}

	// プロモーションイベントを解除する。
	private void _releaseEventParadeList()
	{
		// Safe to call repeatedly; the field is cleared after release.
		if ( _paradeEventList != null)
		{
			_paradeEventList.release();
			_paradeEventList = null;
		}
	}

	/// <summary>
	/// 速報差し替え更新.
	/// </summary>
	private void _updateMailMark(bool bForceIn=false) {

		// The Home layout has no mail mark, so nothing happens in Home mode.
		if ( _menuMode != DispMode.Home)
		{
			if ( m_grandMenuMc == null) return;
			DisplayObject mailMc = m_grandMenuMc.getChildByName("mailMc");

			if (mailMc != null) {

				// 新着速報あれば in.
				if ( ProfileSystem.m_profileUser.m_bNewMail) {

					// The "in" label plays only when the mark appears or is forced. Open and close
					// pass true, so it replays even when already shown.
					if ( mailMc.visible == false || bForceIn == true) {
						mailMc.visible = true;
						ZnUtils.playLabel( mailMc, "in");
					}

				// なければ非表示.
				} else {
					// No new mail hides the mark at once, with no animation.
					mailMc.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// ボタンに追加電熱したものの更新
	/// </summary>
	private void _updateButtonAddOn() {

		// Slots left null in _buttons are skipped.
		for (int menuIndex = 0; menuIndex < _buttons.Count; menuIndex++)
		{
			ButtonBase btn = _buttons [menuIndex];
			// ボタンが設定されていない場合はスキップ
			if (btn == null) continue;

			// The image currently in the holder is child 0, read before a new loader is added.
			MovieClip imageNullMc = btn.movie.getChildByName ("imageNull") as MovieClip;
			PngImageLoader myPng = imageNullMc.getChildAt (0) as PngImageLoader;

			// Images are shown only while the bar is at its stay position. The Home bar is always
			// there after HomeWakeupCommand.
			if (m_inStayOut.m_bStay) {

				// 追加PNGの表示
				bool bInitPng = false;		// 初期化を必要とするモノ
				imageNullMc.visible = true;
				ProfileGrandMenuItem item = ProfileSystem.getInstance ().m_profileGrandMenu.getMenuItem (menuIndex);
				// A new loader is made when the current image was not created here or its path
				// differs from the profile's URL.
				if (item != null) {
					// まだPNGを表示させていない、または表示している画像URLがプロファイルと異なる場合は初期化
					if (AScomp.indexOf (_aLoadPng, myPng) == -1 || item.m_imageURL != myPng.m_filePath) {
						PngImageLoader png = new PngImageLoader (item.m_imageURL, null);
						_aLoadPng.Add (png);
						imageNullMc.addChild (png);
						bInitPng = true;
					}
				} else {
					// A slot with no profile item loses any image it had.
					bInitPng = true;
				}
				
				// 初期化を必要とするモノ
				if (bInitPng == true) {
					// Only detaches the old loader. It stays in _aLoadPng until unloadPngGrandmenu
					// releases it.
					if(myPng != null && myPng.parent != null) myPng.parent.removeChild (myPng);
				}
			}
			// メニューが表示されていなければ、置いてあるPNGも見えないように
			else {
				// While the bar is closed or moving, the holder is hidden and its image kept.
				imageNullMc.visible = false;
			}
		}

		// 子MC(function-img)の部分表示
		DisplayObjectContainer topMc = m_grandMenuMc.getChildByName("grandMenuTopMc") as DisplayObjectContainer;
		

		// プロモーションボタンの部分表示
		topMc.getChildByTree("paradeBtn.newMc").visible = ProfileSystem.getInstance().m_profileGrandMenu.m_bNewStory;

		// 部分表示（スカウトボタン）
		MovieClip btnMc = (topMc.getChildByName("gachaScoutBtn") as MovieClip);
		// Called before m_bFree is read, so the free icon uses the value after that check.
		ProfileSystem.getInstance ().m_profileExpedition.checkNexyDay ();
		btnMc.getChildByName("onceFreeIconMc").visible = ProfileSystem.getInstance().m_profileExpedition.m_bFree;

		MovieClip countMc = (MovieClip)btnMc.getChildByName("ticketCountMc");
		ZnUtils.StopLabel( countMc, ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "normal" : "disable");
		countMc.visible = ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0;
		TextControl.setText( countMc.getChildByTree( "textMc.textDt"), Printf.printf( MessageManager.getInstance().getMessage(1425), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon), false, true);

		MovieClip ssMc = (MovieClip)btnMc.getChildByName ("ssGetIconMc");
		if (ssMc != null) {
			ssMc.visible= (ProfileSystem.getInstance().m_profileExpedition.m_campaignId == 1 );
		}
	}
}
