// Stand-in for the uniSWF runtime (pumpkin.geom): rectangles, 2D affine matrices, colour transforms, angles.
using System;

namespace pumpkin.geom
{
	public class Rectangle
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rectangle() { }

		public Rectangle(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float left { get { return x; } set { width += x - value; x = value; } }
		public float top { get { return y; } set { height += y - value; y = value; } }
		public float right { get { return x + width; } set { width = value - x; } }
		public float bottom { get { return y + height; } set { height = value - y; } }

		public bool contains(float px, float py)
		{
			return px >= x && px < x + width && py >= y && py < y + height;
		}

		public Rectangle clone() { return new Rectangle(x, y, width, height); }

		public override string ToString()
		{
			return "(x=" + x + ", y=" + y + ", w=" + width + ", h=" + height + ")";
		}
	}

	public class Matrix
	{
		public float a = 1, b, c, d = 1, tx, ty;

		public Matrix() { }

		public Matrix(float a, float b, float c, float d, float tx, float ty)
		{
			this.a = a; this.b = b; this.c = c; this.d = d; this.tx = tx; this.ty = ty;
		}

		public void identity() { a = 1; b = 0; c = 0; d = 1; tx = 0; ty = 0; }

		public Matrix clone() { return new Matrix(a, b, c, d, tx, ty); }

		// this = this followed by m (Flash order)
		public void concat(Matrix m)
		{
			float na = a * m.a + b * m.c;
			float nb = a * m.b + b * m.d;
			float nc = c * m.a + d * m.c;
			float nd = c * m.b + d * m.d;
			float ntx = tx * m.a + ty * m.c + m.tx;
			float nty = tx * m.b + ty * m.d + m.ty;
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
		}

		public void scale(float sx, float sy)
		{
			a *= sx; b *= sy; c *= sx; d *= sy; tx *= sx; ty *= sy;
		}

		public void rotate(float angle)
		{
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			concat(new Matrix(cos, sin, -sin, cos, 0, 0));
		}

		public void invert()
		{
			float det = a * d - b * c;
			if (det == 0) { identity(); return; }
			float na = d / det, nb = -b / det, nc = -c / det, nd = a / det;
			float ntx = -(na * tx + nc * ty);
			float nty = -(nb * tx + nd * ty);
			a = na; b = nb; c = nc; d = nd; tx = ntx; ty = nty;
		}

		public void createBox(float sx, float sy, float rotation = 0, float dx = 0, float dy = 0)
		{
			float cos = (float)Math.Cos(rotation), sin = (float)Math.Sin(rotation);
			a = cos * sx; b = sin * sx; c = -sin * sy; d = cos * sy; tx = dx; ty = dy;
		}

		public UnityEngine.Vector2 transformPoint(UnityEngine.Vector2 p)
		{
			return new UnityEngine.Vector2(a * p.x + c * p.y + tx, b * p.x + d * p.y + ty);
		}

		public void transformXY(float x, float y, out float ox, out float oy)
		{
			ox = a * x + c * y + tx;
			oy = b * x + d * y + ty;
		}

		public override string ToString()
		{
			return "(a=" + a + ", b=" + b + ", c=" + c + ", d=" + d + ", tx=" + tx + ", ty=" + ty + ")";
		}
	}

	public class ColorTransform
	{
		public float redMultiplier = 1, greenMultiplier = 1, blueMultiplier = 1, alphaMultiplier = 1;
		public float redOffset, greenOffset, blueOffset, alphaOffset;

		public ColorTransform() { }

		public ColorTransform(float redMultiplier, float greenMultiplier, float blueMultiplier, float alphaMultiplier,
			float redOffset = 0, float greenOffset = 0, float blueOffset = 0, float alphaOffset = 0)
		{
			this.redMultiplier = redMultiplier; this.greenMultiplier = greenMultiplier;
			this.blueMultiplier = blueMultiplier; this.alphaMultiplier = alphaMultiplier;
			this.redOffset = redOffset; this.greenOffset = greenOffset;
			this.blueOffset = blueOffset; this.alphaOffset = alphaOffset;
		}

		// The multipliers as a colour.
		public UnityEngine.Color colorMultiplier
		{
			get { return new UnityEngine.Color(redMultiplier, greenMultiplier, blueMultiplier, alphaMultiplier); }
			set { redMultiplier = value.r; greenMultiplier = value.g; blueMultiplier = value.b; alphaMultiplier = value.a; }
		}

		// The offsets (-255..255 per channel) as a colour (-1..1 per channel).
		public UnityEngine.Color colorOffset
		{
			get { return new UnityEngine.Color(redOffset / 255f, greenOffset / 255f, blueOffset / 255f, alphaOffset / 255f); }
			set { redOffset = value.r * 255f; greenOffset = value.g * 255f; blueOffset = value.b * 255f; alphaOffset = value.a * 255f; }
		}

		public ColorTransform clone()
		{
			return new ColorTransform(redMultiplier, greenMultiplier, blueMultiplier, alphaMultiplier,
				redOffset, greenOffset, blueOffset, alphaOffset);
		}
	}

	public static class Angle
	{
		public static float degreesToRadians(float deg) { return deg * (float)Math.PI / 180f; }
		public static float radiansToDegrees(float rad) { return rad * 180f / (float)Math.PI; }
	}
}
