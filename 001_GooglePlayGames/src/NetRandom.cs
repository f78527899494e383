/*
 * 16-bit linear congruential generator: the seed comes from a numeric argument or the current time
 * and is cut to 16 bits, and each get16 computes seed * 15189 + 1 modulo 65536. get8 derives a
 * byte from a get16 draw. test fills a 256-bucket histogram from 10000 get8 draws, repeated for
 * 100 time-seeded generators.
 */
using System.Collections;

public class NetRandom {
	public static int NUM_INIT_RAND = 5;
	private static uint _RAND_VAL_MUL = 15189;
	private static uint _RAND_VAL_ADD = 1;
//--- Inner methods ------------------------
	private uint _seed;
	
	public NetRandom(object seed = null) {
		if (seed is uint || seed is int || seed is float) {
			_seed = AScomp.toUint(seed);
		} else {
			_seed = AScomp.toUint(new AsDate().time);
		}
		// Keeps only the low 16 bits, whatever the seed's source.
		_seed &= 0xffff;
	}
	
	public uint get16() {
		// The mask is the modulo 65536 step, so the result stays within 0 to 65535.
		_seed = ((_RAND_VAL_MUL * _seed + _RAND_VAL_ADD) & 0xffff);
		return _seed;
	}
	
	public uint get8() {
		return ASutil.UShiftInt(get16(), 8);
	}
	
	public static void test() {
		for (var testloop = 0; testloop < 100; ++testloop) {
			var rand = new NetRandom();
			
			ArrayList count;
			int i;
			count = new ArrayList();
			
			for (i = 0; i < 256; ++i) {
				count.Add(0);
			}
			
			ArrayList keep = new ArrayList();
			
			for (i = 0; i < 10000; ++i) {
				var num = AScomp.toInt(rand.get8());
				count[num] = AScomp.toInt(count[num]) + 1;
				keep.Add(num);
			}
			
			var bPrintf = true;
			if (bPrintf) {
				var buf = string.Empty;
				for (i = 0; i < 256; ++i) {
					buf += Printf.printf("%4d ", count[i]);
					if( (i+1)%16 == 0) {
						buf = string.Empty;
					}
				}
			}
		}
	}
}
