// Stand-in for the uniSWF runtime (pumpkin.display): containers of the display list and named-child lookups.
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.geom;

namespace pumpkin.display
{
	public class DisplayObjectContainer : DisplayObject
	{
		internal readonly List<DisplayObject> _children = new List<DisplayObject>();

		public bool mouseChildrenEnabled = true;

		public int numChildren { get { return _children.Count; } }

		public DisplayObject addChild(DisplayObject child)
		{
			return addChildAt(child, _children.Count);
		}

		public DisplayObject addChildAt(DisplayObject child, int index)
		{
			// A null child adds nothing: ProcessMain adds the quit's process, which is null, once it has
			// asked the application to quit.
			if (child == null) return null;
			if (child == this) throw new ArgumentException("a container cannot hold itself");
			if (child._parent == this)
			{
				_children.Remove(child);
				if (index > _children.Count) index = _children.Count;
				_children.Insert(index, child);
				return child;
			}
			if (child._parent != null) child._parent.removeChild(child);
			if (index < 0) index = 0;
			if (index > _children.Count) index = _children.Count;
			_children.Insert(index, child);
			child._parent = this;
			child.dispatchEvent(new CEvent(CEvent.ADDED, true));
			if (stage != null) _broadcast(child, CEvent.ADDED_TO_STAGE);
			return child;
		}

		public DisplayObject removeChild(DisplayObject child)
		{
			if (child == null || child._parent != this) return child;
			return removeChildAt(_children.IndexOf(child));
		}

		public DisplayObject removeChildAt(int index)
		{
			if (index < 0 || index >= _children.Count) return null;
			DisplayObject child = _children[index];
			// A listener of the removal events that removes the child again only completes it.
			if (!child._removing)
			{
				child._removing = true;
				try
				{
					child.dispatchEvent(new CEvent(CEvent.REMOVED, true));
					if (stage != null) _broadcast(child, CEvent.REMOVED_FROM_STAGE);
				}
				finally
				{
					child._removing = false;
				}
			}
			int at = _children.IndexOf(child);
			if (at >= 0) _children.RemoveAt(at);
			if (child._parent == this) child._parent = null;
			return child;
		}

		public void removeAllChildren()
		{
			while (_children.Count > 0) removeChildAt(_children.Count - 1);
		}

		public void removeMcAllChild()
		{
			removeAllChildren();
		}

		private static void _broadcast(DisplayObject o, string type)
		{
			o.dispatchEvent(new CEvent(type));
			var c = o as DisplayObjectContainer;
			if (c == null) return;
			foreach (var ch in c._children.ToArray()) _broadcast(ch, type);
		}

		public override DisplayObject getChildAt(int index)
		{
			if (index < 0 || index >= _children.Count) return null;
			return _children[index];
		}

		public int getChildIndex(DisplayObject child)
		{
			return _children.IndexOf(child);
		}

		public void setChildIndex(DisplayObject child, int index)
		{
			int at = _children.IndexOf(child);
			if (at < 0) return;
			_children.RemoveAt(at);
			if (index < 0) index = 0;
			if (index > _children.Count) index = _children.Count;
			_children.Insert(index, child);
		}

		public bool contains(DisplayObject child)
		{
			for (var o = child; o != null; o = o._parent)
			{
				if (o == this) return true;
			}
			return false;
		}

		// Of a numbered series of children (names alike but for one number: skill1Mc, skill2Mc, ...)
		// a blank container holds this many at most, as drawn art holds a few of each; a lookup past
		// them answers null, so that a walk "until one is missing" ends.
		internal const int BLANK_SERIES_LENGTH = 10;

		// A blank container (art missing) answers a lookup of an unknown name with a blank child
		// that it creates once and keeps.
		public override DisplayObject getChildByName(string childName)
		{
			// An object that the code added answers before a blank child of the same name that an
			// earlier lookup made (the code looks a name up, then adds its own object under it).
			DisplayObject blankChild = null;
			foreach (var c in _children)
			{
				if (c.name != childName) continue;
				if (!c._blank) return c;
				if (blankChild == null) blankChild = c;
			}
			if (blankChild != null) return blankChild;
			if (_blank && !string.IsNullOrEmpty(childName) && !_seriesFull(childName) && !_lacks(childName))
			{
				return addChild(_createBlank(childName));
			}
			return null;
		}

		// A part that this blank container's art has not got (MovieClipPlayer.BLANK_ART).
		internal virtual bool _lacks(string childName) { return false; }

		bool _seriesFull(string childName)
		{
			string series = _seriesOf(childName);
			if (series == null) return false;
			int count = 0;
			foreach (var c in _children)
			{
				if (c._blank && c.name != null && _seriesOf(c.name) == series) count++;
			}
			return count >= BLANK_SERIES_LENGTH;
		}

		// The last number of a name, which numbers it in its series.
		internal const string SERIES_NUMBER = "[0-9]+(?=[^0-9]*$)";

		// The name with its last number left out ("skill#Mc"); null for a name without a number.
		internal static string _seriesOf(string name)
		{
			var m = System.Text.RegularExpressions.Regex.Match(name, SERIES_NUMBER);
			return m.Success ? name.Substring(0, m.Index) + "#" + name.Substring(m.Index + m.Length) : null;
		}

		// Looks a child up by a dotted path of names ("a.b.c").
		public override DisplayObject getChildByTree(string path)
		{
			if (path == null) return null;
			DisplayObject cur = this;
			foreach (var part in path.Split('.'))
			{
				cur = cur.getChildByName(part);
				if (cur == null) return null;
			}
			return cur;
		}

		internal static DisplayObject _createBlank(string childName)
		{
			var blank = new pumpkin.text.TextField();
			blank.name = childName;
			blank._openBlank(childName);
			return blank;
		}

		internal override Rectangle _localBounds()
		{
			// A blank container beside the tapped object has no bounds, nor has the text it holds;
			// a sized part keeps its box.
			if (_blank && _besideTapTarget() && !_clipsTapTarget() && !_sized()) return null;
			Rectangle r = _ownBounds();
			foreach (var c in _children)
			{
				// A child beside the host's tap target adds nothing, drawn text and images included.
				if (c._isMask || c._besideTapTarget()) continue;
				r = _merge(r, _transformRect(c._localBounds(), c.getMatrix()));
			}
			return r;
		}

		// Bounds of this container's own drawing, without its children.
		internal virtual Rectangle _ownBounds()
		{
			return base._localBounds();
		}

		public override bool hitTestPoint(float stageX, float stageY, bool shapeFlag = false)
		{
			if (!_inMask(stageX, stageY)) return false;
			if (_ownHit(stageX, stageY)) return true;
			foreach (var c in _children)
			{
				if (c.hitTestPoint(stageX, stageY, shapeFlag)) return true;
			}
			return false;
		}

		internal bool _ownHit(float stageX, float stageY)
		{
			Rectangle own = _ownBounds();
			if (own == null) return false;
			float lx, ly;
			globalToLocalXY(stageX, stageY, out lx, out ly);
			return own.contains(lx, ly);
		}

		// The topmost visible, mouse-enabled object under a stage point, or null. A hit on a child
		// that takes no mouse events (or on any child when mouseChildrenEnabled is off) goes to
		// this container.
		internal DisplayObject _objectUnder(float stageX, float stageY)
		{
			if (!_visible) return null;
			if (!mouseChildrenEnabled)
			{
				return (mouseEnabled && hitTestPoint(stageX, stageY)) ? this : null;
			}
			for (int i = _children.Count - 1; i >= 0; i--)
			{
				var c = _children[i];
				if (!c._visible || c._isMask) continue;
				var cc = c as DisplayObjectContainer;
				if (cc != null)
				{
					var hit = cc._objectUnder(stageX, stageY);
					if (hit != null) return hit;
					if (!cc.mouseEnabled && mouseEnabled && cc.hitTestPoint(stageX, stageY)) return this;
				}
				else if (c.hitTestPoint(stageX, stageY))
				{
					if (c.mouseEnabled) return c;
					if (mouseEnabled) return this;
				}
			}
			if (mouseEnabled && _ownHit(stageX, stageY)) return this;
			return null;
		}

		internal override void _collect(List<DisplayObject> into)
		{
			into.Add(this);
			foreach (var c in _children) c._collect(into);
		}
	}
}
