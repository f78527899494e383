/*
 * Builds the festival event button from a library clip and keeps its stamina counter,
 * recovery-time clips, banner and team icon in step. The constructor puts one mask over both the
 * banner and the list parts, then hands the digit and text clips to FestivalCostCounter and the
 * base clip to FestivalBanner. control drives the counter and hides the time display while stamina
 * is at maximum. It also copies the banner's team-event flag onto the icon and advances the banner
 * only while the grand menu runs no submenu.
 */
using pumpkin.display;

/// <summary>
/// ボタン
/// </summary>
public class FestivalButton : ButtonBase
{
	// 定数
	public const string m_swfPath = "UserInterface/UI_Function.swf";		// ファイル名

	private FestivalCostCounter _counter;
	private DisplayObject _mcTime;
	private DisplayObject _mcTimeBg;
	private FestivalBanner _banner;
	private bool _bHasTeamEvent;

	/// <summary>
	/// 構築
	/// </summary>
	public FestivalButton(DisplayObjectContainer parent, ZnCallback.ButtonCallback cbClickFunc)
	{
		MovieClip mc = ResourceManager.getInstance().createResource("EventBtnMc", m_swfPath);
		parent.addChild(mc);
		construct(mc, cbClickFunc, null, null, null);
		DisplayObject maskMc = _movie.getChildByTree("baseMc.maskMc");
		_movie.getChildByTree("baseMc.bannerMc").setMask(maskMc);
		_movie.getChildByTree("baseMc.listPartsNull").setMask(maskMc);

		// The counter gets null for its own time clips, so it skips that show/hide step; this
		// class shows and hides timeMc and timeBgMc itself in control.
		_counter = new FestivalCostCounter(_movie.getChildByName("numNawMc"), _movie.getChildByName("numMaxMc"),
			_movie.getChildByName("numNaw3dMc"), _movie.getChildByName("numMax3dMc"), _movie.getChildByTree("timeMc.textDt"), null, null);
		_mcTime = _movie.getChildByName("timeMc");
		_mcTimeBg = _movie.getChildByName("timeBgMc");

		// 祭セッションアイコン
		MovieClip mcSessionIcon = movie.getChildByTree("sessionIconMc") as MovieClip;
		_movie.addChild(mcSessionIcon);

		_banner = new FestivalBanner(_movie.getChildByTree("baseMc") as MovieClip, mcSessionIcon);
		_bHasTeamEvent = _banner.m_bHasTeamEvent;
		_movie.getChildByName("teamIconMc").visible = _bHasTeamEvent;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		_mcTime = null;
		_mcTimeBg = null;
		if (_banner != null)
		{
			_banner.release();
		}
		_banner = null;
		if (_movie != null && _movie.parent != null)
		{
			_movie.parent.removeChild(_movie);
		}
		_movie = null;
		_counter.release();
		base.release();
	}

	/// <summary>
	/// ウインドウ遷移が出来る状態かどうかを制御
	/// </summary>
	public void control()
	{
		_counter.control();

		// バナー用処理
		if (_counter.m_bStaminaMax)
		{
			if (_mcTime.visible)
			{
				_mcTime.visible = false;
			}
			if (_mcTimeBg.visible)
			{
				_mcTimeBg.visible = false;
			}
		}
		else
		{
			if (!_mcTime.visible)
			{
				_mcTime.visible = true;
			}
			if (!_mcTimeBg.visible)
			{
				_mcTimeBg.visible = true;
			}
		}

		// The icon is rewritten only when the banner's flag changes, not on every call.
		if (_bHasTeamEvent != _banner.m_bHasTeamEvent)
		{
			_bHasTeamEvent = _banner.m_bHasTeamEvent;
			_movie.getChildByName("teamIconMc").visible = _bHasTeamEvent;
		}

		if( !ProcessMain.getInstance().m_grandmenu.isExecuteSubmenu() )
		{
			_banner.control();
		}
	}

	/// <summary>
	/// 一時的に表示できる状態に
	/// </summary>
	public override void visible(bool bVisible)
	{
		// While hidden, the counter stops redrawing the recovery time, and it redraws it on the
		// first control call after being shown again.
		_counter.m_bVisible = bVisible;
		base.visible(bVisible);
	}

	/// <summary>
	/// 操作を許可
	/// </summary>
	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
	}
}
