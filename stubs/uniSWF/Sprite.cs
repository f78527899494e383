// Stand-in for the uniSWF runtime (pumpkin.display): Sprite, Stage, Bitmap, BlendMode.
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.geom;

namespace pumpkin.display
{
	public enum BlendMode
	{
		NORMAL,
		LAYER,
		MULTIPLY,
		SCREEN,
		LIGHTEN,
		DARKEN,
		DIFFERENCE,
		ADD,
		SUBTRACT,
		INVERT,
		ALPHA,
		ERASE,
		OVERLAY,
		HARDLIGHT,
	}

	public class Sprite : DisplayObjectContainer
	{
		protected Graphics _graphics;

		public Sprite() { }

		public Graphics graphics
		{
			get
			{
				if (_graphics == null) _graphics = new Graphics();
				return _graphics;
			}
		}

		internal override Rectangle _ownBounds()
		{
			Rectangle r = base._ownBounds();
			if (_graphics != null)
			{
				Rectangle g = _graphics._bounds();
				if (!g.isEmpty()) r = r.isEmpty() ? g : r.union(g);
			}
			return r;
		}
	}

	// The root of the display list; InteractiveMovieClipBehaviour owns one and ticks it.
	public class Stage : Sprite
	{
		public float stageWidth;
		public float stageHeight;

		public Stage() { name = "stage"; }

		// One tick: every timeline on the stage moves one frame, then every ENTER_FRAME listener
		// on the stage is called.
		public void tick()
		{
			var all = new List<DisplayObject>();
			_collect(all);
			foreach (var o in all)
			{
				if (o.stage == this) o._advanceFrame();
			}
			foreach (var o in all)
			{
				if (o.stage == this) o._fireEnterFrame();
			}
		}

		// The topmost object under a stage point that takes mouse events, or the stage itself.
		public DisplayObject getObjectUnderPoint(float stageX, float stageY)
		{
			return _objectUnder(stageX, stageY) ?? this;
		}

		public override bool hitTestPoint(float stageX, float stageY, bool shapeFlag = false)
		{
			return true;
		}
	}

	public class Bitmap : DisplayObject
	{
		public bool smoothing;
		protected Graphics _graphics;

		public Bitmap() { }

		public Graphics graphics
		{
			get
			{
				if (_graphics == null) _graphics = new Graphics();
				return _graphics;
			}
		}

		internal override Rectangle _localBounds()
		{
			if (_graphics != null)
			{
				Rectangle g = _graphics._bounds();
				if (!g.isEmpty()) return g;
			}
			return base._localBounds();
		}
	}
}
