/*
 * Fades the screen by animating the alpha of a colored rectangle sprite placed on a given layer.
 * FadeIn and FadeOut set the step, frame count and starting alpha. Control must then be called
 * repeatedly, each call advancing by ASutil.GetProgressFrame() frames, until IsStop returns true.
 * A fade-in runs from _maxAlpha down to 0 and then detaches the sprite. A fade-out runs from 0 up
 * to _maxAlpha and then holds in FADE_SHOW with the sprite still attached.
 */
using pumpkin.display;
using pumpkin.events;

/**
 * Flashのフェードを行う.
 */
public class Fade {
	/** 最大アルファ値. */
	private float _maxAlpha=1f;
	
	/** フェード量のカウント. */
	private int _sFadeCount;
	/** フェードのフレーム数 */
	private int _sFadeCountMax = 30;
	/** フェードのステップ.*/
	private int _sFadeStep;
	/** フェード実行中. */
	private bool _bFadeExec;
	/** フェードレイヤー. */
	private Sprite _sprFadeLayer;
	/** フェード用スプライト. */
	private Sprite _sprFade = new Sprite();	
	
	/** フェードなしを表す定数. */
	public const int FADE_NONE = 0;
	/** フェードイン処理を表す定数. */
	public const int FADE_IN = 1;
	/** フェード待機を表す定数. */
	public const int FADE_WAIT = 2;
	/** フェードアウト処理を表す定数. */
	public const int FADE_OUT = 3;
	/** フェードアウト後、表示が消滅しないことを表す定数. */
	public const int FADE_SHOW = 4;
	
	/** 
	 * フェードタイプのパラメータ.
	 * Black:黒
	 * White:白
	 * Capture 
	 * */	
	public enum FadeType{
		Black,
		White,
		Capture
	}
	
	/** 
	 * コンストラクタ.
	 * 生成と同時にフェードオブジェクトの初期化を行う。
	 */
	public Fade(Sprite sprFadeLayer,float maxAlpha=1f){
		_sprFadeLayer = sprFadeLayer;
		_maxAlpha=maxAlpha;
		
		FadeInitialize( 0 );	// 黒で初期化
	}
	
	public void release(){}
	
	/** フェードを透明にした状態で初期化を行う */
	public void FadeInitialize(int color){
		_sFadeStep = FADE_NONE;
		// The rectangle is redrawn only here, so FadeIn and the Capture type reuse whatever color
		// was drawn last; the constructor draws black.
		_sprFade.graphics.clear();
		UnityEngine.Color col = ASutil.As2UnColor(color, _maxAlpha);
		_sprFade.graphics.drawSolidRectangle(col, -20, -20, 800+264, 600+16);
		_sprFade.alpha = 0;
	}
	
	/** フェード(フェードイン)を開始する */
	public void FadeIn(int frame){
		_sFadeCount = 0;	
		_sFadeCountMax = frame;
		_bFadeExec = true;
		_sFadeStep = FADE_IN;
		_sprFadeLayer.addChild(_sprFade);
		_sprFade.alpha = _maxAlpha;
		// With zero frames Control runs once now; 0 < 0 is false, so it goes straight to the
		// finishing branch and never divides by the zero frame count.
		if (frame == 0)
		{
		    Control();
		}
	}

	/** フェード(フェードアウト)を開始する */
	public void FadeOut(int frame, FadeType type, DisplayObject mc = null){
		_sFadeCount = 0;
		_sFadeCountMax = frame;
		switch (type) 
		{
			  case FadeType.Black:
			    FadeInitialize(0x000000);
			    break;
			  case FadeType.White:
			    FadeInitialize(0xFFFFFF);
			    break;
			  case FadeType.Capture:
			    break;
			}
		_sprFadeLayer.addChild(_sprFade);
		_bFadeExec = true;
		_sFadeStep = FADE_OUT;
		if (frame == 0)
		{
		    Control();
		}
	}
	
	/** フェード完了後の表示が残る表示かどうか */
	public bool IsFadeShow(){
		// True after a fade-out completes, until FadeIn or FadeInitialize changes the step.
		if(_sFadeStep == FADE_SHOW){
			return true;
		}
		return false;
	}
	
	/** フェード処理が動いていない */
	public bool IsStop(){
		return (!_bFadeExec);
	}
	
	/** フェードの事前処理 */
	public void Control() {
		float _amount;
		switch(_sFadeStep){
			case FADE_IN:
				if(_sFadeCount < _sFadeCountMax){					
					//Flash標準fps
					_sFadeCount += ASutil.GetProgressFrame();
					// E.g. with _maxAlpha 1 and 30 frames, a count of 15 gives 1 - 0.5 = 0.5,
					// falling toward 0.
					_amount = _maxAlpha - _maxAlpha * AScomp.toFloat(_sFadeCount) / AScomp.toFloat(_sFadeCountMax);
					
					_sprFade.alpha = _amount;
				}else{
					if(_sprFade.parent != null){
						_sprFade.parent.removeChild(_sprFade);
					}
					_sFadeStep = FADE_NONE;
					_bFadeExec = false;						
				}
				break;
				
			case FADE_OUT:
				if(_sFadeCount < _sFadeCountMax){						
					//Flash標準fps
					_sFadeCount += ASutil.GetProgressFrame();
					// The mirror image of fade-in: a count of 15 of 30 gives 0.5, rising toward
					// _maxAlpha.
					_amount = _maxAlpha * AScomp.toFloat(_sFadeCount) / AScomp.toFloat(_sFadeCountMax);
					_sprFade.alpha=_amount;
				}else{
					// Pins alpha to the maximum and leaves the sprite on the layer, so the screen
					// stays covered until a later FadeIn.
					_sprFade.alpha = _maxAlpha;
					_sFadeStep = FADE_SHOW;
					_bFadeExec = false;
				}
				break;
			case FADE_NONE:
				// Detaches the sprite when FadeInitialize reset the step to FADE_NONE while the
				// sprite was still shown.
				if(_sprFade.parent != null){
					_sprFade.parent.removeChild(_sprFade);
				}
				break;
		}
	}
}
