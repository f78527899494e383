// Stand-in for the uniSWF runtime: its Unity behaviours (global namespace) that own a stage and drive it each frame.
using System;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

// Owns a stage. Each Update runs as many ticks as 1/fps intervals have passed (times
// accelerateFrame); a tick moves each timeline on the stage one frame and calls that object's
// ENTER_FRAME listeners, object by object from the stage down.
public class MovieClipBehaviour : MonoBehaviour
{
	protected Stage _stage = new Stage();
	protected float _fps = 30f;
	protected float _timeAcc;

	public int gotoAndStopFrame = -1;
	public bool flipY;
	public bool loop = true;
	public Vector2 drawScale = new Vector2(1, 1);
	public bool useSmoothTime;
	// Ticks run per frame interval: 2 plays everything at double speed.
	public int accelerateFrame = 1;
	// Frames that the stage's last tick ran late by, which the client adds to the one frame that a
	// tick advances (ASutil.GetProgressFrame): 0, since every frame interval gets its own tick here.
	public int lateFrame;

	public Stage stage
	{
		get { return _stage; }
		set { _stage = value; }
	}

	public float fps { get { return _fps; } }

	public void setFps(float fps)
	{
		_fps = fps > 0 ? fps : 30f;
	}

	protected virtual void Update()
	{
		_timeAcc += useSmoothTime ? Time.smoothDeltaTime : Time.deltaTime;
		float interval = 1f / _fps;
		int frames = 0;
		// A small tolerance keeps a frame time equal to the interval from rounding down.
		while (_timeAcc + interval * 1e-3f >= interval && frames < 5)
		{
			_timeAcc -= interval;
			frames++;
		}
		if (frames == 5) _timeAcc = 0;
		if (_timeAcc < 0) _timeAcc = 0;
		for (int f = 0; f < frames; f++)
		{
			for (int i = 0; i < Math.Max(1, accelerateFrame); i++) tick();
		}
	}

	// One tick of the stage.
	public void tick()
	{
		if (_stage == null) return;
		_stage.stageWidth = Screen.width / (drawScale.x != 0 ? drawScale.x : 1);
		_stage.stageHeight = Screen.height / (drawScale.y != 0 ? drawScale.y : 1);
		_stage.tick();
	}

	// A screen point (Unity's, y up) in stage coordinates.
	public Vector2 screenToStage(Vector3 screen)
	{
		float y = flipY ? Screen.height - screen.y : screen.y;
		return new Vector2(screen.x / (drawScale.x != 0 ? drawScale.x : 1), y / (drawScale.y != 0 ? drawScale.y : 1));
	}
}

// A MovieClipBehaviour that also turns the mouse into MouseEvents: MOUSE_DOWN, MOUSE_MOVE and
// MOUSE_UP go to the topmost object under the pointer and bubble up to the stage; a release
// over the object pressed (or one inside it) also sends CLICK to that object.
public class InteractiveMovieClipBehaviour : MovieClipBehaviour
{
	protected DisplayObject _downTarget;
	protected Vector2 _lastPos = new Vector2(float.NaN, float.NaN);

	public bool mouseEnabled = true;
	// The camera whose view the mouse position is read in (null: the screen).
	public Camera mouseInputCamera;
	public bool useAccurateTiming;
	public bool renderOnAwake = true;

	protected override void Update()
	{
		if (mouseEnabled && _stage != null) _handleMouse();
		base.Update();
	}

	protected void _handleMouse()
	{
		Vector2 p = screenToStage(Input.mousePosition);
		bool moved = p.x != _lastPos.x || p.y != _lastPos.y;
		_lastPos = p;
		if (Input.GetMouseButtonDown(0))
		{
			_downTarget = _send(MouseEvent.MOUSE_DOWN, p);
		}
		else if (moved && Input.GetMouseButton(0))
		{
			_send(MouseEvent.MOUSE_MOVE, p);
		}
		if (Input.GetMouseButtonUp(0))
		{
			DisplayObject up = _send(MouseEvent.MOUSE_UP, p);
			var downC = _downTarget as DisplayObjectContainer;
			if (_downTarget != null && (up == _downTarget || (downC != null && downC.contains(up))))
			{
				_sendTo(MouseEvent.CLICK, _downTarget, p);
			}
			_downTarget = null;
		}
	}

	protected DisplayObject _send(string type, Vector2 p)
	{
		DisplayObject target = _stage.getObjectUnderPoint(p.x, p.y);
		_sendTo(type, target, p);
		return target;
	}

	protected void _sendTo(string type, DisplayObject target, Vector2 p)
	{
		var e = new MouseEvent(type, true);
		e.stageX = p.x;
		e.stageY = p.y;
		Vector2 local = target.globalToLocal(p);
		e.localX = local.x;
		e.localY = local.y;
		target.dispatchEvent(e);
	}
}

// Draws a stage over a camera's view; it drives its stage as MovieClipBehaviour does.
public class MovieClipOverlayCameraBehaviour : MovieClipBehaviour
{
}
