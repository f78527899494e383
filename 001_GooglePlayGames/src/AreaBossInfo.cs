/*
 * Shows a boss information board. The constructor loads the board clip and fills in a monster icon
 * and a name line. startIn plays the "in" label, attaches the icon and pushes a button layer
 * holding a return button. startOut plays "out", pops that layer and detaches the icon once the
 * "end" label is reached, so startIn must run first. control and draw pass straight through to the
 * icon.
 */
using System;
using System.Collections;

using pumpkin.geom;
using pumpkin.display;
using pumpkin.text;


/*------------------------------------------------------------
 *	エリアボス情報表示クラス
 */
public class AreaBossInfo
{
	private MovieClip					_mc;
	private MCMonsterIcon 				_bossMons;

	public AreaBossInfo(ProfileRouteBossInfo bossInfo, ArrayList aRegistFileName)
	{
		initialize(bossInfo, aRegistFileName);
	}

	public void release()
	{
	}
	public void startIn(ZnCallback.DefaultCallback cbExitFunc)
	{
		ZnUtils.playLabel(_mc, "in");

		var parentMc = _mc.getChildByTree<DisplayObjectContainer>("baseMc.Infoboard.monsNull");
		parentMc.addChild(_bossMons);
		ButtonManager.getInstance().push();
		// The button only calls cbExitFunc, so running startOut is left to whoever supplies that
		// callback.
		ButtonManager.getInstance().addButton(
			new ButtonWithPriority(_mc.getChildByTree<MovieClip>("baseMc.buttonMc.retBtn"), -5, 
			(ButtonBase btn, AsPoint pt)=>
			{
				cbExitFunc();
			})
		);
	}
	public void startOut()
	{
		ZnUtils.playLabel(_mc, "out");

		ButtonManager.getInstance().pop();
		new LabelWatcher(_mc, "end", true, 
			(LabelWatcher lw)=>
			{
				lw.release();
				_bossMons.parent.removeChild(_bossMons);
			}
		);
	}

	public void control()
	{
		if (_bossMons != null)
		{
			_bossMons.control(false);
		}
	}
	public void draw()
	{
		if (_bossMons != null)
		{
			_bossMons.draw();
		}
	}

	private void initialize(ProfileRouteBossInfo bossInfo, ArrayList aRegistFileName)
	{
		// Only the first entry of aRegistFileName is used, and an empty list makes the ArrayList
		// indexer throw.
		_mc = ResourceManager.getInstance().createResource("BossInfoMc", (String)aRegistFileName[0]);

		boardSet(bossInfo);
	}

	private void boardSet(ProfileRouteBossInfo bossinfo)
	{
		ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(bossinfo.m_speciesId);
		// The name line is the species name, then the message 510 text, then the level: level 30
		// ends in "30". When m_bShadow is set, the whole line is replaced.
		String typeString = MessageManager.getInstance().getMessage(510) + bossinfo.m_level.ToString();
		String bossString = speciesData.m_name + typeString;
		_bossMons = new MCMonsterIcon(bossinfo.m_speciesId);
		_bossMons.m_bIcon = true;
		_bossMons.m_bFlipX = true;
		_bossMons.m_iconSize = _bossMons.m_iconSize * 2.5f;
		_bossMons.setMotion("stay");
		if (bossinfo.m_bShadow)
		{
			bossString = "？？？";
		}

		// Back
		TextControl.setIdText(_mc.getChildByTree<TextField>("baseMc.buttonMc.retBtn.textMc.textDt"), 3, false, true);

		// 名前
		TextControl.setText(_mc.getChildByTree<TextField>("baseMc.Infoboard.bossName.textDt"), bossString, false, true);
	}

	public MovieClip m_mc				{ get { return _mc; } }
	public  MovieClip m_bossMons	  	{ get { return _bossMons; } }
}
