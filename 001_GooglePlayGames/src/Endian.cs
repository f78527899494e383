/// <summary>
/// String values that ByteArray.endian is compared against to choose byte order.
/// </summary>
public class Endian
{
	public const string BIG_ENDIAN = "bigEndian";
	public const string LITTLE_ENDIAN = "littleEndian";
	
}
