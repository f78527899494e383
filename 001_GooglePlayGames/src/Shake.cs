/*
 * Jitters registered sprites along x, y or both, for one pass through the table or repeatedly.
 * start sets the mode and size, and each control call applies the next table entry times size.
 * stop, which also ends a non-looping pass, returns every layer to 0,0.
 */
using pumpkin.display;
using System.Collections;
public class Shake
{
	public const int SHAKE_NONE = 0;

	public const int SHAKE_PROCESS = 1;

	public const int SHAKEMODE_X = 1;

	public const int SHAKEMODE_Y = 2;

	public const int SHAKEMODE_LOOP = 4;

	protected ArrayList _aLayer;

	protected int _shakeStep;

	protected int _shakeCount;

	protected int _shakeCountMax;

	protected int _shakeMode;

	protected int _shakeMultiple;

	private ArrayList aShakeTable = new ArrayList(new int[]
	{
		5,
		-5,
		4,
		-4,
		3,
		-3,
		2,
		-2,
		1,
		-1,
		0
	});

	public Shake()
	{
		this._aLayer = new ArrayList();
	}

	public void release()
	{
		this._aLayer = null;
	}

	public void control()
	{
		if (this._shakeStep != SHAKE_PROCESS)
		{
			return;
		}
		this._execShake();
	}

	public void addLayer(Sprite layer)
	{
		this._aLayer.Add(layer);
	}

	public void start(int size, int mode)
	{
		this._shakeStep = SHAKE_PROCESS;
		this._shakeCount = 0;
		this._shakeCountMax = this.aShakeTable.Count;
		this._shakeMode = mode;
		this._shakeMultiple = size;
		// Without the X or Y bit nothing would move, so the shake ends at once.
		if ((this._shakeMode & (SHAKEMODE_X | SHAKEMODE_Y)) == 0)
		{
			this.stop();
		}
	}

	public void stop()
	{
		this._shakeStep = SHAKE_NONE;
		foreach (Sprite sprite in this._aLayer)
		{
			sprite.x = 0f;
			sprite.y = 0f;
		}
	}

	public int m_shakeStep
	{
		get
		{
			return this._shakeStep;
		}
	}

	protected void _execShake()
	{
		// Size 2 gives offsets 10, -10, 8, -8 and so on down to 0; both axes get the same offset.
		float offset = AScomp.toFloat(AScomp.toInt(this.aShakeTable[this._shakeCount]) * this._shakeMultiple);
		ArrayList layers = this._aLayer.Clone() as ArrayList;
		foreach (Sprite sprite in layers)
		{
			if ((this._shakeMode & SHAKEMODE_X) != 0)
			{
				sprite.x = offset;
			}
			if ((this._shakeMode & SHAKEMODE_Y) != 0)
			{
				sprite.y = offset;
			}
		}
		this._shakeCount++;
		if (this._shakeCount >= this._shakeCountMax)
		{
			if ((this._shakeMode & SHAKEMODE_LOOP) != 0)
			{
				// Looping restarts at the first entry, so the offset jumps from 0 to 5 times size.
				this._shakeCount = 0;
			}
			else
			{
				this.stop();
			}
		}
	}
}
