/*
 * Shows each newly earned title in turn in a caption clip, playing a jingle and moving on when the
 * player clicks. The owner calls control() every frame, but it only polls resource loading; after
 * that, animation-finish and mouse callbacks drive everything through _setPhase. The phases run
 * resource load, then init, then alternate page open and page close for each entry until the index
 * passes the end of the list, when m_end turns true. The constructor pushes ButtonManager state
 * and release() pops it, so release() has to be paired with construction to keep them balanced.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;


public class NewTitleGetMain
{
	private const int _PHASE_RESOURCE = 1;
	private const int _PHASE_INIT = 2;
	private const int _PHASE_PAGE_OPEN = 10;
	private const int _PHASE_PAGE_CLOSE = 11;
	private const int _PHASE_END = 99;
	
	DisplayObjectContainer _parent;
	
	int _phase;
	MovieClip _mc;
	List<NewTitle> _aNewTitle;
	int _dispNo;

	InStayOutClip _inStayOut;

	public NewTitleGetMain(DisplayObjectContainer parent, List<NewTitle> aNewTitle)
	{
		ButtonManager.getInstance().push();

		_parent = parent;
		_aNewTitle = aNewTitle;
		
		// An empty list jumps straight to the end phase without loading anything, but the push
		// above has already happened, so release() is still required.
		if(_aNewTitle.Count == 0){
			_phase = _PHASE_END;
			return;
		}
		
		_setPhase(_PHASE_RESOURCE);
	}

	public bool m_end {
		get {return _phase == _PHASE_END;}
	}
	public List<NewTitle> m_aNewTitle {get {return _aNewTitle;}}
	
	public void release()
	{
		if(_inStayOut!=null) _inStayOut.release();_inStayOut=null;
		
		if(_mc!=null && _mc.parent!=null) _mc.parent.removeChild(_mc);_mc=null;
		
		ButtonManager.getInstance().pop();
	}
	string m_swfPath {get {return "Caption/CaptionTitleAchieve.swf";}}
	
	void _setPhase(int phase)
	{
		// Requests for the current phase are ignored; paging still works because each page passes
		// through close before open runs again.
		if(_phase == phase) return;
		
		_phase = phase;
		switch(_phase){
			case _PHASE_RESOURCE:		_changeResource();				break;
			case _PHASE_INIT:			_changeInit();					break;
			case _PHASE_PAGE_OPEN:		_changePageOpen();				break;
			case _PHASE_PAGE_CLOSE:		_changePageClose();				break;
		}
	}
	
	public void control()
	{
		switch(_phase){
			case _PHASE_RESOURCE:		_controlResource();				break;
		}
	}
	
	void _changeResource()
	{
		ArrayList swfArray = new ArrayList();
		swfArray.Add(m_swfPath);
		ResourceManager.getInstance().loadArray(swfArray);
		
		AsSoundManager.getInstance().loadSeResource((int)Sound.SE.JINGLE_GET_ACHIEVEMENT);
	}
	
	void _controlResource()
	{
		// Moves to init once ResourceManager reports loaded; until then the phase stays here and
		// this check repeats on the next frame.
		if(ResourceManager.getInstance().isLoaded(""))_setPhase(_PHASE_INIT);
	}

	void _changeInit()
	{
		_mc = ResourceManager.getInstance().createResource("getTitleMc", m_swfPath);
		
		// Places the clip at the parent's local coordinates for the global origin, so it lines up
		// with that origin wherever the parent sits.
		Vector2 pos = _parent.globalToLocal(0,0);
		_mc.x = pos.x;
		_mc.y = pos.y;
		
		_parent.addChild(_mc);

		_inStayOut = new InStayOutClip(_mc, false);
		
		_dispNo = 0;
		_setPhase(_PHASE_PAGE_OPEN);
	}
	
	void _changePageOpen()
	{
		if(_dispNo >= _aNewTitle.Count){
			_setPhase(_PHASE_END);
			return;
		}
		
		NewTitle NT = _aNewTitle[_dispNo];
		TitleInfo TI = PlayerProfileManager.getInstance().getTitleInfoById(NT.m_id);
		
		TextControl.setText(_mc.getChildByTree("tilteNameMc.textMc.textDt"), TI.m_title);
		
		string comment = TI.m_comment;
		// Every "@" in the comment text becomes a line break.
		comment = AScomp.replace(comment, new RegexPack("@", "g"), "\n");

		TextControl.setText(_mc.getChildByTree("textMc.textDt"), comment);
		
		_inStayOut.startIn(_cbPageOpen, false);
		AsSoundManager.getInstance().playSe((int)Sound.SE.JINGLE_GET_ACHIEVEMENT);
	}
	
	void _cbPageOpen(InStayOutClip wnd)
	{
		// The click handler is registered only after the in-animation finishes, so clicks during
		// the animation have no effect.
		InputManager.getInstance().addMouseCallback(this, 0, null, _cbMouseClick, null, null, _PHASE_END);
	}
	
	bool _cbMouseClick(CEvent cevent)
	{
		AsSoundManager.getInstance().playSe((int)Sound.SE.ANNAI_DECIDE);
		_setPhase(_PHASE_PAGE_CLOSE);
		
		return false;
	}
	
	void _changePageClose()
	{
		// Removing the callback first stops further clicks from re-entering close while the
		// out-animation plays.
		InputManager.getInstance().delMouseCallback(this);
		_inStayOut.startOut(_cbPageClose, false);
	}

	void _cbPageClose(InStayOutClip wnd)
	{
		// Example with two titles: index 0 opens and closes, index 1 opens and closes, then index
		// 2 reaches the count and _changePageOpen ends the sequence.
		_dispNo++;
		_setPhase(_PHASE_PAGE_OPEN);
	}
}
