/*
 * Lays out a nine-slice frame: children of _BaseMc named _Name plus 0 to 8 form a 3 by 3 grid.
 * Update stretches the middle row and column so the whole spans _Size while the corners keep their
 * size. First it hides, in each part, display objects at negative x or y, then it measures the
 * parts at scale 1 and repositions them.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.swf;

public class Scale9Mc
{
	public static void Update( MovieClip _BaseMc, string _Name, AsPoint _Size )
	{
		MovieClip Mc = _BaseMc;
		// プレビュー用のＭＣコンテンツを設定
		// プレビュー用ＭＣコンテンツをテクスチャを保持しているのでサイズ保持する
		MovieClip preMc;
		for ( int i = 0; i < 9; i++ ) {
			ArrayList instanceList = new ArrayList();
			preMc = Mc.getChildByName( _Name + i ) as MovieClip;
			preMc.setHalfTexelShift( true );
			ASutil.swfChildAccess( preMc, ( DisplayObject _Dp ) => {
				// std用の原点配置　左→右へ
				{
					// Matches are only collected here and hidden after ASutil.swfChildAccess
					// returns.
					if ( _Dp.x < 0 || _Dp.y < 0 ) {
						instanceList.Add( _Dp );
					}
		         }
				// 継続
				return true;
			} );
			foreach ( DisplayObjectContainer image in instanceList ) {
				image.visible = false;
			}
		}
		Mc.scaleX = 1.0f;
		Mc.scaleY = 1.0f;
		MovieClip mc0 = Mc.getChildByName( _Name + "0" ) as MovieClip;
		MovieClip mc1 = Mc.getChildByName( _Name + "1" ) as MovieClip;
		MovieClip mc2 = Mc.getChildByName( _Name + "2" ) as MovieClip;
		MovieClip mc0b = Mc.getChildByName( _Name + "0" ) as MovieClip;
		MovieClip mc3 = Mc.getChildByName( _Name + "3" ) as MovieClip;
		MovieClip mc6 = Mc.getChildByName( _Name + "6" ) as MovieClip;
		// 基本サイズの取得
		float w0 = mc0.width;
		float w1 = mc1.width;
		float w2 = mc2.width;
		float h0 = mc0b.height;
		float h3 = mc3.height;
		float h6 = mc6.height;
		// 大きさに合わせてリサイズ
		float w1t = _Size.x - w0 - w2;
		// Clamping keeps the stretched size positive when _Size is smaller than the fixed edges.
		if ( w1t < 0.00001f ) {
			w1t = 0.00001f;
		}
		float ratio1 = w1t / w1;
		float x1 = w0;
		// x2 equals x1 plus w1t: for width 200 with edges 20 and 20 and a middle 10 wide, w1t is
		// 160, ratio1 is 16, and the right column starts at 180.
		float x2 = x1 + w1 * ratio1;
		float h1t = _Size.y - h0 - h6;
		if ( h1t < 0.00001f ) {
			h1t = 0.00001f;
		}
		float ratio2 = h1t / h3;
		float y1 = h0;
		float y2 = y1 + h3 * ratio2;
		// 各パーツのどこに配置するか割り出す
		preMc = Mc.getChildByName( _Name + "1" ) as MovieClip;
		preMc.x = x1;
		preMc.width = w1t;
		preMc = Mc.getChildByName( _Name + "2" ) as MovieClip;
		preMc.x = x2;
		preMc = Mc.getChildByName( _Name + "3" ) as MovieClip;
		preMc.y = y1;
		preMc.height = h1t;
		preMc = Mc.getChildByName( _Name + "4" ) as MovieClip;
		preMc.x = x1;
		preMc.y = y1;
		preMc.width = w1t;
		preMc.height = h1t;
		preMc = Mc.getChildByName( _Name + "5" ) as MovieClip;
		preMc.x = x2;
		preMc.y = y1;
		preMc.height = h1t;
		preMc = Mc.getChildByName( _Name + "6" ) as MovieClip;
		preMc.y = y2;
		preMc = Mc.getChildByName( _Name + "7" ) as MovieClip;
		preMc.x = x1;
		preMc.y = y2;
		preMc.width = w1t;
		preMc = Mc.getChildByName( _Name + "8" ) as MovieClip;
		preMc.x = x2;
		preMc.y = y2;
	}
}
