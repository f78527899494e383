/*
 * Builds small frame-stepped animation steps for a display list: counting numbers up in a text
 * field, waiting frames or labels, toggling visibility, playing a label, firing a callback, and
 * running an icon effect. Each step is an AnimetionTask made through a static generate method,
 * which also sets whether the step may run in parallel. The base class holds child tasks that are
 * started, controlled, force-ended and released together with their parent. A task counts as ended
 * only once it has started and every child has ended. Subclasses add their own work in start,
 * control and isEnd, calling the base version first.
 */
using UnityEngine;
using System.Collections;
using static ZnCallback;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

public class AnimetionTask
{

	/// <summary>
	/// Display clip that the subclass acts on; the text, wait, callback and icon tasks pass null
	/// here, so only the clip-based tasks read it.
	/// </summary>
	protected MovieClip		_targetMc		= null;

	protected bool			_bStarted		= false;
	protected bool			_bParallel		= false;
	/// <summary>
	/// Child tasks that share the parent's lifecycle; each loop casts entries back to
	/// AnimetionTask, so only tasks may be added.
	/// </summary>
	protected ArrayList		_aChild			= new ArrayList();

	public AnimetionTask( MovieClip targetMc )
	{
		_targetMc = targetMc;
	}

	public static AnimetionTask generateFineAnim(MonsterSyntheIcon targetIcon, bool bParallel = false)
	{
		AnimetionTask task = new TaskFineAnim(targetIcon);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generatePlayLabel(MovieClip target, string label, bool bParallel)
	{
		AnimetionTask task = new TaskPlayLabel(target, label);
		task.m_bParallel = bParallel;
		return task;
	}
	public static AnimetionTask generateLabelWait(MovieClip target, string label, bool bParallel)
	{
		AnimetionTask task = new TaskLabelWait(target, label);
		task.m_bParallel = bParallel;
		return task;
	}

	public static AnimetionTask generateChangeVisible(MovieClip target, bool bVisible, bool bParallel)
	{
		AnimetionTask task = new TaskChangeVisible(target, bVisible);
		task.m_bParallel = bParallel;
		return task;
	}

	public static AnimetionTask generateDispatchEvent(DefaultCallback callback, bool bParallel)
	{
		AnimetionTask task = new TaskDispatchEvent(callback);
		task.m_bParallel = bParallel;
		return task;
	}
	
	public static AnimetionTask generateChangeFilterColorAnim(MovieClip targetMc, int filterIndex, int toColor, bool bParallel)
	{
		AnimetionTask task = new TaskChangeFilterColor(targetMc, filterIndex, toColor);
		task.m_bParallel = bParallel;
		return task;
	}

	/// <summary>
	/// A zero-frame wait ends on the same manager call that starts it, so it only marks a step in a
	/// sequence.
	/// </summary>
	public static AnimetionTask generateBlankAnim( bool bParallel = false )
	{
		AnimetionTask task = new TaskFrameWait(0);
		task.m_bParallel = bParallel;
		return task;
	}

	public static AnimetionTask generateFrameWait( int frame, bool bParallel)
	{
		AnimetionTask task = new TaskFrameWait(frame);
		task.m_bParallel = bParallel;
		return task;
	}
	
	public static AnimetionTask generateIntTextAnim(TextField fextField, string format, int begin, int end, int frame, bool playSe = false, bool bParallel = false)
	{
		AnimetionTask task = new TaskIntTextAnim(fextField, format, begin, end, frame, playSe);
		task.m_bParallel = bParallel;
		return task;
	}

	public static AnimetionTask generateFloatTextAnim(TextField fextField, string format, float begin, float end, int frame, bool playSe, bool bParallel) {
		AnimetionTask task = new TaskFloatTextAnim(fextField, format, begin, end, frame, playSe);
		task.m_bParallel = bParallel;
		return task;
	}


	/// <summary>
	/// Releases children depth-first and replaces the list rather than clearing it, then drops the
	/// clip reference.
	/// </summary>
	public virtual void release()
	{
		foreach(AnimetionTask child in _aChild)
		{
			child.release();
		}
		_aChild = new ArrayList();
		_targetMc = null;
	}

	public virtual void start()
	{
		_bStarted = true;
		foreach(AnimetionTask child in _aChild)
		{
			child.start();
		}
	}

	public virtual void control()
	{
		foreach(AnimetionTask child in _aChild)
		{
			child.control();
		}
	}

	public virtual bool isStarted()
	{
		return _bStarted;
	}

	/// <summary>
	/// With no children this is just _bStarted, so a task without its own end condition finishes as
	/// soon as it has been started.
	/// </summary>
	public virtual bool isEnd()
	{
		foreach(AnimetionTask child in _aChild)
		{
			if( !child.isEnd() )
			{
				return false;
			}
		}
		return _bStarted;
	}

	public virtual void addChild(AnimetionTask task)
	{
		_aChild.Add(task);
	}
	
	public virtual void forceEnd()
	{
		foreach(AnimetionTask child in _aChild)
		{
			child.forceEnd();
		}
	}

	/// <summary>
	/// Read by AnimetionTaskManager: a parallel task starts as soon as it is in the list, while a
	/// non-parallel one starts only once it reaches the front.
	/// </summary>
	public bool m_bParallel
	{
		get { return _bParallel; }
		set { _bParallel = value; }
	}
}

class TaskIntTextAnim : AnimetionTask
{
	TextField _fextField		= null;
	string _format			= "";
	int _frame				= 0;
	int _nowFrame			= 0;
	int _begin				= 0;
	int _end				= 0;
	bool _playSe			= false;

	float _prevValue		= 0;

	public TaskIntTextAnim(TextField fextField, string format, int begin, int end, int frame, bool playSe)
		: base(null)
	{	
		_fextField	= fextField;
		_format		= format;
		_frame		= frame;
		_begin		= begin;
		_end		= end;
		_playSe		= playSe;
	}

	public override void release()
	{
		foreach(AnimetionTask child in _aChild)
		{
			child.release();
		}
		_aChild = new ArrayList();
		_targetMc = null;
	}
	
	public override void start()
	{
		base.start();
		_nowFrame = 0;
		// Shows the start value before the first control call, with comma grouping from
		// ZnUtils.numberPlusStringComma.
		TextControl.setText(_fextField, Printf.printf( _format, (ZnUtils.numberPlusStringComma( _begin )) ));
	}

	public override void control()
	{
		base.control();
		// Linear step from _begin toward _end by _nowFrame/_frame; with begin 0, end 100 and frame
		// 4, five control calls show 0, 25, 50, 75, 100.
		int value = _begin + AScomp.toInt((_end - _begin)*(AScomp.toFloat(_nowFrame)/AScomp.toFloat(_frame)));
		// With zero frames the ratio has no use, so the value goes straight to _end.
		if(_frame == 0)
		{
			value = _end;
		}
		// The sound plays only on calls where the shown value changes, and never when begin and
		// end are equal.
		if(_playSe && _prevValue != value && _begin != _end)
		{
			AsSoundManager.getInstance().playSe(32, 1.0f, 1, 0);
		}
		_prevValue = value;
		TextControl.setText(_fextField, Printf.printf( _format, (ZnUtils.numberPlusStringComma( value )) ));
		_nowFrame += 1;
	}

	public override bool isEnd() 
	{
		bool bEnd = base.isEnd();
		if(!bEnd)
		{
			return false;
		}
		// Needs _frame+1 control calls, so the final _end value has been drawn before the task
		// reports done.
		return _bStarted && _frame < _nowFrame;
	}

	public override void forceEnd()
	{
		base.forceEnd();
		TextControl.setText(_fextField, Printf.printf(_format, ZnUtils.numberPlusStringComma( _end )));
		// Setting _nowFrame one past _frame makes isEnd report done as soon as the children have
		// ended too.
		_nowFrame = _frame+1;
	}
}

/// <summary>
/// Uses the same counting scheme as TaskIntTextAnim but with floats: the value comes from
/// Interpolate.GetF and is printed without comma grouping, and start draws nothing until the first
/// control call.
/// </summary>
class TaskFloatTextAnim : AnimetionTask
{
	TextField _fextField		= null;
	string _format			= "";
	int _frame				= 0;
	int _nowFrame			= 0;
	float _begin			= 0;
	float _end				= 0;
	bool _playSe			= false;
	float _prevValue		= 0;

	public TaskFloatTextAnim(TextField fextField, string format, float begin, float end, int frame, bool playSe)
		: base(null)
	{	
		_fextField	= fextField;
		_format		= format;
		_frame		= frame;
		_begin		= begin;
		_end		= end;
		_playSe		= playSe;
	}

	public override void release()
	{
		foreach(AnimetionTask child in _aChild)
		{
			child.release();
		}
		_aChild = new ArrayList();
		_targetMc = null;
		_fextField = null;
	}

	public override void start()
	{
		base.start();
		_nowFrame = 0;
	}

	public override void control()
	{
		base.control();
		float value = Interpolate.GetF(0, _frame,	_begin, _end,	0, _nowFrame);
		if(_frame == 0)
		{
			value = _end;
		}
		if(_playSe && _prevValue != value && _begin != _end)
		{
			AsSoundManager.getInstance().playSe(32, 1.0f, 1, 0);
		}
		_prevValue = value;
		TextControl.setText( _fextField, Printf.printf( _format, value ) );
		_nowFrame += 1;
	}

	public override bool isEnd() 
	{
		bool bEnd = base.isEnd();
		if(!bEnd)
		{
			return false;
		}
		return _bStarted && _frame < _nowFrame;
	}

	public override void forceEnd()
	{
		base.forceEnd();
		TextControl.setText( _fextField, Printf.printf( _format, _end ) );
		_nowFrame = _frame+1;
	}
}


class TaskFrameWait : AnimetionTask
{
	int _frame		= 0;
	
	public TaskFrameWait(int frame)
		: base(null)
	{
		_frame = frame;
	}
	
	public override void control() 
	{
		base.control();
		// Counts down only to zero, so later control calls leave it at 0 and isEnd stays true.
		if( 0 < _frame )
		{
			_frame--;
		}
	}
	public override bool isEnd() 
	{
		if(!base.isEnd())
		{
			return false;
		}
		return (_frame <= 0);
	}
}

class TaskChangeFilterColor : AnimetionTask
{
	public TaskChangeFilterColor(MovieClip targetMc, int filterIndex, int toColor)
		: base(targetMc)
	{
	}

	public override void start() 
	{
		base.start();
	}
}

class TaskDispatchEvent : AnimetionTask
{
	DefaultCallback _callback = null;
	
	public TaskDispatchEvent( DefaultCallback callback ) : base ( null )
	{
		_callback = callback;
	}
	
	public override void release()
	{
		base.release();
		_callback = null;
	}
	
	/// <summary>
	/// The callback runs once, inside start; with no children the task ends right after, making it
	/// an instant step in a sequence.
	/// </summary>
	public override void start() 
	{
		base.start();
		if(_callback != null)
		{
			_callback();
		}
	}
	
	public override void forceEnd()
	{
		base.forceEnd();
	}
}

class TaskChangeVisible : AnimetionTask
{
	bool _bVisible = false;
	
	public TaskChangeVisible( MovieClip target, bool bVisible )
		: base( target )
	{
		_bVisible = bVisible;
	}
	
	public override void start() 
	{
		base.start();
		// Visibility is set at start and again in forceEnd, so the clip ends in the requested
		// state even when the sequence is skipped.
		_targetMc.visible = _bVisible;
	}
	
	public override void forceEnd()
	{
		base.forceEnd();
		_targetMc.visible = _bVisible;
	}
}

class TaskPlayLabel : AnimetionTask
{
	string _label = "";
	
	public TaskPlayLabel( MovieClip target, string label )
		: base( target )
	{
		_label = label;
	}
	
	/// <summary>
	/// Only starts the label; isEnd is not overridden, so the task finishes at once, and a
	/// TaskLabelWait is needed to wait for the clip to reach a label.
	/// </summary>
	public override void start() 
	{
		base.start();
		ZnUtils.playLabel( _targetMc, _label );
	}
	
	public override void forceEnd()
	{
		base.forceEnd();
		ZnUtils.playLabel( _targetMc, _label );
	}
}

class TaskLabelWait : AnimetionTask
{
	string	_label = "";
	
	public TaskLabelWait( MovieClip target, string label )
		: base( target )
	{
		_label = label;
	}
	
	public override bool isEnd() 
	{
		if(!base.isEnd())
		{
			return false;
		}
		// Ends once the target clip's current label matches; this task never advances the clip, so
		// the clip must already be playing.
		return _targetMc.currentLabel == _label;
	}
}

class TaskFineAnim : AnimetionTask
{
	MonsterSyntheIcon	_targetIcon = null;
	
	MovieClip			_animeMc	= null;
	
	public TaskFineAnim( MonsterSyntheIcon targetIcon )
		: base( null )
	{
		_targetIcon = targetIcon;
	}
	
	public override void release()
	{
		base.release();
		_targetIcon = null;
		_animeMc = null;
	}
	
	public override void start() 
	{
		base.start();
		// The effect clip is created only at start, from the first name in
		// MonsterSynthesizeProcess.getRegistFileNameArray; it is handed to the icon and played
		// from label "in".
		_animeMc = ResourceManager.getInstance().createResource("monsAnimMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string );
		_targetIcon.setAnime( _animeMc );
		ZnUtils.playLabel( _animeMc, "in" );
	}
	
	public override void forceEnd()
	{
		base.forceEnd();
		if(_animeMc != null)
		{
			// Moves the effect clip to its "end" label, which is the label isEnd checks for.
			ZnUtils.StopLabel( _animeMc, "end" );
		}
	}
	
	public override bool isEnd() 
	{
		// base.isEnd is false before start, so the _animeMc check below does not run before start
		// has created the clip.
		if(!base.isEnd())
		{
			return false;
		}
		return _animeMc.currentLabel == "end";
	}
}
