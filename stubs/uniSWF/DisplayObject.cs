// Stand-in for the uniSWF runtime (pumpkin.display): the display list's base object.
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;
using Rectangle = pumpkin.geom.Rectangle;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		// Half the side of the box that a blank (art-less) object answers hit tests and bounds with.
		public const float BLANK_HALF_SIZE = 16f;

		// The placeholder art's size of the parts whose size the code reads, keyed by the part's name:
		// a blank part so named has this box (in its own space) for the blank square, and keeps it
		// beside a tapped object, as drawn art does (the code measures it while a monster is dragged).
		// The formation's table (balanceTop.tableMc): the code's dish is the table less 32 at each side
		// and 16 above and below (a 400-wide table leaves 336; a 336 x 200 dish), whose left edge is at
		// 110, where MonsterFormation's coordinates put it (resetPosition adds 110,
		// FormationDrag.calcFormationPos takes it off).
		static readonly Dictionary<string, Rectangle> BLANK_PART_BOX = new Dictionary<string, Rectangle>
		{
			{ "tableMc", new Rectangle(78, 244, 400, 232) },
		};

		// Whether this is a blank part that the table above sizes.
		internal bool _sized()
		{
			return _blank && name != null && BLANK_PART_BOX.ContainsKey(name);
		}

		// An object that nothing named has no name (null), as in uniSWF: ButtonBase keeps only named children.
		public string name;
		internal DisplayObjectContainer _parent;
		internal bool _blank;
		internal bool _removing;

		protected internal float _x, _y;
		protected internal float _scaleX = 1, _scaleY = 1;
		protected internal float _rotation;
		protected internal float _alpha = 1;
		protected internal bool _visible = true;
		protected ColorTransform _colorTransform = new ColorTransform();

		public bool mouseEnabled = true;
		public DisplayObject mask;
		public BlendMode blendMode = BlendMode.NORMAL;

		public DisplayObject() { }

		public virtual float x { get { return _x; } set { _x = value; } }
		public virtual float y { get { return _y; } set { _y = value; } }
		public virtual float scaleX { get { return _scaleX; } set { _scaleX = value; } }
		public virtual float scaleY { get { return _scaleY; } set { _scaleY = value; } }
		public virtual float rotation { get { return _rotation; } set { _rotation = value; } }
		public virtual float alpha { get { return _alpha; } set { _alpha = value; } }
		public virtual bool visible { get { return _visible; } set { _visible = value; } }

		public virtual ColorTransform colorTransform
		{
			get { return _colorTransform; }
			set { _colorTransform = value != null ? value.clone() : new ColorTransform(); }
		}

		public DisplayObjectContainer parent { get { return _parent; } }

		public Stage stage
		{
			get
			{
				DisplayObject o = this;
				while (o._parent != null) o = o._parent;
				return o as Stage;
			}
		}

		// Lookups that callers make on any display object: a leaf has no children, a container
		// (DisplayObjectContainer) answers them.
		public virtual DisplayObject getChildByName(string childName) { return null; }

		public T getChildByName<T>(string childName) where T : DisplayObject
		{
			return getChildByName(childName) as T;
		}

		public virtual DisplayObject getChildByTree(string path) { return null; }

		public T getChildByTree<T>(string path) where T : DisplayObject
		{
			return getChildByTree(path) as T;
		}

		public virtual DisplayObject getChildAt(int index) { return null; }

		// Timeline moves that callers make on any display object: an object without a timeline
		// ignores them, a clip (MovieClipPlayer) performs them.
		public virtual void playLabel(string label) { }

		public virtual void playLabel(int frame) { }

		public virtual void StopLabel(string label) { }

		public virtual void StopLabel(int frame) { }

		// The label on the current frame; an object without a timeline has none.
		public virtual string currentFrameLabel() { return null; }

		public void removeParent()
		{
			if (_parent != null) _parent.removeChild(this);
		}

		// Matrix from this object's space into its parent's space.
		public Matrix getMatrix()
		{
			var m = new Matrix();
			m.createBox(_scaleX, _scaleY, Angle.degreesToRadians(_rotation), _x, _y);
			return m;
		}

		public void setMatrix(Matrix m)
		{
			_x = m.tx;
			_y = m.ty;
			_scaleX = (float)Math.Sqrt(m.a * m.a + m.b * m.b);
			_scaleY = (float)Math.Sqrt(m.c * m.c + m.d * m.d);
			if (m.a * m.d - m.b * m.c < 0) _scaleY = -_scaleY;
			_rotation = Angle.radiansToDegrees((float)Math.Atan2(m.b, m.a));
		}

		// Matrix from this object's space into the root's (stage's) space.
		public Matrix getFullMatrix()
		{
			var m = getMatrix();
			for (var p = _parent; p != null; p = p._parent)
			{
				m.concat(p.getMatrix());
			}
			return m;
		}

		// Bounds of the content in this object's own space (no transform of its own applied);
		// null when it has none. A zero-width rectangle still counts (it gives a height).
		internal virtual Rectangle _localBounds()
		{
			if (!_blank) return null;
			if (_sized()) return BLANK_PART_BOX[name].clone();
			Rectangle square = new Rectangle(-BLANK_HALF_SIZE, -BLANK_HALF_SIZE, BLANK_HALF_SIZE * 2, BLANK_HALF_SIZE * 2);
			if (_clipsTapTarget()) return _merge(square, tapTarget.getBounds(this));
			return _besideTapTarget() ? null : square;
		}

		// The display object that the host's touch is meant for: set around a touch on a named object,
		// null otherwise. Art is missing, so blank objects overlap at their parents' origins; while a
		// target is set, a blank object that is neither the target, its ancestor nor its descendant
		// has no bounds and takes no hits (unless BLANK_PART_BOX sizes it), nor adds the bounds of
		// what it holds (a blank button's text) to its parent's, and the renderer's hit test answers
		// for the target there.
		// A blank mask that clips the target or an ancestor (a list's area) spans the target too.
		public static DisplayObject tapTarget;

		internal bool _clipsTapTarget()
		{
			for (DisplayObject o = tapTarget; o != null; o = o._parent)
			{
				if (o.mask == this) return true;
			}
			return false;
		}

		internal bool _besideTapTarget()
		{
			if (tapTarget == null) return false;
			for (DisplayObject o = tapTarget; o != null; o = o._parent)
			{
				if (o == this) return false;
			}
			for (DisplayObject o = _parent; o != null; o = o._parent)
			{
				if (o == tapTarget) return false;
			}
			return true;
		}

		internal static Rectangle _merge(Rectangle a, Rectangle b)
		{
			if (a == null) return b;
			if (b == null) return a;
			float l = Math.Min(a.x, b.x), t = Math.Min(a.y, b.y);
			return new Rectangle(l, t, Math.Max(a.right, b.right) - l, Math.Max(a.bottom, b.bottom) - t);
		}

		public Rectangle getBounds(DisplayObject targetCoordinateSpace = null)
		{
			Rectangle r = _localBounds();
			Matrix m = getFullMatrix();
			if (targetCoordinateSpace != null)
			{
				Matrix inv = targetCoordinateSpace.getFullMatrix();
				inv.invert();
				m.concat(inv);
			}
			if (r == null)
			{
				float ox, oy;
				m.transformXY(0, 0, out ox, out oy);
				return new Rectangle(ox, oy, 0, 0);
			}
			return _transformRect(r, m);
		}

		internal static Rectangle _transformRect(Rectangle r, Matrix m)
		{
			if (r == null) return null;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			float[] xs = { r.x, r.right, r.x, r.right };
			float[] ys = { r.y, r.y, r.bottom, r.bottom };
			for (int i = 0; i < 4; i++)
			{
				float px, py;
				m.transformXY(xs[i], ys[i], out px, out py);
				minX = Math.Min(minX, px); maxX = Math.Max(maxX, px);
				minY = Math.Min(minY, py); maxY = Math.Max(maxY, py);
			}
			return new Rectangle(minX, minY, maxX - minX, maxY - minY);
		}

		public virtual float width
		{
			get { var r = _transformRect(_localBounds(), getMatrix()); return r != null ? r.width : 0; }
			set
			{
				var r = _localBounds();
				if (r != null && r.width != 0) _scaleX = value / r.width;
			}
		}

		public virtual float height
		{
			get { var r = _transformRect(_localBounds(), getMatrix()); return r != null ? r.height : 0; }
			set
			{
				var r = _localBounds();
				if (r != null && r.height != 0) _scaleY = value / r.height;
			}
		}

		public Vector2 localToGlobal(Vector2 local = default(Vector2))
		{
			float gx, gy;
			localToGlobalXY(local.x, local.y, out gx, out gy);
			return new Vector2(gx, gy);
		}

		public Vector2 globalToLocal(float gx, float gy)
		{
			return globalToLocal(new Vector2(gx, gy));
		}

		public Vector2 localToGlobal(float lx, float ly)
		{
			return localToGlobal(new Vector2(lx, ly));
		}

		public Vector2 globalToLocal(Vector2 global)
		{
			float lx, ly;
			globalToLocalXY(global.x, global.y, out lx, out ly);
			return new Vector2(lx, ly);
		}

		// Masks this object's content (and its hits) to the area of mask; null removes it. A mask
		// takes no mouse events itself.
		public void setMask(DisplayObject maskObject)
		{
			if (mask != null) mask._isMask = false;
			mask = maskObject;
			if (maskObject != null) maskObject._isMask = true;
		}

		internal bool _isMask;

		// Drawing settings: shift by half a texel when drawn, and how a mask's texture is sampled.
		protected bool _halfTexelShift;
		protected FilterMode _maskTextureFilterMode = FilterMode.Point;

		public void setHalfTexelShift(bool enable) { _halfTexelShift = enable; }

		public void setMaskTextureFilterMode(FilterMode mode) { _maskTextureFilterMode = mode; }

		public void setMask(DisplayObject maskObject, FilterMode mode)
		{
			setMask(maskObject);
			setMaskTextureFilterMode(mode);
		}

		public void localToGlobalXY(float lx, float ly, out float gx, out float gy)
		{
			getFullMatrix().transformXY(lx, ly, out gx, out gy);
		}

		public void globalToLocalXY(float gx, float gy, out float lx, out float ly)
		{
			var m = getFullMatrix();
			m.invert();
			m.transformXY(gx, gy, out lx, out ly);
		}

		// Whether the stage point lies on this object's content (and that of its children).
		public virtual bool hitTestPoint(float stageX, float stageY, bool shapeFlag = false)
		{
			return _inMask(stageX, stageY) && getBounds(null).contains(stageX, stageY);
		}

		// False where a mask on this object or an ancestor leaves the stage point out.
		internal bool _inMask(float stageX, float stageY)
		{
			for (DisplayObject o = this; o != null; o = o._parent)
			{
				if (o.mask != null && o.mask != this && !o.mask.getBounds(null).contains(stageX, stageY)) return false;
			}
			return true;
		}

		// Visible all the way up to the root.
		internal bool _visibleInTree()
		{
			for (DisplayObject o = this; o != null; o = o._parent)
			{
				if (!o._visible) return false;
			}
			return true;
		}

		// Dispatch through the ancestors: capture down, target, bubble up.
		public override bool dispatchEvent(CEvent e)
		{
			e.target = this;
			var chain = new List<DisplayObject>();
			for (var p = _parent; p != null; p = p._parent) chain.Add(p);
			for (int i = chain.Count - 1; i >= 0; i--) chain[i]._invoke(e, true);
			_invoke(e, false);
			if (e.bubbles)
			{
				for (int i = 0; i < chain.Count; i++) chain[i]._invoke(e, false);
			}
			return true;
		}

		// Lists this object and everything under it, for the stage's tick.
		internal virtual void _collect(List<DisplayObject> into)
		{
			into.Add(this);
		}

		// Advances this object's own timeline by one frame (MovieClip).
		internal virtual void _advanceFrame()
		{
		}

		internal void _fireEnterFrame()
		{
			if (!hasEventListener(CEvent.ENTER_FRAME)) return;
			var e = new CEvent(CEvent.ENTER_FRAME);
			e.target = this;
			_invoke(e, false);
		}

		public override string ToString()
		{
			return GetType().Name + "(" + name + ")";
		}
	}
}
