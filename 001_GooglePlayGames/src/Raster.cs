/*
 * Draws a sine-wave ripple over a captured screen image. A request makes ScreenCaptureManager
 * capture the screen; on a later control call _makeSprites cuts the capture into one Bitmap strip
 * per screen row. _updateSprites then shifts each strip sideways by sin(angle)*amp, where the
 * angle grows by _cycle degrees per row and by _speed per elapsed frame. control must run every
 * frame: it handles a pending request first, otherwise it updates by phase, which change and accel
 * set.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using System;
using UnityEngine;
public class Raster
{
	public const int RASTER_NONE = 0;

	public const int RASTER_EXEC = 1;

	public const int RASTER_CHANGE = 2;

	public const int RASTER_ACCEL = 3;

	/// <summary>
	/// One of the RASTER_ constants: RASTER_NONE idle, RASTER_EXEC steady wave, RASTER_CHANGE
	/// interpolating to new parameters, RASTER_ACCEL accelerating.
	/// </summary>
	private int _phase;

	/// <summary>
	/// True once strips have been built from the current capture; cleared whenever a capture is
	/// requested, so the next update rebuilds them.
	/// </summary>
	private bool _capflag;

	/// <summary>
	/// Set by change, accel or setRequest and consumed by the next control call, which does nothing
	/// else on that frame.
	/// </summary>
	private bool _reqflag;

	/// <summary>
	/// When set along with a request, frame-buffer rendering is skipped until resumeSkip turns it
	/// back on.
	/// </summary>
	private bool _skipflag;

	private pumpkin.display.Sprite _layer;

	private Bitmap[] _lines;

	/// <summary>
	/// Running phase angle in degrees, advanced by _speed times the elapsed frames.
	/// </summary>
	private float _now;

	private float _speed;

	private float _amp;

	private float _cycle;

	private float _nextAmp;

	private float _prevAmp;

	private float _nextCycle;

	private float _prevCycle;

	private int _frame;

	private int _totalFrame;

	private float _accelAmp;

	private float _accelCycle;

	public Raster()
	{
		this._layer = new pumpkin.display.Sprite();
		ProcessMain.getInstance().getPriority(1).addChild(this._layer);
		this._speed = ASutil.Calc15FrameRateToFloat2(5f);
		this._amp = 0f;
		this._cycle = 1f;
		this._now = 0f;
		this._phase = RASTER_NONE;
		this._capflag = false;
		this._reqflag = false;
		this._skipflag = false;
	}

	public void m_speed(float val)
	{
		this._speed = val;
	}

	public void m_amp(float val)
	{
		this._amp = val;
	}

	public void m_cycle(float val)
	{
		this._cycle = val;
	}

	public void setParam(float amp, float cycle)
	{
		this._amp = amp;
		this._cycle = cycle;
	}

	/// <summary>
	/// Blends amp and cycle from their current values to the targets over the given frames, then
	/// settles into RASTER_EXEC. A fresh capture is requested first.
	/// </summary>
	public void change(float amp, float cycle, int frame)
	{
		this._prevAmp = this._amp;
		this._prevCycle = this._cycle;
		this._nextAmp = amp;
		this._nextCycle = cycle;
		this._frame = 0;
		this._totalFrame = frame;
		this._reqflag = true;
		this._skipflag = false;
		this._phase = RASTER_CHANGE;
	}

	public void accel(float amp, float cycle)
	{
		this._accelAmp = amp;
		this._accelCycle = cycle;
		this._reqflag = true;
		this._skipflag = false;
		this._phase = RASTER_ACCEL;
	}

	public bool m_bChange()
	{
		return this._phase == RASTER_CHANGE;
	}

	/// <summary>
	/// Requests a capture without changing the phase; sw2 also makes control skip frame-buffer
	/// rendering.
	/// </summary>
	public void setRequest(bool sw, bool sw2 = false)
	{
		this._reqflag = sw;
		this._skipflag = sw2;
	}

	public void resumeSkip()
	{
		if (this._skipflag)
		{
			ScreenCaptureManager.GetInstance().SetSkipFrameBufferRender(false);
		}
		this._skipflag = false;
	}

	public void release()
	{
		if (this._layer != null && this._layer.parent != null)
		{
			this._layer.parent.removeChild(this._layer);
		}
		this._lines = null;
		this._layer = null;
	}

	public void control()
	{
		if (this._reqflag)
		{
			// The capture is only requested here; _makeSprites reads the texture on a later call,
			// since _capflag is cleared below.
			ScreenCaptureManager.GetInstance().Request();
			if (this._skipflag)
			{
				ScreenCaptureManager.GetInstance().SetSkipFrameBufferRender(true);
			}
			this._capflag = false;
			this._reqflag = false;
			return;
		}
		switch (this._phase)
		{
		case RASTER_NONE:
			break;
		case RASTER_EXEC:
			this._updateSprites();
			break;
		case RASTER_CHANGE:
			this._frame += ASutil.GetProgressFrame();
			// Interpolation runs on elapsed frames, so a large frame step can overshoot
			// _totalFrame. The phase then switches to RASTER_EXEC on the same frame.
			this._cycle = Interpolate.GetF(0, this._totalFrame, this._prevCycle, this._nextCycle, 0f, this._frame);
			this._amp = Interpolate.GetF(0, this._totalFrame, this._prevAmp, this._nextAmp, 0f, this._frame);
			if (this._frame >= this._totalFrame)
			{
				this._phase = RASTER_EXEC;
			}
			this._updateSprites();
			break;
		case RASTER_ACCEL:
			// No limit is applied: amp and cycle keep growing each frame until another call
			// changes the phase.
			this._cycle += this._accelCycle * ASutil.GetProgressFrame();
			this._amp += this._accelAmp * ASutil.GetProgressFrame();
			this._updateSprites();
			break;
		}
	}

	private void _updateSprites()
	{
		if (!this._capflag)
		{
			this._makeSprites();
		}
		this._now += this._speed * ASutil.GetProgressFrame();
		float angle = this._now;
		int index = 0;
		while (index < this._lines.Length)
		{
			// Each row's angle is one _cycle beyond the row above; with _now 0, cycle 2 and amp
			// 10, row 0 shifts by about 0.35 and row 44, at 90 degrees, by the full 10.
			angle += this._cycle;
			double offset = Math.Sin(angle * Math.PI / 180.0) * this._amp;
			// Strips are three widths wide with the captured image mapped to the middle third, so
			// -1024 lines that third up with the stage before the wave offset is applied.
			this._lines[index].x = -1024f - Convert.ToSingle(offset);
			index++;
		}
	}

	private void _makeSprites()
	{
		Texture2D texture2D = ScreenCaptureManager.GetInstance().GetTexture2D();
		TextureManager.MaterialReference materialReference = TextureManager.instance.createDynamicMaterialReference(TextureManager.baseBitmapShader, this);
		Material material = materialReference.material;
		material.mainTexture = texture2D;
		float uvLeft = 0f;
		float uvTop = 0f;
		float uvRight = 1f;
		float uvBottom = 1f;
		float uvWidth = uvRight - uvLeft;
		float uvHeight = uvBottom - uvTop;
		// Extends the drawn area on each side by the driver's adjust offsets, turned into stage
		// units by dividing by StageScale.
		float adjustX = ASutil.GetMainDriver().xAdjustPos / ASutil.GetMainDriver().StageScale;
		float adjustY = ASutil.GetMainDriver().yAdjustPos / ASutil.GetMainDriver().StageScale;
		float left = 0f - adjustX;
		float top = 0f - adjustY;
		float right = Convert.ToSingle(1024) + adjustX;
		float bottom = Convert.ToSingle(576) + adjustY;
		float areaWidth = right - left;
		float areaHeight = bottom - top;
		// One strip per physical screen row. Strips are made once per capture and replace the
		// previous set, so a changing Screen.height is not picked up until the next capture.
		int screenHeight = Screen.height;
		float lineCount = Convert.ToSingle(screenHeight);
		// Source UVs span -1 to 2 across, three texture widths to match the three-times
		// destination width; each row takes 1/screenHeight of the height.
		float srcX = uvLeft - uvWidth;
		float srcY = uvTop;
		float srcWidth = uvWidth + uvWidth * 2f;
		float srcLineHeight = uvHeight / lineCount;
		float destX = left;
		float destY = top;
		float destWidth = areaWidth * 3f;
		float destLineHeight = areaHeight / lineCount;
		// Old strips are removed before the array is replaced; otherwise each capture would add
		// another full set to the layer.
		if (this._lines != null)
		{
			foreach (Bitmap line in this._lines)
			{
				this._layer.removeChild(line);
			}
		}
		this._lines = new Bitmap[screenHeight];
		for (int i = 0; i < screenHeight; i++)
		{
			this._lines[i] = new Bitmap();
			UnityEngine.Rect srcRect = new UnityEngine.Rect(srcX, srcY, srcWidth, srcLineHeight);
			UnityEngine.Rect destRect = new UnityEngine.Rect(destX, destY, destWidth, destLineHeight);
			this._lines[i].graphics.drawRectUV(material, srcRect, destRect);
			this._layer.addChild(this._lines[i]);
			srcY += srcLineHeight;
			destY += destLineHeight;
		}
		this._capflag = true;
	}
}
