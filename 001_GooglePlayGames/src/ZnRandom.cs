/*
 * Generates pseudo-random numbers with a 32-bit linear congruential generator whose state is the
 * seed, and offers a shared instance created on first use. Each draw advances the state once.
 * get16, get8 and getRange16 derive narrower values from that one step.
 */
using UnityEngine;

public class ZnRandom
{
	/// <summary>
	/// Multiplier and increment of the recurrence seed = seed × 69069 + 1. It is computed in uint,
	/// so it wraps modulo 2^32.
	/// </summary>
	private	const uint	_RAND_VAL_MUL	= 69069;
	private	const uint	_RAND_VAL_ADD	= 1;
	private	const uint	_RANGE_DIV		= 65536;

	private uint _seed = 0;

	//------------------------------------------------------
	/**
	 * 乱数のシードが指定されていない場合の初期化.
	 */
	//------------------------------------------------------
	public ZnRandom() : this(null) { }

	//------------------------------------------------------
	/**
	 * 乱数の初期化.
	 */
	//------------------------------------------------------
	public ZnRandom(uint? seed)
	{
		if ( seed != null ) {
			_seed = AScomp.toUint( seed );
		} else {
			// Without a seed, the elapsed milliseconds are added in at four byte offsets, and bits
			// shifted past 32 are dropped. Example: temp 1 gives 0x01010101.
			uint temp = AScomp.toUint( Time.realtimeSinceStartup * 1000f );
			_seed = ( temp << 24 ) + ( temp << 16 ) + ( temp << 8 ) + ( temp );
		}
	}

	private static ZnRandom _globalInstance = null;

	//-----------------------------------------------------
	/**
	 * 全体で1つのインスタンスを返す
	 */
	//-----------------------------------------------------
	public static ZnRandom globalInstance()
	{
		// Created on the first call with a time-based seed. No lock guards concurrent first calls.
		if ( _globalInstance == null ) {
			_globalInstance = new ZnRandom();
		}
		return _globalInstance;
	}

	//プロパティ
	//------------------------------------------------------
	/**
	 * シードの取得・設定.
	 */
	//------------------------------------------------------
	public uint seed
	{
		get {
			return _seed;
		}
		set {
			_seed = value;
		}
	}

	//------------------------------------------------------
	/**
	 * 32bit乱数取得.
	 */
	//------------------------------------------------------
	public uint get32()
	{
		// Example: from seed 0 the draws are 1, then 69070.
		_seed = (_RAND_VAL_MUL * _seed) + (_RAND_VAL_ADD);

		return _seed;
	}

	//------------------------------------------------------
	/**
	 * 16bit乱数取得.
	 */
	//------------------------------------------------------
	public uint get16()
	{
		return ASutil.UShiftInt( get32(), 16 );
	}

	//------------------------------------------------------
	/**
	 * 8bit乱数取得.
	 */
	//------------------------------------------------------
	public uint get8()
	{
		return ASutil.UShiftInt( get32(), 24 );
	}

	//===========================================================
	// in/uint 型の値を取得する  .

	//------------------------------------------------------
	/**
	 * 乱数取得.
	 */
	//------------------------------------------------------
	public uint getRange16( uint min, uint max )
	{
		uint r16 = this.get16();
		// Scales the 16-bit value into the span max - min + 1 and adds min. Example: min 1, max 6
		// and r16 32768 give 32768 × 6 / 65536 = 3, returned as 4.
		return AScomp.toUint( ( r16 * ( max - min + 1 ) ) / _RANGE_DIV ) + min;
	}
	public int getRange16(int min, int max)
	{
		uint d = this.getRange16(AScomp.toUint(min), AScomp.toUint(max));
		return AScomp.toInt(d);
	}
	public int getRange16( float min, float max ) {
		uint d = this.getRange16( AScomp.toUint( min ), AScomp.toUint( max ) );
		return AScomp.toInt( d );
	}

}
