/*
 * A mail icon button that animates in and out as it is enabled and reports clicks to its owner,
 * who then calls start to run the mailbox menu, calls control every frame to drive it, and polls
 * isEnd. _bEnable records whether the button is registered with ButtonManager, and release
 * unregisters it only in that case. When the menu reports done it is released and the party
 * monsters' resources are loaded again.
 */
using pumpkin.display;
using pumpkin.events;

// メールボックス
public class AreaMailbox
{
const float _MAIN_WINDOW_X = 140.0f;
const float _MAIN_WINDOW_Y = 526.0f;
const float _INFO_WINDOW_X = 362.0f;
const float _INFO_WINDOW_Y = 275.0f;

private MovieClip _buttonMc;
private ButtonWithPriority _button;
private MailboxMenu _mailboxMenu;
private ZnCallback.DefaultCallback _cbNotify;
private bool _bEnable;
private DisplayObjectContainer _parent;
private bool _bExec;

// ------------------------------------------------
// コンストラクタ
// ------------------------------------------------
public AreaMailbox(ZnCallback.DefaultCallback cbNotify, DisplayObjectContainer parent, string resFile)
{
_buttonMc = ResourceManager.getInstance().createResource("mailIconMc", resFile);
_buttonMc.x = _MAIN_WINDOW_X;
_buttonMc.y = _MAIN_WINDOW_Y;

_button = new ButtonWithPriority(_buttonMc.getChildByName("mailBtnMc"), 0, new ZnCallback.ButtonCallback(_cbClick), null, null, null);
_cbNotify = cbNotify;
_parent = parent;
_bExec = false;
}

// ------------------------------------------------
// デストラクタ
// ------------------------------------------------
public void release()
{
if (_bEnable)
{
ButtonManager.getInstance().delButton(_button, true);
}
_button = null;

if (_buttonMc != null && _buttonMc.parent != null)
{
_buttonMc.parent.removeChild(_buttonMc);
}

_cbNotify = null;
_parent = null;
}

// ------------------------------------------------
// 有効／無効
// ------------------------------------------------
public void enable(bool bEnable)
{
// System switch 5 forces the button off whatever the caller asks.
if (ProfileSystem.getInstance().isSystemSwitch(5))
{
bEnable = false;
}

DisplayObject obj = _buttonMc.getChildByTree("mailBtnMc.newMc");
// The new-mail marker is refreshed on every call, even when the enabled state does not change.
obj.visible = ProfileSystem.m_profileUser.m_bNewMail;

if (_bEnable != bEnable)
{
if (bEnable)
{
ButtonManager.getInstance().addButton(_button, 0, false);
ZnUtils.playLabel(_buttonMc, "in");
// The clip is added on enable, but on disable it is removed only later, in control, once the "out"
// animation reaches "end".
_parent.addChild(_buttonMc);
_button.reset();
}
else
{
ZnUtils.playLabel(_buttonMc, "out");
ButtonManager.getInstance().delButton(_button, true);
}
_bEnable = bEnable;
}
}

// ------------------------------------------------
// 開始
// ------------------------------------------------
public void start(EventDispatcher.EventCallback cbGoldChange = null)
{
_mailboxMenu = new MailboxMenu(_parent);
if (cbGoldChange != null)
{
// Gold change events raised by the menu are forwarded to the caller's handler.
_mailboxMenu.addEventListener("APPEVENT_CHANGE_GOLD", cbGoldChange);
}
_mailboxMenu.run();
_bExec = true;
}

// ------------------------------------------------
// 操作
// ------------------------------------------------
public void control()
{
if (_mailboxMenu != null)
{
_mailboxMenu.control();

if (_mailboxMenu.isDone())
{
_mailboxMenu.release();
_mailboxMenu = null;
_bExec = false;

ResourceManager.getInstance().loadArray(MonsterCommon.getMonsterSwfPathAry(ProfileSystem.m_profileUser.m_aPartyMonster, true));
}
}

// This removes the clip after the fade-out finishes, so disabling does not cut the animation
// short.
if (!_bEnable && _buttonMc.parent != null && AScomp.currentFrameLabel(_buttonMc) == "end")
{
_buttonMc.parent.removeChild(_buttonMc);
}
}

// ------------------------------------------------
// ボタンクリック
// ------------------------------------------------
void _cbClick(ButtonBase button, AsPoint pt)
{
// Clicks that arrive while the button is disabled, such as during the fade-out, are ignored.
if (_bEnable)
{
_cbNotify();
}
}

// ------------------------------------------------
// 終了判定
// ------------------------------------------------
public bool isEnd()
{
// This is true before start is called and again after the menu has finished.
return !_bExec;
}
}
