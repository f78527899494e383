// Stand-in for the uniSWF runtime (pumpkin.events): Flash-style events and their dispatch.
using System;
using System.Collections.Generic;

namespace pumpkin.events
{
	public class CEvent
	{
		public const string ENTER_FRAME = "enterFrame";
		public const string ADDED = "added";
		public const string REMOVED = "removed";
		public const string ADDED_TO_STAGE = "addedToStage";
		public const string REMOVED_FROM_STAGE = "removedFromStage";
		public const string COMPLETE = "complete";
		public const string CHANGED = "change";

		public string type;
		public bool bubbles;
		public object target;
		public object currentTarget;

		public CEvent(string type, bool bubbles = false, bool cancelable = false)
		{
			this.type = type;
			this.bubbles = bubbles;
		}

		// A copy of another event's type and bubbling, for wrapping it in a subclass.
		public CEvent(CEvent other)
		{
			type = other.type;
			bubbles = other.bubbles;
			target = other.target;
		}
	}

	public class MouseEvent : CEvent
	{
		public const string CLICK = "click";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_MOVE = "mouseMove";
		public const string PINCH = "pinch";

		public float stageX;
		public float stageY;
		public float localX;
		public float localY;
		public float pinch;

		public MouseEvent(string type, bool bubbles = true, bool cancelable = false)
			: base(type, bubbles, cancelable)
		{
		}
	}

	public class IOErrorEvent : CEvent
	{
		public const string IO_ERROR = "ioError";
		public string text;
		public string error;

		public IOErrorEvent(string type, bool bubbles = false, bool cancelable = false)
			: base(type, bubbles, cancelable)
		{
		}
	}

	public class EventDispatcher
	{
		public delegate void EventCallback(CEvent e);

		// listeners per type; capture listeners kept apart from bubbling ones
		private Dictionary<string, List<EventCallback>> _listeners;
		private Dictionary<string, List<EventCallback>> _captureListeners;

		public virtual bool addEventListener(string type, EventCallback listener, bool useCapture = false)
		{
			if (listener == null) return false;
			var table = _table(useCapture, true);
			List<EventCallback> list;
			if (!table.TryGetValue(type, out list))
			{
				list = new List<EventCallback>();
				table[type] = list;
			}
			if (list.Contains(listener)) return false;
			list.Add(listener);
			return true;
		}

		public virtual bool removeEventListener(string type, EventCallback listener, bool useCapture = false)
		{
			var table = _table(useCapture, false);
			List<EventCallback> list;
			if (table == null || !table.TryGetValue(type, out list)) return false;
			return list.Remove(listener);
		}

		public bool hasEventListener(string type)
		{
			List<EventCallback> list;
			if (_listeners != null && _listeners.TryGetValue(type, out list) && list.Count > 0) return true;
			if (_captureListeners != null && _captureListeners.TryGetValue(type, out list) && list.Count > 0) return true;
			return false;
		}

		public virtual bool dispatchEvent(CEvent e)
		{
			if (e.target == null) e.target = this;
			_invoke(e, false);
			return true;
		}

		internal void _invoke(CEvent e, bool capture)
		{
			var table = capture ? _captureListeners : _listeners;
			List<EventCallback> list;
			if (table == null || !table.TryGetValue(e.type, out list) || list.Count == 0) return;
			e.currentTarget = this;
			foreach (var cb in list.ToArray())
			{
				cb(e);
			}
		}

		private Dictionary<string, List<EventCallback>> _table(bool capture, bool create)
		{
			if (capture)
			{
				if (_captureListeners == null && create) _captureListeners = new Dictionary<string, List<EventCallback>>();
				return _captureListeners;
			}
			if (_listeners == null && create) _listeners = new Dictionary<string, List<EventCallback>>();
			return _listeners;
		}
	}
}
