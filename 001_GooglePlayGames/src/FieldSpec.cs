//----------------------------------------------------------------------
// @ フィールドスぺック
//----------------------------------------------------------------------
public class FieldSpec
{

	// variable for game:
	public int world;
	/// <summary>
	/// All four fields default to -1; isBase treats fromBase and toBase as interchangeable ends.
	/// </summary>
	public int area;
	public int fromBase;
	public int toBase;

	//----------------------------------------------------------------------
	// @ コンストラクタ
	//----------------------------------------------------------------------
	public FieldSpec(int worldArg = -1, int areaArg = -1, int fromBaseArg = -1, int toBaseArg = -1)
	{
		world = worldArg;
		area = areaArg;
		fromBase = fromBaseArg;
		toBase = toBaseArg;
	}

	//----------------------------------------------------------------------
	// @ 情報を比較して、同じかどうか
	//----------------------------------------------------------------------
	public bool isBase(PlaceSpec placeSpec)
	{
		bool bRt = false;
		// True when world and area match and the place's base is either end; spec (1,2,3,4)
		// matches place (1,2,4) but not (1,3,4).
		if (placeSpec.world == world)
		{
			if (placeSpec.area == area)
			{
				bRt =
					(placeSpec.baseId == fromBase || placeSpec.baseId == toBase) ?
						true : false;
			}
		}
		return bRt;
	}

	//----------------------------------------------------------------------
	// @ 情報を比較して、同じかどうか
	//----------------------------------------------------------------------
	public bool isArea(PlaceSpec placeSpec)
	{
		// Like isBase, but ignores both base ids.
		return (placeSpec.world == world && placeSpec.area == area) ? true : false;
	}

	//----------------------------------------------------------------------
	// @ 複製
	//----------------------------------------------------------------------
	public FieldSpec clone()
	{
		// New instance with the same four values, so later changes to either do not affect the
		// other.
		return
			new FieldSpec(
				world,
				area,
				fromBase,
				toBase
			);
	}

	//----------------------------------------------------------------------
	// @ 情報を比較して、同じかどうか
	//----------------------------------------------------------------------
	public bool isEqual(FieldSpec other)
	{
		// All four fields must match; other must not be null.
		return (
			world == other.world &&
			area == other.area &&
			fromBase == other.fromBase &&
			toBase == other.toBase
		) ? true : false;
	}
};
