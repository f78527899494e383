// Stand-in for the uniSWF runtime (pumpkin.display): the drawing list of a Sprite (rectangles and texture tiles).
using System;
using System.Collections.Generic;
using pumpkin.geom;

namespace pumpkin.display
{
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
	}

	public class Graphics
	{
		internal readonly List<GraphicsDrawTileOP> _ops = new List<GraphicsDrawTileOP>();

		public List<GraphicsDrawTileOP> drawOPs { get { return _ops; } }

		public void clear()
		{
			_ops.Clear();
		}

		public GraphicsDrawTileOP drawRect(float x, float y, float width, float height)
		{
			var op = new GraphicsDrawTileOP();
			op.x = x; op.y = y; op.drawWidth = width; op.drawHeight = height;
			_ops.Add(op);
			return op;
		}

		internal Rectangle _bounds()
		{
			Rectangle r = new Rectangle();
			bool any = false;
			foreach (var op in _ops)
			{
				float w = Math.Abs(op.drawWidth), h = Math.Abs(op.drawHeight);
				var or = new Rectangle(Math.Min(op.x, op.x + op.drawWidth), Math.Min(op.y, op.y + op.drawHeight), w, h);
				if (!any) { r = or; any = true; }
				else r = r.union(or);
			}
			return r;
		}
	}
}
