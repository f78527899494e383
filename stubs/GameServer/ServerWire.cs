// Stands in for the game's server, which is not rebuilt: the server's half of the client's wire format
// (NetSender), built on the client's own ByteArray, BinSerializer, Crc32 and NetRandom.
using System.Collections;

public class ServerWire
{
	/// <summary>
	/// The fixed code that the CRC32 is taken over with (NetManager.FIXED_CODE, NetSender).
	/// </summary>
	public const uint FIXED_CODE = 0x6A5EBA11;

	/// <summary>
	/// XORs the bytes with the NetRandom stream seeded by the crypt key, as NetSender._cryptData does.
	/// </summary>
	public static ByteArray crypt(ByteArray src, uint cryptKey)
	{
		NetRandom random = new NetRandom(cryptKey);
		for (uint i = 0; i < NetRandom.NUM_INIT_RAND; i++) {
			random.get16();
		}
		ByteArray dst = new ByteArray();
		dst.endian = "bigEndian";
		for (uint i = 0; i < src.length; i++) {
			dst.write(i, (src.bytes[i] ^ (int)random.get8()) & 0xFF);
		}
		return dst;
	}

	/// <summary>
	/// Appends the CRC32 taken over the data followed by the fixed code.
	/// </summary>
	public static void appendCrc(ByteArray data)
	{
		data.endian = "bigEndian";
		data.position = (uint)data.length;
		data.writeUnsignedInt(FIXED_CODE);
		uint crc = Crc32.calc(data);
		data.length = data.length - 4;
		data.position = (uint)data.length;
		data.writeUnsignedInt(crc);
	}

	/// <summary>
	/// Checks and removes the trailing CRC32; false when it does not match.
	/// </summary>
	public static bool takeCrc(ByteArray data)
	{
		if (data.length < 4) {
			return false;
		}
		data.endian = "bigEndian";
		data.position = (uint)(data.length - 4);
		uint crcRecv = data.readUnsignedInt();
		data.length = data.length - 4;
		data.position = (uint)data.length;
		data.writeUnsignedInt(FIXED_CODE);
		uint crc = Crc32.calc(data);
		data.length = data.length - 4;
		return crc == crcRecv;
	}

	/// <summary>
	/// Reads a request body: session id, packet key, then the crypted data. The data is tried with
	/// each key in turn; the key whose CRC matches is returned in usedKey. Null when none matches.
	/// </summary>
	public static Hashtable readRequest(byte[] body, uint[] keys, out uint sessionId, out uint packetKey, out uint usedKey)
	{
		ByteArray all = new ByteArray();
		all.Set(body);
		all.endian = "bigEndian";
		all.position = 0;
		sessionId = all.readUnsignedInt();
		packetKey = all.readUnsignedInt();
		usedKey = 0;
		if (all.length <= 8) {
			return null;
		}
		ByteArray data = new ByteArray();
		data.writeBytes(all, 8);

		foreach (uint key in keys) {
			try {
				ByteArray plain = crypt(data, key);
				plain.uncompress();
				if (!takeCrc(plain)) {
					continue;
				}
				Hashtable param = BinSerializer.deserialize(plain, 0) as Hashtable;
				if (param != null) {
					usedKey = key;
					return param;
				}
			} catch (System.Exception) {
				// Another key, or a broken request.
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a response body: the error code, then (when 0) the protocol id and the serialised
	/// Hashtable with its CRC32, compressed and crypted, as NetSender._byteArrayToResult reads it.
	/// </summary>
	public static byte[] writeResponse(int errorCode, int protocolId, Hashtable data, uint cryptKey)
	{
		ByteArray res = new ByteArray();
		res.endian = "bigEndian";
		res.writeInt(errorCode);
		if (errorCode == 0) {
			ByteArray plain = new ByteArray();
			plain.endian = "bigEndian";
			plain.writeInt(protocolId);
			plain.writeBytes(BinSerializer.serialize(data, false));
			appendCrc(plain);
			plain.compress();
			res.writeBytes(crypt(plain, cryptKey));
		}
		return res.Get();
	}

	/// <summary>
	/// The crypt key that the client derives from the shared security key after protocol 1009.
	/// </summary>
	public static uint sharedCryptKey(string sharedSecurityKey)
	{
		ByteArray byteArray = new ByteArray();
		byteArray.writeUTFBytes(sharedSecurityKey);
		byteArray.position = 0;
		uint securityKey = Crc32.calc(byteArray) & 65535;
		return (securityKey == 0) ? 1 : securityKey;
	}
}
