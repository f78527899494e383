/*
 * Weighted and percentage random draws using ZnRandom's global instance. createLotInfo turns a
 * list into integer weights plus their sum, and decideByLot picks an index with probability
 * proportional to its weight.
 */
using System.Collections;

public class LotInfo {
	public ArrayList	m_aFrequency;
	public int			m_totalFrequency;
	public int			m_lotValue;
	
	public LotInfo( ArrayList aFrequency = null, int totalFrequency = 0, int lotValue = -1 ) {
		m_aFrequency		= aFrequency;
		m_totalFrequency	= totalFrequency;
		m_lotValue			= lotValue;
	}
}

public class LotUtil {
	public delegate int ValueGetFunc( object obj );
	
	public LotUtil() {
	}
	
	public static LotInfo createLotInfo( ArrayList aObj, string propertyName ) {
		int totalFrequency = 0;
		ArrayList aFrequency = new ArrayList();
		foreach( Hashtable ht in aObj ) {
			int val = AScomp.toInt( ht[propertyName] );
			aFrequency.Add( val );
			totalFrequency += val;
		}
		
		LotInfo info = new LotInfo( aFrequency, totalFrequency );
		return info;
	}
	
	public static LotInfo createLotInfo( ArrayList aObj, ValueGetFunc getFunc ) {
		int totalFrequency = 0;
		ArrayList aFrequency = new ArrayList();
		foreach( object obj in aObj ) {
			int val = getFunc( obj );
			aFrequency.Add( val );
			totalFrequency += val;
		}
		
		LotInfo info = new LotInfo( aFrequency, totalFrequency );
		return info;
	}
	
	public static int decideByLot( LotInfo info ) {
		// A non-negative m_lotValue replaces the random draw, which fixes the result.
		int lotVal = info.m_lotValue;
		if( lotVal < 0 ) {
			lotVal = ZnRandom.globalInstance().getRange16( 0, info.m_totalFrequency - 1);
		}
		// 総当たり
		int totalFrequency = 0;
		int cnt = info.m_aFrequency.Count;
		// Weights [3,1,6] with lotVal 3 give running sums 3 then 4, so index 1 is returned; -1
		// means lotVal reached the total.
		for( int idx = 0; idx < cnt; idx++ ) {
			totalFrequency += AScomp.toInt( info.m_aFrequency[idx] );
			if( lotVal < totalFrequency ) {
				return idx;
			}
		}
		return -1;
	}
	
	// 確立を元に、抽選する。
	// percent：数字は0.0〜100.0の間で設定。
	// mag : percentの値の少数を役立つ場合に使用。10なら小数点1桁、100なら小数点2桁を対象とする。
	public static bool lotNumber( float percent, float mag = 10.0f ) {
		// percent 12.5 with mag 10 compares a draw from 0..999 against 125.
		int intResult = ZnRandom.globalInstance().getRange16( 0, AScomp.toInt(100.0f * mag) - 1);
		return intResult < AScomp.toInt( percent * mag );
	}
	
	// percent：0.0〜1.0
	// num : 何桁まで抽選するか。10なら1桁、100なら2桁、1000は3桁
	public static bool lotNumberDigit( float percent, int num ) {
		// The low 24 bits scaled by num give an integer from 0 to num-1; percent 0.25 with num 100
		// succeeds when it is below 25.
		int lotVal = AScomp.toInt( ZnRandom.globalInstance().get32() ) & 0x00ffffff;
		double d = System.Math.Floor( ( (double)lotVal / 0x01000000 ) * num );
		return d < (double)percent * num;
	}
	
	public static bool lotIntPercentage( int percent ) {
		// A draw from 0..99 succeeds for percent of the 100 values; the permillage version below
		// works the same over 0..999.
		int intResult = ZnRandom.globalInstance().getRange16( 0, 99 );
		return intResult < percent;
	}
	
	public static bool lotIntPermillage( int permill ) {
		int intResult = ZnRandom.globalInstance().getRange16( 0, 999 );
		return intResult < permill;
	}
}
