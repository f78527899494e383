/*
 * Computes an MD5 hex digest of a string. hash writes the string's bytes into a ByteArray,
 * _makeWorkBlocks packs them into padded 32-bit words, and _hashBinary runs four rounds of 16
 * steps over each 16-word block before _toHex prints the four state words. The step helpers _ff,
 * _gg, _hh and _ii share one shape and differ only in their mixing function. No state is kept on
 * the instance, so one MD5 object can hash any number of strings. test checks one known input
 * against its digest.
 */
using pumpkin.events;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.net;
using pumpkin.text;
using System.Collections;
public class MD5
{
	/// <summary>
	/// Index 0 to 15 maps a nibble to its lowercase hex digit.
	/// </summary>
	private const string _hexChars = "0123456789abcdef";

	public MD5()
	{
	}

	/// <summary>
	/// Self-check through DebugUtil.assert; a changed round constant, rotation amount or byte order
	/// makes it fail.
	/// </summary>
	public static void test()
	{
		string input = "abcdefghijklmnopqrstuvwxyz";
		string expected = "c3fcd3d76192e4007dfb496cca67e13b";
		MD5 md = new MD5();
		DebugUtil.assert(md.hash(input) == expected, "MD5.as:22");
	}

	/// <summary>
	/// Digests the bytes that writeUTFBytes writes for s, not its UTF-16 chars.
	/// </summary>
	public string hash(string s)
	{
		ByteArray byteArray = new ByteArray();
		byteArray.writeUTFBytes(s);
		return this._hashBinary(byteArray);
	}

	private string _hashBinary(ByteArray s)
	{
		// The four state words start at the MD5 initial values and carry over from block to block;
		// the digest is their final values.
		uint wordA = 1732584193u;
		uint wordB = 4023233417u;
		uint wordC = 2562383102u;
		uint wordD = 271733878u;
		uint[] blocks = this._makeWorkBlocks(s);
		int blockLength = blocks.Length;
		// blocks.Length is always a multiple of 16, so each pass reads exactly one 64-byte block.
		for (int offset = 0; offset < blockLength; offset += 16)
		{
			// Saved so the block's result can be added back at the end; without this the block
			// would overwrite the hash instead of extending it.
			uint savedA = wordA;
			uint savedB = wordB;
			uint savedC = wordC;
			uint savedD = wordD;
			// Round 1 reads the words in order with rotations 7, 12, 17 and 22; the state words
			// change roles every step, so the argument order must not change.
			wordA = this._ff(wordA, wordB, wordC, wordD, blocks[offset], 7u, 3614090360u);
			wordD = this._ff(wordD, wordA, wordB, wordC, blocks[offset + 1], 12u, 3905402710u);
			wordC = this._ff(wordC, wordD, wordA, wordB, blocks[offset + 2], 17u, 606105819u);
			wordB = this._ff(wordB, wordC, wordD, wordA, blocks[offset + 3], 22u, 3250441966u);
			wordA = this._ff(wordA, wordB, wordC, wordD, blocks[offset + 4], 7u, 4118548399u);
			wordD = this._ff(wordD, wordA, wordB, wordC, blocks[offset + 5], 12u, 1200080426u);
			wordC = this._ff(wordC, wordD, wordA, wordB, blocks[offset + 6], 17u, 2821735955u);
			wordB = this._ff(wordB, wordC, wordD, wordA, blocks[offset + 7], 22u, 4249261313u);
			wordA = this._ff(wordA, wordB, wordC, wordD, blocks[offset + 8], 7u, 1770035416u);
			wordD = this._ff(wordD, wordA, wordB, wordC, blocks[offset + 9], 12u, 2336552879u);
			wordC = this._ff(wordC, wordD, wordA, wordB, blocks[offset + 10], 17u, 4294925233u);
			wordB = this._ff(wordB, wordC, wordD, wordA, blocks[offset + 11], 22u, 2304563134u);
			wordA = this._ff(wordA, wordB, wordC, wordD, blocks[offset + 12], 7u, 1804603682u);
			wordD = this._ff(wordD, wordA, wordB, wordC, blocks[offset + 13], 12u, 4254626195u);
			wordC = this._ff(wordC, wordD, wordA, wordB, blocks[offset + 14], 17u, 2792965006u);
			wordB = this._ff(wordB, wordC, wordD, wordA, blocks[offset + 15], 22u, 1236535329u);
			// Round 2 starts at word 1 and steps by 5 modulo 16, with rotations 5, 9, 14 and 20.
			wordA = this._gg(wordA, wordB, wordC, wordD, blocks[offset + 1], 5u, 4129170786u);
			wordD = this._gg(wordD, wordA, wordB, wordC, blocks[offset + 6], 9u, 3225465664u);
			wordC = this._gg(wordC, wordD, wordA, wordB, blocks[offset + 11], 14u, 643717713u);
			wordB = this._gg(wordB, wordC, wordD, wordA, blocks[offset], 20u, 3921069994u);
			wordA = this._gg(wordA, wordB, wordC, wordD, blocks[offset + 5], 5u, 3593408605u);
			wordD = this._gg(wordD, wordA, wordB, wordC, blocks[offset + 10], 9u, 38016083u);
			wordC = this._gg(wordC, wordD, wordA, wordB, blocks[offset + 15], 14u, 3634488961u);
			wordB = this._gg(wordB, wordC, wordD, wordA, blocks[offset + 4], 20u, 3889429448u);
			wordA = this._gg(wordA, wordB, wordC, wordD, blocks[offset + 9], 5u, 568446438u);
			wordD = this._gg(wordD, wordA, wordB, wordC, blocks[offset + 14], 9u, 3275163606u);
			wordC = this._gg(wordC, wordD, wordA, wordB, blocks[offset + 3], 14u, 4107603335u);
			wordB = this._gg(wordB, wordC, wordD, wordA, blocks[offset + 8], 20u, 1163531501u);
			wordA = this._gg(wordA, wordB, wordC, wordD, blocks[offset + 13], 5u, 2850285829u);
			wordD = this._gg(wordD, wordA, wordB, wordC, blocks[offset + 2], 9u, 4243563512u);
			wordC = this._gg(wordC, wordD, wordA, wordB, blocks[offset + 7], 14u, 1735328473u);
			wordB = this._gg(wordB, wordC, wordD, wordA, blocks[offset + 12], 20u, 2368359562u);
			// Round 3 starts at word 5 and steps by 3 modulo 16, with rotations 4, 11, 16 and 23.
			wordA = this._hh(wordA, wordB, wordC, wordD, blocks[offset + 5], 4u, 4294588738u);
			wordD = this._hh(wordD, wordA, wordB, wordC, blocks[offset + 8], 11u, 2272392833u);
			wordC = this._hh(wordC, wordD, wordA, wordB, blocks[offset + 11], 16u, 1839030562u);
			wordB = this._hh(wordB, wordC, wordD, wordA, blocks[offset + 14], 23u, 4259657740u);
			wordA = this._hh(wordA, wordB, wordC, wordD, blocks[offset + 1], 4u, 2763975236u);
			wordD = this._hh(wordD, wordA, wordB, wordC, blocks[offset + 4], 11u, 1272893353u);
			wordC = this._hh(wordC, wordD, wordA, wordB, blocks[offset + 7], 16u, 4139469664u);
			wordB = this._hh(wordB, wordC, wordD, wordA, blocks[offset + 10], 23u, 3200236656u);
			wordA = this._hh(wordA, wordB, wordC, wordD, blocks[offset + 13], 4u, 681279174u);
			wordD = this._hh(wordD, wordA, wordB, wordC, blocks[offset], 11u, 3936430074u);
			wordC = this._hh(wordC, wordD, wordA, wordB, blocks[offset + 3], 16u, 3572445317u);
			wordB = this._hh(wordB, wordC, wordD, wordA, blocks[offset + 6], 23u, 76029189u);
			wordA = this._hh(wordA, wordB, wordC, wordD, blocks[offset + 9], 4u, 3654602809u);
			wordD = this._hh(wordD, wordA, wordB, wordC, blocks[offset + 12], 11u, 3873151461u);
			wordC = this._hh(wordC, wordD, wordA, wordB, blocks[offset + 15], 16u, 530742520u);
			wordB = this._hh(wordB, wordC, wordD, wordA, blocks[offset + 2], 23u, 3299628645u);
			// Round 4 starts at word 0 and steps by 7 modulo 16, with rotations 6, 10, 15 and 21.
			wordA = this._ii(wordA, wordB, wordC, wordD, blocks[offset], 6u, 4096336452u);
			wordD = this._ii(wordD, wordA, wordB, wordC, blocks[offset + 7], 10u, 1126891415u);
			wordC = this._ii(wordC, wordD, wordA, wordB, blocks[offset + 14], 15u, 2878612391u);
			wordB = this._ii(wordB, wordC, wordD, wordA, blocks[offset + 5], 21u, 4237533241u);
			wordA = this._ii(wordA, wordB, wordC, wordD, blocks[offset + 12], 6u, 1700485571u);
			wordD = this._ii(wordD, wordA, wordB, wordC, blocks[offset + 3], 10u, 2399980690u);
			wordC = this._ii(wordC, wordD, wordA, wordB, blocks[offset + 10], 15u, 4293915773u);
			wordB = this._ii(wordB, wordC, wordD, wordA, blocks[offset + 1], 21u, 2240044497u);
			wordA = this._ii(wordA, wordB, wordC, wordD, blocks[offset + 8], 6u, 1873313359u);
			wordD = this._ii(wordD, wordA, wordB, wordC, blocks[offset + 15], 10u, 4264355552u);
			wordC = this._ii(wordC, wordD, wordA, wordB, blocks[offset + 6], 15u, 2734768916u);
			wordB = this._ii(wordB, wordC, wordD, wordA, blocks[offset + 13], 21u, 1309151649u);
			wordA = this._ii(wordA, wordB, wordC, wordD, blocks[offset + 4], 6u, 4149444226u);
			wordD = this._ii(wordD, wordA, wordB, wordC, blocks[offset + 11], 10u, 3174756917u);
			wordC = this._ii(wordC, wordD, wordA, wordB, blocks[offset + 2], 15u, 718787259u);
			wordB = this._ii(wordB, wordC, wordD, wordA, blocks[offset + 9], 21u, 3951481745u);
			// The algorithm relies on these uint additions wrapping modulo 2^32.
			wordA += savedA;
			wordB += savedB;
			wordC += savedC;
			wordD += savedD;
		}
		// The words go out in A, B, C, D order, each printed low byte first.
		return this._toHex(wordA, false) + this._toHex(wordB, false) + this._toHex(wordC, false) + this._toHex(wordD, false);
	}

	private uint _getArray(ArrayList x, int i)
	{
		object obj = ASutil.GetArray(x, i);
		uint result;
		if (obj == null)
		{
			result = 0u;
		}
		else
		{
			result = AScomp.toUint(obj);
		}
		return result;
	}

	/// <summary>
	/// Bitwise select: where x has a 1 the result takes y's bit, otherwise z's.
	/// </summary>
	private uint _f(uint x, uint y, uint z)
	{
		return z ^ (x & (y ^ z));
	}

	/// <summary>
	/// One step: a plus the mixing of b, c and d, plus the message word x and the constant t,
	/// rotated left by s, then b is added.
	/// </summary>
	private uint _ff(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
	{
		uint sum = a + AScomp.toUint(this._f(b, c, d)) + x + t;
		return this._rollLeft(sum, s) + b;
	}

	/// <summary>
	/// Bitwise select with z as the chooser: x's bit where z is 1, otherwise y's.
	/// </summary>
	private uint _g(uint x, uint y, uint z)
	{
		return y ^ (z & (x ^ y));
	}

	private uint _gg(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
	{
		uint sum = a + AScomp.toUint(this._g(b, c, d)) + x + t;
		return this._rollLeft(sum, s) + b;
	}

	/// <summary>
	/// Parity of the three words.
	/// </summary>
	private uint _h(uint x, uint y, uint z)
	{
		return x ^ y ^ z;
	}

	private uint _hh(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
	{
		uint sum = a + AScomp.toUint(this._h(b, c, d)) + x + t;
		return this._rollLeft(sum, s) + b;
	}

	private uint _i(uint x, uint y, uint z)
	{
		return y ^ (x | ~z);
	}

	private uint _ii(uint a, uint b, uint c, uint d, uint x, uint s, uint t)
	{
		uint sum = a + AScomp.toUint(this._i(b, c, d)) + x + t;
		return this._rollLeft(sum, s) + b;
	}

	/// <summary>
	/// Lays out the padded message. Byte n goes to word n/4 at bit (n%4)*8, a byte 128 follows the
	/// data, and word lengthIndex holds the length in bits. lengthIndex =
	/// ((bitLength+64)&gt;&gt;&gt;9)*16+14 puts that word second to last in the final block. For 3
	/// bytes, bitLength 24 gives index 14 and 16 words. For 56 bytes, 448+64=512 shifts to 1,
	/// giving index 30 and 32 words, because the padding byte and the length no longer fit in one
	/// block.
	/// </summary>
	private uint[] _makeWorkBlocks(ByteArray s)
	{
		int bitLength = s.length * 8;
		int lengthIndex = AScomp.toInt(ASutil.UShiftInt(AScomp.toUint(bitLength) + 64u, 9) << 4) + 14;
		// Rounds up to whole 16-word blocks; a new uint array starts at zero, so every word not
		// set below, including the one after the length, stays 0.
		uint[] blocks = new uint[(lengthIndex + 15) / 16 * 16];
		uint mask = 255u;
		int index = 0;
		uint bits = 0u;
		for (int bit = 0; bit < bitLength; bit += 8)
		{
			index = bit >> 5;
			// Masks the value to one byte and shifts it into its little-endian place; the OR keeps
			// earlier bytes of the same word.
			bits = ((s.bytes[bit / 8] & mask) << bit % 32);
			blocks[index] = (AScomp.toUint(blocks[index]) | bits);
		}
		index = AScomp.toInt(bitLength >> 5);
		// The padding byte goes right after the last data byte; for example, bitLength 24 sets the
		// top byte of word 0.
		bits = AScomp.toUint(128 << bitLength % 32);
		blocks[index] = (AScomp.toUint(blocks[index]) | bits);
		index = AScomp.toInt(ASutil.UShiftInt(AScomp.toUint(bitLength) + 64u, 9) << 4) + 14;
		bits = AScomp.toUint(bitLength);
		blocks[index] = (uint)bitLength;
		return blocks;
	}

	/// <summary>
	/// Rotates left by n; every caller here passes n from 4 to 23, so neither shift is by 32.
	/// </summary>
	private uint _rollLeft(uint x, uint n)
	{
		return x << AScomp.toInt(n) | ASutil.UShiftInt(x, 32 - AScomp.toInt(n));
	}

	/// <summary>
	/// Prints each of the four bytes of num as two hex digits, high nibble first; with bigEndian
	/// false the lowest byte comes first, so 0x04030201 gives "01020304".
	/// </summary>
	private string _toHex(uint num, bool bigEndian = false)
	{
		string hex = string.Empty;
		int index = 0;
		if (bigEndian)
		{
			index = 0;
			while (index < 4)
			{
				hex = hex + AScomp.charAt(_hexChars, AScomp.toInt((num >> (3 - AScomp.toInt(index)) * 8 + 4 & 15u))) + AScomp.charAt(_hexChars, AScomp.toInt((num >> (3 - index) * 8 & 15u)));
				index++;
			}
		}
		else
		{
			index = 0;
			while (index < 4)
			{
				hex = hex + AScomp.charAt(_hexChars, AScomp.toInt(num >> index * 8 + 4) & 15) + AScomp.charAt(_hexChars, AScomp.toInt((num >> index * 8 & 15u)));
				index++;
			}
		}
		return hex;
	}
}
