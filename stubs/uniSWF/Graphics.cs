// Stand-in for the uniSWF runtime (pumpkin.display): the drawing list of a Sprite (filled rectangles and texture tiles).
using System;
using System.Collections.Generic;
using pumpkin.geom;
using UnityEngine;

namespace pumpkin.display
{
	public enum PixelSnapping
	{
		NONE,
		ALWAYS,
		AUTO,
	}

	// One drawing operation: a tile of a material (or a filled rectangle) at x/y, drawWidth x
	// drawHeight, with the matrix that maps the texture into it.
	public class GraphicsDrawTileOP
	{
		public float x;
		public float y;
		public float drawWidth;
		public float drawHeight;
		public float tilePosX;
		public float tilePosY;
		public object userData;
		public Matrix matrix;
		public Material material;
		public Color color = Color.white;
		public PixelSnapping pixelSnapping = PixelSnapping.NONE;
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Graphics
	{
		internal readonly List<GraphicsDrawTileOP> _ops = new List<GraphicsDrawTileOP>();
		protected bool _filling;
		protected Color _fillColor = Color.white;

		// The drawing operations in the order they were drawn.
		public List<GraphicsDrawTileOP> drawOPs { get { return _ops; } }

		public void clear()
		{
			_ops.Clear();
			_filling = false;
		}

		public GraphicsDrawTileOP drawTile(Material material, Matrix matrix, float x, float y, float width, float height)
		{
			var op = new GraphicsDrawTileOP();
			op.material = material;
			op.matrix = matrix != null ? matrix.clone() : new Matrix();
			op.x = x;
			op.y = y;
			op.tilePosX = x;
			op.tilePosY = y;
			op.drawWidth = width;
			op.drawHeight = height;
			_ops.Add(op);
			return op;
		}

		public void beginFill(uint rgb, float alpha = 1)
		{
			beginFill(new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, alpha));
		}

		public void beginFill(Color color)
		{
			_filling = true;
			_fillColor = color;
		}

		// A rectangle filled with one colour.
		public GraphicsDrawTileOP drawSolidRectangle(Color color, float x, float y, float width, float height)
		{
			var op = drawTile(null, null, x, y, width, height);
			op.color = color;
			return op;
		}

		// The part uv (0..1) of a material's texture drawn into dest.
		public GraphicsDrawTileOP drawRectUV(Material material, Rect uv, Rect dest)
		{
			var m = new Matrix(uv.width != 0 ? dest.width / uv.width : 1, 0, 0, uv.height != 0 ? dest.height / uv.height : 1, dest.x - uv.x * dest.width, dest.y - uv.y * dest.height);
			var op = drawTile(material, m, dest.x, dest.y, dest.width, dest.height);
			op.uvRect = uv;
			return op;
		}

		public GraphicsDrawTileOP drawRectUV(Texture texture, Rect uv, Rect dest)
		{
			var op = drawRectUV((Material)null, uv, dest);
			op.texture = texture;
			return op;
		}

		public void endFill()
		{
			_filling = false;
		}

		public GraphicsDrawTileOP drawRect(float x, float y, float width, float height)
		{
			var op = drawTile(null, null, x, y, width, height);
			op.color = _fillColor;
			return op;
		}

		internal Rectangle _bounds()
		{
			Rectangle r = null;
			foreach (var op in _ops)
			{
				var or = new Rectangle(Math.Min(op.x, op.x + op.drawWidth), Math.Min(op.y, op.y + op.drawHeight), Math.Abs(op.drawWidth), Math.Abs(op.drawHeight));
				r = DisplayObject._merge(r, or);
			}
			return r;
		}
	}
}
