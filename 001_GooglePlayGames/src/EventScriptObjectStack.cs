/*
 * Operand stack of EventScriptObject values. push stores a clone, so later changes to the caller's
 * object do not reach the stack, while top returns the stored instance itself. pop and top on an
 * empty stack assert and return null.
 */
using System.Collections;

public class EventScriptObjectStack
{
	private ArrayList _stack;
	public EventScriptObjectStack()
	{
		_stack = new ArrayList();
	}
	public int m_size{
		get { return _stack.Count; }
	}
	public void release()
	{
		_stack = null;
	}
	// 正常化.
	public void clear()
	{
		_stack = new ArrayList();
	}
	public void push(EventScriptObject esObj)
	{
		_stack.Add(esObj.clone());
	}
	public EventScriptObject pop()
	{
		if (_stack.Count > 0)
		{
			return AScomp.pop(_stack) as EventScriptObject;
		}
		DebugUtil.assert(false, "EventScriptObjectStack.as:58");
		return null;
	}
	public EventScriptObject top()
	{
		if (_stack.Count > 0)
		{
			return _stack[_stack.Count-1] as EventScriptObject;
		}
		DebugUtil.assert(false, "EventScriptObjectStack.as:71");
		return null;
	}

}
