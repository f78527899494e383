// Stand-in for the uniSWF runtime (pumpkin.display): Sprite, Stage, Bitmap, BlendMode.
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;
using Rectangle = pumpkin.geom.Rectangle;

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
			if (_graphics != null) r = _merge(r, _graphics._bounds());
			return r;
		}
	}

	// The root of the display list; InteractiveMovieClipBehaviour owns one and ticks it.
	public class Stage : Sprite
	{
		public float stageWidth;
		public float stageHeight;

		public Stage() { name = "stage"; }

		// One tick: each object on the stage in turn, from the stage down, moves its timeline one
		// frame and then calls its ENTER_FRAME listeners, so that a clip's listener sees its clip
		// reach a label before the game's main loop (a listener on the stage) reads it next tick.
		public void tick()
		{
			var all = new List<DisplayObject>();
			_collect(all);
			foreach (var o in all)
			{
				if (o.stage == this) o._advanceFrame();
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

	// An image: a texture drawn at width x height (or what its graphics draw).
	public class Bitmap : DisplayObject
	{
		public bool smoothing;
		public string pixelSnapping = "auto";
		protected Graphics _graphics;
		protected Texture2D _texture;
		protected float _width;
		protected float _height;

		public Bitmap() { }

		public Bitmap(Texture2D texture, float width, float height, string pixelSnapping = "auto", bool smoothing = false)
		{
			_texture = texture;
			_width = width;
			_height = height;
			this.pixelSnapping = pixelSnapping;
			this.smoothing = smoothing;
		}

		public Texture2D texture
		{
			get { return _texture; }
			set { _texture = value; }
		}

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
			Rectangle g = _graphics != null ? _graphics._bounds() : null;
			if (g != null) return g;
			if (_texture != null) return new Rectangle(0, 0, _width, _height);
			return base._localBounds();
		}
	}
}
