/*
 * Static tweening helpers. They cover linear interpolation between two frames with an optional
 * midpoint bulge, in integer and float forms, plus a proportional value and stepwise deceleration
 * toward a target for numbers and points. A symmetric ease-in-out curve and clamped ratio blending
 * complete the set.
 */
using UnityEngine;


public class Interpolate {
	public Interpolate() {
	}
	
	// 整数補間
	public static int Get( int startFrame, int endFrame, int startVal, int endVal, int shift, int frame ) {
		// A reversed range is mirrored: start 10, end 0, frame 3 becomes frame 7 on 0..10, so the
		// result lies 70% of the way from startVal to endVal.
		if( startFrame > endFrame ){
			frame = startFrame - frame + endFrame;
			int n = startFrame;
			startFrame = endFrame;
			endFrame = n;
		}
		if( startFrame >= frame ) return startVal;
		if( endFrame <= frame ) return endVal;
		
		int dt  = endFrame - startFrame;
		int dv  = endVal - startVal;
		int df  = frame - startFrame;
		int val = startVal + dv * df / dt;
		// The shift term is shift*4*t*(1-t), zero at both ends and exactly shift at the midpoint;
		// with frames 0..10, values 0..100, shift 256 and frame 5 it gives 50 + 256*512*5/10/256 =
		// 306.
		if( shift != 0 ) {
			val += shift * ( 1024 - 1024 * df / dt ) * df / dt / 256;
		}
		return val;
	}
	
	// 小数点補間
	public static float GetF( int startFrame, int endFrame, float startVal, float endVal, float shift, int frame ) {
		if( startFrame > endFrame ){
			frame = startFrame - frame + endFrame;
			int n = startFrame;
			startFrame = endFrame;
			endFrame = n;
		}
		if( startFrame >= frame ) return startVal;
		if( endFrame <= frame ) return endVal;
		
		float dt  = AScomp.toFloat( endFrame - startFrame );
		float dv  = endVal - startVal;
		float df  = AScomp.toFloat( frame - startFrame );
		float val = startVal + dv * df / dt;
		if( shift != 0f ) {
			val += shift * ( 1024f - 1024f * df / dt ) * df / dt / 256f;
		}
		return val;
	}
	
	/// <summary>
	/// Integer result, truncated toward zero; endFrame must be non-zero.
	/// </summary>
	public static int GetZ( int endFrame, int endVal, int frame ) {
		return endVal * frame / endFrame;
	}
	
	/// <summary>
	/// Each call moves ratio of the remaining gap, capped at speedMax when that is positive, and
	/// snaps to endVal once the gap is within diffMin: now 0, end 100, ratio 0.2 gives 20, or 10
	/// with speedMax 10.
	/// </summary>
	public static float getDecelerationN( float nowVal, float endVal, float ratio, float diffMin, float speedMax = 0f ) {
		if( nowVal != endVal ) {
			float vd  = endVal - nowVal;
			float vda = vd < 0f ? -vd : vd;
			if( vda > diffMin ) {
				float vm;
				if( speedMax > 0f && vda * ratio > speedMax ) {
					vm = ( vd > 0f ) ? speedMax : -speedMax;
				} else {
					vm = vd * ratio;
				}
				return nowVal + vm;
			}
		}
		return endVal;
	}
	
	public static float getDeceleration2N( float nowVal, float endVal, float ratio, float diffMin, float speedMax = 0f ) {
		float vd  = endVal - nowVal;
		if( Mathf.Abs( AScomp.toFloat(vd) ) > diffMin ) {
			float vm = vd * ratio;
			if( speedMax > 0f ) {
				vm = ZnUtils.limitNumber( vm, -speedMax, speedMax );
			}
			return nowVal + vm;
		}
		return endVal;
	}
	
	public static AsPoint getDeceleration2Pos( AsPoint nowPos, AsPoint endPos, float ratio, float diffMin, float speedMax = 0f ) {
		AsPoint retPos;
		float vd  = AsPoint.distance( nowPos, endPos );
		if( vd > diffMin ) {
			// The distance to endPos is halved, or cut by at most speedMax, and the new point is
			// placed that far from endPos on the line toward nowPos.
			vd = getDeceleration2N( vd, 0f, 0.5f, diffMin, speedMax );
			retPos = nowPos.subtract( endPos );
			retPos.normalize( vd );
			retPos = endPos.add( retPos );
		} else {
			retPos = endPos.clone();
		}
		return retPos;
	}
	
	public static float getEasingN( int startFrame, int endFrame, float startVal, float endVal, float power, int frame ) {
		if( startFrame >= frame ) return startVal;
		if( endFrame <= frame ) return endVal;
		float dt = AScomp.toFloat( frame - startFrame ) / AScomp.toFloat( endFrame - startFrame );
		// For t up to 0.5 this yields (2t)^power/2, mirrored above 0.5; power 2 at t 0.25 gives
		// 0.125.
		float tmp = Mathf.Pow( 1f - Mathf.Abs( AScomp.toFloat(dt * 2f - 1f) ), power );
		dt = ( dt > 0.5f ) ? (1f - tmp * 0.5f) : (tmp * 0.5f);
		float val = startVal + ( endVal - startVal ) * dt;
		return val;
	}
	
	public static float getRatioN( float startVal, float endVal, float ratio ) {
		if( ratio <= 0 ) return startVal;
		if( ratio >= 1 ) return endVal;
		float val = startVal + ( endVal - startVal ) * ratio;
		return val;
	}
}
