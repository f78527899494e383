//----------------------------------------------------------------------
// @ プレイスペック
//----------------------------------------------------------------------
public class PlaceSpec
{

	public int world;
	public int area;
	public int baseId;

	//----------------------------------------------------------------------
	// @ コンストラクタ
	//----------------------------------------------------------------------
	public PlaceSpec(int worldArg = -1, int areaArg = -1, int baseArg = -1)
	{
		world = worldArg;
		area = areaArg;
		baseId = baseArg;
	}

	//----------------------------------------------------------------------
	// @ プレイスID取得
	//----------------------------------------------------------------------
	public int m_placeId
	{
		get
		{
			// Packs each field's low 8 bits: world 1, area 2, base 3 give 0x010203 (66051). Values
			// outside 0–255 lose their high bits, so -1 becomes 0xFF.
			return ((world & 0xff) << 16) | ((area & 0xff) << 8) | (baseId & 0xff);
		}
	}

	//----------------------------------------------------------------------
	// @ 複製
	//----------------------------------------------------------------------
	public PlaceSpec clone()
	{
		// Copies the three fields into a new instance.
		return
			new PlaceSpec(
				world,
				area,
				baseId
			);
	}

	//----------------------------------------------------------------------
	// @ 情報を比較して、同じかどうか
	//----------------------------------------------------------------------
	public bool isEqual(PlaceSpec other)
	{
		// All three fields must match; other must not be null.
		return (
			world == other.world &&
			area == other.area &&
			baseId == other.baseId
		) ? true : false;
	}

	//----------------------------------------------------------------------
	// @ スぺッククラスのIDから、スぺックへ変更する
	//----------------------------------------------------------------------
	public static PlaceSpec getSpecFromId(int id)
	{
		// Inverse of m_placeId for fields in 0–255: 0x010203 gives world 1, area 2, base 3. Bits
		// above 24 are ignored, and a packed 0xFF comes back as 255, not -1.
		return (
			new PlaceSpec() {
				world =	(id & 0xff0000) >> 16,
				area =	(id &   0xff00) >>  8,
				baseId = (id &     0xff)
			}
		);
	}

	//----------------------------------------------------------------------
	// @ 情報を比較して、同じかどうか
	//----------------------------------------------------------------------
	public bool isArea(PlaceSpec other)
	{
		// Ignores baseId.
		return (
			world == other.world &&
			area == other.area
		) ? true : false;
	}
}
